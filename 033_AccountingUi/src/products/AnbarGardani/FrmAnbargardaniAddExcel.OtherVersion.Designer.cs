using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using EntityCache.Business;

namespace AccountingUi.Products.AnbarGardani
{
    partial class FrmAnbargardaniAddExcel
    {
        private System.ComponentModel.IContainer components;

        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var dataGridViewCellStyle1 = new DataGridViewCellStyle();
            this.PanelEx1_NOTSend = new PanelEx();
            this.GpStatuse = new GroupPanel();
            this.GroupPanel1 = new GroupPanel();
            this.COMAnbarName = new ComboBox();
            this.bindListDip = new BindingSource(this.components);
            this.LabelX4 = new Label();
            this.TXTRealAmount = new TextBoxX();
            this.LabelX14 = new Label();
            this.TXTCode = new TextBoxX();
            this.LabelX12 = new Label();
            this.TXTKardexPrice = new TextBoxX();
            this.LabelX33 = new Label();
            this.LabelX3 = new Label();
            this.LabelX2 = new Label();
            this.TXTName = new TextBoxX();
            this.LabelX1 = new Label();
            this.Gp_Send = new GroupPanel();
            this.DGrid = new DataGridViewX();
            this.TXTFile_Address = new TextBoxX();
            this.BTNSelectFile = new ButtonX();
            this.Lbl_Won = new Label();
            this.BTNAdd_List = new ButtonX();
            this.PanelEx1_NOTSend.SuspendLayout();
            this.GpStatuse.SuspendLayout();
            this.GroupPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindListDip)).BeginInit();
            this.Gp_Send.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // PanelEx1_NOTSend
            // 
            this.PanelEx1_NOTSend.CanvasColor = SystemColors.Control;
            this.PanelEx1_NOTSend.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            this.PanelEx1_NOTSend.Controls.Add(this.GpStatuse);
            this.PanelEx1_NOTSend.DisabledBackColor = Color.Empty;
            this.PanelEx1_NOTSend.Dock = DockStyle.Fill;
            this.PanelEx1_NOTSend.Location = new Point(0, 0);
            this.PanelEx1_NOTSend.Name = "PanelEx1_NOTSend";
            this.PanelEx1_NOTSend.Size = new Size(862, 479);
            this.PanelEx1_NOTSend.Style.Alignment = StringAlignment.Center;
            this.PanelEx1_NOTSend.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            this.PanelEx1_NOTSend.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            this.PanelEx1_NOTSend.Style.Border = eBorderType.SingleLine;
            this.PanelEx1_NOTSend.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            this.PanelEx1_NOTSend.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            this.PanelEx1_NOTSend.Style.GradientAngle = 90;
            this.PanelEx1_NOTSend.TabIndex = 3;
            // 
            // GpStatuse
            // 
            this.GpStatuse.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.GpStatuse.CanvasColor = SystemColors.Control;
            this.GpStatuse.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            this.GpStatuse.Controls.Add(this.GroupPanel1);
            this.GpStatuse.Controls.Add(this.Gp_Send);
            this.GpStatuse.Controls.Add(this.BTNAdd_List);
            this.GpStatuse.DisabledBackColor = Color.Empty;
            this.GpStatuse.Location = new Point(14, 12);
            this.GpStatuse.Name = "GpStatuse";
            this.GpStatuse.Size = new Size(834, 455);
            this.GpStatuse.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            this.GpStatuse.Style.BackColorGradientAngle = 90;
            this.GpStatuse.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
            this.GpStatuse.Style.BorderBottom = eStyleBorderType.Solid;
            this.GpStatuse.Style.BorderBottomWidth = 2;
            this.GpStatuse.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
            this.GpStatuse.Style.BorderLeft = eStyleBorderType.Solid;
            this.GpStatuse.Style.BorderLeftWidth = 2;
            this.GpStatuse.Style.BorderRight = eStyleBorderType.Solid;
            this.GpStatuse.Style.BorderRightWidth = 2;
            this.GpStatuse.Style.BorderTop = eStyleBorderType.Solid;
            this.GpStatuse.Style.BorderTopWidth = 2;
            this.GpStatuse.Style.CornerDiameter = 4;
            this.GpStatuse.Style.CornerType = eCornerType.Rounded;
            this.GpStatuse.Style.TextAlignment = eStyleTextAlignment.Center;
            this.GpStatuse.Style.TextColorSchemePart = eColorSchemePart.PanelText;
            this.GpStatuse.Style.TextLineAlignment = eStyleTextAlignment.Near;
            this.GpStatuse.StyleMouseDown.CornerType = eCornerType.Square;
            this.GpStatuse.StyleMouseOver.CornerType = eCornerType.Square;
            this.GpStatuse.TabIndex = 0;
            // 
            // GroupPanel1
            // 
            this.GroupPanel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.GroupPanel1.CanvasColor = SystemColors.Control;
            this.GroupPanel1.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            this.GroupPanel1.Controls.Add(this.COMAnbarName);
            this.GroupPanel1.Controls.Add(this.LabelX4);
            this.GroupPanel1.Controls.Add(this.TXTRealAmount);
            this.GroupPanel1.Controls.Add(this.LabelX14);
            this.GroupPanel1.Controls.Add(this.TXTCode);
            this.GroupPanel1.Controls.Add(this.LabelX12);
            this.GroupPanel1.Controls.Add(this.TXTKardexPrice);
            this.GroupPanel1.Controls.Add(this.LabelX33);
            this.GroupPanel1.Controls.Add(this.LabelX3);
            this.GroupPanel1.Controls.Add(this.LabelX2);
            this.GroupPanel1.Controls.Add(this.TXTName);
            this.GroupPanel1.Controls.Add(this.LabelX1);
            this.GroupPanel1.DisabledBackColor = Color.Empty;
            this.GroupPanel1.Location = new Point(10, 248);
            this.GroupPanel1.Name = "GroupPanel1";
            this.GroupPanel1.Size = new Size(799, 153);
            this.GroupPanel1.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            this.GroupPanel1.Style.BackColorGradientAngle = 90;
            this.GroupPanel1.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
            this.GroupPanel1.Style.BorderBottom = eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderBottomWidth = 1;
            this.GroupPanel1.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
            this.GroupPanel1.Style.BorderLeft = eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderLeftWidth = 1;
            this.GroupPanel1.Style.BorderRight = eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderRightWidth = 1;
            this.GroupPanel1.Style.BorderTop = eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderTopWidth = 1;
            this.GroupPanel1.Style.CornerDiameter = 4;
            this.GroupPanel1.Style.CornerType = eCornerType.Rounded;
            this.GroupPanel1.Style.TextAlignment = eStyleTextAlignment.Center;
            this.GroupPanel1.Style.TextColorSchemePart = eColorSchemePart.PanelText;
            this.GroupPanel1.Style.TextLineAlignment = eStyleTextAlignment.Near;
            this.GroupPanel1.StyleMouseDown.CornerType = eCornerType.Square;
            this.GroupPanel1.StyleMouseOver.CornerType = eCornerType.Square;
            this.GroupPanel1.TabIndex = 26;
            // 
            // COMAnbarName
            // 
            this.COMAnbarName.DataSource = this.bindListDip;
            this.COMAnbarName.DisplayMember = "Name";
            this.COMAnbarName.FormattingEnabled = true;
            this.COMAnbarName.Location = new Point(641, 108);
            this.COMAnbarName.Name = "COMAnbarName";
            this.COMAnbarName.Size = new Size(85, 21);
            this.COMAnbarName.TabIndex = 11;
            // 
            // bindListDip
            // 
            this.bindListDip.DataSource = typeof(DepotBusiness);
            // 
            // LabelX4
            // 
            this.LabelX4.Font = new Font("Tahoma", 8F, FontStyle.Bold);
            this.LabelX4.ForeColor = Color.Blue;
            this.LabelX4.Location = new Point(732, 109);
            this.LabelX4.Name = "LabelX4";
            this.LabelX4.Size = new Size(63, 21);
            this.LabelX4.TabIndex = 10;
            this.LabelX4.Text = "[نام انبار :]";
            this.LabelX4.TextAlign = ContentAlignment.MiddleRight;
            // 
            // TXTRealAmount
            // 
            this.TXTRealAmount.Border.Class = "TextBoxBorder";
            this.TXTRealAmount.Border.CornerType = eCornerType.Square;
            this.TXTRealAmount.Location = new Point(264, 68);
            this.TXTRealAmount.Name = "TXTRealAmount";
            this.TXTRealAmount.Size = new Size(58, 21);
            this.TXTRealAmount.TabIndex = 7;
            // 
            // LabelX14
            // 
            this.LabelX14.Font = new Font("Tahoma", 8F, FontStyle.Bold);
            this.LabelX14.ForeColor = Color.Blue;
            this.LabelX14.Location = new Point(328, 68);
            this.LabelX14.Name = "LabelX14";
            this.LabelX14.Size = new Size(104, 21);
            this.LabelX14.TabIndex = 6;
            this.LabelX14.Text = "[موجودی واقعی :]";
            this.LabelX14.TextAlign = ContentAlignment.MiddleRight;
            // 
            // TXTCode
            // 
            this.TXTCode.Border.Class = "TextBoxBorder";
            this.TXTCode.Border.CornerType = eCornerType.Square;
            this.TXTCode.Location = new Point(667, 70);
            this.TXTCode.Name = "TXTCode";
            this.TXTCode.Size = new Size(58, 21);
            this.TXTCode.TabIndex = 3;
            // 
            // LabelX12
            // 
            this.LabelX12.Font = new Font("Tahoma", 8F, FontStyle.Bold);
            this.LabelX12.ForeColor = Color.Blue;
            this.LabelX12.Location = new Point(732, 70);
            this.LabelX12.Name = "LabelX12";
            this.LabelX12.Size = new Size(58, 21);
            this.LabelX12.TabIndex = 2;
            this.LabelX12.Text = "[کد کالا :]";
            this.LabelX12.TextAlign = ContentAlignment.MiddleRight;
            // 
            // TXTKardexPrice
            // 
            this.TXTKardexPrice.Border.Class = "TextBoxBorder";
            this.TXTKardexPrice.Border.CornerType = eCornerType.Square;
            this.TXTKardexPrice.Location = new Point(32, 66);
            this.TXTKardexPrice.Name = "TXTKardexPrice";
            this.TXTKardexPrice.Size = new Size(58, 21);
            this.TXTKardexPrice.TabIndex = 9;
            // 
            // LabelX33
            // 
            this.LabelX33.Font = new Font("Tahoma", 8F, FontStyle.Bold);
            this.LabelX33.ForeColor = Color.Blue;
            this.LabelX33.Location = new Point(118, 66);
            this.LabelX33.Name = "LabelX33";
            this.LabelX33.Size = new Size(82, 21);
            this.LabelX33.TabIndex = 8;
            this.LabelX33.Text = "[فی کاردکس :]";
            this.LabelX33.TextAlign = ContentAlignment.MiddleRight;
            // 
            // LabelX3
            // 
            this.LabelX3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.LabelX3.Font = new Font("Tahoma", 8F, FontStyle.Bold);
            this.LabelX3.ForeColor = Color.Red;
            this.LabelX3.Location = new Point(6, 27);
            this.LabelX3.Name = "LabelX3";
            this.LabelX3.Size = new Size(771, 18);
            this.LabelX3.TabIndex = 1;
            this.LabelX3.Text = "[2- شماره ستونها از 1 شروع میشود]";
            // 
            // LabelX2
            // 
            this.LabelX2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.LabelX2.Font = new Font("Tahoma", 8F, FontStyle.Bold);
            this.LabelX2.ForeColor = Color.Red;
            this.LabelX2.Location = new Point(6, 3);
            this.LabelX2.Name = "LabelX2";
            this.LabelX2.Size = new Size(771, 18);
            this.LabelX2.TabIndex = 0;
            this.LabelX2.Text = "[1- شماره ستونها از راست  به چپ میباشد ]";
            // 
            // TXTName
            // 
            this.TXTName.Border.Class = "TextBoxBorder";
            this.TXTName.Border.CornerType = eCornerType.Square;
            this.TXTName.Location = new Point(486, 68);
            this.TXTName.Name = "TXTName";
            this.TXTName.Size = new Size(58, 21);
            this.TXTName.TabIndex = 5;
            // 
            // LabelX1
            // 
            this.LabelX1.Font = new Font("Tahoma", 8F, FontStyle.Bold);
            this.LabelX1.ForeColor = Color.Blue;
            this.LabelX1.Location = new Point(570, 68);
            this.LabelX1.Name = "LabelX1";
            this.LabelX1.Size = new Size(58, 21);
            this.LabelX1.TabIndex = 4;
            this.LabelX1.Text = "[نام کالا :]";
            this.LabelX1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Gp_Send
            // 
            this.Gp_Send.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.Gp_Send.CanvasColor = SystemColors.Control;
            this.Gp_Send.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            this.Gp_Send.Controls.Add(this.DGrid);
            this.Gp_Send.Controls.Add(this.TXTFile_Address);
            this.Gp_Send.Controls.Add(this.BTNSelectFile);
            this.Gp_Send.Controls.Add(this.Lbl_Won);
            this.Gp_Send.DisabledBackColor = Color.Empty;
            this.Gp_Send.Location = new Point(10, 3);
            this.Gp_Send.Name = "Gp_Send";
            this.Gp_Send.Size = new Size(799, 239);
            this.Gp_Send.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            this.Gp_Send.Style.BackColorGradientAngle = 90;
            this.Gp_Send.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
            this.Gp_Send.Style.BorderBottom = eStyleBorderType.Solid;
            this.Gp_Send.Style.BorderBottomWidth = 1;
            this.Gp_Send.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
            this.Gp_Send.Style.BorderLeft = eStyleBorderType.Solid;
            this.Gp_Send.Style.BorderLeftWidth = 1;
            this.Gp_Send.Style.BorderRight = eStyleBorderType.Solid;
            this.Gp_Send.Style.BorderRightWidth = 1;
            this.Gp_Send.Style.BorderTop = eStyleBorderType.Solid;
            this.Gp_Send.Style.BorderTopWidth = 1;
            this.Gp_Send.Style.CornerDiameter = 4;
            this.Gp_Send.Style.CornerType = eCornerType.Rounded;
            this.Gp_Send.Style.TextAlignment = eStyleTextAlignment.Center;
            this.Gp_Send.Style.TextColorSchemePart = eColorSchemePart.PanelText;
            this.Gp_Send.Style.TextLineAlignment = eStyleTextAlignment.Near;
            this.Gp_Send.StyleMouseDown.CornerType = eCornerType.Square;
            this.Gp_Send.StyleMouseOver.CornerType = eCornerType.Square;
            this.Gp_Send.TabIndex = 25;
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Window;
            dataGridViewCellStyle1.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.False;
            this.DGrid.DefaultCellStyle = dataGridViewCellStyle1;
            this.DGrid.GridColor = Color.FromArgb(208, 215, 229);
            this.DGrid.Location = new Point(3, 32);
            this.DGrid.MultiSelect = false;
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.ShowCellErrors = false;
            this.DGrid.ShowRowErrors = false;
            this.DGrid.Size = new Size(778, 198);
            this.DGrid.TabIndex = 0;
            // 
            // TXTFile_Address
            // 
            this.TXTFile_Address.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.TXTFile_Address.Border.Class = "TextBoxBorder";
            this.TXTFile_Address.Border.CornerType = eCornerType.Square;
            this.TXTFile_Address.Location = new Point(38, 3);
            this.TXTFile_Address.Name = "TXTFile_Address";
            this.TXTFile_Address.Size = new Size(646, 21);
            this.TXTFile_Address.TabIndex = 2;
            // 
            // BTNSelectFile
            // 
            this.BTNSelectFile.AccessibleRole = AccessibleRole.PushButton;
            this.BTNSelectFile.ColorTable = eButtonColor.OrangeWithBackground;
            this.BTNSelectFile.Location = new Point(3, 0);
            this.BTNSelectFile.Name = "BTNSelectFile";
            this.BTNSelectFile.Size = new Size(29, 25);
            this.BTNSelectFile.Style = eDotNetBarStyle.StyleManagerControlled;
            this.BTNSelectFile.TabIndex = 3;
            this.BTNSelectFile.Text = "...";
            this.BTNSelectFile.Click += new System.EventHandler(this.BTNSelectFile_Click);
            // 
            // Lbl_Won
            // 
            this.Lbl_Won.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.Lbl_Won.Font = new Font("Tahoma", 8F, FontStyle.Bold);
            this.Lbl_Won.ForeColor = Color.Blue;
            this.Lbl_Won.Location = new Point(384, 5);
            this.Lbl_Won.Name = "Lbl_Won";
            this.Lbl_Won.Size = new Size(398, 18);
            this.Lbl_Won.TabIndex = 0;
            this.Lbl_Won.Text = "[آدرس فایل اکسل :]";
            // 
            // BTNAdd_List
            // 
            this.BTNAdd_List.AccessibleRole = AccessibleRole.PushButton;
            this.BTNAdd_List.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.BTNAdd_List.ColorTable = eButtonColor.OrangeWithBackground;
            this.BTNAdd_List.Location = new Point(3, 407);
            this.BTNAdd_List.Name = "BTNAdd_List";
            this.BTNAdd_List.Size = new Size(813, 33);
            this.BTNAdd_List.TabIndex = 9;
            this.BTNAdd_List.TabStop = false;
            this.BTNAdd_List.Text = "[افزودن به لیست انبارگردانی]";
            this.BTNAdd_List.Click += new System.EventHandler(this.BTNAdd_List_Click);
            // 
            // FrmAnbargardaniAddExcel
            // 
            this.AutoScaleDimensions = new SizeF(7F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(862, 479);
            this.Controls.Add(this.PanelEx1_NOTSend);
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmAnbargardaniAddExcel";
            this.RightToLeft = RightToLeft.Yes;
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "[دریافت داده ها از فایل اکسل]";
            this.FormClosed += new FormClosedEventHandler(this.FrmAnbargardaniAddExcel_FormClosed);
            this.KeyDown += new KeyEventHandler(this.FRMAnbargardani_AddExcel_KeyDown);
            this.PanelEx1_NOTSend.ResumeLayout(false);
            this.GpStatuse.ResumeLayout(false);
            this.GroupPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindListDip)).EndInit();
            this.Gp_Send.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            this.ResumeLayout(false);
        }

        internal PanelEx PanelEx1_NOTSend;
        internal GroupPanel GpStatuse;
        internal GroupPanel GroupPanel1;
        internal Label LabelX14;
        internal TextBoxX TXTCode;
        internal Label LabelX12;
        internal TextBoxX TXTKardexPrice;
        internal Label LabelX33;
        internal Label LabelX3;
        internal Label LabelX2;
        internal TextBoxX TXTName;
        internal Label LabelX1;
        internal GroupPanel Gp_Send;
        internal DataGridViewX DGrid;
        internal TextBoxX TXTFile_Address;
        internal ButtonX BTNSelectFile;
        internal Label Lbl_Won;
        internal ButtonX BTNAdd_List;
        internal TextBoxX TXTRealAmount;
        internal Label LabelX4;
        private ComboBox COMAnbarName;
        private BindingSource bindListDip;
    }
}
