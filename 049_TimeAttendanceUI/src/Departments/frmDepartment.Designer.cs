namespace TimeAttendanceUI.Departments
{
    partial class frmDepartment
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.BTNMoreG = new DevComponents.DotNetBar.ButtonX();
            this.LabelX12 = new DevComponents.DotNetBar.LabelX();
            this.txtAdmin = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.TxtName = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.BtnCancel = new DevComponents.DotNetBar.ButtonX();
            this.BtnAccept = new DevComponents.DotNetBar.ButtonX();
            this.groupPanel14 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.NumForAutomateAccept = new System.Windows.Forms.NumericUpDown();
            this.groupPanel2 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.groupPanel3 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.BtnKK = new DevComponents.DotNetBar.ButtonX();
            this.BtnTime = new DevComponents.DotNetBar.ButtonX();
            this.BtnEK = new DevComponents.DotNetBar.ButtonX();
            this.BtnPerFamily = new DevComponents.DotNetBar.ButtonX();
            this.BtntypeTaradod = new DevComponents.DotNetBar.ButtonX();
            this.BtnPerName = new DevComponents.DotNetBar.ButtonX();
            this.BtnDate = new DevComponents.DotNetBar.ButtonX();
            this.labelX73 = new DevComponents.DotNetBar.LabelX();
            this.NumSendSmsToClock = new System.Windows.Forms.NumericUpDown();
            this.NumSendSmsFromClock = new System.Windows.Forms.NumericUpDown();
            this.labelX74 = new DevComponents.DotNetBar.LabelX();
            this.labelX70 = new DevComponents.DotNetBar.LabelX();
            this.NumSendIncompleteSmsToClock = new System.Windows.Forms.NumericUpDown();
            this.NumSendIncompleteSmsFromClock = new System.Windows.Forms.NumericUpDown();
            this.labelX51 = new DevComponents.DotNetBar.LabelX();
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.TxtSmsIncompleteManager = new System.Windows.Forms.TextBox();
            this.TxtSmsAbsentManager = new System.Windows.Forms.TextBox();
            this.chkBxIncompleteManager = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.ChbSMSAbsentManager = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.BtnDeleteAcc = new DevComponents.DotNetBar.ButtonX();
            this.NumSendAbsentSmsMinMinutesAfterShift = new System.Windows.Forms.NumericUpDown();
            this.NumSendTaradodSmsMaxMinutes = new System.Windows.Forms.NumericUpDown();
            this.BtnMoreSms = new DevComponents.DotNetBar.ButtonX();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.TxtSamaneSMS = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.TxtsSmsManageV = new System.Windows.Forms.TextBox();
            this.labelX9 = new DevComponents.DotNetBar.LabelX();
            this.TxtAdminMobs = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.ChbSmsVManage = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.ChbSmsKHManage = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.labelX15 = new DevComponents.DotNetBar.LabelX();
            this.TxtsSmsManageKH = new System.Windows.Forms.TextBox();
            this.CBPayamakEnable = new System.Windows.Forms.CheckBox();
            this.ChbAutomateAccept = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.groupPanel14.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NumForAutomateAccept)).BeginInit();
            this.groupPanel2.SuspendLayout();
            this.groupPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NumSendSmsToClock)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumSendSmsFromClock)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumSendIncompleteSmsToClock)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumSendIncompleteSmsFromClock)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumSendAbsentSmsMinMinutesAfterShift)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumSendTaradodSmsMaxMinutes)).BeginInit();
            this.SuspendLayout();
            // 
            // BTNMoreG
            // 
            this.BTNMoreG.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNMoreG.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BTNMoreG.Location = new System.Drawing.Point(9, 9);
            this.BTNMoreG.Name = "BTNMoreG";
            this.BTNMoreG.Size = new System.Drawing.Size(27, 27);
            this.BTNMoreG.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BTNMoreG.TabIndex = 6;
            this.BTNMoreG.TabStop = false;
            this.BTNMoreG.Text = "...";
            this.BTNMoreG.Click += new System.EventHandler(this.BTNMoreG_Click);
            // 
            // LabelX12
            // 
            this.LabelX12.BackColor = System.Drawing.Color.Transparent;
            this.LabelX12.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LabelX12.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.LabelX12.Location = new System.Drawing.Point(404, 9);
            this.LabelX12.Name = "LabelX12";
            this.LabelX12.Size = new System.Drawing.Size(98, 21);
            this.LabelX12.TabIndex = 4;
            this.LabelX12.Text = "مدیر:";
            this.LabelX12.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // txtAdmin
            // 
            this.txtAdmin.Border.Class = "TextBoxBorder";
            this.txtAdmin.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.txtAdmin.Location = new System.Drawing.Point(39, 9);
            this.txtAdmin.MaxLength = 50;
            this.txtAdmin.Name = "txtAdmin";
            this.txtAdmin.ReadOnly = true;
            this.txtAdmin.Size = new System.Drawing.Size(358, 27);
            this.txtAdmin.TabIndex = 11;
            // 
            // TxtName
            // 
            this.TxtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtName.Border.Class = "TextBoxBorder";
            this.TxtName.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtName.Location = new System.Drawing.Point(508, 9);
            this.TxtName.MaxLength = 50;
            this.TxtName.Name = "TxtName";
            this.TxtName.Size = new System.Drawing.Size(363, 27);
            this.TxtName.TabIndex = 11;
            // 
            // labelX1
            // 
            this.labelX1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX1.BackColor = System.Drawing.Color.Transparent;
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX1.Location = new System.Drawing.Point(878, 9);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(98, 21);
            this.labelX1.TabIndex = 10;
            this.labelX1.Text = "عنوان:";
            this.labelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // BtnCancel
            // 
            this.BtnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnCancel.Image = global::TimeAttendanceUI.Properties.Resources.stop;
            this.BtnCancel.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnCancel.Location = new System.Drawing.Point(3, 383);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnCancel.Size = new System.Drawing.Size(117, 34);
            this.BtnCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnCancel.TabIndex = 13;
            this.BtnCancel.TabStop = false;
            this.BtnCancel.Text = "انصراف(Esc)";
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // BtnAccept
            // 
            this.BtnAccept.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnAccept.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnAccept.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnAccept.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnAccept.Image = global::TimeAttendanceUI.Properties.Resources.accept1;
            this.BtnAccept.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnAccept.Location = new System.Drawing.Point(127, 383);
            this.BtnAccept.Name = "BtnAccept";
            this.BtnAccept.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnAccept.Size = new System.Drawing.Size(111, 34);
            this.BtnAccept.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnAccept.TabIndex = 12;
            this.BtnAccept.Text = "تایید  (F5)";
            this.BtnAccept.Click += new System.EventHandler(this.BtnAccept_Click);
            // 
            // groupPanel14
            // 
            this.groupPanel14.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanel14.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanel14.Controls.Add(this.labelX2);
            this.groupPanel14.Controls.Add(this.NumForAutomateAccept);
            this.groupPanel14.Controls.Add(this.groupPanel2);
            this.groupPanel14.Controls.Add(this.CBPayamakEnable);
            this.groupPanel14.Controls.Add(this.TxtName);
            this.groupPanel14.Controls.Add(this.BtnCancel);
            this.groupPanel14.Controls.Add(this.BtnAccept);
            this.groupPanel14.Controls.Add(this.BTNMoreG);
            this.groupPanel14.Controls.Add(this.labelX1);
            this.groupPanel14.Controls.Add(this.txtAdmin);
            this.groupPanel14.Controls.Add(this.LabelX12);
            this.groupPanel14.Controls.Add(this.ChbAutomateAccept);
            this.groupPanel14.DisabledBackColor = System.Drawing.Color.Empty;
            this.groupPanel14.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupPanel14.Location = new System.Drawing.Point(0, 0);
            this.groupPanel14.Name = "groupPanel14";
            this.groupPanel14.Size = new System.Drawing.Size(986, 426);
            this.groupPanel14.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanel14.Style.BackColorGradientAngle = 90;
            this.groupPanel14.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanel14.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel14.Style.BorderBottomWidth = 1;
            this.groupPanel14.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanel14.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel14.Style.BorderLeftWidth = 1;
            this.groupPanel14.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel14.Style.BorderRightWidth = 1;
            this.groupPanel14.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel14.Style.BorderTopWidth = 1;
            this.groupPanel14.Style.CornerDiameter = 4;
            this.groupPanel14.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanel14.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupPanel14.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanel14.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupPanel14.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel14.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel14.TabIndex = 14;
            // 
            // labelX2
            // 
            this.labelX2.BackColor = System.Drawing.Color.Transparent;
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX2.Location = new System.Drawing.Point(41, 45);
            this.labelX2.Name = "labelX2";
            this.labelX2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelX2.Size = new System.Drawing.Size(34, 21);
            this.labelX2.TabIndex = 41;
            this.labelX2.Text = "دقیقه";
            this.labelX2.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // NumForAutomateAccept
            // 
            this.NumForAutomateAccept.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NumForAutomateAccept.Location = new System.Drawing.Point(80, 41);
            this.NumForAutomateAccept.Maximum = new decimal(new int[] {
            1439,
            0,
            0,
            0});
            this.NumForAutomateAccept.Name = "NumForAutomateAccept";
            this.NumForAutomateAccept.Size = new System.Drawing.Size(59, 27);
            this.NumForAutomateAccept.TabIndex = 40;
            this.NumForAutomateAccept.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.NumForAutomateAccept.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
            // 
            // groupPanel2
            // 
            this.groupPanel2.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanel2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanel2.Controls.Add(this.groupPanel3);
            this.groupPanel2.Controls.Add(this.labelX73);
            this.groupPanel2.Controls.Add(this.NumSendSmsToClock);
            this.groupPanel2.Controls.Add(this.NumSendSmsFromClock);
            this.groupPanel2.Controls.Add(this.labelX74);
            this.groupPanel2.Controls.Add(this.labelX70);
            this.groupPanel2.Controls.Add(this.NumSendIncompleteSmsToClock);
            this.groupPanel2.Controls.Add(this.NumSendIncompleteSmsFromClock);
            this.groupPanel2.Controls.Add(this.labelX51);
            this.groupPanel2.Controls.Add(this.labelX4);
            this.groupPanel2.Controls.Add(this.TxtSmsIncompleteManager);
            this.groupPanel2.Controls.Add(this.TxtSmsAbsentManager);
            this.groupPanel2.Controls.Add(this.chkBxIncompleteManager);
            this.groupPanel2.Controls.Add(this.ChbSMSAbsentManager);
            this.groupPanel2.Controls.Add(this.BtnDeleteAcc);
            this.groupPanel2.Controls.Add(this.NumSendAbsentSmsMinMinutesAfterShift);
            this.groupPanel2.Controls.Add(this.NumSendTaradodSmsMaxMinutes);
            this.groupPanel2.Controls.Add(this.BtnMoreSms);
            this.groupPanel2.Controls.Add(this.labelX3);
            this.groupPanel2.Controls.Add(this.TxtSamaneSMS);
            this.groupPanel2.Controls.Add(this.TxtsSmsManageV);
            this.groupPanel2.Controls.Add(this.labelX9);
            this.groupPanel2.Controls.Add(this.TxtAdminMobs);
            this.groupPanel2.Controls.Add(this.ChbSmsVManage);
            this.groupPanel2.Controls.Add(this.ChbSmsKHManage);
            this.groupPanel2.Controls.Add(this.labelX15);
            this.groupPanel2.Controls.Add(this.TxtsSmsManageKH);
            this.groupPanel2.DisabledBackColor = System.Drawing.Color.Empty;
            this.groupPanel2.Location = new System.Drawing.Point(0, 83);
            this.groupPanel2.Name = "groupPanel2";
            this.groupPanel2.Size = new System.Drawing.Size(980, 294);
            this.groupPanel2.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanel2.Style.BackColorGradientAngle = 90;
            this.groupPanel2.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanel2.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel2.Style.BorderBottomWidth = 1;
            this.groupPanel2.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanel2.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel2.Style.BorderLeftWidth = 1;
            this.groupPanel2.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel2.Style.BorderRightWidth = 1;
            this.groupPanel2.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel2.Style.BorderTopWidth = 1;
            this.groupPanel2.Style.CornerDiameter = 4;
            this.groupPanel2.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanel2.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupPanel2.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanel2.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupPanel2.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel2.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel2.TabIndex = 38;
            // 
            // groupPanel3
            // 
            this.groupPanel3.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanel3.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanel3.Controls.Add(this.BtnKK);
            this.groupPanel3.Controls.Add(this.BtnTime);
            this.groupPanel3.Controls.Add(this.BtnEK);
            this.groupPanel3.Controls.Add(this.BtnPerFamily);
            this.groupPanel3.Controls.Add(this.BtntypeTaradod);
            this.groupPanel3.Controls.Add(this.BtnPerName);
            this.groupPanel3.Controls.Add(this.BtnDate);
            this.groupPanel3.DisabledBackColor = System.Drawing.Color.Empty;
            this.groupPanel3.Location = new System.Drawing.Point(9, 243);
            this.groupPanel3.Name = "groupPanel3";
            this.groupPanel3.Size = new System.Drawing.Size(953, 43);
            this.groupPanel3.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanel3.Style.BackColorGradientAngle = 90;
            this.groupPanel3.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanel3.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel3.Style.BorderBottomWidth = 1;
            this.groupPanel3.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanel3.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel3.Style.BorderLeftWidth = 1;
            this.groupPanel3.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel3.Style.BorderRightWidth = 1;
            this.groupPanel3.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel3.Style.BorderTopWidth = 1;
            this.groupPanel3.Style.CornerDiameter = 4;
            this.groupPanel3.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanel3.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupPanel3.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanel3.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupPanel3.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel3.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel3.TabIndex = 40;
            // 
            // BtnKK
            // 
            this.BtnKK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnKK.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnKK.Location = new System.Drawing.Point(299, 4);
            this.BtnKK.Name = "BtnKK";
            this.BtnKK.Size = new System.Drawing.Size(87, 28);
            this.BtnKK.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnKK.TabIndex = 7;
            this.BtnKK.Text = "کسر کار";
            this.BtnKK.Click += new System.EventHandler(this.BtnPerName_Click);
            // 
            // BtnTime
            // 
            this.BtnTime.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnTime.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnTime.Location = new System.Drawing.Point(578, 4);
            this.BtnTime.Name = "BtnTime";
            this.BtnTime.Size = new System.Drawing.Size(87, 28);
            this.BtnTime.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnTime.TabIndex = 4;
            this.BtnTime.Text = "[زمان]";
            this.BtnTime.Click += new System.EventHandler(this.BtnPerName_Click);
            // 
            // BtnEK
            // 
            this.BtnEK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnEK.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnEK.Location = new System.Drawing.Point(392, 4);
            this.BtnEK.Name = "BtnEK";
            this.BtnEK.Size = new System.Drawing.Size(87, 28);
            this.BtnEK.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnEK.TabIndex = 6;
            this.BtnEK.Text = "اضافه کار";
            this.BtnEK.Click += new System.EventHandler(this.BtnPerName_Click);
            // 
            // BtnPerFamily
            // 
            this.BtnPerFamily.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnPerFamily.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnPerFamily.Location = new System.Drawing.Point(764, 4);
            this.BtnPerFamily.Name = "BtnPerFamily";
            this.BtnPerFamily.Size = new System.Drawing.Size(87, 28);
            this.BtnPerFamily.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnPerFamily.TabIndex = 8;
            this.BtnPerFamily.Text = "نام خانوادگی";
            this.BtnPerFamily.Click += new System.EventHandler(this.BtnPerName_Click);
            // 
            // BtntypeTaradod
            // 
            this.BtntypeTaradod.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtntypeTaradod.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtntypeTaradod.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BtntypeTaradod.Location = new System.Drawing.Point(485, 4);
            this.BtntypeTaradod.Name = "BtntypeTaradod";
            this.BtntypeTaradod.Size = new System.Drawing.Size(87, 28);
            this.BtntypeTaradod.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtntypeTaradod.TabIndex = 5;
            this.BtntypeTaradod.Text = "نوع تردد";
            this.BtntypeTaradod.Click += new System.EventHandler(this.BtnPerName_Click);
            // 
            // BtnPerName
            // 
            this.BtnPerName.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnPerName.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnPerName.Location = new System.Drawing.Point(857, 4);
            this.BtnPerName.Name = "BtnPerName";
            this.BtnPerName.Size = new System.Drawing.Size(87, 28);
            this.BtnPerName.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnPerName.TabIndex = 0;
            this.BtnPerName.Text = "نام";
            this.BtnPerName.Click += new System.EventHandler(this.BtnPerName_Click);
            // 
            // BtnDate
            // 
            this.BtnDate.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnDate.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnDate.Location = new System.Drawing.Point(671, 4);
            this.BtnDate.Name = "BtnDate";
            this.BtnDate.Size = new System.Drawing.Size(87, 28);
            this.BtnDate.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnDate.TabIndex = 3;
            this.BtnDate.Text = "تاریخ";
            this.BtnDate.Click += new System.EventHandler(this.BtnPerName_Click);
            // 
            // labelX73
            // 
            this.labelX73.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX73.BackColor = System.Drawing.Color.Transparent;
            this.labelX73.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX73.Location = new System.Drawing.Point(533, 4);
            this.labelX73.Name = "labelX73";
            this.labelX73.Size = new System.Drawing.Size(19, 21);
            this.labelX73.TabIndex = 35;
            this.labelX73.Text = "تا";
            this.labelX73.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // NumSendSmsToClock
            // 
            this.NumSendSmsToClock.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NumSendSmsToClock.Location = new System.Drawing.Point(471, 4);
            this.NumSendSmsToClock.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this.NumSendSmsToClock.Name = "NumSendSmsToClock";
            this.NumSendSmsToClock.Size = new System.Drawing.Size(59, 27);
            this.NumSendSmsToClock.TabIndex = 34;
            this.NumSendSmsToClock.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.NumSendSmsToClock.Value = new decimal(new int[] {
            22,
            0,
            0,
            0});
            // 
            // NumSendSmsFromClock
            // 
            this.NumSendSmsFromClock.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NumSendSmsFromClock.BackColor = System.Drawing.SystemColors.Window;
            this.NumSendSmsFromClock.Location = new System.Drawing.Point(553, 4);
            this.NumSendSmsFromClock.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.NumSendSmsFromClock.Name = "NumSendSmsFromClock";
            this.NumSendSmsFromClock.Size = new System.Drawing.Size(59, 27);
            this.NumSendSmsFromClock.TabIndex = 33;
            this.NumSendSmsFromClock.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.NumSendSmsFromClock.Value = new decimal(new int[] {
            7,
            0,
            0,
            0});
            // 
            // labelX74
            // 
            this.labelX74.BackColor = System.Drawing.Color.Transparent;
            this.labelX74.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX74.Location = new System.Drawing.Point(624, 4);
            this.labelX74.Name = "labelX74";
            this.labelX74.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelX74.Size = new System.Drawing.Size(335, 21);
            this.labelX74.TabIndex = 32;
            this.labelX74.Text = "پیامک ها  بین چه ساعاتی از روز اجازه ارسال داشته باشند؟";
            this.labelX74.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX70
            // 
            this.labelX70.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX70.BackColor = System.Drawing.Color.Transparent;
            this.labelX70.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX70.Location = new System.Drawing.Point(533, 33);
            this.labelX70.Name = "labelX70";
            this.labelX70.Size = new System.Drawing.Size(19, 21);
            this.labelX70.TabIndex = 31;
            this.labelX70.Text = "تا";
            this.labelX70.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // NumSendIncompleteSmsToClock
            // 
            this.NumSendIncompleteSmsToClock.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NumSendIncompleteSmsToClock.Location = new System.Drawing.Point(471, 33);
            this.NumSendIncompleteSmsToClock.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this.NumSendIncompleteSmsToClock.Name = "NumSendIncompleteSmsToClock";
            this.NumSendIncompleteSmsToClock.Size = new System.Drawing.Size(59, 27);
            this.NumSendIncompleteSmsToClock.TabIndex = 30;
            this.NumSendIncompleteSmsToClock.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.NumSendIncompleteSmsToClock.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // NumSendIncompleteSmsFromClock
            // 
            this.NumSendIncompleteSmsFromClock.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NumSendIncompleteSmsFromClock.BackColor = System.Drawing.SystemColors.Window;
            this.NumSendIncompleteSmsFromClock.Location = new System.Drawing.Point(553, 33);
            this.NumSendIncompleteSmsFromClock.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.NumSendIncompleteSmsFromClock.Name = "NumSendIncompleteSmsFromClock";
            this.NumSendIncompleteSmsFromClock.Size = new System.Drawing.Size(59, 27);
            this.NumSendIncompleteSmsFromClock.TabIndex = 29;
            this.NumSendIncompleteSmsFromClock.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.NumSendIncompleteSmsFromClock.Value = new decimal(new int[] {
            9,
            0,
            0,
            0});
            // 
            // labelX51
            // 
            this.labelX51.BackColor = System.Drawing.Color.Transparent;
            this.labelX51.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX51.Location = new System.Drawing.Point(624, 33);
            this.labelX51.Name = "labelX51";
            this.labelX51.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelX51.Size = new System.Drawing.Size(335, 21);
            this.labelX51.TabIndex = 28;
            this.labelX51.Text = "پیامک های تردد ناقص روز قبل، بین چه ساعاتی  ارسال شوند؟";
            this.labelX51.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX4
            // 
            this.labelX4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX4.BackColor = System.Drawing.Color.Transparent;
            this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX4.Location = new System.Drawing.Point(74, 33);
            this.labelX4.Name = "labelX4";
            this.labelX4.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelX4.Size = new System.Drawing.Size(386, 21);
            this.labelX4.TabIndex = 0;
            this.labelX4.Text = "پیامک غیبت حداقل چند دقیقه بعد از شروع شیفت  ارسال شود؟";
            this.labelX4.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TxtSmsIncompleteManager
            // 
            this.TxtSmsIncompleteManager.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtSmsIncompleteManager.Enabled = false;
            this.TxtSmsIncompleteManager.Location = new System.Drawing.Point(9, 186);
            this.TxtSmsIncompleteManager.Multiline = true;
            this.TxtSmsIncompleteManager.Name = "TxtSmsIncompleteManager";
            this.TxtSmsIncompleteManager.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.TxtSmsIncompleteManager.Size = new System.Drawing.Size(451, 50);
            this.TxtSmsIncompleteManager.TabIndex = 25;
            this.TxtSmsIncompleteManager.TabStop = false;
            this.TxtSmsIncompleteManager.Click += new System.EventHandler(this.TxtsSmsManageV_Click);
            // 
            // TxtSmsAbsentManager
            // 
            this.TxtSmsAbsentManager.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtSmsAbsentManager.Enabled = false;
            this.TxtSmsAbsentManager.Location = new System.Drawing.Point(478, 186);
            this.TxtSmsAbsentManager.Multiline = true;
            this.TxtSmsAbsentManager.Name = "TxtSmsAbsentManager";
            this.TxtSmsAbsentManager.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.TxtSmsAbsentManager.Size = new System.Drawing.Size(484, 50);
            this.TxtSmsAbsentManager.TabIndex = 21;
            this.TxtSmsAbsentManager.TabStop = false;
            this.TxtSmsAbsentManager.Click += new System.EventHandler(this.TxtsSmsManageV_Click);
            // 
            // chkBxIncompleteManager
            // 
            this.chkBxIncompleteManager.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkBxIncompleteManager.BackColor = System.Drawing.Color.Transparent;
            this.chkBxIncompleteManager.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.chkBxIncompleteManager.Location = new System.Drawing.Point(244, 164);
            this.chkBxIncompleteManager.Name = "chkBxIncompleteManager";
            this.chkBxIncompleteManager.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkBxIncompleteManager.Size = new System.Drawing.Size(216, 23);
            this.chkBxIncompleteManager.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.chkBxIncompleteManager.TabIndex = 24;
            this.chkBxIncompleteManager.Text = "ارسال پیامک تردد ناقص";
            this.chkBxIncompleteManager.CheckedChanged += new System.EventHandler(this.chkBxIncompleteManager_CheckedChanged);
            // 
            // ChbSMSAbsentManager
            // 
            this.ChbSMSAbsentManager.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbSMSAbsentManager.BackColor = System.Drawing.Color.Transparent;
            this.ChbSMSAbsentManager.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ChbSMSAbsentManager.Location = new System.Drawing.Point(746, 164);
            this.ChbSMSAbsentManager.Name = "ChbSMSAbsentManager";
            this.ChbSMSAbsentManager.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbSMSAbsentManager.Size = new System.Drawing.Size(216, 23);
            this.ChbSMSAbsentManager.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ChbSMSAbsentManager.TabIndex = 20;
            this.ChbSMSAbsentManager.Text = "ارسال پیامک غیبت";
            this.ChbSMSAbsentManager.CheckedChanged += new System.EventHandler(this.ChbSMSAbsentManager_CheckedChanged);
            // 
            // BtnDeleteAcc
            // 
            this.BtnDeleteAcc.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnDeleteAcc.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnDeleteAcc.Image = global::TimeAttendanceUI.Properties.Resources.edit_delete;
            this.BtnDeleteAcc.Location = new System.Drawing.Point(12, 62);
            this.BtnDeleteAcc.Name = "BtnDeleteAcc";
            this.BtnDeleteAcc.Size = new System.Drawing.Size(27, 27);
            this.BtnDeleteAcc.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnDeleteAcc.TabIndex = 11;
            this.BtnDeleteAcc.Tooltip = "[حذف سامانه و ارسال بامودم GSM]";
            this.BtnDeleteAcc.Click += new System.EventHandler(this.BtnDeleteAcc_Click);
            // 
            // NumSendAbsentSmsMinMinutesAfterShift
            // 
            this.NumSendAbsentSmsMinMinutesAfterShift.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NumSendAbsentSmsMinMinutesAfterShift.Location = new System.Drawing.Point(9, 33);
            this.NumSendAbsentSmsMinMinutesAfterShift.Maximum = new decimal(new int[] {
            1439,
            0,
            0,
            0});
            this.NumSendAbsentSmsMinMinutesAfterShift.Name = "NumSendAbsentSmsMinMinutesAfterShift";
            this.NumSendAbsentSmsMinMinutesAfterShift.Size = new System.Drawing.Size(59, 27);
            this.NumSendAbsentSmsMinMinutesAfterShift.TabIndex = 5;
            this.NumSendAbsentSmsMinMinutesAfterShift.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.NumSendAbsentSmsMinMinutesAfterShift.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
            // 
            // NumSendTaradodSmsMaxMinutes
            // 
            this.NumSendTaradodSmsMaxMinutes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NumSendTaradodSmsMaxMinutes.Location = new System.Drawing.Point(9, 4);
            this.NumSendTaradodSmsMaxMinutes.Maximum = new decimal(new int[] {
            1439,
            0,
            0,
            0});
            this.NumSendTaradodSmsMaxMinutes.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.NumSendTaradodSmsMaxMinutes.Name = "NumSendTaradodSmsMaxMinutes";
            this.NumSendTaradodSmsMaxMinutes.Size = new System.Drawing.Size(59, 27);
            this.NumSendTaradodSmsMaxMinutes.TabIndex = 1;
            this.NumSendTaradodSmsMaxMinutes.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.NumSendTaradodSmsMaxMinutes.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            // 
            // BtnMoreSms
            // 
            this.BtnMoreSms.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnMoreSms.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnMoreSms.Location = new System.Drawing.Point(41, 62);
            this.BtnMoreSms.Name = "BtnMoreSms";
            this.BtnMoreSms.Size = new System.Drawing.Size(27, 27);
            this.BtnMoreSms.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnMoreSms.TabIndex = 10;
            this.BtnMoreSms.Text = "...";
            this.BtnMoreSms.Tooltip = "[افزودن سامانه]";
            this.BtnMoreSms.Click += new System.EventHandler(this.BtnMoreSms_Click);
            // 
            // labelX3
            // 
            this.labelX3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX3.BackColor = System.Drawing.Color.Transparent;
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX3.Location = new System.Drawing.Point(74, 4);
            this.labelX3.Name = "labelX3";
            this.labelX3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelX3.Size = new System.Drawing.Size(386, 21);
            this.labelX3.TabIndex = 0;
            this.labelX3.Text = "پیامک ورود/خروج، حداکثر چند دقیقه بعد از ثبت تردد اعتبار ارسال دارد؟";
            this.labelX3.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TxtSamaneSMS
            // 
            this.TxtSamaneSMS.Border.Class = "TextBoxBorder";
            this.TxtSamaneSMS.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtSamaneSMS.Enabled = false;
            this.TxtSamaneSMS.Location = new System.Drawing.Point(69, 62);
            this.TxtSamaneSMS.Name = "TxtSamaneSMS";
            this.TxtSamaneSMS.Size = new System.Drawing.Size(262, 27);
            this.TxtSamaneSMS.TabIndex = 9;
            // 
            // TxtsSmsManageV
            // 
            this.TxtsSmsManageV.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtsSmsManageV.Enabled = false;
            this.TxtsSmsManageV.Location = new System.Drawing.Point(478, 113);
            this.TxtsSmsManageV.Multiline = true;
            this.TxtsSmsManageV.Name = "TxtsSmsManageV";
            this.TxtsSmsManageV.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.TxtsSmsManageV.Size = new System.Drawing.Size(484, 50);
            this.TxtsSmsManageV.TabIndex = 13;
            this.TxtsSmsManageV.TabStop = false;
            this.TxtsSmsManageV.Click += new System.EventHandler(this.TxtsSmsManageV_Click);
            // 
            // labelX9
            // 
            this.labelX9.BackColor = System.Drawing.Color.Transparent;
            this.labelX9.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX9.Location = new System.Drawing.Point(337, 62);
            this.labelX9.Name = "labelX9";
            this.labelX9.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelX9.Size = new System.Drawing.Size(132, 21);
            this.labelX9.TabIndex = 1;
            this.labelX9.Text = "سامانه ارسال کننده:";
            this.labelX9.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TxtAdminMobs
            // 
            this.TxtAdminMobs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtAdminMobs.Border.Class = "TextBoxBorder";
            this.TxtAdminMobs.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtAdminMobs.Location = new System.Drawing.Point(471, 62);
            this.TxtAdminMobs.Name = "TxtAdminMobs";
            this.TxtAdminMobs.Size = new System.Drawing.Size(268, 27);
            this.TxtAdminMobs.TabIndex = 7;
            // 
            // ChbSmsVManage
            // 
            this.ChbSmsVManage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbSmsVManage.BackColor = System.Drawing.Color.Transparent;
            this.ChbSmsVManage.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ChbSmsVManage.Location = new System.Drawing.Point(746, 89);
            this.ChbSmsVManage.Name = "ChbSmsVManage";
            this.ChbSmsVManage.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbSmsVManage.Size = new System.Drawing.Size(216, 23);
            this.ChbSmsVManage.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ChbSmsVManage.TabIndex = 12;
            this.ChbSmsVManage.Text = "ارسال پیامک ورود";
            this.ChbSmsVManage.CheckedChanged += new System.EventHandler(this.ChbSmsVManage_CheckedChanged);
            // 
            // ChbSmsKHManage
            // 
            this.ChbSmsKHManage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbSmsKHManage.BackColor = System.Drawing.Color.Transparent;
            this.ChbSmsKHManage.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ChbSmsKHManage.Location = new System.Drawing.Point(246, 89);
            this.ChbSmsKHManage.Name = "ChbSmsKHManage";
            this.ChbSmsKHManage.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ChbSmsKHManage.Size = new System.Drawing.Size(214, 23);
            this.ChbSmsKHManage.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ChbSmsKHManage.TabIndex = 0;
            this.ChbSmsKHManage.Text = "ارسال پیامک خروج";
            this.ChbSmsKHManage.CheckedChanged += new System.EventHandler(this.ChbSmsKHManage_CheckedChanged);
            // 
            // labelX15
            // 
            this.labelX15.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX15.BackColor = System.Drawing.Color.Transparent;
            this.labelX15.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX15.Location = new System.Drawing.Point(743, 62);
            this.labelX15.Name = "labelX15";
            this.labelX15.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelX15.Size = new System.Drawing.Size(219, 21);
            this.labelX15.TabIndex = 6;
            this.labelX15.Text = "شماره موبایل گیرنده:";
            this.labelX15.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TxtsSmsManageKH
            // 
            this.TxtsSmsManageKH.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtsSmsManageKH.Enabled = false;
            this.TxtsSmsManageKH.Location = new System.Drawing.Point(9, 113);
            this.TxtsSmsManageKH.Multiline = true;
            this.TxtsSmsManageKH.Name = "TxtsSmsManageKH";
            this.TxtsSmsManageKH.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.TxtsSmsManageKH.Size = new System.Drawing.Size(451, 50);
            this.TxtsSmsManageKH.TabIndex = 17;
            this.TxtsSmsManageKH.TabStop = false;
            this.TxtsSmsManageKH.Click += new System.EventHandler(this.TxtsSmsManageV_Click);
            // 
            // CBPayamakEnable
            // 
            this.CBPayamakEnable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CBPayamakEnable.AutoSize = true;
            this.CBPayamakEnable.BackColor = System.Drawing.Color.Transparent;
            this.CBPayamakEnable.Location = new System.Drawing.Point(760, 42);
            this.CBPayamakEnable.Name = "CBPayamakEnable";
            this.CBPayamakEnable.Size = new System.Drawing.Size(111, 24);
            this.CBPayamakEnable.TabIndex = 37;
            this.CBPayamakEnable.Text = "فعال سازی پیامک";
            this.CBPayamakEnable.UseVisualStyleBackColor = false;
            this.CBPayamakEnable.CheckedChanged += new System.EventHandler(this.CBPayamakEnable_CheckedChanged);
            // 
            // ChbAutomateAccept
            // 
            this.ChbAutomateAccept.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbAutomateAccept.BackColor = System.Drawing.Color.Transparent;
            this.ChbAutomateAccept.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ChbAutomateAccept.Location = new System.Drawing.Point(143, 45);
            this.ChbAutomateAccept.Name = "ChbAutomateAccept";
            this.ChbAutomateAccept.Size = new System.Drawing.Size(254, 23);
            this.ChbAutomateAccept.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ChbAutomateAccept.TabIndex = 12;
            this.ChbAutomateAccept.Text = "تایید اتومات درخواست بعد از زمان مشخص شده";
            // 
            // frmDepartment
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(986, 426);
            this.Controls.Add(this.groupPanel14);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDepartment";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "مدیریت دپارتمان";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmDepartment_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmDepartment_KeyDown);
            this.groupPanel14.ResumeLayout(false);
            this.groupPanel14.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NumForAutomateAccept)).EndInit();
            this.groupPanel2.ResumeLayout(false);
            this.groupPanel2.PerformLayout();
            this.groupPanel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.NumSendSmsToClock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumSendSmsFromClock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumSendIncompleteSmsToClock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumSendIncompleteSmsFromClock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumSendAbsentSmsMinMinutesAfterShift)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NumSendTaradodSmsMaxMinutes)).EndInit();
            this.ResumeLayout(false);

        }

        internal DevComponents.DotNetBar.ButtonX BTNMoreG;
        internal DevComponents.DotNetBar.LabelX LabelX12;
        private DevComponents.DotNetBar.Controls.TextBoxX TxtName;
        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.Controls.TextBoxX txtAdmin;
        private DevComponents.DotNetBar.ButtonX BtnCancel;
        private DevComponents.DotNetBar.ButtonX BtnAccept;
        internal DevComponents.DotNetBar.Controls.GroupPanel groupPanel14;
        private System.Windows.Forms.CheckBox CBPayamakEnable;
        internal DevComponents.DotNetBar.Controls.GroupPanel groupPanel2;
        internal DevComponents.DotNetBar.LabelX labelX73;
        internal System.Windows.Forms.NumericUpDown NumSendSmsToClock;
        internal System.Windows.Forms.NumericUpDown NumSendSmsFromClock;
        internal DevComponents.DotNetBar.LabelX labelX74;
        internal DevComponents.DotNetBar.LabelX labelX70;
        internal System.Windows.Forms.NumericUpDown NumSendIncompleteSmsToClock;
        internal System.Windows.Forms.NumericUpDown NumSendIncompleteSmsFromClock;
        internal DevComponents.DotNetBar.LabelX labelX51;
        internal DevComponents.DotNetBar.LabelX labelX4;
        internal System.Windows.Forms.TextBox TxtSmsIncompleteManager;
        internal System.Windows.Forms.TextBox TxtSmsAbsentManager;
        internal DevComponents.DotNetBar.Controls.CheckBoxX chkBxIncompleteManager;
        internal DevComponents.DotNetBar.Controls.CheckBoxX ChbSMSAbsentManager;
        internal DevComponents.DotNetBar.ButtonX BtnDeleteAcc;
        internal System.Windows.Forms.NumericUpDown NumSendAbsentSmsMinMinutesAfterShift;
        internal System.Windows.Forms.NumericUpDown NumSendTaradodSmsMaxMinutes;
        internal DevComponents.DotNetBar.ButtonX BtnMoreSms;
        internal DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.DotNetBar.Controls.TextBoxX TxtSamaneSMS;
        internal System.Windows.Forms.TextBox TxtsSmsManageV;
        internal DevComponents.DotNetBar.LabelX labelX9;
        internal DevComponents.DotNetBar.Controls.CheckBoxX ChbAutomateAccept;
        private DevComponents.DotNetBar.Controls.TextBoxX TxtAdminMobs;
        internal DevComponents.DotNetBar.Controls.CheckBoxX ChbSmsVManage;
        internal DevComponents.DotNetBar.Controls.CheckBoxX ChbSmsKHManage;
        internal DevComponents.DotNetBar.LabelX labelX15;
        internal System.Windows.Forms.TextBox TxtsSmsManageKH;
        internal DevComponents.DotNetBar.ButtonX BtnPerFamily;
        internal DevComponents.DotNetBar.ButtonX BtnTime;
        internal DevComponents.DotNetBar.ButtonX BtnKK;
        internal DevComponents.DotNetBar.ButtonX BtnEK;
        internal DevComponents.DotNetBar.ButtonX BtntypeTaradod;
        internal DevComponents.DotNetBar.ButtonX BtnDate;
        internal DevComponents.DotNetBar.ButtonX BtnPerName;
        internal DevComponents.DotNetBar.Controls.GroupPanel groupPanel3;
        internal System.Windows.Forms.NumericUpDown NumForAutomateAccept;
        internal DevComponents.DotNetBar.LabelX labelX2;
    }
}
