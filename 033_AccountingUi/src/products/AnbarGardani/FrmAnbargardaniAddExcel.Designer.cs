namespace AccountingUi.Products.AnbarGardani
{
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
    partial class FrmAnbargardaniAddExcel
    {
        private System.ComponentModel.IContainer components;

        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.PanelEx1_NOTSend = new DevComponents.DotNetBar.PanelEx();
            this.GpStatuse = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.GroupPanel1 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.COMAnbarName = new System.Windows.Forms.ComboBox();
            this.bindListDip = new System.Windows.Forms.BindingSource(this.components);
            this.LabelX4 = new System.Windows.Forms.Label();
            this.TXTRealAmount = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.LabelX14 = new System.Windows.Forms.Label();
            this.TXTCode = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.LabelX12 = new System.Windows.Forms.Label();
            this.TXTKardexPrice = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.LabelX33 = new System.Windows.Forms.Label();
            this.LabelX3 = new System.Windows.Forms.Label();
            this.LabelX2 = new System.Windows.Forms.Label();
            this.TXTName = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.LabelX1 = new System.Windows.Forms.Label();
            this.Gp_Send = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.TXTFile_Address = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.BTNSelectFile = new DevComponents.DotNetBar.ButtonX();
            this.Lbl_Won = new System.Windows.Forms.Label();
            this.BTNAdd_List = new DevComponents.DotNetBar.ButtonX();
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
            this.PanelEx1_NOTSend.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelEx1_NOTSend.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.PanelEx1_NOTSend.Controls.Add(this.GpStatuse);
            this.PanelEx1_NOTSend.DisabledBackColor = System.Drawing.Color.Empty;
            this.PanelEx1_NOTSend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelEx1_NOTSend.Location = new System.Drawing.Point(0, 0);
            this.PanelEx1_NOTSend.Name = "PanelEx1_NOTSend";
            this.PanelEx1_NOTSend.Size = new System.Drawing.Size(862, 479);
            this.PanelEx1_NOTSend.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelEx1_NOTSend.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.PanelEx1_NOTSend.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.PanelEx1_NOTSend.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelEx1_NOTSend.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelEx1_NOTSend.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelEx1_NOTSend.Style.GradientAngle = 90;
            this.PanelEx1_NOTSend.TabIndex = 3;
            // 
            // GpStatuse
            // 
            this.GpStatuse.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GpStatuse.CanvasColor = System.Drawing.SystemColors.Control;
            this.GpStatuse.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.GpStatuse.Controls.Add(this.GroupPanel1);
            this.GpStatuse.Controls.Add(this.Gp_Send);
            this.GpStatuse.Controls.Add(this.BTNAdd_List);
            this.GpStatuse.DisabledBackColor = System.Drawing.Color.Empty;
            this.GpStatuse.Location = new System.Drawing.Point(14, 12);
            this.GpStatuse.Name = "GpStatuse";
            this.GpStatuse.Size = new System.Drawing.Size(834, 455);
            this.GpStatuse.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.GpStatuse.Style.BackColorGradientAngle = 90;
            this.GpStatuse.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.GpStatuse.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GpStatuse.Style.BorderBottomWidth = 2;
            this.GpStatuse.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.GpStatuse.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GpStatuse.Style.BorderLeftWidth = 2;
            this.GpStatuse.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GpStatuse.Style.BorderRightWidth = 2;
            this.GpStatuse.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GpStatuse.Style.BorderTopWidth = 2;
            this.GpStatuse.Style.CornerDiameter = 4;
            this.GpStatuse.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.GpStatuse.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.GpStatuse.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.GpStatuse.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.GpStatuse.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.GpStatuse.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.GpStatuse.TabIndex = 0;
            // 
            // GroupPanel1
            // 
            this.GroupPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupPanel1.CanvasColor = System.Drawing.SystemColors.Control;
            this.GroupPanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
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
            this.GroupPanel1.DisabledBackColor = System.Drawing.Color.Empty;
            this.GroupPanel1.Location = new System.Drawing.Point(10, 248);
            this.GroupPanel1.Name = "GroupPanel1";
            this.GroupPanel1.Size = new System.Drawing.Size(799, 153);
            this.GroupPanel1.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.GroupPanel1.Style.BackColorGradientAngle = 90;
            this.GroupPanel1.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.GroupPanel1.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderBottomWidth = 1;
            this.GroupPanel1.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.GroupPanel1.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderLeftWidth = 1;
            this.GroupPanel1.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderRightWidth = 1;
            this.GroupPanel1.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderTopWidth = 1;
            this.GroupPanel1.Style.CornerDiameter = 4;
            this.GroupPanel1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.GroupPanel1.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.GroupPanel1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.GroupPanel1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.GroupPanel1.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.GroupPanel1.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.GroupPanel1.TabIndex = 26;
            // 
            // COMAnbarName
            // 
            this.COMAnbarName.DataSource = this.bindListDip;
            this.COMAnbarName.DisplayMember = "Name";
            this.COMAnbarName.FormattingEnabled = true;
            this.COMAnbarName.Location = new System.Drawing.Point(641, 108);
            this.COMAnbarName.Name = "COMAnbarName";
            this.COMAnbarName.Size = new System.Drawing.Size(85, 21);
            this.COMAnbarName.TabIndex = 11;
            // 
            // bindListDip
            // 
            this.bindListDip.DataSource = typeof(EntityCache.Business.DepotBusiness);
            // 
            // LabelX4
            // 
            this.LabelX4.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.LabelX4.ForeColor = System.Drawing.Color.Blue;
            this.LabelX4.Location = new System.Drawing.Point(732, 109);
            this.LabelX4.Name = "LabelX4";
            this.LabelX4.Size = new System.Drawing.Size(63, 21);
            this.LabelX4.TabIndex = 10;
            this.LabelX4.Text = "[نام انبار :]";
            this.LabelX4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TXTRealAmount
            // 
            this.TXTRealAmount.Border.Class = "TextBoxBorder";
            this.TXTRealAmount.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTRealAmount.Location = new System.Drawing.Point(264, 68);
            this.TXTRealAmount.Name = "TXTRealAmount";
            this.TXTRealAmount.Size = new System.Drawing.Size(58, 21);
            this.TXTRealAmount.TabIndex = 7;
            // 
            // LabelX14
            // 
            this.LabelX14.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.LabelX14.ForeColor = System.Drawing.Color.Blue;
            this.LabelX14.Location = new System.Drawing.Point(328, 68);
            this.LabelX14.Name = "LabelX14";
            this.LabelX14.Size = new System.Drawing.Size(104, 21);
            this.LabelX14.TabIndex = 6;
            this.LabelX14.Text = "[موجودی واقعی :]";
            this.LabelX14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TXTCode
            // 
            this.TXTCode.Border.Class = "TextBoxBorder";
            this.TXTCode.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTCode.Location = new System.Drawing.Point(667, 70);
            this.TXTCode.Name = "TXTCode";
            this.TXTCode.Size = new System.Drawing.Size(58, 21);
            this.TXTCode.TabIndex = 3;
            // 
            // LabelX12
            // 
            this.LabelX12.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.LabelX12.ForeColor = System.Drawing.Color.Blue;
            this.LabelX12.Location = new System.Drawing.Point(732, 70);
            this.LabelX12.Name = "LabelX12";
            this.LabelX12.Size = new System.Drawing.Size(58, 21);
            this.LabelX12.TabIndex = 2;
            this.LabelX12.Text = "[کد کالا :]";
            this.LabelX12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TXTKardexPrice
            // 
            this.TXTKardexPrice.Border.Class = "TextBoxBorder";
            this.TXTKardexPrice.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTKardexPrice.Location = new System.Drawing.Point(32, 66);
            this.TXTKardexPrice.Name = "TXTKardexPrice";
            this.TXTKardexPrice.Size = new System.Drawing.Size(58, 21);
            this.TXTKardexPrice.TabIndex = 9;
            // 
            // LabelX33
            // 
            this.LabelX33.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.LabelX33.ForeColor = System.Drawing.Color.Blue;
            this.LabelX33.Location = new System.Drawing.Point(118, 66);
            this.LabelX33.Name = "LabelX33";
            this.LabelX33.Size = new System.Drawing.Size(82, 21);
            this.LabelX33.TabIndex = 8;
            this.LabelX33.Text = "[فی کاردکس :]";
            this.LabelX33.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LabelX3
            // 
            this.LabelX3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LabelX3.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.LabelX3.ForeColor = System.Drawing.Color.Red;
            this.LabelX3.Location = new System.Drawing.Point(6, 27);
            this.LabelX3.Name = "LabelX3";
            this.LabelX3.Size = new System.Drawing.Size(771, 18);
            this.LabelX3.TabIndex = 1;
            this.LabelX3.Text = "[2- شماره ستونها از 1 شروع میشود]";
            // 
            // LabelX2
            // 
            this.LabelX2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LabelX2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.LabelX2.ForeColor = System.Drawing.Color.Red;
            this.LabelX2.Location = new System.Drawing.Point(6, 3);
            this.LabelX2.Name = "LabelX2";
            this.LabelX2.Size = new System.Drawing.Size(771, 18);
            this.LabelX2.TabIndex = 0;
            this.LabelX2.Text = "[1- شماره ستونها از راست  به چپ میباشد ]";
            // 
            // TXTName
            // 
            this.TXTName.Border.Class = "TextBoxBorder";
            this.TXTName.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTName.Location = new System.Drawing.Point(486, 68);
            this.TXTName.Name = "TXTName";
            this.TXTName.Size = new System.Drawing.Size(58, 21);
            this.TXTName.TabIndex = 5;
            // 
            // LabelX1
            // 
            this.LabelX1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.LabelX1.ForeColor = System.Drawing.Color.Blue;
            this.LabelX1.Location = new System.Drawing.Point(570, 68);
            this.LabelX1.Name = "LabelX1";
            this.LabelX1.Size = new System.Drawing.Size(58, 21);
            this.LabelX1.TabIndex = 4;
            this.LabelX1.Text = "[نام کالا :]";
            this.LabelX1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Gp_Send
            // 
            this.Gp_Send.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Gp_Send.CanvasColor = System.Drawing.SystemColors.Control;
            this.Gp_Send.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.Gp_Send.Controls.Add(this.DGrid);
            this.Gp_Send.Controls.Add(this.TXTFile_Address);
            this.Gp_Send.Controls.Add(this.BTNSelectFile);
            this.Gp_Send.Controls.Add(this.Lbl_Won);
            this.Gp_Send.DisabledBackColor = System.Drawing.Color.Empty;
            this.Gp_Send.Location = new System.Drawing.Point(10, 3);
            this.Gp_Send.Name = "Gp_Send";
            this.Gp_Send.Size = new System.Drawing.Size(799, 239);
            this.Gp_Send.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.Gp_Send.Style.BackColorGradientAngle = 90;
            this.Gp_Send.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.Gp_Send.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.Gp_Send.Style.BorderBottomWidth = 1;
            this.Gp_Send.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.Gp_Send.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.Gp_Send.Style.BorderLeftWidth = 1;
            this.Gp_Send.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.Gp_Send.Style.BorderRightWidth = 1;
            this.Gp_Send.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.Gp_Send.Style.BorderTopWidth = 1;
            this.Gp_Send.Style.CornerDiameter = 4;
            this.Gp_Send.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.Gp_Send.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.Gp_Send.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.Gp_Send.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.Gp_Send.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.Gp_Send.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.Gp_Send.TabIndex = 25;
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGrid.DefaultCellStyle = dataGridViewCellStyle1;
            this.DGrid.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
            this.DGrid.Location = new System.Drawing.Point(3, 32);
            this.DGrid.MultiSelect = false;
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.ShowCellErrors = false;
            this.DGrid.ShowRowErrors = false;
            this.DGrid.Size = new System.Drawing.Size(778, 198);
            this.DGrid.TabIndex = 0;
            // 
            // TXTFile_Address
            // 
            this.TXTFile_Address.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTFile_Address.Border.Class = "TextBoxBorder";
            this.TXTFile_Address.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTFile_Address.Location = new System.Drawing.Point(38, 3);
            this.TXTFile_Address.Name = "TXTFile_Address";
            this.TXTFile_Address.Size = new System.Drawing.Size(646, 21);
            this.TXTFile_Address.TabIndex = 2;
            // 
            // BTNSelectFile
            // 
            this.BTNSelectFile.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNSelectFile.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BTNSelectFile.Location = new System.Drawing.Point(3, 0);
            this.BTNSelectFile.Name = "BTNSelectFile";
            this.BTNSelectFile.Size = new System.Drawing.Size(29, 25);
            this.BTNSelectFile.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BTNSelectFile.TabIndex = 3;
            this.BTNSelectFile.Text = "...";
            this.BTNSelectFile.Click += new System.EventHandler(this.BTNSelectFile_Click);
            // 
            // Lbl_Won
            // 
            this.Lbl_Won.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Lbl_Won.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.Lbl_Won.ForeColor = System.Drawing.Color.Blue;
            this.Lbl_Won.Location = new System.Drawing.Point(384, 5);
            this.Lbl_Won.Name = "Lbl_Won";
            this.Lbl_Won.Size = new System.Drawing.Size(398, 18);
            this.Lbl_Won.TabIndex = 0;
            this.Lbl_Won.Text = "[آدرس فایل اکسل :]";
            // 
            // BTNAdd_List
            // 
            this.BTNAdd_List.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNAdd_List.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.BTNAdd_List.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BTNAdd_List.Location = new System.Drawing.Point(3, 407);
            this.BTNAdd_List.Name = "BTNAdd_List";
            this.BTNAdd_List.Size = new System.Drawing.Size(813, 33);
            this.BTNAdd_List.TabIndex = 9;
            this.BTNAdd_List.TabStop = false;
            this.BTNAdd_List.Text = "[افزودن به لیست انبارگردانی]";
            this.BTNAdd_List.Click += new System.EventHandler(this.BTNAdd_List_Click);
            // 
            // FrmAnbargardaniAddExcel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(862, 479);
            this.Controls.Add(this.PanelEx1_NOTSend);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmAnbargardaniAddExcel";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[دریافت داده ها از فایل اکسل]";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmAnbargardaniAddExcel_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMAnbargardani_AddExcel_KeyDown);
            this.PanelEx1_NOTSend.ResumeLayout(false);
            this.GpStatuse.ResumeLayout(false);
            this.GroupPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindListDip)).EndInit();
            this.Gp_Send.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            this.ResumeLayout(false);
        }

        internal DevComponents.DotNetBar.PanelEx PanelEx1_NOTSend;
        internal DevComponents.DotNetBar.Controls.GroupPanel GpStatuse;
        internal DevComponents.DotNetBar.Controls.GroupPanel GroupPanel1;
        internal System.Windows.Forms.Label LabelX14;
        internal DevComponents.DotNetBar.Controls.TextBoxX TXTCode;
        internal System.Windows.Forms.Label LabelX12;
        internal DevComponents.DotNetBar.Controls.TextBoxX TXTKardexPrice;
        internal System.Windows.Forms.Label LabelX33;
        internal System.Windows.Forms.Label LabelX3;
        internal System.Windows.Forms.Label LabelX2;
        internal DevComponents.DotNetBar.Controls.TextBoxX TXTName;
        internal System.Windows.Forms.Label LabelX1;
        internal DevComponents.DotNetBar.Controls.GroupPanel Gp_Send;
        internal DevComponents.DotNetBar.Controls.DataGridViewX DGrid;
        internal DevComponents.DotNetBar.Controls.TextBoxX TXTFile_Address;
        internal DevComponents.DotNetBar.ButtonX BTNSelectFile;
        internal System.Windows.Forms.Label Lbl_Won;
        internal DevComponents.DotNetBar.ButtonX BTNAdd_List;
        internal DevComponents.DotNetBar.Controls.TextBoxX TXTRealAmount;
        internal System.Windows.Forms.Label LabelX4;
        private System.Windows.Forms.ComboBox COMAnbarName;
        private System.Windows.Forms.BindingSource bindListDip;
    }
}
