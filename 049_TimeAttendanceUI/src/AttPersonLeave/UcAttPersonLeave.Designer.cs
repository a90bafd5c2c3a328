using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EntityCache.Business.Attendance;
using FormCustom.CurrencyTextBox;

namespace TimeAttendanceUI.AttPersonLeave;

partial class UcAttPersonLeave
{
    private IContainer components = null;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
        components = new Container();
        DataGridViewCellStyle timeFromStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle timeToStyle = new DataGridViewCellStyle();
        dgvBindingObj = new DataGridView();
        guidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        personGuidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        dgIsChecked = new DataGridViewCheckBoxColumn();
        QuiddityForDisplay = new DataGridViewTextBoxColumn();
        FullName = new DataGridViewTextBoxColumn();
        requestDateDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        dateFromDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        TimeFromSh = new DataGridViewTextBoxColumn();
        dateToDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        TimeToSh = new DataGridViewTextBoxColumn();
        managerDateDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        dgType = new DataGridViewTextBoxColumn();
        statusDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        dgKind = new DataGridViewTextBoxColumn();
        reasonDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        managerMessageDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        contextGuidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        deliveryMessageDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        deliveryShortMessageDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        hostRefrencedDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        deliveryDateDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        deliveryIdDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        rightClickMenuStrip = new ContextMenuStrip(components);
        EditMenuStrip = new ToolStripMenuItem();
        ConfirmMenuStrip = new ToolStripMenuItem();
        MenuStripReject = new ToolStripMenuItem();
        MenuStripRemove = new ToolStripMenuItem();
        toolStripMenuItem1 = new ToolStripSeparator();
        انتخابToolStripMenuItem = new ToolStripMenuItem();
        mnuSelectAll = new ToolStripMenuItem();
        mnuSelectNone = new ToolStripMenuItem();
        mnuReverse = new ToolStripMenuItem();
        BindingSourceAttPersonLeaveBusiness = new BindingSource(components);
        dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
        chbPending = new CheckBox();
        chbAcceped = new CheckBox();
        chbFailed = new CheckBox();
        chbRemoved = new CheckBox();
        ChbDaily = new CheckBox();
        ChbHourly = new CheckBox();
        TbxSerach = new TextBox();
        label1 = new Label();
        label2 = new Label();
        label3 = new Label();
        ChkAll = new CheckBox();
        dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
        groupBox1 = new GroupBox();
        flowLayoutPanel1 = new FlowLayoutPanel();
        groupBox5 = new GroupBox();
        rbtnMission = new RadioButton();
        rbtnOverTime = new RadioButton();
        rbtnLeave = new RadioButton();
        groupBox2 = new GroupBox();
        grpType = new GroupBox();
        groupBox3 = new GroupBox();
        dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
        DateBoxFrom = new DateBoxFa();
        DateBoxTo = new DateBoxFa();
        serverStatusDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        ((ISupportInitialize)dgvBindingObj).BeginInit();
        rightClickMenuStrip.SuspendLayout();
        ((ISupportInitialize)BindingSourceAttPersonLeaveBusiness).BeginInit();
        groupBox1.SuspendLayout();
        flowLayoutPanel1.SuspendLayout();
        groupBox5.SuspendLayout();
        groupBox2.SuspendLayout();
        grpType.SuspendLayout();
        groupBox3.SuspendLayout();
        SuspendLayout();
        // 
        // dgvBindingObj
        // 
        dgvBindingObj.AllowUserToAddRows = false;
        dgvBindingObj.AllowUserToDeleteRows = false;
        dgvBindingObj.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        dgvBindingObj.AutoGenerateColumns = false;
        dgvBindingObj.BackgroundColor = SystemColors.ActiveCaption;
        dgvBindingObj.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        dgvBindingObj.Columns.AddRange(new DataGridViewColumn[]
        {
            guidDataGridViewTextBoxColumn,
            personGuidDataGridViewTextBoxColumn,
            dgIsChecked,
            QuiddityForDisplay,
            FullName,
            requestDateDataGridViewTextBoxColumn,
            dateFromDataGridViewTextBoxColumn,
            TimeFromSh,
            dateToDataGridViewTextBoxColumn,
            TimeToSh,
            managerDateDataGridViewTextBoxColumn,
            dgType,
            statusDataGridViewTextBoxColumn,
            dgKind,
            reasonDataGridViewTextBoxColumn,
            managerMessageDataGridViewTextBoxColumn,
            contextGuidDataGridViewTextBoxColumn,
            deliveryMessageDataGridViewTextBoxColumn,
            deliveryShortMessageDataGridViewTextBoxColumn,
            hostRefrencedDataGridViewTextBoxColumn,
            deliveryDateDataGridViewTextBoxColumn,
            deliveryIdDataGridViewTextBoxColumn,
            serverStatusDataGridViewTextBoxColumn
        });
        dgvBindingObj.ContextMenuStrip = rightClickMenuStrip;
        dgvBindingObj.DataSource = BindingSourceAttPersonLeaveBusiness;
        dgvBindingObj.Location = new Point(0, 162);
        dgvBindingObj.Margin = new Padding(3, 4, 3, 4);
        dgvBindingObj.MultiSelect = false;
        dgvBindingObj.Name = "dgvBindingObj";
        dgvBindingObj.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        dgvBindingObj.Size = new Size(1232, 255);
        dgvBindingObj.TabIndex = 0;
        dgvBindingObj.KeyDown += dgvBindingObj_KeyDown;
        dgvBindingObj.MouseClick += dgvBindingObj_MouseClick;
        // 
        // guidDataGridViewTextBoxColumn
        // 
        guidDataGridViewTextBoxColumn.DataPropertyName = "Guid";
        guidDataGridViewTextBoxColumn.HeaderText = "Guid";
        guidDataGridViewTextBoxColumn.Name = "guidDataGridViewTextBoxColumn";
        guidDataGridViewTextBoxColumn.Visible = false;
        // 
        // personGuidDataGridViewTextBoxColumn
        // 
        personGuidDataGridViewTextBoxColumn.DataPropertyName = "PersonGuid";
        personGuidDataGridViewTextBoxColumn.HeaderText = "PersonGuid";
        personGuidDataGridViewTextBoxColumn.Name = "personGuidDataGridViewTextBoxColumn";
        personGuidDataGridViewTextBoxColumn.Visible = false;
        // 
        // dgIsChecked
        // 
        dgIsChecked.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        dgIsChecked.DataPropertyName = "IsChecked";
        dgIsChecked.HeaderText = "";
        dgIsChecked.Name = "dgIsChecked";
        dgIsChecked.Width = 5;
        // 
        // QuiddityForDisplay
        // 
        QuiddityForDisplay.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        QuiddityForDisplay.DataPropertyName = "QuiddityForDisplay";
        QuiddityForDisplay.HeaderText = "ماهیت";
        QuiddityForDisplay.Name = "QuiddityForDisplay";
        QuiddityForDisplay.ReadOnly = true;
        QuiddityForDisplay.Width = 60;
        // 
        // FullName
        // 
        FullName.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        FullName.DataPropertyName = "FullName";
        FullName.HeaderText = "نام و نام خانوادگی";
        FullName.Name = "FullName";
        FullName.ReadOnly = true;
        FullName.Width = 109;
        // 
        // requestDateDataGridViewTextBoxColumn
        // 
        requestDateDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        requestDateDataGridViewTextBoxColumn.DataPropertyName = "RequestDateSh";
        requestDateDataGridViewTextBoxColumn.HeaderText = "تاریخ درخواست";
        requestDateDataGridViewTextBoxColumn.Name = "requestDateDataGridViewTextBoxColumn";
        requestDateDataGridViewTextBoxColumn.ReadOnly = true;
        requestDateDataGridViewTextBoxColumn.Width = 95;
        // 
        // dateFromDataGridViewTextBoxColumn
        // 
        dateFromDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        dateFromDataGridViewTextBoxColumn.DataPropertyName = "DateFromSh";
        dateFromDataGridViewTextBoxColumn.HeaderText = "از تاریخ";
        dateFromDataGridViewTextBoxColumn.Name = "dateFromDataGridViewTextBoxColumn";
        dateFromDataGridViewTextBoxColumn.ReadOnly = true;
        dateFromDataGridViewTextBoxColumn.Width = 63;
        // 
        // TimeFromSh
        // 
        TimeFromSh.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        TimeFromSh.DataPropertyName = "DateFrom";
        timeFromStyle.Format = "HH:mm";
        timeFromStyle.NullValue = "00:00";
        TimeFromSh.DefaultCellStyle = timeFromStyle;
        TimeFromSh.HeaderText = "از ساعت";
        TimeFromSh.Name = "TimeFromSh";
        TimeFromSh.ReadOnly = true;
        TimeFromSh.Width = 66;
        // 
        // dateToDataGridViewTextBoxColumn
        // 
        dateToDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        dateToDataGridViewTextBoxColumn.DataPropertyName = "DateToSh";
        dateToDataGridViewTextBoxColumn.HeaderText = "تا تاریخ ";
        dateToDataGridViewTextBoxColumn.Name = "dateToDataGridViewTextBoxColumn";
        dateToDataGridViewTextBoxColumn.ReadOnly = true;
        dateToDataGridViewTextBoxColumn.Width = 66;
        // 
        // TimeToSh
        // 
        TimeToSh.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        TimeToSh.DataPropertyName = "DateTo";
        timeToStyle.Format = "HH:mm";
        timeToStyle.NullValue = "00:00";
        TimeToSh.DefaultCellStyle = timeToStyle;
        TimeToSh.HeaderText = "تا ساعت";
        TimeToSh.Name = "TimeToSh";
        TimeToSh.ReadOnly = true;
        TimeToSh.Width = 66;
        // 
        // managerDateDataGridViewTextBoxColumn
        // 
        managerDateDataGridViewTextBoxColumn.DataPropertyName = "ManagerDateSh";
        managerDateDataGridViewTextBoxColumn.HeaderText = "ManagerDate";
        managerDateDataGridViewTextBoxColumn.Name = "managerDateDataGridViewTextBoxColumn";
        managerDateDataGridViewTextBoxColumn.ReadOnly = true;
        managerDateDataGridViewTextBoxColumn.Visible = false;
        // 
        // dgType
        // 
        dgType.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        dgType.DataPropertyName = "TypeDisplay";
        dgType.HeaderText = "دوره";
        dgType.Name = "dgType";
        dgType.ReadOnly = true;
        dgType.Width = 54;
        // 
        // statusDataGridViewTextBoxColumn
        // 
        statusDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        statusDataGridViewTextBoxColumn.DataPropertyName = "StatusDisplay";
        statusDataGridViewTextBoxColumn.HeaderText = "وضعیت";
        statusDataGridViewTextBoxColumn.Name = "statusDataGridViewTextBoxColumn";
        statusDataGridViewTextBoxColumn.ReadOnly = true;
        statusDataGridViewTextBoxColumn.Width = 65;
        // 
        // dgKind
        // 
        dgKind.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        dgKind.DataPropertyName = "KindDisplay";
        dgKind.HeaderText = "نوع";
        dgKind.Name = "dgKind";
        dgKind.ReadOnly = true;
        dgKind.Width = 49;
        // 
        // reasonDataGridViewTextBoxColumn
        // 
        reasonDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        reasonDataGridViewTextBoxColumn.DataPropertyName = "Reason";
        reasonDataGridViewTextBoxColumn.HeaderText = "دلیل";
        reasonDataGridViewTextBoxColumn.Name = "reasonDataGridViewTextBoxColumn";
        reasonDataGridViewTextBoxColumn.ReadOnly = true;
        // 
        // managerMessageDataGridViewTextBoxColumn
        // 
        managerMessageDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        managerMessageDataGridViewTextBoxColumn.DataPropertyName = "ManagerMessage";
        managerMessageDataGridViewTextBoxColumn.HeaderText = "پیام مدیریت";
        managerMessageDataGridViewTextBoxColumn.Name = "managerMessageDataGridViewTextBoxColumn";
        managerMessageDataGridViewTextBoxColumn.ReadOnly = true;
        // 
        // contextGuidDataGridViewTextBoxColumn
        // 
        contextGuidDataGridViewTextBoxColumn.DataPropertyName = "ContextGuid";
        contextGuidDataGridViewTextBoxColumn.HeaderText = "ContextGuid";
        contextGuidDataGridViewTextBoxColumn.Name = "contextGuidDataGridViewTextBoxColumn";
        contextGuidDataGridViewTextBoxColumn.Visible = false;
        // 
        // deliveryMessageDataGridViewTextBoxColumn
        // 
        deliveryMessageDataGridViewTextBoxColumn.DataPropertyName = "DeliveryMessage";
        deliveryMessageDataGridViewTextBoxColumn.HeaderText = "DeliveryMessage";
        deliveryMessageDataGridViewTextBoxColumn.Name = "deliveryMessageDataGridViewTextBoxColumn";
        deliveryMessageDataGridViewTextBoxColumn.Visible = false;
        // 
        // deliveryShortMessageDataGridViewTextBoxColumn
        // 
        deliveryShortMessageDataGridViewTextBoxColumn.DataPropertyName = "DeliveryShortMessage";
        deliveryShortMessageDataGridViewTextBoxColumn.HeaderText = "DeliveryShortMessage";
        deliveryShortMessageDataGridViewTextBoxColumn.Name = "deliveryShortMessageDataGridViewTextBoxColumn";
        deliveryShortMessageDataGridViewTextBoxColumn.Visible = false;
        // 
        // hostRefrencedDataGridViewTextBoxColumn
        // 
        hostRefrencedDataGridViewTextBoxColumn.DataPropertyName = "HostRefrenced";
        hostRefrencedDataGridViewTextBoxColumn.HeaderText = "HostRefrenced";
        hostRefrencedDataGridViewTextBoxColumn.Name = "hostRefrencedDataGridViewTextBoxColumn";
        hostRefrencedDataGridViewTextBoxColumn.Visible = false;
        // 
        // deliveryDateDataGridViewTextBoxColumn
        // 
        deliveryDateDataGridViewTextBoxColumn.DataPropertyName = "DeliveryDate";
        deliveryDateDataGridViewTextBoxColumn.HeaderText = "DeliveryDate";
        deliveryDateDataGridViewTextBoxColumn.Name = "deliveryDateDataGridViewTextBoxColumn";
        deliveryDateDataGridViewTextBoxColumn.Visible = false;
        // 
        // deliveryIdDataGridViewTextBoxColumn
        // 
        deliveryIdDataGridViewTextBoxColumn.DataPropertyName = "DeliveryId";
        deliveryIdDataGridViewTextBoxColumn.HeaderText = "DeliveryId";
        deliveryIdDataGridViewTextBoxColumn.Name = "deliveryIdDataGridViewTextBoxColumn";
        deliveryIdDataGridViewTextBoxColumn.Visible = false;
        // 
        // rightClickMenuStrip
        // 
        rightClickMenuStrip.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 178);
        rightClickMenuStrip.Items.AddRange(new ToolStripItem[]
        {
            EditMenuStrip,
            ConfirmMenuStrip,
            MenuStripReject,
            MenuStripRemove,
            toolStripMenuItem1,
            انتخابToolStripMenuItem
        });
        rightClickMenuStrip.Name = "rightClickMenuStrip";
        rightClickMenuStrip.RightToLeft = RightToLeft.Yes;
        rightClickMenuStrip.Size = new Size(194, 130);
        rightClickMenuStrip.Opening += rightClickMenuStrip_Opening;
        // 
        // EditMenuStrip
        // 
        EditMenuStrip.Name = "EditMenuStrip";
        EditMenuStrip.Size = new Size(193, 24);
        EditMenuStrip.Text = "ویرایش / رد درخواست";
        EditMenuStrip.Click += EditMenuStrip_Click;
        // 
        // ConfirmMenuStrip
        // 
        ConfirmMenuStrip.Name = "ConfirmMenuStrip";
        ConfirmMenuStrip.Size = new Size(193, 24);
        ConfirmMenuStrip.Text = "تائید و ثبت درخواست";
        ConfirmMenuStrip.Click += ConfirmMenuStrip_Click_1;
        // 
        // MenuStripReject
        // 
        MenuStripReject.Name = "MenuStripReject";
        MenuStripReject.Size = new Size(193, 24);
        MenuStripReject.Text = "رد درخواست - آنی";
        MenuStripReject.Click += MenuStripReject_Click;
        // 
        // MenuStripRemove
        // 
        MenuStripRemove.Name = "MenuStripRemove";
        MenuStripRemove.Size = new Size(193, 24);
        MenuStripRemove.Text = "حذف درخواست";
        MenuStripRemove.Click += MenuStripRemove_Click;
        // 
        // toolStripMenuItem1
        // 
        toolStripMenuItem1.Name = "toolStripMenuItem1";
        toolStripMenuItem1.Size = new Size(190, 6);
        // 
        // انتخابToolStripMenuItem
        // 
        انتخابToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[]
        {
            mnuSelectAll,
            mnuSelectNone,
            mnuReverse
        });
        انتخابToolStripMenuItem.Name = "انتخابToolStripMenuItem";
        انتخابToolStripMenuItem.Size = new Size(193, 24);
        انتخابToolStripMenuItem.Text = "انتخاب";
        // 
        // mnuSelectAll
        // 
        mnuSelectAll.Name = "mnuSelectAll";
        mnuSelectAll.Size = new Size(178, 24);
        mnuSelectAll.Text = "انتخاب همه";
        mnuSelectAll.Click += mnuSelectAll_Click;
        // 
        // mnuSelectNone
        // 
        mnuSelectNone.Name = "mnuSelectNone";
        mnuSelectNone.Size = new Size(178, 24);
        mnuSelectNone.Text = "انتخاب هیچکدام";
        mnuSelectNone.Click += mnuSelectNone_Click;
        // 
        // mnuReverse
        // 
        mnuReverse.Name = "mnuReverse";
        mnuReverse.Size = new Size(178, 24);
        mnuReverse.Text = "معکوس کردن انتخاب";
        mnuReverse.Click += mnuReverse_Click;
        // 
        // BindingSourceAttPersonLeaveBusiness
        // 
        BindingSourceAttPersonLeaveBusiness.DataSource = typeof(AttPersonLeaveBusiness);
        BindingSourceAttPersonLeaveBusiness.CurrentChanged += BindingSourceAttPersonLeaveBusiness_CurrentChanged;
        // 
        // dataGridViewTextBoxColumn1
        // 
        dataGridViewTextBoxColumn1.DataPropertyName = "ServerStatus";
        dataGridViewTextBoxColumn1.HeaderText = "ServerStatus";
        dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
        dataGridViewTextBoxColumn1.Visible = false;
        // 
        // chbPending
        // 
        chbPending.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        chbPending.AutoSize = true;
        chbPending.Checked = true;
        chbPending.CheckState = CheckState.Checked;
        chbPending.Cursor = Cursors.Hand;
        chbPending.Location = new Point(265, 25);
        chbPending.Name = "chbPending";
        chbPending.Size = new Size(87, 17);
        chbPending.TabIndex = 1;
        chbPending.Text = "درانتظار تایید";
        chbPending.UseVisualStyleBackColor = true;
        chbPending.CheckedChanged += chbAll_CheckedChanged;
        // 
        // chbAcceped
        // 
        chbAcceped.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        chbAcceped.AutoSize = true;
        chbAcceped.Cursor = Cursors.Hand;
        chbAcceped.Location = new Point(181, 25);
        chbAcceped.Name = "chbAcceped";
        chbAcceped.Size = new Size(70, 17);
        chbAcceped.TabIndex = 1;
        chbAcceped.Text = "تایید شده";
        chbAcceped.UseVisualStyleBackColor = true;
        chbAcceped.CheckedChanged += chbAll_CheckedChanged;
        // 
        // chbFailed
        // 
        chbFailed.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        chbFailed.AutoSize = true;
        chbFailed.Cursor = Cursors.Hand;
        chbFailed.Location = new Point(104, 25);
        chbFailed.Name = "chbFailed";
        chbFailed.Size = new Size(59, 17);
        chbFailed.TabIndex = 1;
        chbFailed.Text = "رد شده";
        chbFailed.UseVisualStyleBackColor = true;
        chbFailed.CheckedChanged += chbAll_CheckedChanged;
        // 
        // chbRemoved
        // 
        chbRemoved.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        chbRemoved.AutoSize = true;
        chbRemoved.Cursor = Cursors.Hand;
        chbRemoved.Location = new Point(7, 25);
        chbRemoved.Name = "chbRemoved";
        chbRemoved.Size = new Size(70, 17);
        chbRemoved.TabIndex = 1;
        chbRemoved.Text = "حذف شده";
        chbRemoved.UseVisualStyleBackColor = true;
        chbRemoved.CheckedChanged += chbAll_CheckedChanged;
        // 
        // ChbDaily
        // 
        ChbDaily.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        ChbDaily.AutoSize = true;
        ChbDaily.Checked = true;
        ChbDaily.CheckState = CheckState.Checked;
        ChbDaily.Cursor = Cursors.Hand;
        ChbDaily.Location = new Point(5, 25);
        ChbDaily.Name = "ChbDaily";
        ChbDaily.Size = new Size(54, 17);
        ChbDaily.TabIndex = 2;
        ChbDaily.Text = "روزانه";
        ChbDaily.UseVisualStyleBackColor = true;
        ChbDaily.CheckedChanged += chbAll_CheckedChanged;
        // 
        // ChbHourly
        // 
        ChbHourly.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        ChbHourly.AutoSize = true;
        ChbHourly.Checked = true;
        ChbHourly.CheckState = CheckState.Checked;
        ChbHourly.Cursor = Cursors.Hand;
        ChbHourly.Location = new Point(85, 25);
        ChbHourly.Name = "ChbHourly";
        ChbHourly.Size = new Size(60, 17);
        ChbHourly.TabIndex = 3;
        ChbHourly.Text = "ساعتی";
        ChbHourly.UseVisualStyleBackColor = true;
        ChbHourly.CheckedChanged += chbAll_CheckedChanged;
        // 
        // TbxSerach
        // 
        TbxSerach.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        TbxSerach.Location = new Point(4, 135);
        TbxSerach.Name = "TbxSerach";
        TbxSerach.Size = new Size(1171, 20);
        TbxSerach.TabIndex = 4;
        TbxSerach.TextChanged += TbxSerach_TextChanged;
        // 
        // label1
        // 
        label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        label1.AutoSize = true;
        label1.Location = new Point(1181, 139);
        label1.Name = "label1";
        label1.Size = new Size(43, 13);
        label1.TabIndex = 5;
        label1.Text = "جستجو:";
        // 
        // label2
        // 
        label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        label2.AutoSize = true;
        label2.Location = new Point(252, 27);
        label2.Name = "label2";
        label2.Size = new Size(18, 13);
        label2.TabIndex = 8;
        label2.Text = "از:";
        // 
        // label3
        // 
        label3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        label3.AutoSize = true;
        label3.Location = new Point(106, 27);
        label3.Name = "label3";
        label3.Size = new Size(18, 13);
        label3.TabIndex = 8;
        label3.Text = "تا:";
        // 
        // ChkAll
        // 
        ChkAll.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        ChkAll.AutoSize = true;
        ChkAll.Cursor = Cursors.Hand;
        ChkAll.Location = new Point(372, 25);
        ChkAll.Name = "ChkAll";
        ChkAll.Size = new Size(43, 17);
        ChkAll.TabIndex = 9;
        ChkAll.Text = "همه";
        ChkAll.UseVisualStyleBackColor = true;
        ChkAll.CheckedChanged += ChkAll_CheckedChanged;
        // 
        // dataGridViewTextBoxColumn2
        // 
        dataGridViewTextBoxColumn2.DataPropertyName = "ServerStatus";
        dataGridViewTextBoxColumn2.HeaderText = "ServerStatus";
        dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
        dataGridViewTextBoxColumn2.Visible = false;
        // 
        // groupBox1
        // 
        groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        groupBox1.Controls.Add(flowLayoutPanel1);
        groupBox1.Location = new Point(1, 1);
        groupBox1.Name = "groupBox1";
        groupBox1.Size = new Size(1227, 129);
        groupBox1.TabIndex = 10;
        groupBox1.TabStop = false;
        groupBox1.Text = "فیلتر";
        // 
        // flowLayoutPanel1
        // 
        flowLayoutPanel1.Controls.Add(groupBox5);
        flowLayoutPanel1.Controls.Add(groupBox2);
        flowLayoutPanel1.Controls.Add(groupBox3);
        flowLayoutPanel1.Controls.Add(grpType);
        flowLayoutPanel1.Dock = DockStyle.Fill;
        flowLayoutPanel1.Location = new Point(3, 16);
        flowLayoutPanel1.Name = "flowLayoutPanel1";
        flowLayoutPanel1.Size = new Size(1221, 110);
        flowLayoutPanel1.TabIndex = 0;
        // 
        // groupBox5
        // 
        groupBox5.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        groupBox5.Controls.Add(rbtnMission);
        groupBox5.Controls.Add(rbtnOverTime);
        groupBox5.Controls.Add(rbtnLeave);
        groupBox5.Location = new Point(978, 3);
        groupBox5.Name = "groupBox5";
        groupBox5.Size = new Size(240, 53);
        groupBox5.TabIndex = 0;
        groupBox5.TabStop = false;
        groupBox5.Text = "ماهیت";
        // 
        // rbtnMission
        // 
        rbtnMission.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        rbtnMission.AutoSize = true;
        rbtnMission.Cursor = Cursors.Hand;
        rbtnMission.Location = new Point(6, 25);
        rbtnMission.Name = "rbtnMission";
        rbtnMission.Size = new Size(62, 17);
        rbtnMission.TabIndex = 2;
        rbtnMission.Text = "ماموریت";
        rbtnMission.UseVisualStyleBackColor = true;
        rbtnMission.CheckedChanged += rbtnLeave_CheckedChanged;
        // 
        // rbtnOverTime
        // 
        rbtnOverTime.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        rbtnOverTime.AutoSize = true;
        rbtnOverTime.Cursor = Cursors.Hand;
        rbtnOverTime.Location = new Point(159, 25);
        rbtnOverTime.Name = "rbtnOverTime";
        rbtnOverTime.Size = new Size(71, 17);
        rbtnOverTime.TabIndex = 2;
        rbtnOverTime.Text = "اضافه کار";
        rbtnOverTime.UseVisualStyleBackColor = true;
        rbtnOverTime.CheckedChanged += rbtnLeave_CheckedChanged;
        // 
        // rbtnLeave
        // 
        rbtnLeave.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        rbtnLeave.AutoSize = true;
        rbtnLeave.Checked = true;
        rbtnLeave.Cursor = Cursors.Hand;
        rbtnLeave.Location = new Point(84, 25);
        rbtnLeave.Name = "rbtnLeave";
        rbtnLeave.Size = new Size(61, 17);
        rbtnLeave.TabIndex = 3;
        rbtnLeave.TabStop = true;
        rbtnLeave.Text = "مرخصی";
        rbtnLeave.UseVisualStyleBackColor = true;
        rbtnLeave.CheckedChanged += rbtnLeave_CheckedChanged;
        // 
        // groupBox2
        // 
        groupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        groupBox2.Controls.Add(chbPending);
        groupBox2.Controls.Add(chbAcceped);
        groupBox2.Controls.Add(ChkAll);
        groupBox2.Controls.Add(chbFailed);
        groupBox2.Controls.Add(chbRemoved);
        groupBox2.Location = new Point(547, 3);
        groupBox2.Name = "groupBox2";
        groupBox2.Size = new Size(425, 53);
        groupBox2.TabIndex = 0;
        groupBox2.TabStop = false;
        groupBox2.Text = "وضعیت";
        // 
        // grpType
        // 
        grpType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        grpType.Controls.Add(ChbDaily);
        grpType.Controls.Add(ChbHourly);
        grpType.Location = new Point(84, 3);
        grpType.Name = "grpType";
        grpType.Size = new Size(161, 53);
        grpType.TabIndex = 0;
        grpType.TabStop = false;
        grpType.Text = "نوع مرخصی";
        // 
        // groupBox3
        // 
        groupBox3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        groupBox3.Controls.Add(DateBoxFrom);
        groupBox3.Controls.Add(DateBoxTo);
        groupBox3.Controls.Add(label3);
        groupBox3.Controls.Add(label2);
        groupBox3.Location = new Point(251, 3);
        groupBox3.Name = "groupBox3";
        groupBox3.Size = new Size(290, 53);
        groupBox3.TabIndex = 0;
        groupBox3.TabStop = false;
        groupBox3.Text = "بازه مرخصی";
        // 
        // dataGridViewTextBoxColumn3
        // 
        dataGridViewTextBoxColumn3.DataPropertyName = "ServerStatus";
        dataGridViewTextBoxColumn3.HeaderText = "ServerStatus";
        dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
        dataGridViewTextBoxColumn3.Visible = false;
        // 
        // DateBoxFrom
        // 
        DateBoxFrom.AllowNull = false;
        DateBoxFrom.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        DateBoxFrom.BackcolorTooltip = Color.Empty;
        DateBoxFrom.Border.Class = "TextBoxBorder";
        DateBoxFrom.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        DateBoxFrom.EnterToTab = true;
        DateBoxFrom.EscToClose = true;
        DateBoxFrom.FarsyDateStyle = default;
        DateBoxFrom.FocusBackColor = Color.Yellow;
        DateBoxFrom.FocusFont = new Font("Tahoma", 9F);
        DateBoxFrom.FocusForeColor = Color.Blue;
        DateBoxFrom.FocusTextSelect = true;
        DateBoxFrom.Font = new Font("Tahoma", 9F);
        DateBoxFrom.Location = new Point(153, 20);
        DateBoxFrom.MessageEmptyShowDialog = false;
        DateBoxFrom.MessegeEmpty = "";
        DateBoxFrom.MessegeEmptyInFormRight = true;
        DateBoxFrom.MessegeEmptyShowInForm = false;
        DateBoxFrom.MiladiDate = new DateTime(2025, 6, 29, 8, 0, 29, 951);
        DateBoxFrom.Name = "DateBoxFrom";
        DateBoxFrom.PreventEnterBeep = true;
        DateBoxFrom.RightToLeft = RightToLeft.No;
        DateBoxFrom.ShowNameOfDayOnToolTip = false;
        DateBoxFrom.ShowToolTipText = false;
        DateBoxFrom.Size = new Size(95, 26);
        DateBoxFrom.TabIndex = 7;
        DateBoxFrom.Text = "28/06/2025";
        DateBoxFrom.TextAlign = HorizontalAlignment.Center;
        DateBoxFrom.TootTipDelay = 0;
        DateBoxFrom.TextChanged += dateBoxFa1_TextChanged;
        // 
        // DateBoxTo
        // 
        DateBoxTo.AllowNull = false;
        DateBoxTo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        DateBoxTo.BackcolorTooltip = Color.Empty;
        DateBoxTo.Border.Class = "TextBoxBorder";
        DateBoxTo.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        DateBoxTo.EnterToTab = true;
        DateBoxTo.EscToClose = true;
        DateBoxTo.FarsyDateStyle = default;
        DateBoxTo.FocusBackColor = Color.Yellow;
        DateBoxTo.FocusFont = new Font("Tahoma", 9F);
        DateBoxTo.FocusForeColor = Color.Blue;
        DateBoxTo.FocusTextSelect = true;
        DateBoxTo.Font = new Font("Tahoma", 9F);
        DateBoxTo.Location = new Point(8, 20);
        DateBoxTo.MessageEmptyShowDialog = false;
        DateBoxTo.MessegeEmpty = "";
        DateBoxTo.MessegeEmptyInFormRight = true;
        DateBoxTo.MessegeEmptyShowInForm = false;
        DateBoxTo.MiladiDate = new DateTime(2025, 6, 28, 20, 9, 57, 953);
        DateBoxTo.Name = "DateBoxTo";
        DateBoxTo.PreventEnterBeep = true;
        DateBoxTo.RightToLeft = RightToLeft.No;
        DateBoxTo.ShowNameOfDayOnToolTip = false;
        DateBoxTo.ShowToolTipText = false;
        DateBoxTo.Size = new Size(95, 26);
        DateBoxTo.TabIndex = 6;
        DateBoxTo.Text = "28/06/2025";
        DateBoxTo.TextAlign = HorizontalAlignment.Center;
        DateBoxTo.TootTipDelay = 0;
        DateBoxTo.TextChanged += dateBoxFa1_TextChanged;
        // 
        // serverStatusDataGridViewTextBoxColumn
        // 
        serverStatusDataGridViewTextBoxColumn.DataPropertyName = "ServerStatus";
        serverStatusDataGridViewTextBoxColumn.HeaderText = "ServerStatus";
        serverStatusDataGridViewTextBoxColumn.Name = "serverStatusDataGridViewTextBoxColumn";
        serverStatusDataGridViewTextBoxColumn.Visible = false;
        // 
        // UcAttPersonLeave
        // 
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.FromArgb(175, 210, 255);
        Controls.Add(groupBox1);
        Controls.Add(label1);
        Controls.Add(TbxSerach);
        Controls.Add(dgvBindingObj);
        Font = new Font("Microsoft Sans Serif", 8.25F);
        Margin = new Padding(3, 4, 3, 4);
        Name = "UcAttPersonLeave";
        RightToLeft = RightToLeft.Yes;
        Size = new Size(1232, 418);
        ((ISupportInitialize)dgvBindingObj).EndInit();
        rightClickMenuStrip.ResumeLayout(false);
        ((ISupportInitialize)BindingSourceAttPersonLeaveBusiness).EndInit();
        groupBox1.ResumeLayout(false);
        flowLayoutPanel1.ResumeLayout(false);
        groupBox5.ResumeLayout(false);
        groupBox5.PerformLayout();
        groupBox2.ResumeLayout(false);
        groupBox2.PerformLayout();
        grpType.ResumeLayout(false);
        grpType.PerformLayout();
        groupBox3.ResumeLayout(false);
        groupBox3.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion

    private DataGridView dgvBindingObj;
    private ContextMenuStrip rightClickMenuStrip;
    private ToolStripMenuItem EditMenuStrip;
    private ToolStripMenuItem ConfirmMenuStrip;
    private BindingSource BindingSourceAttPersonLeaveBusiness;
    private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
    private DataGridViewTextBoxColumn modifiedDataGridViewTextBoxColumn;
    private ToolStripMenuItem MenuStripReject;
    private ToolStripMenuItem MenuStripRemove;
    private CheckBox chbPending;
    private CheckBox chbAcceped;
    private CheckBox chbFailed;
    private CheckBox chbRemoved;
    private CheckBox ChbDaily;
    private CheckBox ChbHourly;
    private TextBox TbxSerach;
    private Label label1;
    private DateBoxFa DateBoxTo;
    private DateBoxFa DateBoxFrom;
    private Label label2;
    private Label label3;
    private CheckBox ChkAll;
    private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
    private GroupBox groupBox1;
    private GroupBox groupBox5;
    private RadioButton rbtnMission;
    private RadioButton rbtnOverTime;
    private RadioButton rbtnLeave;
    private GroupBox grpType;
    private GroupBox groupBox3;
    private GroupBox groupBox2;
    private FlowLayoutPanel flowLayoutPanel1;
    private ToolStripSeparator toolStripMenuItem1;
    private ToolStripMenuItem انتخابToolStripMenuItem;
    private ToolStripMenuItem mnuSelectAll;
    private ToolStripMenuItem mnuSelectNone;
    private ToolStripMenuItem mnuReverse;
    private DataGridViewTextBoxColumn guidDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn personGuidDataGridViewTextBoxColumn;
    private DataGridViewCheckBoxColumn dgIsChecked;
    private DataGridViewTextBoxColumn QuiddityForDisplay;
    private DataGridViewTextBoxColumn FullName;
    private DataGridViewTextBoxColumn requestDateDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn dateFromDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn TimeFromSh;
    private DataGridViewTextBoxColumn dateToDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn TimeToSh;
    private DataGridViewTextBoxColumn managerDateDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn dgType;
    private DataGridViewTextBoxColumn statusDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn dgKind;
    private DataGridViewTextBoxColumn reasonDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn managerMessageDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn contextGuidDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn deliveryMessageDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn deliveryShortMessageDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn hostRefrencedDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn deliveryDateDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn deliveryIdDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn serverStatusDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
}
