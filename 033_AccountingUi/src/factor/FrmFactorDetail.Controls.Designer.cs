using System;
using System.Drawing;
using System.Windows.Forms;
using AccountingUi.Desc;
using FormCustom.CurrencyTextBox;

namespace AccountingUi.factor
{
    /// <summary>
    /// The invoice line window's controls. No designer file of this window is in the tree: the
    /// controls are those its pieces use, laid out plainly (product and quantity on top, price,
    /// discount, tax and visitor shares below, the description and the buttons at the bottom).
    /// </summary>
    public partial class FrmFactorDetail
    {
        private System.ComponentModel.IContainer components;
        private FlowLayoutPanel pnlProduct, pnlPrice, pnlButtons;
        internal TextBox txtIdProduct, TXTName, TXTQuantity, TXTQuantity2, TXTSerial, txtServicePrdDescription;
        internal TextBox TXTDiscountpercent, TXTAvarezPercent, TXTMaliatPercent, TXTBazaryabPercent;
        internal TextBox TXTB2Percent, TXTB3Percent, TXTB4Percent, TXTMaxDiscountPercent;
        internal TextBoxFa TXTDiscountRiali, TXTAvarezRial, TXTMaliatRial, TXTBazaryabRial;
        internal TextBoxFa TXTB2Rial, TXTB3Rial, TXTB4Rial, TXTSum, TXTPardakht;
        internal DescriptionTextBox TXTDescription;
        internal ComboBox CMBAnbar, CMBPrice, CMBVahed, CMBQuantity;
        internal Label LBLMojoodi, LBLWarning, LBLVahed1, LBLVahed2, LBLQ2, LBLSerial, LBLBazaryabHorofi, Label7;
        internal Label lblUnit, lblOrederDetDescLable;
        internal LinkLabel LBLLastGardesh;
        internal PictureBox PIC;
        internal Panel PNLDiscount, PNLTax, PNLVisitor, PNLVisitor2;
        internal GroupBox GroupBox1, GRPSayer;
        internal Button BTNOK, BTNCancel, BTNSelect, btnSellPrice, btnPackingList, btnView, BtnDecimalFactor;
        internal ContextMenuStrip CMS;
        internal ToolStripMenuItem CMSShowDiscount, CMSShowTax, CMSShowBazaryab, CMSShowBazaryab2, CMSSayer, ShowSayer;
        internal ToolStripMenuItem ShowPic, CMSPIC, CMSSave, PRICEToolStripMenuItem, ShowComponent, ShowMaliat;
        internal Timer Timer1;
        internal BindingSource DepotBindingSource, PriceBindingSource, displayMultiVahedBindingSource;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _formToken.Cancel();
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        private static T Add<T>(Control parent, T control, string text = null) where T : Control
        {
            if (text != null) control.Text = text;
            parent.Controls.Add(control);
            return control;
        }

        private static T Pair<T>(Control parent, string title, T box) where T : Control
        {
            var panel = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Margin = new Padding(2) };
            panel.Controls.Add(new Label { Text = title, AutoSize = true, Margin = new Padding(3, 6, 3, 0) });
            panel.Controls.Add(box);
            parent.Controls.Add(panel);
            return box;
        }

        private ToolStripMenuItem Item(string text, EventHandler click = null)
        {
            var item = new ToolStripMenuItem(text) { CheckOnClick = click == null };
            if (click != null) item.Click += click;
            CMS.Items.Add(item);
            return item;
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            SuspendLayout();
            DepotBindingSource = new BindingSource(components);
            PriceBindingSource = new BindingSource(components);
            displayMultiVahedBindingSource = new BindingSource(components);
            Timer1 = new Timer(components) { Interval = 500 };

            // Product: code, name, store, quantity and units, stock.
            pnlProduct = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(4) };
            GroupBox1 = new GroupBox { Dock = DockStyle.Top, Height = 130, Text = "مشخصات کالا" };
            GroupBox1.Controls.Add(pnlProduct);
            pnlProduct.Dock = DockStyle.Fill;
            txtIdProduct = Pair(pnlProduct, "کد", new TextBox { Width = 90 });
            TXTName = Pair(pnlProduct, "نام", new TextBox { Width = 220 });
            BTNSelect = Add(pnlProduct, new Button { AutoSize = true }, "...");
            CMBAnbar = Pair(pnlProduct, "انبار", new ComboBox { Width = 130, DropDownStyle = ComboBoxStyle.DropDownList, DataSource = DepotBindingSource, DisplayMember = "Name", ValueMember = "Guid" });
            TXTQuantity = Pair(pnlProduct, "تعداد", new TextBox { Width = 80 });
            LBLVahed1 = Add(pnlProduct, new Label { AutoSize = true }, "");
            TXTQuantity2 = Add(pnlProduct, new TextBox { Width = 80 });
            LBLVahed2 = Add(pnlProduct, new Label { AutoSize = true }, "");
            lblUnit = Add(pnlProduct, new Label { AutoSize = true }, "");
            CMBVahed = Pair(pnlProduct, "واحد", new ComboBox { Width = 100, DropDownStyle = ComboBoxStyle.DropDownList, DataSource = displayMultiVahedBindingSource, DisplayMember = "Name", ValueMember = "Guid" });
            LBLQ2 = Add(pnlProduct, new Label { AutoSize = true }, "");
            LBLMojoodi = Add(pnlProduct, new Label { AutoSize = true }, "");
            LBLWarning = Add(pnlProduct, new Label { AutoSize = true, ForeColor = Color.Red, Visible = false }, "");
            CMBQuantity = Pair(pnlProduct, "از فروش", new ComboBox { Width = 160, DropDownStyle = ComboBoxStyle.DropDownList });
            LBLLastGardesh = Add(pnlProduct, new LinkLabel { AutoSize = true }, "مشاهده آخرین معاملات");
            LBLSerial = Add(pnlProduct, new Label { AutoSize = true }, "سریال");
            TXTSerial = Add(pnlProduct, new TextBox { Width = 140 });
            PIC = Add(pnlProduct, new PictureBox { Size = new Size(64, 64), SizeMode = PictureBoxSizeMode.Zoom });

            // Price, discount, tax and the visitors' shares, each pair in its own panel.
            pnlPrice = new FlowLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(4) };
            CMBPrice = Pair(pnlPrice, "فی", new ComboBox { Width = 160, DataSource = PriceBindingSource, DisplayMember = "TitleForDisplay" });
            btnSellPrice = Add(pnlPrice, new Button { AutoSize = true }, "قیمت فروش");
            TXTSum = Pair(pnlPrice, "جمع", new TextBoxFa { Width = 110, ReadOnly = true });
            PNLDiscount = Add(pnlPrice, new FlowLayoutPanel { AutoSize = true });
            TXTDiscountpercent = Pair(PNLDiscount, "تخفیف ٪", new TextBox { Width = 50 });
            TXTDiscountRiali = Pair(PNLDiscount, "تخفیف", new TextBoxFa { Width = 100 });
            TXTMaxDiscountPercent = Add(PNLDiscount, new TextBox { Width = 90, ReadOnly = true });
            PNLTax = Add(pnlPrice, new FlowLayoutPanel { AutoSize = true });
            TXTMaliatPercent = Pair(PNLTax, "مالیات ٪", new TextBox { Width = 50 });
            TXTMaliatRial = Add(PNLTax, new TextBoxFa { Width = 100 });
            TXTAvarezPercent = Pair(PNLTax, "عوارض ٪", new TextBox { Width = 50 });
            TXTAvarezRial = Add(PNLTax, new TextBoxFa { Width = 100 });
            PNLVisitor = Add(pnlPrice, new FlowLayoutPanel { AutoSize = true });
            TXTBazaryabPercent = Pair(PNLVisitor, "بازاریاب ٪", new TextBox { Width = 50 });
            TXTBazaryabRial = Add(PNLVisitor, new TextBoxFa { Width = 100 });
            LBLBazaryabHorofi = Add(PNLVisitor, new Label { AutoSize = true }, "");
            PNLVisitor2 = Add(pnlPrice, new FlowLayoutPanel { AutoSize = true });
            TXTB2Percent = Pair(PNLVisitor2, "بازاریاب ۲ ٪", new TextBox { Width = 50 });
            TXTB2Rial = Add(PNLVisitor2, new TextBoxFa { Width = 100 });
            TXTB3Percent = Pair(PNLVisitor2, "بازاریاب ۳ ٪", new TextBox { Width = 50 });
            TXTB3Rial = Add(PNLVisitor2, new TextBoxFa { Width = 100 });
            TXTB4Percent = Pair(PNLVisitor2, "بازاریاب ۴ ٪", new TextBox { Width = 50 });
            TXTB4Rial = Add(PNLVisitor2, new TextBoxFa { Width = 100 });
            TXTPardakht = Pair(pnlPrice, "قابل پرداخت", new TextBoxFa { Width = 110, ReadOnly = true });
            Label7 = Add(pnlPrice, new Label { AutoSize = true }, "");

            // Description.
            GRPSayer = new GroupBox { Dock = DockStyle.Bottom, Height = 90, Text = "سایر" };
            lblOrederDetDescLable = new Label { Dock = DockStyle.Top, Text = "شرح" };
            TXTDescription = new DescriptionTextBox { Dock = DockStyle.Fill, Multiline = true };
            txtServicePrdDescription = new TextBox { Dock = DockStyle.Bottom, ReadOnly = true };
            GRPSayer.Controls.Add(TXTDescription);
            GRPSayer.Controls.Add(txtServicePrdDescription);
            GRPSayer.Controls.Add(lblOrederDetDescLable);

            // Buttons.
            pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, Padding = new Padding(4) };
            BTNOK = Add(pnlButtons, new Button { AutoSize = true }, "تایید (F2)");
            BTNCancel = Add(pnlButtons, new Button { AutoSize = true }, "انصراف");
            BtnDecimalFactor = Add(pnlButtons, new Button { AutoSize = true }, "اعشار");
            btnPackingList = Add(pnlButtons, new Button { AutoSize = true }, "لیست بسته‌بندی");
            btnView = Add(pnlButtons, new Button { AutoSize = true }, "نمایش");

            // The options menu: which sections show, the picture and the save shortcut.
            CMS = new ContextMenuStrip(components);
            CMSShowDiscount = Item("تخفیف");
            CMSShowTax = Item("مالیات");
            CMSShowBazaryab = Item("بازاریاب");
            CMSShowBazaryab2 = Item("بازاریاب ۲");
            CMSSayer = Item("سایر");
            ShowSayer = Item("نمایش سایر");
            ShowPic = Item("نمایش تصویر");
            ShowMaliat = Item("مالیات کالا", ShowMaliat_Click);
            ShowComponent = Item("اجزاء کالا", ShowComponent_Click);
            PRICEToolStripMenuItem = Item("تنظیم قیمت");
            CMSPIC = Item("تصویر", CMSPIC_Click);
            CMSSave = Item("ذخیره", CMSSave_Click);
            ContextMenuStrip = CMS;
            foreach (var section in new[] { CMSShowDiscount, CMSShowTax, CMSShowBazaryab, CMSShowBazaryab2, CMSSayer, ShowSayer, ShowPic })
                section.CheckedChanged += Sections_CheckedChanged;

            // Events the pieces handle.
            BTNOK.Click += BTNOK_Click;
            BTNCancel.Click += BTNCancel_Click;
            BTNSelect.Click += BTNSelect_Click;
            btnSellPrice.Click += btnSellPrice_OnClick;
            LBLLastGardesh.LinkClicked += LBLLastGardesh_LinkClicked;
            PIC.Click += PIC_Click;
            Timer1.Tick += Timer1_Tick;
            txtIdProduct.KeyPress += TXTID_Keypress;
            txtIdProduct.LostFocus += TXTID_LostFocus;
            txtIdProduct.TextChanged += TXTID_TextChanged;
            TXTName.GotFocus += TXTName_GotFocus;
            TXTName.KeyDown += TXTName_KeyDown;
            TXTName.LostFocus += TXTName_LostFocus;
            CMBAnbar.GotFocus += CMBAnbar_GotFocus;
            CMBAnbar.KeyDown += CMBAnbar_KeyDown;
            TXTQuantity.GotFocus += TXTQuantity_GotFocus;
            TXTQuantity.KeyDown += TXTQuantity_KeyDown;
            TXTQuantity.Leave += TXTQuantity_Leave;
            TXTQuantity.LostFocus += TXTQuantity_LostFocus;
            TXTQuantity.TextChanged += TXTQuantity_TextChanged;
            TXTQuantity2.GotFocus += TXTQuantity2_GotFocus;
            TXTQuantity2.KeyDown += TXTQuantity2_KeyDown;
            TXTQuantity2.LostFocus += TXTQuantity2_LostFocus;
            TXTQuantity2.TextChanged += TXTQuantity2_TextChanged;
            CMBVahed.GotFocus += CMBVahed_GotFocus;
            CMBVahed.KeyDown += CMBVahed_KeyDown;
            CMBVahed.LostFocus += CMBVahed_LostFocus;
            CMBPrice.GotFocus += CMBPrice_GotFocus;
            CMBPrice.KeyDown += CMBPrice_KeyDown;
            CMBPrice.KeyUp += CMBPrice_KeyUp;
            CMBPrice.LostFocus += CMBPrice_LostFocus;
            CMBPrice.Leave += CMBPrice_TextBoxLeave;
            CMBPrice.TextChanged += CMBPrice_TextChanged;
            CMBPrice.SelectedIndexChanged += CMBPrice_SelectedIndexChanged;
            TXTDiscountpercent.GotFocus += TXTDiscountpercent_GotFocus;
            TXTDiscountpercent.KeyDown += TXTDiscountpercent_KeyDown;
            TXTDiscountpercent.LostFocus += TXTDiscountpercent_LostFocus;
            TXTDiscountpercent.TextChanged += TXTDiscountpercent_TextChanged;
            TXTDiscountRiali.GotFocus += TXTDiscountRiali_GotFocus;
            TXTDiscountRiali.LostFocus += TXTDiscountRiali_LostFocus;
            TXTDiscountRiali.TextChanged += TXTDiscountRiali_TextChanged;
            TXTBazaryabPercent.GotFocus += TXTBazaryabPercent_GotFocus;
            TXTBazaryabPercent.KeyDown += TXTBazaryabPercent_KeyDown;
            TXTBazaryabPercent.LostFocus += TXTBazaryabPercent_LostFocus;
            TXTBazaryabPercent.TextChanged += TXTBazaryabPercent_TextChanged;
            TXTBazaryabRial.GotFocus += TXTBazaryabRial_GotFocus;
            TXTBazaryabRial.LostFocus += TXTBazaryabRial_LostFocus;
            TXTBazaryabRial.TextChanged += TXTBazaryabRial_TextChanged;
            TXTDescription.GotFocus += TXTDescription_GotFocus;
            TXTDescription.KeyDown += TXTDescription_KeyDown;
            TXTDescription.LostFocus += TXTDescription_LostFocus;
            TXTSerial.GotFocus += TXTSerial_GotFocus;
            TXTSerial.KeyDown += TXTSerial_KeyDown;
            TXTSerial.LostFocus += TXTSerial_LostFocus;
            KeyDown += FRMFactorDetail_KeyDown;

            // Each control is named as its field, as a designer names them.
            foreach (var field in typeof(FrmFactorDetail).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
            {
                if (field.GetValue(this) is Control control) control.Name = field.Name;
                else if (field.GetValue(this) is ToolStripItem item) item.Name = field.Name;
            }

            ClientSize = new Size(820, 460);
            KeyPreview = true;
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            Text = "ردیف فاکتور";
            // Tab order: the product first, then the price, the description and the buttons.
            GroupBox1.TabIndex = 0;
            pnlPrice.TabIndex = 1;
            GRPSayer.TabIndex = 2;
            pnlButtons.TabIndex = 3;
            Controls.Add(pnlPrice);
            Controls.Add(GRPSayer);
            Controls.Add(pnlButtons);
            Controls.Add(GroupBox1);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
