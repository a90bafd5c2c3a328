/*
 * Holds the state of the order list window and the list operations that its event handlers and key
 * handlers call. On Shown, the window loads the current cashier, user and local settings, sets
 * which commands are available, and then loads the list. UpdateListAsync stores the fetched orders
 * in _orderList. ApplySearch narrows them into _filteredOrder, binds the result to the grid and
 * calls InitReminder, which fills the reminder column and starts row colouring. Add, edit and
 * delete each end by reloading the list under a fresh `_updateListToken`, after cancelling the
 * previous one. The profit and weighted-date calculations read the grid rows or the ticked orders
 * in `_filteredOrder`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Report;
using FormCustom;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Settings.Accounting;
using Serilog;

namespace AccountingUi.factor
{
    /// <summary>
    /// فهرست فاکتورها (فروش، خرید، برگشتی ها ...) با فیلتر داده شده: main piece of the list window
    /// that the other FRMOrderMain pieces extend (constructor, state and the list operations they call).
    /// </summary>
    public partial class FRMOrderMain : AccountingBaseForm
    {
        /// <summary>
        /// The constructor replaces a null argument with a new OrderFilter, so this field holds an
        /// object from then on.
        /// </summary>
        private readonly OrderFilter filter;
        private readonly bool _isFromImportClick;
        private readonly IMenuAccess _menu;
        private readonly EnSystem system = EnSystem.UserInterface;
        /// <summary>
        /// Holds the last fetched orders. `_filteredOrder` is the subset bound to the grid, and the
        /// tick state (IsChecked) is read from it.
        /// </summary>
        private List<OrderReportBusiness> _orderList = new List<OrderReportBusiness>();
        private List<OrderReportBusiness> _filteredOrder = new List<OrderReportBusiness>();
        private OrderReportBusiness _selectedOrder;
        /// <summary>
        /// Each source is cancelled and replaced before a new run starts, so only the latest run of
        /// each operation continues. The sources created in this piece expire after 60 seconds.
        /// </summary>
        private CancellationTokenSource _updateListToken, _highLightGridToken, _showRowInfoToken, _calcSoodToken;
        private bool _calculateProfitRequest;
        /// <summary>
        /// Stored by InitReminder and passed to the row colouring, where a value of zero or less
        /// turns the reminder colours off.
        /// </summary>
        private int _reminderDay;
        private int SanadStatusId;
        /// <summary>
        /// Zero means all statuses. It is set from the status combo, whose first entry has Id 0.
        /// </summary>
        private int _statusFilterId;

        /// <summary>فاکتورهایی که با دکمه انتخاب برگزیده شدند (در حالت انتخاب)</summary>
        public List<OrderReportBusiness> SelectedItems { get; private set; }

        public FRMOrderMain(string contextGuid, OrderFilter filter, bool isFromImportClick, IMenuAccess access) : base(contextGuid)
        {
            InitializeComponent();
            this.filter = filter ?? new OrderFilter();
            _isFromImportClick = isFromImportClick;
            _menu = access;
            // In import mode only the select button is shown, and insert, update and cancel are
            // hidden.
            BTNSelect.Visible = isFromImportClick;
            RB_BTNInsert.Visible = RB_BTNUpdate.Visible = RB_BTNEbtal.Visible = !isFromImportClick;
            // Loading waits for Shown, so the controls and the form's context are ready first.
            Shown += FRMOrderMain_Shown;
        }

        private async void FRMOrderMain_Shown(object sender, EventArgs e)
        {
            try
            {
                _updateListToken?.Cancel();
                // Cancels any earlier load and gives this one a 60000 ms timeout.
                _updateListToken = new CancellationTokenSource(60000);
                var token = _updateListToken.Token;
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                // With no cashier or no user access, command and menu setup is skipped, but the
                // list still loads.
                var user = cashier == null ? null : await cashier.GetUserAsync();
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                if (user?.UserAccess != null)
                {
                    ApplyFactorTypeCommands(user.UserAccess, token);
                    if (setting != null)
                        ApplySanadMenuAccess(token, ClsCache.GetCache(ContextGuid)?.Source ?? ENSource.None, setting, user.UserAccess);
                }
                await UpdateListAsync(token);
                // The item list load is started without being awaited.
                _ = GetItemListAsync(token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>فهرست را با فیلتر فرم از نو می خواند و متن جستجو را روی آن اعمال می کند</summary>
        private async Task UpdateListAsync(CancellationToken token)
        {
            try
            {
                var list = await OrderBusiness.GetAllAsync(ContextGuid, system, filter, token);
                // A closed form or a cancelled token drops the result, so a stale fetch cannot
                // overwrite a newer one.
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // A null result becomes an empty list, so ApplySearch always has a list to filter.
                _orderList = list?.ToList() ?? new List<OrderReportBusiness>();
                ApplySearch();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>متن جستجو (نام طرف حساب، شرح، شماره فاکتور یا سند) و وضعیت سند برگزیده را روی فهرست خوانده شده اعمال می کند</summary>
        private void ApplySearch()
        {
            // An empty search copies the whole list. Otherwise names and descriptions match on a
            // substring, but Id2 and SanadNo must match exactly: "12" finds invoice 12 but not
            // 120.
            var search = PacketParser.Text.FixString(TXTSearch.Text ?? "").Trim();
            _filteredOrder = string.IsNullOrEmpty(search)
                ? _orderList.ToList()
                : _orderList.Where(q => (q.CustomerFullName ?? "").Contains(search) || (q.Description ?? "").Contains(search)
                                        || q.Id2.ToString() == search || q.SanadNo.ToString() == search).ToList();
            // The status filter is applied after the text search.
            if (_statusFilterId != 0)
                _filteredOrder = _filteredOrder.Where(q => q.StatusId == _statusFilterId).ToList();
            OrderbindingSource1.DataSource = _filteredOrder;
            // Runs after binding, because InitReminder reads the grid rows that the binding
            // creates.
            InitReminder(_reminderDay);
            SelectedOrder = OrderbindingSource1.Current as OrderReportBusiness;
        }

        /// <summary>روزهای مانده تا سررسید تسویه هر فاکتور را در ستون یادآوری می نشاند و ردیف ها را رنگ می کند</summary>
        private void InitReminder(int reminderDay)
        {
            _reminderDay = reminderDay;
            for (int i = 0; i < DGrid.RowCount; i++)
            {
                var order = DGrid.Rows[i].DataBoundItem as OrderReportBusiness;
                // Days from today to the settlement date. A date three days ahead gives 3,
                // yesterday gives -1, and a missing date gives null. Only int or null is stored,
                // which the int? cast in the colouring expects.
                DGrid[DgReminder.Index, i].Value = order?.TasvieDate == null ? (int?)null : (int)(order.TasvieDate.Value.Date - DateTime.Today).TotalDays;
            }
            _highLightGridToken?.Cancel();
            _highLightGridToken = new CancellationTokenSource(60000);
            HighlightGridAsync(_highLightGridToken.Token);
        }

        private Task HighlightGridAsync(CancellationToken token)
        {
            ApplyReminderColors(token, _reminderDay);
            return Task.CompletedTask;
        }

        /// <summary>
        /// False when nothing is ticked or the list is null.
        /// </summary>
        private bool IsChecked() => _filteredOrder?.Any(q => q.IsChecked) == true;

        private void EnablePardakht()
        {
            RB_BTNElamTasvie.Enabled = true;
            RB_BTNPeyvastFactor.Enabled = false;
        }

        /// <summary>
        /// Guid.Empty means no row is selected, and null is returned without a lookup.
        /// </summary>
        private async Task<OrderBusiness> CurrentOrderAsync()
            => SelectedOrderGuid == Guid.Empty ? null : await OrderBusiness.GetAsync(ContextGuid, SelectedOrderGuid, filter.FactorType);

        private async Task AddAsync()
        {
            try
            {
                // Builds a new order for the filter's document type. The source falls back to None
                // when there is no cache.
                var order = await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, system, filter.FactorType, ClsCache.GetCache(ContextGuid)?.Source ?? ENSource.None);
                await ShowFactorAsync(order);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task EditAsync(CancellationToken token = default)
        {
            try
            {
                var order = await CurrentOrderAsync();
                if (order == null || token.IsCancellationRequested)
                    return;
                await ShowFactorAsync(order);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task ShowFactorAsync(OrderBusiness order)
        {
            var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
            // The list is reloaded only when the factor dialog returns OK.
            if (await new FRM_Factor(cashier, ContextGuid, order, _menu).ShowAsync(this) != DialogResult.OK)
                return;
            _updateListToken?.Cancel();
            _updateListToken = new CancellationTokenSource(60000);
            await UpdateListAsync(_updateListToken.Token);
        }

        /// <summary>فاکتورهای تیک خورده (یا فاکتور جاری) را ابطال می کند</summary>
        private async Task DeleteAsync()
        {
            try
            {
                // Ticked rows take precedence. The current row is used only when none is ticked,
                // and with neither the method returns.
                var guids = _filteredOrder.Where(q => q.IsChecked).Select(q => q.Guid).ToList();
                if (!guids.Any() && SelectedOrderGuid != Guid.Empty)
                    guids.Add(SelectedOrderGuid);
                if (!guids.Any())
                    return;
                var res = await clsOrder.RemoveAsync(ContextGuid, this, guids, filter.FactorType);
                // Errors are shown, but the list is reloaded either way.
                if (res.HasError)
                    await AggregatorExtention.ShowReturnedSavedFuncInfoAsync<FRMOrderMain>(this, res, "پیغام سیستم");
                _updateListToken?.Cancel();
                _updateListToken = new CancellationTokenSource(60000);
                await UpdateListAsync(_updateListToken.Token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private Task PrintListAsync() => Print_Factor_Factor();

        /// <summary>سود هر فاکتور فهرست (فروش هر ردیف منهای بهای تمام شده آن، چون FRMOrderSood) را در ستون سود می نشاند</summary>
        private async Task Calc_SoodAsync(CancellationToken token)
        {
            try
            {
                ProgreeSood.Value = 0;
                for (int i = 0; i < DGrid.RowCount; i++)
                {
                    if (token.IsCancellationRequested || IsDisposed)
                        break;
                    if (DGrid.Rows[i].DataBoundItem is OrderReportBusiness row)
                    {
                        var order = await OrderBusiness.GetAsync(ContextGuid, row.Guid, row.FactorType, true, token);
                        // Profit is RowSum minus the rounded cost of the row. Example: RowSum
                        // 1000, CostPrice 300 and Quantity 2 give 1000 - 600 = 400. A missing
                        // order gives 0.
                        DGrid[DG_Sood.Index, i].Value = (order?.ListValidKala ?? Array.Empty<OrderDetailBusiness>())
                            .Sum(p => p.RowSum - Math.Round(p.CostPrice * p.Quantity));
                    }
                    // Capped at Maximum so a row count larger than the bar's range cannot push
                    // Value past it.
                    ProgreeSood.Value = Math.Min(ProgreeSood.Maximum, i + 1);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                // Runs on cancel or error too, so the button is always enabled again.
                ProgreeSood.Visible = PNLSood.Visible = false;
                RB_BTNCalcSood.Enabled = true;
            }
        }

        /// <summary>راس گیری فاکتورهای تیک خورده: میانگین موزون تاریخ آنها به مبلغ</summary>
        private Task Calc_RasAsync()
        {
            try
            {
                // Orders with a zero total carry no weight and are left out.
                var orders = _filteredOrder.Where(q => q.IsChecked && q.TotalSum != 0).ToList();
                if (!orders.Any())
                {
                    this.ShowMessage(PacketParser.Utilities.GetTranslate("هیچ سطری انتخاب نشده است"), "پیغام سیستم");
                    return Task.CompletedTask;
                }
                var sum = orders.Sum(q => q.TotalSum);
                var baseDate = orders.Min(q => q.Date).Date;
                // Weighted average of days after the earliest date. Example: 1000 on day 0 and
                // 3000 on day 4 give (0 + 12000) / 4000 = 3 days.
                var days = orders.Sum(q => (decimal)(q.Date.Date - baseDate).TotalDays * q.TotalSum) / sum;
                // Math.Round rounds midpoints to even, so 2.5 days becomes 2.
                var ras = baseDate.AddDays((double)Math.Round(days));
                this.ShowMessage(PacketParser.Utilities.GetTranslate("تاریخ راس") + " : " + Calendar.MiladiToShamsi(ras) + "\r\n"
                                 + PacketParser.Utilities.GetTranslate("جمع") + " : " + sum.ToString("N0"), "پیغام سیستم");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }

        /// <summary>وضعیت های سند فاکتورها در پالایه وضعیت (نخستین گزینه: همه)؛ با کمتر از دو وضعیت پنل وضعیت پنهان می ماند</summary>
        private async Task LoadSanadStatusReportAsync(CancellationToken token)
        {
            try
            {
                var list = await SanadStatusReportBusiness.GetAllAsync(ContextGuid, filter.FactorType, ENAction.Print, true, token);
                // Runs on a pool thread, and BeginInvoke needs a window handle, so this polls
                // every 100 ms until the handle exists or the form closes.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // With fewer than two statuses the panel stays hidden and the filter stays at
                // zero.
                if ((list?.Count() ?? 0) <= 1)
                    return;
                var items = new List<SanadStatusReportBusiness>
                {
                    new SanadStatusReportBusiness(ContextGuid) { Id = 0, Name = PacketParser.Utilities.GetTranslate("-- همه وضعیت ها --") }
                };
                items.AddRange(list.OrderBy(q => q.Id));
                // Hands the binding to the UI thread, because this code runs off it.
                BeginInvoke(new Action(() =>
                {
                    cmbStatus.DataSource = items;
                    pnlStatus.Visible = true;
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void TXTSearch_TextChanged(object sender, EventArgs e) => ApplySearch();

        private void cmbStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            // No selection counts as zero, which means all statuses.
            _statusFilterId = (cmbStatus.SelectedItem as SanadStatusReportBusiness)?.Id ?? 0;
            ApplySearch();
        }

        private void OrderbindingSource1_CurrentChanged(object sender, EventArgs e)
            => SelectedOrder = OrderbindingSource1.Current as OrderReportBusiness;

        private async void BTN_PrintFactor_Click(object sender, EventArgs e) => await Print_Factor_Factor();

        private void RB_BTNPeyvastFactor_Click(object sender, EventArgs e) => Peyvast();
    }
}
