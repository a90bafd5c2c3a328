using System;
using System.Drawing;
using System.Windows.Forms;
using PacketParser.Entities;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.Cashier;

/// <summary>
/// The layout of the cashier window (its fields are declared in frmCashierNew.cs): a header of four
/// section labels (public information, working times, settings, other settings: scale and numbers),
/// the four section panels of which one shows at a time, and the save/cancel bar. Handlers are
/// hooked where the window's pieces hold them.
/// </summary>
public partial class frmCashierNew
{
    private static readonly Color SectionColor = Color.FromArgb(65, 81, 220);

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        flowLayoutPanel2 = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 44, FlowDirection = FlowDirection.RightToLeft };
        panel1 = new Panel { Dock = DockStyle.Fill };
        panel3 = new Panel { Dock = DockStyle.Top, Height = 40 };
        pnlPublicInfoMaster = new Panel { Dock = DockStyle.Fill };
        pnlTimeMaster = new Panel { Dock = DockStyle.Fill };
        pnlSettingMaster = new Panel { Dock = DockStyle.Fill };
        pnlSelectScale = new DevComponents.DotNetBar.PanelEx { Dock = DockStyle.Fill };
        ucGroupBox1 = new FormCustom.UC.UcGroupBox { Dock = DockStyle.Fill, Title = "اطلاعات عمومی" };
        ucGroupBox2 = new FormCustom.UC.UcGroupBox { Dock = DockStyle.Fill, Title = "زمان های کاری" };
        ucGroupBox3 = new FormCustom.UC.UcGroupBox { Dock = DockStyle.Fill, Title = "تنظیمات" };
        ucGroupBox4 = new FormCustom.UC.UcGroupBox { Dock = DockStyle.Fill, Title = "سایر تنظیمات" };

        // the binding sources
        BankhesabBindingSource_1 = new BindingSource(components);
        BankhesabBindingSource_2 = new BindingSource(components);
        BankhesabBindingSource_3 = new BindingSource(components);
        BankhesabBindingSource_4 = new BindingSource(components);
        ProductsanbarBindingSource = new BindingSource(components);
        SandoghBindingSource = new BindingSource(components);
        cashierTimeBindingSource = new BindingSource(components);
        CustGroupBindingSource = new BindingSource(components);
        bindingSource1 = new BindingSource(components);
        bindingSource2 = new BindingSource(components);
        bindingSource4 = new BindingSource(components);
        ScaleInfoBindingSource = new BindingSource(components);
        bindListNumber = new BindingSource(components);

        // header: the section labels and their icons
        lblPublicInfo = SectionLabel("اطلاعات عمومی");
        lblTimeInfo = SectionLabel("زمان های کاری");
        lblSetting = SectionLabel("تنظیمات");
        lblOtherSetting = SectionLabel("سایر تنظیمات");
        pictureBox1 = new PictureBox(); pictureBox3 = new PictureBox(); pictureBox4 = new PictureBox();
        pictureBox5 = new PictureBox(); pictureBox6 = new PictureBox(); pictureBox8 = new PictureBox();
        pictureBox9 = new PictureBox(); pictureBoxDropDone = new PictureBox(); picOtherSetting = new PictureBox();
        var header = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft };
        header.Controls.AddRange(new Control[] { lblPublicInfo, lblTimeInfo, lblSetting, lblOtherSetting });
        panel3.Controls.Add(header);
        lblPublicInfo.Click += lblPublicInfo_Click;
        lblTimeInfo.Click += lblTimeInfo_Click;
        lblSetting.Click += lblSetting_Click;
        lblOtherSetting.Click += lblOtherSetting_Click;

        // public information
        txtName = new TextBox(); txtUserName = new TextBox(); txtPass_Second = new TextBox { UseSystemPasswordChar = true };
        txtPass_First = new FormCustom.UC.UcPasswordTextBox();
        txtUser = new TextBox { ReadOnly = true };
        txtDescription = new TextBox { Multiline = true, Height = 50 };
        btnUserSearch = NewButton("...");
        cmbCustGroup = Combo(CustGroupBindingSource);
        CHBHesabdari = new CheckBox { Text = "حسابداری", AutoSize = true };
        CHBBaje = new CheckBox { Text = "باجه", AutoSize = true };
        CHBAndroid = new CheckBox { Text = "اندروید", AutoSize = true };
        CB_WaitForUserAccept = new CheckBox { Text = "انتظار برای تایید کاربر", AutoSize = true };
        Label5 = new Label(); Label1 = new Label(); Label2 = new Label(); Label4 = new Label(); label3 = new Label();
        Label10 = new Label(); label15 = new Label(); Label16 = new Label();
        var platforms = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Fill };
        platforms.Controls.AddRange(new Control[] { CHBHesabdari, CHBBaje, CHBAndroid, CB_WaitForUserAccept });
        var publicTable = Table(ucGroupBox1);
        Row(publicTable, Label5, "نام", txtName);
        Row(publicTable, Label10, "نام کاربری", txtUserName);
        Row(publicTable, Label1, "رمز عبور", txtPass_First);
        Row(publicTable, Label2, "تکرار رمز عبور", txtPass_Second);
        Row(publicTable, label3, "گروه کاربری", WithButtons(txtUser, btnUserSearch));
        Row(publicTable, label15, "گروه پیش فرض اشخاص", cmbCustGroup);
        Row(publicTable, Label16, "برنامه ها", platforms);
        Row(publicTable, Label4, "توضیحات", txtDescription);
        pnlPublicInfoMaster.Controls.Add(ucGroupBox1);

        // working times
        DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX
        {
            Dock = DockStyle.Fill, AutoGenerateColumns = false, ReadOnly = true, AllowUserToAddRows = false,
            AllowUserToDeleteRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };
        dTime1DataGridViewTextBoxColumn = new DataGridViewTextBoxColumn { DataPropertyName = nameof(CashierTime.DTime1), HeaderText = "از ساعت", DefaultCellStyle = { Format = "HH:mm" } };
        dTime2DataGridViewTextBoxColumn = new DataGridViewTextBoxColumn { DataPropertyName = nameof(CashierTime.DTime2), HeaderText = "تا ساعت", DefaultCellStyle = { Format = "HH:mm" } };
        DGrid.Columns.AddRange(dTime1DataGridViewTextBoxColumn, dTime2DataGridViewTextBoxColumn);
        DGrid.DataSource = cashierTimeBindingSource;
        picAdd = Pic("افزودن"); picEdit = Pic("ویرایش"); picDelete = Pic("حذف");
        picAdd.Click += picAdd_Click;
        picEdit.Click += picEdit_Click;
        picDelete.Click += picDelete_Click;
        var timeBar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34, FlowDirection = FlowDirection.RightToLeft };
        timeBar.Controls.AddRange(new Control[] { picAdd, picEdit, picDelete });
        ucGroupBox2.Controls.Add(DGrid);
        ucGroupBox2.Controls.Add(timeBar);
        DGrid.BringToFront();
        pnlTimeMaster.Controls.Add(ucGroupBox2);

        // settings: cash box, depot, banks, visitor, customers, access to all
        CMBSandogh = Combo(SandoghBindingSource); CMBDepot = Combo(ProductsanbarBindingSource);
        CMBBank1 = Combo(BankhesabBindingSource_1); CMBBank2 = Combo(BankhesabBindingSource_2);
        CMBBank3 = Combo(BankhesabBindingSource_3); CMBBank4 = Combo(BankhesabBindingSource_4);
        CHBDastrasi_ALLSandoghs = new CheckBox { Text = "دسترسی به همه صندوق ها", AutoSize = true };
        CHBDastrasi_ALLDepots = new CheckBox { Text = "دسترسی به همه انبارها", AutoSize = true };
        CHBDastrasi_ALLBanks = new CheckBox { Text = "دسترسی به همه بانک ها", AutoSize = true };
        CHBDastrasi_ALLVisitors = new CheckBox { Text = "دسترسی به همه بازاریاب ها", AutoSize = true };
        TXTVisitor = new TextBox { ReadOnly = true }; BTNVisitor = NewButton("..."); BTNDelVisitor = Pic("حذف");
        LBLCustomerMotefareghe = new Label { AutoSize = true }; BTNCustomerMotefareghe = NewButton("...");
        BTNCustomerMotefareghe_Delete = Pic("حذف");
        txtReceptionSmsCustomer = new TextBox { ReadOnly = true }; btnReceptionSmsCustomer = NewButton("..."); btnReceptionSmsCustomerRemove = Pic("حذف");
        txtPardakhtSmsCustomer = new TextBox { ReadOnly = true }; btnPardakhtSmsCustomer = NewButton("..."); btnPardakhtSmsCustomerRemove = Pic("حذف");
        txtFareOrderCredit = new TextBox { ReadOnly = true }; btnSelectFareOrderCredit = NewButton("..."); picDeleteFareOrderCredit = Pic("حذف");
        label6 = new Label(); label7 = new Label(); Label11 = new Label(); label9 = new Label(); label12 = new Label();
        label13 = new Label(); label8 = new Label(); label14 = new Label(); label17 = new Label(); label18 = new Label(); label19 = new Label();
        var settingTable = Table(ucGroupBox3);
        Row(settingTable, label6, "صندوق", WithButtons(CMBSandogh, CHBDastrasi_ALLSandoghs));
        Row(settingTable, label7, "انبار", WithButtons(CMBDepot, CHBDastrasi_ALLDepots));
        Row(settingTable, Label11, "بانک 1", WithButtons(CMBBank1, CHBDastrasi_ALLBanks));
        Row(settingTable, label9, "بانک 2", CMBBank2);
        Row(settingTable, label12, "بانک 3", CMBBank3);
        Row(settingTable, label13, "بانک 4", CMBBank4);
        Row(settingTable, label8, "بازاریاب", WithButtons(TXTVisitor, BTNVisitor, BTNDelVisitor, CHBDastrasi_ALLVisitors));
        Row(settingTable, label14, "مشتری متفرقه", WithButtons(LBLCustomerMotefareghe, BTNCustomerMotefareghe, BTNCustomerMotefareghe_Delete));
        Row(settingTable, label17, "پیامک دریافت به", WithButtons(txtReceptionSmsCustomer, btnReceptionSmsCustomer, btnReceptionSmsCustomerRemove));
        Row(settingTable, label18, "پیامک پرداخت به", WithButtons(txtPardakhtSmsCustomer, btnPardakhtSmsCustomer, btnPardakhtSmsCustomerRemove));
        Row(settingTable, label19, "کرایه", WithButtons(txtFareOrderCredit, btnSelectFareOrderCredit, picDeleteFareOrderCredit));
        pnlSettingMaster.Controls.Add(ucGroupBox3);
        CMBSandogh.KeyDown += CMBSandogh_KeyDown;
        CMBDepot.KeyDown += CMBDepot_KeyDown;
        CMBBank2.KeyDown += CMBBank2_KeyDown;
        BTNVisitor.OnClick += BTNVisitor_OnClick;
        BTNDelVisitor.Click += BTNDelVisitor_Click;
        BTNCustomerMotefareghe.OnClick += BTNCustomerMotefareghe_OnClick;
        BTNCustomerMotefareghe_Delete.Click += BTNCustomerMotefareghe_Delete_Click;
        btnReceptionSmsCustomer.OnClick += btnReceptionSmsCustomer_OnClick;
        btnReceptionSmsCustomerRemove.Click += btnReceptionSmsCustomerRemove_Click;
        btnPardakhtSmsCustomer.OnClick += btnPardakhtSmsCustomer_OnClick;
        btnPardakhtSmsCustomerRemove.Click += btnPardakhtSmsCustomerRemove_Click;

        // other settings: the scale read for weights and the cashier's numbers
        cbSelectScale = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DataSource = ScaleInfoBindingSource, DisplayMember = "Name", ValueMember = "Id", Dock = DockStyle.Fill };
        cbSelectScale.SelectedIndexChanged += cbSelectScale_SelectedIndexChanged;
        label20 = new Label(); label21 = new Label(); label22 = new Label();
        nudNumber = new NumericUpDown { Maximum = int.MaxValue }; picAddNumber = Pic("افزودن"); picDeleteNumber = Pic("حذف");
        nuNumber = new NumericUpDown { Maximum = int.MaxValue };
        btnAddNumber = NewButton("افزودن"); btnDeleteNumber = NewButton("حذف");
        btnAddNumber.OnClick += btnAddNumber_OnClick;
        btnDeleteNumber.OnClick += btnDeleteNumber_OnClick;
        dgDefult = new DataGridViewCheckBoxColumn(); numberDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        dgListNumber = new DataGridView
        {
            Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, Height = 160,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };
        isDefaultDataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn { DataPropertyName = "IsDefault", HeaderText = "پیش فرض" };
        numberDataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn { DataPropertyName = "Number", HeaderText = "شماره", ReadOnly = true };
        dgListNumber.Columns.AddRange(isDefaultDataGridViewCheckBoxColumn, numberDataGridViewTextBoxColumn1);
        dgListNumber.DataSource = bindListNumber;
        var otherTable = Table(ucGroupBox4);
        Row(otherTable, label20, "ترازو", cbSelectScale);
        Row(otherTable, label22, "شماره", WithButtons(nuNumber, btnAddNumber, btnDeleteNumber));
        Row(otherTable, label21, "شماره ها", dgListNumber);
        pnlSelectScale.Controls.Add(ucGroupBox4);

        // save and cancel
        btnSabt = NewButton("ثبت (F5)"); btn_cancel = NewButton("انصراف");
        btnSabt.Width = btn_cancel.Width = 110;
        btnSabt.OnClick += btnSabt_OnClick;
        btn_cancel.OnClick += (s, e) => { DialogResult = DialogResult.Cancel; Close(); };
        flowLayoutPanel2.Controls.AddRange(new Control[] { btnSabt, btn_cancel });

        panel1.Controls.AddRange(new Control[] { pnlPublicInfoMaster, pnlTimeMaster, pnlSettingMaster, pnlSelectScale });
        Controls.Add(panel1);
        Controls.Add(panel3);
        Controls.Add(flowLayoutPanel2);
        btnUserSearch.OnClick += btnUserSearch_OnClick;
        CustGroupBindingSource.CurrentItemChanged += CustGroupBindingSource_CurrentItemChanged;
        KeyDown += frmCashierNew_KeyDown;
        FormClosing += frmCashierNew_FormClosing;
        FormClosed += frmCashierNew_FormClosed;
        Shown += frmCashierNew_Shown;
        KeyPreview = true;
        RightToLeft = RightToLeft.Yes;
        RightToLeftLayout = true;
        StartPosition = FormStartPosition.CenterParent;
        ClientSize = new Size(760, 560);
        Text = PacketParser.Utilities.GetTranslate("صندوقدار");
    }

    private static Label SectionLabel(string text) => new Label
    {
        Text = PacketParser.Utilities.GetTranslate(text), AutoSize = false, Size = new Size(150, 32),
        TextAlign = ContentAlignment.MiddleCenter, Cursor = Cursors.Hand, ForeColor = SectionColor
    };

    private static FormCustom.UC.UcButtons NewButton(string text)
        => new FormCustom.UC.UcButtons { Text = PacketParser.Utilities.GetTranslate(text), Width = 70, Height = 28 };

    private static PictureBox Pic(string tip)
        => new PictureBox { Size = new Size(28, 28), Cursor = Cursors.Hand, BorderStyle = BorderStyle.FixedSingle, AccessibleName = tip };

    private static ComboBox Combo(BindingSource source) => new ComboBox
    {
        DropDownStyle = ComboBoxStyle.DropDownList, DataSource = source, DisplayMember = "Name", ValueMember = "Guid", Dock = DockStyle.Fill
    };

    private static TableLayoutPanel Table(Control parent)
    {
        var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
        table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150));
        table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
        parent.Controls.Add(table);
        table.BringToFront();
        return table;
    }

    private static void Row(TableLayoutPanel table, Label label, string caption, Control control)
    {
        label.Text = PacketParser.Utilities.GetTranslate(caption);
        label.Dock = DockStyle.Fill;
        label.TextAlign = ContentAlignment.MiddleRight;
        control.Dock = DockStyle.Fill;
        table.Controls.Add(label);
        table.Controls.Add(control);
    }

    private static Control WithButtons(Control main, params Control[] others)
    {
        var row = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Height = 32 };
        main.Width = 220;
        row.Controls.Add(main);
        row.Controls.AddRange(others);
        return row;
    }

    /// <summary>Shows one section panel and marks its header label.</summary>
    private void ShowSection(Control panel, Label label)
    {
        foreach (Control p in new Control[] { pnlPublicInfoMaster, pnlTimeMaster, pnlSettingMaster, pnlSelectScale })
            p.Visible = p == panel;
        foreach (var l in new[] { lblPublicInfo, lblTimeInfo, lblSetting, lblOtherSetting })
            l.ForeColor = l == label ? Color.Red : SectionColor;
    }

    private void lblPublicInfo_Click(object sender, EventArgs e) => ShowSection(pnlPublicInfoMaster, lblPublicInfo);
    private void lblTimeInfo_Click(object sender, EventArgs e) => ShowSection(pnlTimeMaster, lblTimeInfo);
    private void lblSetting_Click(object sender, EventArgs e) => ShowSection(pnlSettingMaster, lblSetting);
    private void lblOtherSetting_Click(object sender, EventArgs e) => ShowSection(pnlSelectScale, lblOtherSetting);
}
