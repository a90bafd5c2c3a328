namespace AccountingUi.WizardForms.New_Version
{
    partial class frmMaliYearMain
    {
        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.TextBox Title;
        internal System.Windows.Forms.Label Label1;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private System.Windows.Forms.Label lblOK;
        private DevComponents.DotNetBar.PanelEx panelEx2;
        private System.Windows.Forms.Label lblBack;
        private DevComponents.DotNetBar.PanelEx panelPerfetional;
        private System.Windows.Forms.Label lblPerfetional;

        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Title = new System.Windows.Forms.TextBox();
            this.Label1 = new System.Windows.Forms.Label();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.lblOK = new System.Windows.Forms.Label();
            this.panelEx2 = new DevComponents.DotNetBar.PanelEx();
            this.lblBack = new System.Windows.Forms.Label();
            this.panelPerfetional = new DevComponents.DotNetBar.PanelEx();
            this.lblPerfetional = new System.Windows.Forms.Label();
            this.panelEx1.SuspendLayout();
            this.panelEx2.SuspendLayout();
            this.panelPerfetional.SuspendLayout();
            this.SuspendLayout();
            // 
            // Title
            // 
            this.Title.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.Title.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Title.Location = new System.Drawing.Point(12, 32);
            this.Title.Name = "Title";
            this.Title.Size = new System.Drawing.Size(318, 27);
            this.Title.TabIndex = 2;
            this.Title.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Title_KeyDown);
            // 
            // Label1
            // 
            this.Label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.Label1.AutoSize = true;
            this.Label1.BackColor = System.Drawing.Color.Transparent;
            this.Label1.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
            this.Label1.Location = new System.Drawing.Point(161, 9);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(173, 20);
            this.Label1.TabIndex = 3;
            this.Label1.Text = "لطفا عنوان سال مالی را وارد نمایید";
            // 
            // panelEx1
            // 
            this.panelEx1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.panelEx1.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx1.Controls.Add(this.lblOK);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Location = new System.Drawing.Point(11, 185);
            this.panelEx1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(319, 33);
            this.panelEx1.Style.BackColor1.Color = System.Drawing.Color.FromArgb(65, 81, 220);
            this.panelEx1.Style.BackColor2.Color = System.Drawing.Color.FromArgb(65, 81, 220);
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.Color = System.Drawing.Color.FromArgb(65, 81, 220);
            this.panelEx1.Style.CornerDiameter = 12;
            this.panelEx1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx1.TabIndex = 45;
            // 
            // lblOK
            // 
            this.lblOK.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblOK.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblOK.Font = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblOK.ForeColor = System.Drawing.Color.White;
            this.lblOK.Location = new System.Drawing.Point(0, 0);
            this.lblOK.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblOK.Name = "lblOK";
            this.lblOK.Size = new System.Drawing.Size(319, 33);
            this.lblOK.TabIndex = 0;
            this.lblOK.Text = "تایید";
            this.lblOK.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblOK.Click += new System.EventHandler(this.lblOK_Click);
            // 
            // panelEx2
            // 
            this.panelEx2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.panelEx2.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx2.Controls.Add(this.lblBack);
            this.panelEx2.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx2.Location = new System.Drawing.Point(11, 223);
            this.panelEx2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx2.Name = "panelEx2";
            this.panelEx2.Size = new System.Drawing.Size(319, 33);
            this.panelEx2.Style.BackColor1.Color = System.Drawing.Color.Transparent;
            this.panelEx2.Style.BackColor2.Color = System.Drawing.Color.Transparent;
            this.panelEx2.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx2.Style.BorderColor.Color = System.Drawing.Color.FromArgb(65, 81, 220);
            this.panelEx2.Style.BorderWidth = 2;
            this.panelEx2.Style.CornerDiameter = 12;
            this.panelEx2.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx2.TabIndex = 46;
            // 
            // lblBack
            // 
            this.lblBack.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblBack.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblBack.Font = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblBack.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
            this.lblBack.Location = new System.Drawing.Point(0, 0);
            this.lblBack.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblBack.Name = "lblBack";
            this.lblBack.Size = new System.Drawing.Size(319, 33);
            this.lblBack.TabIndex = 0;
            this.lblBack.Text = "بازگشت به صفحه انتخاب سال مالی";
            this.lblBack.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblBack.Click += new System.EventHandler(this.lblBack_Click);
            // 
            // panelPerfetional
            // 
            this.panelPerfetional.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.panelPerfetional.CanvasColor = System.Drawing.Color.Transparent;
            this.panelPerfetional.Controls.Add(this.lblPerfetional);
            this.panelPerfetional.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelPerfetional.Location = new System.Drawing.Point(12, 65);
            this.panelPerfetional.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelPerfetional.Name = "panelPerfetional";
            this.panelPerfetional.Size = new System.Drawing.Size(319, 33);
            this.panelPerfetional.Style.BackColor1.Color = System.Drawing.Color.Transparent;
            this.panelPerfetional.Style.BackColor2.Color = System.Drawing.Color.Transparent;
            this.panelPerfetional.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelPerfetional.Style.BorderColor.Color = System.Drawing.Color.FromArgb(65, 81, 220);
            this.panelPerfetional.Style.BorderWidth = 2;
            this.panelPerfetional.Style.CornerDiameter = 12;
            this.panelPerfetional.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelPerfetional.TabIndex = 50;
            // 
            // lblPerfetional
            // 
            this.lblPerfetional.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblPerfetional.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblPerfetional.Font = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblPerfetional.ForeColor = System.Drawing.Color.FromArgb(65, 81, 220);
            this.lblPerfetional.Location = new System.Drawing.Point(0, 0);
            this.lblPerfetional.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPerfetional.Name = "lblPerfetional";
            this.lblPerfetional.Size = new System.Drawing.Size(319, 33);
            this.lblPerfetional.TabIndex = 0;
            this.lblPerfetional.Text = "پارامترهای اتصال";
            this.lblPerfetional.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblPerfetional.Click += new System.EventHandler(this.lblPerfetional_Click);
            // 
            // frmMaliYearMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::AccountingUi.Properties.Resources.RightSide;
            this.ClientSize = new System.Drawing.Size(342, 260);
            this.ControlBox = false;
            this.Controls.Add(this.panelPerfetional);
            this.Controls.Add(this.panelEx1);
            this.Controls.Add(this.panelEx2);
            this.Controls.Add(this.Title);
            this.Controls.Add(this.Label1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMaliYearMain";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TransparencyKey = System.Drawing.Color.Gainsboro;
            this.panelEx1.ResumeLayout(false);
            this.panelEx2.ResumeLayout(false);
            this.panelPerfetional.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
