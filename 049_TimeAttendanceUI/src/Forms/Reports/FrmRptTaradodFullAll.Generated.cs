using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TimeAttendanceUI.Forms.Reports
{
    public partial class FrmRptTaradodFullAll : FormCustom.BaseForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

#if OTHER_VERSION // repeats the Dispose of FrmRptTaradodFullAll.MenuItemsAndSearch.cs, the fuller one (built)
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the context menu and the binding source are created with this container, so
            // this releases them; the child controls are released by the base call.
            if (disposing && (components != null))
            {
                // Runs only when called from Dispose(), not from the finalizer, because managed
                // objects may already be finalized then.
                components.Dispose();
            }
            // Must run even when components is null, since it disposes panelEx1 and everything
            // placed in it.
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle17 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle18 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle19 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle20 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle21 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle22 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle23 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle24 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle25 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle26 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle27 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle28 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle29 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle30 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle31 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle32 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle33 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle34 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle35 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle36 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle37 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle38 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle39 = new DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle40 = new DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmRptTaradodFullAll));
            this.CMS = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.CMS_DeleteAttendance = new System.Windows.Forms.ToolStripMenuItem();
            this.CMS_ChangeTypeTaradod = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.CmsRequestedVacation = new System.Windows.Forms.ToolStripMenuItem();
            this.CMS_InsertMorakhasi = new System.Windows.Forms.ToolStripMenuItem();
            this.CMS_Morakhasi_Daily = new System.Windows.Forms.ToolStripMenuItem();
            this.CMS_GharadadList = new System.Windows.Forms.ToolStripMenuItem();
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
            this.انتخابToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CmsSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.CmsUnSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.CmsReverseSelected = new System.Windows.Forms.ToolStripMenuItem();
            this.CmsGroupEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.taradodFullDetViewBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.LblDateM = new System.Windows.Forms.LinkLabel();
            this.labelX8 = new DevComponents.DotNetBar.LabelX();
            this.LblNoContract = new DevComponents.DotNetBar.LabelX();
            this.labelX10 = new DevComponents.DotNetBar.LabelX();
            this.LblTaradodNaghes = new DevComponents.DotNetBar.LabelX();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.LblAbsent = new DevComponents.DotNetBar.LabelX();
            this.labelX5 = new DevComponents.DotNetBar.LabelX();
            this.LblTaradodKamel = new DevComponents.DotNetBar.LabelX();
            this.lblSearch = new DevComponents.DotNetBar.LabelX();
            this.TxtSearch = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.DG_Check = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.DG_Index = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_CodeTafsil = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_FullName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_TaradodStatusName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ShiftTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_Hozor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_EzafeKar = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ManulaEzafeKarTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_KasreKar = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ManulaKasreKarTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ManulaMissionTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ManulaVacationTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ManulaFridayTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ManulaShiftTime1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ManulaShiftTime2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ManulaShiftTime3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ManulaAbsentTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_ManulaNightTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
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
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.LblCountStatus = new DevComponents.DotNetBar.LabelX();
            this.btnBack = new DevComponents.DotNetBar.ButtonX();
            this.btnFilter = new DevComponents.DotNetBar.ButtonX();
            this.btnNext = new DevComponents.DotNetBar.ButtonX();
            this.labelX6 = new DevComponents.DotNetBar.LabelX();
            this.Lbldate = new System.Windows.Forms.LinkLabel();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.Lblkasr = new DevComponents.DotNetBar.LabelX();
            this.PicPerson = new System.Windows.Forms.PictureBox();
            this.BtnPrint = new DevComponents.DotNetBar.ButtonX();
            this.LblKasrsum = new DevComponents.DotNetBar.LabelX();
            this.LblhozorSum = new DevComponents.DotNetBar.LabelX();
            this.LblRow = new DevComponents.DotNetBar.LabelX();
            this.LblEzafe = new DevComponents.DotNetBar.LabelX();
            this.LblHozor = new DevComponents.DotNetBar.LabelX();
            this.LblRows = new DevComponents.DotNetBar.LabelX();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.DGrid = new System.Windows.Forms.DataGridView();
            this.CMS.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.taradodFullDetViewBindingSource)).BeginInit();
            this.panelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicPerson)).BeginInit();
            this.SuspendLayout();
            // 
            // CMS
            // 
            this.CMS.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMS_DeleteAttendance,
            this.CMS_ChangeTypeTaradod,
            this.toolStripSeparator2,
            this.CmsRequestedVacation,
            this.CMS_InsertMorakhasi,
            this.CMS_Morakhasi_Daily,
            this.CMS_GharadadList,
            this.CMS_ShiftList,
            this.toolStripSeparator1,
            this.CMS_PersonInfo,
            this.toolStripSeparator3,
            this.EditManagementToolStripMenuItem,
            this.انتخابToolStripMenuItem,
            this.CmsGroupEdit});
            this.CMS.Name = "CMS";
            this.CMS.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.CMS.Size = new System.Drawing.Size(201, 264);
            this.CMS.Opened += new System.EventHandler(this.CMS_Opened);
            // 
            // CMS_DeleteAttendance
            // 
            this.CMS_DeleteAttendance.Name = "CMS_DeleteAttendance";
            this.CMS_DeleteAttendance.Size = new System.Drawing.Size(200, 22);
            this.CMS_DeleteAttendance.Text = "[حذف تردد]";
            this.CMS_DeleteAttendance.Click += new System.EventHandler(this.CMS_DeleteAttendance_Click);
            // 
            // CMS_ChangeTypeTaradod
            // 
            this.CMS_ChangeTypeTaradod.Name = "CMS_ChangeTypeTaradod";
            this.CMS_ChangeTypeTaradod.Size = new System.Drawing.Size(200, 22);
            this.CMS_ChangeTypeTaradod.Text = "[اصلاح نوع تردد]";
            this.CMS_ChangeTypeTaradod.Click += new System.EventHandler(this.CMS_ChangeTypeTaradod_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(197, 6);
            // 
            // CmsRequestedVacation
            // 
            this.CmsRequestedVacation.Name = "CmsRequestedVacation";
            this.CmsRequestedVacation.Size = new System.Drawing.Size(200, 22);
            this.CmsRequestedVacation.Text = "گزارش مرخصی الکترونیکی";
            this.CmsRequestedVacation.Click += new System.EventHandler(this.CmsRequestedVacation_Click);
            // 
            // CMS_InsertMorakhasi
            // 
            this.CMS_InsertMorakhasi.Name = "CMS_InsertMorakhasi";
            this.CMS_InsertMorakhasi.Size = new System.Drawing.Size(200, 22);
            this.CMS_InsertMorakhasi.Text = "[ثبت مرخصی روزانه]";
            this.CMS_InsertMorakhasi.Click += new System.EventHandler(this.CMS_InsertMorakhasi_Click);
            // 
            // CMS_Morakhasi_Daily
            // 
            this.CMS_Morakhasi_Daily.Name = "CMS_Morakhasi_Daily";
            this.CMS_Morakhasi_Daily.Size = new System.Drawing.Size(200, 22);
            this.CMS_Morakhasi_Daily.Text = "[گزارش مرخصی روزانه]";
            this.CMS_Morakhasi_Daily.Click += new System.EventHandler(this.CMS_Morakhasi_Daily_Click);
            // 
            // CMS_GharadadList
            // 
            this.CMS_GharadadList.Name = "CMS_GharadadList";
            this.CMS_GharadadList.Size = new System.Drawing.Size(200, 22);
            this.CMS_GharadadList.Text = "[قراردادها]";
            this.CMS_GharadadList.Click += new System.EventHandler(this.CMS_GharadadList_Click);
            // 
            // CMS_ShiftList
            // 
            this.CMS_ShiftList.Name = "CMS_ShiftList";
            this.CMS_ShiftList.Size = new System.Drawing.Size(200, 22);
            this.CMS_ShiftList.Text = "[شیفت ها]";
            this.CMS_ShiftList.Click += new System.EventHandler(this.CMS_ShiftList_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(197, 6);
            // 
            // CMS_PersonInfo
            // 
            this.CMS_PersonInfo.Name = "CMS_PersonInfo";
            this.CMS_PersonInfo.Size = new System.Drawing.Size(200, 22);
            this.CMS_PersonInfo.Text = "[مشخصات شخص]";
            this.CMS_PersonInfo.Click += new System.EventHandler(this.CMS_PersonInfo_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(197, 6);
            // 
            // EditManagementToolStripMenuItem
            // 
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
            this.EditManagementToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.EditManagementToolStripMenuItem.Text = "[اصلاحات مدیریتی تردد]";
            // 
            // CMEK
            // 
            this.CMEK.Name = "CMEK";
            this.CMEK.Size = new System.Drawing.Size(242, 22);
            this.CMEK.Text = "[اصلاح اضافه کار (مدیریتی)]";
            this.CMEK.Click += new System.EventHandler(this.CMEK_Click);
            // 
            // CMKK
            // 
            this.CMKK.Name = "CMKK";
            this.CMKK.Size = new System.Drawing.Size(242, 22);
            this.CMKK.Text = "[اصلاح کسر کار (مدیریتی)]";
            this.CMKK.Click += new System.EventHandler(this.CMKK_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(239, 6);
            // 
            // CMMission
            // 
            this.CMMission.Name = "CMMission";
            this.CMMission.Size = new System.Drawing.Size(242, 22);
            this.CMMission.Text = "[اصلاح ماموریت (مدیریتی)]";
            this.CMMission.Click += new System.EventHandler(this.CMMission_Click);
            // 
            // CMVacation
            // 
            this.CMVacation.Name = "CMVacation";
            this.CMVacation.Size = new System.Drawing.Size(242, 22);
            this.CMVacation.Text = "[اصلاح مرخصی (مدیریتی)]";
            this.CMVacation.Click += new System.EventHandler(this.CMVacation_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(239, 6);
            // 
            // CMFriday
            // 
            this.CMFriday.Name = "CMFriday";
            this.CMFriday.Size = new System.Drawing.Size(242, 22);
            this.CMFriday.Text = "[اصلاح جمعه کاری (مدیریتی)]";
            this.CMFriday.Click += new System.EventHandler(this.CMFriday_Click);
            // 
            // CMSNobatkari1
            // 
            this.CMSNobatkari1.Name = "CMSNobatkari1";
            this.CMSNobatkari1.Size = new System.Drawing.Size(242, 22);
            this.CMSNobatkari1.Text = "[اصلاح نوبت کاری صبح (مدیریتی)]";
            this.CMSNobatkari1.Click += new System.EventHandler(this.CMSNobatkari1_Click);
            // 
            // CMSNobatkari2
            // 
            this.CMSNobatkari2.Name = "CMSNobatkari2";
            this.CMSNobatkari2.Size = new System.Drawing.Size(242, 22);
            this.CMSNobatkari2.Text = "[اصلاح نوبت کاری عصر(مدیریتی)]";
            this.CMSNobatkari2.Click += new System.EventHandler(this.CMSNobatkari2_Click);
            // 
            // CMSNobatkari3
            // 
            this.CMSNobatkari3.Name = "CMSNobatkari3";
            this.CMSNobatkari3.Size = new System.Drawing.Size(242, 22);
            this.CMSNobatkari3.Text = "[اصلاح نوبت کاری شب (مدیریتی)]";
            this.CMSNobatkari3.Click += new System.EventHandler(this.CMSNobatkari3_Click);
            // 
            // CMAbsent
            // 
            this.CMAbsent.Name = "CMAbsent";
            this.CMAbsent.Size = new System.Drawing.Size(242, 22);
            this.CMAbsent.Text = "[اصلاح غیبت (مدیریتی)]";
            this.CMAbsent.Click += new System.EventHandler(this.CMAbsent_Click);
            // 
            // CMNight
            // 
            this.CMNight.Name = "CMNight";
            this.CMNight.Size = new System.Drawing.Size(242, 22);
            this.CMNight.Text = "[اصلاح شب کاری (مدیریتی)]";
            this.CMNight.Click += new System.EventHandler(this.CMNight_Click);
            // 
            // انتخابToolStripMenuItem
            // 
            this.انتخابToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CmsSelectAll,
            this.CmsUnSelectAll,
            this.CmsReverseSelected});
            this.انتخابToolStripMenuItem.Name = "انتخابToolStripMenuItem";
            this.انتخابToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.انتخابToolStripMenuItem.Text = "[انتخاب]";
            // 
            // CmsSelectAll
            // 
            this.CmsSelectAll.Name = "CmsSelectAll";
            this.CmsSelectAll.Size = new System.Drawing.Size(198, 22);
            this.CmsSelectAll.Text = "[انتخاب همه]";
            this.CmsSelectAll.Click += new System.EventHandler(this.CmsSelectAll_Click);
            // 
            // CmsUnSelectAll
            // 
            this.CmsUnSelectAll.Name = "CmsUnSelectAll";
            this.CmsUnSelectAll.Size = new System.Drawing.Size(198, 22);
            this.CmsUnSelectAll.Text = "[پاک کردن همه]";
            this.CmsUnSelectAll.Click += new System.EventHandler(this.CmsUnSelectAll_Click);
            // 
            // CmsReverseSelected
            // 
            this.CmsReverseSelected.Name = "CmsReverseSelected";
            this.CmsReverseSelected.Size = new System.Drawing.Size(198, 22);
            this.CmsReverseSelected.Text = "[معکوس کردن انتخاب ها]";
            this.CmsReverseSelected.Click += new System.EventHandler(this.CmsReverseSelected_Click);
            // 
            // CmsGroupEdit
            // 
            this.CmsGroupEdit.Name = "CmsGroupEdit";
            this.CmsGroupEdit.Size = new System.Drawing.Size(200, 22);
            this.CmsGroupEdit.Text = "افزودن گروهی تردد";
            this.CmsGroupEdit.Visible = false;
            this.CmsGroupEdit.Click += new System.EventHandler(this.CmsGroupEdit_Click);
            // 
            // taradodFullDetViewBindingSource
            // 
            this.taradodFullDetViewBindingSource.DataSource = typeof(TimeAttendanceDAL.Dal.Taradod.TaradodFullDetView);
            this.taradodFullDetViewBindingSource.CurrentChanged += new System.EventHandler(this.taradodFullDetViewBindingSource_CurrentChanged);
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.labelX4);
            this.panelEx1.Controls.Add(this.LblDateM);
            this.panelEx1.Controls.Add(this.labelX8);
            this.panelEx1.Controls.Add(this.LblNoContract);
            this.panelEx1.Controls.Add(this.labelX10);
            this.panelEx1.Controls.Add(this.LblTaradodNaghes);
            this.panelEx1.Controls.Add(this.labelX3);
            this.panelEx1.Controls.Add(this.LblAbsent);
            this.panelEx1.Controls.Add(this.labelX5);
            this.panelEx1.Controls.Add(this.LblTaradodKamel);
            this.panelEx1.Controls.Add(this.lblSearch);
            this.panelEx1.Controls.Add(this.TxtSearch);
            this.panelEx1.Controls.Add(this.DGrid);
            this.panelEx1.Controls.Add(this.progressBar1);
            this.panelEx1.Controls.Add(this.LblCountStatus);
            this.panelEx1.Controls.Add(this.btnBack);
            this.panelEx1.Controls.Add(this.btnFilter);
            this.panelEx1.Controls.Add(this.btnNext);
            this.panelEx1.Controls.Add(this.labelX6);
            this.panelEx1.Controls.Add(this.Lbldate);
            this.panelEx1.Controls.Add(this.labelX1);
            this.panelEx1.Controls.Add(this.Lblkasr);
            this.panelEx1.Controls.Add(this.PicPerson);
            this.panelEx1.Controls.Add(this.BtnPrint);
            this.panelEx1.Controls.Add(this.LblKasrsum);
            this.panelEx1.Controls.Add(this.LblhozorSum);
            this.panelEx1.Controls.Add(this.LblRow);
            this.panelEx1.Controls.Add(this.LblEzafe);
            this.panelEx1.Controls.Add(this.LblHozor);
            this.panelEx1.Controls.Add(this.LblRows);
            this.panelEx1.Controls.Add(this.labelX2);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(1213, 730);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 0;
            // 
            // labelX4
            // 
            this.labelX4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX4.Location = new System.Drawing.Point(1072, 29);
            this.labelX4.Name = "labelX4";
            this.labelX4.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelX4.Size = new System.Drawing.Size(73, 20);
            this.labelX4.TabIndex = 94;
            this.labelX4.Text = "   تاریخ میلادی:";
            // 
            // LblDateM
            // 
            this.LblDateM.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblDateM.ForeColor = System.Drawing.Color.DarkRed;
            this.LblDateM.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.LblDateM.LinkColor = System.Drawing.Color.DarkRed;
            this.LblDateM.Location = new System.Drawing.Point(981, 33);
            this.LblDateM.Name = "LblDateM";
            this.LblDateM.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.LblDateM.Size = new System.Drawing.Size(81, 13);
            this.LblDateM.TabIndex = 93;
            this.LblDateM.TabStop = true;
            this.LblDateM.Text = "-------";
            this.LblDateM.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LblDateM.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LblYear_LinkClicked);
            // 
            // labelX8
            // 
            this.labelX8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX8.Location = new System.Drawing.Point(523, 713);
            this.labelX8.Name = "labelX8";
            this.labelX8.Size = new System.Drawing.Size(95, 14);
            this.labelX8.TabIndex = 90;
            this.labelX8.Text = "تعداد عدم قرارداد:";
            this.labelX8.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // LblNoContract
            // 
            this.LblNoContract.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.LblNoContract.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblNoContract.ForeColor = System.Drawing.Color.DarkRed;
            this.LblNoContract.Location = new System.Drawing.Point(473, 713);
            this.LblNoContract.Name = "LblNoContract";
            this.LblNoContract.Size = new System.Drawing.Size(44, 14);
            this.LblNoContract.TabIndex = 92;
            this.LblNoContract.Text = "------";
            // 
            // labelX10
            // 
            this.labelX10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX10.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX10.Location = new System.Drawing.Point(523, 696);
            this.labelX10.Name = "labelX10";
            this.labelX10.Size = new System.Drawing.Size(95, 14);
            this.labelX10.TabIndex = 89;
            this.labelX10.Text = "تعداد تردد ناقص:";
            this.labelX10.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // LblTaradodNaghes
            // 
            this.LblTaradodNaghes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.LblTaradodNaghes.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblTaradodNaghes.ForeColor = System.Drawing.Color.DarkRed;
            this.LblTaradodNaghes.Location = new System.Drawing.Point(473, 696);
            this.LblTaradodNaghes.Name = "LblTaradodNaghes";
            this.LblTaradodNaghes.Size = new System.Drawing.Size(44, 14);
            this.LblTaradodNaghes.TabIndex = 91;
            this.LblTaradodNaghes.Text = "------";
            // 
            // labelX3
            // 
            this.labelX3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX3.Location = new System.Drawing.Point(695, 713);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(79, 14);
            this.labelX3.TabIndex = 86;
            this.labelX3.Text = "تعداد غیبت:";
            this.labelX3.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // LblAbsent
            // 
            this.LblAbsent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.LblAbsent.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblAbsent.ForeColor = System.Drawing.Color.DarkRed;
            this.LblAbsent.Location = new System.Drawing.Point(634, 713);
            this.LblAbsent.Name = "LblAbsent";
            this.LblAbsent.Size = new System.Drawing.Size(55, 14);
            this.LblAbsent.TabIndex = 88;
            this.LblAbsent.Text = "------";
            // 
            // labelX5
            // 
            this.labelX5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX5.Location = new System.Drawing.Point(695, 696);
            this.labelX5.Name = "labelX5";
            this.labelX5.Size = new System.Drawing.Size(79, 14);
            this.labelX5.TabIndex = 85;
            this.labelX5.Text = "تعداد تردد کامل:";
            this.labelX5.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // LblTaradodKamel
            // 
            this.LblTaradodKamel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.LblTaradodKamel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblTaradodKamel.ForeColor = System.Drawing.Color.DarkRed;
            this.LblTaradodKamel.Location = new System.Drawing.Point(634, 696);
            this.LblTaradodKamel.Name = "LblTaradodKamel";
            this.LblTaradodKamel.Size = new System.Drawing.Size(55, 14);
            this.LblTaradodKamel.TabIndex = 87;
            this.LblTaradodKamel.Text = "------";
            // 
            // lblSearch
            // 
            this.lblSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.lblSearch.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblSearch.Location = new System.Drawing.Point(903, 19);
            this.lblSearch.Name = "lblSearch";
            this.lblSearch.Size = new System.Drawing.Size(57, 23);
            this.lblSearch.TabIndex = 84;
            this.lblSearch.Text = "[جستجو]  :";
            // 
            // TxtSearch
            // 
            this.TxtSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.TxtSearch.Border.Class = "TextBoxBorder";
            this.TxtSearch.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtSearch.Location = new System.Drawing.Point(487, 20);
            this.TxtSearch.Name = "TxtSearch";
            this.TxtSearch.Size = new System.Drawing.Size(412, 20);
            this.TxtSearch.TabIndex = 83;
            this.TxtSearch.TextChanged += new System.EventHandler(this.TxtSearch_TextChanged);
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            dataGridViewCellStyle9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.DGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle9;
            this.DGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DGrid.AutoGenerateColumns = false;
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle10.BackColor = System.Drawing.Color.SkyBlue;
            dataGridViewCellStyle10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            dataGridViewCellStyle10.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle10.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle10.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle10.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle10;
            this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DG_Check,
            this.DG_Index,
            this.DG_CodeTafsil,
            this.DG_FullName,
            this.DG_TaradodStatusName,
            this.DG_ShiftTime,
            this.DG_Hozor,
            this.DG_EzafeKar,
            this.DG_ManulaEzafeKarTime,
            this.DG_KasreKar,
            this.DG_ManulaKasreKarTime,
            this.DG_ManulaMissionTime,
            this.DG_ManulaVacationTime,
            this.DG_ManulaFridayTime,
            this.DG_ManulaShiftTime1,
            this.DG_ManulaShiftTime2,
            this.DG_ManulaShiftTime3,
            this.DG_ManulaAbsentTime,
            this.DG_ManulaNightTime,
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
            this.DGrid.DataSource = this.taradodFullDetViewBindingSource;
            this.DGrid.Location = new System.Drawing.Point(0, 69);
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.Size = new System.Drawing.Size(1213, 621);
            this.DGrid.TabIndex = 82;
            this.DGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGrid_CellClick);
            this.DGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGrid_CellDoubleClick);
            this.DGrid.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.DGrid_CellFormatting);
            this.DGrid.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DGrid_CellMouseDown);
            this.DGrid.RowLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGrid_RowLeave);
            this.DGrid.Scroll += new System.Windows.Forms.ScrollEventHandler(this.DGrid_Scroll);
            this.DGrid.Sorted += new System.EventHandler(this.DGrid_Sorted);
            this.DGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DGrid_KeyDown);
            // 
            // DG_Check
            // 
            this.DG_Check.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_Check.DataPropertyName = "IsChecked";
            this.DG_Check.HeaderText = "";
            this.DG_Check.MinimumWidth = 15;
            this.DG_Check.Name = "DG_Check";
            this.DG_Check.ReadOnly = true;
            this.DG_Check.Width = 15;
            // 
            // DG_Index
            // 
            this.DG_Index.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_Index.DataPropertyName = "Index";
            this.DG_Index.HeaderText = "R";
            this.DG_Index.MinimumWidth = 15;
            this.DG_Index.Name = "DG_Index";
            this.DG_Index.ReadOnly = true;
            this.DG_Index.Width = 40;
            // 
            // DG_CodeTafsil
            // 
            this.DG_CodeTafsil.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_CodeTafsil.DataPropertyName = "CodeTafsil";
            this.DG_CodeTafsil.HeaderText = "کد شخص";
            this.DG_CodeTafsil.MinimumWidth = 15;
            this.DG_CodeTafsil.Name = "CodeTafsil";
            this.DG_CodeTafsil.ReadOnly = true;
            this.DG_CodeTafsil.Width = 74;
            // 
            // DG_FullName
            // 
            this.DG_FullName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_FullName.DataPropertyName = "FullName";
            this.DG_FullName.HeaderText = "نام شخص";
            this.DG_FullName.MinimumWidth = 100;
            this.DG_FullName.Name = "DG_FullName";
            this.DG_FullName.ReadOnly = true;
            // 
            // DG_TaradodStatusName
            // 
            this.DG_TaradodStatusName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.DG_TaradodStatusName.DataPropertyName = "TaradodStatusName";
            this.DG_TaradodStatusName.HeaderText = "وضعیت تردد";
            this.DG_TaradodStatusName.MinimumWidth = 100;
            this.DG_TaradodStatusName.Name = "DG_TaradodStatusName";
            this.DG_TaradodStatusName.ReadOnly = true;
            // 
            // DG_ShiftTime
            // 
            this.DG_ShiftTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_ShiftTime.DataPropertyName = "ShiftTime";
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DG_ShiftTime.DefaultCellStyle = dataGridViewCellStyle11;
            this.DG_ShiftTime.HeaderText = "شیفت";
            this.DG_ShiftTime.MinimumWidth = 40;
            this.DG_ShiftTime.Name = "DG_ShiftTime";
            this.DG_ShiftTime.ReadOnly = true;
            this.DG_ShiftTime.Visible = false;
            // 
            // DG_Hozor
            // 
            this.DG_Hozor.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_Hozor.DataPropertyName = "Hozor";
            dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DG_Hozor.DefaultCellStyle = dataGridViewCellStyle12;
            this.DG_Hozor.HeaderText = "حضور";
            this.DG_Hozor.MinimumWidth = 40;
            this.DG_Hozor.Name = "DG_Hozor";
            this.DG_Hozor.ReadOnly = true;
            this.DG_Hozor.Width = 59;
            // 
            // DG_EzafeKar
            // 
            this.DG_EzafeKar.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_EzafeKar.DataPropertyName = "EzafeKar";
            dataGridViewCellStyle13.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DG_EzafeKar.DefaultCellStyle = dataGridViewCellStyle13;
            this.DG_EzafeKar.HeaderText = "اضافه کار";
            this.DG_EzafeKar.MinimumWidth = 40;
            this.DG_EzafeKar.Name = "DG_EzafeKar";
            this.DG_EzafeKar.ReadOnly = true;
            this.DG_EzafeKar.Visible = false;
            // 
            // DG_ManulaEzafeKarTime
            // 
            this.DG_ManulaEzafeKarTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_ManulaEzafeKarTime.DataPropertyName = "ManulaEzafeKarTime";
            dataGridViewCellStyle14.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DG_ManulaEzafeKarTime.DefaultCellStyle = dataGridViewCellStyle14;
            this.DG_ManulaEzafeKarTime.HeaderText = "اضافه ک م";
            this.DG_ManulaEzafeKarTime.MinimumWidth = 40;
            this.DG_ManulaEzafeKarTime.Name = "DG_ManulaEzafeKarTime";
            this.DG_ManulaEzafeKarTime.ReadOnly = true;
            this.DG_ManulaEzafeKarTime.Visible = false;
            // 
            // DG_KasreKar
            // 
            this.DG_KasreKar.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_KasreKar.DataPropertyName = "KasreKar";
            dataGridViewCellStyle15.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DG_KasreKar.DefaultCellStyle = dataGridViewCellStyle15;
            this.DG_KasreKar.HeaderText = "کسر کار";
            this.DG_KasreKar.MinimumWidth = 40;
            this.DG_KasreKar.Name = "DG_KasreKar";
            this.DG_KasreKar.ReadOnly = true;
            this.DG_KasreKar.Visible = false;
            // 
            // DG_ManulaKasreKarTime
            // 
            this.DG_ManulaKasreKarTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.DG_ManulaKasreKarTime.DataPropertyName = "ManulaKasreKarTime";
            dataGridViewCellStyle16.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DG_ManulaKasreKarTime.DefaultCellStyle = dataGridViewCellStyle16;
            this.DG_ManulaKasreKarTime.HeaderText = "کسر ک مد";
            this.DG_ManulaKasreKarTime.MinimumWidth = 40;
            this.DG_ManulaKasreKarTime.Name = "DG_ManulaKasreKarTime";
            this.DG_ManulaKasreKarTime.ReadOnly = true;
            this.DG_ManulaKasreKarTime.Visible = false;
            // 
            // DG_ManulaMissionTime
            // 
            this.DG_ManulaMissionTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.DG_ManulaMissionTime.DataPropertyName = "ManulaMissionTime";
            dataGridViewCellStyle17.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DG_ManulaMissionTime.DefaultCellStyle = dataGridViewCellStyle17;
            this.DG_ManulaMissionTime.HeaderText = "ماموریت مد";
            this.DG_ManulaMissionTime.MinimumWidth = 40;
            this.DG_ManulaMissionTime.Name = "DG_ManulaMissionTime";
            this.DG_ManulaMissionTime.ReadOnly = true;
            this.DG_ManulaMissionTime.Visible = false;
            // 
            // DG_ManulaVacationTime
            // 
            this.DG_ManulaVacationTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.DG_ManulaVacationTime.DataPropertyName = "ManulaVacationTime";
            dataGridViewCellStyle18.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DG_ManulaVacationTime.DefaultCellStyle = dataGridViewCellStyle18;
            this.DG_ManulaVacationTime.HeaderText = "مرخصی مد";
            this.DG_ManulaVacationTime.MinimumWidth = 40;
            this.DG_ManulaVacationTime.Name = "DG_ManulaVacationTime";
            this.DG_ManulaVacationTime.ReadOnly = true;
            this.DG_ManulaVacationTime.Visible = false;
            // 
            // DG_ManulaFridayTime
            // 
            this.DG_ManulaFridayTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.DG_ManulaFridayTime.DataPropertyName = "ManulaFridayTime";
            dataGridViewCellStyle19.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DG_ManulaFridayTime.DefaultCellStyle = dataGridViewCellStyle19;
            this.DG_ManulaFridayTime.HeaderText = "جمعه کاری مد";
            this.DG_ManulaFridayTime.MinimumWidth = 40;
            this.DG_ManulaFridayTime.Name = "DG_ManulaFridayTime";
            this.DG_ManulaFridayTime.ReadOnly = true;
            this.DG_ManulaFridayTime.Visible = false;
            // 
            // DG_ManulaShiftTime1
            // 
            this.DG_ManulaShiftTime1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.DG_ManulaShiftTime1.DataPropertyName = "ManulaShiftTime1";
            dataGridViewCellStyle20.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DG_ManulaShiftTime1.DefaultCellStyle = dataGridViewCellStyle20;
            this.DG_ManulaShiftTime1.HeaderText = "نوبت کاری1 مد";
            this.DG_ManulaShiftTime1.MinimumWidth = 40;
            this.DG_ManulaShiftTime1.Name = "DG_ManulaShiftTime1";
            this.DG_ManulaShiftTime1.ReadOnly = true;
            this.DG_ManulaShiftTime1.Visible = false;
            // 
            // DG_ManulaShiftTime2
            // 
            this.DG_ManulaShiftTime2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.DG_ManulaShiftTime2.DataPropertyName = "ManulaShiftTime2";
            dataGridViewCellStyle21.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DG_ManulaShiftTime2.DefaultCellStyle = dataGridViewCellStyle21;
            this.DG_ManulaShiftTime2.HeaderText = "نوبت کاری2 مد";
            this.DG_ManulaShiftTime2.MinimumWidth = 40;
            this.DG_ManulaShiftTime2.Name = "DG_ManulaShiftTime2";
            this.DG_ManulaShiftTime2.ReadOnly = true;
            this.DG_ManulaShiftTime2.Visible = false;
            // 
            // DG_ManulaShiftTime3
            // 
            this.DG_ManulaShiftTime3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.DG_ManulaShiftTime3.DataPropertyName = "ManulaShiftTime3";
            dataGridViewCellStyle22.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DG_ManulaShiftTime3.DefaultCellStyle = dataGridViewCellStyle22;
            this.DG_ManulaShiftTime3.HeaderText = "نوبت کاری3 مد";
            this.DG_ManulaShiftTime3.MinimumWidth = 40;
            this.DG_ManulaShiftTime3.Name = "DG_ManulaShiftTime3";
            this.DG_ManulaShiftTime3.ReadOnly = true;
            this.DG_ManulaShiftTime3.Visible = false;
            // 
            // DG_ManulaAbsentTime
            // 
            this.DG_ManulaAbsentTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.DG_ManulaAbsentTime.DataPropertyName = "ManulaAbsentTime";
            dataGridViewCellStyle23.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DG_ManulaAbsentTime.DefaultCellStyle = dataGridViewCellStyle23;
            this.DG_ManulaAbsentTime.HeaderText = "غیبت مد";
            this.DG_ManulaAbsentTime.MinimumWidth = 40;
            this.DG_ManulaAbsentTime.Name = "DG_ManulaAbsentTime";
            this.DG_ManulaAbsentTime.ReadOnly = true;
            this.DG_ManulaAbsentTime.Visible = false;
            // 
            // DG_ManulaNightTime
            // 
            this.DG_ManulaNightTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            this.DG_ManulaNightTime.DataPropertyName = "ManulaNightTime";
            dataGridViewCellStyle24.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DG_ManulaNightTime.DefaultCellStyle = dataGridViewCellStyle24;
            this.DG_ManulaNightTime.HeaderText = "شبکاری مد";
            this.DG_ManulaNightTime.MinimumWidth = 40;
            this.DG_ManulaNightTime.Name = "DG_ManulaNightTime";
            this.DG_ManulaNightTime.ReadOnly = true;
            this.DG_ManulaNightTime.Visible = false;
            // 
            // DG_V1Time
            // 
            this.DG_V1Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_V1Time.DataPropertyName = "V1Time";
            dataGridViewCellStyle25.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DG_V1Time.DefaultCellStyle = dataGridViewCellStyle25;
            this.DG_V1Time.HeaderText = "ورود1";
            this.DG_V1Time.MinimumWidth = 40;
            this.DG_V1Time.Name = "DG_V1Time";
            this.DG_V1Time.ReadOnly = true;
            this.DG_V1Time.Width = 60;
            // 
            // DG_K1Time
            // 
            this.DG_K1Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_K1Time.DataPropertyName = "K1Time";
            dataGridViewCellStyle26.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DG_K1Time.DefaultCellStyle = dataGridViewCellStyle26;
            this.DG_K1Time.HeaderText = "خروج1";
            this.DG_K1Time.MinimumWidth = 40;
            this.DG_K1Time.Name = "DG_K1Time";
            this.DG_K1Time.ReadOnly = true;
            this.DG_K1Time.Width = 64;
            // 
            // DG_V2Time
            // 
            this.DG_V2Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_V2Time.DataPropertyName = "V2Time";
            dataGridViewCellStyle27.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DG_V2Time.DefaultCellStyle = dataGridViewCellStyle27;
            this.DG_V2Time.HeaderText = "ورود2";
            this.DG_V2Time.MinimumWidth = 40;
            this.DG_V2Time.Name = "DG_V2Time";
            this.DG_V2Time.ReadOnly = true;
            this.DG_V2Time.Visible = false;
            // 
            // DG_K2Time
            // 
            this.DG_K2Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_K2Time.DataPropertyName = "K2Time";
            dataGridViewCellStyle28.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DG_K2Time.DefaultCellStyle = dataGridViewCellStyle28;
            this.DG_K2Time.HeaderText = "خروج2";
            this.DG_K2Time.MinimumWidth = 40;
            this.DG_K2Time.Name = "DG_K2Time";
            this.DG_K2Time.ReadOnly = true;
            this.DG_K2Time.Visible = false;
            // 
            // DG_V3Time
            // 
            this.DG_V3Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_V3Time.DataPropertyName = "V3Time";
            dataGridViewCellStyle29.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DG_V3Time.DefaultCellStyle = dataGridViewCellStyle29;
            this.DG_V3Time.HeaderText = "ورود3";
            this.DG_V3Time.MinimumWidth = 40;
            this.DG_V3Time.Name = "DG_V3Time";
            this.DG_V3Time.ReadOnly = true;
            this.DG_V3Time.Visible = false;
            // 
            // DG_K3Time
            // 
            this.DG_K3Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_K3Time.DataPropertyName = "K3Time";
            dataGridViewCellStyle30.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DG_K3Time.DefaultCellStyle = dataGridViewCellStyle30;
            this.DG_K3Time.HeaderText = "خروج3";
            this.DG_K3Time.MinimumWidth = 40;
            this.DG_K3Time.Name = "DG_K3Time";
            this.DG_K3Time.ReadOnly = true;
            this.DG_K3Time.Visible = false;
            // 
            // DG_V4Time
            // 
            this.DG_V4Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_V4Time.DataPropertyName = "V4Time";
            dataGridViewCellStyle31.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DG_V4Time.DefaultCellStyle = dataGridViewCellStyle31;
            this.DG_V4Time.HeaderText = "ورود4";
            this.DG_V4Time.MinimumWidth = 40;
            this.DG_V4Time.Name = "DG_V4Time";
            this.DG_V4Time.ReadOnly = true;
            this.DG_V4Time.Visible = false;
            // 
            // DG_K4Time
            // 
            this.DG_K4Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_K4Time.DataPropertyName = "K4Time";
            dataGridViewCellStyle32.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DG_K4Time.DefaultCellStyle = dataGridViewCellStyle32;
            this.DG_K4Time.HeaderText = "خروج4";
            this.DG_K4Time.MinimumWidth = 40;
            this.DG_K4Time.Name = "DG_K4Time";
            this.DG_K4Time.ReadOnly = true;
            this.DG_K4Time.Visible = false;
            // 
            // DG_V5Time
            // 
            this.DG_V5Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_V5Time.DataPropertyName = "V5Time";
            dataGridViewCellStyle33.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DG_V5Time.DefaultCellStyle = dataGridViewCellStyle33;
            this.DG_V5Time.HeaderText = "ورود5";
            this.DG_V5Time.MinimumWidth = 40;
            this.DG_V5Time.Name = "DG_V5Time";
            this.DG_V5Time.ReadOnly = true;
            this.DG_V5Time.Visible = false;
            // 
            // DG_K5Time
            // 
            this.DG_K5Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_K5Time.DataPropertyName = "K5Time";
            dataGridViewCellStyle34.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DG_K5Time.DefaultCellStyle = dataGridViewCellStyle34;
            this.DG_K5Time.HeaderText = "خروج5";
            this.DG_K5Time.MinimumWidth = 40;
            this.DG_K5Time.Name = "DG_K5Time";
            this.DG_K5Time.ReadOnly = true;
            this.DG_K5Time.Visible = false;
            // 
            // DG_V6Time
            // 
            this.DG_V6Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_V6Time.DataPropertyName = "V6Time";
            dataGridViewCellStyle35.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DG_V6Time.DefaultCellStyle = dataGridViewCellStyle35;
            this.DG_V6Time.HeaderText = "ورود6";
            this.DG_V6Time.MinimumWidth = 40;
            this.DG_V6Time.Name = "DG_V6Time";
            this.DG_V6Time.ReadOnly = true;
            this.DG_V6Time.Visible = false;
            // 
            // DG_K6Time
            // 
            this.DG_K6Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_K6Time.DataPropertyName = "K6Time";
            dataGridViewCellStyle36.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DG_K6Time.DefaultCellStyle = dataGridViewCellStyle36;
            this.DG_K6Time.HeaderText = "خروج6";
            this.DG_K6Time.MinimumWidth = 40;
            this.DG_K6Time.Name = "DG_K6Time";
            this.DG_K6Time.ReadOnly = true;
            this.DG_K6Time.Visible = false;
            // 
            // DG_V7Time
            // 
            this.DG_V7Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_V7Time.DataPropertyName = "V7Time";
            dataGridViewCellStyle37.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DG_V7Time.DefaultCellStyle = dataGridViewCellStyle37;
            this.DG_V7Time.HeaderText = "ورود7";
            this.DG_V7Time.MinimumWidth = 40;
            this.DG_V7Time.Name = "DG_V7Time";
            this.DG_V7Time.ReadOnly = true;
            this.DG_V7Time.Visible = false;
            // 
            // DG_K7Time
            // 
            this.DG_K7Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_K7Time.DataPropertyName = "K7Time";
            dataGridViewCellStyle38.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DG_K7Time.DefaultCellStyle = dataGridViewCellStyle38;
            this.DG_K7Time.HeaderText = "خروج7";
            this.DG_K7Time.MinimumWidth = 40;
            this.DG_K7Time.Name = "DG_K7Time";
            this.DG_K7Time.ReadOnly = true;
            this.DG_K7Time.Visible = false;
            // 
            // DG_V8Time
            // 
            this.DG_V8Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_V8Time.DataPropertyName = "V8Time";
            dataGridViewCellStyle39.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DG_V8Time.DefaultCellStyle = dataGridViewCellStyle39;
            this.DG_V8Time.HeaderText = "ورود8";
            this.DG_V8Time.MinimumWidth = 40;
            this.DG_V8Time.Name = "DG_V8Time";
            this.DG_V8Time.ReadOnly = true;
            this.DG_V8Time.Visible = false;
            // 
            // DG_K8Time
            // 
            this.DG_K8Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_K8Time.DataPropertyName = "K8Time";
            dataGridViewCellStyle40.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DG_K8Time.DefaultCellStyle = dataGridViewCellStyle40;
            this.DG_K8Time.HeaderText = "خروج8";
            this.DG_K8Time.MinimumWidth = 40;
            this.DG_K8Time.Name = "DG_K8Time";
            this.DG_K8Time.ReadOnly = true;
            this.DG_K8Time.Visible = false;
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.Location = new System.Drawing.Point(0, 56);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(1213, 13);
            this.progressBar1.TabIndex = 81;
            // 
            // LblCountStatus
            // 
            this.LblCountStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.LblCountStatus.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblCountStatus.ForeColor = System.Drawing.Color.Navy;
            this.LblCountStatus.Location = new System.Drawing.Point(208, 663);
            this.LblCountStatus.Name = "LblCountStatus";
            this.LblCountStatus.Size = new System.Drawing.Size(995, 27);
            this.LblCountStatus.TabIndex = 79;
            this.LblCountStatus.Text = "------";
            // 
            // btnBack
            // 
            this.btnBack.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnBack.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnBack.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBack.Image = global::TimeAttendanceUI.Properties.Resources.next2;
            this.btnBack.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.btnBack.Location = new System.Drawing.Point(138, 3);
            this.btnBack.Margin = new System.Windows.Forms.Padding(2);
            this.btnBack.Name = "btnBack";
            this.btnBack.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnBack.Size = new System.Drawing.Size(104, 53);
            this.btnBack.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnBack.TabIndex = 78;
            this.btnBack.TabStop = false;
            this.btnBack.Text = "[روز قبل]";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnFilter
            // 
            this.btnFilter.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnFilter.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnFilter.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnFilter.Image = global::TimeAttendanceUI.Properties.Resources.filter_data1;
            this.btnFilter.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.btnFilter.Location = new System.Drawing.Point(353, 2);
            this.btnFilter.Margin = new System.Windows.Forms.Padding(2);
            this.btnFilter.Name = "btnFilter";
            this.btnFilter.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnFilter.Size = new System.Drawing.Size(129, 53);
            this.btnFilter.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnFilter.TabIndex = 77;
            this.btnFilter.TabStop = false;
            this.btnFilter.Text = "[محدودسازی]";
            this.btnFilter.Click += new System.EventHandler(this.btnFilter_Click);
            // 
            // btnNext
            // 
            this.btnNext.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnNext.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnNext.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNext.Image = global::TimeAttendanceUI.Properties.Resources.back2;
            this.btnNext.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.btnNext.Location = new System.Drawing.Point(245, 2);
            this.btnNext.Margin = new System.Windows.Forms.Padding(2);
            this.btnNext.Name = "btnNext";
            this.btnNext.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnNext.Size = new System.Drawing.Size(105, 53);
            this.btnNext.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnNext.TabIndex = 77;
            this.btnNext.TabStop = false;
            this.btnNext.Text = "[روز بعد]";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // labelX6
            // 
            this.labelX6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX6.ForeColor = System.Drawing.Color.Magenta;
            this.labelX6.Location = new System.Drawing.Point(10, 696);
            this.labelX6.Name = "labelX6";
            this.labelX6.Size = new System.Drawing.Size(427, 14);
            this.labelX6.TabIndex = 18;
            this.labelX6.Text = "[رنگ ارغوانی : ترددهایی که دستی ثبت شده اند]";
            this.labelX6.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // Lbldate
            // 
            this.Lbldate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Lbldate.ForeColor = System.Drawing.Color.DarkRed;
            this.Lbldate.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.Lbldate.LinkColor = System.Drawing.Color.DarkRed;
            this.Lbldate.Location = new System.Drawing.Point(930, 9);
            this.Lbldate.Name = "Lbldate";
            this.Lbldate.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Lbldate.Size = new System.Drawing.Size(124, 13);
            this.Lbldate.TabIndex = 1;
            this.Lbldate.TabStop = true;
            this.Lbldate.Text = "-------";
            this.Lbldate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.Lbldate.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LblYear_LinkClicked);
            // 
            // labelX1
            // 
            this.labelX1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Location = new System.Drawing.Point(905, 713);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(77, 14);
            this.labelX1.TabIndex = 15;
            this.labelX1.Text = "[کسرکار]:";
            this.labelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // Lblkasr
            // 
            this.Lblkasr.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.Lblkasr.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.Lblkasr.ForeColor = System.Drawing.Color.DarkRed;
            this.Lblkasr.Location = new System.Drawing.Point(805, 713);
            this.Lblkasr.Name = "Lblkasr";
            this.Lblkasr.Size = new System.Drawing.Size(94, 14);
            this.Lblkasr.TabIndex = 17;
            this.Lblkasr.Text = "------";
            // 
            // PicPerson
            // 
            this.PicPerson.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.PicPerson.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.PicPerson.Image = ((System.Drawing.Image)(resources.GetObject("PicPerson.Image")));
            this.PicPerson.Location = new System.Drawing.Point(1151, 3);
            this.PicPerson.Name = "PicPerson";
            this.PicPerson.Size = new System.Drawing.Size(57, 53);
            this.PicPerson.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.PicPerson.TabIndex = 76;
            this.PicPerson.TabStop = false;
            // 
            // BtnPrint
            // 
            this.BtnPrint.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnPrint.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnPrint.Image = ((System.Drawing.Image)(resources.GetObject("BtnPrint.Image")));
            this.BtnPrint.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnPrint.Location = new System.Drawing.Point(3, 3);
            this.BtnPrint.Name = "BtnPrint";
            this.BtnPrint.Size = new System.Drawing.Size(130, 53);
            this.BtnPrint.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnPrint.TabIndex = 8;
            this.BtnPrint.Text = "[چاپ] (Ctrl+P)";
            this.BtnPrint.Click += new System.EventHandler(this.BtnPrint_Click);
            // 
            // LblKasrsum
            // 
            this.LblKasrsum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.LblKasrsum.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblKasrsum.Location = new System.Drawing.Point(905, 696);
            this.LblKasrsum.Name = "LblKasrsum";
            this.LblKasrsum.Size = new System.Drawing.Size(77, 14);
            this.LblKasrsum.TabIndex = 14;
            this.LblKasrsum.Text = "[اضافه کار]:";
            this.LblKasrsum.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // LblhozorSum
            // 
            this.LblhozorSum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.LblhozorSum.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblhozorSum.Location = new System.Drawing.Point(1124, 713);
            this.LblhozorSum.Name = "LblhozorSum";
            this.LblhozorSum.Size = new System.Drawing.Size(87, 14);
            this.LblhozorSum.TabIndex = 11;
            this.LblhozorSum.Text = "کارکرد(0):";
            this.LblhozorSum.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // LblRow
            // 
            this.LblRow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.LblRow.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblRow.Location = new System.Drawing.Point(1124, 696);
            this.LblRow.Name = "LblRow";
            this.LblRow.Size = new System.Drawing.Size(87, 14);
            this.LblRow.TabIndex = 10;
            this.LblRow.Text = "تعداد ردیف:";
            this.LblRow.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // LblEzafe
            // 
            this.LblEzafe.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.LblEzafe.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblEzafe.ForeColor = System.Drawing.Color.DarkRed;
            this.LblEzafe.Location = new System.Drawing.Point(805, 696);
            this.LblEzafe.Name = "LblEzafe";
            this.LblEzafe.Size = new System.Drawing.Size(94, 14);
            this.LblEzafe.TabIndex = 16;
            this.LblEzafe.Text = "------";
            // 
            // LblHozor
            // 
            this.LblHozor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.LblHozor.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblHozor.ForeColor = System.Drawing.Color.DarkRed;
            this.LblHozor.Location = new System.Drawing.Point(1018, 713);
            this.LblHozor.Name = "LblHozor";
            this.LblHozor.Size = new System.Drawing.Size(100, 14);
            this.LblHozor.TabIndex = 13;
            this.LblHozor.Text = "------";
            // 
            // LblRows
            // 
            this.LblRows.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.LblRows.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblRows.ForeColor = System.Drawing.Color.DarkRed;
            this.LblRows.Location = new System.Drawing.Point(1018, 696);
            this.LblRows.Name = "LblRows";
            this.LblRows.Size = new System.Drawing.Size(100, 14);
            this.LblRows.TabIndex = 12;
            this.LblRows.Text = "------";
            // 
            // labelX2
            // 
            this.labelX2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX2.Location = new System.Drawing.Point(1067, 5);
            this.labelX2.Name = "labelX2";
            this.labelX2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelX2.Size = new System.Drawing.Size(78, 20);
            this.labelX2.TabIndex = 0;
            this.labelX2.Text = " تاریخ شمسی:";
            // 
            // FrmRptTaradodFullAll
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1213, 730);
            this.Controls.Add(this.panelEx1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "FrmRptTaradodFullAll";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[گزارش وضعیت کلیه پرسنل]";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FrmRptTaradodFullAll_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.RPTTaradod_Full_KeyDown);
            this.CMS.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.taradodFullDetViewBindingSource)).EndInit();
            this.panelEx1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicPerson)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.PanelEx panelEx1;
        private System.Windows.Forms.DataGridView DGrid;
        private LabelX lblSearch;
        /// <summary>
        /// Internal rather than private, so other classes in this assembly can read or set the
        /// search text.
        /// </summary>
        internal DevComponents.DotNetBar.Controls.TextBoxX TxtSearch;
        private System.Windows.Forms.ContextMenuStrip CMS;
        private System.Windows.Forms.ToolStripMenuItem انتخابToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem CmsSelectAll;
        private System.Windows.Forms.ToolStripMenuItem CmsUnSelectAll;
        private System.Windows.Forms.ToolStripMenuItem CmsReverseSelected;
        private System.Windows.Forms.ToolStripMenuItem CmsRequestedVacation;
        /// <summary>
        /// Starts hidden; it appears only if code elsewhere sets Visible.
        /// </summary>
        private ToolStripMenuItem CmsGroupEdit;
        private ToolStripMenuItem CMS_InsertMorakhasi;
        private ToolStripMenuItem CMS_Morakhasi_Daily;
        /// <summary>
        /// Shares the LblYear_LinkClicked handler with Lbldate, so clicking either date link has
        /// the same effect.
        /// </summary>
        private LinkLabel LblDateM;
        private LabelX labelX4;
        private ToolStripMenuItem CMS_GharadadList;
        private ToolStripMenuItem CMS_ShiftList;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem CMS_PersonInfo;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem EditManagementToolStripMenuItem;
        private ToolStripMenuItem CMEK;
        private ToolStripMenuItem CMKK;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem CMMission;
        private ToolStripMenuItem CMVacation;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem CMFriday;
        /// <summary>
        /// DataSource is set to a type, not an instance, so the grid has a schema but no rows until
        /// real data is assigned.
        /// </summary>
        private BindingSource taradodFullDetViewBindingSource;
        private ToolStripMenuItem CMSNobatkari1;
        private ToolStripMenuItem CMSNobatkari2;
        private ToolStripMenuItem CMSNobatkari3;
        private ToolStripMenuItem CMAbsent;
        private ToolStripMenuItem CMNight;
        /// <summary>
        /// Bound to IsChecked but read-only, so ticks change only through code such as the select,
        /// clear and reverse menu items.
        /// </summary>
        private DataGridViewCheckBoxColumn DG_Check;
        private DataGridViewTextBoxColumn DG_Index;
        /// <summary>
        /// The column's Name is "CodeTafsil", not the field name, so lookups by column name must
        /// use that string.
        /// </summary>
        private DataGridViewTextBoxColumn DG_CodeTafsil;
        private DataGridViewTextBoxColumn DG_FullName;
        private DataGridViewTextBoxColumn DG_TaradodStatusName;
        private DataGridViewTextBoxColumn DG_ShiftTime;
        private DataGridViewTextBoxColumn DG_Hozor;
        private DataGridViewTextBoxColumn DG_EzafeKar;
        private DataGridViewTextBoxColumn DG_ManulaEzafeKarTime;
        private DataGridViewTextBoxColumn DG_KasreKar;
        private DataGridViewTextBoxColumn DG_ManulaKasreKarTime;
        private DataGridViewTextBoxColumn DG_ManulaMissionTime;
        private DataGridViewTextBoxColumn DG_ManulaVacationTime;
        private DataGridViewTextBoxColumn DG_ManulaFridayTime;
        private DataGridViewTextBoxColumn DG_ManulaShiftTime1;
        private DataGridViewTextBoxColumn DG_ManulaShiftTime2;
        private DataGridViewTextBoxColumn DG_ManulaShiftTime3;
        private DataGridViewTextBoxColumn DG_ManulaAbsentTime;
        private DataGridViewTextBoxColumn DG_ManulaNightTime;
        /// <summary>
        /// Only the first entry and exit pair is visible by default; pairs 2 to 8 start hidden.
        /// </summary>
        private DataGridViewTextBoxColumn DG_V1Time;
        private DataGridViewTextBoxColumn DG_K1Time;
        private DataGridViewTextBoxColumn DG_V2Time;
        private DataGridViewTextBoxColumn DG_K2Time;
        private DataGridViewTextBoxColumn DG_V3Time;
        private DataGridViewTextBoxColumn DG_K3Time;
        private DataGridViewTextBoxColumn DG_V4Time;
        private DataGridViewTextBoxColumn DG_K4Time;
        private DataGridViewTextBoxColumn DG_V5Time;
        private DataGridViewTextBoxColumn DG_K5Time;
        private DataGridViewTextBoxColumn DG_V6Time;
        private DataGridViewTextBoxColumn DG_K6Time;
        private DataGridViewTextBoxColumn DG_V7Time;
        private DataGridViewTextBoxColumn DG_K7Time;
        private DataGridViewTextBoxColumn DG_V8Time;
        private DataGridViewTextBoxColumn DG_K8Time;
        private ToolStripMenuItem CMS_DeleteAttendance;
        private ToolStripMenuItem CMS_ChangeTypeTaradod;
        private ToolStripSeparator toolStripSeparator2;
        private LabelX labelX8;
        private LabelX LblNoContract;
        private LabelX labelX10;
        private LabelX LblTaradodNaghes;
        private LabelX labelX3;
        private LabelX LblAbsent;
        private LabelX labelX5;
        private LabelX LblTaradodKamel;
        private ProgressBar progressBar1;
        private LabelX LblCountStatus;
        private ButtonX btnBack;
        private ButtonX btnFilter;
        private ButtonX btnNext;
        private LabelX labelX6;
        private LinkLabel Lbldate;
        private LabelX labelX1;
        private LabelX Lblkasr;
        private PictureBox PicPerson;
        private ButtonX BtnPrint;
        private LabelX LblKasrsum;
        private LabelX LblhozorSum;
        private LabelX LblRow;
        private LabelX LblEzafe;
        private LabelX LblHozor;
        private LabelX LblRows;
        private LabelX labelX2;
    }
}
