using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using FormCustom.CurrencyTextBox;
using AccountingUi.Customers.Customers.UC;
using TabControl = System.Windows.Forms.TabControl;
using Timer = System.Windows.Forms.Timer;

namespace AccountingUi.Customers.Customers
{
    // The customer (person) entry window's controls: the pieces use these names; laid out plainly in tabs.
    partial class frmCustomerNewMaster
    {
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        // مشخصات
        private TextBoxX TxtCode, TxtCustomerCode, txt_name, TXTFamily, TXTJob, TXTCompany, TXTCodeMeli, TXTEghtesadiNO, txt_ntax, IBirthDate;
        private DateBoxFa FarsiDate1;
        private ComboBoxEx cmb_group, CMBTitle, cmbRole, cmbCategory, cmb_rating;
        private RadioButton RBHaghighi, RBHoghoghi_NODolati, RBHoghoghi_Dolati, RBMale, RBCust, RBVisitor, RBSUP, RBImport;
        private ComboBoxEx CMBSuperViser;
        private UcCustomerVisitor ucCustomerVisitor1;
        private LabelX Lblth, PercentTrue, PercentFalse;
        private TextBoxX TXTVisitorPercent, TXTPersent2;
        private PictureBox picTakhsis, picTakhsisAll, pct;
        private CheckBoxX CHBSpecial, chk_OK, cb_Save;
        // شماره ها و آدرس
        private UcTafsilNumbers ucNumbers;
        private TextBoxX New_RSTR9;
        private LabelX lblAdd1, lblAdd2, LidLat;
        private TextBoxX txt_address_work, txt_address_house, txtCustomerWorkplaceAddress, txtCustomerPostalAddress, txt_zip, txtPostCode;
        private CheckBoxX chbWorkCopy, chbHouseCopy;
        private TextBoxX txt_country, txt_state, txt_county, txt_cityL, txt_Village, txt_h;
        private ComboBoxEx CmbArea, cmb_Village;
        private ListBox Lstostan, Lstshahr, Lstzel;
        // مالی
        private CheckBoxX CHEtebari, CHTedadi;
        private TextBoxFa New_Etebar, New_EtebarCheck, TxtCurent;
        private ComboBoxEx CmbTax;
        private RadioButton rbtChequeValidation, rbtChequeBargashti_None, rbtChequeBargashti_Warning, rbtChequeBargashti_Error;
        private RadioButton rbtOrderValidationSettings, rbtOrderTimeValidation, rbtOrderTime_None, rbtOrderTime_Warning, rbtOrderTime_Error;
        private TextBoxX TXTValidationOrderByDay, TXTValidationOrderByHour, txtBranchCode;
        private FlowLayoutPanel pnlBankInfo;
        // سایر
        private TextBoxX New_RSTR1, New_RSTR2, New_RSTR6, New_RSTR7, New_RSTR8, New_Rstr10, txt_desciption, txt_message;
        private CheckBoxX CBDate1, CBDate2, CBDate3, CBDate4, CBDate5;
        private DateBoxFa New_RDate1, New_RDate2, New_RDate3, New_RDate4, New_RDate5;
        private ComboBoxEx cmbVisitPeriod;
        private LabelX lblVisitPriodTitle;
        private TextBoxFa txtVisitPriod;
        private ListView lstV;
        private TextBoxX TXTUserName, TXTPass, textBoxX1, textBoxX2, textBoxX5, textBoxX6;
        private TextBox textBox2;
        private CheckBoxX chekWeb, chPanel, chk_ResiveNoelPaket;
        private Panel pnlContent;
        private ButtonX btn_sabt;
        private Timer Timer_Code;
        private BindingSource CoustomersgroupBindingSource;

        private void InitializeComponent()
        {
            components = new Container();
            Timer_Code = new Timer(components) { Interval = 1000 };
            CoustomersgroupBindingSource = new BindingSource(components);
            var tabs = new TabControl { Dock = DockStyle.Fill, RightToLeftLayout = true };

            var main = NewPage(tabs, "مشخصات");
            TxtCode = Row(main, "کد", new TextBoxX());
            TxtCustomerCode = Row(main, "کد مشتری", new TextBoxX());
            cmb_group = Row(main, "گروه", NewCombo());
            cmb_group.DisplayMember = "Name";
            cmb_group.ValueMember = "Guid";
            cmb_group.DataSource = CoustomersgroupBindingSource;
            CMBTitle = Row(main, "عنوان", NewCombo());
            txt_name = Row(main, "نام", new TextBoxX());
            TXTFamily = Row(main, "نام خانوادگی", new TextBoxX());
            FarsiDate1 = Row(main, "تاریخ", new DateBoxFa());
            RBHaghighi = new RadioButton { Text = "حقیقی", Checked = true, AutoSize = true };
            RBHoghoghi_NODolati = new RadioButton { Text = "حقوقی غیر دولتی", AutoSize = true };
            RBHoghoghi_Dolati = new RadioButton { Text = "حقوقی دولتی", AutoSize = true };
            Group(main, "نوع شخص", RBHaghighi, RBHoghoghi_NODolati, RBHoghoghi_Dolati);
            RBMale = new RadioButton { Text = "مرد", Checked = true, AutoSize = true };
            Group(main, "جنسیت", RBMale, new RadioButton { Text = "زن", AutoSize = true });
            RBCust = new RadioButton { Text = "مشتری", Checked = true, AutoSize = true };
            RBVisitor = new RadioButton { Text = "بازاریاب", AutoSize = true };
            RBSUP = new RadioButton { Text = "سرپرست", AutoSize = true };
            RBImport = new RadioButton { Text = "وارداتی", AutoSize = true, Visible = false };
            Group(main, "نقش", RBCust, RBVisitor, RBSUP, RBImport);
            cmbRole = Row(main, "سمت", NewCombo());
            CMBSuperViser = Row(main, "سرپرست", NewCombo());
            ucCustomerVisitor1 = Row(main, "بازاریاب", new UcCustomerVisitor { Width = 260 });
            TXTVisitorPercent = Row(main, "درصد بازاریابی", new TextBoxX());
            TXTPersent2 = Row(main, "درصد تخفیف", new TextBoxX { Visible = false });
            Lblth = Row(main, "", new LabelX { Text = "بازاریابی" });
            PercentTrue = Row(main, "", new LabelX { Text = "%" });
            PercentFalse = Row(main, "", new LabelX { Text = "%", Visible = false });
            cmbCategory = Row(main, "دسته", NewCombo());
            cmb_rating = Row(main, "رتبه", NewCombo());
            TXTJob = Row(main, "شغل", new TextBoxX());
            TXTCompany = Row(main, "شرکت", new TextBoxX());
            TXTCodeMeli = Row(main, "کد ملی", new TextBoxX());
            TXTEghtesadiNO = Row(main, "کد اقتصادی", new TextBoxX());
            txt_ntax = Row(main, "شناسه مالیاتی", new TextBoxX());
            IBirthDate = Row(main, "تاریخ تولد", new TextBoxX());
            CHBSpecial = Row(main, "", new CheckBoxX { Text = "حساب ویژه" });
            chk_OK = Row(main, "", new CheckBoxX { Text = "تایید شده" });
            cb_Save = Row(main, "", new CheckBoxX { Text = "ذخیره" });
            picTakhsis = Row(main, "تصویر", NewPicture());
            picTakhsisAll = Row(main, "", NewPicture());
            pct = Row(main, "", NewPicture());

            var address = NewPage(tabs, "شماره ها و آدرس");
            ucNumbers = Row(address, "شماره ها", new UcTafsilNumbers { Width = 420, Height = 140 });
            New_RSTR9 = Row(address, "ایمیل", new TextBoxX());
            lblAdd1 = Row(address, "", new LabelX { Text = "آدرس 1 : " });
            txt_address_work = Row(address, "", new TextBoxX { Multiline = true, Height = 44 });
            chbWorkCopy = Row(address, "", new CheckBoxX { Text = "کپی" });
            lblAdd2 = Row(address, "", new LabelX { Text = "آدرس 2 : " });
            txt_address_house = Row(address, "", new TextBoxX { Multiline = true, Height = 44 });
            chbHouseCopy = Row(address, "", new CheckBoxX { Text = "کپی" });
            txtCustomerWorkplaceAddress = Row(address, "آدرس محل کار", new TextBoxX());
            txtCustomerPostalAddress = Row(address, "آدرس پستی", new TextBoxX());
            txt_zip = Row(address, "کد پستی", new TextBoxX());
            txtPostCode = Row(address, "صندوق پستی", new TextBoxX());
            txt_country = Row(address, "کشور", new TextBoxX());
            txt_state = Row(address, "استان", new TextBoxX());
            txt_county = Row(address, "شهرستان", new TextBoxX());
            txt_cityL = Row(address, "شهر", new TextBoxX());
            txt_Village = Row(address, "روستا", new TextBoxX());
            cmb_Village = Row(address, "", NewCombo());
            txt_h = Row(address, "محله", new TextBoxX());
            CmbArea = Row(address, "منطقه", NewCombo());
            LidLat = Row(address, "موقعیت", new LabelX());
            Lstostan = Row(address, "", new ListBox { Visible = false, Height = 60 });
            Lstshahr = Row(address, "", new ListBox { Visible = false, Height = 60 });
            Lstzel = Row(address, "", new ListBox { Visible = false, Height = 60 });

            var money = NewPage(tabs, "مالی");
            CHEtebari = Row(money, "", new CheckBoxX { Text = "اعتباری" });
            CHTedadi = Row(money, "", new CheckBoxX { Text = "تعدادی" });
            New_Etebar = Row(money, "سقف اعتبار", new TextBoxFa());
            New_EtebarCheck = Row(money, "سقف اعتبار چک", new TextBoxFa());
            TxtCurent = Row(money, "اعتبار جاری", new TextBoxFa());
            CmbTax = Row(money, "مالیات", NewCombo());
            CmbTax.Items.AddRange(new object[] { "پیش فرض گروه", "غیر فعال", "فعال" });
            rbtChequeValidation = new RadioButton { Text = "کنترل", AutoSize = true, Visible = false };
            rbtChequeBargashti_None = new RadioButton { Text = "بدون کنترل", Checked = true, AutoSize = true };
            rbtChequeBargashti_Warning = new RadioButton { Text = "هشدار", AutoSize = true };
            rbtChequeBargashti_Error = new RadioButton { Text = "خطا", AutoSize = true };
            Group(money, "چک برگشتی", rbtChequeValidation, rbtChequeBargashti_None, rbtChequeBargashti_Warning, rbtChequeBargashti_Error);
            rbtOrderValidationSettings = new RadioButton { Text = "تنظیمات", AutoSize = true, Visible = false };
            rbtOrderTimeValidation = new RadioButton { Text = "کنترل", AutoSize = true, Visible = false };
            rbtOrderTime_None = new RadioButton { Text = "بدون کنترل", Checked = true, AutoSize = true };
            rbtOrderTime_Warning = new RadioButton { Text = "هشدار", AutoSize = true };
            rbtOrderTime_Error = new RadioButton { Text = "خطا", AutoSize = true };
            Group(money, "مهلت تسویه", rbtOrderValidationSettings, rbtOrderTimeValidation, rbtOrderTime_None, rbtOrderTime_Warning, rbtOrderTime_Error);
            TXTValidationOrderByDay = Row(money, "روز", new TextBoxX());
            TXTValidationOrderByHour = Row(money, "ساعت", new TextBoxX());
            txtBranchCode = Row(money, "کد شعبه", new TextBoxX());
            pnlBankInfo = Row(money, "بانک", new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoScroll = true, Width = 540, Height = 160 });

            var other = NewPage(tabs, "سایر");
            New_RSTR1 = Row(other, "کیفیت", new TextBoxX());
            New_RSTR2 = Row(other, "نام لاتین", new TextBoxX());
            New_RSTR6 = Row(other, "اقتصاد کلان", new TextBoxX());
            New_RSTR7 = Row(other, "استان", new TextBoxX());
            New_RSTR8 = Row(other, "شهر", new TextBoxX());
            New_Rstr10 = Row(other, "سال تاسیس", new TextBoxX());
            CBDate1 = Row(other, "", new CheckBoxX { Text = "تاریخ سقف اعتبار" });
            New_RDate1 = Row(other, "", new DateBoxFa { Enabled = false });
            CBDate2 = Row(other, "", new CheckBoxX { Text = "تاریخ مجوز" });
            New_RDate2 = Row(other, "", new DateBoxFa { Enabled = false });
            CBDate3 = Row(other, "", new CheckBoxX { Text = "تاریخ برند برتر" });
            New_RDate3 = Row(other, "", new DateBoxFa { Enabled = false });
            CBDate4 = Row(other, "", new CheckBoxX { Text = "تاریخ ویژه" });
            New_RDate4 = Row(other, "", new DateBoxFa { Enabled = false });
            CBDate5 = Row(other, "", new CheckBoxX { Text = "شناسه ملی" });
            New_RDate5 = Row(other, "", new DateBoxFa { Enabled = false });
            cmbVisitPeriod = Row(other, "نوع دوره ویزیت", NewCombo());
            lblVisitPriodTitle = Row(other, "", new LabelX { Text = "دوره ویزیت", Visible = false });
            txtVisitPriod = Row(other, "", new TextBoxFa { Visible = false });
            lstV = Row(other, "ویزیت", new ListView { View = View.Details, Width = 540, Height = 100, FullRowSelect = true });
            lstV.Columns.Add("کد");
            lstV.Columns.Add("نام");
            lstV.Columns.Add("دوره");
            TXTUserName = Row(other, "نام کاربری", new TextBoxX());
            TXTPass = Row(other, "رمز عبور", new TextBoxX { UseSystemPasswordChar = true });
            chekWeb = Row(other, "", new CheckBoxX { Text = "وب" });
            chPanel = Row(other, "", new CheckBoxX { Text = "پنل" });
            chk_ResiveNoelPaket = Row(other, "", new CheckBoxX { Text = "دریافت بسته" });
            textBoxX1 = Row(other, "", new TextBoxX());
            textBoxX2 = Row(other, "", new TextBoxX());
            textBoxX5 = Row(other, "", new TextBoxX());
            textBoxX6 = Row(other, "", new TextBoxX());
            textBox2 = Row(other, "", new TextBox());
            txt_message = Row(other, "پیام", new TextBoxX { Multiline = true, Height = 44 });
            txt_desciption = Row(other, "توضیحات", new TextBoxX { Multiline = true, Height = 60 });

            pnlContent = new Panel { Dock = DockStyle.Fill };
            pnlContent.Controls.Add(tabs);
            btn_sabt = new ButtonX { Text = "ثبت", Width = 100, Height = 30, Dock = DockStyle.Left };
            var bottom = new Panel { Dock = DockStyle.Bottom, Height = 40, Padding = new Padding(6) };
            bottom.Controls.Add(btn_sabt);

            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(640, 600);
            Controls.Add(pnlContent);
            Controls.Add(bottom);
            KeyPreview = true;
            Name = "frmCustomerNewMaster";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            Text = "اشخاص";
        }

        private static ComboBoxEx NewCombo() => new ComboBoxEx { DropDownStyle = ComboBoxStyle.DropDownList, Width = 220 };

        private static PictureBox NewPicture() => new PictureBox { Width = 96, Height = 96, SizeMode = PictureBoxSizeMode.Zoom, BorderStyle = BorderStyle.FixedSingle };

        private static TableLayoutPanel NewPage(TabControl tabs, string title)
        {
            var page = new TabPage(title);
            var grid = new TableLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, ColumnCount = 2, Padding = new Padding(6) };
            grid.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130));
            grid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            page.Controls.Add(grid);
            tabs.TabPages.Add(page);
            return grid;
        }

        // Radio buttons of one choice share their own panel, so that each choice is exclusive on its own.
        private static void Group(TableLayoutPanel grid, string caption, params RadioButton[] choices)
        {
            var panel = new FlowLayoutPanel { AutoSize = true, WrapContents = true };
            panel.Controls.AddRange(choices);
            Row(grid, caption, panel);
        }

        private static T Row<T>(TableLayoutPanel grid, string caption, T control) where T : Control
        {
            var row = grid.RowCount++;
            grid.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Right }, 0, row);
            if (control is TextBox || control is ComboBox || control is UserControl)
                control.Width = System.Math.Max(control.Width, 220);
            grid.Controls.Add(control, 1, row);
            return control;
        }
    }
}
