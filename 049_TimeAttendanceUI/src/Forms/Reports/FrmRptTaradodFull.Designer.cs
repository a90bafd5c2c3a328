namespace TimeAttendanceUI.Forms.Reports
{
    partial class FrmRptTaradodFull
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

#if OTHER_VERSION // repeats the Dispose of FrmRptTaradodFull.TypeMenuAndClosing.cs, the fuller one (built)
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
#endif

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle17 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle18 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle19 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle20 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle21 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle22 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle23 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle24 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle25 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmRptTaradodFull));
            this.CMS = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.CmsEditTaradod = new System.Windows.Forms.ToolStripMenuItem();
            this.CMS_DeleteAttendance = new System.Windows.Forms.ToolStripMenuItem();
            this.CMS_ChangeTypeTaradod = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.CmsRequestedVacationHourly = new System.Windows.Forms.ToolStripMenuItem();
            this.CMS_InsertMorakhasi = new System.Windows.Forms.ToolStripMenuItem();
            this.CMS_Morakhasi_Daily = new System.Windows.Forms.ToolStripMenuItem();
            this.CMS_GharadadList = new System.Windows.Forms.ToolStripMenuItem();
            this.CmsViewGharardadOfThisPerson = new System.Windows.Forms.ToolStripMenuItem();
            this.CMS_ShiftList = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.CMS_PersonInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.EditManagementToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CMEK = new System.Windows.Forms.ToolStripMenuItem();
            this.CMKK = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.CMMission = new System.Windows.Forms.ToolStripMenuItem();
            this.CMVacation = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.CMFriday = new System.Windows.Forms.ToolStripMenuItem();
            this.CMSNobatkari1 = new System.Windows.Forms.ToolStripMenuItem();
            this.CMSNobatkari2 = new System.Windows.Forms.ToolStripMenuItem();
            this.CMSNobatkari3 = new System.Windows.Forms.ToolStripMenuItem();
            this.CMAbsent = new System.Windows.Forms.ToolStripMenuItem();
            this.CMNight = new System.Windows.Forms.ToolStripMenuItem();
            this.TaradodFullDetViewbindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.personBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.DGrid = new System.Windows.Forms.DataGridView();
            this.DG_Index = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_Dayofweek = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_TaradodStatusName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ShiftTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_Hozor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_EzafeKar = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_KasreKar = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ManulaEzafeKarTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ManulaKasreKarTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ManulaAbsentTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ManulaVacationTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ManulaMissionTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ManulaNightTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ManulaFridayTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ManulaShiftTime1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ManulaShiftTime2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ManulaShiftTime3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_V1Time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_K1Time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_V2Time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_K2Time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_V3Time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_K3Time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_V4Time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_K4Time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_V5Time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_K5Time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_V6Time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_K6Time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_V7Time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_K7Time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_V8Time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_K8Time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelX20 = new DevComponents.DotNetBar.LabelX();
            this.labelX6 = new DevComponents.DotNetBar.LabelX();
            this.labelX9 = new DevComponents.DotNetBar.LabelX();
            this.labelX11 = new DevComponents.DotNetBar.LabelX();
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.labelX10 = new DevComponents.DotNetBar.LabelX();
            this.labelX13 = new DevComponents.DotNetBar.LabelX();
            this.labelX12 = new DevComponents.DotNetBar.LabelX();
            this.labelX15 = new DevComponents.DotNetBar.LabelX();
            this.labelX14 = new DevComponents.DotNetBar.LabelX();
            this.labelX17 = new DevComponents.DotNetBar.LabelX();
            this.LblShiftName3 = new DevComponents.DotNetBar.LabelX();
            this.LblShiftValue3 = new DevComponents.DotNetBar.LabelX();
            this.LblShiftName2 = new DevComponents.DotNetBar.LabelX();
            this.LblShiftValue2 = new DevComponents.DotNetBar.LabelX();
            this.labelX21 = new DevComponents.DotNetBar.LabelX();
            this.LblMoazzafiMonth = new DevComponents.DotNetBar.LabelX();
            this.LblKarKardMozafi = new DevComponents.DotNetBar.LabelX();
            this.LblMoazzafi = new DevComponents.DotNetBar.LabelX();
            this.LblGharardadId = new System.Windows.Forms.LinkLabel();
            this.labelX19 = new DevComponents.DotNetBar.LabelX();
            this.labelX18 = new DevComponents.DotNetBar.LabelX();
            this.lblJarime = new DevComponents.DotNetBar.LabelX();
            this.labelX16 = new DevComponents.DotNetBar.LabelX();
            this.LblTatilValue = new DevComponents.DotNetBar.LabelX();
            this.btnBack = new DevComponents.DotNetBar.ButtonX();
            this.btnNext = new DevComponents.DotNetBar.ButtonX();
            this.LblName = new System.Windows.Forms.LinkLabel();
            this.labelX5 = new DevComponents.DotNetBar.LabelX();
            this.LblMonth = new System.Windows.Forms.LinkLabel();
            this.LblYear = new System.Windows.Forms.LinkLabel();
            this.LblCodeTafsil = new System.Windows.Forms.LinkLabel();
            this.labelX7 = new DevComponents.DotNetBar.LabelX();
            this.LblGheybat = new DevComponents.DotNetBar.LabelX();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.Lblkasr = new DevComponents.DotNetBar.LabelX();
            this.PicPerson = new System.Windows.Forms.PictureBox();
            this.LblForCodeTafsil = new DevComponents.DotNetBar.LabelX();
            this.BtnPrint = new DevComponents.DotNetBar.ButtonX();
            this.Btnfish = new DevComponents.DotNetBar.ButtonX();
            this.LblShiftName1 = new DevComponents.DotNetBar.LabelX();
            this.LblMissionName = new DevComponents.DotNetBar.LabelX();
            this.LblHolidayName = new DevComponents.DotNetBar.LabelX();
            this.LblNightWorkName = new DevComponents.DotNetBar.LabelX();
            this.labelX8 = new DevComponents.DotNetBar.LabelX();
            this.LblLeaveName = new DevComponents.DotNetBar.LabelX();
            this.LblShiftValue1 = new DevComponents.DotNetBar.LabelX();
            this.LblMissionValue = new DevComponents.DotNetBar.LabelX();
            this.LblKasrsum = new DevComponents.DotNetBar.LabelX();
            this.LblHolidayValue = new DevComponents.DotNetBar.LabelX();
            this.LblhozorSum = new DevComponents.DotNetBar.LabelX();
            this.LblNightWorkValue = new DevComponents.DotNetBar.LabelX();
            this.LblLeaveValueHour = new DevComponents.DotNetBar.LabelX();
            this.LblRow = new DevComponents.DotNetBar.LabelX();
            this.LblLeaveValueDay = new DevComponents.DotNetBar.LabelX();
            this.LblEzafe = new DevComponents.DotNetBar.LabelX();
            this.LblHozor = new DevComponents.DotNetBar.LabelX();
            this.LblRows = new DevComponents.DotNetBar.LabelX();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.CMS.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TaradodFullDetViewbindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.personBindingSource)).BeginInit();
            this.panelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PicPerson)).BeginInit();
            this.SuspendLayout();
            // CMS
            this.CMS.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.CMS.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CmsEditTaradod,
            this.CMS_DeleteAttendance,
            this.CMS_ChangeTypeTaradod,
            this.toolStripSeparator2,
            this.CmsRequestedVacationHourly,
            this.CMS_InsertMorakhasi,
            this.CMS_Morakhasi_Daily,
            this.CMS_GharadadList,
            this.CmsViewGharardadOfThisPerson,
            this.CMS_ShiftList,
            this.toolStripSeparator1,
            this.CMS_PersonInfo,
            this.toolStripSeparator3,
            this.EditManagementToolStripMenuItem});
            this.CMS.Name = "CMS";
            this.CMS.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.CMS.Size = new System.Drawing.Size(243, 286);
            this.CMS.Opened += new System.EventHandler(this.CMS_Opened);
            // CmsEditTaradod
            this.CmsEditTaradod.Name = "CmsEditTaradod";
            this.CmsEditTaradod.Size = new System.Drawing.Size(242, 22);
            this.CmsEditTaradod.Text = "ویرایش تردد";
            this.CmsEditTaradod.Click += new System.EventHandler(this.CmsEditTaradod_Click);
            // CMS_DeleteAttendance
            this.CMS_DeleteAttendance.Name = "CMS_DeleteAttendance";
            this.CMS_DeleteAttendance.Size = new System.Drawing.Size(242, 22);
            this.CMS_DeleteAttendance.Text = "[حذف تردد]";
            this.CMS_DeleteAttendance.Click += new System.EventHandler(this.CMS_DeleteAttendance_Click);
            // CMS_ChangeTypeTaradod
            this.CMS_ChangeTypeTaradod.Name = "CMS_ChangeTypeTaradod";
            this.CMS_ChangeTypeTaradod.Size = new System.Drawing.Size(242, 22);
            this.CMS_ChangeTypeTaradod.Text = "[اصلاح نوع تردد]";
            this.CMS_ChangeTypeTaradod.Click += new System.EventHandler(this.CMS_ChangeTypeTaradod_Click);
            // toolStripSeparator2
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(239, 6);
            // CmsRequestedVacationHourly
            this.CmsRequestedVacationHourly.Name = "CmsRequestedVacationHourly";
            this.CmsRequestedVacationHourly.Size = new System.Drawing.Size(242, 22);
            this.CmsRequestedVacationHourly.Text = "مشاهده درخواست مرخصی این روز";
            this.CmsRequestedVacationHourly.Click += new System.EventHandler(this.CmsRequestedVacationHourly_Click);
            // CMS_InsertMorakhasi
            this.CMS_InsertMorakhasi.Name = "CMS_InsertMorakhasi";
            this.CMS_InsertMorakhasi.Size = new System.Drawing.Size(242, 22);
            this.CMS_InsertMorakhasi.Text = "[ثبت مرخصی روزانه]";
            this.CMS_InsertMorakhasi.Click += new System.EventHandler(this.CMS_InsertMorakhasi_Click);
            // CMS_Morakhasi_Daily
            this.CMS_Morakhasi_Daily.Name = "CMS_Morakhasi_Daily";
            this.CMS_Morakhasi_Daily.Size = new System.Drawing.Size(242, 22);
            this.CMS_Morakhasi_Daily.Text = "[گزارش مرخصی روزانه]";
            this.CMS_Morakhasi_Daily.Click += new System.EventHandler(this.CMS_Morakhasi_Daily_Click);
            // CMS_GharadadList
            this.CMS_GharadadList.Name = "CMS_GharadadList";
            this.CMS_GharadadList.Size = new System.Drawing.Size(242, 22);
            this.CMS_GharadadList.Text = "[قراردادها]";
            this.CMS_GharadadList.Click += new System.EventHandler(this.CMS_GharadadList_Click);
            // CmsViewGharardadOfThisPerson
            this.CmsViewGharardadOfThisPerson.Name = "CmsViewGharardadOfThisPerson";
            this.CmsViewGharardadOfThisPerson.Size = new System.Drawing.Size(242, 22);
            this.CmsViewGharardadOfThisPerson.Text = "[مشاهده قرارداد شخص]";
            this.CmsViewGharardadOfThisPerson.Click += new System.EventHandler(this.CmsViewGharardadOfThisPerson_Click);
            // CMS_ShiftList
            this.CMS_ShiftList.Name = "CMS_ShiftList";
            this.CMS_ShiftList.ShowShortcutKeys = false;
            this.CMS_ShiftList.Size = new System.Drawing.Size(242, 22);
            this.CMS_ShiftList.Text = "[شیفت ها]";
            this.CMS_ShiftList.Click += new System.EventHandler(this.CMS_ShiftList_Click);
            // toolStripSeparator1
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(239, 6);
            // CMS_PersonInfo
            this.CMS_PersonInfo.Name = "CMS_PersonInfo";
            this.CMS_PersonInfo.Size = new System.Drawing.Size(242, 22);
            this.CMS_PersonInfo.Text = "[مشخصات شخص]";
            this.CMS_PersonInfo.Click += new System.EventHandler(this.CMS_PersonInfo_Click);
            // toolStripSeparator3
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(239, 6);
            // EditManagementToolStripMenuItem
            this.EditManagementToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMEK,
            this.CMKK,
            this.toolStripSeparator4,
            this.CMMission,
            this.CMVacation,
            this.toolStripSeparator5,
            this.CMFriday,
            this.CMSNobatkari1,
            this.CMSNobatkari2,
            this.CMSNobatkari3,
            this.CMAbsent,
            this.CMNight});
            this.EditManagementToolStripMenuItem.Name = "EditManagementToolStripMenuItem";
            this.EditManagementToolStripMenuItem.Size = new System.Drawing.Size(242, 22);
            this.EditManagementToolStripMenuItem.Text = "[اصلاحات مدیریتی تردد]";
            // CMEK
            this.CMEK.Name = "CMEK";
            this.CMEK.Size = new System.Drawing.Size(242, 22);
            this.CMEK.Text = "[اصلاح اضافه کار (مدیریتی)]";
            this.CMEK.Click += new System.EventHandler(this.CMEK_Click);
            // CMKK
            this.CMKK.Name = "CMKK";
            this.CMKK.Size = new System.Drawing.Size(242, 22);
            this.CMKK.Text = "[اصلاح کسر کار (مدیریتی)]";
            this.CMKK.Click += new System.EventHandler(this.CMKK_Click);
            // toolStripSeparator4
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(239, 6);
            // CMMission
            this.CMMission.Name = "CMMission";
            this.CMMission.Size = new System.Drawing.Size(242, 22);
            this.CMMission.Text = "[اصلاح ماموریت (مدیریتی)]";
            this.CMMission.Click += new System.EventHandler(this.CMMission_Click);
            // CMVacation
            this.CMVacation.Name = "CMVacation";
            this.CMVacation.Size = new System.Drawing.Size(242, 22);
            this.CMVacation.Text = "[اصلاح مرخصی (مدیریتی)]";
            this.CMVacation.Click += new System.EventHandler(this.CMVacation_Click);
            // toolStripSeparator5
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(239, 6);
            // CMFriday
            this.CMFriday.Name = "CMFriday";
            this.CMFriday.Size = new System.Drawing.Size(242, 22);
            this.CMFriday.Text = "[اصلاح جمعه کاری (مدیریتی)]";
            this.CMFriday.Click += new System.EventHandler(this.CMFriday_Click);
            // CMSNobatkari1
            this.CMSNobatkari1.Name = "CMSNobatkari1";
            this.CMSNobatkari1.Size = new System.Drawing.Size(242, 22);
            this.CMSNobatkari1.Text = "[اصلاح نوبت کاری صبح (مدیریتی)]";
            this.CMSNobatkari1.Click += new System.EventHandler(this.CMSNobatkari1_Click);
            // CMSNobatkari2
            this.CMSNobatkari2.Name = "CMSNobatkari2";
            this.CMSNobatkari2.Size = new System.Drawing.Size(242, 22);
            this.CMSNobatkari2.Text = "[اصلاح نوبت کاری عصر(مدیریتی)]";
            this.CMSNobatkari2.Click += new System.EventHandler(this.CMSNobatkari2_Click);
            // CMSNobatkari3
            this.CMSNobatkari3.Name = "CMSNobatkari3";
            this.CMSNobatkari3.Size = new System.Drawing.Size(242, 22);
            this.CMSNobatkari3.Text = "[اصلاح نوبت کاری شب (مدیریتی)]";
            this.CMSNobatkari3.Click += new System.EventHandler(this.CMSNobatkari3_Click);
            // CMAbsent
            this.CMAbsent.Name = "CMAbsent";
            this.CMAbsent.Size = new System.Drawing.Size(242, 22);
            this.CMAbsent.Text = "[اصلاح غیبت (مدیریتی)]";
            this.CMAbsent.Click += new System.EventHandler(this.CMAbsent_Click);
            // CMNight
            this.CMNight.Name = "CMNight";
            this.CMNight.Size = new System.Drawing.Size(242, 22);
            this.CMNight.Text = "[اصلاح شب کاری (مدیریتی)]";
            this.CMNight.Click += new System.EventHandler(this.CMNight_Click);
            // TaradodFullDetViewbindingSource
            this.TaradodFullDetViewbindingSource.DataSource = typeof(TimeAttendanceDAL.Dal.Taradod.TaradodFullDetView);
            this.TaradodFullDetViewbindingSource.CurrentChanged += new System.EventHandler(this.TaradodFullDetViewbindingSource_CurrentChanged);
            // personBindingSource
            this.personBindingSource.DataSource = typeof(TimeAttendanceDAL.Dal.DALNENORPerson.Person);
            // panelEx1
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            this.panelEx1.Controls.Add(this.DGrid);
            this.panelEx1.Controls.Add(this.panel1);
            this.panelEx1.Controls.Add(this.LblShiftName3);
            this.panelEx1.Controls.Add(this.LblShiftValue3);
            this.panelEx1.Controls.Add(this.LblShiftName2);
            this.panelEx1.Controls.Add(this.LblShiftValue2);
            this.panelEx1.Controls.Add(this.labelX21);
            this.panelEx1.Controls.Add(this.LblMoazzafiMonth);
            this.panelEx1.Controls.Add(this.LblKarKardMozafi);
            this.panelEx1.Controls.Add(this.LblMoazzafi);
            this.panelEx1.Controls.Add(this.LblGharardadId);
            this.panelEx1.Controls.Add(this.labelX19);
            this.panelEx1.Controls.Add(this.labelX18);
            this.panelEx1.Controls.Add(this.lblJarime);
            this.panelEx1.Controls.Add(this.labelX16);
            this.panelEx1.Controls.Add(this.LblTatilValue);
            this.panelEx1.Controls.Add(this.btnBack);
            this.panelEx1.Controls.Add(this.btnNext);
            this.panelEx1.Controls.Add(this.LblName);
            this.panelEx1.Controls.Add(this.labelX5);
            this.panelEx1.Controls.Add(this.LblMonth);
            this.panelEx1.Controls.Add(this.LblYear);
            this.panelEx1.Controls.Add(this.LblCodeTafsil);
            this.panelEx1.Controls.Add(this.labelX7);
            this.panelEx1.Controls.Add(this.LblGheybat);
            this.panelEx1.Controls.Add(this.labelX1);
            this.panelEx1.Controls.Add(this.Lblkasr);
            this.panelEx1.Controls.Add(this.PicPerson);
            this.panelEx1.Controls.Add(this.LblForCodeTafsil);
            this.panelEx1.Controls.Add(this.BtnPrint);
            this.panelEx1.Controls.Add(this.Btnfish);
            this.panelEx1.Controls.Add(this.LblShiftName1);
            this.panelEx1.Controls.Add(this.LblMissionName);
            this.panelEx1.Controls.Add(this.LblHolidayName);
            this.panelEx1.Controls.Add(this.LblNightWorkName);
            this.panelEx1.Controls.Add(this.labelX8);
            this.panelEx1.Controls.Add(this.LblLeaveName);
            this.panelEx1.Controls.Add(this.LblShiftValue1);
            this.panelEx1.Controls.Add(this.LblMissionValue);
            this.panelEx1.Controls.Add(this.LblKasrsum);
            this.panelEx1.Controls.Add(this.LblHolidayValue);
            this.panelEx1.Controls.Add(this.LblhozorSum);
            this.panelEx1.Controls.Add(this.LblNightWorkValue);
            this.panelEx1.Controls.Add(this.LblLeaveValueHour);
            this.panelEx1.Controls.Add(this.LblRow);
            this.panelEx1.Controls.Add(this.LblLeaveValueDay);
            this.panelEx1.Controls.Add(this.LblEzafe);
            this.panelEx1.Controls.Add(this.LblHozor);
            this.panelEx1.Controls.Add(this.LblRows);
            this.panelEx1.Controls.Add(this.labelX3);
            this.panelEx1.Controls.Add(this.labelX2);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(1238, 730);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 0;
            // DGrid
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            dataGridViewCellStyle11.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.DGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle11;
            this.DGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.DGrid.AutoGenerateColumns = false;
            this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DG_Index,
            this.DG_Dayofweek,
            this.DG_TaradodStatusName,
            this.DG_ShiftTime,
            this.DG_Hozor,
            this.DG_EzafeKar,
            this.DG_KasreKar,
            this.DG_ManulaEzafeKarTime,
            this.DG_ManulaKasreKarTime,
            this.DG_ManulaAbsentTime,
            this.DG_ManulaVacationTime,
            this.DG_ManulaMissionTime,
            this.DG_ManulaNightTime,
            this.DG_ManulaFridayTime,
            this.DG_ManulaShiftTime1,
            this.DG_ManulaShiftTime2,
            this.DG_ManulaShiftTime3,
            this.DG_V1Time,
            this.DG_K1Time,
            this.DG_V2Time,
            this.DG_K2Time,
            this.DG_V3Time,
            this.DG_K3Time,
            this.DG_V4Time,
            this.DG_K4Time,
            this.DG_V5Time,
            this.DG_K5Time,
            this.DG_V6Time,
            this.DG_K6Time,
            this.DG_V7Time,
            this.DG_K7Time,
            this.DG_V8Time,
            this.DG_K8Time});
            this.DGrid.ContextMenuStrip = this.CMS;
            this.DGrid.DataSource = this.TaradodFullDetViewbindingSource;
            dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle12.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle12.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle12.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle12.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle12.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle12.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGrid.DefaultCellStyle = dataGridViewCellStyle12;
            this.DGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.DGrid.Location = new System.Drawing.Point(3, 62);
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            dataGridViewCellStyle13.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle13.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            dataGridViewCellStyle13.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle13.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle13.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle13.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle13;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGrid.RowTemplate.Height = 25;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.DGrid.Size = new System.Drawing.Size(1232, 604);
            this.DGrid.TabIndex = 125;
            this.DGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGrid_CellDoubleClick);
            this.DGrid.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGrid_CellEnter);
            this.DGrid.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.DGrid_CellFormatting);
            this.DGrid.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewX1_CellMouseDown);
            this.DGrid.Sorted += new System.EventHandler(this.DGrid_Sorted);
            // DG_Index
            this.DG_Index.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_Index.DataPropertyName = "DayofShMonth";
            this.DG_Index.HeaderText = "تاریخ";
            this.DG_Index.MinimumWidth = 15;
            this.DG_Index.Name = "DG_Index";
            this.DG_Index.ReadOnly = true;
            this.DG_Index.Width = 57;
            // DG_Dayofweek
            this.DG_Dayofweek.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_Dayofweek.DataPropertyName = "Dayofweek";
            this.DG_Dayofweek.HeaderText = "روز هفته";
            this.DG_Dayofweek.MinimumWidth = 50;
            this.DG_Dayofweek.Name = "DG_Dayofweek";
            this.DG_Dayofweek.ReadOnly = true;
            this.DG_Dayofweek.Width = 72;
            // DG_TaradodStatusName
            this.DG_TaradodStatusName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.DG_TaradodStatusName.DataPropertyName = "TaradodStatusName";
            this.DG_TaradodStatusName.HeaderText = "وضعیت تردد";
            this.DG_TaradodStatusName.MinimumWidth = 100;
            this.DG_TaradodStatusName.Name = "DG_TaradodStatusName";
            this.DG_TaradodStatusName.ReadOnly = true;
            // DG_ShiftTime
            this.DG_ShiftTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_ShiftTime.DataPropertyName = "ShiftTime";
            this.DG_ShiftTime.HeaderText = "شیفت";
            this.DG_ShiftTime.MinimumWidth = 30;
            this.DG_ShiftTime.Name = "DG_ShiftTime";
            this.DG_ShiftTime.ReadOnly = true;
            this.DG_ShiftTime.Visible = false;
            // DG_Hozor
            this.DG_Hozor.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_Hozor.DataPropertyName = "Hozor";
            this.DG_Hozor.HeaderText = "حضور";
            this.DG_Hozor.MinimumWidth = 30;
            this.DG_Hozor.Name = "DG_Hozor";
            this.DG_Hozor.ReadOnly = true;
            this.DG_Hozor.Width = 59;
            // DG_EzafeKar
            this.DG_EzafeKar.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_EzafeKar.DataPropertyName = "EzafeKar";
            dataGridViewCellStyle14.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.DG_EzafeKar.DefaultCellStyle = dataGridViewCellStyle14;
            this.DG_EzafeKar.HeaderText = "اضافه کار";
            this.DG_EzafeKar.MinimumWidth = 30;
            this.DG_EzafeKar.Name = "DG_EzafeKar";
            this.DG_EzafeKar.ReadOnly = true;
            this.DG_EzafeKar.Visible = false;
            // DG_KasreKar
            this.DG_KasreKar.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_KasreKar.DataPropertyName = "KasreKar";
            dataGridViewCellStyle15.ForeColor = System.Drawing.Color.Maroon;
            this.DG_KasreKar.DefaultCellStyle = dataGridViewCellStyle15;
            this.DG_KasreKar.HeaderText = "کسر کار";
            this.DG_KasreKar.MinimumWidth = 30;
            this.DG_KasreKar.Name = "DG_KasreKar";
            this.DG_KasreKar.ReadOnly = true;
            this.DG_KasreKar.Visible = false;
            // DG_ManulaEzafeKarTime
            this.DG_ManulaEzafeKarTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_ManulaEzafeKarTime.DataPropertyName = "ManulaEzafeKarTime";
            dataGridViewCellStyle16.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.DG_ManulaEzafeKarTime.DefaultCellStyle = dataGridViewCellStyle16;
            this.DG_ManulaEzafeKarTime.HeaderText = "اضافه کار مد";
            this.DG_ManulaEzafeKarTime.MinimumWidth = 45;
            this.DG_ManulaEzafeKarTime.Name = "DG_ManulaEzafeKarTime";
            this.DG_ManulaEzafeKarTime.ReadOnly = true;
            this.DG_ManulaEzafeKarTime.Visible = false;
            // DG_ManulaKasreKarTime
            this.DG_ManulaKasreKarTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_ManulaKasreKarTime.DataPropertyName = "ManulaKasreKarTime";
            dataGridViewCellStyle17.ForeColor = System.Drawing.Color.Maroon;
            this.DG_ManulaKasreKarTime.DefaultCellStyle = dataGridViewCellStyle17;
            this.DG_ManulaKasreKarTime.HeaderText = "کسرکار مد";
            this.DG_ManulaKasreKarTime.MinimumWidth = 35;
            this.DG_ManulaKasreKarTime.Name = "DG_ManulaKasreKarTime";
            this.DG_ManulaKasreKarTime.ReadOnly = true;
            this.DG_ManulaKasreKarTime.Visible = false;
            // DG_ManulaAbsentTime
            this.DG_ManulaAbsentTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_ManulaAbsentTime.DataPropertyName = "ManulaAbsentTime";
            dataGridViewCellStyle18.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.DG_ManulaAbsentTime.DefaultCellStyle = dataGridViewCellStyle18;
            this.DG_ManulaAbsentTime.HeaderText = "غیبت مد";
            this.DG_ManulaAbsentTime.MinimumWidth = 30;
            this.DG_ManulaAbsentTime.Name = "DG_ManulaAbsentTime";
            this.DG_ManulaAbsentTime.ReadOnly = true;
            this.DG_ManulaAbsentTime.Visible = false;
            // DG_ManulaVacationTime
            this.DG_ManulaVacationTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_ManulaVacationTime.DataPropertyName = "ManulaVacationTime";
            dataGridViewCellStyle19.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.DG_ManulaVacationTime.DefaultCellStyle = dataGridViewCellStyle19;
            this.DG_ManulaVacationTime.HeaderText = "مرخصی مد";
            this.DG_ManulaVacationTime.MinimumWidth = 30;
            this.DG_ManulaVacationTime.Name = "DG_ManulaVacationTime";
            this.DG_ManulaVacationTime.ReadOnly = true;
            this.DG_ManulaVacationTime.Visible = false;
            // DG_ManulaMissionTime
            this.DG_ManulaMissionTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_ManulaMissionTime.DataPropertyName = "ManulaMissionTime";
            dataGridViewCellStyle20.ForeColor = System.Drawing.Color.Green;
            this.DG_ManulaMissionTime.DefaultCellStyle = dataGridViewCellStyle20;
            this.DG_ManulaMissionTime.HeaderText = "ماموریت مد";
            this.DG_ManulaMissionTime.MinimumWidth = 30;
            this.DG_ManulaMissionTime.Name = "DG_ManulaMissionTime";
            this.DG_ManulaMissionTime.ReadOnly = true;
            this.DG_ManulaMissionTime.Visible = false;
            // DG_ManulaNightTime
            this.DG_ManulaNightTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_ManulaNightTime.DataPropertyName = "ManulaNightTime";
            dataGridViewCellStyle21.ForeColor = System.Drawing.Color.Navy;
            this.DG_ManulaNightTime.DefaultCellStyle = dataGridViewCellStyle21;
            this.DG_ManulaNightTime.HeaderText = "شب کاری مد";
            this.DG_ManulaNightTime.MinimumWidth = 30;
            this.DG_ManulaNightTime.Name = "DG_ManulaNightTime";
            this.DG_ManulaNightTime.ReadOnly = true;
            this.DG_ManulaNightTime.Visible = false;
            // DG_ManulaFridayTime
            this.DG_ManulaFridayTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_ManulaFridayTime.DataPropertyName = "ManulaFridayTime";
            dataGridViewCellStyle22.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(64)))), ((int)(((byte)(0)))));
            this.DG_ManulaFridayTime.DefaultCellStyle = dataGridViewCellStyle22;
            this.DG_ManulaFridayTime.HeaderText = "جمعه کاری مد";
            this.DG_ManulaFridayTime.MinimumWidth = 30;
            this.DG_ManulaFridayTime.Name = "DG_ManulaFridayTime";
            this.DG_ManulaFridayTime.ReadOnly = true;
            this.DG_ManulaFridayTime.Visible = false;
            // DG_ManulaShiftTime1
            this.DG_ManulaShiftTime1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_ManulaShiftTime1.DataPropertyName = "ManulaShiftTime1";
            dataGridViewCellStyle23.ForeColor = System.Drawing.Color.Teal;
            this.DG_ManulaShiftTime1.DefaultCellStyle = dataGridViewCellStyle23;
            this.DG_ManulaShiftTime1.HeaderText = "نوبت کاری1 مد";
            this.DG_ManulaShiftTime1.MinimumWidth = 30;
            this.DG_ManulaShiftTime1.Name = "DG_ManulaShiftTime1";
            this.DG_ManulaShiftTime1.ReadOnly = true;
            this.DG_ManulaShiftTime1.Visible = false;
            // DG_ManulaShiftTime2
            this.DG_ManulaShiftTime2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_ManulaShiftTime2.DataPropertyName = "ManulaShiftTime2";
            dataGridViewCellStyle24.ForeColor = System.Drawing.Color.Teal;
            this.DG_ManulaShiftTime2.DefaultCellStyle = dataGridViewCellStyle24;
            this.DG_ManulaShiftTime2.HeaderText = "نوبت کاری2 مد";
            this.DG_ManulaShiftTime2.MinimumWidth = 30;
            this.DG_ManulaShiftTime2.Name = "DG_ManulaShiftTime2";
            this.DG_ManulaShiftTime2.ReadOnly = true;
            this.DG_ManulaShiftTime2.Visible = false;
            // DG_ManulaShiftTime3
            this.DG_ManulaShiftTime3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_ManulaShiftTime3.DataPropertyName = "ManulaShiftTime3";
            dataGridViewCellStyle25.ForeColor = System.Drawing.Color.Teal;
            this.DG_ManulaShiftTime3.DefaultCellStyle = dataGridViewCellStyle25;
            this.DG_ManulaShiftTime3.HeaderText = "نوبت کاری3 مد";
            this.DG_ManulaShiftTime3.MinimumWidth = 30;
            this.DG_ManulaShiftTime3.Name = "DG_ManulaShiftTime3";
            this.DG_ManulaShiftTime3.ReadOnly = true;
            this.DG_ManulaShiftTime3.Visible = false;
            // DG_V1Time
            this.DG_V1Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_V1Time.DataPropertyName = "V1Time";
            this.DG_V1Time.HeaderText = "ورود1";
            this.DG_V1Time.MinimumWidth = 30;
            this.DG_V1Time.Name = "DG_V1Time";
            this.DG_V1Time.ReadOnly = true;
            this.DG_V1Time.Width = 60;
            // DG_K1Time
            this.DG_K1Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_K1Time.DataPropertyName = "K1Time";
            this.DG_K1Time.HeaderText = "خروج1";
            this.DG_K1Time.MinimumWidth = 30;
            this.DG_K1Time.Name = "DG_K1Time";
            this.DG_K1Time.ReadOnly = true;
            this.DG_K1Time.Width = 64;
            // DG_V2Time
            this.DG_V2Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_V2Time.DataPropertyName = "V2Time";
            this.DG_V2Time.HeaderText = "ورود2";
            this.DG_V2Time.MinimumWidth = 30;
            this.DG_V2Time.Name = "DG_V2Time";
            this.DG_V2Time.ReadOnly = true;
            this.DG_V2Time.Visible = false;
            // DG_K2Time
            this.DG_K2Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_K2Time.DataPropertyName = "K2Time";
            this.DG_K2Time.HeaderText = "خروج2";
            this.DG_K2Time.MinimumWidth = 30;
            this.DG_K2Time.Name = "DG_K2Time";
            this.DG_K2Time.ReadOnly = true;
            this.DG_K2Time.Visible = false;
            // DG_V3Time
            this.DG_V3Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_V3Time.DataPropertyName = "V3Time";
            this.DG_V3Time.HeaderText = "ورود3";
            this.DG_V3Time.MinimumWidth = 30;
            this.DG_V3Time.Name = "DG_V3Time";
            this.DG_V3Time.ReadOnly = true;
            this.DG_V3Time.Visible = false;
            // DG_K3Time
            this.DG_K3Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_K3Time.DataPropertyName = "K3Time";
            this.DG_K3Time.HeaderText = "خروج3";
            this.DG_K3Time.MinimumWidth = 30;
            this.DG_K3Time.Name = "DG_K3Time";
            this.DG_K3Time.ReadOnly = true;
            this.DG_K3Time.Visible = false;
            // DG_V4Time
            this.DG_V4Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_V4Time.DataPropertyName = "V4Time";
            this.DG_V4Time.HeaderText = "ورود4";
            this.DG_V4Time.MinimumWidth = 30;
            this.DG_V4Time.Name = "DG_V4Time";
            this.DG_V4Time.ReadOnly = true;
            this.DG_V4Time.Visible = false;
            // DG_K4Time
            this.DG_K4Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_K4Time.DataPropertyName = "K4Time";
            this.DG_K4Time.HeaderText = "خروج4";
            this.DG_K4Time.MinimumWidth = 30;
            this.DG_K4Time.Name = "DG_K4Time";
            this.DG_K4Time.ReadOnly = true;
            this.DG_K4Time.Visible = false;
            // DG_V5Time
            this.DG_V5Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_V5Time.DataPropertyName = "V5Time";
            this.DG_V5Time.HeaderText = "ورود5";
            this.DG_V5Time.MinimumWidth = 30;
            this.DG_V5Time.Name = "DG_V5Time";
            this.DG_V5Time.ReadOnly = true;
            this.DG_V5Time.Visible = false;
            // DG_K5Time
            this.DG_K5Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_K5Time.DataPropertyName = "K5Time";
            this.DG_K5Time.HeaderText = "خروج5";
            this.DG_K5Time.MinimumWidth = 30;
            this.DG_K5Time.Name = "DG_K5Time";
            this.DG_K5Time.ReadOnly = true;
            this.DG_K5Time.Visible = false;
            // DG_V6Time
            this.DG_V6Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_V6Time.DataPropertyName = "V6Time";
            this.DG_V6Time.HeaderText = "ورود6";
            this.DG_V6Time.MinimumWidth = 30;
            this.DG_V6Time.Name = "DG_V6Time";
            this.DG_V6Time.ReadOnly = true;
            this.DG_V6Time.Visible = false;
            // DG_K6Time
            this.DG_K6Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_K6Time.DataPropertyName = "K6Time";
            this.DG_K6Time.HeaderText = "خروج6";
            this.DG_K6Time.MinimumWidth = 30;
            this.DG_K6Time.Name = "DG_K6Time";
            this.DG_K6Time.ReadOnly = true;
            this.DG_K6Time.Visible = false;
            // DG_V7Time
            this.DG_V7Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_V7Time.DataPropertyName = "V7Time";
            this.DG_V7Time.HeaderText = "ورود7";
            this.DG_V7Time.MinimumWidth = 30;
            this.DG_V7Time.Name = "DG_V7Time";
            this.DG_V7Time.ReadOnly = true;
            this.DG_V7Time.Visible = false;
            // DG_K7Time
            this.DG_K7Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_K7Time.DataPropertyName = "K7Time";
            this.DG_K7Time.HeaderText = "خروج7";
            this.DG_K7Time.MinimumWidth = 30;
            this.DG_K7Time.Name = "DG_K7Time";
            this.DG_K7Time.ReadOnly = true;
            this.DG_K7Time.Visible = false;
            // DG_V8Time
            this.DG_V8Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_V8Time.DataPropertyName = "V8Time";
            this.DG_V8Time.HeaderText = "ورود8";
            this.DG_V8Time.MinimumWidth = 30;
            this.DG_V8Time.Name = "DG_V8Time";
            this.DG_V8Time.ReadOnly = true;
            this.DG_V8Time.Visible = false;
            // DG_K8Time
            this.DG_K8Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_K8Time.DataPropertyName = "K8Time";
            this.DG_K8Time.HeaderText = "خروج8";
            this.DG_K8Time.MinimumWidth = 30;
            this.DG_K8Time.Name = "DG_K8Time";
            this.DG_K8Time.ReadOnly = true;
            this.DG_K8Time.Visible = false;
            // panel1
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.labelX20);
            this.panel1.Controls.Add(this.labelX6);
            this.panel1.Controls.Add(this.labelX9);
            this.panel1.Controls.Add(this.labelX11);
            this.panel1.Controls.Add(this.labelX4);
            this.panel1.Controls.Add(this.labelX10);
            this.panel1.Controls.Add(this.labelX13);
            this.panel1.Controls.Add(this.labelX12);
            this.panel1.Controls.Add(this.labelX15);
            this.panel1.Controls.Add(this.labelX14);
            this.panel1.Controls.Add(this.labelX17);
            this.panel1.Location = new System.Drawing.Point(3, 664);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(277, 65);
            this.panel1.TabIndex = 124;
            // labelX20
            this.labelX20.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelX20.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(214)))), ((int)(((byte)(214)))), ((int)(((byte)(214)))));
            this.labelX20.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX20.ForeColor = System.Drawing.Color.Black;
            this.labelX20.Location = new System.Drawing.Point(202, 16);
            this.labelX20.Name = "labelX20";
            this.labelX20.Size = new System.Drawing.Size(66, 14);
            this.labelX20.TabIndex = 122;
            this.labelX20.Text = "نوبت شب";
            this.labelX20.TextAlignment = System.Drawing.StringAlignment.Center;
            // labelX6
            this.labelX6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelX6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX6.ForeColor = System.Drawing.Color.Magenta;
            this.labelX6.Location = new System.Drawing.Point(5, 33);
            this.labelX6.Name = "labelX6";
            this.labelX6.Size = new System.Drawing.Size(116, 17);
            this.labelX6.TabIndex = 46;
            this.labelX6.Text = "[تردد ویرایش شده دستی]";
            // labelX9
            this.labelX9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelX9.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX9.ForeColor = System.Drawing.Color.Blue;
            this.labelX9.Location = new System.Drawing.Point(5, 50);
            this.labelX9.Name = "labelX9";
            this.labelX9.Size = new System.Drawing.Size(116, 14);
            this.labelX9.TabIndex = 89;
            this.labelX9.Text = "[تردد اضافه شده دستی]";
            // labelX11
            this.labelX11.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelX11.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(255)))), ((int)(((byte)(155)))));
            this.labelX11.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX11.ForeColor = System.Drawing.Color.Black;
            this.labelX11.Location = new System.Drawing.Point(127, 33);
            this.labelX11.Name = "labelX11";
            this.labelX11.Size = new System.Drawing.Size(68, 14);
            this.labelX11.TabIndex = 92;
            this.labelX11.Text = "[مرخصی]";
            this.labelX11.TextAlignment = System.Drawing.StringAlignment.Center;
            // labelX4
            this.labelX4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelX4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(253)))), ((int)(((byte)(199)))));
            this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX4.ForeColor = System.Drawing.Color.Black;
            this.labelX4.Location = new System.Drawing.Point(127, 3);
            this.labelX4.Name = "labelX4";
            this.labelX4.Size = new System.Drawing.Size(68, 14);
            this.labelX4.TabIndex = 120;
            this.labelX4.Text = "نوبت عصر";
            this.labelX4.TextAlignment = System.Drawing.StringAlignment.Center;
            // labelX10
            this.labelX10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelX10.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(255)))), ((int)(((byte)(130)))));
            this.labelX10.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX10.ForeColor = System.Drawing.Color.Black;
            this.labelX10.Location = new System.Drawing.Point(127, 48);
            this.labelX10.Name = "labelX10";
            this.labelX10.Size = new System.Drawing.Size(68, 14);
            this.labelX10.TabIndex = 93;
            this.labelX10.Text = "[ماموریت]";
            this.labelX10.TextAlignment = System.Drawing.StringAlignment.Center;
            // labelX13
            this.labelX13.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelX13.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(214)))), ((int)(((byte)(214)))));
            this.labelX13.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.labelX13.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX13.ForeColor = System.Drawing.Color.Black;
            this.labelX13.Location = new System.Drawing.Point(202, 30);
            this.labelX13.Name = "labelX13";
            this.labelX13.Size = new System.Drawing.Size(66, 17);
            this.labelX13.TabIndex = 96;
            this.labelX13.Text = "[جمعه کاری]";
            this.labelX13.TextAlignment = System.Drawing.StringAlignment.Center;
            // labelX12
            this.labelX12.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelX12.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(233)))), ((int)(((byte)(255)))));
            this.labelX12.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX12.ForeColor = System.Drawing.Color.Black;
            this.labelX12.Location = new System.Drawing.Point(202, 2);
            this.labelX12.Name = "labelX12";
            this.labelX12.Size = new System.Drawing.Size(66, 14);
            this.labelX12.TabIndex = 97;
            this.labelX12.Text = "نوبت صبح";
            this.labelX12.TextAlignment = System.Drawing.StringAlignment.Center;
            // labelX15
            this.labelX15.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelX15.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(171)))), ((int)(((byte)(171)))), ((int)(((byte)(171)))));
            this.labelX15.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.labelX15.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX15.ForeColor = System.Drawing.Color.Black;
            this.labelX15.Location = new System.Drawing.Point(127, 18);
            this.labelX15.Name = "labelX15";
            this.labelX15.Size = new System.Drawing.Size(68, 14);
            this.labelX15.TabIndex = 100;
            this.labelX15.Text = "[شب کاری]";
            this.labelX15.TextAlignment = System.Drawing.StringAlignment.Center;
            // labelX14
            this.labelX14.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelX14.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX14.ForeColor = System.Drawing.Color.Red;
            this.labelX14.Location = new System.Drawing.Point(5, 19);
            this.labelX14.Name = "labelX14";
            this.labelX14.Size = new System.Drawing.Size(116, 14);
            this.labelX14.TabIndex = 101;
            this.labelX14.Text = "[تردد ناقص]";
            // labelX17
            this.labelX17.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelX17.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(207)))), ((int)(((byte)(143)))), ((int)(((byte)(118)))));
            this.labelX17.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.labelX17.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX17.ForeColor = System.Drawing.Color.Black;
            this.labelX17.Location = new System.Drawing.Point(202, 47);
            this.labelX17.Name = "labelX17";
            this.labelX17.Size = new System.Drawing.Size(66, 17);
            this.labelX17.TabIndex = 106;
            this.labelX17.Text = "[تعطیل کاری]";
            this.labelX17.TextAlignment = System.Drawing.StringAlignment.Center;
            // LblShiftName3
            this.LblShiftName3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblShiftName3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblShiftName3.Location = new System.Drawing.Point(450, 712);
            this.LblShiftName3.Name = "LblShiftName3";
            this.LblShiftName3.Size = new System.Drawing.Size(95, 14);
            this.LblShiftName3.TabIndex = 119;
            this.LblShiftName3.Text = "[نوبت کاری شب]:";
            this.LblShiftName3.TextAlignment = System.Drawing.StringAlignment.Far;
            // LblShiftValue3
            this.LblShiftValue3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblShiftValue3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblShiftValue3.ForeColor = System.Drawing.Color.DarkRed;
            this.LblShiftValue3.Location = new System.Drawing.Point(411, 712);
            this.LblShiftValue3.Name = "LblShiftValue3";
            this.LblShiftValue3.Size = new System.Drawing.Size(34, 14);
            this.LblShiftValue3.TabIndex = 118;
            this.LblShiftValue3.Text = "------";
            // LblShiftName2
            this.LblShiftName2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblShiftName2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblShiftName2.Location = new System.Drawing.Point(450, 692);
            this.LblShiftName2.Name = "LblShiftName2";
            this.LblShiftName2.Size = new System.Drawing.Size(95, 14);
            this.LblShiftName2.TabIndex = 117;
            this.LblShiftName2.Text = "[نوبت کاری عصر]:";
            this.LblShiftName2.TextAlignment = System.Drawing.StringAlignment.Far;
            // LblShiftValue2
            this.LblShiftValue2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblShiftValue2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblShiftValue2.ForeColor = System.Drawing.Color.DarkRed;
            this.LblShiftValue2.Location = new System.Drawing.Point(411, 692);
            this.LblShiftValue2.Name = "LblShiftValue2";
            this.LblShiftValue2.Size = new System.Drawing.Size(34, 14);
            this.LblShiftValue2.TabIndex = 116;
            this.LblShiftValue2.Text = "------";
            // labelX21
            this.labelX21.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX21.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX21.Location = new System.Drawing.Point(1016, 693);
            this.labelX21.Name = "labelX21";
            this.labelX21.Size = new System.Drawing.Size(86, 14);
            this.labelX21.TabIndex = 115;
            this.labelX21.Text = "[موظفی ماه]:";
            this.labelX21.TextAlignment = System.Drawing.StringAlignment.Far;
            // LblMoazzafiMonth
            this.LblMoazzafiMonth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblMoazzafiMonth.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblMoazzafiMonth.ForeColor = System.Drawing.Color.DarkRed;
            this.LblMoazzafiMonth.Location = new System.Drawing.Point(976, 693);
            this.LblMoazzafiMonth.Name = "LblMoazzafiMonth";
            this.LblMoazzafiMonth.Size = new System.Drawing.Size(34, 14);
            this.LblMoazzafiMonth.TabIndex = 114;
            this.LblMoazzafiMonth.Text = "------";
            // LblKarKardMozafi
            this.LblKarKardMozafi.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblKarKardMozafi.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblKarKardMozafi.Location = new System.Drawing.Point(1146, 692);
            this.LblKarKardMozafi.Name = "LblKarKardMozafi";
            this.LblKarKardMozafi.Size = new System.Drawing.Size(86, 14);
            this.LblKarKardMozafi.TabIndex = 113;
            this.LblKarKardMozafi.Text = "[کارکرد موظفی]:";
            this.LblKarKardMozafi.TextAlignment = System.Drawing.StringAlignment.Far;
            // LblMoazzafi
            this.LblMoazzafi.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblMoazzafi.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblMoazzafi.ForeColor = System.Drawing.Color.DarkRed;
            this.LblMoazzafi.Location = new System.Drawing.Point(1107, 692);
            this.LblMoazzafi.Name = "LblMoazzafi";
            this.LblMoazzafi.Size = new System.Drawing.Size(34, 14);
            this.LblMoazzafi.TabIndex = 112;
            this.LblMoazzafi.Text = "------";
            // LblGharardadId
            this.LblGharardadId.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblGharardadId.ForeColor = System.Drawing.Color.DarkRed;
            this.LblGharardadId.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.LblGharardadId.LinkColor = System.Drawing.Color.DarkRed;
            this.LblGharardadId.Location = new System.Drawing.Point(782, 12);
            this.LblGharardadId.Name = "LblGharardadId";
            this.LblGharardadId.Size = new System.Drawing.Size(40, 13);
            this.LblGharardadId.TabIndex = 111;
            this.LblGharardadId.TabStop = true;
            this.LblGharardadId.Text = "-------";
            this.LblGharardadId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LblGharardadId.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // labelX19
            this.labelX19.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX19.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX19.Location = new System.Drawing.Point(837, 8);
            this.labelX19.Name = "labelX19";
            this.labelX19.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelX19.Size = new System.Drawing.Size(99, 21);
            this.labelX19.TabIndex = 110;
            this.labelX19.Text = "[شماره قرارداد] (G):";
            this.labelX19.TextAlignment = System.Drawing.StringAlignment.Far;
            // labelX18
            this.labelX18.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX18.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX18.Location = new System.Drawing.Point(740, 692);
            this.labelX18.Name = "labelX18";
            this.labelX18.Size = new System.Drawing.Size(91, 14);
            this.labelX18.TabIndex = 109;
            this.labelX18.Text = "[جریمه تاخیر]:";
            this.labelX18.TextAlignment = System.Drawing.StringAlignment.Far;
            // lblJarime
            this.lblJarime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblJarime.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblJarime.ForeColor = System.Drawing.Color.DarkRed;
            this.lblJarime.Location = new System.Drawing.Point(700, 692);
            this.lblJarime.Name = "lblJarime";
            this.lblJarime.Size = new System.Drawing.Size(34, 14);
            this.lblJarime.TabIndex = 108;
            this.lblJarime.Text = "------";
            // labelX16
            this.labelX16.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX16.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX16.Location = new System.Drawing.Point(589, 712);
            this.labelX16.Name = "labelX16";
            this.labelX16.Size = new System.Drawing.Size(107, 14);
            this.labelX16.TabIndex = 105;
            this.labelX16.Text = "[تعطیل کاری (ساعت)]:";
            this.labelX16.TextAlignment = System.Drawing.StringAlignment.Far;
            // LblTatilValue
            this.LblTatilValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblTatilValue.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblTatilValue.ForeColor = System.Drawing.Color.DarkRed;
            this.LblTatilValue.Location = new System.Drawing.Point(549, 712);
            this.LblTatilValue.Name = "LblTatilValue";
            this.LblTatilValue.Size = new System.Drawing.Size(34, 14);
            this.LblTatilValue.TabIndex = 104;
            this.LblTatilValue.Text = "------";
            // btnBack
            this.btnBack.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBack.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            this.btnBack.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBack.Image = global::TimeAttendanceUI.Properties.Resources.next2;
            this.btnBack.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.btnBack.Location = new System.Drawing.Point(557, 3);
            this.btnBack.Margin = new System.Windows.Forms.Padding(2);
            this.btnBack.Name = "btnBack";
            this.btnBack.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnBack.Size = new System.Drawing.Size(104, 53);
            this.btnBack.Style = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            this.btnBack.TabIndex = 88;
            this.btnBack.TabStop = false;
            this.btnBack.Text = "[ماه قبل] ( - )";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // btnNext
            this.btnNext.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNext.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            this.btnNext.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNext.Image = global::TimeAttendanceUI.Properties.Resources.back2;
            this.btnNext.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.btnNext.Location = new System.Drawing.Point(665, 3);
            this.btnNext.Margin = new System.Windows.Forms.Padding(2);
            this.btnNext.Name = "btnNext";
            this.btnNext.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnNext.Size = new System.Drawing.Size(105, 53);
            this.btnNext.Style = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            this.btnNext.TabIndex = 87;
            this.btnNext.TabStop = false;
            this.btnNext.Text = "[ماه بعد] ( + )";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // LblName
            this.LblName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblName.ForeColor = System.Drawing.Color.DarkRed;
            this.LblName.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.LblName.LinkColor = System.Drawing.Color.DarkRed;
            this.LblName.Location = new System.Drawing.Point(942, 35);
            this.LblName.Name = "LblName";
            this.LblName.Size = new System.Drawing.Size(132, 13);
            this.LblName.TabIndex = 86;
            this.LblName.TabStop = true;
            this.LblName.Text = "-------";
            this.LblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LblName.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LblName_LinkClicked);
            // labelX5
            this.labelX5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX5.Location = new System.Drawing.Point(1081, 31);
            this.labelX5.Name = "labelX5";
            this.labelX5.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelX5.Size = new System.Drawing.Size(92, 21);
            this.labelX5.TabIndex = 85;
            this.labelX5.Text = "[نام شخص] (P):";
            // LblMonth
            this.LblMonth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblMonth.ForeColor = System.Drawing.Color.DarkRed;
            this.LblMonth.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.LblMonth.LinkColor = System.Drawing.Color.DarkRed;
            this.LblMonth.Location = new System.Drawing.Point(942, 12);
            this.LblMonth.Name = "LblMonth";
            this.LblMonth.Size = new System.Drawing.Size(79, 13);
            this.LblMonth.TabIndex = 84;
            this.LblMonth.TabStop = true;
            this.LblMonth.Text = "-------";
            this.LblMonth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LblMonth.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LblYear_LinkClicked);
            // LblYear
            this.LblYear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblYear.ForeColor = System.Drawing.Color.DarkRed;
            this.LblYear.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.LblYear.LinkColor = System.Drawing.Color.DarkRed;
            this.LblYear.Location = new System.Drawing.Point(1081, 12);
            this.LblYear.Name = "LblYear";
            this.LblYear.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.LblYear.Size = new System.Drawing.Size(43, 13);
            this.LblYear.TabIndex = 83;
            this.LblYear.TabStop = true;
            this.LblYear.Text = "-------";
            this.LblYear.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LblYear.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LblYear_LinkClicked);
            // LblCodeTafsil
            this.LblCodeTafsil.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblCodeTafsil.ForeColor = System.Drawing.Color.DarkRed;
            this.LblCodeTafsil.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.LblCodeTafsil.LinkColor = System.Drawing.Color.DarkRed;
            this.LblCodeTafsil.Location = new System.Drawing.Point(775, 35);
            this.LblCodeTafsil.Name = "LblCodeTafsil";
            this.LblCodeTafsil.Size = new System.Drawing.Size(47, 13);
            this.LblCodeTafsil.TabIndex = 82;
            this.LblCodeTafsil.TabStop = true;
            this.LblCodeTafsil.Text = "-------";
            this.LblCodeTafsil.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LblCodeTafsil.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LblYear_LinkClicked);
            // labelX7
            this.labelX7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX7.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX7.Location = new System.Drawing.Point(740, 672);
            this.labelX7.Name = "labelX7";
            this.labelX7.Size = new System.Drawing.Size(91, 14);
            this.labelX7.TabIndex = 81;
            this.labelX7.Text = "[غیبت(روز)]:";
            this.labelX7.TextAlignment = System.Drawing.StringAlignment.Far;
            // LblGheybat
            this.LblGheybat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblGheybat.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblGheybat.ForeColor = System.Drawing.Color.DarkRed;
            this.LblGheybat.Location = new System.Drawing.Point(700, 672);
            this.LblGheybat.Name = "LblGheybat";
            this.LblGheybat.Size = new System.Drawing.Size(34, 14);
            this.LblGheybat.TabIndex = 80;
            this.LblGheybat.Text = "------";
            // labelX1
            this.labelX1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Location = new System.Drawing.Point(1016, 712);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(86, 14);
            this.labelX1.TabIndex = 81;
            this.labelX1.Text = "[کسر کار (ساعت)]:";
            this.labelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            // Lblkasr
            this.Lblkasr.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Lblkasr.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.Lblkasr.ForeColor = System.Drawing.Color.DarkRed;
            this.Lblkasr.Location = new System.Drawing.Point(976, 712);
            this.Lblkasr.Name = "Lblkasr";
            this.Lblkasr.Size = new System.Drawing.Size(34, 14);
            this.Lblkasr.TabIndex = 80;
            this.Lblkasr.Text = "------";
            // PicPerson
            this.PicPerson.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.PicPerson.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.PicPerson.Image = global::TimeAttendanceUI.Properties.Resources.Person;
            this.PicPerson.Location = new System.Drawing.Point(1179, 3);
            this.PicPerson.Name = "PicPerson";
            this.PicPerson.Size = new System.Drawing.Size(57, 53);
            this.PicPerson.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.PicPerson.TabIndex = 76;
            this.PicPerson.TabStop = false;
            // LblForCodeTafsil
            this.LblForCodeTafsil.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblForCodeTafsil.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblForCodeTafsil.Location = new System.Drawing.Point(837, 31);
            this.LblForCodeTafsil.Name = "LblForCodeTafsil";
            this.LblForCodeTafsil.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.LblForCodeTafsil.Size = new System.Drawing.Size(92, 21);
            this.LblForCodeTafsil.TabIndex = 75;
            this.LblForCodeTafsil.Text = "[کد تفصیل](T):";
            this.LblForCodeTafsil.TextAlignment = System.Drawing.StringAlignment.Far;
            // BtnPrint
            this.BtnPrint.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnPrint.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            this.BtnPrint.Image = ((System.Drawing.Image)(resources.GetObject("BtnPrint.Image")));
            this.BtnPrint.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnPrint.Location = new System.Drawing.Point(3, 3);
            this.BtnPrint.Name = "BtnPrint";
            this.BtnPrint.Size = new System.Drawing.Size(119, 53);
            this.BtnPrint.Style = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            this.BtnPrint.TabIndex = 74;
            this.BtnPrint.Text = "[چاپ] (Ctrl+P)";
            this.BtnPrint.Click += new System.EventHandler(this.BtnPrint_Click);
            // Btnfish
            this.Btnfish.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.Btnfish.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Btnfish.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueOrb;
            this.Btnfish.Image = ((System.Drawing.Image)(resources.GetObject("Btnfish.Image")));
            this.Btnfish.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.Btnfish.Location = new System.Drawing.Point(126, 3);
            this.Btnfish.Name = "Btnfish";
            this.Btnfish.Size = new System.Drawing.Size(427, 53);
            this.Btnfish.Style = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            this.Btnfish.TabIndex = 73;
            this.Btnfish.Text = "[صدور فیش حقوقی] ( F )";
            this.Btnfish.Click += new System.EventHandler(this.Btnfish_Click);
            // LblShiftName1
            this.LblShiftName1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblShiftName1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblShiftName1.Location = new System.Drawing.Point(450, 672);
            this.LblShiftName1.Name = "LblShiftName1";
            this.LblShiftName1.Size = new System.Drawing.Size(95, 14);
            this.LblShiftName1.TabIndex = 48;
            this.LblShiftName1.Text = "[نوبت کاری صبح]:";
            this.LblShiftName1.TextAlignment = System.Drawing.StringAlignment.Far;
            // LblMissionName
            this.LblMissionName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblMissionName.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblMissionName.Location = new System.Drawing.Point(740, 712);
            this.LblMissionName.Name = "LblMissionName";
            this.LblMissionName.Size = new System.Drawing.Size(91, 14);
            this.LblMissionName.TabIndex = 48;
            this.LblMissionName.Text = "[ماموریت (ساعت)]:";
            this.LblMissionName.TextAlignment = System.Drawing.StringAlignment.Far;
            // LblHolidayName
            this.LblHolidayName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblHolidayName.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblHolidayName.Location = new System.Drawing.Point(589, 692);
            this.LblHolidayName.Name = "LblHolidayName";
            this.LblHolidayName.Size = new System.Drawing.Size(107, 14);
            this.LblHolidayName.TabIndex = 48;
            this.LblHolidayName.Text = "[جمعه کاری (ساعت)]:";
            this.LblHolidayName.TextAlignment = System.Drawing.StringAlignment.Far;
            // LblNightWorkName
            this.LblNightWorkName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblNightWorkName.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblNightWorkName.Location = new System.Drawing.Point(589, 672);
            this.LblNightWorkName.Name = "LblNightWorkName";
            this.LblNightWorkName.Size = new System.Drawing.Size(107, 14);
            this.LblNightWorkName.TabIndex = 48;
            this.LblNightWorkName.Text = "[شب کاری (ساعت)]:";
            this.LblNightWorkName.TextAlignment = System.Drawing.StringAlignment.Far;
            // labelX8
            this.labelX8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX8.Location = new System.Drawing.Point(879, 692);
            this.labelX8.Name = "labelX8";
            this.labelX8.Size = new System.Drawing.Size(91, 14);
            this.labelX8.TabIndex = 48;
            this.labelX8.Text = "[مرخصی ساعتی]:";
            this.labelX8.TextAlignment = System.Drawing.StringAlignment.Far;
            // LblLeaveName
            this.LblLeaveName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblLeaveName.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblLeaveName.Location = new System.Drawing.Point(879, 712);
            this.LblLeaveName.Name = "LblLeaveName";
            this.LblLeaveName.Size = new System.Drawing.Size(91, 14);
            this.LblLeaveName.TabIndex = 48;
            this.LblLeaveName.Text = "[مرخصی روزانه]:";
            this.LblLeaveName.TextAlignment = System.Drawing.StringAlignment.Far;
            // LblShiftValue1
            this.LblShiftValue1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblShiftValue1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblShiftValue1.ForeColor = System.Drawing.Color.DarkRed;
            this.LblShiftValue1.Location = new System.Drawing.Point(411, 672);
            this.LblShiftValue1.Name = "LblShiftValue1";
            this.LblShiftValue1.Size = new System.Drawing.Size(34, 14);
            this.LblShiftValue1.TabIndex = 45;
            this.LblShiftValue1.Text = "------";
            // LblMissionValue
            this.LblMissionValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblMissionValue.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblMissionValue.ForeColor = System.Drawing.Color.DarkRed;
            this.LblMissionValue.Location = new System.Drawing.Point(700, 712);
            this.LblMissionValue.Name = "LblMissionValue";
            this.LblMissionValue.Size = new System.Drawing.Size(34, 14);
            this.LblMissionValue.TabIndex = 45;
            this.LblMissionValue.Text = "------";
            // LblKasrsum
            this.LblKasrsum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblKasrsum.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblKasrsum.Location = new System.Drawing.Point(1146, 712);
            this.LblKasrsum.Name = "LblKasrsum";
            this.LblKasrsum.Size = new System.Drawing.Size(72, 14);
            this.LblKasrsum.TabIndex = 48;
            this.LblKasrsum.Text = "[اضافه کار]:";
            this.LblKasrsum.TextAlignment = System.Drawing.StringAlignment.Far;
            // LblHolidayValue
            this.LblHolidayValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblHolidayValue.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblHolidayValue.ForeColor = System.Drawing.Color.DarkRed;
            this.LblHolidayValue.Location = new System.Drawing.Point(549, 692);
            this.LblHolidayValue.Name = "LblHolidayValue";
            this.LblHolidayValue.Size = new System.Drawing.Size(34, 14);
            this.LblHolidayValue.TabIndex = 45;
            this.LblHolidayValue.Text = "------";
            // LblhozorSum
            this.LblhozorSum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblhozorSum.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblhozorSum.Location = new System.Drawing.Point(1146, 672);
            this.LblhozorSum.Name = "LblhozorSum";
            this.LblhozorSum.Size = new System.Drawing.Size(86, 14);
            this.LblhozorSum.TabIndex = 47;
            this.LblhozorSum.Text = "کارکرد کل(0):";
            this.LblhozorSum.TextAlignment = System.Drawing.StringAlignment.Far;
            // LblNightWorkValue
            this.LblNightWorkValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblNightWorkValue.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblNightWorkValue.ForeColor = System.Drawing.Color.DarkRed;
            this.LblNightWorkValue.Location = new System.Drawing.Point(549, 672);
            this.LblNightWorkValue.Name = "LblNightWorkValue";
            this.LblNightWorkValue.Size = new System.Drawing.Size(34, 14);
            this.LblNightWorkValue.TabIndex = 45;
            this.LblNightWorkValue.Text = "------";
            // LblLeaveValueHour
            this.LblLeaveValueHour.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblLeaveValueHour.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblLeaveValueHour.ForeColor = System.Drawing.Color.DarkRed;
            this.LblLeaveValueHour.Location = new System.Drawing.Point(839, 692);
            this.LblLeaveValueHour.Name = "LblLeaveValueHour";
            this.LblLeaveValueHour.Size = new System.Drawing.Size(34, 14);
            this.LblLeaveValueHour.TabIndex = 45;
            this.LblLeaveValueHour.Text = "------";
            // LblRow
            this.LblRow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblRow.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblRow.Location = new System.Drawing.Point(879, 672);
            this.LblRow.Name = "LblRow";
            this.LblRow.Size = new System.Drawing.Size(91, 14);
            this.LblRow.TabIndex = 46;
            this.LblRow.Text = "[تعداد تردد]:";
            this.LblRow.TextAlignment = System.Drawing.StringAlignment.Far;
            this.LblRow.Visible = false;
            // LblLeaveValueDay
            this.LblLeaveValueDay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblLeaveValueDay.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblLeaveValueDay.ForeColor = System.Drawing.Color.DarkRed;
            this.LblLeaveValueDay.Location = new System.Drawing.Point(839, 712);
            this.LblLeaveValueDay.Name = "LblLeaveValueDay";
            this.LblLeaveValueDay.Size = new System.Drawing.Size(34, 14);
            this.LblLeaveValueDay.TabIndex = 45;
            this.LblLeaveValueDay.Text = "------";
            // LblEzafe
            this.LblEzafe.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblEzafe.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblEzafe.ForeColor = System.Drawing.Color.DarkRed;
            this.LblEzafe.Location = new System.Drawing.Point(1107, 712);
            this.LblEzafe.Name = "LblEzafe";
            this.LblEzafe.Size = new System.Drawing.Size(34, 14);
            this.LblEzafe.TabIndex = 45;
            this.LblEzafe.Text = "------";
            // LblHozor
            this.LblHozor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblHozor.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblHozor.ForeColor = System.Drawing.Color.DarkRed;
            this.LblHozor.Location = new System.Drawing.Point(1107, 672);
            this.LblHozor.Name = "LblHozor";
            this.LblHozor.Size = new System.Drawing.Size(34, 14);
            this.LblHozor.TabIndex = 44;
            this.LblHozor.Text = "------";
            // LblRows
            this.LblRows.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblRows.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblRows.ForeColor = System.Drawing.Color.DarkRed;
            this.LblRows.Location = new System.Drawing.Point(839, 672);
            this.LblRows.Name = "LblRows";
            this.LblRows.Size = new System.Drawing.Size(34, 14);
            this.LblRows.TabIndex = 43;
            this.LblRows.Text = "------";
            this.LblRows.Visible = false;
            // labelX3
            this.labelX3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX3.Location = new System.Drawing.Point(1027, 8);
            this.labelX3.Name = "labelX3";
            this.labelX3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelX3.Size = new System.Drawing.Size(47, 21);
            this.labelX3.TabIndex = 25;
            this.labelX3.Text = "[ماه] (Y):";
            // labelX2
            this.labelX2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX2.Location = new System.Drawing.Point(1120, 8);
            this.labelX2.Name = "labelX2";
            this.labelX2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelX2.Size = new System.Drawing.Size(53, 21);
            this.labelX2.TabIndex = 23;
            this.labelX2.Text = "[سال] (Y):";
            // FrmRptTaradodFull
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1238, 730);
            this.Controls.Add(this.panelEx1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "FrmRptTaradodFull";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[گزارش کامل تردد ]";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmRptTaradodFull_FormClosing);
            this.Load += new System.EventHandler(this.FrmRptTaradodFull_Load);
            this.CMS.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TaradodFullDetViewbindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.personBindingSource)).EndInit();
            this.panelEx1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PicPerson)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region controls

        private DevComponents.DotNetBar.PanelEx panelEx1;
        private DevComponents.DotNetBar.ButtonX btnBack;
        private DevComponents.DotNetBar.ButtonX btnNext;
        private System.Windows.Forms.LinkLabel LblName;
        private DevComponents.DotNetBar.LabelX labelX5;
        private System.Windows.Forms.LinkLabel LblMonth;
        private System.Windows.Forms.LinkLabel LblYear;
        private System.Windows.Forms.LinkLabel LblCodeTafsil;
        private DevComponents.DotNetBar.LabelX labelX7;
        private DevComponents.DotNetBar.LabelX LblGheybat;
        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.LabelX LblNightWorkName;
        private DevComponents.DotNetBar.LabelX LblHolidayValue;
        private DevComponents.DotNetBar.LabelX LblNightWorkValue;
        private DevComponents.DotNetBar.LabelX LblHolidayName;
        private DevComponents.DotNetBar.LabelX LblMissionValue;
        private DevComponents.DotNetBar.LabelX LblMissionName;
        private DevComponents.DotNetBar.LabelX LblShiftName3;
        private DevComponents.DotNetBar.LabelX LblShiftValue3;
        private DevComponents.DotNetBar.LabelX LblShiftName2;
        private DevComponents.DotNetBar.LabelX LblShiftValue2;
        private DevComponents.DotNetBar.LabelX labelX8;
        private DevComponents.DotNetBar.LabelX LblLeaveValueHour;
        private DevComponents.DotNetBar.LabelX labelX21;
        private DevComponents.DotNetBar.LabelX LblMoazzafiMonth;
        private DevComponents.DotNetBar.LabelX LblKarKardMozafi;
        private DevComponents.DotNetBar.LabelX LblMoazzafi;
        private System.Windows.Forms.LinkLabel LblGharardadId;
        private DevComponents.DotNetBar.LabelX labelX19;
        private DevComponents.DotNetBar.LabelX labelX18;
        private DevComponents.DotNetBar.LabelX lblJarime;
        private DevComponents.DotNetBar.LabelX labelX16;
        private DevComponents.DotNetBar.LabelX LblTatilValue;
        private System.Windows.Forms.DataGridView DGrid;
        private DevComponents.DotNetBar.LabelX LblForCodeTafsil;
        private System.Windows.Forms.PictureBox PicPerson;
        private DevComponents.DotNetBar.ButtonX BtnPrint;
        private DevComponents.DotNetBar.ButtonX Btnfish;
        private DevComponents.DotNetBar.LabelX LblShiftName1;
        private DevComponents.DotNetBar.LabelX LblKasrsum;
        private DevComponents.DotNetBar.LabelX LblLeaveName;
        private DevComponents.DotNetBar.LabelX LblShiftValue1;
        private DevComponents.DotNetBar.LabelX LblhozorSum;
        private DevComponents.DotNetBar.LabelX LblLeaveValueDay;
        private DevComponents.DotNetBar.LabelX LblRows;
        private DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.DotNetBar.LabelX labelX2;
        private DevComponents.DotNetBar.LabelX LblRow;
        private DevComponents.DotNetBar.LabelX Lblkasr;
        private DevComponents.DotNetBar.LabelX LblEzafe;
        private DevComponents.DotNetBar.LabelX LblHozor;
        private System.Windows.Forms.ContextMenuStrip CMS;
        private System.Windows.Forms.ToolStripMenuItem CmsEditTaradod;
        private System.Windows.Forms.ToolStripMenuItem CMS_ShiftList;

        #endregion
        private System.Windows.Forms.Panel panel1;
        private DevComponents.DotNetBar.LabelX labelX9;
        private DevComponents.DotNetBar.LabelX labelX13;
        private DevComponents.DotNetBar.LabelX labelX10;
        private DevComponents.DotNetBar.LabelX labelX17;
        private DevComponents.DotNetBar.LabelX labelX6;
        private DevComponents.DotNetBar.LabelX labelX15;
        private DevComponents.DotNetBar.LabelX labelX14;
        private DevComponents.DotNetBar.LabelX labelX12;
        private DevComponents.DotNetBar.LabelX labelX11;
        private DevComponents.DotNetBar.LabelX labelX4;
        private System.Windows.Forms.BindingSource personBindingSource;
        private System.Windows.Forms.BindingSource TaradodFullDetViewbindingSource;
        private DevComponents.DotNetBar.LabelX labelX20;
        private System.Windows.Forms.ToolStripMenuItem CMS_PersonInfo;
        private System.Windows.Forms.ToolStripMenuItem EditManagementToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CMEK;
        private System.Windows.Forms.ToolStripMenuItem CMKK;
        private System.Windows.Forms.ToolStripMenuItem CMMission;
        private System.Windows.Forms.ToolStripMenuItem CMVacation;
        private System.Windows.Forms.ToolStripMenuItem CMFriday;
        private System.Windows.Forms.ToolStripMenuItem CMSNobatkari1;
        private System.Windows.Forms.ToolStripMenuItem CMSNobatkari2;
        private System.Windows.Forms.ToolStripMenuItem CMAbsent;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem CMSNobatkari3;
        private System.Windows.Forms.ToolStripMenuItem CMNight;
        private System.Windows.Forms.ToolStripMenuItem CMS_GharadadList;
        private System.Windows.Forms.ToolStripMenuItem CmsViewGharardadOfThisPerson;
        private System.Windows.Forms.ToolStripMenuItem CmsRequestedVacationHourly;
        private System.Windows.Forms.ToolStripMenuItem CMS_InsertMorakhasi;
        private System.Windows.Forms.ToolStripMenuItem CMS_Morakhasi_Daily;
        private System.Windows.Forms.ToolStripMenuItem CMS_ChangeTypeTaradod;
        private System.Windows.Forms.ToolStripMenuItem CMS_DeleteAttendance;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_Index;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_Dayofweek;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_TaradodStatusName;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_ShiftTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_Hozor;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_EzafeKar;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_KasreKar;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_ManulaEzafeKarTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_ManulaKasreKarTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_ManulaAbsentTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_ManulaVacationTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_ManulaMissionTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_ManulaNightTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_ManulaFridayTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_ManulaShiftTime1;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_ManulaShiftTime2;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_ManulaShiftTime3;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_V1Time;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_K1Time;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_V2Time;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_K2Time;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_V3Time;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_K3Time;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_V4Time;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_K4Time;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_V5Time;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_K5Time;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_V6Time;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_K6Time;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_V7Time;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_K7Time;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_V8Time;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_K8Time;
    }
}
