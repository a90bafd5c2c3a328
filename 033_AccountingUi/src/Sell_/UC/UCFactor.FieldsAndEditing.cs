/*
 * Sets up and edits a sales invoice user control and holds its state. SetContextGuidAsync should
 * run after construction. It stores the context, menu access and message sender, checks that a
 * current cashier and its user exist, passes the context to the description box, visitor picker
 * and grid, resets the form and applies the user's permissions. Product rows reach the
 * OrderBusiness in _order either through DGrid (AddAsync, EditAsync) or directly through its
 * ListKala (Show_Frm_GetProductUnitPriceAsync). Reception_Naght2SandoghAsync attaches a cash or
 * bank-transfer receipt for TotalSum, or a cash payment for other invoice types, then clicks
 * BTNSave.
 */
using AccountingDal;
using AccountingDal.Access.Interfaces;
using AccountingDal.Settings;
using AccountingDal.Utility;
using AccountingUi.factor;
using AccountingUi.Sandogh;
using JallaLio.QueryUtils;
using EntityCache.Business.Accounting;
using EntityCache.Utility.StaticMethods.Creator;
using PacketParser;
using PacketParser.AccountingManagment;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Extensions;
using PacketParser.Networking;
using PacketParser.Settings.Accounting;
using ScaleUi_CSharp;
using ScaleUi_CSharp.Entities.Reports;
using ScaleUi_CSharp.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using Microsoft.Extensions.DependencyInjection;
using ChangeEventArgs = PacketParser.Entities.ChangeEventArgs;

namespace AccountingUi.Sell_.UC
{
    public partial class UCFactor : UserControl, INpDisposable
    {
        #region Variables

        /// <summary>
        /// Own disposal flag; IsDisposed reports true if either this flag or the base control's
        /// flag is set.
        /// </summary>
        bool _isDisposed;
        Guid _guid;
        private bool __changed;
        OrderBusiness _order;
        /// <summary>
        /// Three-state print choice; Reception_Naght2SandoghAsync resets it to null before it
        /// builds a receipt and saves.
        /// </summary>
        bool? _print = null;
        string _contextGuid;

        // نگهداری همه فاکتورهای اسکیل باسکول شده
        List<ReportSales> _listScaleFactors = new List<ReportSales>();
        /// <summary>
        /// Filled from ScaleInitializer.ServiceProvider in the constructor, so it stays null when
        /// there is no provider or ReportsService is not registered.
        /// </summary>
        private readonly ReportsService reportsService;
        /// <summary>
        /// SetContextGuidAsync disposes this and sets it to null, so a context switch never keeps
        /// the previous search token.
        /// </summary>
        CancellationTokenSource _customerSearchToken;
        CancellationTokenSource _customerGetToken;
        private bool _reset = true;
        /// <summary>
        /// Initial and maximum count of 1, so only one caller can hold it at a time.
        /// </summary>
        private SemaphoreSlim _changeCustomerSemaphore = new SemaphoreSlim(1, 1);

        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.Controls.GroupPanel GPGrid;
        private AccountingUi.Desc.DescriptionTextBox TXTDescription;
        private Label LBLTozih;
        private DevComponents.DotNetBar.ButtonX BTNSave;
        private RadioButton RBtnSalon;
        private RadioButton RBtnOut;
        private RadioButton RBtnPeyk;
        private DevComponents.DotNetBar.Controls.GroupPanel GPCustomer;
        private DevComponents.DotNetBar.Controls.TextBoxX TxtTel;
        private DevComponents.DotNetBar.Controls.TextBoxX TxtMob1;
        private Label LblAddres;
        private Label Lbltel;
        private DevComponents.DotNetBar.ButtonX BTNCustomer;
        private DevComponents.DotNetBar.Controls.TextBoxX TxtAddress;
        private DevComponents.DotNetBar.Controls.TextBoxX TxtCode;
        private Label LblMob;
        private Label LBLCode;
        private Label LblCustomer;
        private DevComponents.DotNetBar.Controls.TextBoxX TxtCustomer;
        private Label labelX5;
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanel1;
        private FormCustom.CurrencyTextBox.TextBoxFa TXTDiscount;
        private FormCustom.CurrencyTextBox.TextBoxFa TXTTotalSum;
        private FormCustom.CurrencyTextBox.TextBoxFa TXTSum;
        private Label LblSum1;
        private Label LBLPersentage;
        private DevComponents.DotNetBar.Controls.TextBoxX TXTDiscountPercent;
        private Label LblPardakht;
        private Label LblTakhfif;
        private DevComponents.DotNetBar.ButtonX BTNNaghd;
        private Label labelX1;
        private UCCustomers ucCustomers1;
        private ToolTip toolTip1;
        private DevComponents.DotNetBar.Controls.ComboBoxEx CMBPriceType;
        private DevComponents.DotNetBar.ButtonX BTNPre;
        private DevComponents.DotNetBar.ButtonX BTNFirst;
        private DevComponents.DotNetBar.ButtonX BTNNext;
        private DevComponents.DotNetBar.ButtonX BTNLast;
        private Label LBLUnitPrice_Discounted;
        private Label LBLDiscountPrice;
        private Label label1;
        private Label label3;
        private Label LBLFactorCount;
        private DevComponents.DotNetBar.ButtonX BTNNew;
        private FormCustom.CurrencyTextBox.TextBoxFa TXTKeraye;
        private DevComponents.DotNetBar.Controls.TextBoxX TXTHazinePercent;
        private FormCustom.CurrencyTextBox.TextBoxFa TXTHazine;
        private Label labelX3;
        private Label labelX2;
        private FormCustom.CurrencyTextBox.TextBoxFa TXTMande;
        private Label lblMande;
        private FormCustom.CurrencyTextBox.TextBoxFa TXTReceptionSum;
        private Label labelX4;
        private FormCustom.CurrencyTextBox.TextBoxFa currencyTextBox1;
        internal AccountingUi.factor.UC.UCSelectBazaryab TXTVisitor;
        internal LinkLabel LBLVisitor;
        internal Label Label25;
        public ClsFactorGrid DGrid;
        private Label lblId2;
        private Label lblDate;
        private Label lblSanadNo;
        private Label labelX6;
        private CheckBox chbIsTemp;
        private CheckBox chbBackSell;
        private DevComponents.DotNetBar.ButtonX btnPrint;
        private Label lblProductAmount;
        private Label label5;
        private PictureBox picInsertCustomer;
        private BindingSource PriceTypeBindingSource;
        #endregion

        #region Properties
        /// <summary>
        /// Public wrapper over __changed; AddAsync and EditAsync set it to true after the grid
        /// accepts a row.
        /// </summary>
        public bool _changed
        {
            get => __changed;
            set => __changed = value;
        }
        public bool IsDisposed => _isDisposed || base.IsDisposed;
        public string Description
        {
            // The text is trimmed before FixString is applied. The setter turns null into an empty
            // string, so the box never receives null.
            get => TXTDescription.Text.Trim().FixString();
            set => TXTDescription.Text = value?.FixString() ?? "";
        }
        public PacketParser.Entities.Document FactorType
        {
            // Derived only from the back-sell checkbox: unchecked gives FrmFactoreForoosh and
            // checked gives FrmFactoreBargashtForoosh. The setter checks the box only for
            // FrmFactoreBargashtForoosh; any other Document value unchecks it.
            get => (chbBackSell.Checked == false ? PacketParser.Entities.Document.FrmFactoreForoosh : PacketParser.Entities.Document.FrmFactoreBargashtForoosh);
            set => chbBackSell.Checked = value == PacketParser.Entities.Document.FrmFactoreBargashtForoosh;
        }

        public EnPriceType PriceType
        {
            // When the combo has no selected value, 0 is cast, so the result is the EnPriceType
            // member with value 0.
            get => (EnPriceType)(CMBPriceType.SelectedValue ?? 0);
        }
        // متد تغییر رنگ پس‌زمینه فاکتور
        public void ChangeBackGroundColor(DevComponents.DotNetBar.eDotNetBarStyle style)
        {
            // Applies the style to all three group panels and to the embedded customer list; any
            // failure is logged and the call returns normally.
            try
            {
                GPCustomer.ColorSchemeStyle = style;
                GPGrid.ColorSchemeStyle = style;
                groupPanel1.ColorSchemeStyle = style;
                ucCustomers1.ChangeBackGroundColor(style);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        public int DGridRowCount
        {
            get { return DGrid.RowCount; }
        }

        public event Action<PacketParser.Entities.Document> OnFactorTypeChanged;
        public string ContextGuid => _contextGuid;
        public IMenuAccess Access { get; private set; }
        public IMessageSender MessageSender { get; private set; }
        #endregion

        #region Events
        /// <summary>
        /// Must run before the control is used, because it wires the context into the child
        /// controls and the grid.
        /// </summary>
        public async Task SetContextGuidAsync(string contextGuid, IMenuAccess _menu, IMessageSender _sender)
        {
            try
            {
                // The context is stored first, because the settings and cashier lookups below read
                // ContextGuid.
                _contextGuid = contextGuid;
                
                // پاک کردن CancellationTokenSource قدیمی
                _customerSearchToken?.Dispose();
                _customerSearchToken = null;

                // Settings are read once here and used later for the three delivery-type radio
                // button captions.
                var AccGlobalSettings = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                // Access and MessageSender are assigned before the cashier check, so they stay set
                // even when an early return below skips the rest of the setup.
                this.Access = _menu;
                this.MessageSender = _sender;
                CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid);
                // With no current cashier an error is shown and nothing after this point runs: the
                // child controls get no context and the permissions below are not applied.
                if (cashier == null)
                {
                    this.ShowError("کاربر جاری معتبر نمی باشد");
                    return;
                }
                UserAccBusiness user = await cashier.GetUserAsync();
                // Same early exit when the cashier has no user group; the permission flags below
                // depend on user.UserAccess.
                if (user == null)
                {
                    this.ShowError("گروه کاربری کاربر جاری معتبر نمی باشد");
                    return;
                }
                TXTDescription.ContextGuid = this.ContextGuid;
                TXTVisitor.ContextGuid = this.ContextGuid;
                // The visitor picker receives the current _order together with the menu access.
                TXTVisitor.SetOrderAsync(_order, Access);
                DGrid.ContextGuid = this.ContextGuid;
                ResetFormAsync();
                DGrid.Font = ApllicationSettings.APPSettings.Font;
                
                // The three radio button captions come from the Factors settings rather than from
                // the designer.
                RBtnPeyk.Text = AccGlobalSettings.Factors.Res_String1Title;
                RBtnSalon.Text = AccGlobalSettings.Factors.Res_String2Title;
                RBtnOut.Text = AccGlobalSettings.Factors.Res_String3Title;
                // The date label is only ever disabled here. If the permission is granted it keeps
                // whatever Enabled state it already had.
                if (user.UserAccess.Sell.Sell_EditDate == false)
                {
                    lblDate.Enabled = false;
                }
                // The amount and percent discount boxes share the Sell_Discount permission; the
                // two Hazine boxes below share Sell_Keraye.
                TXTDiscount.Enabled = user.UserAccess.Sell.Sell_Discount;
                TXTDiscountPercent.Enabled = user.UserAccess.Sell.Sell_Discount;
                TXTHazine.Enabled = user.UserAccess.Sell.Sell_Keraye;
                TXTHazinePercent.Enabled = user.UserAccess.Sell.Sell_Keraye;
                BTNCustomer.Enabled = user.UserAccess.Customers.Customer_See;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// True when keyboard focus is in a text-entry control of the invoice. The customer list
        /// counts only while it holds at least one item, for example focused with Count 0 gives
        /// false.
        /// </summary>
        public bool FocuseInTrueControls
        {
            get
            {
                if (TXTDescription.Focused) return true;

                if (TXTDiscount.Focused || TXTDiscountPercent.Focused) return true;

                if (TXTHazine.Focused || TXTHazinePercent.Focused) return true;

                if (TxtCustomer.Focused || TxtTel.Focused || TxtMob1.Focused || TxtAddress.Focused) return true;

                if (TxtCode.Focused) return true;

                if (ucCustomers1.Focused && ucCustomers1.Count > 0) return true;
                return false;
            }
        }

        /// <summary>
        /// Reads TXTSum.Value directly; FactorSum instead guards against an empty text.
        /// </summary>
        public decimal RowSum
        {
            get
            {
                return this.TXTSum.Value;
            }
        }
        public decimal TotalSum
        {
            get
            {
                return TXTTotalSum.Value;
            }
        }
        public OrderBusiness factor
        {
            get
            {
                return this._order;
            }
        }

        #endregion
        /// <summary>
        /// InitializeComponent must run first, because DGrid is created there before the OnChanged
        /// handler is attached.
        /// </summary>
        public UCFactor()
        {
            this.InitializeComponent();
            // حل مشکل DI: اگر ServiceProvider موجود است از آن استفاده می‌کنیم، در غیر این صورت null می‌گذاریم
            reportsService = ScaleInitializer.ServiceProvider?.GetService<ReportsService>();

            DGrid.OnChanged += DGrid_OnChanged;
        }

        /// <summary>
        /// Has no await; the tafsil Guid from _order is returned in a completed task.
        /// </summary>
        public async Task<Guid> GetHesabTreeGuidAsync()
        {
            return this._order.GetTafsilGuid();
        }

        /// <summary>
        /// Covers the same controls as FocuseInTrueControls, but a focused customer list counts
        /// even when it is empty.
        /// </summary>
        public bool CurrectFocus
        {
            get
            {
                if (TxtCode.Focused) return true;
                if (TxtCustomer.Focused) return true;
                if (TxtTel.Focused) return true;
                if (TxtMob1.Focused) return true;
                if (TxtAddress.Focused) return true;
                if (TXTDiscount.Focused) return true;
                if (TXTDiscountPercent.Focused) return true;
                if (TXTDescription.Focused) return true;
                if (ucCustomers1.Focused) return true;
                if (TXTHazine.Focused || TXTHazinePercent.Focused) return true;
                return false;
            }
        }
        /// <summary>
        /// Always 1; assigning it has no effect.
        /// </summary>
        public int DefPriceAlgoritm { get => 1; set { } }

        public decimal FactorSum
        {
            get
            {
                // Blank or whitespace-only text gives 0 without reading Value; otherwise the
                // parsed Value is returned.
                if (TXTSum.Text.Trim() == "") return 0;
                else return TXTSum.Value;
            }
        }
        public OrderBusiness Order
        {
            get => this._order;
        }
        /// <summary>
        /// Adds the product row through the grid, marks the invoice changed and returns focus to
        /// the parent. If the grid throws, the error is logged and _changed is not set.
        /// </summary>
        public async Task AddAsync(Guid prdGuid, decimal unitPrice, decimal quantitry, decimal discountPercent, decimal maliatPercent, bool useUnitPriceAsPrice, string description)
        {
            try
            {
                await DGrid.AddStoreInvoiceAsync(prdGuid, unitPrice, quantitry, discountPercent, maliatPercent,
                   useUnitPriceAsPrice, description);
                this._changed = true;


                SetParentFocus();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Has no try block, so grid exceptions reach the caller, and _changed is set only after
        /// the edit succeeds. The last grid argument is always false.
        /// </summary>
        public async Task EditAsync(OrderDetailBusiness orderdet, decimal quantity, decimal unitPrice, decimal maliatPercent)
        {
            await DGrid.EditStoreInvoiceAsync(orderdet, quantity, unitPrice, maliatPercent, false);
            this._changed = true;
        }

        public async Task EditCurrentRowAsync()
        {
            await DGrid.EditCurrentRowAsync();
        }

        /// <summary>
        /// Adds a product to _order without going through the grid. A product already in ListKala
        /// gets one more unit; a new product gets quantity at least 1, and a price dialog opens
        /// when its price is 0.
        /// </summary>
        public async Task Show_Frm_GetProductUnitPriceAsync(Guid prdguid, string desc)

        {
            // Records progress (0, 1, 5, 6, 8) so that a logged exception shows the last stage
            // reached.
            int line = 0;
            try
            {

                var settings = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                // نقش: جستجوی آیتم در فاکتور جاری
                OrderDetailBusiness t = _order.ListKala.FirstOrDefault(p => p.ProductGuid == prdguid);

                line = 1;
                // New product: a detail line is created through AddDetAsync, and the
                // AddOriginalPriceToOrder setting is passed on.
                if (t is null)
                {
                    t = await _order.AddDetAsync(
                        EnSystem.FrmFactoreForoosh,
                        true,
                        settings.Sells.AddOriginalPriceToOrder,
                        prdguid);
                    t.Description = desc;
                }
                else
                {
                    // Existing product: the description is replaced and the quantity goes up by
                    // one, for example 2 to 3. The method returns at once, so no price dialog is
                    // shown for repeat items.
                    t.Description = desc;
                    await t.SetQuantityAsync(EnSystem.FrmFactoreForoosh, t.Quantity + 1M);
                    return;
                }

                // Ensures a newly added line has at least quantity 1; for example 0 or -2 becomes
                // 1.
                if (t.Quantity <= 0) await t.SetQuantityAsync(EnSystem.FrmFactoreForoosh, 1);


                line = 5;
                // A zero price means there is no usable price yet, so the user must enter one.
                if (t.Price == 0)
                {
                    line = 6;
                    FrmPrice frmp = new FrmPrice(ContextGuid, t, string.Empty);

                    line = 8;
                    // If the dialog ends with anything other than OK, the new detail is disposed
                    // instead of being kept at price 0.
                    if (frmp.ShowDialog(this) != DialogResult.OK)
                    {
                        t.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                // The line marker is logged with the exception so the failing stage can be found.
                Serilog.Log.Error(ex, $"Line:{line}");
            }
        }
        #region Message Bell Handling

        // توضیح: دریافت نقدی به صندوق
        private async Task Reception_Naght2SandoghAsync(CancellationToken token)
        {
            // Attaches the payment for the full TotalSum to the order and then saves through
            // BTNSave. Cancelling any picker ends the method without saving, and errors are only
            // logged.
            try
            {
                // The cashier is used below for its SandoghGuid. If there is no current cashier,
                // reading it throws and the exception is caught and logged.
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                // 2) ست کردن متغیر پنهان چاپ به حالت خالی
                this._print = null;
                // 3) برای فاکتور فروش، بررسی نوع نقد و انتخاب حساب مناسب
                if (this._order.FactorType == PacketParser.Entities.Document.FrmFactoreForoosh)
                {
                    // The receipt document is fetched before the type dialog, so it exists even if
                    // the user later cancels.
                    var receptionInfo =await this._order.GetReceptionAsync(EnSystem.FrmFactoreForoosh);
                    var selType = new SellSelectReceptionType(ContextGuid);
                    FormCustom.Utilities.CheckVisibility(this);
                    if (selType.ShowDialog(this) == DialogResult.Cancel) return;

                    EntityCache.Business.Accounting.BaseKhazaneDetail temp;
                    // Type 0 means a cash-box receipt; any other value builds a bank transfer
                    // instead.
                    if ((int)selType.Type == 0)
                    {
                        // نوع صندوقی
                        Guid krsGuid = cashier.SandoghGuid??Guid.Empty;
                        // The cashier's own cash box is used when it has one. Otherwise a cash box
                        // is chosen from a picker. If that picker is cancelled, nothing is
                        // saved.
                        if (krsGuid == Guid.Empty)
                        {
                            // Picker shown only when the cashier has no own cash box; its
                            // SelectedGuid becomes the receipt's account.
                            var frm = new FRMSandoghMain(ContextGuid, true,Access);
                            if (frm.ShowDialog(this) != DialogResult.OK) return;
                            krsGuid = frm.SelectedGuid;
                        }
                        temp = new ReceptionNaghdBusiness(ContextGuid)
                        {
                            TafsilGuid = krsGuid,
                            DateM = PacketParser.DateManagment.DateM
                        };
                        // The receipt amount is always the current TotalSum, not the row sum.
                        temp.SetPrice(EnSystem.FrmFactoreForoosh, TotalSum, token);

                    }
                    else
                    {
                        var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                        // A bank account must be picked; a Cancel result ends the method without
                        // saving.
                        var fb = new Bank.BankDefenition.FrmBankHesabMain(ContextGuid, this.Access, true,true);
                        if (fb.ShowDialog(this) == DialogResult.Cancel) return;

                        // دریافت شماره حواله در صورت فعال بودن (ViewBankNumber)
                        temp = new ReceptionHavaleBusiness(ContextGuid) ;
                        // When ViewBankNumber is off, or the number dialog is not confirmed with
                        // OK, the transfer number is stored as "0".
                        if (setting.Factors.ViewBankNumber)
                        {
                            var fbn = new FRMBankNumber(ContextGuid);
                            if (fbn.ShowDialog(this) == DialogResult.OK)
                                ((ReceptionHavaleBusiness)temp).Number = fbn.Number;
                            else
                                ((ReceptionHavaleBusiness)temp).Number = "0";

                        }
                        else
                        {
                            ((ReceptionHavaleBusiness)temp).Number = "0";
                        }

                        // After the price is set, the chosen bank account becomes the tafsil and
                        // the transfer is marked bank-to-bank.
                        temp.SetPrice(EnSystem.FrmFactoreForoosh, TotalSum, token);
                        ((ReceptionHavaleBusiness)temp).TafsilGuid = fb.SelectedGuid;
                        ((ReceptionHavaleBusiness)temp).HavaleType = ENHavaleType.BankToBank;

                    }
                    // فراهم کردن سند دریافت جدید و افزودن زیرسند
                    receptionInfo.ListNaghdClear();
                    // ListNaghdClear runs first, then the description is set to include the
                    // invoice's second id, and then the single new line is added.
                    receptionInfo.Description = $"بابت فاکتور فروش شماره ی ({(await _order.GetId2Async(EnSystem.FrmFactoreForoosh, ""))})";
                    receptionInfo.AddToDetList(temp, EnSystem.FrmFactoreForoosh);

                }
                else
                {
                    // فاکتور خرید و غیره: ایجاد زیرسند پرداخت نقدی با حساب صندوق
                    var pardakht = new PardakhtNaghdBusiness(ContextGuid)
                    {
                        TafsilGuid = cashier.SandoghGuid ?? Guid.Empty
                    };
                    // Invoices that are not sales take this branch with no picker: the payment
                    // goes to the cashier's cash box, or Guid.Empty when it has none, still under
                    // EnSystem.FrmFactoreForoosh. Saving follows through the BTNSave click.
                    pardakht.SetPrice(EnSystem.FrmFactoreForoosh, TotalSum, token);
                    var pardakhtInfo = await _order.GetPardakhtAsync(EnSystem.FrmFactoreForoosh);
                    pardakhtInfo.AddToDetList(pardakht, EnSystem.FrmFactoreForoosh, token);
                }
                // ذخیره و چاپ فاکتور

                BTNSave.PerformClick();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async Task SaveMotefaregheAsync(Guid guid)
        {
            // The whole body runs inside a JaegerMonitor named after this method, which is
            // disposed when the block ends.
            using (var monotor = new PacketParser.Entities.JaegerMonitor(nameof(SaveMotefaregheAsync)))
            {
                try
                {
                    // Customer details are copied only when the customer name box is both enabled
                    // and visible.
                    if (TxtCustomer.Enabled && TxtCustomer.Visible)
                    {
                        // An existing record for this guid is reused; when none is found, a new
                        // one is created for the context.
                        var customer = await SanadPrintBusiness.GetAsync(ContextGuid, guid);
                        if (customer == null)
                            customer = new SanadPrintBusiness(ContextGuid);
                        // The guid is set explicitly so that a newly created record carries the
                        // same key, and every text field is trimmed before it is copied.
                        customer.Guid = guid;
                        customer.Name = TxtCustomer.Text.Trim();
                        customer.Mob = TxtMob1.Text.Trim();
                        customer.Tel = TxtTel.Text.Trim();
                        customer.Address = TxtAddress.Text.Trim();
                    }
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }
            }
        }


        #endregion

    }
}
