namespace TimeAttendanceUI.Forms.Person.Import
{
    partial class FrmAddExcelToPerson
    {
        private System.ComponentModel.IContainer components;

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.PanelEx1_NOTSend = new DevComponents.DotNetBar.PanelEx();
            this.GpStatuse = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.Panel1 = new System.Windows.Forms.Panel();
            this.txtMadrakTahsili = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.txtAddress = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.LabelX44 = new DevComponents.DotNetBar.LabelX();
            this.chbxTitle = new System.Windows.Forms.CheckBox();
            this.chbxGroupPerson = new System.Windows.Forms.CheckBox();
            this.LabelX45 = new DevComponents.DotNetBar.LabelX();
            this.txtFatherName = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.btnMoreTitlePerson = new DevComponents.DotNetBar.ButtonX();
            this.BtnMoreGroup = new DevComponents.DotNetBar.ButtonX();
            this.LabelX47 = new DevComponents.DotNetBar.LabelX();
            this.txtMSodor = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.cbTitlePerson = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.LabelX48 = new DevComponents.DotNetBar.LabelX();
            this.cbGroupPerson = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.LabelX14 = new DevComponents.DotNetBar.LabelX();
            this.txtZipCode = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.txtName = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.txtMobile = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.LabelX31 = new DevComponents.DotNetBar.LabelX();
            this.txtGrpPerson = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.LabelX10 = new DevComponents.DotNetBar.LabelX();
            this.txtStartWork = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.txtShsh = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.LabelX6 = new DevComponents.DotNetBar.LabelX();
            this.txtMeliCode = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.txtJensiat = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.LabelX32 = new DevComponents.DotNetBar.LabelX();
            this.LabelX7 = new DevComponents.DotNetBar.LabelX();
            this.LabelX8 = new DevComponents.DotNetBar.LabelX();
            this.txtMTavalod = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.LabelX30 = new DevComponents.DotNetBar.LabelX();
            this.txtTel = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.LabelX28 = new DevComponents.DotNetBar.LabelX();
            this.LabelX13 = new DevComponents.DotNetBar.LabelX();
            this.txtBimehNo = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.txtMoein = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.LabelX12 = new DevComponents.DotNetBar.LabelX();
            this.LabelX9 = new DevComponents.DotNetBar.LabelX();
            this.txtFamily = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.LabelX33 = new DevComponents.DotNetBar.LabelX();
            this.LabelX26 = new DevComponents.DotNetBar.LabelX();
            this.txtSerialSh = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.LabelX5 = new DevComponents.DotNetBar.LabelX();
            this.txtTitle = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.LabelX1 = new DevComponents.DotNetBar.LabelX();
            this.txtBirthDate = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.LabelX4 = new DevComponents.DotNetBar.LabelX();
            this.txtTafsil = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.CMBSheet = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.TXTFile_Address = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.BTNSelectFile = new DevComponents.DotNetBar.ButtonX();
            this.Lbl_Won = new DevComponents.DotNetBar.LabelX();
            this.DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.iDDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupIdDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.titleIdDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fullCodeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.typeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.familyDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fullNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fatherNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dateMStartWorkDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dateShStartWorkDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dateMBirthdayDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dateShBirthdayDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.codeMeliDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.codeTafsilDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.zipCodeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mob1DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mob2DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tel1DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tel2DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.adressDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sTDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.gUIDDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.hIDDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.hTypeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.picPathDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.descriptionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sodorShDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.noBimehDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.codeMoeinDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mTavalodDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dateMFinishWDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dateShFinishWDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.eisarIdDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.shshDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.serialShDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.jensiatDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.madrakTahsiliDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.checkDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.strEnrollDatasDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.defPersonNoDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.defDeviceNoDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.personBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.BTNAdd_List = new DevComponents.DotNetBar.ButtonX();
            this.PanelEx1_NOTSend.SuspendLayout();
            this.GpStatuse.SuspendLayout();
            this.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.personBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // PanelEx1_NOTSend
            // 
            this.PanelEx1_NOTSend.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelEx1_NOTSend.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.PanelEx1_NOTSend.Controls.Add(this.GpStatuse);
            this.PanelEx1_NOTSend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelEx1_NOTSend.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PanelEx1_NOTSend.Location = new System.Drawing.Point(0, 0);
            this.PanelEx1_NOTSend.Name = "PanelEx1_NOTSend";
            this.PanelEx1_NOTSend.Size = new System.Drawing.Size(794, 571);
            this.PanelEx1_NOTSend.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelEx1_NOTSend.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.PanelEx1_NOTSend.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.PanelEx1_NOTSend.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelEx1_NOTSend.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelEx1_NOTSend.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelEx1_NOTSend.Style.GradientAngle = 90;
            this.PanelEx1_NOTSend.TabIndex = 0;
            // 
            // GpStatuse
            // 
            this.GpStatuse.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GpStatuse.CanvasColor = System.Drawing.SystemColors.Control;
            this.GpStatuse.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.GpStatuse.Controls.Add(this.Panel1);
            this.GpStatuse.Controls.Add(this.CMBSheet);
            this.GpStatuse.Controls.Add(this.TXTFile_Address);
            this.GpStatuse.Controls.Add(this.BTNSelectFile);
            this.GpStatuse.Controls.Add(this.Lbl_Won);
            this.GpStatuse.Controls.Add(this.DGrid);
            this.GpStatuse.Controls.Add(this.BTNAdd_List);
            this.GpStatuse.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.GpStatuse.Location = new System.Drawing.Point(12, 3);
            this.GpStatuse.Name = "GpStatuse";
            this.GpStatuse.Size = new System.Drawing.Size(770, 565);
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
            this.GpStatuse.Style.Class = "";
            this.GpStatuse.Style.CornerDiameter = 4;
            this.GpStatuse.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.GpStatuse.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.GpStatuse.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.GpStatuse.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.GpStatuse.StyleMouseDown.Class = "";
            this.GpStatuse.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.GpStatuse.StyleMouseOver.Class = "";
            this.GpStatuse.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.GpStatuse.TabIndex = 0;
            // 
            // Panel1
            // 
            this.Panel1.Controls.Add(this.txtMadrakTahsili);
            this.Panel1.Controls.Add(this.txtAddress);
            this.Panel1.Controls.Add(this.LabelX44);
            this.Panel1.Controls.Add(this.chbxTitle);
            this.Panel1.Controls.Add(this.chbxGroupPerson);
            this.Panel1.Controls.Add(this.LabelX45);
            this.Panel1.Controls.Add(this.txtFatherName);
            this.Panel1.Controls.Add(this.btnMoreTitlePerson);
            this.Panel1.Controls.Add(this.BtnMoreGroup);
            this.Panel1.Controls.Add(this.LabelX47);
            this.Panel1.Controls.Add(this.txtMSodor);
            this.Panel1.Controls.Add(this.cbTitlePerson);
            this.Panel1.Controls.Add(this.LabelX48);
            this.Panel1.Controls.Add(this.cbGroupPerson);
            this.Panel1.Controls.Add(this.LabelX14);
            this.Panel1.Controls.Add(this.txtZipCode);
            this.Panel1.Controls.Add(this.txtName);
            this.Panel1.Controls.Add(this.txtMobile);
            this.Panel1.Controls.Add(this.LabelX31);
            this.Panel1.Controls.Add(this.txtGrpPerson);
            this.Panel1.Controls.Add(this.LabelX10);
            this.Panel1.Controls.Add(this.txtStartWork);
            this.Panel1.Controls.Add(this.txtShsh);
            this.Panel1.Controls.Add(this.LabelX6);
            this.Panel1.Controls.Add(this.txtMeliCode);
            this.Panel1.Controls.Add(this.txtJensiat);
            this.Panel1.Controls.Add(this.LabelX32);
            this.Panel1.Controls.Add(this.LabelX7);
            this.Panel1.Controls.Add(this.LabelX8);
            this.Panel1.Controls.Add(this.txtMTavalod);
            this.Panel1.Controls.Add(this.LabelX30);
            this.Panel1.Controls.Add(this.txtTel);
            this.Panel1.Controls.Add(this.LabelX28);
            this.Panel1.Controls.Add(this.LabelX13);
            this.Panel1.Controls.Add(this.txtBimehNo);
            this.Panel1.Controls.Add(this.txtMoein);
            this.Panel1.Controls.Add(this.LabelX12);
            this.Panel1.Controls.Add(this.LabelX9);
            this.Panel1.Controls.Add(this.txtFamily);
            this.Panel1.Controls.Add(this.LabelX33);
            this.Panel1.Controls.Add(this.LabelX26);
            this.Panel1.Controls.Add(this.txtSerialSh);
            this.Panel1.Controls.Add(this.LabelX5);
            this.Panel1.Controls.Add(this.txtTitle);
            this.Panel1.Controls.Add(this.LabelX1);
            this.Panel1.Controls.Add(this.txtBirthDate);
            this.Panel1.Controls.Add(this.LabelX4);
            this.Panel1.Controls.Add(this.txtTafsil);
            this.Panel1.Location = new System.Drawing.Point(6, 323);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new System.Drawing.Size(754, 182);
            this.Panel1.TabIndex = 31;
            // 
            // txtMadrakTahsili
            // 
            this.txtMadrakTahsili.Border.Class = "TextBoxBorder";
            this.txtMadrakTahsili.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtMadrakTahsili.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMadrakTahsili.Location = new System.Drawing.Point(2, 91);
            this.txtMadrakTahsili.Name = "txtMadrakTahsili";
            this.txtMadrakTahsili.Size = new System.Drawing.Size(36, 21);
            this.txtMadrakTahsili.TabIndex = 225;
            // 
            // txtAddress
            // 
            this.txtAddress.Border.Class = "TextBoxBorder";
            this.txtAddress.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtAddress.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtAddress.Location = new System.Drawing.Point(2, 37);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.Size = new System.Drawing.Size(36, 21);
            this.txtAddress.TabIndex = 223;
            // 
            // LabelX44
            // 
            this.LabelX44.BackgroundStyle.Class = "";
            this.LabelX44.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelX44.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelX44.ForeColor = System.Drawing.Color.Blue;
            this.LabelX44.Location = new System.Drawing.Point(639, 64);
            this.LabelX44.Name = "LabelX44";
            this.LabelX44.Size = new System.Drawing.Size(101, 21);
            this.LabelX44.TabIndex = 0;
            this.LabelX44.Text = "کد پستی :";
            this.LabelX44.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // chbxTitle
            // 
            this.chbxTitle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chbxTitle.ForeColor = System.Drawing.Color.Blue;
            this.chbxTitle.Location = new System.Drawing.Point(206, 145);
            this.chbxTitle.Name = "chbxTitle";
            this.chbxTitle.Size = new System.Drawing.Size(115, 21);
            this.chbxTitle.TabIndex = 6;
            this.chbxTitle.Text = "عـنـوان شـخـص :";
            this.chbxTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chbxGroupPerson
            // 
            this.chbxGroupPerson.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chbxGroupPerson.ForeColor = System.Drawing.Color.Blue;
            this.chbxGroupPerson.Location = new System.Drawing.Point(597, 145);
            this.chbxGroupPerson.Name = "chbxGroupPerson";
            this.chbxGroupPerson.Size = new System.Drawing.Size(127, 21);
            this.chbxGroupPerson.TabIndex = 6;
            this.chbxGroupPerson.Text = "گـــــروه شــــخـــص :";
            this.chbxGroupPerson.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LabelX45
            // 
            this.LabelX45.BackgroundStyle.Class = "";
            this.LabelX45.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelX45.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelX45.ForeColor = System.Drawing.Color.Blue;
            this.LabelX45.Location = new System.Drawing.Point(639, 91);
            this.LabelX45.Name = "LabelX45";
            this.LabelX45.Size = new System.Drawing.Size(68, 21);
            this.LabelX45.TabIndex = 0;
            this.LabelX45.Text = "جنسیت :";
            this.LabelX45.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // txtFatherName
            // 
            this.txtFatherName.Border.Class = "TextBoxBorder";
            this.txtFatherName.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtFatherName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtFatherName.Location = new System.Drawing.Point(2, 10);
            this.txtFatherName.Name = "txtFatherName";
            this.txtFatherName.Size = new System.Drawing.Size(36, 21);
            this.txtFatherName.TabIndex = 222;
            // 
            // btnMoreTitlePerson
            // 
            this.btnMoreTitlePerson.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnMoreTitlePerson.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnMoreTitlePerson.Location = new System.Drawing.Point(8, 145);
            this.btnMoreTitlePerson.Name = "btnMoreTitlePerson";
            this.btnMoreTitlePerson.Size = new System.Drawing.Size(30, 21);
            this.btnMoreTitlePerson.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnMoreTitlePerson.TabIndex = 8;
            this.btnMoreTitlePerson.Text = "...";
            this.btnMoreTitlePerson.Click += new System.EventHandler(this.BtnMoreGroupPerson_Click);
            // 
            // BtnMoreGroup
            // 
            this.BtnMoreGroup.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnMoreGroup.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnMoreGroup.Location = new System.Drawing.Point(399, 145);
            this.BtnMoreGroup.Name = "BtnMoreGroup";
            this.BtnMoreGroup.Size = new System.Drawing.Size(30, 21);
            this.BtnMoreGroup.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnMoreGroup.TabIndex = 8;
            this.BtnMoreGroup.Text = "...";
            this.BtnMoreGroup.Click += new System.EventHandler(this.BtnMoreGroupPerson_Click);
            // 
            // LabelX47
            // 
            this.LabelX47.BackgroundStyle.Class = "";
            this.LabelX47.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelX47.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelX47.ForeColor = System.Drawing.Color.Blue;
            this.LabelX47.Location = new System.Drawing.Point(347, 91);
            this.LabelX47.Name = "LabelX47";
            this.LabelX47.Size = new System.Drawing.Size(82, 21);
            this.LabelX47.TabIndex = 0;
            this.LabelX47.Text = "محل تولد :";
            this.LabelX47.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // txtMSodor
            // 
            this.txtMSodor.Border.Class = "TextBoxBorder";
            this.txtMSodor.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtMSodor.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMSodor.Location = new System.Drawing.Point(2, 64);
            this.txtMSodor.Name = "txtMSodor";
            this.txtMSodor.Size = new System.Drawing.Size(36, 21);
            this.txtMSodor.TabIndex = 224;
            // 
            // cbTitlePerson
            // 
            this.cbTitlePerson.DisplayMember = "Id";
            this.cbTitlePerson.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbTitlePerson.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTitlePerson.FormattingEnabled = true;
            this.cbTitlePerson.ItemHeight = 15;
            this.cbTitlePerson.Location = new System.Drawing.Point(44, 145);
            this.cbTitlePerson.Name = "cbTitlePerson";
            this.cbTitlePerson.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbTitlePerson.Size = new System.Drawing.Size(156, 21);
            this.cbTitlePerson.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cbTitlePerson.TabIndex = 7;
            this.cbTitlePerson.ValueMember = "Id";
            this.cbTitlePerson.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CmbGroup_KeyDown);
            // 
            // LabelX48
            // 
            this.LabelX48.BackgroundStyle.Class = "";
            this.LabelX48.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelX48.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelX48.ForeColor = System.Drawing.Color.Blue;
            this.LabelX48.Location = new System.Drawing.Point(44, 89);
            this.LabelX48.Name = "LabelX48";
            this.LabelX48.Size = new System.Drawing.Size(101, 21);
            this.LabelX48.TabIndex = 0;
            this.LabelX48.Text = "مدرک تحصیلی :";
            this.LabelX48.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // cbGroupPerson
            // 
            this.cbGroupPerson.DisplayMember = "Id";
            this.cbGroupPerson.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbGroupPerson.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbGroupPerson.FormattingEnabled = true;
            this.cbGroupPerson.ItemHeight = 15;
            this.cbGroupPerson.Location = new System.Drawing.Point(435, 145);
            this.cbGroupPerson.Name = "cbGroupPerson";
            this.cbGroupPerson.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbGroupPerson.Size = new System.Drawing.Size(156, 21);
            this.cbGroupPerson.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.cbGroupPerson.TabIndex = 7;
            this.cbGroupPerson.ValueMember = "Id";
            this.cbGroupPerson.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CmbGroup_KeyDown);
            // 
            // LabelX14
            // 
            this.LabelX14.BackgroundStyle.Class = "";
            this.LabelX14.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelX14.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelX14.ForeColor = System.Drawing.Color.Blue;
            this.LabelX14.Location = new System.Drawing.Point(639, 37);
            this.LabelX14.Name = "LabelX14";
            this.LabelX14.Size = new System.Drawing.Size(89, 21);
            this.LabelX14.TabIndex = 153;
            this.LabelX14.Text = "عنوان :";
            this.LabelX14.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // txtZipCode
            // 
            this.txtZipCode.Border.Class = "TextBoxBorder";
            this.txtZipCode.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtZipCode.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtZipCode.Location = new System.Drawing.Point(597, 66);
            this.txtZipCode.Name = "txtZipCode";
            this.txtZipCode.Size = new System.Drawing.Size(36, 21);
            this.txtZipCode.TabIndex = 166;
            // 
            // txtName
            // 
            this.txtName.Border.Class = "TextBoxBorder";
            this.txtName.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtName.Location = new System.Drawing.Point(305, 10);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(36, 21);
            this.txtName.TabIndex = 154;
            // 
            // txtMobile
            // 
            this.txtMobile.Border.Class = "TextBoxBorder";
            this.txtMobile.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtMobile.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMobile.Location = new System.Drawing.Point(305, 37);
            this.txtMobile.Name = "txtMobile";
            this.txtMobile.Size = new System.Drawing.Size(36, 21);
            this.txtMobile.TabIndex = 162;
            // 
            // LabelX31
            // 
            this.LabelX31.BackgroundStyle.Class = "";
            this.LabelX31.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelX31.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelX31.ForeColor = System.Drawing.Color.Blue;
            this.LabelX31.Location = new System.Drawing.Point(491, 91);
            this.LabelX31.Name = "LabelX31";
            this.LabelX31.Size = new System.Drawing.Size(90, 21);
            this.LabelX31.TabIndex = 165;
            this.LabelX31.Text = "تاریخ تولد :";
            this.LabelX31.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // txtGrpPerson
            // 
            this.txtGrpPerson.Border.Class = "TextBoxBorder";
            this.txtGrpPerson.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtGrpPerson.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtGrpPerson.Location = new System.Drawing.Point(449, 37);
            this.txtGrpPerson.Name = "txtGrpPerson";
            this.txtGrpPerson.Size = new System.Drawing.Size(36, 21);
            this.txtGrpPerson.TabIndex = 160;
            // 
            // LabelX10
            // 
            this.LabelX10.BackgroundStyle.Class = "";
            this.LabelX10.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelX10.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelX10.ForeColor = System.Drawing.Color.Blue;
            this.LabelX10.Location = new System.Drawing.Point(44, 8);
            this.LabelX10.Name = "LabelX10";
            this.LabelX10.Size = new System.Drawing.Size(89, 21);
            this.LabelX10.TabIndex = 161;
            this.LabelX10.Text = "نام پدر :";
            this.LabelX10.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // txtStartWork
            // 
            this.txtStartWork.Border.Class = "TextBoxBorder";
            this.txtStartWork.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtStartWork.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtStartWork.Location = new System.Drawing.Point(156, 91);
            this.txtStartWork.Name = "txtStartWork";
            this.txtStartWork.Size = new System.Drawing.Size(36, 21);
            this.txtStartWork.TabIndex = 180;
            // 
            // txtShsh
            // 
            this.txtShsh.Border.Class = "TextBoxBorder";
            this.txtShsh.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtShsh.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtShsh.Location = new System.Drawing.Point(305, 64);
            this.txtShsh.Name = "txtShsh";
            this.txtShsh.Size = new System.Drawing.Size(36, 21);
            this.txtShsh.TabIndex = 170;
            // 
            // LabelX6
            // 
            this.LabelX6.BackgroundStyle.Class = "";
            this.LabelX6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelX6.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelX6.ForeColor = System.Drawing.Color.Blue;
            this.LabelX6.Location = new System.Drawing.Point(44, 35);
            this.LabelX6.Name = "LabelX6";
            this.LabelX6.Size = new System.Drawing.Size(101, 21);
            this.LabelX6.TabIndex = 173;
            this.LabelX6.Text = "آدرس :";
            this.LabelX6.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // txtMeliCode
            // 
            this.txtMeliCode.Border.Class = "TextBoxBorder";
            this.txtMeliCode.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtMeliCode.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMeliCode.Location = new System.Drawing.Point(449, 64);
            this.txtMeliCode.Name = "txtMeliCode";
            this.txtMeliCode.Size = new System.Drawing.Size(36, 21);
            this.txtMeliCode.TabIndex = 168;
            // 
            // txtJensiat
            // 
            this.txtJensiat.Border.Class = "TextBoxBorder";
            this.txtJensiat.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtJensiat.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtJensiat.Location = new System.Drawing.Point(597, 91);
            this.txtJensiat.Name = "txtJensiat";
            this.txtJensiat.Size = new System.Drawing.Size(36, 21);
            this.txtJensiat.TabIndex = 174;
            // 
            // LabelX32
            // 
            this.LabelX32.BackgroundStyle.Class = "";
            this.LabelX32.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelX32.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelX32.ForeColor = System.Drawing.Color.Blue;
            this.LabelX32.Location = new System.Drawing.Point(347, 37);
            this.LabelX32.Name = "LabelX32";
            this.LabelX32.Size = new System.Drawing.Size(48, 21);
            this.LabelX32.TabIndex = 169;
            this.LabelX32.Text = "همراه :";
            this.LabelX32.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // LabelX7
            // 
            this.LabelX7.BackgroundStyle.Class = "";
            this.LabelX7.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelX7.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelX7.ForeColor = System.Drawing.Color.Blue;
            this.LabelX7.Location = new System.Drawing.Point(198, 10);
            this.LabelX7.Name = "LabelX7";
            this.LabelX7.Size = new System.Drawing.Size(77, 21);
            this.LabelX7.TabIndex = 159;
            this.LabelX7.Text = "نام خانوادگی :";
            this.LabelX7.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // LabelX8
            // 
            this.LabelX8.BackgroundStyle.Class = "";
            this.LabelX8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelX8.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelX8.ForeColor = System.Drawing.Color.Blue;
            this.LabelX8.Location = new System.Drawing.Point(639, 118);
            this.LabelX8.Name = "LabelX8";
            this.LabelX8.Size = new System.Drawing.Size(101, 21);
            this.LabelX8.TabIndex = 181;
            this.LabelX8.Text = "شماره بیمه :";
            this.LabelX8.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // txtMTavalod
            // 
            this.txtMTavalod.Border.Class = "TextBoxBorder";
            this.txtMTavalod.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtMTavalod.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMTavalod.Location = new System.Drawing.Point(305, 91);
            this.txtMTavalod.Name = "txtMTavalod";
            this.txtMTavalod.Size = new System.Drawing.Size(36, 21);
            this.txtMTavalod.TabIndex = 178;
            // 
            // LabelX30
            // 
            this.LabelX30.BackgroundStyle.Class = "";
            this.LabelX30.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelX30.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelX30.ForeColor = System.Drawing.Color.Blue;
            this.LabelX30.Location = new System.Drawing.Point(198, 91);
            this.LabelX30.Name = "LabelX30";
            this.LabelX30.Size = new System.Drawing.Size(96, 21);
            this.LabelX30.TabIndex = 167;
            this.LabelX30.Text = "تاریخ شروع کار :";
            this.LabelX30.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // txtTel
            // 
            this.txtTel.Border.Class = "TextBoxBorder";
            this.txtTel.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtTel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTel.Location = new System.Drawing.Point(156, 37);
            this.txtTel.Name = "txtTel";
            this.txtTel.Size = new System.Drawing.Size(36, 21);
            this.txtTel.TabIndex = 164;
            // 
            // LabelX28
            // 
            this.LabelX28.BackgroundStyle.Class = "";
            this.LabelX28.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelX28.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelX28.ForeColor = System.Drawing.Color.Blue;
            this.LabelX28.Location = new System.Drawing.Point(44, 62);
            this.LabelX28.Name = "LabelX28";
            this.LabelX28.Size = new System.Drawing.Size(91, 21);
            this.LabelX28.TabIndex = 179;
            this.LabelX28.Text = "محل صدور :";
            this.LabelX28.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // LabelX13
            // 
            this.LabelX13.BackgroundStyle.Class = "";
            this.LabelX13.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelX13.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelX13.ForeColor = System.Drawing.Color.Blue;
            this.LabelX13.Location = new System.Drawing.Point(491, 64);
            this.LabelX13.Name = "LabelX13";
            this.LabelX13.Size = new System.Drawing.Size(70, 21);
            this.LabelX13.TabIndex = 163;
            this.LabelX13.Text = "کد ملی :";
            this.LabelX13.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // txtBimehNo
            // 
            this.txtBimehNo.Border.Class = "TextBoxBorder";
            this.txtBimehNo.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtBimehNo.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtBimehNo.Location = new System.Drawing.Point(597, 118);
            this.txtBimehNo.Name = "txtBimehNo";
            this.txtBimehNo.Size = new System.Drawing.Size(36, 21);
            this.txtBimehNo.TabIndex = 182;
            // 
            // txtMoein
            // 
            this.txtMoein.Border.Class = "TextBoxBorder";
            this.txtMoein.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtMoein.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMoein.Location = new System.Drawing.Point(597, 10);
            this.txtMoein.Name = "txtMoein";
            this.txtMoein.Size = new System.Drawing.Size(36, 21);
            this.txtMoein.TabIndex = 150;
            // 
            // LabelX12
            // 
            this.LabelX12.BackgroundStyle.Class = "";
            this.LabelX12.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelX12.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelX12.ForeColor = System.Drawing.Color.Blue;
            this.LabelX12.Location = new System.Drawing.Point(639, 10);
            this.LabelX12.Name = "LabelX12";
            this.LabelX12.Size = new System.Drawing.Size(101, 21);
            this.LabelX12.TabIndex = 149;
            this.LabelX12.Text = "کد میعن :";
            this.LabelX12.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // LabelX9
            // 
            this.LabelX9.BackgroundStyle.Class = "";
            this.LabelX9.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelX9.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelX9.ForeColor = System.Drawing.Color.Blue;
            this.LabelX9.Location = new System.Drawing.Point(347, 64);
            this.LabelX9.Name = "LabelX9";
            this.LabelX9.Size = new System.Drawing.Size(82, 21);
            this.LabelX9.TabIndex = 175;
            this.LabelX9.Text = "ش شناسنامه :";
            this.LabelX9.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // txtFamily
            // 
            this.txtFamily.Border.Class = "TextBoxBorder";
            this.txtFamily.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtFamily.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtFamily.Location = new System.Drawing.Point(156, 10);
            this.txtFamily.Name = "txtFamily";
            this.txtFamily.Size = new System.Drawing.Size(36, 21);
            this.txtFamily.TabIndex = 156;
            // 
            // LabelX33
            // 
            this.LabelX33.BackgroundStyle.Class = "";
            this.LabelX33.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelX33.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelX33.ForeColor = System.Drawing.Color.Blue;
            this.LabelX33.Location = new System.Drawing.Point(491, 37);
            this.LabelX33.Name = "LabelX33";
            this.LabelX33.Size = new System.Drawing.Size(70, 21);
            this.LabelX33.TabIndex = 155;
            this.LabelX33.Text = "گروه پرسنل :";
            this.LabelX33.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // LabelX26
            // 
            this.LabelX26.BackgroundStyle.Class = "";
            this.LabelX26.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelX26.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelX26.ForeColor = System.Drawing.Color.Blue;
            this.LabelX26.Location = new System.Drawing.Point(198, 64);
            this.LabelX26.Name = "LabelX26";
            this.LabelX26.Size = new System.Drawing.Size(88, 21);
            this.LabelX26.TabIndex = 177;
            this.LabelX26.Text = "س شناسنامه :";
            this.LabelX26.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // txtSerialSh
            // 
            this.txtSerialSh.Border.Class = "TextBoxBorder";
            this.txtSerialSh.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtSerialSh.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSerialSh.Location = new System.Drawing.Point(156, 64);
            this.txtSerialSh.Name = "txtSerialSh";
            this.txtSerialSh.Size = new System.Drawing.Size(36, 21);
            this.txtSerialSh.TabIndex = 172;
            // 
            // LabelX5
            // 
            this.LabelX5.BackgroundStyle.Class = "";
            this.LabelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelX5.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelX5.ForeColor = System.Drawing.Color.Blue;
            this.LabelX5.Location = new System.Drawing.Point(198, 37);
            this.LabelX5.Name = "LabelX5";
            this.LabelX5.Size = new System.Drawing.Size(77, 21);
            this.LabelX5.TabIndex = 171;
            this.LabelX5.Text = "تلفن :";
            this.LabelX5.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // txtTitle
            // 
            this.txtTitle.Border.Class = "TextBoxBorder";
            this.txtTitle.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtTitle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTitle.Location = new System.Drawing.Point(597, 37);
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Size = new System.Drawing.Size(36, 21);
            this.txtTitle.TabIndex = 158;
            // 
            // LabelX1
            // 
            this.LabelX1.BackgroundStyle.Class = "";
            this.LabelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelX1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelX1.ForeColor = System.Drawing.Color.Blue;
            this.LabelX1.Location = new System.Drawing.Point(491, 10);
            this.LabelX1.Name = "LabelX1";
            this.LabelX1.Size = new System.Drawing.Size(70, 21);
            this.LabelX1.TabIndex = 151;
            this.LabelX1.Text = "کد تفضیل :";
            this.LabelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // txtBirthDate
            // 
            this.txtBirthDate.Border.Class = "TextBoxBorder";
            this.txtBirthDate.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtBirthDate.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtBirthDate.Location = new System.Drawing.Point(449, 91);
            this.txtBirthDate.Name = "txtBirthDate";
            this.txtBirthDate.Size = new System.Drawing.Size(36, 21);
            this.txtBirthDate.TabIndex = 176;
            // 
            // LabelX4
            // 
            this.LabelX4.BackgroundStyle.Class = "";
            this.LabelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelX4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelX4.ForeColor = System.Drawing.Color.Blue;
            this.LabelX4.Location = new System.Drawing.Point(347, 10);
            this.LabelX4.Name = "LabelX4";
            this.LabelX4.Size = new System.Drawing.Size(48, 21);
            this.LabelX4.TabIndex = 157;
            this.LabelX4.Text = "نام :";
            this.LabelX4.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // txtTafsil
            // 
            this.txtTafsil.Border.Class = "";
            this.txtTafsil.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtTafsil.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTafsil.Location = new System.Drawing.Point(449, 10);
            this.txtTafsil.Name = "txtTafsil";
            this.txtTafsil.Size = new System.Drawing.Size(36, 21);
            this.txtTafsil.TabIndex = 152;
            // 
            // CMBSheet
            // 
            this.CMBSheet.DisplayMember = "Id";
            this.CMBSheet.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.CMBSheet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CMBSheet.FormattingEnabled = true;
            this.CMBSheet.ItemHeight = 15;
            this.CMBSheet.Location = new System.Drawing.Point(3, 5);
            this.CMBSheet.Name = "CMBSheet";
            this.CMBSheet.Size = new System.Drawing.Size(199, 21);
            this.CMBSheet.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.CMBSheet.TabIndex = 4;
            this.CMBSheet.ValueMember = "Id";
            // 
            // TXTFile_Address
            // 
            this.TXTFile_Address.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTFile_Address.Border.Class = "TextBoxBorder";
            this.TXTFile_Address.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTFile_Address.Location = new System.Drawing.Point(233, 3);
            this.TXTFile_Address.Name = "TXTFile_Address";
            this.TXTFile_Address.Size = new System.Drawing.Size(402, 21);
            this.TXTFile_Address.TabIndex = 2;
            // 
            // BTNSelectFile
            // 
            this.BTNSelectFile.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNSelectFile.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BTNSelectFile.Location = new System.Drawing.Point(208, 1);
            this.BTNSelectFile.Name = "BTNSelectFile";
            this.BTNSelectFile.Size = new System.Drawing.Size(25, 25);
            this.BTNSelectFile.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BTNSelectFile.TabIndex = 3;
            this.BTNSelectFile.Text = "...";
            this.BTNSelectFile.Click += new System.EventHandler(this.BTNSelectFile_Click);
            // 
            // Lbl_Won
            // 
            this.Lbl_Won.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Lbl_Won.BackgroundStyle.Class = "";
            this.Lbl_Won.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.Lbl_Won.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.Lbl_Won.ForeColor = System.Drawing.Color.Blue;
            this.Lbl_Won.Location = new System.Drawing.Point(649, 5);
            this.Lbl_Won.Name = "Lbl_Won";
            this.Lbl_Won.Size = new System.Drawing.Size(112, 18);
            this.Lbl_Won.TabIndex = 0;
            this.Lbl_Won.Text = "آدرس فایل اکسل :";
            this.Lbl_Won.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DGrid.AutoGenerateColumns = false;
            this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.iDDataGridViewTextBoxColumn,
            this.groupIdDataGridViewTextBoxColumn,
            this.titleIdDataGridViewTextBoxColumn,
            this.fullCodeDataGridViewTextBoxColumn,
            this.typeDataGridViewTextBoxColumn,
            this.nameDataGridViewTextBoxColumn,
            this.familyDataGridViewTextBoxColumn,
            this.fullNameDataGridViewTextBoxColumn,
            this.fatherNameDataGridViewTextBoxColumn,
            this.dateMStartWorkDataGridViewTextBoxColumn,
            this.dateShStartWorkDataGridViewTextBoxColumn,
            this.dateMBirthdayDataGridViewTextBoxColumn,
            this.dateShBirthdayDataGridViewTextBoxColumn,
            this.codeMeliDataGridViewTextBoxColumn,
            this.codeTafsilDataGridViewTextBoxColumn,
            this.zipCodeDataGridViewTextBoxColumn,
            this.mob1DataGridViewTextBoxColumn,
            this.mob2DataGridViewTextBoxColumn,
            this.tel1DataGridViewTextBoxColumn,
            this.tel2DataGridViewTextBoxColumn,
            this.adressDataGridViewTextBoxColumn,
            this.sTDataGridViewCheckBoxColumn,
            this.gUIDDataGridViewTextBoxColumn,
            this.hIDDataGridViewTextBoxColumn,
            this.hTypeDataGridViewTextBoxColumn,
            this.picPathDataGridViewTextBoxColumn,
            this.descriptionDataGridViewTextBoxColumn,
            this.sodorShDataGridViewTextBoxColumn,
            this.noBimehDataGridViewTextBoxColumn,
            this.codeMoeinDataGridViewTextBoxColumn,
            this.mTavalodDataGridViewTextBoxColumn,
            this.dateMFinishWDataGridViewTextBoxColumn,
            this.dateShFinishWDataGridViewTextBoxColumn,
            this.eisarIdDataGridViewTextBoxColumn,
            this.shshDataGridViewTextBoxColumn,
            this.serialShDataGridViewTextBoxColumn,
            this.jensiatDataGridViewTextBoxColumn,
            this.madrakTahsiliDataGridViewTextBoxColumn,
            this.groupNameDataGridViewTextBoxColumn,
            this.checkDataGridViewCheckBoxColumn,
            this.strEnrollDatasDataGridViewTextBoxColumn,
            this.defPersonNoDataGridViewTextBoxColumn,
            this.defDeviceNoDataGridViewTextBoxColumn});
            this.DGrid.DataSource = this.personBindingSource;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGrid.DefaultCellStyle = dataGridViewCellStyle1;
            this.DGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.DGrid.Location = new System.Drawing.Point(2, 27);
            this.DGrid.MultiSelect = false;
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.ShowCellErrors = false;
            this.DGrid.ShowRowErrors = false;
            this.DGrid.Size = new System.Drawing.Size(740, 290);
            this.DGrid.TabIndex = 0;
            // 
            // iDDataGridViewTextBoxColumn
            // 
            this.iDDataGridViewTextBoxColumn.DataPropertyName = "Id";
            this.iDDataGridViewTextBoxColumn.HeaderText = "Id";
            this.iDDataGridViewTextBoxColumn.Name = "iDDataGridViewTextBoxColumn";
            this.iDDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // groupIdDataGridViewTextBoxColumn
            // 
            this.groupIdDataGridViewTextBoxColumn.DataPropertyName = "GroupId";
            this.groupIdDataGridViewTextBoxColumn.HeaderText = "GroupId";
            this.groupIdDataGridViewTextBoxColumn.Name = "groupIdDataGridViewTextBoxColumn";
            this.groupIdDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // titleIdDataGridViewTextBoxColumn
            // 
            this.titleIdDataGridViewTextBoxColumn.DataPropertyName = "TitleId";
            this.titleIdDataGridViewTextBoxColumn.HeaderText = "TitleId";
            this.titleIdDataGridViewTextBoxColumn.Name = "titleIdDataGridViewTextBoxColumn";
            this.titleIdDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // fullCodeDataGridViewTextBoxColumn
            // 
            this.fullCodeDataGridViewTextBoxColumn.DataPropertyName = "FullCode";
            this.fullCodeDataGridViewTextBoxColumn.HeaderText = "FullCode";
            this.fullCodeDataGridViewTextBoxColumn.Name = "fullCodeDataGridViewTextBoxColumn";
            this.fullCodeDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // typeDataGridViewTextBoxColumn
            // 
            this.typeDataGridViewTextBoxColumn.DataPropertyName = "Type";
            this.typeDataGridViewTextBoxColumn.HeaderText = "Type";
            this.typeDataGridViewTextBoxColumn.Name = "typeDataGridViewTextBoxColumn";
            this.typeDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn.HeaderText = "Name";
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            this.nameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // familyDataGridViewTextBoxColumn
            // 
            this.familyDataGridViewTextBoxColumn.DataPropertyName = "Family";
            this.familyDataGridViewTextBoxColumn.HeaderText = "Family";
            this.familyDataGridViewTextBoxColumn.Name = "familyDataGridViewTextBoxColumn";
            this.familyDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // fullNameDataGridViewTextBoxColumn
            // 
            this.fullNameDataGridViewTextBoxColumn.DataPropertyName = "FullName";
            this.fullNameDataGridViewTextBoxColumn.HeaderText = "FullName";
            this.fullNameDataGridViewTextBoxColumn.Name = "fullNameDataGridViewTextBoxColumn";
            this.fullNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // fatherNameDataGridViewTextBoxColumn
            // 
            this.fatherNameDataGridViewTextBoxColumn.DataPropertyName = "FatherName";
            this.fatherNameDataGridViewTextBoxColumn.HeaderText = "FatherName";
            this.fatherNameDataGridViewTextBoxColumn.Name = "fatherNameDataGridViewTextBoxColumn";
            this.fatherNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // dateMStartWorkDataGridViewTextBoxColumn
            // 
            this.dateMStartWorkDataGridViewTextBoxColumn.DataPropertyName = "DateMStartWork";
            this.dateMStartWorkDataGridViewTextBoxColumn.HeaderText = "DateMStartWork";
            this.dateMStartWorkDataGridViewTextBoxColumn.Name = "dateMStartWorkDataGridViewTextBoxColumn";
            this.dateMStartWorkDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // dateShStartWorkDataGridViewTextBoxColumn
            // 
            this.dateShStartWorkDataGridViewTextBoxColumn.DataPropertyName = "DateShStartWork";
            this.dateShStartWorkDataGridViewTextBoxColumn.HeaderText = "DateShStartWork";
            this.dateShStartWorkDataGridViewTextBoxColumn.Name = "dateShStartWorkDataGridViewTextBoxColumn";
            this.dateShStartWorkDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // dateMBirthdayDataGridViewTextBoxColumn
            // 
            this.dateMBirthdayDataGridViewTextBoxColumn.DataPropertyName = "DateMBirthday";
            this.dateMBirthdayDataGridViewTextBoxColumn.HeaderText = "DateMBirthday";
            this.dateMBirthdayDataGridViewTextBoxColumn.Name = "dateMBirthdayDataGridViewTextBoxColumn";
            this.dateMBirthdayDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // dateShBirthdayDataGridViewTextBoxColumn
            // 
            this.dateShBirthdayDataGridViewTextBoxColumn.DataPropertyName = "DateShBirthday";
            this.dateShBirthdayDataGridViewTextBoxColumn.HeaderText = "DateShBirthday";
            this.dateShBirthdayDataGridViewTextBoxColumn.Name = "dateShBirthdayDataGridViewTextBoxColumn";
            this.dateShBirthdayDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // codeMeliDataGridViewTextBoxColumn
            // 
            this.codeMeliDataGridViewTextBoxColumn.DataPropertyName = "CodeMeli";
            this.codeMeliDataGridViewTextBoxColumn.HeaderText = "CodeMeli";
            this.codeMeliDataGridViewTextBoxColumn.Name = "codeMeliDataGridViewTextBoxColumn";
            this.codeMeliDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // codeTafsilDataGridViewTextBoxColumn
            // 
            this.codeTafsilDataGridViewTextBoxColumn.DataPropertyName = "CodeTafsil";
            this.codeTafsilDataGridViewTextBoxColumn.HeaderText = "CodeTafsil";
            this.codeTafsilDataGridViewTextBoxColumn.Name = "codeTafsilDataGridViewTextBoxColumn";
            this.codeTafsilDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // zipCodeDataGridViewTextBoxColumn
            // 
            this.zipCodeDataGridViewTextBoxColumn.DataPropertyName = "ZipCode";
            this.zipCodeDataGridViewTextBoxColumn.HeaderText = "ZipCode";
            this.zipCodeDataGridViewTextBoxColumn.Name = "zipCodeDataGridViewTextBoxColumn";
            this.zipCodeDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // mob1DataGridViewTextBoxColumn
            // 
            this.mob1DataGridViewTextBoxColumn.DataPropertyName = "Mob1";
            this.mob1DataGridViewTextBoxColumn.HeaderText = "Mob1";
            this.mob1DataGridViewTextBoxColumn.Name = "mob1DataGridViewTextBoxColumn";
            this.mob1DataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // mob2DataGridViewTextBoxColumn
            // 
            this.mob2DataGridViewTextBoxColumn.DataPropertyName = "Mob2";
            this.mob2DataGridViewTextBoxColumn.HeaderText = "Mob2";
            this.mob2DataGridViewTextBoxColumn.Name = "mob2DataGridViewTextBoxColumn";
            this.mob2DataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // tel1DataGridViewTextBoxColumn
            // 
            this.tel1DataGridViewTextBoxColumn.DataPropertyName = "Tel1";
            this.tel1DataGridViewTextBoxColumn.HeaderText = "Tel1";
            this.tel1DataGridViewTextBoxColumn.Name = "tel1DataGridViewTextBoxColumn";
            this.tel1DataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // tel2DataGridViewTextBoxColumn
            // 
            this.tel2DataGridViewTextBoxColumn.DataPropertyName = "Tel2";
            this.tel2DataGridViewTextBoxColumn.HeaderText = "Tel2";
            this.tel2DataGridViewTextBoxColumn.Name = "tel2DataGridViewTextBoxColumn";
            this.tel2DataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // adressDataGridViewTextBoxColumn
            // 
            this.adressDataGridViewTextBoxColumn.DataPropertyName = "Address";
            this.adressDataGridViewTextBoxColumn.HeaderText = "Address";
            this.adressDataGridViewTextBoxColumn.Name = "adressDataGridViewTextBoxColumn";
            this.adressDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // sTDataGridViewCheckBoxColumn
            // 
            this.sTDataGridViewCheckBoxColumn.DataPropertyName = "St";
            this.sTDataGridViewCheckBoxColumn.HeaderText = "St";
            this.sTDataGridViewCheckBoxColumn.Name = "sTDataGridViewCheckBoxColumn";
            this.sTDataGridViewCheckBoxColumn.ReadOnly = true;
            // 
            // gUIDDataGridViewTextBoxColumn
            // 
            this.gUIDDataGridViewTextBoxColumn.DataPropertyName = "Guid";
            this.gUIDDataGridViewTextBoxColumn.HeaderText = "Guid";
            this.gUIDDataGridViewTextBoxColumn.Name = "gUIDDataGridViewTextBoxColumn";
            this.gUIDDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // hIDDataGridViewTextBoxColumn
            // 
            this.hIDDataGridViewTextBoxColumn.DataPropertyName = "Hid";
            this.hIDDataGridViewTextBoxColumn.HeaderText = "Hid";
            this.hIDDataGridViewTextBoxColumn.Name = "hIDDataGridViewTextBoxColumn";
            this.hIDDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // hTypeDataGridViewTextBoxColumn
            // 
            this.hTypeDataGridViewTextBoxColumn.DataPropertyName = "HType";
            this.hTypeDataGridViewTextBoxColumn.HeaderText = "HType";
            this.hTypeDataGridViewTextBoxColumn.Name = "hTypeDataGridViewTextBoxColumn";
            this.hTypeDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // picPathDataGridViewTextBoxColumn
            // 
            this.picPathDataGridViewTextBoxColumn.DataPropertyName = "PicPath";
            this.picPathDataGridViewTextBoxColumn.HeaderText = "PicPath";
            this.picPathDataGridViewTextBoxColumn.Name = "picPathDataGridViewTextBoxColumn";
            this.picPathDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // descriptionDataGridViewTextBoxColumn
            // 
            this.descriptionDataGridViewTextBoxColumn.DataPropertyName = "Description";
            this.descriptionDataGridViewTextBoxColumn.HeaderText = "Description";
            this.descriptionDataGridViewTextBoxColumn.Name = "descriptionDataGridViewTextBoxColumn";
            this.descriptionDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // sodorShDataGridViewTextBoxColumn
            // 
            this.sodorShDataGridViewTextBoxColumn.DataPropertyName = "SodorSh";
            this.sodorShDataGridViewTextBoxColumn.HeaderText = "SodorSh";
            this.sodorShDataGridViewTextBoxColumn.Name = "sodorShDataGridViewTextBoxColumn";
            this.sodorShDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // noBimehDataGridViewTextBoxColumn
            // 
            this.noBimehDataGridViewTextBoxColumn.DataPropertyName = "NoBimeh";
            this.noBimehDataGridViewTextBoxColumn.HeaderText = "NoBimeh";
            this.noBimehDataGridViewTextBoxColumn.Name = "noBimehDataGridViewTextBoxColumn";
            this.noBimehDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // codeMoeinDataGridViewTextBoxColumn
            // 
            this.codeMoeinDataGridViewTextBoxColumn.DataPropertyName = "CodeMoein";
            this.codeMoeinDataGridViewTextBoxColumn.HeaderText = "CodeMoein";
            this.codeMoeinDataGridViewTextBoxColumn.Name = "codeMoeinDataGridViewTextBoxColumn";
            this.codeMoeinDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // mTavalodDataGridViewTextBoxColumn
            // 
            this.mTavalodDataGridViewTextBoxColumn.DataPropertyName = "MTavalod";
            this.mTavalodDataGridViewTextBoxColumn.HeaderText = "MTavalod";
            this.mTavalodDataGridViewTextBoxColumn.Name = "mTavalodDataGridViewTextBoxColumn";
            this.mTavalodDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // dateMFinishWDataGridViewTextBoxColumn
            // 
            this.dateMFinishWDataGridViewTextBoxColumn.DataPropertyName = "DateMFinishW";
            this.dateMFinishWDataGridViewTextBoxColumn.HeaderText = "DateMFinishW";
            this.dateMFinishWDataGridViewTextBoxColumn.Name = "dateMFinishWDataGridViewTextBoxColumn";
            this.dateMFinishWDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // dateShFinishWDataGridViewTextBoxColumn
            // 
            this.dateShFinishWDataGridViewTextBoxColumn.DataPropertyName = "DateShFinishW";
            this.dateShFinishWDataGridViewTextBoxColumn.HeaderText = "DateShFinishW";
            this.dateShFinishWDataGridViewTextBoxColumn.Name = "dateShFinishWDataGridViewTextBoxColumn";
            this.dateShFinishWDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // eisarIdDataGridViewTextBoxColumn
            // 
            this.eisarIdDataGridViewTextBoxColumn.DataPropertyName = "EisarId";
            this.eisarIdDataGridViewTextBoxColumn.HeaderText = "EisarId";
            this.eisarIdDataGridViewTextBoxColumn.Name = "eisarIdDataGridViewTextBoxColumn";
            this.eisarIdDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // shshDataGridViewTextBoxColumn
            // 
            this.shshDataGridViewTextBoxColumn.DataPropertyName = "Shsh";
            this.shshDataGridViewTextBoxColumn.HeaderText = "Shsh";
            this.shshDataGridViewTextBoxColumn.Name = "shshDataGridViewTextBoxColumn";
            this.shshDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // serialShDataGridViewTextBoxColumn
            // 
            this.serialShDataGridViewTextBoxColumn.DataPropertyName = "SerialSh";
            this.serialShDataGridViewTextBoxColumn.HeaderText = "SerialSh";
            this.serialShDataGridViewTextBoxColumn.Name = "serialShDataGridViewTextBoxColumn";
            this.serialShDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // jensiatDataGridViewTextBoxColumn
            // 
            this.jensiatDataGridViewTextBoxColumn.DataPropertyName = "Jensiat";
            this.jensiatDataGridViewTextBoxColumn.HeaderText = "Jensiat";
            this.jensiatDataGridViewTextBoxColumn.Name = "jensiatDataGridViewTextBoxColumn";
            this.jensiatDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // madrakTahsiliDataGridViewTextBoxColumn
            // 
            this.madrakTahsiliDataGridViewTextBoxColumn.DataPropertyName = "MadrakTahsili";
            this.madrakTahsiliDataGridViewTextBoxColumn.HeaderText = "MadrakTahsili";
            this.madrakTahsiliDataGridViewTextBoxColumn.Name = "madrakTahsiliDataGridViewTextBoxColumn";
            this.madrakTahsiliDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // groupNameDataGridViewTextBoxColumn
            // 
            this.groupNameDataGridViewTextBoxColumn.DataPropertyName = "GroupName";
            this.groupNameDataGridViewTextBoxColumn.HeaderText = "GroupName";
            this.groupNameDataGridViewTextBoxColumn.Name = "groupNameDataGridViewTextBoxColumn";
            this.groupNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // checkDataGridViewCheckBoxColumn
            // 
            this.checkDataGridViewCheckBoxColumn.DataPropertyName = "Check";
            this.checkDataGridViewCheckBoxColumn.HeaderText = "Check";
            this.checkDataGridViewCheckBoxColumn.Name = "checkDataGridViewCheckBoxColumn";
            this.checkDataGridViewCheckBoxColumn.ReadOnly = true;
            // 
            // strEnrollDatasDataGridViewTextBoxColumn
            // 
            this.strEnrollDatasDataGridViewTextBoxColumn.DataPropertyName = "StrEnrollDatas";
            this.strEnrollDatasDataGridViewTextBoxColumn.HeaderText = "StrEnrollDatas";
            this.strEnrollDatasDataGridViewTextBoxColumn.Name = "strEnrollDatasDataGridViewTextBoxColumn";
            this.strEnrollDatasDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // defPersonNoDataGridViewTextBoxColumn
            // 
            this.defPersonNoDataGridViewTextBoxColumn.DataPropertyName = "DefPersonNo";
            this.defPersonNoDataGridViewTextBoxColumn.HeaderText = "DefPersonNo";
            this.defPersonNoDataGridViewTextBoxColumn.Name = "defPersonNoDataGridViewTextBoxColumn";
            this.defPersonNoDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // defDeviceNoDataGridViewTextBoxColumn
            // 
            this.defDeviceNoDataGridViewTextBoxColumn.DataPropertyName = "DefDeviceNo";
            this.defDeviceNoDataGridViewTextBoxColumn.HeaderText = "DefDeviceNo";
            this.defDeviceNoDataGridViewTextBoxColumn.Name = "defDeviceNoDataGridViewTextBoxColumn";
            this.defDeviceNoDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // personBindingSource
            // 
            this.personBindingSource.DataSource = typeof(TimeAttendanceDAL.Dal.DALNENORPerson.Person);
            // 
            // BTNAdd_List
            // 
            this.BTNAdd_List.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNAdd_List.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.BTNAdd_List.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BTNAdd_List.Location = new System.Drawing.Point(3, 505);
            this.BTNAdd_List.Name = "BTNAdd_List";
            this.BTNAdd_List.Size = new System.Drawing.Size(740, 33);
            this.BTNAdd_List.TabIndex = 9;
            this.BTNAdd_List.TabStop = false;
            this.BTNAdd_List.Text = "افزودن به لیست اشــخــاص";
            this.BTNAdd_List.Click += new System.EventHandler(this.BTNAdd_List_Click);
            // 
            // FrmAddExcelToPerson
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(794, 571);
            this.Controls.Add(this.PanelEx1_NOTSend);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmAddExcelToPerson";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "افزودن گروهی کالاها از فایل Excel";
            this.Load += new System.EventHandler(this.FrmAddExcelToPerson_Load);
            this.PanelEx1_NOTSend.ResumeLayout(false);
            this.GpStatuse.ResumeLayout(false);
            this.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.personBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        internal DevComponents.DotNetBar.PanelEx PanelEx1_NOTSend;
        internal DevComponents.DotNetBar.LabelX Lbl_Won;
        internal DevComponents.DotNetBar.Controls.GroupPanel GpStatuse;
        internal DevComponents.DotNetBar.ButtonX BTNAdd_List;
        internal DevComponents.DotNetBar.ButtonX BtnMoreGroup;
        internal DevComponents.DotNetBar.Controls.TextBoxX TXTFile_Address;
        internal DevComponents.DotNetBar.ButtonX BTNSelectFile;
        internal DevComponents.DotNetBar.Controls.DataGridViewX DGrid;
        internal DevComponents.DotNetBar.Controls.ComboBoxEx CMBSheet;
        internal System.Windows.Forms.Panel Panel1;
        internal DevComponents.DotNetBar.Controls.TextBoxX txtMadrakTahsili;
        internal DevComponents.DotNetBar.Controls.TextBoxX txtAddress;
        internal DevComponents.DotNetBar.LabelX LabelX44;
        internal DevComponents.DotNetBar.LabelX LabelX45;
        internal DevComponents.DotNetBar.Controls.TextBoxX txtFatherName;
        internal DevComponents.DotNetBar.LabelX LabelX47;
        internal DevComponents.DotNetBar.Controls.TextBoxX txtMSodor;
        internal DevComponents.DotNetBar.LabelX LabelX48;
        internal DevComponents.DotNetBar.LabelX LabelX14;
        internal DevComponents.DotNetBar.Controls.TextBoxX txtZipCode;
        internal DevComponents.DotNetBar.Controls.TextBoxX txtName;
        internal DevComponents.DotNetBar.Controls.TextBoxX txtMobile;
        internal DevComponents.DotNetBar.LabelX LabelX31;
        internal DevComponents.DotNetBar.Controls.TextBoxX txtGrpPerson;
        internal DevComponents.DotNetBar.LabelX LabelX10;
        internal DevComponents.DotNetBar.Controls.TextBoxX txtStartWork;
        internal DevComponents.DotNetBar.Controls.TextBoxX txtShsh;
        internal DevComponents.DotNetBar.LabelX LabelX6;
        internal DevComponents.DotNetBar.Controls.TextBoxX txtMeliCode;
        internal DevComponents.DotNetBar.Controls.TextBoxX txtJensiat;
        internal DevComponents.DotNetBar.LabelX LabelX32;
        internal DevComponents.DotNetBar.LabelX LabelX7;
        internal DevComponents.DotNetBar.LabelX LabelX8;
        internal DevComponents.DotNetBar.Controls.TextBoxX txtMTavalod;
        internal DevComponents.DotNetBar.LabelX LabelX30;
        internal DevComponents.DotNetBar.Controls.TextBoxX txtTel;
        internal DevComponents.DotNetBar.LabelX LabelX28;
        internal DevComponents.DotNetBar.LabelX LabelX13;
        internal DevComponents.DotNetBar.Controls.TextBoxX txtBimehNo;
        internal DevComponents.DotNetBar.Controls.TextBoxX txtMoein;
        internal DevComponents.DotNetBar.LabelX LabelX12;
        internal DevComponents.DotNetBar.LabelX LabelX9;
        internal DevComponents.DotNetBar.Controls.TextBoxX txtFamily;
        internal DevComponents.DotNetBar.LabelX LabelX33;
        internal DevComponents.DotNetBar.LabelX LabelX26;
        internal DevComponents.DotNetBar.Controls.TextBoxX txtSerialSh;
        internal DevComponents.DotNetBar.LabelX LabelX5;
        internal DevComponents.DotNetBar.Controls.TextBoxX txtTitle;
        internal DevComponents.DotNetBar.LabelX LabelX1;
        internal DevComponents.DotNetBar.Controls.TextBoxX txtBirthDate;
        internal DevComponents.DotNetBar.LabelX LabelX4;
        internal DevComponents.DotNetBar.Controls.TextBoxX txtTafsil;
        private System.Windows.Forms.DataGridViewTextBoxColumn iDDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn groupIdDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn titleIdDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn fullCodeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn typeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn familyDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn fullNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn fatherNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dateMStartWorkDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dateShStartWorkDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dateMBirthdayDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dateShBirthdayDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn codeMeliDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn codeTafsilDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn zipCodeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn mob1DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn mob2DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn tel1DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn tel2DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn adressDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn sTDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn gUIDDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn hIDDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn hTypeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn picPathDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn descriptionDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sodorShDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn noBimehDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn codeMoeinDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn mTavalodDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dateMFinishWDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dateShFinishWDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn eisarIdDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn shshDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn serialShDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn jensiatDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn madrakTahsiliDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn groupNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn checkDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn strEnrollDatasDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn defPersonNoDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn defDeviceNoDataGridViewTextBoxColumn;
        private System.Windows.Forms.BindingSource personBindingSource;
        internal System.Windows.Forms.CheckBox chbxTitle;
        internal System.Windows.Forms.CheckBox chbxGroupPerson;
        internal DevComponents.DotNetBar.ButtonX btnMoreTitlePerson;
        internal DevComponents.DotNetBar.Controls.ComboBoxEx cbTitlePerson;
        internal DevComponents.DotNetBar.Controls.ComboBoxEx cbGroupPerson;
    }
}
