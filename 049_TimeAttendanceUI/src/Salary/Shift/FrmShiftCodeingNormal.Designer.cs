namespace TimeAttendanceUI.Salary.Shift
{
    partial class FrmShiftCodeingNormal
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.BtnCancel = new DevComponents.DotNetBar.ButtonX();
            this.BtnAccept = new DevComponents.DotNetBar.ButtonX();
            this.groupPanel7 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.CmbTypeTaradodInShift = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.Normal = new DevComponents.Editors.ComboItem();
            this.ShiftWork1 = new DevComponents.Editors.ComboItem();
            this.ShiftWork2 = new DevComponents.Editors.ComboItem();
            this.ShiftWork3 = new DevComponents.Editors.ComboItem();
            this.NightWork = new DevComponents.Editors.ComboItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelX17 = new DevComponents.DotNetBar.LabelX();
            this.BtnJarimeInfo = new DevComponents.DotNetBar.ButtonX();
            this.JarimeV = new System.Windows.Forms.NumericUpDown();
            this.ChkJarime = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.ChkVacationInLunch = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.btnHelpLunchTime = new DevComponents.DotNetBar.ButtonX();
            this.txtHurStartLunch = new System.Windows.Forms.NumericUpDown();
            this.txtMinStartLunch = new System.Windows.Forms.NumericUpDown();
            this.labelX14 = new DevComponents.DotNetBar.LabelX();
            this.txtLunchTime = new System.Windows.Forms.NumericUpDown();
            this.labelX6 = new DevComponents.DotNetBar.LabelX();
            this.labelX19 = new DevComponents.DotNetBar.LabelX();
            this.panelPerform = new System.Windows.Forms.Panel();
            this.btnHurryDelayPerform = new DevComponents.DotNetBar.ButtonX();
            this.chbxHurryDelayPerform = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.grpBoxNextDay = new System.Windows.Forms.GroupBox();
            this.ChkCalcEnteghalInSrcDate = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.HlBLMaxTimeCanExit = new System.Windows.Forms.NumericUpDown();
            this.lBLMaxTimeCanExit = new DevComponents.DotNetBar.LabelX();
            this.BtnHelp = new DevComponents.DotNetBar.ButtonX();
            this.ChBxShiftSeparation = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.labelX11 = new DevComponents.DotNetBar.LabelX();
            this.MlBLMaxTimeCanExit = new System.Windows.Forms.NumericUpDown();
            this.ChbNextDay = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.grpPanelPeakOvertime = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.MinutePeakOvertime = new System.Windows.Forms.NumericUpDown();
            this.HourPeakOvertime = new System.Windows.Forms.NumericUpDown();
            this.labelX18 = new DevComponents.DotNetBar.LabelX();
            this.labelX8 = new DevComponents.DotNetBar.LabelX();
            this.TxtDesc = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.groupPanel3 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.labelX5 = new DevComponents.DotNetBar.LabelX();
            this.labelX10 = new DevComponents.DotNetBar.LabelX();
            this.labelX9 = new DevComponents.DotNetBar.LabelX();
            this.lblTakhirKh = new DevComponents.DotNetBar.LabelX();
            this.TimeKhoroj2 = new DevComponents.DotNetBar.LabelX();
            this.labelX16 = new DevComponents.DotNetBar.LabelX();
            this.lblTajilKh = new DevComponents.DotNetBar.LabelX();
            this.TakhirKh = new System.Windows.Forms.NumericUpDown();
            this.TajilKh = new System.Windows.Forms.NumericUpDown();
            this.TimeKhoroj1 = new DevComponents.DotNetBar.LabelX();
            this.Min2 = new System.Windows.Forms.NumericUpDown();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.Hour2 = new System.Windows.Forms.NumericUpDown();
            this.labelX13 = new DevComponents.DotNetBar.LabelX();
            this.groupPanel2 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.labelX15 = new DevComponents.DotNetBar.LabelX();
            this.Hour1 = new System.Windows.Forms.NumericUpDown();
            this.lblTajilV = new DevComponents.DotNetBar.LabelX();
            this.lblTakhirV = new DevComponents.DotNetBar.LabelX();
            this.Min1 = new System.Windows.Forms.NumericUpDown();
            this.timeVorod2 = new DevComponents.DotNetBar.LabelX();
            this.TimeVorod1 = new DevComponents.DotNetBar.LabelX();
            this.labelX7 = new DevComponents.DotNetBar.LabelX();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.TakhirV = new System.Windows.Forms.NumericUpDown();
            this.labelX12 = new DevComponents.DotNetBar.LabelX();
            this.TajilV = new System.Windows.Forms.NumericUpDown();
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.ChkAdamKasreKar = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.LblTashvighType = new DevComponents.DotNetBar.LabelX();
            this.BtnSelectMazaya = new DevComponents.DotNetBar.ButtonX();
            this.labelX31 = new DevComponents.DotNetBar.LabelX();
            this.ChkTashvighShift = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.panelEx1.SuspendLayout();
            this.groupPanel7.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.JarimeV)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHurStartLunch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMinStartLunch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLunchTime)).BeginInit();
            this.panelPerform.SuspendLayout();
            this.grpBoxNextDay.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HlBLMaxTimeCanExit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MlBLMaxTimeCanExit)).BeginInit();
            this.grpPanelPeakOvertime.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MinutePeakOvertime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HourPeakOvertime)).BeginInit();
            this.groupPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TakhirKh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TajilKh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Min2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Hour2)).BeginInit();
            this.groupPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Hour1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Min1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TakhirV)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TajilV)).BeginInit();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.BtnCancel);
            this.panelEx1.Controls.Add(this.BtnAccept);
            this.panelEx1.Controls.Add(this.groupPanel7);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(479, 511);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 0;
            // 
            // BtnCancel
            // 
            this.BtnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnCancel.Image = global::TimeAttendanceUI.Properties.Resources.stop;
            this.BtnCancel.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnCancel.Location = new System.Drawing.Point(12, 474);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnCancel.Size = new System.Drawing.Size(100, 34);
            this.BtnCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnCancel.TabIndex = 2;
            this.BtnCancel.TabStop = false;
            this.BtnCancel.Text = "[لغو]   (Esc)";
            // 
            // BtnAccept
            // 
            this.BtnAccept.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnAccept.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnAccept.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnAccept.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnAccept.Image = global::TimeAttendanceUI.Properties.Resources.accept1;
            this.BtnAccept.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnAccept.Location = new System.Drawing.Point(118, 474);
            this.BtnAccept.Name = "BtnAccept";
            this.BtnAccept.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnAccept.Size = new System.Drawing.Size(95, 34);
            this.BtnAccept.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnAccept.TabIndex = 1;
            this.BtnAccept.Text = "[ثبت]  (F5)";
            this.BtnAccept.Click += new System.EventHandler(this.AcceptEvent);
            // 
            // groupPanel7
            // 
            this.groupPanel7.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupPanel7.BackColor = System.Drawing.Color.Transparent;
            this.groupPanel7.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanel7.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanel7.Controls.Add(this.ChkAdamKasreKar);
            this.groupPanel7.Controls.Add(this.LblTashvighType);
            this.groupPanel7.Controls.Add(this.BtnSelectMazaya);
            this.groupPanel7.Controls.Add(this.labelX31);
            this.groupPanel7.Controls.Add(this.ChkTashvighShift);
            this.groupPanel7.Controls.Add(this.CmbTypeTaradodInShift);
            this.groupPanel7.Controls.Add(this.panel1);
            this.groupPanel7.Controls.Add(this.ChkVacationInLunch);
            this.groupPanel7.Controls.Add(this.btnHelpLunchTime);
            this.groupPanel7.Controls.Add(this.txtHurStartLunch);
            this.groupPanel7.Controls.Add(this.txtMinStartLunch);
            this.groupPanel7.Controls.Add(this.labelX14);
            this.groupPanel7.Controls.Add(this.txtLunchTime);
            this.groupPanel7.Controls.Add(this.labelX6);
            this.groupPanel7.Controls.Add(this.labelX19);
            this.groupPanel7.Controls.Add(this.panelPerform);
            this.groupPanel7.Controls.Add(this.grpBoxNextDay);
            this.groupPanel7.Controls.Add(this.grpPanelPeakOvertime);
            this.groupPanel7.Controls.Add(this.labelX8);
            this.groupPanel7.Controls.Add(this.TxtDesc);
            this.groupPanel7.Controls.Add(this.groupPanel3);
            this.groupPanel7.Controls.Add(this.groupPanel2);
            this.groupPanel7.DisabledBackColor = System.Drawing.Color.Empty;
            this.groupPanel7.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupPanel7.Location = new System.Drawing.Point(12, 12);
            this.groupPanel7.Name = "groupPanel7";
            this.groupPanel7.Size = new System.Drawing.Size(457, 456);
            this.groupPanel7.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanel7.Style.BackColorGradientAngle = 90;
            this.groupPanel7.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanel7.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel7.Style.BorderBottomWidth = 3;
            this.groupPanel7.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanel7.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel7.Style.BorderLeftWidth = 3;
            this.groupPanel7.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel7.Style.BorderRightWidth = 3;
            this.groupPanel7.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel7.Style.BorderTopWidth = 3;
            this.groupPanel7.Style.CornerDiameter = 4;
            this.groupPanel7.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanel7.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupPanel7.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanel7.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupPanel7.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel7.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel7.TabIndex = 0;
            // 
            // CmbTypeTaradodInShift
            // 
            this.CmbTypeTaradodInShift.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.CmbTypeTaradodInShift.DisplayMember = "Name";
            this.CmbTypeTaradodInShift.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.CmbTypeTaradodInShift.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CmbTypeTaradodInShift.FormattingEnabled = true;
            this.CmbTypeTaradodInShift.ItemHeight = 16;
            this.CmbTypeTaradodInShift.Items.AddRange(new object[] {
            this.Normal,
            this.ShiftWork1,
            this.ShiftWork2,
            this.ShiftWork3,
            this.NightWork});
            this.CmbTypeTaradodInShift.Location = new System.Drawing.Point(12, 367);
            this.CmbTypeTaradodInShift.Name = "CmbTypeTaradodInShift";
            this.CmbTypeTaradodInShift.Size = new System.Drawing.Size(93, 22);
            this.CmbTypeTaradodInShift.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.CmbTypeTaradodInShift.TabIndex = 23;
            this.CmbTypeTaradodInShift.ValueMember = "Id";
            // 
            // Normal
            // 
            this.Normal.Text = "عادی";
            this.Normal.Value = "0";
            // 
            // ShiftWork1
            // 
            this.ShiftWork1.Text = "نوبت کاری1";
            this.ShiftWork1.Value = "1";
            // 
            // ShiftWork2
            // 
            this.ShiftWork2.Text = "نوبت کاری2";
            this.ShiftWork2.Value = "2";
            // 
            // ShiftWork3
            // 
            this.ShiftWork3.Text = "نوبت کاری3";
            this.ShiftWork3.Value = "3";
            // 
            // NightWork
            // 
            this.NightWork.Text = "شبکاری";
            this.NightWork.Value = "4";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labelX17);
            this.panel1.Controls.Add(this.BtnJarimeInfo);
            this.panel1.Controls.Add(this.JarimeV);
            this.panel1.Controls.Add(this.ChkJarime);
            this.panel1.Location = new System.Drawing.Point(12, 157);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(429, 29);
            this.panel1.TabIndex = 3;
            // 
            // labelX17
            // 
            this.labelX17.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX17.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX17.ForeColor = System.Drawing.Color.Purple;
            this.labelX17.Location = new System.Drawing.Point(93, 4);
            this.labelX17.Name = "labelX17";
            this.labelX17.Size = new System.Drawing.Size(135, 21);
            this.labelX17.TabIndex = 14;
            this.labelX17.Text = "[دقیقه،  جریمه لحاظ گردد]";
            // 
            // BtnJarimeInfo
            // 
            this.BtnJarimeInfo.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnJarimeInfo.Location = new System.Drawing.Point(3, 3);
            this.BtnJarimeInfo.Name = "BtnJarimeInfo";
            this.BtnJarimeInfo.Size = new System.Drawing.Size(21, 23);
            this.BtnJarimeInfo.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnJarimeInfo.TabIndex = 1;
            this.BtnJarimeInfo.TabStop = false;
            this.BtnJarimeInfo.Text = "?";
            this.BtnJarimeInfo.Click += new System.EventHandler(this.btnJarime_Click);
            // 
            // JarimeV
            // 
            this.JarimeV.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.JarimeV.Enabled = false;
            this.JarimeV.Location = new System.Drawing.Point(234, 4);
            this.JarimeV.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.JarimeV.Name = "JarimeV";
            this.JarimeV.Size = new System.Drawing.Size(49, 21);
            this.JarimeV.TabIndex = 21;
            this.JarimeV.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.JarimeV.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
            // 
            // ChkJarime
            // 
            this.ChkJarime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChkJarime.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ChkJarime.Location = new System.Drawing.Point(288, 3);
            this.ChkJarime.Name = "ChkJarime";
            this.ChkJarime.Size = new System.Drawing.Size(137, 23);
            this.ChkJarime.TabIndex = 0;
            this.ChkJarime.Text = "[در صورت تاخیر ورود بیش از  ]";
            this.ChkJarime.TextColor = System.Drawing.Color.Purple;
            this.ChkJarime.CheckedChanged += new System.EventHandler(this.ChkJarime_CheckedChanged);
            // 
            // ChkVacationInLunch
            // 
            this.ChkVacationInLunch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChkVacationInLunch.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ChkVacationInLunch.Checked = true;
            this.ChkVacationInLunch.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkVacationInLunch.CheckValue = "Y";
            this.ChkVacationInLunch.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ChkVacationInLunch.Location = new System.Drawing.Point(223, 341);
            this.ChkVacationInLunch.Name = "ChkVacationInLunch";
            this.ChkVacationInLunch.Size = new System.Drawing.Size(213, 21);
            this.ChkVacationInLunch.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ChkVacationInLunch.TabIndex = 20;
            this.ChkVacationInLunch.Text = "[مرخصی داخل بازه استراحت جزء مرخصی محاسبه شود]";
            // 
            // btnHelpLunchTime
            // 
            this.btnHelpLunchTime.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnHelpLunchTime.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnHelpLunchTime.ImageFixedSize = new System.Drawing.Size(22, 21);
            this.btnHelpLunchTime.Location = new System.Drawing.Point(229, 310);
            this.btnHelpLunchTime.Name = "btnHelpLunchTime";
            this.btnHelpLunchTime.Size = new System.Drawing.Size(19, 21);
            this.btnHelpLunchTime.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnHelpLunchTime.TabIndex = 14;
            this.btnHelpLunchTime.TabStop = false;
            this.btnHelpLunchTime.Text = "?";
            this.btnHelpLunchTime.Click += new System.EventHandler(this.btnHelpLunchTime_Click);
            // 
            // txtHurStartLunch
            // 
            this.txtHurStartLunch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtHurStartLunch.Location = new System.Drawing.Point(265, 311);
            this.txtHurStartLunch.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this.txtHurStartLunch.Name = "txtHurStartLunch";
            this.txtHurStartLunch.Size = new System.Drawing.Size(34, 21);
            this.txtHurStartLunch.TabIndex = 11;
            this.txtHurStartLunch.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtMinStartLunch
            // 
            this.txtMinStartLunch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMinStartLunch.Location = new System.Drawing.Point(309, 311);
            this.txtMinStartLunch.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.txtMinStartLunch.Name = "txtMinStartLunch";
            this.txtMinStartLunch.Size = new System.Drawing.Size(37, 21);
            this.txtMinStartLunch.TabIndex = 9;
            this.txtMinStartLunch.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // labelX14
            // 
            this.labelX14.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX14.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX14.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX14.Location = new System.Drawing.Point(300, 311);
            this.labelX14.Name = "labelX14";
            this.labelX14.Size = new System.Drawing.Size(10, 21);
            this.labelX14.TabIndex = 10;
            this.labelX14.Text = ":";
            this.labelX14.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // txtLunchTime
            // 
            this.txtLunchTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLunchTime.Location = new System.Drawing.Point(229, 284);
            this.txtLunchTime.Maximum = new decimal(new int[] {
            240,
            0,
            0,
            0});
            this.txtLunchTime.Name = "txtLunchTime";
            this.txtLunchTime.Size = new System.Drawing.Size(67, 21);
            this.txtLunchTime.TabIndex = 7;
            this.txtLunchTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // labelX6
            // 
            this.labelX6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX6.Location = new System.Drawing.Point(350, 311);
            this.labelX6.Name = "labelX6";
            this.labelX6.Size = new System.Drawing.Size(86, 21);
            this.labelX6.TabIndex = 8;
            this.labelX6.Text = "[ساعت شروع نهار :]";
            this.labelX6.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX19
            // 
            this.labelX19.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX19.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX19.Location = new System.Drawing.Point(301, 282);
            this.labelX19.Name = "labelX19";
            this.labelX19.Size = new System.Drawing.Size(137, 21);
            this.labelX19.TabIndex = 6;
            this.labelX19.Text = "[مدت زمان استراحت(دقیقه)]";
            this.labelX19.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // panelPerform
            // 
            this.panelPerform.Controls.Add(this.btnHurryDelayPerform);
            this.panelPerform.Controls.Add(this.chbxHurryDelayPerform);
            this.panelPerform.Location = new System.Drawing.Point(12, 189);
            this.panelPerform.Name = "panelPerform";
            this.panelPerform.Size = new System.Drawing.Size(429, 29);
            this.panelPerform.TabIndex = 2;
            // 
            // btnHurryDelayPerform
            // 
            this.btnHurryDelayPerform.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnHurryDelayPerform.Location = new System.Drawing.Point(3, 3);
            this.btnHurryDelayPerform.Name = "btnHurryDelayPerform";
            this.btnHurryDelayPerform.Size = new System.Drawing.Size(21, 23);
            this.btnHurryDelayPerform.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnHurryDelayPerform.TabIndex = 1;
            this.btnHurryDelayPerform.TabStop = false;
            this.btnHurryDelayPerform.Text = "?";
            this.btnHurryDelayPerform.Click += new System.EventHandler(this.btnHurryDelayPerform_Click);
            // 
            // chbxHurryDelayPerform
            // 
            this.chbxHurryDelayPerform.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chbxHurryDelayPerform.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.chbxHurryDelayPerform.Location = new System.Drawing.Point(114, 3);
            this.chbxHurryDelayPerform.Name = "chbxHurryDelayPerform";
            this.chbxHurryDelayPerform.Size = new System.Drawing.Size(312, 23);
            this.chbxHurryDelayPerform.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.chbxHurryDelayPerform.TabIndex = 0;
            this.chbxHurryDelayPerform.Text = "[کارکرد بر اساس تعجیل و تاخیر در زمان ورود و خروج محاسبه شود]";
            this.chbxHurryDelayPerform.TextColor = System.Drawing.Color.Purple;
            // 
            // grpBoxNextDay
            // 
            this.grpBoxNextDay.Controls.Add(this.ChkCalcEnteghalInSrcDate);
            this.grpBoxNextDay.Controls.Add(this.HlBLMaxTimeCanExit);
            this.grpBoxNextDay.Controls.Add(this.lBLMaxTimeCanExit);
            this.grpBoxNextDay.Controls.Add(this.BtnHelp);
            this.grpBoxNextDay.Controls.Add(this.ChBxShiftSeparation);
            this.grpBoxNextDay.Controls.Add(this.labelX11);
            this.grpBoxNextDay.Controls.Add(this.MlBLMaxTimeCanExit);
            this.grpBoxNextDay.Controls.Add(this.ChbNextDay);
            this.grpBoxNextDay.Location = new System.Drawing.Point(12, 263);
            this.grpBoxNextDay.Name = "grpBoxNextDay";
            this.grpBoxNextDay.Size = new System.Drawing.Size(212, 99);
            this.grpBoxNextDay.TabIndex = 5;
            this.grpBoxNextDay.TabStop = false;
            // 
            // ChkCalcEnteghalInSrcDate
            // 
            this.ChkCalcEnteghalInSrcDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChkCalcEnteghalInSrcDate.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ChkCalcEnteghalInSrcDate.Location = new System.Drawing.Point(3, 62);
            this.ChkCalcEnteghalInSrcDate.Name = "ChkCalcEnteghalInSrcDate";
            this.ChkCalcEnteghalInSrcDate.Size = new System.Drawing.Size(199, 21);
            this.ChkCalcEnteghalInSrcDate.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ChkCalcEnteghalInSrcDate.TabIndex = 6;
            this.ChkCalcEnteghalInSrcDate.Text = "[محاسبه تردد انتقال یافته در روز مبدا]";
            // 
            // HlBLMaxTimeCanExit
            // 
            this.HlBLMaxTimeCanExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.HlBLMaxTimeCanExit.Location = new System.Drawing.Point(21, 35);
            this.HlBLMaxTimeCanExit.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this.HlBLMaxTimeCanExit.Name = "HlBLMaxTimeCanExit";
            this.HlBLMaxTimeCanExit.Size = new System.Drawing.Size(30, 21);
            this.HlBLMaxTimeCanExit.TabIndex = 3;
            this.HlBLMaxTimeCanExit.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lBLMaxTimeCanExit
            // 
            this.lBLMaxTimeCanExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lBLMaxTimeCanExit.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lBLMaxTimeCanExit.ForeColor = System.Drawing.Color.DarkRed;
            this.lBLMaxTimeCanExit.Location = new System.Drawing.Point(94, 35);
            this.lBLMaxTimeCanExit.Name = "lBLMaxTimeCanExit";
            this.lBLMaxTimeCanExit.Size = new System.Drawing.Size(108, 21);
            this.lBLMaxTimeCanExit.TabIndex = 0;
            this.lBLMaxTimeCanExit.Text = "[حداکثر زمان خروج مجاز:]";
            this.lBLMaxTimeCanExit.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // BtnHelp
            // 
            this.BtnHelp.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnHelp.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnHelp.Location = new System.Drawing.Point(1, 35);
            this.BtnHelp.Name = "BtnHelp";
            this.BtnHelp.Size = new System.Drawing.Size(19, 21);
            this.BtnHelp.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnHelp.TabIndex = 5;
            this.BtnHelp.TabStop = false;
            this.BtnHelp.Text = "?";
            this.BtnHelp.Click += new System.EventHandler(this.BtnHelp_Click);
            // 
            // ChBxShiftSeparation
            // 
            this.ChBxShiftSeparation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChBxShiftSeparation.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ChBxShiftSeparation.Location = new System.Drawing.Point(-9, 10);
            this.ChBxShiftSeparation.Name = "ChBxShiftSeparation";
            this.ChBxShiftSeparation.Size = new System.Drawing.Size(116, 23);
            this.ChBxShiftSeparation.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ChBxShiftSeparation.TabIndex = 4;
            this.ChBxShiftSeparation.Text = "[تردد ورود و خروج مجزا]";
            this.ChBxShiftSeparation.Visible = false;
            // 
            // labelX11
            // 
            this.labelX11.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX11.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX11.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX11.Location = new System.Drawing.Point(51, 35);
            this.labelX11.Name = "labelX11";
            this.labelX11.Size = new System.Drawing.Size(12, 21);
            this.labelX11.TabIndex = 2;
            this.labelX11.Text = ":";
            this.labelX11.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // MlBLMaxTimeCanExit
            // 
            this.MlBLMaxTimeCanExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.MlBLMaxTimeCanExit.Location = new System.Drawing.Point(61, 35);
            this.MlBLMaxTimeCanExit.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.MlBLMaxTimeCanExit.Name = "MlBLMaxTimeCanExit";
            this.MlBLMaxTimeCanExit.Size = new System.Drawing.Size(32, 21);
            this.MlBLMaxTimeCanExit.TabIndex = 1;
            this.MlBLMaxTimeCanExit.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // ChbNextDay
            // 
            this.ChbNextDay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ChbNextDay.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ChbNextDay.Location = new System.Drawing.Point(113, 12);
            this.ChbNextDay.Name = "ChbNextDay";
            this.ChbNextDay.Size = new System.Drawing.Size(89, 21);
            this.ChbNextDay.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ChbNextDay.TabIndex = 4;
            this.ChbNextDay.Text = "[انتقال از روز قبل]";
            this.ChbNextDay.CheckedChanged += new System.EventHandler(this.ChbNextDay_CheckedChanged);
            // 
            // grpPanelPeakOvertime
            // 
            this.grpPanelPeakOvertime.CanvasColor = System.Drawing.SystemColors.Control;
            this.grpPanelPeakOvertime.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.grpPanelPeakOvertime.Controls.Add(this.MinutePeakOvertime);
            this.grpPanelPeakOvertime.Controls.Add(this.HourPeakOvertime);
            this.grpPanelPeakOvertime.Controls.Add(this.labelX18);
            this.grpPanelPeakOvertime.DisabledBackColor = System.Drawing.Color.Empty;
            this.grpPanelPeakOvertime.Location = new System.Drawing.Point(229, 227);
            this.grpPanelPeakOvertime.Name = "grpPanelPeakOvertime";
            this.grpPanelPeakOvertime.Size = new System.Drawing.Size(212, 49);
            this.grpPanelPeakOvertime.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.grpPanelPeakOvertime.Style.BackColorGradientAngle = 90;
            this.grpPanelPeakOvertime.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.grpPanelPeakOvertime.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grpPanelPeakOvertime.Style.BorderBottomWidth = 1;
            this.grpPanelPeakOvertime.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.grpPanelPeakOvertime.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grpPanelPeakOvertime.Style.BorderLeftWidth = 1;
            this.grpPanelPeakOvertime.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grpPanelPeakOvertime.Style.BorderRightWidth = 1;
            this.grpPanelPeakOvertime.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grpPanelPeakOvertime.Style.BorderTopWidth = 1;
            this.grpPanelPeakOvertime.Style.CornerDiameter = 4;
            this.grpPanelPeakOvertime.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.grpPanelPeakOvertime.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.grpPanelPeakOvertime.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.grpPanelPeakOvertime.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.grpPanelPeakOvertime.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.grpPanelPeakOvertime.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.grpPanelPeakOvertime.TabIndex = 3;
            this.grpPanelPeakOvertime.Text = "[سقف اضافه کاری پایان شیفت تا ساعت]";
            // 
            // MinutePeakOvertime
            // 
            this.MinutePeakOvertime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.MinutePeakOvertime.Location = new System.Drawing.Point(124, 3);
            this.MinutePeakOvertime.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.MinutePeakOvertime.Name = "MinutePeakOvertime";
            this.MinutePeakOvertime.Size = new System.Drawing.Size(71, 21);
            this.MinutePeakOvertime.TabIndex = 0;
            this.MinutePeakOvertime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // HourPeakOvertime
            // 
            this.HourPeakOvertime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.HourPeakOvertime.Location = new System.Drawing.Point(31, 3);
            this.HourPeakOvertime.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this.HourPeakOvertime.Name = "HourPeakOvertime";
            this.HourPeakOvertime.Size = new System.Drawing.Size(71, 21);
            this.HourPeakOvertime.TabIndex = 2;
            this.HourPeakOvertime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // labelX18
            // 
            this.labelX18.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX18.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX18.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX18.Location = new System.Drawing.Point(107, 3);
            this.labelX18.Name = "labelX18";
            this.labelX18.Size = new System.Drawing.Size(21, 21);
            this.labelX18.TabIndex = 1;
            this.labelX18.Text = ":";
            this.labelX18.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // labelX8
            // 
            this.labelX8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX8.Location = new System.Drawing.Point(151, 377);
            this.labelX8.Name = "labelX8";
            this.labelX8.Size = new System.Drawing.Size(47, 23);
            this.labelX8.TabIndex = 12;
            this.labelX8.Text = "[شرح] :";
            this.labelX8.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TxtDesc
            // 
            this.TxtDesc.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtDesc.Border.Class = "TextBoxBorder";
            this.TxtDesc.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtDesc.Location = new System.Drawing.Point(12, 401);
            this.TxtDesc.Multiline = true;
            this.TxtDesc.Name = "TxtDesc";
            this.TxtDesc.Size = new System.Drawing.Size(186, 46);
            this.TxtDesc.TabIndex = 13;
            // 
            // groupPanel3
            // 
            this.groupPanel3.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanel3.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanel3.Controls.Add(this.labelX5);
            this.groupPanel3.Controls.Add(this.labelX10);
            this.groupPanel3.Controls.Add(this.labelX9);
            this.groupPanel3.Controls.Add(this.lblTakhirKh);
            this.groupPanel3.Controls.Add(this.TimeKhoroj2);
            this.groupPanel3.Controls.Add(this.labelX16);
            this.groupPanel3.Controls.Add(this.lblTajilKh);
            this.groupPanel3.Controls.Add(this.TakhirKh);
            this.groupPanel3.Controls.Add(this.TajilKh);
            this.groupPanel3.Controls.Add(this.TimeKhoroj1);
            this.groupPanel3.Controls.Add(this.Min2);
            this.groupPanel3.Controls.Add(this.labelX2);
            this.groupPanel3.Controls.Add(this.Hour2);
            this.groupPanel3.Controls.Add(this.labelX13);
            this.groupPanel3.DisabledBackColor = System.Drawing.Color.Empty;
            this.groupPanel3.Location = new System.Drawing.Point(12, 23);
            this.groupPanel3.Name = "groupPanel3";
            this.groupPanel3.Size = new System.Drawing.Size(212, 131);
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
            this.groupPanel3.TabIndex = 1;
            this.groupPanel3.Text = "[ساعت پایان]";
            // 
            // labelX5
            // 
            this.labelX5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX5.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX5.Location = new System.Drawing.Point(113, 30);
            this.labelX5.Name = "labelX5";
            this.labelX5.Size = new System.Drawing.Size(12, 21);
            this.labelX5.TabIndex = 4;
            this.labelX5.Text = ":";
            this.labelX5.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // labelX10
            // 
            this.labelX10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX10.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX10.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX10.Location = new System.Drawing.Point(113, 84);
            this.labelX10.Name = "labelX10";
            this.labelX10.Size = new System.Drawing.Size(12, 21);
            this.labelX10.TabIndex = 7;
            this.labelX10.Text = ":";
            this.labelX10.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // labelX9
            // 
            this.labelX9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX9.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX9.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX9.Location = new System.Drawing.Point(113, 57);
            this.labelX9.Name = "labelX9";
            this.labelX9.Size = new System.Drawing.Size(12, 21);
            this.labelX9.TabIndex = 7;
            this.labelX9.Text = ":";
            this.labelX9.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // lblTakhirKh
            // 
            this.lblTakhirKh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTakhirKh.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblTakhirKh.Location = new System.Drawing.Point(130, 30);
            this.lblTakhirKh.Name = "lblTakhirKh";
            this.lblTakhirKh.Size = new System.Drawing.Size(71, 21);
            this.lblTakhirKh.TabIndex = 3;
            this.lblTakhirKh.Text = "[تاخیر در خروج ]";
            this.lblTakhirKh.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TimeKhoroj2
            // 
            this.TimeKhoroj2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TimeKhoroj2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TimeKhoroj2.ForeColor = System.Drawing.Color.DarkRed;
            this.TimeKhoroj2.Location = new System.Drawing.Point(3, 84);
            this.TimeKhoroj2.Name = "TimeKhoroj2";
            this.TimeKhoroj2.Size = new System.Drawing.Size(39, 21);
            this.TimeKhoroj2.TabIndex = 12;
            this.TimeKhoroj2.Text = "-------";
            // 
            // labelX16
            // 
            this.labelX16.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX16.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX16.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelX16.Location = new System.Drawing.Point(46, 84);
            this.labelX16.Name = "labelX16";
            this.labelX16.Size = new System.Drawing.Size(15, 21);
            this.labelX16.TabIndex = 11;
            this.labelX16.Text = "[تا] :";
            this.labelX16.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // lblTajilKh
            // 
            this.lblTajilKh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTajilKh.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblTajilKh.Location = new System.Drawing.Point(130, 57);
            this.lblTajilKh.Name = "lblTajilKh";
            this.lblTajilKh.Size = new System.Drawing.Size(71, 21);
            this.lblTajilKh.TabIndex = 6;
            this.lblTajilKh.Text = "[تعجیل درخروج]";
            this.lblTajilKh.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TakhirKh
            // 
            this.TakhirKh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TakhirKh.Location = new System.Drawing.Point(37, 30);
            this.TakhirKh.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.TakhirKh.Name = "TakhirKh";
            this.TakhirKh.Size = new System.Drawing.Size(71, 21);
            this.TakhirKh.TabIndex = 5;
            this.TakhirKh.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TakhirKh.ValueChanged += new System.EventHandler(this.Hour1_ValueChanged);
            // 
            // TajilKh
            // 
            this.TajilKh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TajilKh.Location = new System.Drawing.Point(37, 57);
            this.TajilKh.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.TajilKh.Name = "TajilKh";
            this.TajilKh.Size = new System.Drawing.Size(71, 21);
            this.TajilKh.TabIndex = 8;
            this.TajilKh.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TajilKh.ValueChanged += new System.EventHandler(this.Hour1_ValueChanged);
            // 
            // TimeKhoroj1
            // 
            this.TimeKhoroj1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TimeKhoroj1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TimeKhoroj1.ForeColor = System.Drawing.Color.DarkRed;
            this.TimeKhoroj1.Location = new System.Drawing.Point(67, 84);
            this.TimeKhoroj1.Name = "TimeKhoroj1";
            this.TimeKhoroj1.Size = new System.Drawing.Size(41, 21);
            this.TimeKhoroj1.TabIndex = 10;
            this.TimeKhoroj1.Text = "------";
            // 
            // Min2
            // 
            this.Min2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Min2.Location = new System.Drawing.Point(130, 3);
            this.Min2.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.Min2.Name = "Min2";
            this.Min2.Size = new System.Drawing.Size(71, 21);
            this.Min2.TabIndex = 0;
            this.Min2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Min2.ValueChanged += new System.EventHandler(this.Hour1_ValueChanged);
            // 
            // labelX2
            // 
            this.labelX2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX2.Location = new System.Drawing.Point(113, 3);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(12, 21);
            this.labelX2.TabIndex = 1;
            this.labelX2.Text = ":";
            this.labelX2.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // Hour2
            // 
            this.Hour2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Hour2.Location = new System.Drawing.Point(37, 3);
            this.Hour2.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.Hour2.Name = "Hour2";
            this.Hour2.Size = new System.Drawing.Size(71, 21);
            this.Hour2.TabIndex = 2;
            this.Hour2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Hour2.ValueChanged += new System.EventHandler(this.Hour1_ValueChanged);
            // 
            // labelX13
            // 
            this.labelX13.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX13.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX13.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelX13.Location = new System.Drawing.Point(130, 84);
            this.labelX13.Name = "labelX13";
            this.labelX13.Size = new System.Drawing.Size(71, 21);
            this.labelX13.TabIndex = 9;
            this.labelX13.Text = "[بازه خروج از]";
            this.labelX13.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // groupPanel2
            // 
            this.groupPanel2.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanel2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanel2.Controls.Add(this.labelX1);
            this.groupPanel2.Controls.Add(this.labelX15);
            this.groupPanel2.Controls.Add(this.Hour1);
            this.groupPanel2.Controls.Add(this.lblTajilV);
            this.groupPanel2.Controls.Add(this.lblTakhirV);
            this.groupPanel2.Controls.Add(this.Min1);
            this.groupPanel2.Controls.Add(this.timeVorod2);
            this.groupPanel2.Controls.Add(this.TimeVorod1);
            this.groupPanel2.Controls.Add(this.labelX7);
            this.groupPanel2.Controls.Add(this.labelX3);
            this.groupPanel2.Controls.Add(this.TakhirV);
            this.groupPanel2.Controls.Add(this.labelX12);
            this.groupPanel2.Controls.Add(this.TajilV);
            this.groupPanel2.Controls.Add(this.labelX4);
            this.groupPanel2.DisabledBackColor = System.Drawing.Color.Empty;
            this.groupPanel2.Location = new System.Drawing.Point(229, 23);
            this.groupPanel2.Name = "groupPanel2";
            this.groupPanel2.Size = new System.Drawing.Size(212, 131);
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
            this.groupPanel2.TabIndex = 0;
            this.groupPanel2.Text = "[ساعت شروع]";
            // 
            // labelX1
            // 
            this.labelX1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX1.Location = new System.Drawing.Point(115, 84);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(10, 21);
            this.labelX1.TabIndex = 13;
            this.labelX1.Text = ":";
            this.labelX1.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // labelX15
            // 
            this.labelX15.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX15.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX15.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelX15.Location = new System.Drawing.Point(53, 84);
            this.labelX15.Name = "labelX15";
            this.labelX15.Size = new System.Drawing.Size(15, 23);
            this.labelX15.TabIndex = 11;
            this.labelX15.Text = "[تا] :";
            this.labelX15.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // Hour1
            // 
            this.Hour1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Hour1.Location = new System.Drawing.Point(39, 3);
            this.Hour1.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.Hour1.Name = "Hour1";
            this.Hour1.Size = new System.Drawing.Size(71, 21);
            this.Hour1.TabIndex = 2;
            this.Hour1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Hour1.ValueChanged += new System.EventHandler(this.Hour1_ValueChanged);
            // 
            // lblTajilV
            // 
            this.lblTajilV.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTajilV.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblTajilV.Location = new System.Drawing.Point(133, 57);
            this.lblTajilV.Name = "lblTajilV";
            this.lblTajilV.Size = new System.Drawing.Size(66, 21);
            this.lblTajilV.TabIndex = 6;
            this.lblTajilV.Text = "[تعجیل در ورود ]";
            this.lblTajilV.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // lblTakhirV
            // 
            this.lblTakhirV.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTakhirV.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblTakhirV.Location = new System.Drawing.Point(133, 30);
            this.lblTakhirV.Name = "lblTakhirV";
            this.lblTakhirV.Size = new System.Drawing.Size(63, 21);
            this.lblTakhirV.TabIndex = 3;
            this.lblTakhirV.Text = " [تاخیر در ورود]";
            this.lblTakhirV.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // Min1
            // 
            this.Min1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Min1.Location = new System.Drawing.Point(133, 3);
            this.Min1.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.Min1.Name = "Min1";
            this.Min1.Size = new System.Drawing.Size(71, 21);
            this.Min1.TabIndex = 0;
            this.Min1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Min1.ValueChanged += new System.EventHandler(this.Hour1_ValueChanged);
            // 
            // timeVorod2
            // 
            this.timeVorod2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.timeVorod2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.timeVorod2.ForeColor = System.Drawing.Color.DarkRed;
            this.timeVorod2.Location = new System.Drawing.Point(3, 84);
            this.timeVorod2.Name = "timeVorod2";
            this.timeVorod2.Size = new System.Drawing.Size(45, 23);
            this.timeVorod2.TabIndex = 12;
            this.timeVorod2.Text = "------";
            // 
            // TimeVorod1
            // 
            this.TimeVorod1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TimeVorod1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TimeVorod1.ForeColor = System.Drawing.Color.DarkRed;
            this.TimeVorod1.Location = new System.Drawing.Point(74, 84);
            this.TimeVorod1.Name = "TimeVorod1";
            this.TimeVorod1.Size = new System.Drawing.Size(36, 23);
            this.TimeVorod1.TabIndex = 10;
            this.TimeVorod1.Text = "-----";
            // 
            // labelX7
            // 
            this.labelX7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX7.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX7.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX7.Location = new System.Drawing.Point(115, 3);
            this.labelX7.Name = "labelX7";
            this.labelX7.Size = new System.Drawing.Size(10, 21);
            this.labelX7.TabIndex = 1;
            this.labelX7.Text = ":";
            this.labelX7.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // labelX3
            // 
            this.labelX3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX3.Location = new System.Drawing.Point(115, 57);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(10, 21);
            this.labelX3.TabIndex = 7;
            this.labelX3.Text = ":";
            this.labelX3.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // TakhirV
            // 
            this.TakhirV.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TakhirV.Location = new System.Drawing.Point(39, 30);
            this.TakhirV.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.TakhirV.Name = "TakhirV";
            this.TakhirV.Size = new System.Drawing.Size(71, 21);
            this.TakhirV.TabIndex = 5;
            this.TakhirV.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TakhirV.ValueChanged += new System.EventHandler(this.Hour1_ValueChanged);
            // 
            // labelX12
            // 
            this.labelX12.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX12.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX12.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelX12.Location = new System.Drawing.Point(133, 84);
            this.labelX12.Name = "labelX12";
            this.labelX12.Size = new System.Drawing.Size(52, 23);
            this.labelX12.TabIndex = 9;
            this.labelX12.Text = "[بازه ورود از]";
            this.labelX12.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TajilV
            // 
            this.TajilV.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TajilV.Location = new System.Drawing.Point(39, 57);
            this.TajilV.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.TajilV.Name = "TajilV";
            this.TajilV.Size = new System.Drawing.Size(71, 21);
            this.TajilV.TabIndex = 8;
            this.TajilV.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TajilV.ValueChanged += new System.EventHandler(this.Hour1_ValueChanged);
            // 
            // labelX4
            // 
            this.labelX4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX4.Location = new System.Drawing.Point(115, 30);
            this.labelX4.Name = "labelX4";
            this.labelX4.Size = new System.Drawing.Size(10, 21);
            this.labelX4.TabIndex = 4;
            this.labelX4.Text = ":";
            this.labelX4.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // ChkAdamKasreKar
            // 
            this.ChkAdamKasreKar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ChkAdamKasreKar.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.ChkAdamKasreKar.Location = new System.Drawing.Point(223, 401);
            this.ChkAdamKasreKar.Name = "ChkAdamKasreKar";
            this.ChkAdamKasreKar.Size = new System.Drawing.Size(194, 21);
            this.ChkAdamKasreKar.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ChkAdamKasreKar.TabIndex = 45;
            this.ChkAdamKasreKar.Text = "نداشتن کسرکار شیفت قبل";
            // 
            // LblTashvighType
            // 
            this.LblTashvighType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblTashvighType.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblTashvighType.Location = new System.Drawing.Point(235, 378);
            this.LblTashvighType.Name = "LblTashvighType";
            this.LblTashvighType.Size = new System.Drawing.Size(107, 21);
            this.LblTashvighType.TabIndex = 44;
            this.LblTashvighType.Text = "انتخاب نوع تشویقی";
            this.LblTashvighType.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // BtnSelectMazaya
            // 
            this.BtnSelectMazaya.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnSelectMazaya.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.BtnSelectMazaya.Location = new System.Drawing.Point(209, 378);
            this.BtnSelectMazaya.Name = "BtnSelectMazaya";
            this.BtnSelectMazaya.Size = new System.Drawing.Size(20, 21);
            this.BtnSelectMazaya.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnSelectMazaya.TabIndex = 43;
            this.BtnSelectMazaya.TabStop = false;
            this.BtnSelectMazaya.Text = "...";
            this.BtnSelectMazaya.TextColor = System.Drawing.Color.Red;
            this.BtnSelectMazaya.Click += new System.EventHandler(this.BtnSelectMazaya_Click);
            // 
            // labelX31
            // 
            this.labelX31.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX31.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX31.Location = new System.Drawing.Point(355, 378);
            this.labelX31.Name = "labelX31";
            this.labelX31.Size = new System.Drawing.Size(72, 21);
            this.labelX31.TabIndex = 42;
            this.labelX31.Text = "نوع تشویق:";
            this.labelX31.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // ChkTashvighShift
            // 
            this.ChkTashvighShift.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ChkTashvighShift.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.ChkTashvighShift.Location = new System.Drawing.Point(216, 361);
            this.ChkTashvighShift.Name = "ChkTashvighShift";
            this.ChkTashvighShift.Size = new System.Drawing.Size(220, 17);
            this.ChkTashvighShift.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ChkTashvighShift.TabIndex = 41;
            this.ChkTashvighShift.Text = "مشوق حضور در شیفت";
            // 
            // FrmShiftCodeingNormal
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.BtnCancel;
            this.ClientSize = new System.Drawing.Size(479, 511);
            this.Controls.Add(this.panelEx1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(495, 379);
            this.Name = "FrmShiftCodeingNormal";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[فرم کدینگ شیفت]";
            this.panelEx1.ResumeLayout(false);
            this.groupPanel7.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.JarimeV)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHurStartLunch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMinStartLunch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLunchTime)).EndInit();
            this.panelPerform.ResumeLayout(false);
            this.grpBoxNextDay.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.HlBLMaxTimeCanExit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MlBLMaxTimeCanExit)).EndInit();
            this.grpPanelPeakOvertime.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.MinutePeakOvertime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.HourPeakOvertime)).EndInit();
            this.groupPanel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TakhirKh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TajilKh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Min2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Hour2)).EndInit();
            this.groupPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Hour1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Min1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TakhirV)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TajilV)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.PanelEx panelEx1;
        private DevComponents.DotNetBar.ButtonX BtnCancel;
        private DevComponents.DotNetBar.ButtonX BtnAccept;
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanel7;
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanel3;
        private DevComponents.DotNetBar.LabelX lblTakhirKh;
        private DevComponents.DotNetBar.LabelX TimeKhoroj2;
        private DevComponents.DotNetBar.LabelX labelX16;
        private DevComponents.DotNetBar.LabelX lblTajilKh;
        private System.Windows.Forms.NumericUpDown TakhirKh;
        private System.Windows.Forms.NumericUpDown TajilKh;
        private DevComponents.DotNetBar.LabelX TimeKhoroj1;
        private DevComponents.DotNetBar.Controls.CheckBoxX ChbNextDay;
        private System.Windows.Forms.NumericUpDown Min2;
        internal DevComponents.DotNetBar.LabelX labelX2;
        private System.Windows.Forms.NumericUpDown Hour2;
        private DevComponents.DotNetBar.LabelX labelX13;
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanel2;
        private DevComponents.DotNetBar.LabelX labelX15;
        private System.Windows.Forms.NumericUpDown Hour1;
        private DevComponents.DotNetBar.LabelX lblTajilV;
        private DevComponents.DotNetBar.LabelX lblTakhirV;
        private System.Windows.Forms.NumericUpDown Min1;
        private DevComponents.DotNetBar.LabelX timeVorod2;
        private DevComponents.DotNetBar.LabelX TimeVorod1;
        internal DevComponents.DotNetBar.LabelX labelX7;
        private System.Windows.Forms.NumericUpDown TakhirV;
        private DevComponents.DotNetBar.LabelX labelX12;
        private System.Windows.Forms.NumericUpDown TajilV;
        private DevComponents.DotNetBar.LabelX labelX8;
        private DevComponents.DotNetBar.Controls.TextBoxX TxtDesc;
        internal DevComponents.DotNetBar.LabelX labelX5;
        internal DevComponents.DotNetBar.LabelX labelX10;
        internal DevComponents.DotNetBar.LabelX labelX9;
        internal DevComponents.DotNetBar.LabelX labelX1;
        internal DevComponents.DotNetBar.LabelX labelX3;
        internal DevComponents.DotNetBar.LabelX labelX4;
        private System.Windows.Forms.NumericUpDown MlBLMaxTimeCanExit;
        internal DevComponents.DotNetBar.LabelX labelX11;
        private System.Windows.Forms.NumericUpDown HlBLMaxTimeCanExit;
        private DevComponents.DotNetBar.LabelX lBLMaxTimeCanExit;
        private System.Windows.Forms.ToolTip toolTip1;
        private DevComponents.DotNetBar.Controls.GroupPanel grpPanelPeakOvertime;
        private System.Windows.Forms.NumericUpDown MinutePeakOvertime;
        private System.Windows.Forms.NumericUpDown HourPeakOvertime;
        internal DevComponents.DotNetBar.LabelX labelX18;
        internal DevComponents.DotNetBar.ButtonX BtnHelp;
        private DevComponents.DotNetBar.Controls.CheckBoxX ChBxShiftSeparation;
        private System.Windows.Forms.GroupBox grpBoxNextDay;
        private System.Windows.Forms.Panel panelPerform;
        internal DevComponents.DotNetBar.ButtonX btnHurryDelayPerform;
        private DevComponents.DotNetBar.Controls.CheckBoxX chbxHurryDelayPerform;
        private System.Windows.Forms.NumericUpDown txtLunchTime;
        private DevComponents.DotNetBar.LabelX labelX19;
        private System.Windows.Forms.NumericUpDown txtHurStartLunch;
        private System.Windows.Forms.NumericUpDown txtMinStartLunch;
        internal DevComponents.DotNetBar.LabelX labelX14;
        private DevComponents.DotNetBar.LabelX labelX6;
        internal DevComponents.DotNetBar.ButtonX btnHelpLunchTime;
        private DevComponents.DotNetBar.Controls.CheckBoxX ChkVacationInLunch;
        private DevComponents.DotNetBar.LabelX labelX17;
        private System.Windows.Forms.Panel panel1;
        internal DevComponents.DotNetBar.ButtonX BtnJarimeInfo;
        private System.Windows.Forms.NumericUpDown JarimeV;
        private DevComponents.DotNetBar.Controls.CheckBoxX ChkJarime;
        private DevComponents.DotNetBar.Controls.CheckBoxX ChkCalcEnteghalInSrcDate;
        private DevComponents.DotNetBar.Controls.ComboBoxEx CmbTypeTaradodInShift;
        private DevComponents.Editors.ComboItem Normal;
        private DevComponents.Editors.ComboItem ShiftWork1;
        private DevComponents.Editors.ComboItem ShiftWork2;
        private DevComponents.Editors.ComboItem ShiftWork3;
        private DevComponents.Editors.ComboItem NightWork;
        private DevComponents.DotNetBar.Controls.CheckBoxX ChkAdamKasreKar;
        private DevComponents.DotNetBar.LabelX LblTashvighType;
        internal DevComponents.DotNetBar.ButtonX BtnSelectMazaya;
        private DevComponents.DotNetBar.LabelX labelX31;
        private DevComponents.DotNetBar.Controls.CheckBoxX ChkTashvighShift;
    }
}
