using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using DevComponents.DotNetBar;
using System.Runtime;
using System.Linq;
using FormCustom;
using DevComponents.DotNetBar.Controls;
using ExcelDataReader.Log;
using EntityCache;
using PacketParser.Settings.Accounting;
using Serilog;
using System.Threading;
using AccountingUi.factor;
using FormCustom.Forms;
using AccountingDal.Access.Interfaces;
using AccountingDal.Settings;
using Microsoft.Extensions.DependencyInjection;
using ScaleUi_CSharp;
using ScaleUi_CSharp.Services;
using ScaleUi_CSharp.Entities.Reports;
using Log = Serilog.Log;

namespace AccountingUi.Sell_.UC
{
    public partial class UCFactor : UserControl, INpDisposable
    {
        private bool _isDisposed;
        public bool IsDisposed
        {
            // Also true once the base control is disposed, even if _isDisposed was never set.
            get => _isDisposed || base.IsDisposed;
        }
        public string Description
        {
            get => TXTDescription.Text.Trim().FixString();
            set => TXTDescription.Text = value?.FixString() ?? "";
        }
        public bool _changed { get => __changed; set => __changed = value; }

        private bool __changed;
        #region Poperteis

        public Document FactorType
        {
            // Any value other than Document.Back unchecks the return box.
            get => chbBackSell.Checked ? Document.Back : Document.Factor;
            set => chbBackSell.Checked = (value == Document.Back);
        }

        public void ChangeBackGroundColor(eDotNetBarStyle style)
        {
            try
            {
                GPCustomer.ColorSchemeStyle = style;
                GPGrid.ColorSchemeStyle = style;
                groupPanel1.ColorSchemeStyle = style;
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }

        private List<ReportSales> _listScaleFactors = new List<ReportSales>();

        private readonly ReportsService reportsService;

        public int DGridRowCount => DGrid.RowCount;
        public string ContextGuid => _contextGuid;

        public event Action<Document> OnFactorTypeChanged;

        #endregion

        #region Variables
        public event Func<OrderBusiness, Task> OnEditRequest;
        public event Action OnDispose;
        private OrderBusiness _order;
        private bool? _print;
        private CancellationTokenSource _customerSearchToken;
        private CancellationTokenSource _customerGetToken;
        private CancellationTokenSource _placementSearchToken;
        #endregion

        #region Controls
        private System.ComponentModel.IContainer components;
        private GroupPanel GPGrid;
        private AccountingUi.Desc.DescriptionTextBox TXTDescription;
        private Label LBLTozih;
        private ButtonX BTNSave;
        private RadioButton RBtnSalon;
        private RadioButton RBtnOut;
        private RadioButton RBtnPeyk;
        private GroupPanel GPCustomer;
        private TextBoxX TxtTel;
        private TextBoxX TxtMob1;
        private Label LblAddres;
        private Label Lbltel;
        private ButtonX BTNCustomer;
        private TextBoxX TxtAddress;
        private TextBoxX TxtCode;
        private Label LblMob;
        private Label LBLCode;
        private Label LblCustomer;
        private TextBoxX TxtCustomer;
        private Label labelX5;
        private GroupPanel groupPanel1;
        private FormCustom.CurrencyTextBox.TextBoxFa TXTDiscount;
        private FormCustom.CurrencyTextBox.TextBoxFa TXTTotalSum;
        private FormCustom.CurrencyTextBox.TextBoxFa TXTSum;
        private Label LblSum1;
        private Label LBLPersentage;
        private TextBoxX TXTDiscountPercent;
        private Label LblPardakht;
        private Label LblTakhfif;
        private ButtonX BTNNaghd;
        private Label labelX1;
        private UCCustomers ucCustomers1;
        private System.Windows.Forms.ToolTip toolTip1;
        private ComboBoxEx CMBPriceType;
        private ButtonX BTNPre;
        private ButtonX BTNFirst;
        private ButtonX BTNNext;
        private ButtonX BTNLast;
        private Label LBLUnitPrice_Discounted;
        private Label LBLDiscountPrice;
        private Label label1;
        private Label label3;
        private Label LBLFactorCount;
        private ButtonX BTNNew;
        private FormCustom.CurrencyTextBox.TextBoxFa TXTKeraye;
        private TextBoxX TXTHazinePercent;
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
        public AccountingUi.factor.ClsFactorGrid DGrid;
        private Label lblId2;
        private Label lblDate;
        private Label lblSanadNo;
        private Label labelX6;
        private CheckBox chbIsTemp;
        private CheckBox chbBackSell;
        private ButtonX btnPrint;
        private Label lblProductAmount;
        private Label label5;
        private PictureBox picInsertCustomer;
        private BindingSource PriceTypeBindingSource;
        private Label lblTax;
        private Label label4;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private AccountingUi.Sell_.Forms.Placement.UcPlacement ucPlacement1;
        private System.Windows.Forms.TabPage tabPage3;
        private UcPlacementOrderRelation ucPlacementOrderRelation1;
        private CheckBox chbSearchBasedOnPeopleCount;
        private FormCustom.UC.UcNumericUpDown ucNumericUpDown1;
        #endregion

        #region properties

        public IMenuAccess Access { get; private set; }

        public IMessageSender MessageSender { get; private set; }

        /// <summary>
        /// Unlike CurrectFocus, ucCustomers1 counts here only when it lists at least one customer.
        /// </summary>
        public bool FocuseInTrueControls
        {
            get
            {
                if (TXTDescription.Focused)
                    return true;
                if (TXTDiscount.Focused || TXTDiscountPercent.Focused)
                    return true;
                if (TXTHazine.Focused || TXTHazinePercent.Focused)
                    return true;

                if (TxtCustomer.Focused || TxtTel.Focused || TxtMob1.Focused ||
                    TxtAddress.Focused)
                    return true;

                if (TxtCode.Focused)
                    return true;

                if (ucCustomers1.Focused && ucCustomers1.Count > 0)
                    return true;

                return false;
            }
        }

        public bool CurrectFocus
        {
            get
            {
                if (TxtCode.Focused)
                    return true;
                if (TxtCustomer.Focused)
                    return true;
                if (TxtTel.Focused)
                    return true;
                if (TxtMob1.Focused)
                    return true;
                if (TxtAddress.Focused)
                    return true;
                if (TXTDiscount.Focused)
                    return true;
                if (TXTDiscountPercent.Focused)
                    return true;
                if (TXTDescription.Focused)
                    return true;
                if (ucCustomers1.Focused)
                    return true;
                if (TXTHazine.Focused || TXTHazinePercent.Focused)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Always 1; assigned values are discarded.
        /// </summary>
        public int DefPriceAlgoritm
        {
            get { return 1; }
            set { }
        }

        public decimal FactorSum
        {
            get
            {
                // Blank text gives 0 without reading Value. RowSum reads Value directly.
                if (TXTSum.Text.Trim() == "")
                    return 0;
                return TXTSum.Value;
            }
        }

        public decimal RowSum
        {
            get { return TXTSum.Value; }
        }
        public decimal TotalSum
        {
            get { return TXTTotalSum.Value; }
        }

        public Guid SelectedPriceLevelGuid { get; private set; }
        public OrderBusiness factor
        {
            get => _order;
        }
        public OrderBusiness Order
        {
            get => _order;
        }
        public bool CloseAfterSave { get; set; }
        #endregion

        private string _contextGuid;

        public UCFactor()
        {
            InitializeComponent();

            // GetService returns null when ReportsService is not registered, and the ?. also gives
            // null when the provider is missing.
            reportsService = ScaleInitializer.ServiceProvider?.GetService<ReportsService>();

            DGrid.OnChanged += DGrid_OnChanged;

            this.Transelate();
        }

        private async Task DGrid_OnChanged(OrderDetailBusiness sender, System.Threading.CancellationToken token)
        {
            // Numbering is refreshed only while an order is loaded and _print is null. A non-null
            // _print holds it off until Reception_Naght2SandoghAsync sets it back to null.
            if (_order != null && _print == null && !_isDisposed)
            {
                await ChangeNumberOrDateAsync(token);
            }
        }

        public async Task<Guid> GetHesabTreeGuidAsync()
        {
            return _order.GetTafsilGuid();
        }
        private async Task ChangeNumberOrDateAsync(CancellationToken token = default)
        {
            //record number can't be changed here.
            if (_order != null && _order.ChangeStatus != EntityChangeSt.New && !((await (await CashierBusiness.GetCurrentCashierAsync(ContextGuid)).GetUserAccessAsync(token))?.Sell.Sell_ChangingNumbers ?? false))
                return;

            if (IsDisposed)
                return;
            try
            {
                if (_contextGuid == null)
                    return;

                // A new order's number is cleared so that the grid's lookup below takes the next
                // number of its current type; a saved order keeps its numbers.
                if (_order.ChangeStatus == EntityChangeSt.New)
                    _order.SetId2(0);

                PacketParser.Settings.Accounting.AccGlobalSettings setting = await EntityCache.Business.LocalSettingBusiness.GetSettingAsync(ContextGuid);

                // This runs before the checkbox is written back below, so an unchecked box clears
                // a stored temp flag. It never sets one.
                if (_order.IsTemp && !chbIsTemp.Checked)
                    await _order.SetIsTempAsync(EnSystem.Accounting, false, token);

                if (_order.FactorType == Document.Factor)
                {
                    lblSanadNo.Text = await DGrid.GetIdAsync(token);
                    lblId2.Text = await DGrid.GetId2Async(token);


                    if (_order.ChangeStatus == EntityChangeSt.New)
                    {
                        if (setting.General.SellTitle.Mode == 0)
                            LblCustomer.Text = PacketParser.Utilities.GetTranslate("فروشنده :");
                        else if (setting.General.SellTitle.Mode == 1 && setting.General.SellTitle.Title != "")
                            LblCustomer.Text = setting.General.SellTitle.Title;


                    }

                    // Shown as "part/total", for example 3 simple-product units out of 5 in all
                    // give "3/5".
                    lblProductAmount.Text = await DGrid.GetAmountAsync(EnSystem.Accounting, token, PacketParser.Entities.EnProductType.Product) + "/" + await DGrid.GetAmountAsync(EnSystem.Accounting);
                    lblTax.Text = await DGrid.GetAmountAsync(EnSystem.Accounting, token, PacketParser.Entities.EnProductType.Maliyati) + "/" + await DGrid.GetAmountAsync(EnSystem.Accounting);

                    chbIsTemp.Checked = _order.IsTemp;
                }
                else
                {
                    lblSanadNo.Text = await DGrid.GetIdAsync(token);
                    lblId2.Text = await DGrid.GetId2Async(token);

                    if (setting.General.BackSellTitle.Mode == 0)
                        LblCustomer.Text = PacketParser.Utilities.GetTranslate("فروشنده :");
                    else if (setting.General.BackSellTitle.Mode == 1 && setting.General.BackSellTitle.Title != "")
                        LblCustomer.Text = setting.General.BackSellTitle.Title;
                }

                SetSum();
            }
            catch (Exception ex) { Log.Error(ex, ""); }

        }


        private SemaphoreSlim _changeCustomerSemaphore = new SemaphoreSlim(1, 1);

        private bool _reset = true;

        public async Task SetContextGuidAsync(string contextGuid, IMenuAccess _menu, IMessageSender _sender, bool handleOpenInvoice = true)
        {
            try
            {
                _contextGuid = contextGuid;
                _customerSearchToken?.Dispose();
                _customerSearchToken = null;

                PacketParser.Settings.Accounting.AccGlobalSettings setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);

                // Access and MessageSender are set before the cashier checks. A failed check
                // therefore returns with these set but the form not reset.
                Access = _menu;
                MessageSender = _sender;

                var globalalCashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid);
                if (globalalCashier == null)
                {
                    this.ShowError(PacketParser.Utilities.GetTranslate("کاربر جاری معتبر نمی باشد"));
                    return;
                }

                var userNode = await globalalCashier.GetUserAsync();
                if (userNode == null)
                {
                    this.ShowError(PacketParser.Utilities.GetTranslate("گروه کاربری کاربر جاری معتبر نمی باشد"));
                    return;
                }

                TXTDescription.ContextGuid = ContextGuid;
                TXTVisitor.ContextGuid = ContextGuid;
                TXTVisitor.SetOrderAsync(_order, Access);

                DGrid.ContextGuid = ContextGuid;

                await ResetFormAsync();

                DGrid.Font = ApllicationSettings.APPSettings.Font;
                RBtnPeyk.Text = setting.Factors.Res_String1Title;
                RBtnSalon.Text = setting.Factors.Res_String2Title;
                RBtnOut.Text = setting.Factors.Res_String3Title;

                if (userNode.UserAccess.Sell.Sell_EditDate == false)
                    lblDate.Enabled = false;

                TXTDiscount.Enabled = userNode.UserAccess.Sell.Sell_Discount;
                TXTDiscountPercent.Enabled = userNode.UserAccess.Sell.Sell_Discount;

                TXTHazine.Enabled = userNode.UserAccess.Sell.Sell_Keraye;
                TXTHazinePercent.Enabled = userNode.UserAccess.Sell.Sell_Keraye;

                BTNCustomer.Enabled = userNode.UserAccess.Customers.Customer_See;

                if (handleOpenInvoice)
                {
                    ucPlacementOrderRelation1.OnSettlement += UcPlacementOrderRelation1_OnSettlement;
                    ucPlacementOrderRelation1.OnEditRequest += UcPlacementOrderRelation1_OnEditRequest;
                    ucNumericUpDown1.OnValueChanged += UcNumericUpDown1_OnValueChanged;
                }
                else
                {
                    // Without open-invoice handling the placement/order tab is removed and the
                    // placement handlers are never subscribed.
                    tabControl1.TabPages.Remove(tabPage3);
                }
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }

        private void UcNumericUpDown1_OnValueChanged()
        {
            try
            {
                // Changes are ignored while the spinner is hidden or disabled.
                if (!ucNumericUpDown1.Visible || !ucNumericUpDown1.Enabled)
                    return;
                var count = (int)ucNumericUpDown1.Quantity;
                // An unchecked people-count box sends 0 instead of the spinner value.
                if (!chbSearchBasedOnPeopleCount.Checked)
                    count = 0;

                // The previous placement search is cancelled. The new token also cancels itself
                // after 60_000 ms, that is 60 s.
                _placementSearchToken?.Cancel();
                _placementSearchToken = new CancellationTokenSource(60_000);
                var token = _placementSearchToken.Token;
                // Runs without being awaited, so exceptions inside the task are not caught by this
                // try block.
                Task.Run(() => ucPlacement1.SetPeopleCountAsync(count, token));
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }

        internal void HandleOpenInvoice()
        {
            try
            {
                ucPlacement1.Init(ContextGuid);
                Task.Run(() => ucPlacementOrderRelation1.InitAsync(ContextGuid));


                ucNumericUpDown1.Quantity = 0;
                chbSearchBasedOnPeopleCount.Checked = true;
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }

        private async Task UcPlacementOrderRelation1_OnEditRequest(Guid orderGuid)
        {
            try
            {
                // An empty Guid, or an order that cannot be loaded, raises no edit request.
                if (orderGuid == Guid.Empty)
                    return;
                var order = await OrderBusiness.GetAsync(ContextGuid, orderGuid, Document.Factor, true);
                if (order == null)
                    return;
                this.OnEditRequest?.Invoke(order);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }


        private void UcPlacementOrderRelation1_OnSettlement()
        {
            try
            {
                // After a settlement both the placement view and the order list are loaded again.
                ucPlacement1.Init(ContextGuid);
                Task.Run(() => ucPlacementOrderRelation1.InitAsync(ContextGuid));
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }

        #region AddDetailRecord
        public async Task AddAsync(Guid prdGuid, decimal unitPrice, decimal quantitry, decimal discountPercent, decimal maliatPercent, bool useUnitPriceAsPrice, string description)
        {
            try
            {
                await DGrid.AddStoreInvoiceAsync(prdGuid, unitPrice, quantitry, discountPercent, maliatPercent, useUnitPriceAsPrice, description);
                _changed = true;

                this.SetParentFocus();
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
        public async Task EditAsync(OrderDetailBusiness orderdet, decimal quantity, decimal unitPrice, decimal maliatPercent)
        {
            await DGrid.EditStoreInvoiceAsync(orderdet, quantity, unitPrice, maliatPercent);
            _changed = true;
        }

        public async Task EditCurrentRowAsync()
        {
            await DGrid.EditCurrentRowAsync();
        }



        #endregion

        #region Save
        public async Task<ReturnedSaveFuncInfo> SaveAsync()
        {
            // SaveBasic starts on a thread-pool thread here. Task.Run unwraps the task it returns.
            // SaveCashAsync instead calls SaveBasic directly.
            ReturnedSaveFuncInfo res = await Task.Run(() =>
            {
                return SaveBasic(false);
            });
            return res;
        }

        public async Task<ReturnedSaveFuncInfo> SaveAndPrintAsync()
        {
            ReturnedSaveFuncInfo res = await Task.Run(() =>
            {
                return SaveBasic(true);
            });
            return res;
        }

        /// <summary>
        /// Receipts are settled before the order itself is saved. A single cash suggestion that
        /// matches TotalSum exactly is saved as it is. Two or more suggestions are applied
        /// together. Any other case adds nothing here. A failure returns before SaveBasic runs.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveCashAsync(CancellationToken token = default)
        {
#if false // another version's receipt suggestions: GetListReceptionSuggestion/ApplyReceptionSuggestionAsync exist in no part and nothing in this one makes suggestions
            var list = _order.GetListReceptionSuggestion();
            if (list.Count == 1 && list[0].IsNaghd && list[0].Price == TotalSum)
            {
                var applySuggestionInfo = await list[0].SaveAllAsync(ContextGuid, token);
                if (!applySuggestionInfo.IsSuccess)
                    return applySuggestionInfo;
            }
            else if (list.Count > 1)
            {
                var applySuggestionInfo = await _order.ApplyReceptionSuggestionAsync(ContextGuid, token);
                if (!applySuggestionInfo.IsSuccess)
                    return applySuggestionInfo;
            }

#endif
            var info=  await SaveBasic(false, true);
            if (!info.IsSuccess)
            {
                // After a failed save, pending scale report entries are kept and no scale
                // report is produced.
                return info;
            }

#if false // another version's scale smart report: UserContext, ScaleReportManager, ReportsService.ShowReport and the Scale.Reports setting exist in no part
            if (UserContext.GetAccGlobalSettings(ContextGuid).Scale.Reports.UseSmartReports)
            {
                _listScaleFactors.Add(new ReportSales()
                {
                    Customer = _order.Customer?.Name ?? "",
                    Settlement = TotalSum,
                });

                ScaleReportManager scaleReportManager = new ScaleReportManager();
                // When the summary cannot be built, the manager's last error is attached to the
                // result and logged. The entries stay in the list.
                if (scaleReportManager.CreateSummaryFactors(_listScaleFactors))
                {
                    var printedInfo = reportsService.ShowReport(ContextGuid, _listScaleFactors, this); 
                    // On a print error the collected entries are kept, so the next report includes
                    // them again. They are cleared only once the report is shown.
                    if(printedInfo.IsError)
                        info.AddReturnedValue(printedInfo);
                    else
                        _listScaleFactors.Clear();
                }
                else
                {
                    info.AddReturnedValue(ScaleReportManager.GetLastError);
                    Log.Error(ScaleReportManager.GetLastError.Exception, "");
                }
            }
#endif
            return info;
        }

        private async Task<ReturnedSaveFuncInfo> SaveMotefaregheAsync(Guid guid)
        {
            using var monotor = new JaegerMonitor(nameof(SaveMotefaregheAsync));

            var res = new ReturnedSaveFuncInfo();

            try
            {
                //check if custom shop has value then must be record this person as Motefarege
                if (TxtCustomer.Enabled && TxtCustomer.Visible)
                {
                    SanadPrintBusiness motfaregh = await SanadPrintBusiness.GetAsync(ContextGuid, guid) ?? new SanadPrintBusiness(ContextGuid);
                    // A fresh Guid is assigned even when a record was found for guid. Only AsGuid
                    // keeps the link to the document.
                    motfaregh.Guid = Guid.NewGuid();
                    motfaregh.Name = TxtCustomer.Text.Trim();
                    motfaregh.Mob = TxtMob1.Text.Trim();
                    motfaregh.Tel = TxtTel.Text.Trim();
                    motfaregh.Address = TxtAddress.Text.Trim();
                    motfaregh.AsGuid = guid;
                    motfaregh.AsType = _order.FactorType;
                    res.AddReturnedValue(await motfaregh.SaveAsync(default, true, 10));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }
        #endregion

        public async Task Show_Frm_GetProductUnitPriceAsync(Guid prdguid, string desc)
        {
            // Breadcrumb written with the log entry to show how far the method got before an
            // exception.
            int line = 0;
            try
            {
                PacketParser.Settings.Accounting.AccGlobalSettings setting = await EntityCache.Business.LocalSettingBusiness.GetSettingAsync(ContextGuid);
                // A product already on the invoice only gets its quantity raised by 1 and its
                // description replaced. The price dialog is never shown for it.
                OrderDetailBusiness item = _order.ListKala.FirstOrDefault(p => p.ProductGuid == prdguid);
                line = 1;
                if (item == null)
                {
                    item = await _order.GetAsync(EnSystem.Accounting, prdguid, setting.Sells.AddOriginalPriceToOrder, 0, 0);
                    item.Description = desc;
                }
                else
                {
                    item.Description = desc;
                    await item.SetQuantityAsync(EnSystem.Accounting, item.Quantity + 1);
                    return;
                }

                // A newly added line always ends up with a quantity of at least 1.
                if (item.Quantity <= 0)
                    await item.SetQuantityAsync(EnSystem.Accounting, 1);

                line = 5;
                if (item.Price == 0)
                {
                    line = 6;
                    FrmPrice frmGetPrice = new FrmPrice(ContextGuid, item);
                    line = 8;
                    // Cancelling the price dialog disposes the new line, so a product with price 0
                    // is not left on the invoice.
                    if (frmGetPrice.ShowDialog(this) != DialogResult.OK)
                        item.Dispose();
                }
            }
            catch (Exception ex) { Log.Error(ex, $"Line:{line}"); }
        }


        private async Task Reception_Naght2SandoghAsync(CancellationToken token)
        {
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);

                ReceptionBusiness reception;
                BaseKhazaneDetail temp;

                // Resetting _print lets grid changes renumber the invoice again.
                _print = null;
                SellSelectReceptionType sellSelectReceptionType;
                if (_order.FactorType == Document.Factor)
                {
                    reception = await _order.GetReceptionAsync(EnSystem.Accounting);

                    sellSelectReceptionType = new SellSelectReceptionType(ContextGuid);
                    this.CheckVisibility();
                    // Cancelling the receipt-type choice returns before the receipt or the save
                    // are touched.
                    if (sellSelectReceptionType.ShowDialog(this) == DialogResult.Cancel)
                        return;

                    if (sellSelectReceptionType.Type == ReceptionType.Sandogh)
                    {
                        // Uses the cashier's own cash box when it has one. If the picker is
                        // cancelled, nothing is saved.
                        var sandoghGuid = cashier.SandoghGuid ?? Guid.Empty;

                        if (sandoghGuid == Guid.Empty)
                        {
                            Sandogh.FRMSandoghMain frmGetSandogh = new Sandogh.FRMSandoghMain(ContextGuid, true, Access);
                            if (frmGetSandogh.ShowDialog(this) != DialogResult.OK)
                                return;
                            sandoghGuid = frmGetSandogh.SelectedGuid;
                        }

                        temp = new ReceptionNaghdBusiness(ContextGuid)
                        {
                            TafsilGuid = sandoghGuid,
                            DateM = DateManagment.DateM,
                        };

                        ((ReceptionNaghdBusiness)temp).SetPrice(EnSystem.Accounting, TotalSum, token);
                    }
                    else
                    {
                        AccGlobalSettings setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);

                        Bank.BankDefenition.frmBankMain frmGetBank = new Bank.BankDefenition.frmBankMain(ContextGuid, Access, true, true);
                        if (frmGetBank.ShowDialog(this) == DialogResult.Cancel)
                            return;
                        temp = new ReceptionHavaleBusiness(ContextGuid);
                        if (setting.Factors.ViewBankNumber)
                        {
                            FRMBankNumber frmBankNumber = new FRMBankNumber(ContextGuid);
                            if (frmBankNumber.ShowDialog(this) == DialogResult.OK)
                            {
                                ((ReceptionHavaleBusiness)temp).Number = frmBankNumber.Number;
                            }
                            else
                            {
                                ((ReceptionHavaleBusiness)temp).Number = "0";
                            }
                        }
                        else
                        {
                            ((ReceptionHavaleBusiness)temp).Number = "0";
                        }
                        ((ReceptionHavaleBusiness)temp).SetPrice(EnSystem.Accounting, TotalSum, token);
                        ((ReceptionHavaleBusiness)temp).TafsilGuid = frmGetBank.Current.Guid;
                        ((ReceptionHavaleBusiness)temp).HavaleType = ENHavaleType.FromCSH;
                    }

                    // Existing entries are cleared first, so the receipt holds only this one entry
                    // for the full TotalSum.
                    reception.ListNaghdClear();
                    reception.Description = $"{PacketParser.Utilities.GetTranslate("بابت فاکتور فروش شماره ی ")}({await _order.GetId2Async(EnSystem.Accounting)})";

                    reception.AddToDetList(temp, EnSystem.Accounting);
                }
                else
                {
                    // Sales returns are paid out of the cashier's cash box with no dialog.
                    // Guid.Empty is used when the cashier has none.
                    PardakhtNaghdBusiness naghd = new PardakhtNaghdBusiness(ContextGuid);
                    naghd.TafsilGuid = cashier.SandoghGuid ?? Guid.Empty;
                    naghd.SetPrice(EnSystem.Accounting, TotalSum, token);

                    PardakhtBusiness pardakht = await _order.GetPardakhtAsync(EnSystem.Accounting);
                    pardakht.AddToDetList(naghd, EnSystem.Accounting, token);
                }

                // Saving goes through the save button's click handler rather than a direct call.
                this.BTNSave.PerformClick();
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }

    }
}
