using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Desc;
using AccountingUi.factor.UC;
using AccountingUi.Hesab.Forms.UC.MoeinTafsilSelect;
using AccountingUi.SanadStatusReport;
using AccountingUi.SanadUi;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Note;
using FormCustom.CurrencyTextBox;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;

namespace AccountingUi.factor
{
    /// <summary>
    /// The invoice window's controls and the state its pieces share. No designer file of this
    /// window is in the tree: the controls are those the pieces use, laid out plainly (header on
    /// top, the rows and the voucher in the middle, totals and buttons at the bottom).
    /// </summary>
    public partial class FRM_Factor
    {
        #region State

        private OrderBusiness _order;
        public Guid Guid => _order.Guid;
        public IMenuAccess Access { get; private set; }
        private AccGlobalSettings setting;
        private CashierBusiness currentCashier;
        private string cashierName = "";
        private ClsCache cache;
        private UserAccBusiness user;
        private IEnumerable<NoteBusiness> allNotes;
        private BarCode.Input _BarCode;
        private CancellationTokenSource _changeUiColorToken;
        private CancellationTokenSource _refreshSumToken;
        private CancellationToken token;
        private TaskCompletionSource<bool> designFinished = new TaskCompletionSource<bool>();

        /// <summary>Progress marker of the load, written to the error log.</summary>
        private int line;
        private int orderId;
        private int id2;
        private decimal receptionSum;
        private decimal pardakhtSum;
        private SanadSt SanadST;
        private bool changePishFactorToOrder;
        private bool canUpdateAsync;
        private bool enableDiscount;
        private bool enableKeraye;
        private bool isOnlyReadMode;
        private bool _isLoading;
        private bool _userChangedSanadNo;
        private bool _orderHasBeenSaved;
        private bool _orderHasBeenDeleted;
        private bool? _Print;
        private string ComputerName = Environment.MachineName;

        public bool Dec_IncreaseVisible
        {
            set
            {
                BTNDec1.Enabled = BTNDec10.Enabled = BTNInc1.Enabled = BTNInc10.Enabled = value;
                BTNDec1.Visible = BTNDec10.Visible = BTNInc1.Visible = BTNInc10.Visible = value;
            }
        }

        #endregion State

        #region Controls

        private System.ComponentModel.IContainer components;
        private FlowLayoutPanel pnlHeader;
        private FlowLayoutPanel pnlFooter;
        private FlowLayoutPanel pnlRowButtons;
        internal TabControl TabControl1;
        internal TabPage tpOrder;
        internal TabPage tpSanad;
        private ClsFactorGrid DGrid;
        internal UcSanadNew UcSanad1;
        internal UCSelectBazaryab TXTVisitor;
        private UcTafsilMoeinSelector_TextBox ucTafsilSelecteor;
        private UcSanadStatusReportSelect ucSanadStatusReportSelect1;
        internal UC_SellSandogh UC_SellSandogh2;
        internal DescriptionTextBox TXTDescription;
        internal DescriptionTextBox TXTSearch;

        internal DevComponents.DotNetBar.ButtonX BTNSave;
        internal DevComponents.DotNetBar.ButtonX btnSaveCash;
        internal Button BTN_AddKhazane;
        private Button BTNListAsnad;
        private Button BTNAddNewServiceRow;
        internal Button BTNAddNewRow;
        internal Button BTNEditCurrentRow;
        internal Button BTNDeleteRow;
        internal Button btnCoupon;
        internal Button BTNInc1;
        internal Button BTNInc10;
        internal Button BTNDec1;
        internal Button BTNDec10;
        internal Button BTNGhest;
        internal Button BTNCheckDarRah;
        internal Button BTNNewFactor;
        private Button btnRealFactor;

        internal Label LBLFactorNumber;
        internal LinkLabel LBLDate;
        internal Label lblVisitorTitle;
        internal LinkLabel LBLVisitor;
        internal LinkLabel LblTel1_value;
        internal Label LblTel1_title;
        internal LinkLabel LblTel2_value;
        internal Label LblTel2_title;
        internal LinkLabel LBLAdd;
        internal Label LB_Tasviye;
        private Label LBL_SellerFacorNO;
        internal Label Lbl_UcSellSandoogh2;
        internal Label LblCreditorTafsil;
        internal Label LBLFactorCounter;
        internal Label PDesName;
        internal Label PDesPhone;
        internal Label PDesAddress;
        internal Label label17;
        internal Label fbk91;
        internal Label fbk92;
        internal Label fbk93;
        internal Label fbk94;
        internal Label fbk95;
        internal Label span1;
        internal Label span2;
        internal Label span7;
        internal Label span8;

        internal TextBox TXTDiscountPercent;
        private TextBox TXTSanadNO;
        internal TextBox TXTHamlAndHazine_Percent;
        private TextBox Txt_SellerFactorNO;
        internal TextBox TXTTasviye;
        internal TextBox txtSanadLine;
        internal TextBox txtSanadIndex;
        internal TextBox txtMobile;
        internal TextBox txtFax;
        internal TextBox txtTel;
        internal TextBox txtEconomicCode;
        internal TextBoxFa TXTDiscount;
        internal TextBoxFa TXTMandeSum;
        internal TextBoxFa TXTPard_RecSum;
        internal TextBoxFa TXTTotalSum;
        internal TextBoxFa TXTSum;
        internal TextBoxFa TXTTaxPrice;
        internal TextBoxFa TXTHamlAndHazine;

        private CheckBox chbSanadAffective;
        private CheckBox chbKardexAffective;
        private CheckBox chbIsTemp;
        private ComboBox cmbCheques;
        private ComboBox cmbStatus;
        private DataGridView dgvCheckStatus;
        private DataGridView dgCashe;
        internal GroupBox GroupBox_Khazane;

        private Panel PnlDiscount;
        private Panel PnlTax;
        private Panel PnlKeraye;
        private Panel PnlKerayeBestankar;
        private Panel PnlTotalSum;
        private Panel PnlFactorRem;
        private Panel pnlLogo;
        private Panel pnlInfinityProgressBar;
        internal PictureBox PIC;
        private PictureBox picTax;
        private PictureBox picInformation;
        private PictureBox picNote;
        private PictureBox picCompare;
        private PictureBox PtbMoreInfo;
        private PictureBox PICBackground;

        internal StatusStrip statusStrip1;
        internal ToolStripSplitButton TSBDelete;
        internal ToolStripSplitButton TSBPrint;
        internal ToolStripSplitButton BtnAbtal;
        internal ToolStripSplitButton BtnSood;
        internal ToolStripSplitButton BtnCancel;
        internal ToolStripDropDownButton btnprint;
        internal ToolStripDropDownButton TSSabeghe;
        private ToolStripMenuItem BtnKala;
        private ToolStripMenuItem BtnCustomer;
        private ToolStripMenuItem BtnKalaCustomer;
        private ToolStripMenuItem mnuDataCollector;
        private ToolStripMenuItem mnuMrt;
        private ToolStripMenuItem mnuPdf;
        private ToolStripMenuItem mnuImage;
        private ToolStripMenuItem mnuExcell;
        private ToolStripMenuItem mnuDesign;
        internal ToolStripStatusLabel LBLUserFactor;
        internal ToolStripStatusLabel LBLCurrent;
        internal ToolStripStatusLabel LBLBefore;
        internal ToolStripStatusLabel LBLAfter;

        #endregion Controls

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _changeUiColorToken?.Cancel();
                _refreshSumToken?.Cancel();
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

        private static Panel Pair(Control parent, string title, Control box)
        {
            var panel = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Margin = new Padding(2) };
            panel.Controls.Add(new Label { Text = title, AutoSize = true, Margin = new Padding(3, 6, 3, 0) });
            panel.Controls.Add(box);
            parent.Controls.Add(panel);
            return panel;
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            SuspendLayout();

            // Header: number, date, party, visitor, voucher number, description, search.
            pnlHeader = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(4) };
            LBLFactorNumber = Add(pnlHeader, new Label { AutoSize = true, Font = new Font(Font, FontStyle.Bold), Cursor = Cursors.Hand }, "0");
            LBLDate = Add(pnlHeader, new LinkLabel { AutoSize = true }, "");
            ucTafsilSelecteor = Add(pnlHeader, new UcTafsilMoeinSelector_TextBox { Width = 320 });
            lblVisitorTitle = Add(pnlHeader, new Label { AutoSize = true }, "بازاریاب");
            TXTVisitor = Add(pnlHeader, new UCSelectBazaryab { Width = 80 });
            LBLVisitor = Add(pnlHeader, new LinkLabel { AutoSize = true }, "-");
            TXTSanadNO = new TextBox { Width = 70 };
            Pair(pnlHeader, "شماره سند", TXTSanadNO);
            Txt_SellerFactorNO = new TextBox { Width = 90 };
            LBL_SellerFacorNO = new Label { AutoSize = true, Text = "شماره فاکتور فروشنده" };
            pnlHeader.Controls.Add(LBL_SellerFacorNO);
            pnlHeader.Controls.Add(Txt_SellerFactorNO);
            TXTDescription = new DescriptionTextBox { Width = 300 };
            Pair(pnlHeader, "شرح", TXTDescription);
            TXTSearch = new DescriptionTextBox { Width = 160 };
            Pair(pnlHeader, "جستجو", TXTSearch);
            ucSanadStatusReportSelect1 = Add(pnlHeader, new UcSanadStatusReportSelect());
            cmbStatus = Add(pnlHeader, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 });
            chbIsTemp = Add(pnlHeader, new CheckBox { AutoSize = true }, "موقت");
            chbSanadAffective = Add(pnlHeader, new CheckBox { AutoSize = true }, "اثر در سند");
            chbKardexAffective = Add(pnlHeader, new CheckBox { AutoSize = true }, "اثر در کاردکس");
            LblTel1_title = Add(pnlHeader, new Label { AutoSize = true }, "تلفن");
            LblTel1_value = Add(pnlHeader, new LinkLabel { AutoSize = true }, "");
            LblTel2_title = Add(pnlHeader, new Label { AutoSize = true }, "موبایل");
            LblTel2_value = Add(pnlHeader, new LinkLabel { AutoSize = true }, "");
            LBLAdd = Add(pnlHeader, new LinkLabel { AutoSize = true }, "");
            LblCreditorTafsil = Add(pnlHeader, new Label { AutoSize = true }, "");
            PDesName = Add(pnlHeader, new Label { AutoSize = true }, "");
            PDesPhone = Add(pnlHeader, new Label { AutoSize = true }, "");
            PDesAddress = Add(pnlHeader, new Label { AutoSize = true }, "");
            txtTel = new TextBox { Width = 90 };
            Pair(pnlHeader, "تلفن", txtTel);
            txtMobile = new TextBox { Width = 90 };
            Pair(pnlHeader, "موبایل", txtMobile);
            txtFax = new TextBox { Width = 90 };
            Pair(pnlHeader, "فکس", txtFax);
            txtEconomicCode = new TextBox { Width = 90 };
            Pair(pnlHeader, "کد اقتصادی", txtEconomicCode);
            txtSanadLine = new TextBox { Width = 50 };
            Pair(pnlHeader, "ردیف سند", txtSanadLine);
            txtSanadIndex = new TextBox { Width = 50 };
            Pair(pnlHeader, "کد انتقال", txtSanadIndex);

            // Middle: the rows of the invoice, and its voucher on a second page.
            TabControl1 = new TabControl { Dock = DockStyle.Fill };
            tpOrder = new TabPage("فاکتور");
            tpSanad = new TabPage("سند");
            TabControl1.TabPages.Add(tpOrder);
            TabControl1.TabPages.Add(tpSanad);
            DGrid = new ClsFactorGrid { Dock = DockStyle.Fill };
            pnlRowButtons = new FlowLayoutPanel { Dock = DockStyle.Right, Width = 130, FlowDirection = FlowDirection.TopDown };
            BTNAddNewRow = Add(pnlRowButtons, new Button { Width = 120 }, "سطر جدید (Ins)");
            BTNAddNewServiceRow = Add(pnlRowButtons, new Button { Width = 120 }, "خدمات (Shift+Ins)");
            BTNEditCurrentRow = Add(pnlRowButtons, new Button { Width = 120 }, "ویرایش (F7)");
            BTNDeleteRow = Add(pnlRowButtons, new Button { Width = 120 }, "حذف سطر");
            BTNInc1 = Add(pnlRowButtons, new Button { Width = 58 }, "+1");
            BTNInc10 = Add(pnlRowButtons, new Button { Width = 58 }, "+10");
            BTNDec1 = Add(pnlRowButtons, new Button { Width = 58 }, "-1");
            BTNDec10 = Add(pnlRowButtons, new Button { Width = 58 }, "-10");
            PIC = Add(pnlRowButtons, new PictureBox { Width = 120, Height = 100, SizeMode = PictureBoxSizeMode.Zoom });
            picInformation = Add(pnlRowButtons, new PictureBox { Width = 24, Height = 24 });
            picTax = Add(pnlRowButtons, new PictureBox { Width = 24, Height = 24 });
            picNote = Add(pnlRowButtons, new PictureBox { Width = 24, Height = 24 });
            picCompare = Add(pnlRowButtons, new PictureBox { Width = 24, Height = 24 });
            PtbMoreInfo = Add(pnlRowButtons, new PictureBox { Width = 24, Height = 24, Visible = false });
            tpOrder.Controls.Add(DGrid);
            tpOrder.Controls.Add(pnlRowButtons);
            UcSanad1 = new UcSanadNew { Dock = DockStyle.Fill, IsFromOrder = true };
            tpSanad.Controls.Add(UcSanad1);

            // Bottom: totals, treasury and the save buttons.
            pnlFooter = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, Padding = new Padding(4) };
            TXTSum = new TextBoxFa { Width = 110, ReadOnly = true };
            Pair(pnlFooter, "جمع", TXTSum);
            TXTDiscountPercent = new TextBox { Width = 40 };
            TXTDiscount = new TextBoxFa { Width = 100 };
            PnlDiscount = Pair(pnlFooter, "تخفیف %", TXTDiscountPercent);
            PnlDiscount.Controls.Add(TXTDiscount);
            TXTTaxPrice = new TextBoxFa { Width = 100, ReadOnly = true };
            PnlTax = Pair(pnlFooter, "مالیات", TXTTaxPrice);
            TXTHamlAndHazine_Percent = new TextBox { Width = 40 };
            TXTHamlAndHazine = new TextBoxFa { Width = 100 };
            PnlKeraye = Pair(pnlFooter, "کرایه %", TXTHamlAndHazine_Percent);
            PnlKeraye.Controls.Add(TXTHamlAndHazine);
            UC_SellSandogh2 = new UC_SellSandogh { Visible = false };
            Lbl_UcSellSandoogh2 = new Label { AutoSize = true, Text = "حساب کرایه", Visible = false };
            PnlKerayeBestankar = new FlowLayoutPanel { AutoSize = true };
            PnlKerayeBestankar.Controls.Add(Lbl_UcSellSandoogh2);
            PnlKerayeBestankar.Controls.Add(UC_SellSandogh2);
            pnlFooter.Controls.Add(PnlKerayeBestankar);
            TXTTotalSum = new TextBoxFa { Width = 120, ReadOnly = true };
            PnlTotalSum = Pair(pnlFooter, "جمع کل", TXTTotalSum);
            TXTPard_RecSum = new TextBoxFa { Width = 110, ReadOnly = true };
            Pair(pnlFooter, "دریافت / پرداخت", TXTPard_RecSum);
            TXTMandeSum = new TextBoxFa { Width = 110, ReadOnly = true };
            PnlFactorRem = Pair(pnlFooter, "مانده", TXTMandeSum);
            TXTTasviye = new TextBox { Width = 40 };
            LB_Tasviye = new Label { AutoSize = true, Text = "روز تسویه" };
            pnlFooter.Controls.Add(LB_Tasviye);
            pnlFooter.Controls.Add(TXTTasviye);
            GroupBox_Khazane = Add(pnlFooter, new GroupBox { Text = "خزانه", Size = new Size(210, 140) }); // a fixed size: an auto-sized box grows without end around its docked grid
            BTN_AddKhazane = Add(GroupBox_Khazane, new Button { Dock = DockStyle.Top, AutoSize = true }, "دریافت / پرداخت (F8)");
            cmbCheques = Add(GroupBox_Khazane, new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList, Visible = false });
            dgvCheckStatus = new DataGridView { Height = 80, Width = 200, ReadOnly = true, AllowUserToAddRows = false };
            dgCashe = new DataGridView { Height = 80, Width = 200, ReadOnly = true, AllowUserToAddRows = false, Visible = false };
            GroupBox_Khazane.Controls.Add(dgvCheckStatus);
            dgvCheckStatus.Dock = DockStyle.Bottom;
            pnlFooter.Controls.Add(dgCashe);
            BTNGhest = Add(pnlFooter, new Button { AutoSize = true }, "اقساط");
            BTNCheckDarRah = Add(pnlFooter, new Button { AutoSize = true }, "چک در راه");
            btnCoupon = Add(pnlFooter, new Button { AutoSize = true, Visible = false }, "کوپن");
            BTNListAsnad = Add(pnlFooter, new Button { AutoSize = true }, "اسناد");
            BTNNewFactor = Add(pnlFooter, new Button { AutoSize = true }, "فاکتور جدید");
            btnRealFactor = Add(pnlFooter, new Button { AutoSize = true, Visible = false }, "فاکتور قطعی");
            btnSaveCash = Add(pnlFooter, new DevComponents.DotNetBar.ButtonX { AutoSize = true }, "ثبت نقدی (F4)");
            BTNSave = Add(pnlFooter, new DevComponents.DotNetBar.ButtonX { AutoSize = true }, "ثبت (F5)");
            LBLFactorCounter = Add(pnlFooter, new Label { AutoSize = true }, "");
            label17 = Add(pnlFooter, new Label { AutoSize = true, Visible = false }, "");
            fbk91 = Add(pnlFooter, new Label { AutoSize = true }, "");
            fbk92 = Add(pnlFooter, new Label { AutoSize = true, Visible = false }, "");
            fbk93 = Add(pnlFooter, new Label { AutoSize = true }, "");
            fbk94 = Add(pnlFooter, new Label { AutoSize = true }, "");
            fbk95 = Add(pnlFooter, new Label { AutoSize = true }, "");
            span1 = Add(pnlFooter, new Label { Width = 8 });
            span2 = Add(pnlFooter, new Label { Width = 8 });
            span7 = Add(pnlFooter, new Label { Width = 8 });
            span8 = Add(pnlFooter, new Label { Width = 8 });
            pnlLogo = new Panel { Visible = false };
            PICBackground = Add(pnlLogo, new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom });
            pnlInfinityProgressBar = new Panel { Dock = DockStyle.Bottom, Height = 4, Visible = false };

            // Status strip: remove, print, profit, history, the account before/after the invoice.
            statusStrip1 = new StatusStrip { RightToLeft = RightToLeft.Yes };
            TSBDelete = new ToolStripSplitButton("ابطال");
            BtnAbtal = new ToolStripSplitButton("لغو");
            BtnCancel = new ToolStripSplitButton("انصراف");
            TSBPrint = new ToolStripSplitButton("چاپ");
            btnprint = new ToolStripDropDownButton("خروجی");
            mnuMrt = new ToolStripMenuItem("گزارش");
            mnuPdf = new ToolStripMenuItem("PDF");
            mnuImage = new ToolStripMenuItem("تصویر");
            mnuExcell = new ToolStripMenuItem("اکسل");
            mnuDesign = new ToolStripMenuItem("طراحی");
            btnprint.DropDownItems.AddRange(new ToolStripItem[] { mnuMrt, mnuPdf, mnuImage, mnuExcell, mnuDesign });
            BtnSood = new ToolStripSplitButton("سود");
            TSSabeghe = new ToolStripDropDownButton("سابقه");
            BtnKala = new ToolStripMenuItem("کالا (F9)");
            BtnCustomer = new ToolStripMenuItem("مشتری (F10)");
            BtnKalaCustomer = new ToolStripMenuItem("کالای مشتری (F11)");
            mnuDataCollector = new ToolStripMenuItem("دستگاه جمع آوری داده");
            TSSabeghe.DropDownItems.AddRange(new ToolStripItem[] { BtnKala, BtnCustomer, BtnKalaCustomer, mnuDataCollector });
            LBLUserFactor = new ToolStripStatusLabel();
            LBLBefore = new ToolStripStatusLabel();
            LBLCurrent = new ToolStripStatusLabel { IsLink = true };
            LBLAfter = new ToolStripStatusLabel();
            statusStrip1.Items.AddRange(new ToolStripItem[] { TSBDelete, BtnAbtal, BtnCancel, TSBPrint, btnprint, BtnSood, TSSabeghe, LBLUserFactor, LBLBefore, LBLCurrent, LBLAfter });

            // Handlers the pieces hold, by the names of their controls.
            LBLDate.Click += LBLDate_Click;
            LBLFactorNumber.Click += LBLFactorNumber_Click;
            LBLCurrent.Click += LBLCurrent_Click;
            BTNAddNewRow.Click += BTNAddNewRow_Click;
            BTNAddNewServiceRow.Click += BTNAddNewServiceRow_Click;
            BTNEditCurrentRow.Click += BTNEditCurrentRow_Click;
            BTNDeleteRow.Click += BTNDeleteRow_Click;
            BTNInc1.Click += BTNInc1_Click;
            BTNInc10.Click += BTNInc10_Click;
            BTNDec1.Click += BTNDec1_Click;
            BTNDec10.Click += BTNDec10_Click;
            BTNGhest.Click += BTNGhest_Click;
            BTNCheckDarRah.Click += BTNCheckDarRah_Click;
            BTNNewFactor.Click += BTNNewFactor_Click;
            btnRealFactor.Click += btnRealFactor_Click;
            btnCoupon.Click += btnCoupon_Click;
            BTNSave.Click += BTNSave_Click;
            BTN_AddKhazane.Click += BTN_AddKhazane_Click;
            TSBDelete.ButtonClick += TSBDelete_ButtonClick;
            BtnCancel.ButtonClick += BtnCancel_ButtonClick;
            BtnSood.ButtonClick += BtnSood_ButtonClick;
            TSSabeghe.Click += TSSabeghe_Click;
            BtnKala.Click += BTNKala_Click;
            BtnKalaCustomer.Click += BTNKalaCustomer_Click;
            mnuDataCollector.Click += mnuDataCollector_Click;
            mnuMrt.Click += mnuRpt_Click;
            mnuPdf.Click += mnuPdf_Click;
            mnuImage.Click += mnuImage_Click;
            mnuExcell.Click += mnuExcel_Click;
            mnuDesign.Click += mnuDesign_Click;
            PIC.Click += PIC_Click;
            picInformation.Click += picInformation_Click;
            picTax.Click += picTax_Click;
            picCompare.Click += picCompare_Click;
            chbSanadAffective.CheckedChanged += chbSanadAffective_CheckedChanged;
            chbKardexAffective.CheckedChanged += chbKardexAffective_CheckedChanged;
            TabControl1.SelectedIndexChanged += TabControl1_SelectedIndexChanged;
            TXTVisitor.KeyDown += TXTVisitor_KeyDown;
            TXTVisitor.Enter += TXTVisitor_Enter;
            TXTVisitor.TextChanged += TXTVisitor_TextChanged;
            TXTVisitor.SelectVisitor1 += TXTVisitor_SelectVisitor1;
            TXTVisitor.SelectVisitor2 += TXTVisitor_SelectVisitor2;
            TXTVisitor.SelectVisitor3 += TXTVisitor_SelectVisitor3;
            TXTVisitor.SelectVisitor4 += TXTVisitor_SelectVisitor4;
            TXTSanadNO.TextChanged += TXTSanadNO_TextChanged;
            Txt_SellerFactorNO.KeyDown += Txt_SellerFactorNO_KeyDown;
            TXTDescription.GotFocus += TXTDescription_GotFocus;
            TXTDescription.LostFocus += TXTDescription_LostFocus;
            TXTDescription.KeyDown += TXTDescription_KeyDown;
            TXTDescription.TextChanged += TXTDescription_TextChanged;
            TXTSearch.KeyDown += TXTSearch_KeyDown;
            TXTDiscount.TextChanged += TXTDiscount_TextChanged_1;
            TXTDiscountPercent.TextChanged += TXTDiscountPercent_TextChanged;
            TXTDiscountPercent.KeyDown += TXTDiscountPercent_KeyDown;
            TXTHamlAndHazine.TextChanged += TXTHamlAndHazine_TextChanged;
            TXTHamlAndHazine_Percent.TextChanged += TXTHamlAndHazine_Percent_TextChanged;

            // Form
            Controls.Add(TabControl1);
            Controls.Add(pnlInfinityProgressBar);
            Controls.Add(pnlFooter);
            Controls.Add(pnlHeader);
            Controls.Add(statusStrip1);
            ClientSize = new Size(1100, 650);
            KeyPreview = true;
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            Text = "فاکتور";
            KeyDown += Form_KeyDown;
            Load += FRM_Factor_Load;
            FormClosed += FRM_Factor_FormClosed;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
