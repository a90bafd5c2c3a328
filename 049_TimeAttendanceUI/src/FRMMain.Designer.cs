namespace TimeAttendanceUI
{
    using FormCustom.Froms.LkManage;
    
    public partial class FrmMain : LkUiFactory
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            this.ribbonControl1 = new DevComponents.DotNetBar.RibbonControl();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmsBazsaziToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsBackupToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsRestoreToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.cmsShowLastTaradod = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsShowReportDevice = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsViewCalendar = new System.Windows.Forms.ToolStripMenuItem();
            this.ribbonPanel1 = new DevComponents.DotNetBar.RibbonPanel();
            this.ribbonBar1 = new DevComponents.DotNetBar.RibbonBar();
            this.BtnUserAccessGroup = new DevComponents.DotNetBar.ButtonItem();
            this.BTNUsers = new DevComponents.DotNetBar.ButtonItem();
            this.BtnDevice = new DevComponents.DotNetBar.ButtonItem();
            this.BtnCompany = new DevComponents.DotNetBar.ButtonItem();
            this.BtnHoliday = new DevComponents.DotNetBar.ButtonItem();
            this.BtnShift = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItem1 = new DevComponents.DotNetBar.ButtonItem();
            this.BtnProgrammableShift = new DevComponents.DotNetBar.ButtonItem();
            this.BtnDefMorakhsi = new DevComponents.DotNetBar.ButtonItem();
            this.BtnPersonel = new DevComponents.DotNetBar.ButtonItem();
            this.BtnListM = new DevComponents.DotNetBar.ButtonItem();
            this.BtnGharardad = new DevComponents.DotNetBar.ButtonItem();
            this.btnTaxTable = new DevComponents.DotNetBar.ButtonItem();
            this.BtnBaseYearsSalary = new DevComponents.DotNetBar.ButtonItem();
            this.btnDepartment = new DevComponents.DotNetBar.ButtonItem();
            this.ribbonPanel3 = new DevComponents.DotNetBar.RibbonPanel();
            this.ribbonBar3 = new DevComponents.DotNetBar.RibbonBar();
            this.BtnRptTaradodFull = new DevComponents.DotNetBar.ButtonItem();
            this.BtnRptPersonsOneDay = new DevComponents.DotNetBar.ButtonItem();
            this.BtnRptPersonsOneMounth = new DevComponents.DotNetBar.ButtonItem();
            this.BtnMorakhasi = new DevComponents.DotNetBar.ButtonItem();
            this.BtnMorakhasiSaati = new DevComponents.DotNetBar.ButtonItem();
            this.BtnTypeTaradod = new DevComponents.DotNetBar.ButtonItem();
            this.BtnRptMorakhasi = new DevComponents.DotNetBar.ButtonItem();
            this.BtnRequestVacation = new DevComponents.DotNetBar.ButtonItem();
            this.ribbonPanel2 = new DevComponents.DotNetBar.RibbonPanel();
            this.ribbonBar2 = new DevComponents.DotNetBar.RibbonBar();
            this.BtnDasteMaliyat = new DevComponents.DotNetBar.ButtonItem();
            this.BtnSFishM = new DevComponents.DotNetBar.ButtonItem();
            this.BtnSFishD = new DevComponents.DotNetBar.ButtonItem();
            this.BtnFishes = new DevComponents.DotNetBar.ButtonItem();
            this.BtnSHesab = new DevComponents.DotNetBar.ButtonItem();
            this.BtnAgreedDeduction = new DevComponents.DotNetBar.ButtonItem();
            this.BtnListBimeh = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItem4 = new DevComponents.DotNetBar.ButtonItem();
            this.ribbonPanel4 = new DevComponents.DotNetBar.RibbonPanel();
            this.ribbonBar4 = new DevComponents.DotNetBar.RibbonBar();
            this.BtnReadDataManage = new DevComponents.DotNetBar.ButtonItem();
            this.BtnReadData = new DevComponents.DotNetBar.ButtonItem();
            this.BtnPass = new DevComponents.DotNetBar.ButtonItem();
            this.BtnSetting = new DevComponents.DotNetBar.ButtonItem();
            this.BtnBazsazi = new DevComponents.DotNetBar.ButtonItem();
            this.BtnBackup = new DevComponents.DotNetBar.ButtonItem();
            this.BtnRestore = new DevComponents.DotNetBar.ButtonItem();
            this.BtnCalc = new DevComponents.DotNetBar.ButtonItem();
            this.BTNManagment = new DevComponents.DotNetBar.ButtonItem();
            this.BtnLogUser = new DevComponents.DotNetBar.ButtonItem();
            this.ribbonPanel7 = new DevComponents.DotNetBar.RibbonPanel();
            this.ribbonBar7 = new DevComponents.DotNetBar.RibbonBar();
            this.BtnClub = new DevComponents.DotNetBar.ButtonItem();
            this.BtnAttendanceSport = new DevComponents.DotNetBar.ButtonItem();
            this.BtnDefinePackage = new DevComponents.DotNetBar.ButtonItem();
            this.BtnReloadEnrollData = new DevComponents.DotNetBar.ButtonItem();
            this.ribbonPanel8 = new DevComponents.DotNetBar.RibbonPanel();
            this.ribbonBar8 = new DevComponents.DotNetBar.RibbonBar();
            this.BtnSmsCalendar = new DevComponents.DotNetBar.ButtonItem();
            this.BtnSendedSms = new DevComponents.DotNetBar.ButtonItem();
            this.BtnNotSend = new DevComponents.DotNetBar.ButtonItem();
            this.ribbonPanel5 = new DevComponents.DotNetBar.RibbonPanel();
            this.ribbonBar5 = new DevComponents.DotNetBar.RibbonBar();
            this.Btnsoftware = new DevComponents.DotNetBar.ButtonItem();
            this.btnactivation = new DevComponents.DotNetBar.ButtonItem();
            this.BtnAboutUs = new DevComponents.DotNetBar.ButtonItem();
            this.BtnCallUs = new DevComponents.DotNetBar.ButtonItem();
            this.BtnTutorialVideo = new DevComponents.DotNetBar.ButtonItem();
            this.BtnSuggestion = new DevComponents.DotNetBar.ButtonItem();
            this.ribbonPanel6 = new DevComponents.DotNetBar.RibbonPanel();
            this.ribbonBar6 = new DevComponents.DotNetBar.RibbonBar();
            this.BtnRPTsaz = new DevComponents.DotNetBar.ButtonItem();
            this.BtnRptAllTaradod = new DevComponents.DotNetBar.ButtonItem();
            this.btnRptNotify = new DevComponents.DotNetBar.ButtonItem();
            this.btnVacations = new DevComponents.DotNetBar.ButtonItem();
            this.BtnTajmiVacations = new DevComponents.DotNetBar.ButtonItem();
            this.BtnEndedGharardad = new DevComponents.DotNetBar.ButtonItem();
            this.ribbonTabItem1 = new DevComponents.DotNetBar.RibbonTabItem();
            this.ribbonTabItem2 = new DevComponents.DotNetBar.RibbonTabItem();
            this.ribbonTabItem3 = new DevComponents.DotNetBar.RibbonTabItem();
            this.ribbonTabItem4 = new DevComponents.DotNetBar.RibbonTabItem();
            this.ribbonTabItem5 = new DevComponents.DotNetBar.RibbonTabItem();
            this.ribbonTabItem6 = new DevComponents.DotNetBar.RibbonTabItem();
            this.ribbonTabItemSportClub = new DevComponents.DotNetBar.RibbonTabItem();
            this.ribbonTabItemSMS = new DevComponents.DotNetBar.RibbonTabItem();
            this.BtnLogOnManage = new DevComponents.DotNetBar.ButtonItem();
            this.BtnLogOnPersonel = new DevComponents.DotNetBar.ButtonItem();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.NotifyContextMenue = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.CMSOpenProgram = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.CMSAboutUS = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.CMSExitProgram = new System.Windows.Forms.ToolStripMenuItem();
            this.timerStopNotification = new System.Windows.Forms.Timer(this.components);
            this.timerSportClub = new System.Windows.Forms.Timer(this.components);
            this.buttonItem3 = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItem2 = new DevComponents.DotNetBar.ButtonItem();
            this.btnNotifyMe = new DevComponents.DotNetBar.ButtonX();
            this.timerReadNotify = new System.Windows.Forms.Timer(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timerLock = new System.Windows.Forms.Timer(this.components);
            this.LanguageLable = new System.Windows.Forms.LinkLabel();
            this.monthCalendarX1 = new BehComponents.MonthCalendarX();
            this.TbxMonasebat = new System.Windows.Forms.TextBox();
            this.ucCacheStatus1 = new FormCustom.SignalRConnection.Uc.UcCacheStatus();
            this.ImgBazsazi = new System.Windows.Forms.PictureBox();
            this.ImgRecovery = new System.Windows.Forms.PictureBox();
            this.DgridReportDevices = new System.Windows.Forms.DataGridView();
            this.termTypeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.serialNumberDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LogType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.transactionIDDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.logTimeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.userIDDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ModifiedDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deviceEventsEntityBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.DgridLastTaradods = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.DgDatetimeLogM = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DgDeviceName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DgPersonNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DgPersonFullName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DgDateCalture = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DgGharardadEndDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DgGharardadStatusName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DgTrafficTypeName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DgPersonId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.logOnPersonelTopLastTaradodsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.ucLkExpireDisplay1 = new FormCustom.Forms.UcLkExpireDisplay();
            this.ucNotificationViewer1 = new FormCustom.Forms.UcNotificationViewer();
            this.ucStatuse1 = new TimeAttendanceUI.UC.Base.UcStatuse();
            this.ucMain1 = new TimeAttendanceUI.UC.Base.UCMain();
            this.timerStartPayamak = new System.Windows.Forms.Timer(this.components);
            this.timerRefreshCalendar = new System.Windows.Forms.Timer(this.components);
            this.ucPayamakServiceStatus1 = new TimeAttendanceUI.UC.payamak.UcPayamakServiceStatus();
            this.linkLabelGetOtherVeraion = new System.Windows.Forms.LinkLabel();
            this.BtnShowEventLog = new DevComponents.DotNetBar.ButtonX();
            this.BtnPayamak = new DevComponents.DotNetBar.ButtonX();
            this.BtnSignalR = new DevComponents.DotNetBar.ButtonX();
            this.pictureBoxLoading = new System.Windows.Forms.PictureBox();
            this.ribbonControl1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.ribbonPanel1.SuspendLayout();
            this.ribbonPanel3.SuspendLayout();
            this.ribbonPanel2.SuspendLayout();
            this.ribbonPanel4.SuspendLayout();
            this.ribbonPanel7.SuspendLayout();
            this.ribbonPanel8.SuspendLayout();
            this.ribbonPanel5.SuspendLayout();
            this.ribbonPanel6.SuspendLayout();
            this.NotifyContextMenue.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ImgBazsazi)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ImgRecovery)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DgridReportDevices)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deviceEventsEntityBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DgridLastTaradods)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.logOnPersonelTopLastTaradodsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLoading)).BeginInit();
            this.SuspendLayout();
            // 
            // ribbonControl1
            // 
            this.ribbonControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ribbonControl1.AutoExpand = false;
            this.ribbonControl1.AutoKeyboardExpand = false;
            this.ribbonControl1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonControl1.CaptionVisible = true;
            this.ribbonControl1.ContextMenuStrip = this.contextMenuStrip1;
            this.ribbonControl1.Controls.Add(this.ribbonPanel1);
            this.ribbonControl1.Controls.Add(this.ribbonPanel3);
            this.ribbonControl1.Controls.Add(this.ribbonPanel2);
            this.ribbonControl1.Controls.Add(this.ribbonPanel4);
            this.ribbonControl1.Controls.Add(this.ribbonPanel7);
            this.ribbonControl1.Controls.Add(this.ribbonPanel8);
            this.ribbonControl1.Controls.Add(this.ribbonPanel5);
            this.ribbonControl1.Controls.Add(this.ribbonPanel6);
            this.ribbonControl1.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.ribbonTabItem1,
            this.ribbonTabItem2,
            this.ribbonTabItem3,
            this.ribbonTabItem4,
            this.ribbonTabItem5,
            this.ribbonTabItem6,
            this.ribbonTabItemSportClub,
            this.ribbonTabItemSMS});
            this.ribbonControl1.KeyTipsFont = new System.Drawing.Font("Tahoma", 7F);
            this.ribbonControl1.Location = new System.Drawing.Point(0, -28);
            this.ribbonControl1.Name = "ribbonControl1";
            this.ribbonControl1.Padding = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.ribbonControl1.QuickAccessToolbarBelowRibbonHeight = 1;
            this.ribbonControl1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ribbonControl1.Size = new System.Drawing.Size(1579, 161);
            this.ribbonControl1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ribbonControl1.SystemText.MaximizeRibbonText = "بزرگنمایی نوار منو";
            this.ribbonControl1.SystemText.MinimizeRibbonText = "کوچک نمایی نوار منو";
            this.ribbonControl1.SystemText.QatAddItemText = "افزودن به منوی دسترسی سریع";
            this.ribbonControl1.SystemText.QatCustomizeMenuLabel = "تنظیم منوی دسترسی سریع";
            this.ribbonControl1.SystemText.QatCustomizeText = "تنظیم منوی دسترسی سریع ...";
            this.ribbonControl1.SystemText.QatDialogAddButton = "افزودن>>";
            this.ribbonControl1.SystemText.QatDialogCancelButton = "لغو";
            this.ribbonControl1.SystemText.QatDialogCaption = "تنظیم منوی دسترسی سریع";
            this.ribbonControl1.SystemText.QatDialogCategoriesLabel = "انتخاب منو از:";
            this.ribbonControl1.SystemText.QatDialogOkButton = "بسیار خوب";
            this.ribbonControl1.SystemText.QatDialogPlacementCheckbox = "";
            this.ribbonControl1.SystemText.QatDialogRemoveButton = "حذف";
            this.ribbonControl1.SystemText.QatPlaceAboveRibbonText = "";
            this.ribbonControl1.SystemText.QatPlaceBelowRibbonText = "";
            this.ribbonControl1.SystemText.QatRemoveItemText = "";
            this.ribbonControl1.TabGroupHeight = 14;
            this.ribbonControl1.TabIndex = 4;
            this.ribbonControl1.Text = "ribbonControl1";
            this.ribbonControl1.Click += new System.EventHandler(this.ribbonControl1_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.BackColor = System.Drawing.Color.AliceBlue;
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmsBazsaziToolStripMenuItem1,
            this.cmsBackupToolStripMenuItem1,
            this.cmsRestoreToolStripMenuItem1,
            this.toolStripSeparator3,
            this.cmsShowLastTaradod,
            this.cmsShowReportDevice,
            this.cmsViewCalendar});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.contextMenuStrip1.ShowCheckMargin = true;
            this.contextMenuStrip1.Size = new System.Drawing.Size(314, 142);
            // 
            // cmsBazsaziToolStripMenuItem1
            // 
            this.cmsBazsaziToolStripMenuItem1.Image = global::TimeAttendanceUI.Properties.Resources.reb1;
            this.cmsBazsaziToolStripMenuItem1.Name = "cmsBazsaziToolStripMenuItem1";
            this.cmsBazsaziToolStripMenuItem1.Size = new System.Drawing.Size(313, 22);
            this.cmsBazsaziToolStripMenuItem1.Text = "[بازسازی اطلاعات]";
            this.cmsBazsaziToolStripMenuItem1.Click += new System.EventHandler(this.BtnBazsazi_Click);
            // 
            // cmsBackupToolStripMenuItem1
            // 
            this.cmsBackupToolStripMenuItem1.Image = global::TimeAttendanceUI.Properties.Resources.backup;
            this.cmsBackupToolStripMenuItem1.Name = "cmsBackupToolStripMenuItem1";
            this.cmsBackupToolStripMenuItem1.Size = new System.Drawing.Size(313, 22);
            this.cmsBackupToolStripMenuItem1.Text = "[پشتیبان گیری اطلاعات]";
            this.cmsBackupToolStripMenuItem1.Click += new System.EventHandler(this.BtnBackup_Click);
            // 
            // cmsRestoreToolStripMenuItem1
            // 
            this.cmsRestoreToolStripMenuItem1.Image = global::TimeAttendanceUI.Properties.Resources.media_playlist_refresh;
            this.cmsRestoreToolStripMenuItem1.Name = "cmsRestoreToolStripMenuItem1";
            this.cmsRestoreToolStripMenuItem1.ShowShortcutKeys = false;
            this.cmsRestoreToolStripMenuItem1.Size = new System.Drawing.Size(313, 22);
            this.cmsRestoreToolStripMenuItem1.Text = "[بازگردانی اطلاعات]";
            this.cmsRestoreToolStripMenuItem1.Click += new System.EventHandler(this.BtnRestore_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(310, 6);
            // 
            // cmsShowLastTaradod
            // 
            this.cmsShowLastTaradod.BackColor = System.Drawing.Color.AliceBlue;
            this.cmsShowLastTaradod.CheckOnClick = true;
            this.cmsShowLastTaradod.Image = global::TimeAttendanceUI.Properties.Resources.clock_in_clock_out_blog;
            this.cmsShowLastTaradod.Name = "cmsShowLastTaradod";
            this.cmsShowLastTaradod.Size = new System.Drawing.Size(313, 22);
            this.cmsShowLastTaradod.Text = "نمایش جدول آخرین ترددها";
            // 
            // cmsShowReportDevice
            // 
            this.cmsShowReportDevice.CheckOnClick = true;
            this.cmsShowReportDevice.Image = global::TimeAttendanceUI.Properties.Resources.wait_Small_JPG;
            this.cmsShowReportDevice.Name = "cmsShowReportDevice";
            this.cmsShowReportDevice.Size = new System.Drawing.Size(313, 22);
            this.cmsShowReportDevice.Text = "نمایش جدول وضعیت ارتباط آنلاین دستگاه ها";
            // 
            // cmsViewCalendar
            // 
            this.cmsViewCalendar.CheckOnClick = true;
            this.cmsViewCalendar.Image = global::TimeAttendanceUI.Properties.Resources.calendar_today;
            this.cmsViewCalendar.Name = "cmsViewCalendar";
            this.cmsViewCalendar.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.T)));
            this.cmsViewCalendar.Size = new System.Drawing.Size(313, 22);
            this.cmsViewCalendar.Text = "نمایش تقویم";
            this.cmsViewCalendar.CheckedChanged += new System.EventHandler(this.cmsViewCalendar_CheckedChanged);
            // 
            // ribbonPanel1
            // 
            this.ribbonPanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ribbonPanel1.Controls.Add(this.ribbonBar1);
            this.ribbonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ribbonPanel1.Location = new System.Drawing.Point(0, 56);
            this.ribbonPanel1.Name = "ribbonPanel1";
            this.ribbonPanel1.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.ribbonPanel1.Size = new System.Drawing.Size(1579, 102);
            this.ribbonPanel1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonPanel1.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonPanel1.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonPanel1.TabIndex = 1;
            // 
            // ribbonBar1
            // 
            this.ribbonBar1.AutoOverflowEnabled = true;
            this.ribbonBar1.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar1.ContainerControlProcessDialogKey = true;
            this.ribbonBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ribbonBar1.DragDropSupport = true;
            this.ribbonBar1.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.BtnUserAccessGroup,
            this.BTNUsers,
            this.BtnDevice,
            this.BtnCompany,
            this.BtnHoliday,
            this.BtnShift,
            this.BtnProgrammableShift,
            this.BtnDefMorakhsi,
            this.BtnPersonel,
            this.BtnListM,
            this.BtnGharardad,
            this.btnTaxTable,
            this.BtnBaseYearsSalary,
            this.btnDepartment});
            this.ribbonBar1.Location = new System.Drawing.Point(3, 0);
            this.ribbonBar1.Name = "ribbonBar1";
            this.ribbonBar1.Size = new System.Drawing.Size(1573, 99);
            this.ribbonBar1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ribbonBar1.TabIndex = 0;
            this.ribbonBar1.Text = "ribbonBar1";
            this.ribbonBar1.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar1.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar1.TitleVisible = false;
            // 
            // BtnUserAccessGroup
            // 
            this.BtnUserAccessGroup.AutoCollapseOnClick = false;
            this.BtnUserAccessGroup.CanCustomize = false;
            this.BtnUserAccessGroup.Image = global::TimeAttendanceUI.Properties.Resources.User1;
            this.BtnUserAccessGroup.ImagePaddingHorizontal = 35;
            this.BtnUserAccessGroup.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnUserAccessGroup.Name = "BtnUserAccessGroup";
            this.BtnUserAccessGroup.ShowSubItems = false;
            this.BtnUserAccessGroup.SubItemsExpandWidth = 14;
            this.BtnUserAccessGroup.Text = "گروه دسترسی";
            this.BtnUserAccessGroup.Click += new System.EventHandler(this.BtnUserAccessGroup_Click);
            // 
            // BTNUsers
            // 
            this.BTNUsers.AutoCollapseOnClick = false;
            this.BTNUsers.CanCustomize = false;
            this.BTNUsers.Image = global::TimeAttendanceUI.Properties.Resources.User1;
            this.BTNUsers.ImagePaddingHorizontal = 35;
            this.BTNUsers.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BTNUsers.Name = "BTNUsers";
            this.BTNUsers.ShowSubItems = false;
            this.BTNUsers.SubItemsExpandWidth = 14;
            this.BTNUsers.Text = "[کاربران]";
            this.BTNUsers.Click += new System.EventHandler(this.BTNUsers_Click);
            // 
            // BtnDevice
            // 
            this.BtnDevice.AutoCollapseOnClick = false;
            this.BtnDevice.CanCustomize = false;
            this.BtnDevice.Image = global::TimeAttendanceUI.Properties.Resources.hozor;
            this.BtnDevice.ImagePaddingHorizontal = 35;
            this.BtnDevice.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnDevice.Name = "BtnDevice";
            this.BtnDevice.SubItemsExpandWidth = 14;
            this.BtnDevice.Text = "[دستگاه]";
            this.BtnDevice.Click += new System.EventHandler(this.BtnDevice_Click);
            // 
            // BtnCompany
            // 
            this.BtnCompany.AutoCollapseOnClick = false;
            this.BtnCompany.CanCustomize = false;
            this.BtnCompany.Image = global::TimeAttendanceUI.Properties.Resources.hotel;
            this.BtnCompany.ImagePaddingHorizontal = 35;
            this.BtnCompany.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnCompany.Name = "BtnCompany";
            this.BtnCompany.SubItemsExpandWidth = 14;
            this.BtnCompany.Text = "[شرکت]";
            this.BtnCompany.Click += new System.EventHandler(this.BtnCompany_Click);
            // 
            // BtnHoliday
            // 
            this.BtnHoliday.AutoCollapseOnClick = false;
            this.BtnHoliday.CanCustomize = false;
            this.BtnHoliday.Image = global::TimeAttendanceUI.Properties.Resources.calendar_today;
            this.BtnHoliday.ImagePaddingHorizontal = 50;
            this.BtnHoliday.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnHoliday.Name = "BtnHoliday";
            this.BtnHoliday.SubItemsExpandWidth = 14;
            this.BtnHoliday.Text = "[تقویم]";
            this.BtnHoliday.Click += new System.EventHandler(this.BtnHoliday_Click);
            // 
            // BtnShift
            // 
            this.BtnShift.AutoCollapseOnClick = false;
            this.BtnShift.CanCustomize = false;
            this.BtnShift.Image = global::TimeAttendanceUI.Properties.Resources.FunClock;
            this.BtnShift.ImagePaddingHorizontal = 50;
            this.BtnShift.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnShift.Name = "BtnShift";
            this.BtnShift.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItem1});
            this.BtnShift.SubItemsExpandWidth = 14;
            this.BtnShift.Text = "[شیفت]";
            this.BtnShift.Click += new System.EventHandler(this.BtnShift_Click);
            // 
            // buttonItem1
            // 
            this.buttonItem1.Image = global::TimeAttendanceUI.Properties.Resources.FunClock;
            this.buttonItem1.ImagePaddingHorizontal = 50;
            this.buttonItem1.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItem1.Name = "buttonItem1";
            this.buttonItem1.SubItemsExpandWidth = 14;
            this.buttonItem1.Text = "[شیفت]";
            // 
            // BtnProgrammableShift
            // 
            this.BtnProgrammableShift.AutoCollapseOnClick = false;
            this.BtnProgrammableShift.CanCustomize = false;
            this.BtnProgrammableShift.Image = global::TimeAttendanceUI.Properties.Resources.ProgrammableShif2t;
            this.BtnProgrammableShift.ImagePaddingHorizontal = 50;
            this.BtnProgrammableShift.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnProgrammableShift.Name = "BtnProgrammableShift";
            this.BtnProgrammableShift.SubItemsExpandWidth = 14;
            this.BtnProgrammableShift.Text = "[شیفت برنامه ریزی]";
            this.BtnProgrammableShift.Click += new System.EventHandler(this.BtnProgrammableShift_Click);
            // 
            // BtnDefMorakhsi
            // 
            this.BtnDefMorakhsi.AutoCollapseOnClick = false;
            this.BtnDefMorakhsi.CanCustomize = false;
            this.BtnDefMorakhsi.Image = global::TimeAttendanceUI.Properties.Resources.gnome_set_time;
            this.BtnDefMorakhsi.ImagePaddingHorizontal = 45;
            this.BtnDefMorakhsi.ImagePaddingVertical = 45;
            this.BtnDefMorakhsi.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnDefMorakhsi.Name = "BtnDefMorakhsi";
            this.BtnDefMorakhsi.SubItemsExpandWidth = 14;
            this.BtnDefMorakhsi.Text = "[انواع مرخصی]";
            this.BtnDefMorakhsi.Click += new System.EventHandler(this.BtnDefMorakhsi_Click);
            // 
            // BtnPersonel
            // 
            this.BtnPersonel.AutoCollapseOnClick = false;
            this.BtnPersonel.CanCustomize = false;
            this.BtnPersonel.Image = ((System.Drawing.Image)(resources.GetObject("BtnPersonel.Image")));
            this.BtnPersonel.ImagePaddingHorizontal = 50;
            this.BtnPersonel.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnPersonel.Name = "BtnPersonel";
            this.BtnPersonel.SplitButton = true;
            this.BtnPersonel.SubItemsExpandWidth = 14;
            this.BtnPersonel.Text = "[پرسنل]";
            this.BtnPersonel.Click += new System.EventHandler(this.BtnPersonel_Click);
            // 
            // BtnListM
            // 
            this.BtnListM.AutoCollapseOnClick = false;
            this.BtnListM.CanCustomize = false;
            this.BtnListM.Image = global::TimeAttendanceUI.Properties.Resources.going_down_two_bars;
            this.BtnListM.ImagePaddingHorizontal = 25;
            this.BtnListM.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnListM.Name = "BtnListM";
            this.BtnListM.SubItemsExpandWidth = 14;
            this.BtnListM.Text = "[نوع حساب]";
            this.BtnListM.Click += new System.EventHandler(this.BtnListM_Click_1);
            // 
            // BtnGharardad
            // 
            this.BtnGharardad.AutoCollapseOnClick = false;
            this.BtnGharardad.CanCustomize = false;
            this.BtnGharardad.Image = global::TimeAttendanceUI.Properties.Resources.ContractSalary1;
            this.BtnGharardad.ImagePaddingHorizontal = 50;
            this.BtnGharardad.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnGharardad.Name = "BtnGharardad";
            this.BtnGharardad.SplitButton = true;
            this.BtnGharardad.SubItemsExpandWidth = 14;
            this.BtnGharardad.Text = "[قرارداد]";
            this.BtnGharardad.Click += new System.EventHandler(this.BtnGharardad_Click);
            // 
            // btnTaxTable
            // 
            this.btnTaxTable.AutoCollapseOnClick = false;
            this.btnTaxTable.CanCustomize = false;
            this.btnTaxTable.Image = global::TimeAttendanceUI.Properties.Resources.folder_home2;
            this.btnTaxTable.ImagePaddingHorizontal = 65;
            this.btnTaxTable.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.btnTaxTable.Name = "btnTaxTable";
            this.btnTaxTable.SubItemsExpandWidth = 14;
            this.btnTaxTable.Text = "[جدول مالیاتی]";
            this.btnTaxTable.Click += new System.EventHandler(this.BtnMaliyat_Click);
            // 
            // BtnBaseYearsSalary
            // 
            this.BtnBaseYearsSalary.AutoCollapseOnClick = false;
            this.BtnBaseYearsSalary.CanCustomize = false;
            this.BtnBaseYearsSalary.Image = ((System.Drawing.Image)(resources.GetObject("BtnBaseYearsSalary.Image")));
            this.BtnBaseYearsSalary.ImagePaddingHorizontal = 50;
            this.BtnBaseYearsSalary.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnBaseYearsSalary.Name = "BtnBaseYearsSalary";
            this.BtnBaseYearsSalary.SplitButton = true;
            this.BtnBaseYearsSalary.SubItemsExpandWidth = 14;
            this.BtnBaseYearsSalary.Text = "[پایه سنواتی]";
            this.BtnBaseYearsSalary.Click += new System.EventHandler(this.BtnBaseYearsSalary_Click);
            // 
            // btnDepartment
            // 
            this.btnDepartment.AutoCollapseOnClick = false;
            this.btnDepartment.CanCustomize = false;
            this.btnDepartment.Image = global::TimeAttendanceUI.Properties.Resources.vacation1;
            this.btnDepartment.ImagePaddingHorizontal = 50;
            this.btnDepartment.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.btnDepartment.Name = "btnDepartment";
            this.btnDepartment.Text = "مدیریت دپارتمان ها";
            this.btnDepartment.Click += new System.EventHandler(this.btnDepartment_Click);
            // 
            // ribbonPanel3
            // 
            this.ribbonPanel3.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ribbonPanel3.Controls.Add(this.ribbonBar3);
            this.ribbonPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ribbonPanel3.Location = new System.Drawing.Point(0, 56);
            this.ribbonPanel3.Name = "ribbonPanel3";
            this.ribbonPanel3.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.ribbonPanel3.Size = new System.Drawing.Size(1579, 102);
            this.ribbonPanel3.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonPanel3.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonPanel3.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonPanel3.TabIndex = 3;
            this.ribbonPanel3.Visible = false;
            // 
            // ribbonBar3
            // 
            this.ribbonBar3.AutoOverflowEnabled = true;
            this.ribbonBar3.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar3.ContainerControlProcessDialogKey = true;
            this.ribbonBar3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ribbonBar3.DragDropSupport = true;
            this.ribbonBar3.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.BtnRptTaradodFull,
            this.BtnRptPersonsOneDay,
            this.BtnRptPersonsOneMounth,
            this.BtnMorakhasi,
            this.BtnMorakhasiSaati,
            this.BtnTypeTaradod,
            this.BtnRptMorakhasi,
            this.BtnRequestVacation});
            this.ribbonBar3.Location = new System.Drawing.Point(3, 0);
            this.ribbonBar3.Name = "ribbonBar3";
            this.ribbonBar3.Size = new System.Drawing.Size(1573, 99);
            this.ribbonBar3.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ribbonBar3.TabIndex = 2;
            this.ribbonBar3.Text = "ribbonBar3";
            this.ribbonBar3.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar3.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar3.TitleVisible = false;
            // 
            // BtnRptTaradodFull
            // 
            this.BtnRptTaradodFull.AutoCollapseOnClick = false;
            this.BtnRptTaradodFull.CanCustomize = false;
            this.BtnRptTaradodFull.Image = global::TimeAttendanceUI.Properties.Resources.Enroll;
            this.BtnRptTaradodFull.ImagePaddingHorizontal = 60;
            this.BtnRptTaradodFull.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnRptTaradodFull.Name = "BtnRptTaradodFull";
            this.BtnRptTaradodFull.SubItemsExpandWidth = 14;
            this.BtnRptTaradodFull.Text = "[گزارش کامل تردد ]";
            this.BtnRptTaradodFull.Click += new System.EventHandler(this.RptTaradodFull_Click);
            // 
            // BtnRptPersonsOneDay
            // 
            this.BtnRptPersonsOneDay.AutoCollapseOnClick = false;
            this.BtnRptPersonsOneDay.CanCustomize = false;
            this.BtnRptPersonsOneDay.Image = global::TimeAttendanceUI.Properties.Resources.RptAllPersonel;
            this.BtnRptPersonsOneDay.ImagePaddingHorizontal = 80;
            this.BtnRptPersonsOneDay.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnRptPersonsOneDay.Name = "BtnRptPersonsOneDay";
            this.BtnRptPersonsOneDay.SubItemsExpandWidth = 14;
            this.BtnRptPersonsOneDay.Text = "[گزارش وضعیت پرسنل]";
            this.BtnRptPersonsOneDay.Click += new System.EventHandler(this.BtnRptPersonsOneDay_Click);
            // 
            // BtnRptPersonsOneMounth
            // 
            this.BtnRptPersonsOneMounth.AutoCollapseOnClick = false;
            this.BtnRptPersonsOneMounth.CanCustomize = false;
            this.BtnRptPersonsOneMounth.Image = global::TimeAttendanceUI.Properties.Resources.tajmitaradod;
            this.BtnRptPersonsOneMounth.ImagePaddingHorizontal = 80;
            this.BtnRptPersonsOneMounth.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnRptPersonsOneMounth.Name = "BtnRptPersonsOneMounth";
            this.BtnRptPersonsOneMounth.SubItemsExpandWidth = 14;
            this.BtnRptPersonsOneMounth.Text = "[گزارش تجمیع تردد]";
            this.BtnRptPersonsOneMounth.Click += new System.EventHandler(this.BtnRptPersonsOneMounth_Click);
            // 
            // BtnMorakhasi
            // 
            this.BtnMorakhasi.AutoCollapseOnClick = false;
            this.BtnMorakhasi.CanCustomize = false;
            this.BtnMorakhasi.Image = global::TimeAttendanceUI.Properties.Resources.user_student;
            this.BtnMorakhasi.ImagePaddingHorizontal = 60;
            this.BtnMorakhasi.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnMorakhasi.Name = "BtnMorakhasi";
            this.BtnMorakhasi.SubItemsExpandWidth = 14;
            this.BtnMorakhasi.Text = "[مرخصی روزانه]";
            this.BtnMorakhasi.Click += new System.EventHandler(this.BtnMorakhasi_Click);
            // 
            // BtnMorakhasiSaati
            // 
            this.BtnMorakhasiSaati.AutoCollapseOnClick = false;
            this.BtnMorakhasiSaati.CanCustomize = false;
            this.BtnMorakhasiSaati.Image = global::TimeAttendanceUI.Properties.Resources.clock4;
            this.BtnMorakhasiSaati.ImagePaddingHorizontal = 60;
            this.BtnMorakhasiSaati.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnMorakhasiSaati.Name = "BtnMorakhasiSaati";
            this.BtnMorakhasiSaati.SubItemsExpandWidth = 14;
            this.BtnMorakhasiSaati.Text = "[مرخصی ساعتی]";
            this.BtnMorakhasiSaati.Visible = false;
            this.BtnMorakhasiSaati.Click += new System.EventHandler(this.BtnMorakhasiSaati_Click);
            // 
            // BtnTypeTaradod
            // 
            this.BtnTypeTaradod.AutoCollapseOnClick = false;
            this.BtnTypeTaradod.CanCustomize = false;
            this.BtnTypeTaradod.Image = global::TimeAttendanceUI.Properties.Resources.gnome_logout;
            this.BtnTypeTaradod.ImagePaddingHorizontal = 60;
            this.BtnTypeTaradod.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnTypeTaradod.Name = "BtnTypeTaradod";
            this.BtnTypeTaradod.SplitButton = true;
            this.BtnTypeTaradod.SubItemsExpandWidth = 14;
            this.BtnTypeTaradod.Text = "[نوع تردد]";
            this.BtnTypeTaradod.Click += new System.EventHandler(this.BtnTypeTaradod_Click);
            // 
            // BtnRptMorakhasi
            // 
            this.BtnRptMorakhasi.AutoCollapseOnClick = false;
            this.BtnRptMorakhasi.CanCustomize = false;
            this.BtnRptMorakhasi.Image = global::TimeAttendanceUI.Properties.Resources.vacation1;
            this.BtnRptMorakhasi.ImagePaddingHorizontal = 50;
            this.BtnRptMorakhasi.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnRptMorakhasi.Name = "BtnRptMorakhasi";
            this.BtnRptMorakhasi.Text = "[گزارش مرخصی]";
            this.BtnRptMorakhasi.Click += new System.EventHandler(this.BtnRptMorakhasi_Click);
            // 
            // BtnRequestVacation
            // 
            this.BtnRequestVacation.AutoCollapseOnClick = false;
            this.BtnRequestVacation.CanCustomize = false;
            this.BtnRequestVacation.Image = global::TimeAttendanceUI.Properties.Resources.vacation1;
            this.BtnRequestVacation.ImagePaddingHorizontal = 50;
            this.BtnRequestVacation.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnRequestVacation.Name = "BtnRequestVacation";
            this.BtnRequestVacation.Text = "درخواست مرخصی ها";
            this.BtnRequestVacation.Click += new System.EventHandler(this.BtnRequestVacation_Click);
            // 
            // ribbonPanel2
            // 
            this.ribbonPanel2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ribbonPanel2.Controls.Add(this.ribbonBar2);
            this.ribbonPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ribbonPanel2.Location = new System.Drawing.Point(0, 56);
            this.ribbonPanel2.Name = "ribbonPanel2";
            this.ribbonPanel2.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.ribbonPanel2.Size = new System.Drawing.Size(1466, 102);
            this.ribbonPanel2.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonPanel2.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonPanel2.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonPanel2.TabIndex = 5;
            this.ribbonPanel2.Visible = false;
            // 
            // ribbonBar2
            // 
            this.ribbonBar2.AutoOverflowEnabled = true;
            this.ribbonBar2.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar2.ContainerControlProcessDialogKey = true;
            this.ribbonBar2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ribbonBar2.DragDropSupport = true;
            this.ribbonBar2.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.BtnDasteMaliyat,
            this.BtnSFishM,
            this.BtnSFishD,
            this.BtnFishes,
            this.BtnSHesab,
            this.BtnAgreedDeduction,
            this.BtnListBimeh,
            this.buttonItem4});
            this.ribbonBar2.Location = new System.Drawing.Point(3, 0);
            this.ribbonBar2.Name = "ribbonBar2";
            this.ribbonBar2.Size = new System.Drawing.Size(1460, 99);
            this.ribbonBar2.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ribbonBar2.TabIndex = 3;
            this.ribbonBar2.Text = "ribbonBar2";
            this.ribbonBar2.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar2.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar2.TitleVisible = false;
            // 
            // BtnDasteMaliyat
            // 
            this.BtnDasteMaliyat.AutoCollapseOnClick = false;
            this.BtnDasteMaliyat.CanCustomize = false;
            this.BtnDasteMaliyat.Image = global::TimeAttendanceUI.Properties.Resources.lightbrown_books;
            this.BtnDasteMaliyat.ImagePaddingHorizontal = 55;
            this.BtnDasteMaliyat.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnDasteMaliyat.Name = "BtnDasteMaliyat";
            this.BtnDasteMaliyat.SubItemsExpandWidth = 14;
            this.BtnDasteMaliyat.Text = "[دسته های مالیاتی]";
            this.BtnDasteMaliyat.Visible = false;
            // 
            // BtnSFishM
            // 
            this.BtnSFishM.AutoCollapseOnClick = false;
            this.BtnSFishM.CanCustomize = false;
            this.BtnSFishM.Image = ((System.Drawing.Image)(resources.GetObject("BtnSFishM.Image")));
            this.BtnSFishM.ImagePaddingHorizontal = 80;
            this.BtnSFishM.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnSFishM.Name = "BtnSFishM";
            this.BtnSFishM.SubItemsExpandWidth = 14;
            this.BtnSFishM.Text = "[صدور فیش حقوقی]";
            this.BtnSFishM.Visible = false;
            this.BtnSFishM.Click += new System.EventHandler(this.BtnSFishM_Click);
            // 
            // BtnSFishD
            // 
            this.BtnSFishD.AutoCollapseOnClick = false;
            this.BtnSFishD.CanCustomize = false;
            this.BtnSFishD.Image = ((System.Drawing.Image)(resources.GetObject("BtnSFishD.Image")));
            this.BtnSFishD.ImagePaddingHorizontal = 80;
            this.BtnSFishD.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnSFishD.Name = "BtnSFishD";
            this.BtnSFishD.SubItemsExpandWidth = 14;
            this.BtnSFishD.Text = "[صدور فیش حقوقی]";
            this.BtnSFishD.Click += new System.EventHandler(this.BtnSFishD_Click);
            // 
            // BtnFishes
            // 
            this.BtnFishes.AutoCollapseOnClick = false;
            this.BtnFishes.CanCustomize = false;
            this.BtnFishes.Image = ((System.Drawing.Image)(resources.GetObject("BtnFishes.Image")));
            this.BtnFishes.ImagePaddingHorizontal = 80;
            this.BtnFishes.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnFishes.Name = "BtnFishes";
            this.BtnFishes.SubItemsExpandWidth = 14;
            this.BtnFishes.Text = "[فیش های صادر شده]";
            this.BtnFishes.Click += new System.EventHandler(this.BtnFishes_Click);
            // 
            // BtnSHesab
            // 
            this.BtnSHesab.AutoCollapseOnClick = false;
            this.BtnSHesab.CanCustomize = false;
            this.BtnSHesab.Image = ((System.Drawing.Image)(resources.GetObject("BtnSHesab.Image")));
            this.BtnSHesab.ImagePaddingHorizontal = 80;
            this.BtnSHesab.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnSHesab.Name = "BtnSHesab";
            this.BtnSHesab.SubItemsExpandWidth = 14;
            this.BtnSHesab.Text = "[اسناد حسابداری حقوق]";
            this.BtnSHesab.Click += new System.EventHandler(this.BtnSHesab_Click);
            // 
            // BtnAgreedDeduction
            // 
            this.BtnAgreedDeduction.AutoCollapseOnClick = false;
            this.BtnAgreedDeduction.CanCustomize = false;
            this.BtnAgreedDeduction.Image = global::TimeAttendanceUI.Properties.Resources.deducation2;
            this.BtnAgreedDeduction.ImagePaddingHorizontal = 80;
            this.BtnAgreedDeduction.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnAgreedDeduction.Name = "BtnAgreedDeduction";
            this.BtnAgreedDeduction.SubItemsExpandWidth = 14;
            this.BtnAgreedDeduction.Text = "[کسورات توافقی]";
            this.BtnAgreedDeduction.Click += new System.EventHandler(this.BtnAgreedDeduction_Click);
            // 
            // BtnListBimeh
            // 
            this.BtnListBimeh.AutoCollapseOnClick = false;
            this.BtnListBimeh.CanCustomize = false;
            this.BtnListBimeh.Image = global::TimeAttendanceUI.Properties.Resources.insurance;
            this.BtnListBimeh.ImagePaddingHorizontal = 45;
            this.BtnListBimeh.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnListBimeh.Name = "BtnListBimeh";
            this.BtnListBimeh.SubItemsExpandWidth = 14;
            this.BtnListBimeh.Text = "[لیست بیمه ها]";
            this.BtnListBimeh.Click += new System.EventHandler(this.BtnListBimeh_Click);
            // 
            // buttonItem4
            // 
            this.buttonItem4.AutoCollapseOnClick = false;
            this.buttonItem4.CanCustomize = false;
            this.buttonItem4.Image = ((System.Drawing.Image)(resources.GetObject("buttonItem4.Image")));
            this.buttonItem4.ImagePaddingHorizontal = 55;
            this.buttonItem4.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItem4.Name = "buttonItem4";
            this.buttonItem4.SubItemsExpandWidth = 14;
            this.buttonItem4.Text = "[تسویه حساب]";
            this.buttonItem4.Click += new System.EventHandler(this.BtnCheckOut_Click);
            // 
            // ribbonPanel4
            // 
            this.ribbonPanel4.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ribbonPanel4.Controls.Add(this.ribbonBar4);
            this.ribbonPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ribbonPanel4.Location = new System.Drawing.Point(0, 56);
            this.ribbonPanel4.Name = "ribbonPanel4";
            this.ribbonPanel4.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.ribbonPanel4.Size = new System.Drawing.Size(1466, 102);
            this.ribbonPanel4.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonPanel4.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonPanel4.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonPanel4.TabIndex = 4;
            this.ribbonPanel4.Visible = false;
            // 
            // ribbonBar4
            // 
            this.ribbonBar4.AutoOverflowEnabled = true;
            this.ribbonBar4.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar4.ContainerControlProcessDialogKey = true;
            this.ribbonBar4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ribbonBar4.DragDropSupport = true;
            this.ribbonBar4.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.BtnReadDataManage,
            this.BtnReadData,
            this.BtnPass,
            this.BtnSetting,
            this.BtnBazsazi,
            this.BtnBackup,
            this.BtnRestore,
            this.BtnCalc,
            this.BTNManagment,
            this.BtnLogUser});
            this.ribbonBar4.Location = new System.Drawing.Point(3, 0);
            this.ribbonBar4.Name = "ribbonBar4";
            this.ribbonBar4.Size = new System.Drawing.Size(1460, 99);
            this.ribbonBar4.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ribbonBar4.TabIndex = 2;
            this.ribbonBar4.Text = "ribbonBar4";
            this.ribbonBar4.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar4.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar4.TitleVisible = false;
            // 
            // BtnReadDataManage
            // 
            this.BtnReadDataManage.Name = "BtnReadDataManage";
            // 
            // BtnReadData
            // 
            this.BtnReadData.AutoCollapseOnClick = false;
            this.BtnReadData.CanCustomize = false;
            this.BtnReadData.Image = global::TimeAttendanceUI.Properties.Resources.download_file;
            this.BtnReadData.ImagePaddingHorizontal = 45;
            this.BtnReadData.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnReadData.Name = "BtnReadData";
            this.BtnReadData.SubItemsExpandWidth = 14;
            this.BtnReadData.Text = "[دریافت اطلاعات تردد ]";
            this.BtnReadData.Click += new System.EventHandler(this.BtnReadData_Click);
            // 
            // BtnPass
            // 
            this.BtnPass.AutoCollapseOnClick = false;
            this.BtnPass.CanCustomize = false;
            this.BtnPass.Image = ((System.Drawing.Image)(resources.GetObject("BtnPass.Image")));
            this.BtnPass.ImagePaddingHorizontal = 55;
            this.BtnPass.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnPass.Name = "BtnPass";
            this.BtnPass.SubItemsExpandWidth = 14;
            this.BtnPass.Text = "[تغییر رمز کاربر]";
            this.BtnPass.Click += new System.EventHandler(this.BtnPass_Click);
            // 
            // BtnSetting
            // 
            this.BtnSetting.AutoCollapseOnClick = false;
            this.BtnSetting.CanCustomize = false;
            this.BtnSetting.Image = global::TimeAttendanceUI.Properties.Resources.preferences_desktop_personal2;
            this.BtnSetting.ImagePaddingHorizontal = 55;
            this.BtnSetting.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnSetting.Name = "BtnSetting";
            this.BtnSetting.SubItemsExpandWidth = 14;
            this.BtnSetting.Text = "[تنظیمات نرم افزار]";
            this.BtnSetting.Click += new System.EventHandler(this.BtnSetting_Click);
            // 
            // BtnBazsazi
            // 
            this.BtnBazsazi.AutoCollapseOnClick = false;
            this.BtnBazsazi.CanCustomize = false;
            this.BtnBazsazi.Image = global::TimeAttendanceUI.Properties.Resources.reb1;
            this.BtnBazsazi.ImagePaddingHorizontal = 55;
            this.BtnBazsazi.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnBazsazi.Name = "BtnBazsazi";
            this.BtnBazsazi.SubItemsExpandWidth = 14;
            this.BtnBazsazi.Text = "[بازسازی اطلاعات]";
            this.BtnBazsazi.Click += new System.EventHandler(this.BtnBazsazi_Click);
            // 
            // BtnBackup
            // 
            this.BtnBackup.AutoCollapseOnClick = false;
            this.BtnBackup.CanCustomize = false;
            this.BtnBackup.Image = global::TimeAttendanceUI.Properties.Resources.backup;
            this.BtnBackup.ImagePaddingHorizontal = 55;
            this.BtnBackup.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnBackup.Name = "BtnBackup";
            this.BtnBackup.SubItemsExpandWidth = 14;
            this.BtnBackup.Text = "[پشتیبان گیری اطلاعات]";
            this.BtnBackup.Click += new System.EventHandler(this.BtnBackup_Click);
            // 
            // BtnRestore
            // 
            this.BtnRestore.AutoCollapseOnClick = false;
            this.BtnRestore.CanCustomize = false;
            this.BtnRestore.Image = global::TimeAttendanceUI.Properties.Resources.media_playlist_refresh;
            this.BtnRestore.ImagePaddingHorizontal = 55;
            this.BtnRestore.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnRestore.Name = "BtnRestore";
            this.BtnRestore.SubItemsExpandWidth = 14;
            this.BtnRestore.Text = "[بازگردانی اطلاعات]";
            this.BtnRestore.Click += new System.EventHandler(this.BtnRestore_Click);
            // 
            // BtnCalc
            // 
            this.BtnCalc.AutoCollapseOnClick = false;
            this.BtnCalc.CanCustomize = false;
            this.BtnCalc.Image = ((System.Drawing.Image)(resources.GetObject("BtnCalc.Image")));
            this.BtnCalc.ImagePaddingHorizontal = 55;
            this.BtnCalc.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnCalc.Name = "BtnCalc";
            this.BtnCalc.SubItemsExpandWidth = 14;
            this.BtnCalc.Text = "[ماشین حساب]";
            this.BtnCalc.Click += new System.EventHandler(this.BtnCalc_Click);
            // 
            // BTNManagment
            // 
            this.BTNManagment.AutoCollapseOnClick = false;
            this.BTNManagment.CanCustomize = false;
            this.BTNManagment.Image = global::TimeAttendanceUI.Properties.Resources.business_people_01;
            this.BTNManagment.ImagePaddingHorizontal = 55;
            this.BTNManagment.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BTNManagment.Name = "BTNManagment";
            this.BTNManagment.SubItemsExpandWidth = 14;
            this.BTNManagment.Text = "[مدیریت ویژه]";
            this.BTNManagment.Click += new System.EventHandler(this.BtnManagment_Click);
            // 
            // BtnLogUser
            // 
            this.BtnLogUser.AutoCollapseOnClick = false;
            this.BtnLogUser.CanCustomize = false;
            this.BtnLogUser.Image = global::TimeAttendanceUI.Properties.Resources.AuditIcon2;
            this.BtnLogUser.ImagePaddingHorizontal = 80;
            this.BtnLogUser.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnLogUser.Name = "BtnLogUser";
            this.BtnLogUser.SubItemsExpandWidth = 14;
            this.BtnLogUser.Text = "[لاگ کاربران]";
            this.BtnLogUser.Click += new System.EventHandler(this.BtnLogUser_Click);
            // 
            // ribbonPanel7
            // 
            this.ribbonPanel7.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ribbonPanel7.Controls.Add(this.ribbonBar7);
            this.ribbonPanel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ribbonPanel7.Location = new System.Drawing.Point(0, 56);
            this.ribbonPanel7.Name = "ribbonPanel7";
            this.ribbonPanel7.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.ribbonPanel7.Size = new System.Drawing.Size(1466, 102);
            this.ribbonPanel7.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonPanel7.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonPanel7.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonPanel7.TabIndex = 8;
            this.ribbonPanel7.Visible = false;
            // 
            // ribbonBar7
            // 
            this.ribbonBar7.AutoOverflowEnabled = true;
            this.ribbonBar7.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar7.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar7.ContainerControlProcessDialogKey = true;
            this.ribbonBar7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ribbonBar7.DragDropSupport = true;
            this.ribbonBar7.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.BtnClub,
            this.BtnAttendanceSport,
            this.BtnDefinePackage,
            this.BtnReloadEnrollData});
            this.ribbonBar7.Location = new System.Drawing.Point(3, 0);
            this.ribbonBar7.Name = "ribbonBar7";
            this.ribbonBar7.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ribbonBar7.Size = new System.Drawing.Size(1460, 99);
            this.ribbonBar7.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ribbonBar7.TabIndex = 0;
            this.ribbonBar7.Text = "ribbonBar7";
            this.ribbonBar7.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar7.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar7.TitleVisible = false;
            // 
            // BtnClub
            // 
            this.BtnClub.AutoCollapseOnClick = false;
            this.BtnClub.CanCustomize = false;
            this.BtnClub.Image = ((System.Drawing.Image)(resources.GetObject("BtnClub.Image")));
            this.BtnClub.ImagePaddingHorizontal = 55;
            this.BtnClub.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnClub.Name = "BtnClub";
            this.BtnClub.SubItemsExpandWidth = 14;
            this.BtnClub.Text = "ثبت نام کلوپ";
            this.BtnClub.Click += new System.EventHandler(this.BtnClub_Click);
            // 
            // BtnAttendanceSport
            // 
            this.BtnAttendanceSport.AutoCollapseOnClick = false;
            this.BtnAttendanceSport.CanCustomize = false;
            this.BtnAttendanceSport.Image = global::TimeAttendanceUI.Properties.Resources.SPORT02;
            this.BtnAttendanceSport.ImagePaddingHorizontal = 55;
            this.BtnAttendanceSport.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnAttendanceSport.Name = "BtnAttendanceSport";
            this.BtnAttendanceSport.SubItemsExpandWidth = 14;
            this.BtnAttendanceSport.Text = "[جلسات یک شخص]";
            this.BtnAttendanceSport.Click += new System.EventHandler(this.BtnAttendanceSport_Click);
            // 
            // BtnDefinePackage
            // 
            this.BtnDefinePackage.AutoCollapseOnClick = false;
            this.BtnDefinePackage.CanCustomize = false;
            this.BtnDefinePackage.Image = global::TimeAttendanceUI.Properties.Resources.sport04;
            this.BtnDefinePackage.ImagePaddingHorizontal = 55;
            this.BtnDefinePackage.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnDefinePackage.Name = "BtnDefinePackage";
            this.BtnDefinePackage.SubItemsExpandWidth = 14;
            this.BtnDefinePackage.Text = "[تعریف پکیج]";
            this.BtnDefinePackage.Click += new System.EventHandler(this.BtnDefinePackage_Click);
            // 
            // BtnReloadEnrollData
            // 
            this.BtnReloadEnrollData.AutoCollapseOnClick = false;
            this.BtnReloadEnrollData.CanCustomize = false;
            this.BtnReloadEnrollData.Image = global::TimeAttendanceUI.Properties.Resources.sport04;
            this.BtnReloadEnrollData.ImagePaddingHorizontal = 55;
            this.BtnReloadEnrollData.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnReloadEnrollData.Name = "BtnReloadEnrollData";
            this.BtnReloadEnrollData.SubItemsExpandWidth = 14;
            this.BtnReloadEnrollData.Text = "نگاشت مجدد کاربران فعال";
            this.BtnReloadEnrollData.Click += new System.EventHandler(this.BtnReloadEnrollData_Click);
            // 
            // ribbonPanel8
            // 
            this.ribbonPanel8.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ribbonPanel8.Controls.Add(this.ribbonBar8);
            this.ribbonPanel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ribbonPanel8.Location = new System.Drawing.Point(0, 56);
            this.ribbonPanel8.Name = "ribbonPanel8";
            this.ribbonPanel8.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.ribbonPanel8.Size = new System.Drawing.Size(1466, 102);
            this.ribbonPanel8.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonPanel8.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonPanel8.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonPanel8.TabIndex = 9;
            this.ribbonPanel8.Visible = false;
            // 
            // ribbonBar8
            // 
            this.ribbonBar8.AutoOverflowEnabled = true;
            this.ribbonBar8.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar8.ContainerControlProcessDialogKey = true;
            this.ribbonBar8.Dock = System.Windows.Forms.DockStyle.Left;
            this.ribbonBar8.DragDropSupport = true;
            this.ribbonBar8.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.BtnSmsCalendar,
            this.BtnSendedSms,
            this.BtnNotSend});
            this.ribbonBar8.Location = new System.Drawing.Point(3, 0);
            this.ribbonBar8.Name = "ribbonBar8";
            this.ribbonBar8.Size = new System.Drawing.Size(1464, 99);
            this.ribbonBar8.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ribbonBar8.TabIndex = 0;
            this.ribbonBar8.Text = "ribbonBar8";
            this.ribbonBar8.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar8.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // BtnSmsCalendar
            // 
            this.BtnSmsCalendar.AutoCollapseOnClick = false;
            this.BtnSmsCalendar.CanCustomize = false;
            this.BtnSmsCalendar.Image = global::TimeAttendanceUI.Properties.Resources.taradod;
            this.BtnSmsCalendar.ImagePaddingHorizontal = 35;
            this.BtnSmsCalendar.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnSmsCalendar.Name = "BtnSmsCalendar";
            this.BtnSmsCalendar.SubItemsExpandWidth = 14;
            this.BtnSmsCalendar.Text = "لغو ارسال پیام به گروه خاص";
            this.BtnSmsCalendar.Click += new System.EventHandler(this.BtnSmsCalendar_Click);
            // 
            // BtnSendedSms
            // 
            this.BtnSendedSms.AutoCollapseOnClick = false;
            this.BtnSendedSms.CanCustomize = false;
            this.BtnSendedSms.Image = global::TimeAttendanceUI.Properties.Resources.taradod;
            this.BtnSendedSms.ImagePaddingHorizontal = 35;
            this.BtnSendedSms.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnSendedSms.Name = "BtnSendedSms";
            this.BtnSendedSms.SubItemsExpandWidth = 14;
            this.BtnSendedSms.Text = "پیامهای ارسال شده";
            this.BtnSendedSms.Click += new System.EventHandler(this.BtnSendedSms_Click);
            // 
            // BtnNotSend
            // 
            this.BtnNotSend.AutoCollapseOnClick = false;
            this.BtnNotSend.CanCustomize = false;
            this.BtnNotSend.Image = global::TimeAttendanceUI.Properties.Resources.taradod;
            this.BtnNotSend.ImagePaddingHorizontal = 35;
            this.BtnNotSend.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnNotSend.Name = "BtnNotSend";
            this.BtnNotSend.SubItemsExpandWidth = 14;
            this.BtnNotSend.Text = "پیامهای در نوبت ارسال";
            this.BtnNotSend.Click += new System.EventHandler(this.BtnNotSend_Click);
            // 
            // ribbonPanel5
            // 
            this.ribbonPanel5.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ribbonPanel5.Controls.Add(this.ribbonBar5);
            this.ribbonPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ribbonPanel5.Location = new System.Drawing.Point(0, 56);
            this.ribbonPanel5.Name = "ribbonPanel5";
            this.ribbonPanel5.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.ribbonPanel5.Size = new System.Drawing.Size(1466, 102);
            this.ribbonPanel5.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonPanel5.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonPanel5.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonPanel5.TabIndex = 6;
            this.ribbonPanel5.Visible = false;
            // 
            // ribbonBar5
            // 
            this.ribbonBar5.AutoOverflowEnabled = true;
            this.ribbonBar5.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar5.ContainerControlProcessDialogKey = true;
            this.ribbonBar5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ribbonBar5.DragDropSupport = true;
            this.ribbonBar5.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.Btnsoftware,
            this.btnactivation,
            this.BtnAboutUs,
            this.BtnCallUs,
            this.BtnTutorialVideo,
            this.BtnSuggestion});
            this.ribbonBar5.Location = new System.Drawing.Point(3, 0);
            this.ribbonBar5.Name = "ribbonBar5";
            this.ribbonBar5.Size = new System.Drawing.Size(1460, 99);
            this.ribbonBar5.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ribbonBar5.TabIndex = 1;
            this.ribbonBar5.Text = "ribbonBar5";
            this.ribbonBar5.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar5.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar5.TitleVisible = false;
            // 
            // Btnsoftware
            // 
            this.Btnsoftware.AutoCollapseOnClick = false;
            this.Btnsoftware.CanCustomize = false;
            this.Btnsoftware.Image = global::TimeAttendanceUI.Properties.Resources.software_properties;
            this.Btnsoftware.ImagePaddingHorizontal = 55;
            this.Btnsoftware.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.Btnsoftware.Name = "Btnsoftware";
            this.Btnsoftware.SubItemsExpandWidth = 14;
            this.Btnsoftware.Text = "[مشخصات نرم افزار]";
            this.Btnsoftware.Click += new System.EventHandler(this.Btnsoftware_Click);
            // 
            // btnactivation
            // 
            this.btnactivation.AutoCollapseOnClick = false;
            this.btnactivation.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.btnactivation.CanCustomize = false;
            this.btnactivation.Image = global::TimeAttendanceUI.Properties.Resources.gnome_mime_application_pgp_keys;
            this.btnactivation.ImagePaddingHorizontal = 55;
            this.btnactivation.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.btnactivation.Name = "btnactivation";
            this.btnactivation.SubItemsExpandWidth = 14;
            this.btnactivation.Text = "[فعالسازی]";
            this.btnactivation.Click += new System.EventHandler(this.Btnactivation_Click);
            // 
            // BtnAboutUs
            // 
            this.BtnAboutUs.AutoCollapseOnClick = false;
            this.BtnAboutUs.CanCustomize = false;
            this.BtnAboutUs.Image = ((System.Drawing.Image)(resources.GetObject("BtnAboutUs.Image")));
            this.BtnAboutUs.ImagePaddingHorizontal = 55;
            this.BtnAboutUs.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnAboutUs.Name = "BtnAboutUs";
            this.BtnAboutUs.SubItemsExpandWidth = 14;
            this.BtnAboutUs.Text = "[درباره ما]";
            this.BtnAboutUs.Click += new System.EventHandler(this.BtnAboutUs_Click);
            // 
            // BtnCallUs
            // 
            this.BtnCallUs.AutoCollapseOnClick = false;
            this.BtnCallUs.CanCustomize = false;
            this.BtnCallUs.Image = ((System.Drawing.Image)(resources.GetObject("BtnCallUs.Image")));
            this.BtnCallUs.ImagePaddingHorizontal = 55;
            this.BtnCallUs.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnCallUs.Name = "BtnCallUs";
            this.BtnCallUs.SubItemsExpandWidth = 14;
            this.BtnCallUs.Text = "[تماس با ما]";
            this.BtnCallUs.Click += new System.EventHandler(this.BtnCallUs_Click);
            // 
            // BtnTutorialVideo
            // 
            this.BtnTutorialVideo.AutoCollapseOnClick = false;
            this.BtnTutorialVideo.CanCustomize = false;
            this.BtnTutorialVideo.Image = global::TimeAttendanceUI.Properties.Resources.training2;
            this.BtnTutorialVideo.ImagePaddingHorizontal = 55;
            this.BtnTutorialVideo.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnTutorialVideo.Name = "BtnTutorialVideo";
            this.BtnTutorialVideo.SubItemsExpandWidth = 14;
            this.BtnTutorialVideo.Text = "[فیلم های آموزشی]";
            this.BtnTutorialVideo.Click += new System.EventHandler(this.BtnTutorialVideo_Click);
            // 
            // BtnSuggestion
            // 
            this.BtnSuggestion.AutoCollapseOnClick = false;
            this.BtnSuggestion.CanCustomize = false;
            this.BtnSuggestion.Image = global::TimeAttendanceUI.Properties.Resources._1313214_2;
            this.BtnSuggestion.ImagePaddingHorizontal = 55;
            this.BtnSuggestion.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnSuggestion.Name = "BtnSuggestion";
            this.BtnSuggestion.SubItemsExpandWidth = 14;
            this.BtnSuggestion.Text = "[پیشنهاد / انتقاد]";
            // 
            // ribbonPanel6
            // 
            this.ribbonPanel6.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ribbonPanel6.Controls.Add(this.ribbonBar6);
            this.ribbonPanel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ribbonPanel6.Location = new System.Drawing.Point(0, 56);
            this.ribbonPanel6.Name = "ribbonPanel6";
            this.ribbonPanel6.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.ribbonPanel6.Size = new System.Drawing.Size(1466, 102);
            this.ribbonPanel6.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonPanel6.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonPanel6.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonPanel6.TabIndex = 7;
            this.ribbonPanel6.Visible = false;
            // 
            // ribbonBar6
            // 
            this.ribbonBar6.AutoOverflowEnabled = true;
            this.ribbonBar6.BackgroundMouseOverStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar6.ContainerControlProcessDialogKey = true;
            this.ribbonBar6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ribbonBar6.DragDropSupport = true;
            this.ribbonBar6.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.BtnRPTsaz,
            this.BtnRptAllTaradod,
            this.btnRptNotify,
            this.btnVacations,
            this.BtnTajmiVacations,
            this.BtnEndedGharardad});
            this.ribbonBar6.Location = new System.Drawing.Point(3, 0);
            this.ribbonBar6.Name = "ribbonBar6";
            this.ribbonBar6.Size = new System.Drawing.Size(1460, 99);
            this.ribbonBar6.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.ribbonBar6.TabIndex = 2;
            this.ribbonBar6.Text = "ribbonBar6";
            this.ribbonBar6.TitleStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar6.TitleStyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.ribbonBar6.TitleVisible = false;
            // 
            // BtnRPTsaz
            // 
            this.BtnRPTsaz.AutoCollapseOnClick = false;
            this.BtnRPTsaz.CanCustomize = false;
            this.BtnRPTsaz.Image = global::TimeAttendanceUI.Properties.Resources.rptsaz;
            this.BtnRPTsaz.ImagePaddingHorizontal = 55;
            this.BtnRPTsaz.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnRPTsaz.Name = "BtnRPTsaz";
            this.BtnRPTsaz.SubItemsExpandWidth = 14;
            this.BtnRPTsaz.Text = "[گزارش ساز پویا]";
            this.BtnRPTsaz.Click += new System.EventHandler(this.BtnRPTsaz_Click);
            // 
            // BtnRptAllTaradod
            // 
            this.BtnRptAllTaradod.AutoCollapseOnClick = false;
            this.BtnRptAllTaradod.CanCustomize = false;
            this.BtnRptAllTaradod.Image = global::TimeAttendanceUI.Properties.Resources.taradod1;
            this.BtnRptAllTaradod.ImagePaddingHorizontal = 80;
            this.BtnRptAllTaradod.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnRptAllTaradod.Name = "BtnRptAllTaradod";
            this.BtnRptAllTaradod.SubItemsExpandWidth = 14;
            this.BtnRptAllTaradod.Text = "[گزارش تردد کلیه کارکنان]";
            this.BtnRptAllTaradod.Click += new System.EventHandler(this.BtnRptAllTaradod_Click);
            // 
            // btnRptNotify
            // 
            this.btnRptNotify.AutoCollapseOnClick = false;
            this.btnRptNotify.CanCustomize = false;
            this.btnRptNotify.Image = global::TimeAttendanceUI.Properties.Resources.event2;
            this.btnRptNotify.ImagePaddingHorizontal = 80;
            this.btnRptNotify.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.btnRptNotify.Name = "btnRptNotify";
            this.btnRptNotify.SubItemsExpandWidth = 14;
            this.btnRptNotify.Text = "[پیام های حضور ]";
            this.btnRptNotify.Click += new System.EventHandler(this.BtnRptNotify_Click);
            // 
            // btnVacations
            // 
            this.btnVacations.AutoCollapseOnClick = false;
            this.btnVacations.CanCustomize = false;
            this.btnVacations.Image = global::TimeAttendanceUI.Properties.Resources.Vacations;
            this.btnVacations.ImagePaddingHorizontal = 50;
            this.btnVacations.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.btnVacations.Name = "btnVacations";
            this.btnVacations.Text = "[گزارش مرخصی ها]";
            this.btnVacations.Click += new System.EventHandler(this.BtnVacations_Click);
            // 
            // BtnTajmiVacations
            // 
            this.BtnTajmiVacations.AutoCollapseOnClick = false;
            this.BtnTajmiVacations.CanCustomize = false;
            this.BtnTajmiVacations.Image = global::TimeAttendanceUI.Properties.Resources.Vacations;
            this.BtnTajmiVacations.ImagePaddingHorizontal = 50;
            this.BtnTajmiVacations.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnTajmiVacations.Name = "BtnTajmiVacations";
            this.BtnTajmiVacations.Text = "[گزارش تجمیع مرخصی]";
            this.BtnTajmiVacations.Click += new System.EventHandler(this.BtnTajmiVacations_Click);
            // 
            // BtnEndedGharardad
            // 
            this.BtnEndedGharardad.AutoCollapseOnClick = false;
            this.BtnEndedGharardad.CanCustomize = false;
            this.BtnEndedGharardad.Image = global::TimeAttendanceUI.Properties.Resources.blue_package;
            this.BtnEndedGharardad.ImageListSizeSelection = DevComponents.DotNetBar.eButtonImageListSelection.Large;
            this.BtnEndedGharardad.ImagePaddingHorizontal = 50;
            this.BtnEndedGharardad.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnEndedGharardad.Name = "BtnEndedGharardad";
            this.BtnEndedGharardad.Stretch = true;
            this.BtnEndedGharardad.Text = "[قراردادهای منقضی]";
            this.BtnEndedGharardad.Click += new System.EventHandler(this.BtnEndedGharardad_Click);
            // 
            // ribbonTabItem1
            // 
            this.ribbonTabItem1.Checked = true;
            this.ribbonTabItem1.Name = "ribbonTabItem1";
            this.ribbonTabItem1.Panel = this.ribbonPanel1;
            this.ribbonTabItem1.SplitButton = true;
            this.ribbonTabItem1.Text = "[تعاریف]";
            // 
            // ribbonTabItem2
            // 
            this.ribbonTabItem2.Name = "ribbonTabItem2";
            this.ribbonTabItem2.Panel = this.ribbonPanel3;
            this.ribbonTabItem2.Text = "[حضور غیاب]";
            // 
            // ribbonTabItem3
            // 
            this.ribbonTabItem3.Name = "ribbonTabItem3";
            this.ribbonTabItem3.Panel = this.ribbonPanel2;
            this.ribbonTabItem3.Text = "[حقوق دستمزد]";
            // 
            // ribbonTabItem4
            // 
            this.ribbonTabItem4.Name = "ribbonTabItem4";
            this.ribbonTabItem4.Panel = this.ribbonPanel6;
            this.ribbonTabItem4.Text = "[گزارشات]";
            // 
            // ribbonTabItem5
            // 
            this.ribbonTabItem5.Name = "ribbonTabItem5";
            this.ribbonTabItem5.Panel = this.ribbonPanel4;
            this.ribbonTabItem5.Text = "[امکانات]";
            // 
            // ribbonTabItem6
            // 
            this.ribbonTabItem6.Name = "ribbonTabItem6";
            this.ribbonTabItem6.Panel = this.ribbonPanel5;
            this.ribbonTabItem6.Text = "[راهنما]";
            // 
            // ribbonTabItemSportClub
            // 
            this.ribbonTabItemSportClub.CanCustomize = false;
            this.ribbonTabItemSportClub.Name = "ribbonTabItemSportClub";
            this.ribbonTabItemSportClub.Panel = this.ribbonPanel7;
            this.ribbonTabItemSportClub.Shortcuts.Add((DevComponents.DotNetBar.eShortcut)(System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F12));
            this.ribbonTabItemSportClub.SplitButton = true;
            this.ribbonTabItemSportClub.Text = "[حضور و غیاب باشگاه]";
            this.ribbonTabItemSportClub.Visible = false;
            this.ribbonTabItemSportClub.Click += new System.EventHandler(this.ribbonTabItemSportClub_Click);
            this.ribbonTabItemSportClub.DoubleClick += new System.EventHandler(this.ribbonTabItemSportClub_DoubleClick);
            this.ribbonTabItemSportClub.ExpandChange += new System.EventHandler(this.ribbonTabItemSportClub_ExpandChange);
            // 
            // ribbonTabItemSMS
            // 
            this.ribbonTabItemSMS.Name = "ribbonTabItemSMS";
            this.ribbonTabItemSMS.Panel = this.ribbonPanel8;
            this.ribbonTabItemSMS.Text = "مدیریت پیام ها";
            // 
            // BtnLogOnManage
            // 
            this.BtnLogOnManage.ImagePaddingHorizontal = 25;
            this.BtnLogOnManage.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.BtnLogOnManage.Name = "BtnLogOnManage";
            this.BtnLogOnManage.SubItemsExpandWidth = 14;
            this.BtnLogOnManage.Text = "[تردد مدیران]";
            // 
            // BtnLogOnPersonel
            // 
            this.BtnLogOnPersonel.ImagePaddingHorizontal = 15;
            this.BtnLogOnPersonel.Name = "BtnLogOnPersonel";
            this.BtnLogOnPersonel.SubItemsExpandWidth = 14;
            this.BtnLogOnPersonel.Text = "[تردد پرسنل]";
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.notifyIcon1.BalloonTipText = "[سامانه نمونه]";
            this.notifyIcon1.BalloonTipTitle = "[نرم افزار حضور و غیاب1]";
            this.notifyIcon1.ContextMenuStrip = this.NotifyContextMenue;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "[حضور غیاب سامانه نمونه]";
            this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
            // 
            // NotifyContextMenue
            // 
            this.NotifyContextMenue.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMSOpenProgram,
            this.toolStripSeparator2,
            this.CMSAboutUS,
            this.toolStripSeparator1,
            this.CMSExitProgram});
            this.NotifyContextMenue.Name = "NotifyContextMenue";
            this.NotifyContextMenue.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.NotifyContextMenue.Size = new System.Drawing.Size(177, 82);
            // 
            // CMSOpenProgram
            // 
            this.CMSOpenProgram.Name = "CMSOpenProgram";
            this.CMSOpenProgram.Size = new System.Drawing.Size(176, 22);
            this.CMSOpenProgram.Text = "[باز کردن برنامه]";
            this.CMSOpenProgram.Click += new System.EventHandler(this.CMSOpenProgram_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(173, 6);
            // 
            // CMSAboutUS
            // 
            this.CMSAboutUS.Name = "CMSAboutUS";
            this.CMSAboutUS.Size = new System.Drawing.Size(176, 22);
            this.CMSAboutUS.Text = "درباره ما";
            this.CMSAboutUS.Click += new System.EventHandler(this.CMSAboutUS_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(173, 6);
            // 
            // CMSExitProgram
            // 
            this.CMSExitProgram.Name = "CMSExitProgram";
            this.CMSExitProgram.Size = new System.Drawing.Size(176, 22);
            this.CMSExitProgram.Text = "[خروج کامل از برنامه]";
            this.CMSExitProgram.Click += new System.EventHandler(this.CMSExitProgram_Click);
            // 
            // timerStopNotification
            // 
            this.timerStopNotification.Interval = 2000;
            // 
            // buttonItem3
            // 
            this.buttonItem3.Image = global::TimeAttendanceUI.Properties.Resources.Enroll;
            this.buttonItem3.ImagePaddingHorizontal = 60;
            this.buttonItem3.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItem3.Name = "buttonItem3";
            this.buttonItem3.SubItemsExpandWidth = 14;
            this.buttonItem3.Text = "[گزارش  تردد]";
            // 
            // buttonItem2
            // 
            this.buttonItem2.Image = ((System.Drawing.Image)(resources.GetObject("buttonItem2.Image")));
            this.buttonItem2.ImagePaddingHorizontal = 55;
            this.buttonItem2.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItem2.Name = "buttonItem2";
            this.buttonItem2.SubItemsExpandWidth = 14;
            this.buttonItem2.Text = "[تماس با ما]";
            // 
            // btnNotifyMe
            // 
            this.btnNotifyMe.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnNotifyMe.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNotifyMe.BackColor = System.Drawing.Color.Transparent;
            this.btnNotifyMe.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnNotifyMe.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.btnNotifyMe.Image = global::TimeAttendanceUI.Properties.Resources.AuditIcon2;
            this.btnNotifyMe.Location = new System.Drawing.Point(1541, 267);
            this.btnNotifyMe.Name = "btnNotifyMe";
            this.btnNotifyMe.Size = new System.Drawing.Size(30, 28);
            this.btnNotifyMe.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnNotifyMe.TabIndex = 9;
            this.btnNotifyMe.Tooltip = "پیامهای نرم افزار حضور";
            this.btnNotifyMe.Visible = false;
            this.btnNotifyMe.Click += new System.EventHandler(this.BtnNotifyMe_Click);
            // 
            // timerReadNotify
            // 
            this.timerReadNotify.Interval = 750;
            // 
            // timerLock
            // 
            this.timerLock.Interval = 10000;
            this.timerLock.Tick += new System.EventHandler(this.TimerLock_Tick);
            // 
            // LanguageLable
            // 
            this.LanguageLable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.LanguageLable.AutoSize = true;
            this.LanguageLable.BackColor = System.Drawing.Color.LightSteelBlue;
            this.LanguageLable.LinkColor = System.Drawing.Color.Black;
            this.LanguageLable.Location = new System.Drawing.Point(207, 709);
            this.LanguageLable.Name = "LanguageLable";
            this.LanguageLable.Size = new System.Drawing.Size(10, 13);
            this.LanguageLable.TabIndex = 10;
            this.LanguageLable.TabStop = true;
            this.LanguageLable.Text = " ";
            this.LanguageLable.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LanguageLable_LinkClicked);
            // 
            // monthCalendarX1
            // 
            this.monthCalendarX1.BackColor = System.Drawing.Color.White;
            this.monthCalendarX1.BoldedDayForeColor = System.Drawing.Color.Blue;
            this.monthCalendarX1.BorderColor = System.Drawing.Color.White;
            this.monthCalendarX1.CalendarType = BehComponents.CalendarTypes.Shamsi;
            this.monthCalendarX1.DayRectTickness = 2F;
            this.monthCalendarX1.DaysBackColor = System.Drawing.Color.White;
            this.monthCalendarX1.DaysFont = new System.Drawing.Font("B Homa", 9F, System.Drawing.FontStyle.Bold);
            this.monthCalendarX1.DaysForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.monthCalendarX1.EnglishAnnuallyBoldedDates = new System.DateTime[0];
            this.monthCalendarX1.EnglishBoldedDates = new System.DateTime[0];
            this.monthCalendarX1.EnglishHolidayDates = new System.DateTime[0];
            this.monthCalendarX1.EnglishMonthlyBoldedDates = new System.DateTime[0];
            this.monthCalendarX1.HolidayForeColor = System.Drawing.Color.Red;
            this.monthCalendarX1.HolidayWeekly = BehComponents.MonthCalendarX.DayOfWeekForHoliday.Friday;
            this.monthCalendarX1.LineWeekColor = System.Drawing.Color.Black;
            this.monthCalendarX1.Location = new System.Drawing.Point(0, 169);
            this.monthCalendarX1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.monthCalendarX1.Name = "monthCalendarX1";
            this.monthCalendarX1.PersianAnnuallyBoldedDates = new BehComponents.PersianDateTime[0];
            this.monthCalendarX1.PersianBoldedDates = new BehComponents.PersianDateTime[0];
            this.monthCalendarX1.PersianHolidayDates = new BehComponents.PersianDateTime[0];
            this.monthCalendarX1.PersianMonthlyBoldedDates = new BehComponents.PersianDateTime[0];
            this.monthCalendarX1.ShowToday = true;
            this.monthCalendarX1.ShowTodayRect = true;
            this.monthCalendarX1.ShowToolTips = true;
            this.monthCalendarX1.ShowTrailing = true;
            this.monthCalendarX1.Size = new System.Drawing.Size(200, 200);
            this.monthCalendarX1.Style_DaysButton = BehComponents.ButtonX.ButtonStyles.SquareNoRadius;
            this.monthCalendarX1.Style_GotoTodayButton = BehComponents.ButtonX.ButtonStyles.SquareWhiteShiniy;
            this.monthCalendarX1.Style_MonthButton = BehComponents.ButtonX.ButtonStyles.SquareWhiteShiniy;
            this.monthCalendarX1.Style_NextMonthButton = BehComponents.ButtonX.ButtonStyles.SquareWhiteShiniy;
            this.monthCalendarX1.Style_PreviousMonthButton = BehComponents.ButtonX.ButtonStyles.SquareWhiteShiniy;
            this.monthCalendarX1.Style_YearButton = BehComponents.ButtonX.ButtonStyles.SquareWhiteShiniy;
            this.monthCalendarX1.TabIndex = 11;
            this.monthCalendarX1.TitleBackColor = System.Drawing.Color.White;
            this.monthCalendarX1.TitleFont = new System.Drawing.Font("Tahoma", 8.25F);
            this.monthCalendarX1.TitleForeColor = System.Drawing.Color.Black;
            this.monthCalendarX1.TodayBackColor = System.Drawing.Color.LightGray;
            this.monthCalendarX1.TodayFont = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.monthCalendarX1.TodayForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.monthCalendarX1.TodayRectColor = System.Drawing.Color.White;
            this.monthCalendarX1.TodayRectTickness = 2F;
            this.monthCalendarX1.TrailingForeColor = System.Drawing.Color.DarkGray;
            this.monthCalendarX1.Visible = false;
            this.monthCalendarX1.WeekDaysBackColor = System.Drawing.Color.White;
            this.monthCalendarX1.WeekDaysFont = new System.Drawing.Font("Tahoma", 8.25F);
            this.monthCalendarX1.WeekDaysForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.monthCalendarX1.WeekStartsOn = BehComponents.MonthCalendarX.WeekDays.Saturday;
            this.monthCalendarX1.SelectedDateChanged += new BehComponents.MonthCalendarX.OnSelectedDateChanged(this.MonthCalendarX1_SelectedDateChanged);
            this.monthCalendarX1.Load += new System.EventHandler(this.MonthCalendarX1_Load);
            // 
            // TbxMonasebat
            // 
            this.TbxMonasebat.BackColor = System.Drawing.Color.White;
            this.TbxMonasebat.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TbxMonasebat.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.TbxMonasebat.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.TbxMonasebat.Location = new System.Drawing.Point(0, 370);
            this.TbxMonasebat.Multiline = true;
            this.TbxMonasebat.Name = "TbxMonasebat";
            this.TbxMonasebat.ReadOnly = true;
            this.TbxMonasebat.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.TbxMonasebat.Size = new System.Drawing.Size(200, 52);
            this.TbxMonasebat.TabIndex = 12;
            this.TbxMonasebat.Visible = false;
            // 
            // ucCacheStatus1
            // 
            this.ucCacheStatus1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ucCacheStatus1.BackColor = System.Drawing.Color.White;
            this.ucCacheStatus1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ucCacheStatus1.ContextGuid = null;
            this.ucCacheStatus1.Font = new System.Drawing.Font("B Titr", 11.25F, System.Drawing.FontStyle.Bold);
            this.ucCacheStatus1.Location = new System.Drawing.Point(1541, 199);
            this.ucCacheStatus1.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.ucCacheStatus1.Name = "ucCacheStatus1";
            this.ucCacheStatus1.ShowStatusMenu = false;
            this.ucCacheStatus1.Size = new System.Drawing.Size(30, 28);
            this.ucCacheStatus1.TabIndex = 13;
            // 
            // ImgBazsazi
            // 
            this.ImgBazsazi.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ImgBazsazi.BackColor = System.Drawing.Color.Transparent;
            this.ImgBazsazi.Image = ((System.Drawing.Image)(resources.GetObject("ImgBazsazi.Image")));
            this.ImgBazsazi.Location = new System.Drawing.Point(1539, 338);
            this.ImgBazsazi.Name = "ImgBazsazi";
            this.ImgBazsazi.Size = new System.Drawing.Size(34, 32);
            this.ImgBazsazi.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.ImgBazsazi.TabIndex = 14;
            this.ImgBazsazi.TabStop = false;
            this.ImgBazsazi.Visible = false;
            // 
            // ImgRecovery
            // 
            this.ImgRecovery.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ImgRecovery.BackColor = System.Drawing.Color.Transparent;
            this.ImgRecovery.Image = ((System.Drawing.Image)(resources.GetObject("ImgRecovery.Image")));
            this.ImgRecovery.Location = new System.Drawing.Point(1539, 299);
            this.ImgRecovery.Name = "ImgRecovery";
            this.ImgRecovery.Size = new System.Drawing.Size(34, 34);
            this.ImgRecovery.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.ImgRecovery.TabIndex = 14;
            this.ImgRecovery.TabStop = false;
            this.ImgRecovery.UseWaitCursor = true;
            this.ImgRecovery.Visible = false;
            // 
            // DgridReportDevices
            // 
            this.DgridReportDevices.AllowUserToAddRows = false;
            this.DgridReportDevices.AllowUserToDeleteRows = false;
            this.DgridReportDevices.AllowUserToOrderColumns = true;
            this.DgridReportDevices.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DgridReportDevices.AutoGenerateColumns = false;
            this.DgridReportDevices.BackgroundColor = System.Drawing.Color.White;
            this.DgridReportDevices.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DgridReportDevices.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.DgridReportDevices.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DgridReportDevices.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.termTypeDataGridViewTextBoxColumn,
            this.serialNumberDataGridViewTextBoxColumn,
            this.LogType,
            this.transactionIDDataGridViewTextBoxColumn,
            this.logTimeDataGridViewTextBoxColumn,
            this.userIDDataGridViewTextBoxColumn,
            this.ModifiedDate});
            this.DgridReportDevices.DataSource = this.deviceEventsEntityBindingSource;
            this.DgridReportDevices.GridColor = System.Drawing.Color.White;
            this.DgridReportDevices.Location = new System.Drawing.Point(729, 475);
            this.DgridReportDevices.Name = "DgridReportDevices";
            this.DgridReportDevices.ReadOnly = true;
            this.DgridReportDevices.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.DgridReportDevices.Size = new System.Drawing.Size(803, 226);
            this.DgridReportDevices.TabIndex = 47;
            // 
            // termTypeDataGridViewTextBoxColumn
            // 
            this.termTypeDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.termTypeDataGridViewTextBoxColumn.DataPropertyName = "termType";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.termTypeDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle2;
            this.termTypeDataGridViewTextBoxColumn.HeaderText = "نام دستگاه";
            this.termTypeDataGridViewTextBoxColumn.MinimumWidth = 100;
            this.termTypeDataGridViewTextBoxColumn.Name = "termTypeDataGridViewTextBoxColumn";
            this.termTypeDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // serialNumberDataGridViewTextBoxColumn
            // 
            this.serialNumberDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.serialNumberDataGridViewTextBoxColumn.DataPropertyName = "serialNumber";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.serialNumberDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle3;
            this.serialNumberDataGridViewTextBoxColumn.HeaderText = "سریال دستگاه";
            this.serialNumberDataGridViewTextBoxColumn.MinimumWidth = 120;
            this.serialNumberDataGridViewTextBoxColumn.Name = "serialNumberDataGridViewTextBoxColumn";
            this.serialNumberDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // LogType
            // 
            this.LogType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.LogType.DataPropertyName = "LogType";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.LogType.DefaultCellStyle = dataGridViewCellStyle4;
            this.LogType.HeaderText = "نوع لاگ";
            this.LogType.MinimumWidth = 100;
            this.LogType.Name = "LogType";
            this.LogType.ReadOnly = true;
            this.LogType.Visible = false;
            // 
            // transactionIDDataGridViewTextBoxColumn
            // 
            this.transactionIDDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.transactionIDDataGridViewTextBoxColumn.DataPropertyName = "transactionID";
            this.transactionIDDataGridViewTextBoxColumn.HeaderText = "شماره لاگ";
            this.transactionIDDataGridViewTextBoxColumn.MinimumWidth = 50;
            this.transactionIDDataGridViewTextBoxColumn.Name = "transactionIDDataGridViewTextBoxColumn";
            this.transactionIDDataGridViewTextBoxColumn.ReadOnly = true;
            this.transactionIDDataGridViewTextBoxColumn.Visible = false;
            // 
            // logTimeDataGridViewTextBoxColumn
            // 
            this.logTimeDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.logTimeDataGridViewTextBoxColumn.DataPropertyName = "logTime";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.Format = "yyyy/MM/dd/ HH:mm:ss";
            this.logTimeDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle5;
            this.logTimeDataGridViewTextBoxColumn.HeaderText = "زمان تردد";
            this.logTimeDataGridViewTextBoxColumn.MinimumWidth = 135;
            this.logTimeDataGridViewTextBoxColumn.Name = "logTimeDataGridViewTextBoxColumn";
            this.logTimeDataGridViewTextBoxColumn.ReadOnly = true;
            this.logTimeDataGridViewTextBoxColumn.Width = 135;
            // 
            // userIDDataGridViewTextBoxColumn
            // 
            this.userIDDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.userIDDataGridViewTextBoxColumn.DataPropertyName = "userID";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.userIDDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle6;
            this.userIDDataGridViewTextBoxColumn.HeaderText = "کد شخص";
            this.userIDDataGridViewTextBoxColumn.MinimumWidth = 45;
            this.userIDDataGridViewTextBoxColumn.Name = "userIDDataGridViewTextBoxColumn";
            this.userIDDataGridViewTextBoxColumn.ReadOnly = true;
            this.userIDDataGridViewTextBoxColumn.Width = 45;
            // 
            // ModifiedDate
            // 
            this.ModifiedDate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.ModifiedDate.DataPropertyName = "ModifiedDate";
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle7.Format = "yyyy/MM/dd/ HH:mm:ss";
            dataGridViewCellStyle7.NullValue = null;
            this.ModifiedDate.DefaultCellStyle = dataGridViewCellStyle7;
            this.ModifiedDate.HeaderText = "زمان ثبت";
            this.ModifiedDate.MinimumWidth = 140;
            this.ModifiedDate.Name = "ModifiedDate";
            this.ModifiedDate.ReadOnly = true;
            this.ModifiedDate.Width = 140;
            // 
            // deviceEventsEntityBindingSource
            // 
            this.deviceEventsEntityBindingSource.DataSource = typeof(TimeAttendanceDAL.Utility.DeviceEventsEntity);
            // 
            // DgridLastTaradods
            // 
            this.DgridLastTaradods.AllowUserToAddRows = false;
            this.DgridLastTaradods.AllowUserToDeleteRows = false;
            dataGridViewCellStyle8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.DgridLastTaradods.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle8;
            this.DgridLastTaradods.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.DgridLastTaradods.AutoGenerateColumns = false;
            this.DgridLastTaradods.BackgroundColor = System.Drawing.SystemColors.Window;
            this.DgridLastTaradods.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle9.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle9.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle9.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle9.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DgridLastTaradods.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle9;
            this.DgridLastTaradods.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DgridLastTaradods.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DgDatetimeLogM,
            this.DgDeviceName,
            this.DgPersonNo,
            this.DgPersonFullName,
            this.DgDateCalture,
            this.DgGharardadEndDate,
            this.DgGharardadStatusName,
            this.DgTrafficTypeName,
            this.DgPersonId});
            this.DgridLastTaradods.DataSource = this.logOnPersonelTopLastTaradodsBindingSource;
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle10.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle10.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle10.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle10.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle10.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle10.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DgridLastTaradods.DefaultCellStyle = dataGridViewCellStyle10;
            this.DgridLastTaradods.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.DgridLastTaradods.Location = new System.Drawing.Point(0, 475);
            this.DgridLastTaradods.Name = "DgridLastTaradods";
            this.DgridLastTaradods.ReadOnly = true;
            dataGridViewCellStyle11.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle11.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle11.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle11.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle11.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle11.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DgridLastTaradods.RowHeadersDefaultCellStyle = dataGridViewCellStyle11;
            this.DgridLastTaradods.RowHeadersVisible = false;
            this.DgridLastTaradods.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DgridLastTaradods.Size = new System.Drawing.Size(729, 225);
            this.DgridLastTaradods.TabIndex = 54;
            this.DgridLastTaradods.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DgridLastTaradods_CellDoubleClick);
            // 
            // DgDatetimeLogM
            // 
            this.DgDatetimeLogM.DataPropertyName = "DateTimeLogM";
            this.DgDatetimeLogM.HeaderText = "DateTimeLogM";
            this.DgDatetimeLogM.Name = "DgDatetimeLogM";
            this.DgDatetimeLogM.ReadOnly = true;
            this.DgDatetimeLogM.Visible = false;
            // 
            // DgDeviceName
            // 
            this.DgDeviceName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCellsExceptHeader;
            this.DgDeviceName.DataPropertyName = "DeviceName";
            this.DgDeviceName.HeaderText = "نام دستگاه";
            this.DgDeviceName.MinimumWidth = 50;
            this.DgDeviceName.Name = "DgDeviceName";
            this.DgDeviceName.ReadOnly = true;
            this.DgDeviceName.Width = 50;
            // 
            // DgPersonNo
            // 
            this.DgPersonNo.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DgPersonNo.DataPropertyName = "personNo";
            dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DgPersonNo.DefaultCellStyle = dataGridViewCellStyle12;
            this.DgPersonNo.HeaderText = "کد شخص";
            this.DgPersonNo.MinimumWidth = 30;
            this.DgPersonNo.Name = "DgPersonNo";
            this.DgPersonNo.ReadOnly = true;
            this.DgPersonNo.Width = 77;
            // 
            // DgPersonFullName
            // 
            this.DgPersonFullName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.DgPersonFullName.DataPropertyName = "PersonFullName";
            this.DgPersonFullName.HeaderText = "نام شخص";
            this.DgPersonFullName.MinimumWidth = 100;
            this.DgPersonFullName.Name = "DgPersonFullName";
            this.DgPersonFullName.ReadOnly = true;
            this.DgPersonFullName.ToolTipText = "دوبار کلیک=مشاهده گزارش";
            // 
            // DgDateCalture
            // 
            this.DgDateCalture.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.DgDateCalture.DataPropertyName = "dateCalture";
            this.DgDateCalture.HeaderText = "زمان تردد";
            this.DgDateCalture.MinimumWidth = 120;
            this.DgDateCalture.Name = "DgDateCalture";
            this.DgDateCalture.ReadOnly = true;
            this.DgDateCalture.Width = 120;
            // 
            // DgGharardadEndDate
            // 
            this.DgGharardadEndDate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DgGharardadEndDate.DataPropertyName = "GharardadEndDateClature";
            this.DgGharardadEndDate.HeaderText = "پایان قرارداد";
            this.DgGharardadEndDate.Name = "DgGharardadEndDate";
            this.DgGharardadEndDate.ReadOnly = true;
            this.DgGharardadEndDate.Width = 89;
            // 
            // DgGharardadStatusName
            // 
            this.DgGharardadStatusName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DgGharardadStatusName.DataPropertyName = "GharardadStatusName";
            this.DgGharardadStatusName.HeaderText = "وضعیت قرارداد";
            this.DgGharardadStatusName.Name = "DgGharardadStatusName";
            this.DgGharardadStatusName.ReadOnly = true;
            // 
            // DgTrafficTypeName
            // 
            this.DgTrafficTypeName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.DgTrafficTypeName.DataPropertyName = "TrafficTypeName";
            this.DgTrafficTypeName.HeaderText = "نوع تردد";
            this.DgTrafficTypeName.MinimumWidth = 50;
            this.DgTrafficTypeName.Name = "DgTrafficTypeName";
            this.DgTrafficTypeName.ReadOnly = true;
            this.DgTrafficTypeName.Visible = false;
            // 
            // DgPersonId
            // 
            this.DgPersonId.DataPropertyName = "personId";
            this.DgPersonId.HeaderText = "personId";
            this.DgPersonId.Name = "DgPersonId";
            this.DgPersonId.ReadOnly = true;
            this.DgPersonId.Visible = false;
            // 
            // logOnPersonelTopLastTaradodsBindingSource
            // 
            this.logOnPersonelTopLastTaradodsBindingSource.DataSource = typeof(TimeAttendanceDAL.Dal.Taradod.LogOnPersonelTopLastTaradods);
            // 
            // ucLkExpireDisplay1
            // 
            this.ucLkExpireDisplay1.BackColor = System.Drawing.Color.Transparent;
            this.ucLkExpireDisplay1.Location = new System.Drawing.Point(1, 135);
            this.ucLkExpireDisplay1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ucLkExpireDisplay1.Name = "ucLkExpireDisplay1";
            this.ucLkExpireDisplay1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucLkExpireDisplay1.Size = new System.Drawing.Size(284, 28);
            this.ucLkExpireDisplay1.TabIndex = 124;
            // 
            // ucNotificationViewer1
            // 
            this.ucNotificationViewer1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucNotificationViewer1.BackColor = System.Drawing.Color.Transparent;
            this.ucNotificationViewer1.Location = new System.Drawing.Point(285, 135);
            this.ucNotificationViewer1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ucNotificationViewer1.MonasebatView = true;
            this.ucNotificationViewer1.Name = "ucNotificationViewer1";
            this.ucNotificationViewer1.NewsView = true;
            this.ucNotificationViewer1.NotificationSource = PacketParser.Entities.ENSource.TimeAttendance;
            this.ucNotificationViewer1.NotificationView = true;
            this.ucNotificationViewer1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucNotificationViewer1.Size = new System.Drawing.Size(1294, 28);
            this.ucNotificationViewer1.TabIndex = 131;
            // 
            // ucStatuse1
            // 
            this.ucStatuse1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ucStatuse1.Location = new System.Drawing.Point(0, 701);
            this.ucStatuse1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ucStatuse1.Name = "ucStatuse1";
            this.ucStatuse1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucStatuse1.Size = new System.Drawing.Size(1579, 29);
            this.ucStatuse1.TabIndex = 3;
            // 
            // ucMain1
            // 
            this.ucMain1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucMain1.ContextMenuStrip = this.contextMenuStrip1;
            this.ucMain1.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucMain1.Location = new System.Drawing.Point(-38, 135);
            this.ucMain1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ucMain1.Name = "ucMain1";
            this.ucMain1.Size = new System.Drawing.Size(1570, 571);
            this.ucMain1.TabIndex = 8;
            // 
            // timerStartPayamak
            // 
            this.timerStartPayamak.Enabled = true;
            this.timerStartPayamak.Interval = 60000;
            this.timerStartPayamak.Tick += new System.EventHandler(this.TimerStartPayamak_Tick);
            // 
            // timerRefreshCalendar
            // 
            this.timerRefreshCalendar.Enabled = true;
            this.timerRefreshCalendar.Interval = 30000;
            this.timerRefreshCalendar.Tick += new System.EventHandler(this.timerRefreshCalendar_Tick);
            // 
            // ucPayamakServiceStatus1
            // 
            this.ucPayamakServiceStatus1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ucPayamakServiceStatus1.BackColor = System.Drawing.Color.Transparent;
            this.ucPayamakServiceStatus1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ucPayamakServiceStatus1.ContextGuid = null;
            this.ucPayamakServiceStatus1.Location = new System.Drawing.Point(1541, 168);
            this.ucPayamakServiceStatus1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ucPayamakServiceStatus1.Name = "ucPayamakServiceStatus1";
            this.ucPayamakServiceStatus1.Owner = null;
            this.ucPayamakServiceStatus1.Size = new System.Drawing.Size(30, 28);
            this.ucPayamakServiceStatus1.TabIndex = 138;
            this.ucPayamakServiceStatus1.Visible = false;
            // 
            // linkLabelGetOtherVeraion
            // 
            this.linkLabelGetOtherVeraion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.linkLabelGetOtherVeraion.BackColor = System.Drawing.Color.Transparent;
            this.linkLabelGetOtherVeraion.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.linkLabelGetOtherVeraion.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.linkLabelGetOtherVeraion.LinkColor = System.Drawing.Color.OrangeRed;
            this.linkLabelGetOtherVeraion.Location = new System.Drawing.Point(0, 163);
            this.linkLabelGetOtherVeraion.Name = "linkLabelGetOtherVeraion";
            this.linkLabelGetOtherVeraion.Padding = new System.Windows.Forms.Padding(5);
            this.linkLabelGetOtherVeraion.Size = new System.Drawing.Size(1532, 27);
            this.linkLabelGetOtherVeraion.TabIndex = 0;
            this.linkLabelGetOtherVeraion.TabStop = true;
            this.linkLabelGetOtherVeraion.Text = "مشتری گرامی: این نسخه از نرم افزار فاقد پشتیبانی است. جهت مشاهده نسخه های مشمول" +
    " پشتیبانی، کلیک کنید";
            this.linkLabelGetOtherVeraion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.linkLabelGetOtherVeraion.Visible = false;
            this.linkLabelGetOtherVeraion.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // BtnShowEventLog
            // 
            this.BtnShowEventLog.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnShowEventLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnShowEventLog.BackColor = System.Drawing.Color.Transparent;
            this.BtnShowEventLog.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnShowEventLog.FadeEffect = false;
            this.BtnShowEventLog.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.BtnShowEventLog.Image = ((System.Drawing.Image)(resources.GetObject("BtnShowEventLog.Image")));
            this.BtnShowEventLog.Location = new System.Drawing.Point(1541, 234);
            this.BtnShowEventLog.Name = "BtnShowEventLog";
            this.BtnShowEventLog.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor(2);
            this.BtnShowEventLog.Size = new System.Drawing.Size(30, 28);
            this.BtnShowEventLog.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnShowEventLog.TabIndex = 139;
            this.BtnShowEventLog.Tooltip = "نمایش رخدادهای خطای لاگ ویندوز";
            this.BtnShowEventLog.Click += new System.EventHandler(this.BtnShowEventLog_Click);
            // 
            // BtnPayamak
            // 
            this.BtnPayamak.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnPayamak.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnPayamak.BackColor = System.Drawing.Color.Transparent;
            this.BtnPayamak.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnPayamak.FadeEffect = false;
            this.BtnPayamak.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.BtnPayamak.Image = global::TimeAttendanceUI.Properties.Resources.PayamakDisabled;
            this.BtnPayamak.ImageFixedSize = new System.Drawing.Size(30, 28);
            this.BtnPayamak.Location = new System.Drawing.Point(1541, 168);
            this.BtnPayamak.Name = "BtnPayamak";
            this.BtnPayamak.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor(2);
            this.BtnPayamak.Size = new System.Drawing.Size(30, 28);
            this.BtnPayamak.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnPayamak.TabIndex = 140;
            this.BtnPayamak.Tooltip = "سرویس پیامک فعال نیست";
            // 
            // BtnSignalR
            // 
            this.BtnSignalR.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnSignalR.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnSignalR.BackColor = System.Drawing.Color.Transparent;
            this.BtnSignalR.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnSignalR.FadeEffect = false;
            this.BtnSignalR.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.BtnSignalR.Image = global::TimeAttendanceUI.Properties.Resources.SignalRDisabled;
            this.BtnSignalR.ImageFixedSize = new System.Drawing.Size(28, 28);
            this.BtnSignalR.Location = new System.Drawing.Point(1541, 199);
            this.BtnSignalR.Name = "BtnSignalR";
            this.BtnSignalR.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor(2);
            this.BtnSignalR.Size = new System.Drawing.Size(30, 28);
            this.BtnSignalR.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnSignalR.TabIndex = 141;
            this.BtnSignalR.Tooltip = "سرویس ارتباط با سرور فعال نیست";
            // 
            // pictureBoxLoading
            // 
            this.pictureBoxLoading.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxLoading.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBoxLoading.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBoxLoading.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxLoading.Location = new System.Drawing.Point(1382, 163);
            this.pictureBoxLoading.Name = "pictureBoxLoading";
            this.pictureBoxLoading.Size = new System.Drawing.Size(150, 150);
            this.pictureBoxLoading.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxLoading.TabIndex = 142;
            this.pictureBoxLoading.TabStop = false;
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1579, 730);
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Controls.Add(this.pictureBoxLoading);
            this.Controls.Add(this.monthCalendarX1);
            this.Controls.Add(this.BtnPayamak);
            this.Controls.Add(this.BtnShowEventLog);
            this.Controls.Add(this.ImgRecovery);
            this.Controls.Add(this.ImgBazsazi);
            this.Controls.Add(this.linkLabelGetOtherVeraion);
            this.Controls.Add(this.ucPayamakServiceStatus1);
            this.Controls.Add(this.ucNotificationViewer1);
            this.Controls.Add(this.ucLkExpireDisplay1);
            this.Controls.Add(this.TbxMonasebat);
            this.Controls.Add(this.btnNotifyMe);
            this.Controls.Add(this.DgridLastTaradods);
            this.Controls.Add(this.DgridReportDevices);
            this.Controls.Add(this.ucCacheStatus1);
            this.Controls.Add(this.LanguageLable);
            this.Controls.Add(this.ribbonControl1);
            this.Controls.Add(this.ucStatuse1);
            this.Controls.Add(this.ucMain1);
            this.Controls.Add(this.BtnSignalR);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[نـــــرم افــزار جــــــامع حضـــــور غـیـاب و حـــقـوق دسـتــــمـزد سامانه" +
    " نمونه]*";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FRMMain_FormClosing);
            this.Load += new System.EventHandler(this.FRMMain_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMMain_KeyDown);
            this.ribbonControl1.ResumeLayout(false);
            this.ribbonControl1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ribbonPanel1.ResumeLayout(false);
            this.ribbonPanel3.ResumeLayout(false);
            this.ribbonPanel2.ResumeLayout(false);
            this.ribbonPanel4.ResumeLayout(false);
            this.ribbonPanel7.ResumeLayout(false);
            this.ribbonPanel8.ResumeLayout(false);
            this.ribbonPanel5.ResumeLayout(false);
            this.ribbonPanel6.ResumeLayout(false);
            this.NotifyContextMenue.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ImgBazsazi)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ImgRecovery)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DgridReportDevices)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deviceEventsEntityBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DgridLastTaradods)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.logOnPersonelTopLastTaradodsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLoading)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
