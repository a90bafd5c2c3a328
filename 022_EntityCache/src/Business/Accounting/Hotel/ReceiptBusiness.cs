/*
 * Models one hotel receipt held in a per-context cache, keeping its guest relations and detail
 * rows in memory and deriving its totals from those rows. Changes to the lists and prices are
 * announced through the events of the ReceiptBusiness instance held by the context's
 * BusinessAggregator, not through this instance's own events. SaveAsync serialises on a static
 * semaphore and opens a transaction when none is supplied. It then rebuilds the linked order from
 * the detail rows, validates both, and saves the order before the receipt. RemoveAsync follows the
 * same shape, deleting the linked order before the receipt row.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Hotel.ReportsT;
using EntityCache.Business.Accounting.ReportsT;
using EntityCache.Business.Core;
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.Entities;
using PacketParser.Entities.Hotel;
using PacketParser.Entities.Interfaces.Accounting.Hotel;
using PacketParser.Entities.MetaData;
using PacketParser.Entities.MetaData.Hotel;
using PacketParser.Filters;
using PacketParser.Filters.Hotel;
using Serilog;

namespace EntityCache.Business.Accounting.Hotel
{
    public class ReceiptBusiness : BaseBusiness<ReceiptBusiness>, IReceipt
    {
        /// <summary>
        /// Static with a count of one, so it is shared by every instance in every context: only one
        /// SaveAsync or single-receipt RemoveAsync runs at any time.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphor = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Backing value for Discount; writing this field directly changes the discount without
        /// raising OnChengePrice.
        /// </summary>
        public decimal _discount;
        public decimal _amountPaid;
        /// <summary>
        /// Stays null until CustomerList or one of the customer add methods first creates it.
        /// </summary>
        private List<CustomerReceiptRelationBusiness>? _customerList;
        /// <summary>
        /// Linked order, set by GenerateOrderAsync during save or by RemoveAsync. CashierGuid and
        /// CheckValidationAsync read it, so validation depends on GenerateOrderAsync having run
        /// first.
        /// </summary>
        private OrderBusiness? _order;
        /// <summary>
        /// Created on first use; the ReceiptDetailList getter prunes disposed rows from it on every
        /// read.
        /// </summary>
        private List<ReceiptDetailBusiness>? _receiptDetailList;

        /// <summary>
        /// Set once by Dispose so that repeated or re-entrant calls return early.
        /// </summary>
        private bool _isDisposed;

        #region Event

        /// <summary>
        /// Every raise site in this class goes through EventManager, so these events fire only on
        /// the aggregator's instance for the context. Handlers attached to any other receipt object
        /// are not called.
        /// </summary>
        public event Func<object, EventArgs, Task>? OnCustomerChanged;
        public event Func<object, Guid, Task>? OnReceiptDetailAdd;
        public event Func<object, Guid, Task>? OnReceiptDetailRemove;
        public event Func<object, EventArgs, Task>? OnServiceChanged;
        public event Func<object, EventArgs, Task>? OnRowSumChanged;
        /// <summary>
        /// Raised when Discount or AmountPaid is set, when a detail is added with
        /// AddReciptDetalAsync, and when one is removed with RemoveReceiptDetail.
        /// </summary>
        public event Func<object, EventArgs, Task>? OnChengePrice;
        /// <summary>
        /// Raised after a disposed detail row and its dependent rows have been dropped from the
        /// list.
        /// </summary>
        public event Func<object, EventArgs, Task>? OnItemDisposed;

        #endregion

        #region MyRegion

        public Guid Guid { get; set; }
        public int Number { get; set; }
        public string? Description { get; set; }

        public Guid CustomerGuid { get; set; }

        public Guid? PresenterGuid { get; set; }

        /// <summary>
        /// If this is still empty at save time, GenerateOrderAsync assigns a new Guid and creates
        /// the order under that same Guid, so later saves find the same order.
        /// </summary>
        public Guid OrderGuid { get; set; }

        public int PepolCount { get; set; }

        public ReceiptMetaData? MetaData { get; set; }

        #endregion

        public DateTime Modified { get; set; } = DateTime.Now;
        /// <summary>
        /// DateM is copied onto the linked order's date on every save.
        /// </summary>
        public DateTime DateM { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;

        public decimal TotalPrice
        {
            // Sums the rows through ReceiptDetailList, so disposed rows are pruned before
            // counting; an empty list gives zero.
            get => ReceiptDetailList?.Sum(q => q.TotalPrice) ?? decimal.Zero;
        }

        public decimal DetailDiscount
        {
            get => ReceiptDetailList?.Sum(q => q.Discount) ?? decimal.Zero;
        }

        public decimal Discount
        {
            get => _discount;
            // The event is raised on every set, even when the new value equals the old one.
            set
            {
                _discount = value;
                if (EventManager.OnChengePrice != null)
                    PacketParser.Utilities.RaiseEvent(EventManager.OnChengePrice, this, new EventArgs());
            }
        }

        public decimal Penalty
        {
            get => ReceiptDetailList?.Sum(q => q.Penalty) ?? decimal.Zero;
        }

        public decimal AmountPaid
        {
            // Derived rather than stored: rows with totals 300 and 200 and a Discount of 50 give
            // 500 - 50 = 450.
            get => TotalPrice - Discount;
            set
            {
                _amountPaid = value;
                if (EventManager.OnChengePrice != null)
                    PacketParser.Utilities.RaiseEvent(EventManager.OnChengePrice, this, new EventArgs());
            }
        }

        public decimal SumServes
        {
            get => ReceiptDetailList?.Sum(q => q.SumServes) ?? decimal.Zero;
        }


        public override string? ContextGuid { get; set; }

        [JsonIgnore] public bool IsDisposed => _isDisposed;

        /// <summary>
        /// Empty until an order has been loaded or generated for this receipt.
        /// </summary>
        [JsonIgnore] public Guid CashierGuid => _order?.UserAccGuid ?? Guid.Empty;

        /// <summary>
        /// Looks up the cache for ContextGuid on every access and returns the aggregator's receipt,
        /// which is the object whose events are raised.
        /// </summary>
        [JsonIgnore] public ReceiptBusiness EventManager => ClsCache.GetCache(ContextGuid).BusinessAggregator.ReceiptBusiness;

        [JsonIgnore]
        public IReadOnlyCollection<CustomerReceiptRelationBusiness> CustomerList
        {
            get
            {
                _customerList ??= new List<CustomerReceiptRelationBusiness>();
                return _customerList;
            }
        }

        [JsonIgnore]
        public IReadOnlyCollection<ReceiptDetailBusiness> ReceiptDetailList
        {
            get
            {
                _receiptDetailList ??= new List<ReceiptDetailBusiness>();
                // Reading the list changes it: a row disposed elsewhere drops out here and from
                // every total on the next read.
                _receiptDetailList.RemoveAll(q => q.IsDisposed || q == null);
                return _receiptDetailList;
            }
        }


        /// <summary>
        /// A new receipt gets a fresh Guid and the New change status. Number stays 0, which fails
        /// validation until a number is set, for example from GetNextNumberReciptAsync.
        /// </summary>
        public ReceiptBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
            Guid = Guid.NewGuid();
            ChangeStatus = EntityChangeSt.New;
        }


        /// <summary>
        /// Both static lookups go straight to the context's cache repository.
        /// </summary>
        public static Task<ReceiptBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Receipt.GetAsync(guid, token, tranName);
        }

        public static Task<IEnumerable<ReceiptReportBusiness>> GetAllAsync(string contextGuid, ReceiptFilter filter, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Receipt.GetAllAsync(filter, token, tranName);
        }

        /// <summary>
        /// Null or empty input returns before clearList is applied, so this method cannot be used
        /// to empty the list. Otherwise OnCustomerChanged is raised once per batch, not once per
        /// item.
        /// </summary>
        public Task AddRangeToCustomerListAsync(IEnumerable<CustomerReceiptRelationBusiness>? _list, bool clearList = false, CancellationToken token = default)
        {
            try
            {
                if (_list == null || !_list.Any())
                    return Task.CompletedTask;

                _customerList ??= new List<CustomerReceiptRelationBusiness>();

                if (clearList)
                    _customerList.Clear();

                _customerList.AddRange(_list);
                if (EventManager?.OnCustomerChanged != null)
                    PacketParser.Utilities.RaiseEvent(EventManager.OnCustomerChanged, this, new EventArgs(), token);

                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Unlike AddReciptDetalAsync, rows added here get no handlers and raise no events. Their
        /// disposal is therefore not cascaded and their sum changes are not forwarded. Empty input
        /// leaves the list uncleared.
        /// </summary>
        public Task AddRangeToDetailAsync(IEnumerable<ReceiptDetailBusiness>? list, bool clearlist = false)
        {
            try
            {
                if (list == null || !list.Any())
                    return Task.CompletedTask;

                _receiptDetailList ??= new List<ReceiptDetailBusiness>();

                if (clearlist)
                    _receiptDetailList.Clear();

                _receiptDetailList.AddRange(list);

                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// A null argument is ignored; duplicates are not checked, so the same guest can be added
        /// twice.
        /// </summary>
        public Task AddCoustomerAsync(CustomerReceiptRelationBusiness customerRecipt, CancellationToken token = default)
        {
            try
            {
                if (customerRecipt == null)
                    return Task.CompletedTask;

                _customerList ??= new List<CustomerReceiptRelationBusiness>();
                _customerList.Add(customerRecipt);
                if (EventManager?.OnCustomerChanged != null)
                    PacketParser.Utilities.RaiseEvent(EventManager.OnCustomerChanged, this, new EventArgs(), token);

                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        public Task AddReciptDetalAsync(ReceiptDetailBusiness receiptDetail, CancellationToken token = default)
        {
            try
            {
                if (receiptDetail == null)
                    return Task.CompletedTask;

                _receiptDetailList ??= new List<ReceiptDetailBusiness>();

                // The handlers are attached before the row joins the list. Row sum and service
                // changes are then re-raised for the receipt, and disposing the row runs
                // ReceiptDetail_OnDisposed.
                receiptDetail.OnRowSumChanged += ReceiptDetail_OnRowSumChanged;
                receiptDetail.OnServiceChanged += ReceiptDetail_OnServesChanged1;
                receiptDetail.OnDisposed += ReceiptDetail_OnDisposed;

                _receiptDetailList.Add(receiptDetail);

                // OnReceiptDetailAdd fires only for rows that carry a room, but the price-change
                // event below fires for every row added.
                if (receiptDetail.RoomGuid != Guid.Empty)
                {
                    if (EventManager?.OnReceiptDetailAdd != null)
                        PacketParser.Utilities.RaiseEvent(EventManager.OnReceiptDetailAdd, this, receiptDetail.Guid, token);
                    
                }

                if (EventManager?.OnChengePrice != null)
                    PacketParser.Utilities.RaiseEvent(EventManager.OnChengePrice, this, new EventArgs(), token);

                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Re-raises a row's service change with this receipt as sender. Exceptions are logged and
        /// swallowed, so a failing listener does not propagate into the row that raised the event.
        /// </summary>
        private Task ReceiptDetail_OnServesChanged1(object sender, EventArgs e)
        {
            try
            {
                if (EventManager?.OnServiceChanged != null)
                    PacketParser.Utilities.RaiseEvent(EventManager.OnServiceChanged, this, e);

            }
            catch (Exception e1)
            {
                Log.Error(e1, "");
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Same forwarding as the service handler, for changes to a row's sum.
        /// </summary>
        private Task ReceiptDetail_OnRowSumChanged(object sender, EventArgs e)
        {
            try
            {
                if (EventManager?.OnRowSumChanged != null)
                    PacketParser.Utilities.RaiseEvent(EventManager.OnRowSumChanged, this, e);
            }
            catch (Exception e1)
            {
                Log.Error(e1, "");
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Drops the disposed row, any null entries, and every row whose Master is that row,
        /// disposing those entries first. For example, disposing room row R with extra rows A and B
        /// (Master == R) disposes A and B, then removes R, A and B.
        /// </summary>
        private Task ReceiptDetail_OnDisposed(object sender, EventArgs e)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // The list is copied before iterating, because disposing a dependent row can
                    // raise this handler again and change _receiptDetailList while the loop runs.
                    if (ReceiptDetailList?.ToList()?.Any() == true)
                    {
                        var list = ReceiptDetailList?.ToList()?.Where(p => p == null || p.Master == sender || p == sender)?.ToList();
                        if (list == null)
                            list = new List<ReceiptDetailBusiness>();
                        foreach (var variable in list)
                        {
                            variable?.Dispose();
                        }

                    }

                    // Runs after the dispose loop so that every matching entry, including the
                    // sender itself, is removed from the backing list.
                    _receiptDetailList?.RemoveAll(p => p == null || p.Master == sender || p == sender);

                    if (EventManager.OnItemDisposed != null)
                        PacketParser.Utilities.RaiseEvent(EventManager.OnItemDisposed, this, new EventArgs());

                }
                catch (Exception e1)
                {
                    Log.Error(e1, "");
                    throw;
                }
                return Task.CompletedTask;
            }
        }

        private Task ReceiptDetail_OnServesChanged(object sender, EventArgs e)
        {
            try
            {
                if (EventManager?.OnServiceChanged != null)
                    PacketParser.Utilities.RaiseEvent(EventManager.OnServiceChanged, this, e);
                return Task.CompletedTask;
            }
            catch (Exception e1)
            {
                Log.Error(e1, "");
                throw;
            }
        }

        /// <summary>
        /// Removes only the first relation with a matching CustomerGuid. When none matches, it
        /// returns without raising an event.
        /// </summary>
        public Task RemoveCustomerAsync(Guid customerGuid)
        {
            try
            {
                var customer = _customerList?.FirstOrDefault(q => q.CustomerGuid == customerGuid);
                if (customer == null)
                    return Task.CompletedTask;

                _customerList!.Remove(customer);
                if (EventManager?.OnCustomerChanged != null)
                    PacketParser.Utilities.RaiseEvent(EventManager.OnCustomerChanged, this, new EventArgs());

                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Drops the row from the list by Guid without disposing it. It then raises the remove
        /// event and the price-change event, in that order.
        /// </summary>
        public Task RemoveReceiptDetail(Guid receiptDetailGuid)
        {
            try
            {
                var detail = _receiptDetailList?.FirstOrDefault(q => q.Guid == receiptDetailGuid);
                if (detail == null)
                    return Task.CompletedTask;

                detail.OnServiceChanged -= ReceiptDetail_OnServesChanged;
                _receiptDetailList!.Remove(detail);
                if (EventManager?.OnReceiptDetailRemove != null)
                    PacketParser.Utilities.RaiseEvent(EventManager.OnReceiptDetailRemove, this, receiptDetailGuid);
                if (EventManager.OnChengePrice != null)
                    PacketParser.Utilities.RaiseEvent(EventManager.OnChengePrice, this, new EventArgs());

                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        public static Task<int> GetNextNumberReciptAsync(string contextGuid, CancellationToken token = default, string teanName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Receipt.GetNextNumberRecipt(token, teanName);
        }

        /// <summary>
        /// Loads the order by OrderGuid, or creates it with this receipt's customer and a
        /// description built from Number. It then rebuilds the order's lines from scratch, one per
        /// detail with a non-empty Guid. For example, rows totalling 300 and 200 become two lines,
        /// each with quantity 1, priced 300 and 200.
        /// </summary>
        private async Task<OrderBusiness> GenerateOrderAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            try
            {

                #region فاکتور

                // The Guid is assigned before the lookup so that a newly created order uses it as
                // its document Guid.
                if (OrderGuid == Guid.Empty)
                    OrderGuid = Guid.NewGuid();

                _order = await OrderBusiness.GetAsync(ContextGuid, OrderGuid, Document.Hotel, true, token, tranName); //گرفتن مشخصات فاکتور                            

                var dsc = $"فاکتور متصل به پذیرش شماره {Number}";
                if (_order == null)
                    _order = await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, system: system, document: Document.Hotel, ensource: ENSource.FostNahadChainKharid, senderCustomerGuid: CustomerGuid, description: dsc, docGuid: OrderGuid, RequestStatus: true, status: true, tranName: tranName, token: token);

                // The order's second identifier mirrors the receipt Number.
                _order.SetId2(Number);
                await _order.SetDateAsync(DateM, system, token, tranName);
                // Existing lines are cleared first, so saving the same receipt again does not
                // duplicate them.
                _order.ClearListKala();
                foreach (var item in ReceiptDetailList)
                {
                    if ((item?.Guid ?? Guid.Empty) == Guid.Empty)
                        continue;

                    var det = await OrderDetailBusiness.GetOrderDetailBusinessAsync(ContextGuid, _order, token, tranName);

                    // The room Guid serves as both the product and the depot for each order line.
                    await det.SetProductGuidAsync(system, item.RoomGuid, true, tranName, token);
                    await det.SetDepotGuidAsync(item.RoomGuid, token);
                    await det.SetQuantityAsync(system, decimal.One, token, tranName);
                    await det.SetPriceAsync(system, item.TotalPrice, token, tranName);
                    await _order.AddDetAsync(det, system, true, token);

                }

                return _order;

                #endregion
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            // An empty tranName means this call owns the transaction; a supplied name leaves the
            // commit decision to the caller.
            bool autotran = string.IsNullOrEmpty(tranName);
            if (autotran)
                tranName = Guid.NewGuid().ToString();
            bool transationHasBeenCreate = false;

            try
            {
                // Acquires the shared semaphore through GaurdAsync with a named scope; the guard
                // is released when the using block ends, including on early returns.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphor, true, "ReceiptBusiness/SaveAsync", 60000, token))
                {
                    // Cancellation is recorded as an error rather than thrown. The transaction is
                    // still begun, the HasError check returns, and finally passes the error state
                    // on.
                    if (dis.Token.IsCancellationRequested)
                        res.AddErrorTokenIsCancelled();

                    if (autotran)
                        res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                    // Set even when the caller owns the transaction; finally acts only when both
                    // this flag and autotran are true.
                    transationHasBeenCreate = true;

                    #region ValidationCheck                                

                    if (res.HasError)
                        return res;

                    #endregion

                    #region فاکتور

                    // The order must be generated before validation, because CheckValidationAsync
                    // also validates _order.
                    await GenerateOrderAsync(system, token, tranName);
                    res.AddReturnedValue(await CheckValidationAsync(system, token, tranName));

                    if (res.HasError)
                        return res;

                    // The order is saved before the receipt; if the order save reports an error,
                    // the receipt is never written.
                    res.AddReturnedValue(await _order.SaveAsync(system, true, true, false, token: token, tranName: tranName));

                    if (res.HasError)
                        return res;

                    #endregion

                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Receipt.SaveAsync(this, token: token, tanName: tranName));


                }
            }
            catch (OperationCanceledException e)
            {
                // Cancellation is added to the result without being logged; other exceptions are
                // both logged and added.
                res.AddReturnedValue(e);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            finally
            {
                // Also runs after early returns, so an owned transaction always receives the final
                // error state.
                if (autotran && transationHasBeenCreate)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError));

            }


            return res;
        }

        /// <summary>
        /// Reloads the order by OrderGuid instead of using _order. If no order exists, that step is
        /// skipped and the receipt is still removed.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            bool autotran = string.IsNullOrEmpty(tranName);
            if (autotran)
                tranName = Guid.NewGuid().ToString();
            bool transationHasBeenCreate = false;

            try
            {

                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphor, true, "ReceiptBusiness/RemoveAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                        res.AddErrorTokenIsCancelled();

                    if (autotran)
                        res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                    transationHasBeenCreate = true;

                    #region ValidationCheck                                

                    if (res.HasError)
                        return res;

                    #endregion

                    #region فاکتور

                    _order = await OrderBusiness.GetAsync(ContextGuid, OrderGuid, Document.Hotel, true, token, tranName); //گرفتن مشخصات فاکتور
                    // The filter asks the order removal to also delete its instalments, payments,
                    // reception and production records.
                    if (_order != null)
                        res.AddReturnedValue(await _order.RemoveAsync(system, new OrderRemoveFilter()
                        {
                            IsDeleteAghsat = true,
                            IsDeletePardakht = true,
                            IsDeleteReception = true,
                            IsDeleteTolid = true,
                        }, tranName: tranName, token: token));


                    if (res.HasError)
                        return res;

                    #endregion

                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Receipt.RemoveAsync(this.Guid, token: token, tanName: tranName));


                }
            }
            catch (OperationCanceledException e)
            {
                res.AddReturnedValue(e);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            finally
            {
                if (autotran && transationHasBeenCreate)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError));

            }


            return res;
        }

        /// <summary>
        /// Each Guid is loaded and removed through the single-receipt RemoveAsync. With an empty
        /// tranName, every receipt runs in its own transaction. Missing receipts are skipped, and
        /// errors accumulate without stopping the loop.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(List<Guid> guids, EnSystem system, CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                foreach (var guid in guids)
                {
                    var receipt = await GetAsync(ContextGuid!, guid, token, tranName);
                    if (receipt == null)
                        continue;
                    res.AddReturnedValue(await receipt.RemoveAsync(system, token, tranName));
                }

                if (res.HasError)
                    return res;


            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }


            return res;
        }

        /// <summary>
        /// Collects every failing check into one result instead of stopping at the first, so the
        /// caller sees all messages together.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (this.CustomerGuid == Guid.Empty)
                    res.AddError("لطفا مشخصات مهمان را وارد کنید");

                if (ReceiptDetailList?.Any() != true)
                    res.AddError("لطفا اتاق مورد نظر را انتخاب کنید");

                if (Guid == Guid.Empty && Guid != Guid)
                    res.AddError("شماره پذیرش تکراری می باشد");

                if (Number <= 0)
                    res.AddError("شماره پذیرش صحیح نیست");

                // A total of 100 with a discount of 120 fails, as does any total of zero or less.
                if (this.TotalPrice < this.Discount || this.TotalPrice <= decimal.Zero)
                    res.AddError("مبلغ وارد شده مصحیح نیست ");

                // The row headcounts must equal the guest relations plus one. For example, rows
                // for 2 and 1 people (sum 3) need exactly two entries in CustomerList.
                if (ReceiptDetailList?.Sum(q => q.CountCustomer) != CustomerList?.Count() + 1)
                    res.AddError($"لیست اشخاص رو به درستی وارد کنید DetailCount:{ReceiptDetailList?.Sum(q => q.CountCustomer)} \r\n CusCount:{CustomerList?.Count() + 1}");

                // Each row's own validation is merged in, then the linked order is validated with
                // checkCash set to false.
                foreach (var receiptDeta in ReceiptDetailList)
                {
                    res.AddReturnedValue(await receiptDeta.CheckValidationAsync(system, token, tranName));
                }

                res.AddReturnedValue(await _order.CheckValidationAsync(system, checkCash: false, tranName: tranName, token: token));


            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }


            return res;
        }

        /// <summary>
        /// Sets the flag before disposing rows, so a re-entrant call returns at once. It disposes a
        /// copy of the rows because each row's OnDisposed handler removes entries from the list.
        /// Exceptions are logged and not rethrown.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (_isDisposed)
                        return;

                    _isDisposed = true;

                    foreach (var receiptDetailBusiness in ReceiptDetailList?.ToList() ?? new List<ReceiptDetailBusiness>())
                    {
                        receiptDetailBusiness?.Dispose();
                    }
                    base.Dispose(disposing);

                    return;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    return;
                }
            }
        }
    }
}
