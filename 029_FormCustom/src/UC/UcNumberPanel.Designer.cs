namespace FormCustom.UC
{
    partial class UcNumberPanel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.GroupBox1 = new System.Windows.Forms.GroupBox();
            this.pnlHeader = new DevComponents.DotNetBar.PanelEx();
            this.lblTowZero = new System.Windows.Forms.Label();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.lblSixZero = new System.Windows.Forms.Label();
            this.panelEx2 = new DevComponents.DotNetBar.PanelEx();
            this.lblThreeZero = new System.Windows.Forms.Label();
            this.panelEx3 = new DevComponents.DotNetBar.PanelEx();
            this.lblDecimalPoint = new System.Windows.Forms.Label();
            this.panelEx5 = new DevComponents.DotNetBar.PanelEx();
            this.lbl0 = new System.Windows.Forms.Label();
            this.panelEx4 = new DevComponents.DotNetBar.PanelEx();
            this.lbl3 = new System.Windows.Forms.Label();
            this.panelEx6 = new DevComponents.DotNetBar.PanelEx();
            this.lbl2 = new System.Windows.Forms.Label();
            this.panelEx7 = new DevComponents.DotNetBar.PanelEx();
            this.lbl1 = new System.Windows.Forms.Label();
            this.panelEx8 = new DevComponents.DotNetBar.PanelEx();
            this.lbl6 = new System.Windows.Forms.Label();
            this.panelEx9 = new DevComponents.DotNetBar.PanelEx();
            this.lbl5 = new System.Windows.Forms.Label();
            this.panelEx10 = new DevComponents.DotNetBar.PanelEx();
            this.lbl4 = new System.Windows.Forms.Label();
            this.panelEx11 = new DevComponents.DotNetBar.PanelEx();
            this.lbl9 = new System.Windows.Forms.Label();
            this.panelEx12 = new DevComponents.DotNetBar.PanelEx();
            this.lbl8 = new System.Windows.Forms.Label();
            this.panelEx13 = new DevComponents.DotNetBar.PanelEx();
            this.lbl7 = new System.Windows.Forms.Label();
            this.panelEx14 = new DevComponents.DotNetBar.PanelEx();
            this.lblMinus1P = new System.Windows.Forms.Label();
            this.panelEx15 = new DevComponents.DotNetBar.PanelEx();
            this.lblPlus1P = new System.Windows.Forms.Label();
            this.panelEx16 = new DevComponents.DotNetBar.PanelEx();
            this.lblMinus1 = new System.Windows.Forms.Label();
            this.panelEx17 = new DevComponents.DotNetBar.PanelEx();
            this.lblPlus1 = new System.Windows.Forms.Label();
            this.panelEx18 = new DevComponents.DotNetBar.PanelEx();
            this.lblBackSpace = new System.Windows.Forms.Label();
            this.GroupBox1.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            this.panelEx1.SuspendLayout();
            this.panelEx2.SuspendLayout();
            this.panelEx3.SuspendLayout();
            this.panelEx5.SuspendLayout();
            this.panelEx4.SuspendLayout();
            this.panelEx6.SuspendLayout();
            this.panelEx7.SuspendLayout();
            this.panelEx8.SuspendLayout();
            this.panelEx9.SuspendLayout();
            this.panelEx10.SuspendLayout();
            this.panelEx11.SuspendLayout();
            this.panelEx12.SuspendLayout();
            this.panelEx13.SuspendLayout();
            this.panelEx14.SuspendLayout();
            this.panelEx15.SuspendLayout();
            this.panelEx16.SuspendLayout();
            this.panelEx17.SuspendLayout();
            this.panelEx18.SuspendLayout();
            this.SuspendLayout();
            // 
            // GroupBox1
            // 
            this.GroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupBox1.Controls.Add(this.panelEx18);
            this.GroupBox1.Controls.Add(this.panelEx14);
            this.GroupBox1.Controls.Add(this.panelEx15);
            this.GroupBox1.Controls.Add(this.panelEx16);
            this.GroupBox1.Controls.Add(this.panelEx17);
            this.GroupBox1.Controls.Add(this.panelEx11);
            this.GroupBox1.Controls.Add(this.panelEx12);
            this.GroupBox1.Controls.Add(this.panelEx13);
            this.GroupBox1.Controls.Add(this.panelEx8);
            this.GroupBox1.Controls.Add(this.panelEx9);
            this.GroupBox1.Controls.Add(this.panelEx10);
            this.GroupBox1.Controls.Add(this.panelEx4);
            this.GroupBox1.Controls.Add(this.panelEx6);
            this.GroupBox1.Controls.Add(this.panelEx7);
            this.GroupBox1.Controls.Add(this.panelEx3);
            this.GroupBox1.Controls.Add(this.panelEx5);
            this.GroupBox1.Controls.Add(this.panelEx1);
            this.GroupBox1.Controls.Add(this.panelEx2);
            this.GroupBox1.Controls.Add(this.pnlHeader);
            this.GroupBox1.Location = new System.Drawing.Point(4, 3);
            this.GroupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.GroupBox1.Name = "GroupBox1";
            this.GroupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.GroupBox1.Size = new System.Drawing.Size(426, 329);
            this.GroupBox1.TabIndex = 0;
            this.GroupBox1.TabStop = false;
            // 
            // pnlHeader
            // 
            this.pnlHeader.CanvasColor = System.Drawing.Color.Transparent;
            this.pnlHeader.Controls.Add(this.lblTowZero);
            this.pnlHeader.DisabledBackColor = System.Drawing.Color.Empty;
            this.pnlHeader.Location = new System.Drawing.Point(5, 281);
            this.pnlHeader.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(133, 39);
            this.pnlHeader.Style.BackColor1.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.pnlHeader.Style.BackColor2.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.pnlHeader.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.pnlHeader.Style.BorderColor.Color = System.Drawing.Color.FromArgb(65, 81, 220);
            this.pnlHeader.Style.BorderWidth = 2;
            this.pnlHeader.Style.CornerDiameter = 10;
            this.pnlHeader.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.pnlHeader.TabIndex = 135;
            // 
            // lblTowZero
            // 
            this.lblTowZero.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblTowZero.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTowZero.Font = new System.Drawing.Font("B Yekan", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblTowZero.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
            this.lblTowZero.Location = new System.Drawing.Point(0, 0);
            this.lblTowZero.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTowZero.Name = "lblTowZero";
            this.lblTowZero.Size = new System.Drawing.Size(133, 39);
            this.lblTowZero.TabIndex = 0;
            this.lblTowZero.Text = "00";
            this.lblTowZero.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblTowZero.Click += new System.EventHandler(this.btnTowZero_Click);
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx1.Controls.Add(this.lblSixZero);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Location = new System.Drawing.Point(286, 281);
            this.panelEx1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(133, 39);
            this.panelEx1.Style.BackColor1.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx1.Style.BackColor2.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.Color = System.Drawing.Color.FromArgb(65, 81, 220);
            this.panelEx1.Style.BorderWidth = 2;
            this.panelEx1.Style.CornerDiameter = 10;
            this.panelEx1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx1.TabIndex = 135;
            // 
            // lblSixZero
            // 
            this.lblSixZero.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblSixZero.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSixZero.Font = new System.Drawing.Font("B Yekan", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblSixZero.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
            this.lblSixZero.Location = new System.Drawing.Point(0, 0);
            this.lblSixZero.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblSixZero.Name = "lblSixZero";
            this.lblSixZero.Size = new System.Drawing.Size(133, 39);
            this.lblSixZero.TabIndex = 0;
            this.lblSixZero.Text = "000.000";
            this.lblSixZero.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblSixZero.Click += new System.EventHandler(this.btnSixZero_Click);
            // 
            // panelEx2
            // 
            this.panelEx2.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx2.Controls.Add(this.lblThreeZero);
            this.panelEx2.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx2.Location = new System.Drawing.Point(146, 281);
            this.panelEx2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx2.Name = "panelEx2";
            this.panelEx2.Size = new System.Drawing.Size(133, 39);
            this.panelEx2.Style.BackColor1.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx2.Style.BackColor2.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx2.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx2.Style.BorderColor.Color = System.Drawing.Color.FromArgb(65, 81, 220);
            this.panelEx2.Style.BorderWidth = 2;
            this.panelEx2.Style.CornerDiameter = 10;
            this.panelEx2.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx2.TabIndex = 135;
            // 
            // lblThreeZero
            // 
            this.lblThreeZero.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblThreeZero.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblThreeZero.Font = new System.Drawing.Font("B Yekan", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblThreeZero.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
            this.lblThreeZero.Location = new System.Drawing.Point(0, 0);
            this.lblThreeZero.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblThreeZero.Name = "lblThreeZero";
            this.lblThreeZero.Size = new System.Drawing.Size(133, 39);
            this.lblThreeZero.TabIndex = 0;
            this.lblThreeZero.Text = "000";
            this.lblThreeZero.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblThreeZero.Click += new System.EventHandler(this.btnThreeZero_Click);
            // 
            // panelEx3
            // 
            this.panelEx3.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx3.Controls.Add(this.lblDecimalPoint);
            this.panelEx3.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx3.Location = new System.Drawing.Point(286, 237);
            this.panelEx3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx3.Name = "panelEx3";
            this.panelEx3.Size = new System.Drawing.Size(133, 39);
            this.panelEx3.Style.BackColor1.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx3.Style.BackColor2.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx3.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx3.Style.BorderColor.Color = System.Drawing.Color.FromArgb(65, 81, 220);
            this.panelEx3.Style.BorderWidth = 2;
            this.panelEx3.Style.CornerDiameter = 10;
            this.panelEx3.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx3.TabIndex = 151;
            // 
            // lblDecimalPoint
            // 
            this.lblDecimalPoint.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblDecimalPoint.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDecimalPoint.Font = new System.Drawing.Font("B Yekan", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblDecimalPoint.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
            this.lblDecimalPoint.Location = new System.Drawing.Point(0, 0);
            this.lblDecimalPoint.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDecimalPoint.Name = "lblDecimalPoint";
            this.lblDecimalPoint.Size = new System.Drawing.Size(133, 39);
            this.lblDecimalPoint.TabIndex = 0;
            this.lblDecimalPoint.Text = ".";
            this.lblDecimalPoint.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblDecimalPoint.Click += new System.EventHandler(this.btnDecimalPoint_Click);
            // 
            // panelEx5
            // 
            this.panelEx5.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx5.Controls.Add(this.lbl0);
            this.panelEx5.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx5.Location = new System.Drawing.Point(5, 237);
            this.panelEx5.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx5.Name = "panelEx5";
            this.panelEx5.Size = new System.Drawing.Size(274, 39);
            this.panelEx5.Style.BackColor1.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx5.Style.BackColor2.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx5.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx5.Style.BorderColor.Color = System.Drawing.Color.FromArgb(65, 81, 220);
            this.panelEx5.Style.BorderWidth = 2;
            this.panelEx5.Style.CornerDiameter = 10;
            this.panelEx5.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx5.TabIndex = 153;
            // 
            // lbl0
            // 
            this.lbl0.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbl0.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl0.Font = new System.Drawing.Font("B Yekan", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lbl0.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
            this.lbl0.Location = new System.Drawing.Point(0, 0);
            this.lbl0.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl0.Name = "lbl0";
            this.lbl0.Size = new System.Drawing.Size(274, 39);
            this.lbl0.TabIndex = 0;
            this.lbl0.Text = "0";
            this.lbl0.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbl0.Click += new System.EventHandler(this.btn0_Click);
            // 
            // panelEx4
            // 
            this.panelEx4.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx4.Controls.Add(this.lbl3);
            this.panelEx4.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx4.Location = new System.Drawing.Point(286, 193);
            this.panelEx4.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx4.Name = "panelEx4";
            this.panelEx4.Size = new System.Drawing.Size(133, 39);
            this.panelEx4.Style.BackColor1.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx4.Style.BackColor2.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx4.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx4.Style.BorderColor.Color = System.Drawing.Color.FromArgb(65, 81, 220);
            this.panelEx4.Style.BorderWidth = 2;
            this.panelEx4.Style.CornerDiameter = 10;
            this.panelEx4.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx4.TabIndex = 163;
            // 
            // lbl3
            // 
            this.lbl3.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbl3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl3.Font = new System.Drawing.Font("B Yekan", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lbl3.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
            this.lbl3.Location = new System.Drawing.Point(0, 0);
            this.lbl3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl3.Name = "lbl3";
            this.lbl3.Size = new System.Drawing.Size(133, 39);
            this.lbl3.TabIndex = 0;
            this.lbl3.Text = "3";
            this.lbl3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbl3.Click += new System.EventHandler(this.btn3_Click);
            // 
            // panelEx6
            // 
            this.panelEx6.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx6.Controls.Add(this.lbl2);
            this.panelEx6.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx6.Location = new System.Drawing.Point(146, 193);
            this.panelEx6.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx6.Name = "panelEx6";
            this.panelEx6.Size = new System.Drawing.Size(133, 39);
            this.panelEx6.Style.BackColor1.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx6.Style.BackColor2.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx6.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx6.Style.BorderColor.Color = System.Drawing.Color.FromArgb(65, 81, 220);
            this.panelEx6.Style.BorderWidth = 2;
            this.panelEx6.Style.CornerDiameter = 10;
            this.panelEx6.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx6.TabIndex = 164;
            // 
            // lbl2
            // 
            this.lbl2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl2.Font = new System.Drawing.Font("B Yekan", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lbl2.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
            this.lbl2.Location = new System.Drawing.Point(0, 0);
            this.lbl2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl2.Name = "lbl2";
            this.lbl2.Size = new System.Drawing.Size(133, 39);
            this.lbl2.TabIndex = 0;
            this.lbl2.Text = "2";
            this.lbl2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbl2.Click += new System.EventHandler(this.btn2_Click);
            // 
            // panelEx7
            // 
            this.panelEx7.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx7.Controls.Add(this.lbl1);
            this.panelEx7.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx7.Location = new System.Drawing.Point(5, 193);
            this.panelEx7.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx7.Name = "panelEx7";
            this.panelEx7.Size = new System.Drawing.Size(133, 39);
            this.panelEx7.Style.BackColor1.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx7.Style.BackColor2.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx7.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx7.Style.BorderColor.Color = System.Drawing.Color.FromArgb(65, 81, 220);
            this.panelEx7.Style.BorderWidth = 2;
            this.panelEx7.Style.CornerDiameter = 10;
            this.panelEx7.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx7.TabIndex = 165;
            // 
            // lbl1
            // 
            this.lbl1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl1.Font = new System.Drawing.Font("B Yekan", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lbl1.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
            this.lbl1.Location = new System.Drawing.Point(0, 0);
            this.lbl1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl1.Name = "lbl1";
            this.lbl1.Size = new System.Drawing.Size(133, 39);
            this.lbl1.TabIndex = 0;
            this.lbl1.Text = "1";
            this.lbl1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbl1.Click += new System.EventHandler(this.btn1_Click);
            // 
            // panelEx8
            // 
            this.panelEx8.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx8.Controls.Add(this.lbl6);
            this.panelEx8.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx8.Location = new System.Drawing.Point(286, 149);
            this.panelEx8.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx8.Name = "panelEx8";
            this.panelEx8.Size = new System.Drawing.Size(133, 39);
            this.panelEx8.Style.BackColor1.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx8.Style.BackColor2.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx8.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx8.Style.BorderColor.Color = System.Drawing.Color.FromArgb(65, 81, 220);
            this.panelEx8.Style.BorderWidth = 2;
            this.panelEx8.Style.CornerDiameter = 10;
            this.panelEx8.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx8.TabIndex = 175;
            // 
            // lbl6
            // 
            this.lbl6.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbl6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl6.Font = new System.Drawing.Font("B Yekan", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lbl6.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
            this.lbl6.Location = new System.Drawing.Point(0, 0);
            this.lbl6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl6.Name = "lbl6";
            this.lbl6.Size = new System.Drawing.Size(133, 39);
            this.lbl6.TabIndex = 0;
            this.lbl6.Text = "6";
            this.lbl6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbl6.Click += new System.EventHandler(this.btn6_Click);
            // 
            // panelEx9
            // 
            this.panelEx9.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx9.Controls.Add(this.lbl5);
            this.panelEx9.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx9.Location = new System.Drawing.Point(146, 149);
            this.panelEx9.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx9.Name = "panelEx9";
            this.panelEx9.Size = new System.Drawing.Size(133, 39);
            this.panelEx9.Style.BackColor1.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx9.Style.BackColor2.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx9.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx9.Style.BorderColor.Color = System.Drawing.Color.FromArgb(65, 81, 220);
            this.panelEx9.Style.BorderWidth = 2;
            this.panelEx9.Style.CornerDiameter = 10;
            this.panelEx9.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx9.TabIndex = 176;
            // 
            // lbl5
            // 
            this.lbl5.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbl5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl5.Font = new System.Drawing.Font("B Yekan", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lbl5.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
            this.lbl5.Location = new System.Drawing.Point(0, 0);
            this.lbl5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl5.Name = "lbl5";
            this.lbl5.Size = new System.Drawing.Size(133, 39);
            this.lbl5.TabIndex = 0;
            this.lbl5.Text = "5";
            this.lbl5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbl5.Click += new System.EventHandler(this.btn5_Click);
            // 
            // panelEx10
            // 
            this.panelEx10.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx10.Controls.Add(this.lbl4);
            this.panelEx10.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx10.Location = new System.Drawing.Point(5, 149);
            this.panelEx10.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx10.Name = "panelEx10";
            this.panelEx10.Size = new System.Drawing.Size(133, 39);
            this.panelEx10.Style.BackColor1.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx10.Style.BackColor2.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx10.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx10.Style.BorderColor.Color = System.Drawing.Color.FromArgb(65, 81, 220);
            this.panelEx10.Style.BorderWidth = 2;
            this.panelEx10.Style.CornerDiameter = 10;
            this.panelEx10.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx10.TabIndex = 177;
            // 
            // lbl4
            // 
            this.lbl4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbl4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl4.Font = new System.Drawing.Font("B Yekan", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lbl4.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
            this.lbl4.Location = new System.Drawing.Point(0, 0);
            this.lbl4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl4.Name = "lbl4";
            this.lbl4.Size = new System.Drawing.Size(133, 39);
            this.lbl4.TabIndex = 0;
            this.lbl4.Text = "4";
            this.lbl4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbl4.Click += new System.EventHandler(this.btn4_Click);
            // 
            // panelEx11
            // 
            this.panelEx11.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx11.Controls.Add(this.lbl9);
            this.panelEx11.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx11.Location = new System.Drawing.Point(286, 105);
            this.panelEx11.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx11.Name = "panelEx11";
            this.panelEx11.Size = new System.Drawing.Size(133, 39);
            this.panelEx11.Style.BackColor1.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx11.Style.BackColor2.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx11.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx11.Style.BorderColor.Color = System.Drawing.Color.FromArgb(65, 81, 220);
            this.panelEx11.Style.BorderWidth = 2;
            this.panelEx11.Style.CornerDiameter = 10;
            this.panelEx11.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx11.TabIndex = 187;
            // 
            // lbl9
            // 
            this.lbl9.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbl9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl9.Font = new System.Drawing.Font("B Yekan", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lbl9.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
            this.lbl9.Location = new System.Drawing.Point(0, 0);
            this.lbl9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl9.Name = "lbl9";
            this.lbl9.Size = new System.Drawing.Size(133, 39);
            this.lbl9.TabIndex = 0;
            this.lbl9.Text = "9";
            this.lbl9.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbl9.Click += new System.EventHandler(this.btn9_Click);
            // 
            // panelEx12
            // 
            this.panelEx12.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx12.Controls.Add(this.lbl8);
            this.panelEx12.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx12.Location = new System.Drawing.Point(146, 105);
            this.panelEx12.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx12.Name = "panelEx12";
            this.panelEx12.Size = new System.Drawing.Size(133, 39);
            this.panelEx12.Style.BackColor1.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx12.Style.BackColor2.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx12.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx12.Style.BorderColor.Color = System.Drawing.Color.FromArgb(65, 81, 220);
            this.panelEx12.Style.BorderWidth = 2;
            this.panelEx12.Style.CornerDiameter = 10;
            this.panelEx12.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx12.TabIndex = 188;
            // 
            // lbl8
            // 
            this.lbl8.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbl8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl8.Font = new System.Drawing.Font("B Yekan", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lbl8.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
            this.lbl8.Location = new System.Drawing.Point(0, 0);
            this.lbl8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl8.Name = "lbl8";
            this.lbl8.Size = new System.Drawing.Size(133, 39);
            this.lbl8.TabIndex = 0;
            this.lbl8.Text = "8";
            this.lbl8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbl8.Click += new System.EventHandler(this.btn8_Click);
            // 
            // panelEx13
            // 
            this.panelEx13.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx13.Controls.Add(this.lbl7);
            this.panelEx13.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx13.Location = new System.Drawing.Point(5, 105);
            this.panelEx13.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx13.Name = "panelEx13";
            this.panelEx13.Size = new System.Drawing.Size(133, 39);
            this.panelEx13.Style.BackColor1.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx13.Style.BackColor2.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx13.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx13.Style.BorderColor.Color = System.Drawing.Color.FromArgb(65, 81, 220);
            this.panelEx13.Style.BorderWidth = 2;
            this.panelEx13.Style.CornerDiameter = 10;
            this.panelEx13.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx13.TabIndex = 189;
            // 
            // lbl7
            // 
            this.lbl7.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbl7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl7.Font = new System.Drawing.Font("B Yekan", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lbl7.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
            this.lbl7.Location = new System.Drawing.Point(0, 0);
            this.lbl7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl7.Name = "lbl7";
            this.lbl7.Size = new System.Drawing.Size(133, 39);
            this.lbl7.TabIndex = 0;
            this.lbl7.Text = "7";
            this.lbl7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbl7.Click += new System.EventHandler(this.btn7_Click);
            // 
            // panelEx14
            // 
            this.panelEx14.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx14.Controls.Add(this.lblMinus1P);
            this.panelEx14.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx14.Location = new System.Drawing.Point(146, 15);
            this.panelEx14.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx14.Name = "panelEx14";
            this.panelEx14.Size = new System.Drawing.Size(133, 39);
            this.panelEx14.Style.BackColor1.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx14.Style.BackColor2.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx14.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx14.Style.BorderColor.Color = System.Drawing.Color.FromArgb(65, 81, 220);
            this.panelEx14.Style.BorderWidth = 2;
            this.panelEx14.Style.CornerDiameter = 10;
            this.panelEx14.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx14.TabIndex = 204;
            // 
            // lblMinus1P
            // 
            this.lblMinus1P.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblMinus1P.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblMinus1P.Font = new System.Drawing.Font("B Yekan", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblMinus1P.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
            this.lblMinus1P.Location = new System.Drawing.Point(0, 0);
            this.lblMinus1P.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblMinus1P.Name = "lblMinus1P";
            this.lblMinus1P.Size = new System.Drawing.Size(133, 39);
            this.lblMinus1P.TabIndex = 0;
            this.lblMinus1P.Text = "0.1-";
            this.lblMinus1P.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblMinus1P.Click += new System.EventHandler(this.btnMinus1P_Click);
            // 
            // panelEx15
            // 
            this.panelEx15.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx15.Controls.Add(this.lblPlus1P);
            this.panelEx15.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx15.Location = new System.Drawing.Point(5, 15);
            this.panelEx15.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx15.Name = "panelEx15";
            this.panelEx15.Size = new System.Drawing.Size(133, 39);
            this.panelEx15.Style.BackColor1.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx15.Style.BackColor2.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx15.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx15.Style.BorderColor.Color = System.Drawing.Color.FromArgb(65, 81, 220);
            this.panelEx15.Style.BorderWidth = 2;
            this.panelEx15.Style.CornerDiameter = 10;
            this.panelEx15.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx15.TabIndex = 205;
            // 
            // lblPlus1P
            // 
            this.lblPlus1P.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblPlus1P.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblPlus1P.Font = new System.Drawing.Font("B Yekan", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblPlus1P.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
            this.lblPlus1P.Location = new System.Drawing.Point(0, 0);
            this.lblPlus1P.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPlus1P.Name = "lblPlus1P";
            this.lblPlus1P.Size = new System.Drawing.Size(133, 39);
            this.lblPlus1P.TabIndex = 0;
            this.lblPlus1P.Text = "0.1+";
            this.lblPlus1P.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblPlus1P.Click += new System.EventHandler(this.btnPlus1P_Click);
            // 
            // panelEx16
            // 
            this.panelEx16.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx16.Controls.Add(this.lblMinus1);
            this.panelEx16.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx16.Location = new System.Drawing.Point(146, 59);
            this.panelEx16.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx16.Name = "panelEx16";
            this.panelEx16.Size = new System.Drawing.Size(133, 39);
            this.panelEx16.Style.BackColor1.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx16.Style.BackColor2.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx16.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx16.Style.BorderColor.Color = System.Drawing.Color.FromArgb(65, 81, 220);
            this.panelEx16.Style.BorderWidth = 2;
            this.panelEx16.Style.CornerDiameter = 10;
            this.panelEx16.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx16.TabIndex = 202;
            // 
            // lblMinus1
            // 
            this.lblMinus1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblMinus1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblMinus1.Font = new System.Drawing.Font("B Yekan", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblMinus1.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
            this.lblMinus1.Location = new System.Drawing.Point(0, 0);
            this.lblMinus1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblMinus1.Name = "lblMinus1";
            this.lblMinus1.Size = new System.Drawing.Size(133, 39);
            this.lblMinus1.TabIndex = 0;
            this.lblMinus1.Text = "1-";
            this.lblMinus1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblMinus1.Click += new System.EventHandler(this.btnMinus1_Click);
            // 
            // panelEx17
            // 
            this.panelEx17.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx17.Controls.Add(this.lblPlus1);
            this.panelEx17.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx17.Location = new System.Drawing.Point(5, 59);
            this.panelEx17.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx17.Name = "panelEx17";
            this.panelEx17.Size = new System.Drawing.Size(133, 39);
            this.panelEx17.Style.BackColor1.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx17.Style.BackColor2.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx17.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx17.Style.BorderColor.Color = System.Drawing.Color.FromArgb(65, 81, 220);
            this.panelEx17.Style.BorderWidth = 2;
            this.panelEx17.Style.CornerDiameter = 10;
            this.panelEx17.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx17.TabIndex = 203;
            // 
            // lblPlus1
            // 
            this.lblPlus1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblPlus1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblPlus1.Font = new System.Drawing.Font("B Yekan", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblPlus1.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
            this.lblPlus1.Location = new System.Drawing.Point(0, 0);
            this.lblPlus1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPlus1.Name = "lblPlus1";
            this.lblPlus1.Size = new System.Drawing.Size(133, 39);
            this.lblPlus1.TabIndex = 0;
            this.lblPlus1.Text = "1+";
            this.lblPlus1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblPlus1.Click += new System.EventHandler(this.btnPlus1_Click);
            // 
            // panelEx18
            // 
            this.panelEx18.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx18.Controls.Add(this.lblBackSpace);
            this.panelEx18.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx18.Location = new System.Drawing.Point(286, 15);
            this.panelEx18.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx18.Name = "panelEx18";
            this.panelEx18.Size = new System.Drawing.Size(133, 85);
            this.panelEx18.Style.BackColor1.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx18.Style.BackColor2.Color = System.Drawing.Color.FromArgb(210, 221, 251);
            this.panelEx18.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx18.Style.BorderColor.Color = System.Drawing.Color.FromArgb(65, 81, 220);
            this.panelEx18.Style.BorderWidth = 2;
            this.panelEx18.Style.CornerDiameter = 10;
            this.panelEx18.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx18.TabIndex = 209;
            // 
            // lblBackSpace
            // 
            this.lblBackSpace.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblBackSpace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblBackSpace.Font = new System.Drawing.Font("B Yekan", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblBackSpace.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
            this.lblBackSpace.Location = new System.Drawing.Point(0, 0);
            this.lblBackSpace.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblBackSpace.Name = "lblBackSpace";
            this.lblBackSpace.Size = new System.Drawing.Size(133, 85);
            this.lblBackSpace.TabIndex = 0;
            this.lblBackSpace.Text = "پاک کن";
            this.lblBackSpace.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblBackSpace.Click += new System.EventHandler(this.btnBackSpace_Click);
            // 
            // UcNumberPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.GroupBox1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.Name = "UcNumberPanel";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(434, 335);
            this.GroupBox1.ResumeLayout(false);
            this.pnlHeader.ResumeLayout(false);
            this.panelEx1.ResumeLayout(false);
            this.panelEx2.ResumeLayout(false);
            this.panelEx3.ResumeLayout(false);
            this.panelEx5.ResumeLayout(false);
            this.panelEx4.ResumeLayout(false);
            this.panelEx6.ResumeLayout(false);
            this.panelEx7.ResumeLayout(false);
            this.panelEx8.ResumeLayout(false);
            this.panelEx9.ResumeLayout(false);
            this.panelEx10.ResumeLayout(false);
            this.panelEx11.ResumeLayout(false);
            this.panelEx12.ResumeLayout(false);
            this.panelEx13.ResumeLayout(false);
            this.panelEx14.ResumeLayout(false);
            this.panelEx15.ResumeLayout(false);
            this.panelEx16.ResumeLayout(false);
            this.panelEx17.ResumeLayout(false);
            this.panelEx18.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        internal System.Windows.Forms.GroupBox GroupBox1;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private System.Windows.Forms.Label lblSixZero;
        private DevComponents.DotNetBar.PanelEx panelEx2;
        private System.Windows.Forms.Label lblThreeZero;
        private DevComponents.DotNetBar.PanelEx pnlHeader;
        private System.Windows.Forms.Label lblTowZero;
        private DevComponents.DotNetBar.PanelEx panelEx3;
        private System.Windows.Forms.Label lblDecimalPoint;
        private DevComponents.DotNetBar.PanelEx panelEx5;
        private System.Windows.Forms.Label lbl0;
        private DevComponents.DotNetBar.PanelEx panelEx14;
        private System.Windows.Forms.Label lblMinus1P;
        private DevComponents.DotNetBar.PanelEx panelEx15;
        private System.Windows.Forms.Label lblPlus1P;
        private DevComponents.DotNetBar.PanelEx panelEx16;
        private System.Windows.Forms.Label lblMinus1;
        private DevComponents.DotNetBar.PanelEx panelEx17;
        private System.Windows.Forms.Label lblPlus1;
        private DevComponents.DotNetBar.PanelEx panelEx11;
        private System.Windows.Forms.Label lbl9;
        private DevComponents.DotNetBar.PanelEx panelEx12;
        private System.Windows.Forms.Label lbl8;
        private DevComponents.DotNetBar.PanelEx panelEx13;
        private System.Windows.Forms.Label lbl7;
        private DevComponents.DotNetBar.PanelEx panelEx8;
        private System.Windows.Forms.Label lbl6;
        private DevComponents.DotNetBar.PanelEx panelEx9;
        private System.Windows.Forms.Label lbl5;
        private DevComponents.DotNetBar.PanelEx panelEx10;
        private System.Windows.Forms.Label lbl4;
        private DevComponents.DotNetBar.PanelEx panelEx4;
        private System.Windows.Forms.Label lbl3;
        private DevComponents.DotNetBar.PanelEx panelEx6;
        private System.Windows.Forms.Label lbl2;
        private DevComponents.DotNetBar.PanelEx panelEx7;
        private System.Windows.Forms.Label lbl1;
        private DevComponents.DotNetBar.PanelEx panelEx18;
        private System.Windows.Forms.Label lblBackSpace;
    }
}
