namespace TimeAttendanceUI.Forms.Reports
{
    partial class FrmRptManage
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.Lbl_name = new DevComponents.DotNetBar.LabelX();
            this.fLayoutFish = new System.Windows.Forms.FlowLayoutPanel();
            this.ucLable_FishNo = new TimeAttendanceUI.UC.UcLable();
            this.ucLable_DateSh = new TimeAttendanceUI.UC.UcLable();
            this.ucLable_IdSanad = new TimeAttendanceUI.UC.UcLable();
            this.ucLable_FishMonthYear = new TimeAttendanceUI.UC.UcLable();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.Lbl_CountFish = new DevComponents.DotNetBar.LabelX();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.CodeTafsilDG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.personIDDG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FullNameDg = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CountAllDG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CountshiftDG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CountKarkerdDG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DayGetSalaryDG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.countGheybatDG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.countMorakhasiWithSalaryDG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.countMorakhasiNotSalaryDG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SumVacationClockly = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.countNaghesDG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SumWorkMissionTimeDG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SumWorkMissionDG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SumShiftTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SumMoazzafi = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sumKarkerdTimeDG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sumEzafekarTimeDG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SumEzafekarBeginTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SumEzafekarMidTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SumEzafekarEndTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sumKasrkarTimeDG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SumKasrkarBegin = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SumKasrkarMid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SumKasrkarEnd = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.JarimeRoz = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CountDelayBeginShift = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SumWorkHalioDayWorkTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SumWorkTatilWorkTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SumWorkNightWorkTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SumNobatKari1Time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SumNobatKari2Time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SumNobatKari3Time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.taradodFullBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.BtnPrint = new DevComponents.DotNetBar.ButtonX();
            this.panelEx1.SuspendLayout();
            this.fLayoutFish.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.taradodFullBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.Lbl_name);
            this.panelEx1.Controls.Add(this.fLayoutFish);
            this.panelEx1.Controls.Add(this.labelX1);
            this.panelEx1.Controls.Add(this.Lbl_CountFish);
            this.panelEx1.Controls.Add(this.labelX3);
            this.panelEx1.Controls.Add(this.progressBar1);
            this.panelEx1.Controls.Add(this.DGrid);
            this.panelEx1.Controls.Add(this.BtnPrint);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(1456, 760);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 0;
            // 
            // Lbl_name
            // 
            this.Lbl_name.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Lbl_name.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.Lbl_name.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Lbl_name.ForeColor = System.Drawing.Color.DarkRed;
            this.Lbl_name.Location = new System.Drawing.Point(1053, 700);
            this.Lbl_name.Name = "Lbl_name";
            this.Lbl_name.Size = new System.Drawing.Size(216, 23);
            this.Lbl_name.TabIndex = 50;
            this.Lbl_name.Text = "---";
            // 
            // fLayoutFish
            // 
            this.fLayoutFish.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.fLayoutFish.AutoScroll = true;
            this.fLayoutFish.Controls.Add(this.ucLable_FishNo);
            this.fLayoutFish.Controls.Add(this.ucLable_DateSh);
            this.fLayoutFish.Controls.Add(this.ucLable_IdSanad);
            this.fLayoutFish.Controls.Add(this.ucLable_FishMonthYear);
            this.fLayoutFish.Location = new System.Drawing.Point(124, 726);
            this.fLayoutFish.Name = "fLayoutFish";
            this.fLayoutFish.Size = new System.Drawing.Size(1324, 31);
            this.fLayoutFish.TabIndex = 49;
            // 
            // ucLable_FishNo
            // 
            this.ucLable_FishNo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ucLable_FishNo.Caption = "[شماره فیش]:";
            this.ucLable_FishNo.Location = new System.Drawing.Point(3, 3);
            this.ucLable_FishNo.Name = "ucLable_FishNo";
            this.ucLable_FishNo.Size = new System.Drawing.Size(171, 23);
            this.ucLable_FishNo.TabIndex = 2;
            this.ucLable_FishNo.Value = "---";
            // 
            // ucLable_DateSh
            // 
            this.ucLable_DateSh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ucLable_DateSh.Caption = "[تاریخ صدور]:";
            this.ucLable_DateSh.Location = new System.Drawing.Point(180, 3);
            this.ucLable_DateSh.Name = "ucLable_DateSh";
            this.ucLable_DateSh.Size = new System.Drawing.Size(181, 23);
            this.ucLable_DateSh.TabIndex = 0;
            this.ucLable_DateSh.Value = "---";
            // 
            // ucLable_IdSanad
            // 
            this.ucLable_IdSanad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ucLable_IdSanad.Caption = "[شماره سند]:";
            this.ucLable_IdSanad.Location = new System.Drawing.Point(367, 3);
            this.ucLable_IdSanad.Name = "ucLable_IdSanad";
            this.ucLable_IdSanad.Size = new System.Drawing.Size(200, 23);
            this.ucLable_IdSanad.TabIndex = 1;
            this.ucLable_IdSanad.Value = "---";
            // 
            // ucLable_FishMonthYear
            // 
            this.ucLable_FishMonthYear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ucLable_FishMonthYear.Caption = "[فیش مربوط به] :";
            this.ucLable_FishMonthYear.Location = new System.Drawing.Point(573, 3);
            this.ucLable_FishMonthYear.Name = "ucLable_FishMonthYear";
            this.ucLable_FishMonthYear.Size = new System.Drawing.Size(276, 23);
            this.ucLable_FishMonthYear.TabIndex = 4;
            this.ucLable_FishMonthYear.Value = "---";
            // 
            // labelX1
            // 
            this.labelX1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.labelX1.Location = new System.Drawing.Point(1263, 700);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(183, 23);
            this.labelX1.TabIndex = 48;
            this.labelX1.Text = "[آخرین فیش صادر شده آقا/خانم]: ";
            this.labelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // Lbl_CountFish
            // 
            this.Lbl_CountFish.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Lbl_CountFish.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.Lbl_CountFish.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Lbl_CountFish.ForeColor = System.Drawing.Color.DarkRed;
            this.Lbl_CountFish.Location = new System.Drawing.Point(124, 700);
            this.Lbl_CountFish.Name = "Lbl_CountFish";
            this.Lbl_CountFish.Size = new System.Drawing.Size(36, 23);
            this.Lbl_CountFish.TabIndex = 46;
            this.Lbl_CountFish.Text = "0";
            this.Lbl_CountFish.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // labelX3
            // 
            this.labelX3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX3.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.labelX3.Location = new System.Drawing.Point(167, 700);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(358, 23);
            this.labelX3.TabIndex = 45;
            this.labelX3.Text = "[تعداد کل فیشهای صادر شده برای این شخص در بازه مشخص شده]:";
            this.labelX3.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.progressBar1.Location = new System.Drawing.Point(10, 1);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(1435, 10);
            this.progressBar1.Step = 1;
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar1.TabIndex = 19;
            this.progressBar1.Visible = false;
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.DGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.DGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.DGrid.AutoGenerateColumns = false;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.CodeTafsilDG,
            this.personIDDG,
            this.FullNameDg,
            this.CountAllDG,
            this.CountshiftDG,
            this.CountKarkerdDG,
            this.DayGetSalaryDG,
            this.countGheybatDG,
            this.countMorakhasiWithSalaryDG,
            this.countMorakhasiNotSalaryDG,
            this.SumVacationClockly,
            this.countNaghesDG,
            this.SumWorkMissionTimeDG,
            this.SumWorkMissionDG,
            this.SumShiftTime,
            this.SumMoazzafi,
            this.sumKarkerdTimeDG,
            this.sumEzafekarTimeDG,
            this.SumEzafekarBeginTime,
            this.SumEzafekarMidTime,
            this.SumEzafekarEndTime,
            this.sumKasrkarTimeDG,
            this.SumKasrkarBegin,
            this.SumKasrkarMid,
            this.SumKasrkarEnd,
            this.JarimeRoz,
            this.CountDelayBeginShift,
            this.SumWorkHalioDayWorkTime,
            this.SumWorkTatilWorkTime,
            this.SumWorkNightWorkTime,
            this.SumNobatKari1Time,
            this.SumNobatKari2Time,
            this.SumNobatKari3Time});
            this.DGrid.DataSource = this.taradodFullBindingSource;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGrid.DefaultCellStyle = dataGridViewCellStyle3;
            this.DGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.DGrid.Location = new System.Drawing.Point(10, 12);
            this.DGrid.MultiSelect = false;
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new System.Drawing.Size(1435, 682);
            this.DGrid.TabIndex = 17;
            // 
            // CodeTafsilDG
            // 
            this.CodeTafsilDG.DataPropertyName = "CodeTafsil";
            this.CodeTafsilDG.HeaderText = "[کد تفصیل]";
            this.CodeTafsilDG.Name = "CodeTafsilDG";
            this.CodeTafsilDG.ReadOnly = true;
            this.CodeTafsilDG.Visible = false;
            // 
            // personIDDG
            // 
            this.personIDDG.DataPropertyName = "PersonId";
            this.personIDDG.HeaderText = "personIDDG";
            this.personIDDG.Name = "personIDDG";
            this.personIDDG.ReadOnly = true;
            this.personIDDG.Visible = false;
            // 
            // FullNameDg
            // 
            this.FullNameDg.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.FullNameDg.DataPropertyName = "FullName";
            this.FullNameDg.HeaderText = "[نام و نام خانوادگی]";
            this.FullNameDg.MinimumWidth = 100;
            this.FullNameDg.Name = "FullNameDg";
            this.FullNameDg.ReadOnly = true;
            this.FullNameDg.Width = 125;
            // 
            // CountAllDG
            // 
            this.CountAllDG.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.CountAllDG.DataPropertyName = "CountAll";
            this.CountAllDG.HeaderText = "[روزها]";
            this.CountAllDG.MinimumWidth = 45;
            this.CountAllDG.Name = "CountAllDG";
            this.CountAllDG.ReadOnly = true;
            // 
            // CountshiftDG
            // 
            this.CountshiftDG.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.CountshiftDG.DataPropertyName = "Countshift";
            this.CountshiftDG.HeaderText = "[شیفت دار]";
            this.CountshiftDG.MinimumWidth = 45;
            this.CountshiftDG.Name = "CountshiftDG";
            this.CountshiftDG.ReadOnly = true;
            this.CountshiftDG.ToolTipText = "[روزهای شیفت دار]";
            // 
            // CountKarkerdDG
            // 
            this.CountKarkerdDG.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.CountKarkerdDG.DataPropertyName = "CountKarkerd";
            this.CountKarkerdDG.HeaderText = "[حضور]";
            this.CountKarkerdDG.MinimumWidth = 45;
            this.CountKarkerdDG.Name = "CountKarkerdDG";
            this.CountKarkerdDG.ReadOnly = true;
            this.CountKarkerdDG.ToolTipText = "[روزهای حضور]";
            // 
            // DayGetSalaryDG
            // 
            this.DayGetSalaryDG.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.DayGetSalaryDG.DataPropertyName = "CountWorkdayHoghogh";
            this.DayGetSalaryDG.HeaderText = "[روزهای حقوق]";
            this.DayGetSalaryDG.MinimumWidth = 45;
            this.DayGetSalaryDG.Name = "DayGetSalaryDG";
            this.DayGetSalaryDG.ReadOnly = true;
            this.DayGetSalaryDG.ToolTipText = "[روزهای دریافت حقوق]";
            // 
            // countGheybatDG
            // 
            this.countGheybatDG.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.countGheybatDG.DataPropertyName = "CountGheybat";
            this.countGheybatDG.HeaderText = "[غیبت]";
            this.countGheybatDG.MinimumWidth = 45;
            this.countGheybatDG.Name = "countGheybatDG";
            this.countGheybatDG.ReadOnly = true;
            // 
            // countMorakhasiWithSalaryDG
            // 
            this.countMorakhasiWithSalaryDG.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.countMorakhasiWithSalaryDG.DataPropertyName = "CountMorakhasiWithSalary";
            this.countMorakhasiWithSalaryDG.HeaderText = "[م با حقوق]";
            this.countMorakhasiWithSalaryDG.MinimumWidth = 45;
            this.countMorakhasiWithSalaryDG.Name = "countMorakhasiWithSalaryDG";
            this.countMorakhasiWithSalaryDG.ReadOnly = true;
            this.countMorakhasiWithSalaryDG.ToolTipText = "[مرخصی هایی که مشمول حقوق میشوند] ";
            // 
            // countMorakhasiNotSalaryDG
            // 
            this.countMorakhasiNotSalaryDG.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.countMorakhasiNotSalaryDG.DataPropertyName = "CountMorakhasiNotSalary";
            this.countMorakhasiNotSalaryDG.HeaderText = "[م بی حقوق]";
            this.countMorakhasiNotSalaryDG.MinimumWidth = 45;
            this.countMorakhasiNotSalaryDG.Name = "countMorakhasiNotSalaryDG";
            this.countMorakhasiNotSalaryDG.ReadOnly = true;
            this.countMorakhasiNotSalaryDG.ToolTipText = "[مرخصی هایی که مشمول حقوق نمیشوند]";
            // 
            // SumVacationClockly
            // 
            this.SumVacationClockly.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.SumVacationClockly.DataPropertyName = "SumWorkVacationTime";
            this.SumVacationClockly.HeaderText = "[مرخصی ساعتی]";
            this.SumVacationClockly.MinimumWidth = 35;
            this.SumVacationClockly.Name = "SumVacationClockly";
            this.SumVacationClockly.ReadOnly = true;
            // 
            // countNaghesDG
            // 
            this.countNaghesDG.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.countNaghesDG.DataPropertyName = "CountNaghes";
            this.countNaghesDG.HeaderText = "[تردد ناقص]";
            this.countNaghesDG.MinimumWidth = 45;
            this.countNaghesDG.Name = "countNaghesDG";
            this.countNaghesDG.ReadOnly = true;
            // 
            // SumWorkMissionTimeDG
            // 
            this.SumWorkMissionTimeDG.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.SumWorkMissionTimeDG.DataPropertyName = "SumWorkMissionTime";
            this.SumWorkMissionTimeDG.HeaderText = "[ماموریت (دقیقه)]";
            this.SumWorkMissionTimeDG.MinimumWidth = 45;
            this.SumWorkMissionTimeDG.Name = "SumWorkMissionTimeDG";
            this.SumWorkMissionTimeDG.ReadOnly = true;
            // 
            // SumWorkMissionDG
            // 
            this.SumWorkMissionDG.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.SumWorkMissionDG.DataPropertyName = "MissionDaily";
            this.SumWorkMissionDG.HeaderText = "[ماموریت روزانه]";
            this.SumWorkMissionDG.MinimumWidth = 45;
            this.SumWorkMissionDG.Name = "SumWorkMissionDG";
            this.SumWorkMissionDG.ReadOnly = true;
            this.SumWorkMissionDG.ToolTipText = "[ماموریت روزانه]";
            // 
            // SumShiftTime
            // 
            this.SumShiftTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.SumShiftTime.DataPropertyName = "SumShiftTime";
            this.SumShiftTime.HeaderText = "[موظفی ماهانه]";
            this.SumShiftTime.MinimumWidth = 60;
            this.SumShiftTime.Name = "SumShiftTime";
            this.SumShiftTime.ReadOnly = true;
            this.SumShiftTime.Width = 60;
            // 
            // SumMoazzafi
            // 
            this.SumMoazzafi.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.SumMoazzafi.DataPropertyName = "SumMoazzafiTime";
            this.SumMoazzafi.HeaderText = "[کارکرد موظفی]";
            this.SumMoazzafi.MinimumWidth = 60;
            this.SumMoazzafi.Name = "SumMoazzafi";
            this.SumMoazzafi.ReadOnly = true;
            this.SumMoazzafi.Width = 60;
            // 
            // sumKarkerdTimeDG
            // 
            this.sumKarkerdTimeDG.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.sumKarkerdTimeDG.DataPropertyName = "SumKarkerdTime";
            this.sumKarkerdTimeDG.HeaderText = "[کارکرد کل]";
            this.sumKarkerdTimeDG.MinimumWidth = 60;
            this.sumKarkerdTimeDG.Name = "sumKarkerdTimeDG";
            this.sumKarkerdTimeDG.ReadOnly = true;
            this.sumKarkerdTimeDG.Width = 60;
            // 
            // sumEzafekarTimeDG
            // 
            this.sumEzafekarTimeDG.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.sumEzafekarTimeDG.DataPropertyName = "SumEzafekarTime";
            this.sumEzafekarTimeDG.HeaderText = "[اضافه کار]";
            this.sumEzafekarTimeDG.MinimumWidth = 45;
            this.sumEzafekarTimeDG.Name = "sumEzafekarTimeDG";
            this.sumEzafekarTimeDG.ReadOnly = true;
            this.sumEzafekarTimeDG.Width = 45;
            // 
            // SumEzafekarBeginTime
            // 
            this.SumEzafekarBeginTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.SumEzafekarBeginTime.DataPropertyName = "SumEzafekarBeginTime";
            this.SumEzafekarBeginTime.HeaderText = "[اضافه کار اول]";
            this.SumEzafekarBeginTime.MinimumWidth = 45;
            this.SumEzafekarBeginTime.Name = "SumEzafekarBeginTime";
            this.SumEzafekarBeginTime.ReadOnly = true;
            this.SumEzafekarBeginTime.Width = 45;
            // 
            // SumEzafekarMidTime
            // 
            this.SumEzafekarMidTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.SumEzafekarMidTime.DataPropertyName = "SumEzafekarMidTime";
            this.SumEzafekarMidTime.HeaderText = "[اضافه کار وسط]";
            this.SumEzafekarMidTime.MinimumWidth = 45;
            this.SumEzafekarMidTime.Name = "SumEzafekarMidTime";
            this.SumEzafekarMidTime.ReadOnly = true;
            this.SumEzafekarMidTime.Width = 45;
            // 
            // SumEzafekarEndTime
            // 
            this.SumEzafekarEndTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.SumEzafekarEndTime.DataPropertyName = "SumEzafekarEndTime";
            this.SumEzafekarEndTime.HeaderText = "[اضافه کار آخر]";
            this.SumEzafekarEndTime.MinimumWidth = 45;
            this.SumEzafekarEndTime.Name = "SumEzafekarEndTime";
            this.SumEzafekarEndTime.ReadOnly = true;
            this.SumEzafekarEndTime.Width = 45;
            // 
            // sumKasrkarTimeDG
            // 
            this.sumKasrkarTimeDG.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.sumKasrkarTimeDG.DataPropertyName = "SumKasrkarTime";
            this.sumKasrkarTimeDG.HeaderText = "[کسرکار]";
            this.sumKasrkarTimeDG.MinimumWidth = 45;
            this.sumKasrkarTimeDG.Name = "sumKasrkarTimeDG";
            this.sumKasrkarTimeDG.ReadOnly = true;
            this.sumKasrkarTimeDG.Width = 45;
            // 
            // SumKasrkarBegin
            // 
            this.SumKasrkarBegin.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.SumKasrkarBegin.DataPropertyName = "SumKasrkarBeginTime";
            this.SumKasrkarBegin.HeaderText = "[کسر کار اول]";
            this.SumKasrkarBegin.MinimumWidth = 45;
            this.SumKasrkarBegin.Name = "SumKasrkarBegin";
            this.SumKasrkarBegin.ReadOnly = true;
            this.SumKasrkarBegin.Width = 45;
            // 
            // SumKasrkarMid
            // 
            this.SumKasrkarMid.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.SumKasrkarMid.DataPropertyName = "SumKasrkarMidTime";
            this.SumKasrkarMid.HeaderText = "[کسر کار وسط]";
            this.SumKasrkarMid.MinimumWidth = 45;
            this.SumKasrkarMid.Name = "SumKasrkarMid";
            this.SumKasrkarMid.ReadOnly = true;
            this.SumKasrkarMid.Width = 45;
            // 
            // SumKasrkarEnd
            // 
            this.SumKasrkarEnd.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.SumKasrkarEnd.DataPropertyName = "SumKasrkarEndTime";
            this.SumKasrkarEnd.HeaderText = "[کسر کار آخر]";
            this.SumKasrkarEnd.MinimumWidth = 45;
            this.SumKasrkarEnd.Name = "SumKasrkarEnd";
            this.SumKasrkarEnd.ReadOnly = true;
            this.SumKasrkarEnd.Width = 45;
            // 
            // JarimeRoz
            // 
            this.JarimeRoz.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.JarimeRoz.DataPropertyName = "JarimeRoz";
            this.JarimeRoz.HeaderText = "[جریمه (روز)]";
            this.JarimeRoz.MinimumWidth = 35;
            this.JarimeRoz.Name = "JarimeRoz";
            this.JarimeRoz.ReadOnly = true;
            // 
            // CountDelayBeginShift
            // 
            this.CountDelayBeginShift.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.CountDelayBeginShift.DataPropertyName = "CountDelayBeginShift";
            this.CountDelayBeginShift.HeaderText = "[تاخیر (روز)]";
            this.CountDelayBeginShift.MinimumWidth = 35;
            this.CountDelayBeginShift.Name = "CountDelayBeginShift";
            this.CountDelayBeginShift.ReadOnly = true;
            // 
            // SumWorkHalioDayWorkTime
            // 
            this.SumWorkHalioDayWorkTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.SumWorkHalioDayWorkTime.DataPropertyName = "SumWorkHalioDayWorkTime";
            this.SumWorkHalioDayWorkTime.HeaderText = "جمعه کاری";
            this.SumWorkHalioDayWorkTime.MinimumWidth = 45;
            this.SumWorkHalioDayWorkTime.Name = "SumWorkHalioDayWorkTime";
            this.SumWorkHalioDayWorkTime.ReadOnly = true;
            this.SumWorkHalioDayWorkTime.Width = 45;
            // 
            // SumWorkTatilWorkTime
            // 
            this.SumWorkTatilWorkTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.SumWorkTatilWorkTime.DataPropertyName = "SumWorkTatilWorkTime";
            this.SumWorkTatilWorkTime.HeaderText = "تعطیل کاری";
            this.SumWorkTatilWorkTime.MinimumWidth = 45;
            this.SumWorkTatilWorkTime.Name = "SumWorkTatilWorkTime";
            this.SumWorkTatilWorkTime.ReadOnly = true;
            this.SumWorkTatilWorkTime.Width = 45;
            // 
            // SumWorkNightWorkTime
            // 
            this.SumWorkNightWorkTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.SumWorkNightWorkTime.DataPropertyName = "SumWorkNightWorkTime";
            this.SumWorkNightWorkTime.HeaderText = "شبکاری";
            this.SumWorkNightWorkTime.MinimumWidth = 45;
            this.SumWorkNightWorkTime.Name = "SumWorkNightWorkTime";
            this.SumWorkNightWorkTime.ReadOnly = true;
            this.SumWorkNightWorkTime.Width = 45;
            // 
            // SumNobatKari1Time
            // 
            this.SumNobatKari1Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.SumNobatKari1Time.DataPropertyName = "SumNobatKari1Time";
            this.SumNobatKari1Time.HeaderText = "نوبت کاری1";
            this.SumNobatKari1Time.MinimumWidth = 45;
            this.SumNobatKari1Time.Name = "SumNobatKari1Time";
            this.SumNobatKari1Time.ReadOnly = true;
            this.SumNobatKari1Time.Width = 45;
            // 
            // SumNobatKari2Time
            // 
            this.SumNobatKari2Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.SumNobatKari2Time.DataPropertyName = "SumNobatKari2Time";
            this.SumNobatKari2Time.HeaderText = "نوبت کاری 2";
            this.SumNobatKari2Time.MinimumWidth = 45;
            this.SumNobatKari2Time.Name = "SumNobatKari2Time";
            this.SumNobatKari2Time.ReadOnly = true;
            this.SumNobatKari2Time.Width = 45;
            // 
            // SumNobatKari3Time
            // 
            this.SumNobatKari3Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.SumNobatKari3Time.DataPropertyName = "SumNobatKari3Time";
            this.SumNobatKari3Time.HeaderText = "نوبت کاری3";
            this.SumNobatKari3Time.MinimumWidth = 45;
            this.SumNobatKari3Time.Name = "SumNobatKari3Time";
            this.SumNobatKari3Time.ReadOnly = true;
            this.SumNobatKari3Time.Width = 45;
            // 
            // taradodFullBindingSource
            // 
            this.taradodFullBindingSource.DataSource = typeof(TimeAttendanceDAL.Dal.Taradod.TaradodFull);
            this.taradodFullBindingSource.CurrentChanged += new System.EventHandler(this.taradodFullBindingSource_CurrentChanged);
            // 
            // BtnPrint
            // 
            this.BtnPrint.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnPrint.ColorTable = DevComponents.DotNetBar.eButtonColor.MagentaWithBackground;
            this.BtnPrint.Image = global::TimeAttendanceUI.Properties.Resources.printer_green;
            this.BtnPrint.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnPrint.Location = new System.Drawing.Point(7, 700);
            this.BtnPrint.Name = "BtnPrint";
            this.BtnPrint.Size = new System.Drawing.Size(112, 57);
            this.BtnPrint.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnPrint.TabIndex = 18;
            this.BtnPrint.Text = "[چاپ] (Ctrl+P)";
            this.BtnPrint.Click += new System.EventHandler(this.BtnPrint_Click);
            // 
            // FrmRptManage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1456, 760);
            this.Controls.Add(this.panelEx1);
            this.MinimumSize = new System.Drawing.Size(880, 397);
            this.Name = "FrmRptManage";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[گزارش تجمیع تردد]";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.RPTManage_KeyDown);
            this.panelEx1.ResumeLayout(false);
            this.fLayoutFish.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.taradodFullBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        private DevComponents.DotNetBar.PanelEx panelEx1;
        internal DevComponents.DotNetBar.Controls.DataGridViewX DGrid;
        private DevComponents.DotNetBar.ButtonX BtnPrint;
        private System.Windows.Forms.BindingSource taradodFullBindingSource;
        private System.Windows.Forms.ProgressBar progressBar1;
        private DevComponents.DotNetBar.LabelX Lbl_CountFish;
        private DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.DotNetBar.LabelX labelX1;
        private System.Windows.Forms.FlowLayoutPanel fLayoutFish;
        private TimeAttendanceUI.UC.UcLable ucLable_DateSh;
        private TimeAttendanceUI.UC.UcLable ucLable_IdSanad;
        private TimeAttendanceUI.UC.UcLable ucLable_FishNo;
        private TimeAttendanceUI.UC.UcLable ucLable_FishMonthYear;
        private DevComponents.DotNetBar.LabelX Lbl_name;
        private System.Windows.Forms.DataGridViewTextBoxColumn CodeTafsilDG;
        private System.Windows.Forms.DataGridViewTextBoxColumn personIDDG;
        private System.Windows.Forms.DataGridViewTextBoxColumn FullNameDg;
        private System.Windows.Forms.DataGridViewTextBoxColumn CountAllDG;
        private System.Windows.Forms.DataGridViewTextBoxColumn CountshiftDG;
        private System.Windows.Forms.DataGridViewTextBoxColumn CountKarkerdDG;
        private System.Windows.Forms.DataGridViewTextBoxColumn DayGetSalaryDG;
        private System.Windows.Forms.DataGridViewTextBoxColumn countGheybatDG;
        private System.Windows.Forms.DataGridViewTextBoxColumn countMorakhasiWithSalaryDG;
        private System.Windows.Forms.DataGridViewTextBoxColumn countMorakhasiNotSalaryDG;
        private System.Windows.Forms.DataGridViewTextBoxColumn SumVacationClockly;
        private System.Windows.Forms.DataGridViewTextBoxColumn countNaghesDG;
        private System.Windows.Forms.DataGridViewTextBoxColumn SumWorkMissionTimeDG;
        private System.Windows.Forms.DataGridViewTextBoxColumn SumWorkMissionDG;
        private System.Windows.Forms.DataGridViewTextBoxColumn SumShiftTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn SumMoazzafi;
        private System.Windows.Forms.DataGridViewTextBoxColumn sumKarkerdTimeDG;
        private System.Windows.Forms.DataGridViewTextBoxColumn sumEzafekarTimeDG;
        private System.Windows.Forms.DataGridViewTextBoxColumn SumEzafekarBeginTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn SumEzafekarMidTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn SumEzafekarEndTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn sumKasrkarTimeDG;
        private System.Windows.Forms.DataGridViewTextBoxColumn SumKasrkarBegin;
        private System.Windows.Forms.DataGridViewTextBoxColumn SumKasrkarMid;
        private System.Windows.Forms.DataGridViewTextBoxColumn SumKasrkarEnd;
        private System.Windows.Forms.DataGridViewTextBoxColumn JarimeRoz;
        private System.Windows.Forms.DataGridViewTextBoxColumn CountDelayBeginShift;
        private System.Windows.Forms.DataGridViewTextBoxColumn SumWorkHalioDayWorkTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn SumWorkTatilWorkTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn SumWorkNightWorkTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn SumNobatKari1Time;
        private System.Windows.Forms.DataGridViewTextBoxColumn SumNobatKari2Time;
        private System.Windows.Forms.DataGridViewTextBoxColumn SumNobatKari3Time;
    }
}
