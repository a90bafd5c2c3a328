/*
 * Keeps one hotel receipt in memory: its room lines, its guests and a discount, with totals
 * computed from the lines, and writes it to the database together with an order built from those
 * lines. Line and guest changes are announced through events on the shared receipt instance that
 * the context cache's business aggregator holds, not on each receipt's own subscribers. SaveAsync
 * takes a static guard, opens a transaction when none is named, rebuilds the order from the lines,
 * validates, and saves the order before the receipt. RemoveAsync follows the same guard and
 * transaction path but deletes the linked order before the receipt itself.
 */
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Core;
using EntityCache.Business.Accounting.Hotel.ReportsT;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Entities.Interfaces.Accounting.Hotel;
using PacketParser.Entities.MetaData.Hotel;
using PacketParser.Filters;
using PacketParser.Filters.Hotel;
using EntityCache.Core;
using PacketParser.BusinessLayer.Interfaces;
using static PacketParser.Utilities;

namespace EntityCache.Business.Accounting.Hotel
{
    /// <summary>
    /// Receipt entity and business logic for one context, chosen by ContextGuid; each cache lookup
    /// in the class goes through ClsCache.GetCache(ContextGuid).
    /// </summary>
    public class ReceiptBusiness :
        BaseBusiness<ReceiptBusiness>,
        IReceipt
    {
        #region properties


        public Guid Guid { get; set; }
        public int Number { get; set; }
        public string Description { get; set; }
        public Guid CustomerGuid { get; set; }
        public Guid? PresenterGuid { get; set; }
        public Guid OrderGuid { get; set; }
        public int PepolCount { get; set; }
        public ReceiptMetaData MetaData { get; set; }
        /// <summary>
        /// Recomputed on every read by summing the current lines, so reading it also runs the purge
        /// in ReceiptDetailList; with lines of 100 and 50 it returns 150, and with no lines it
        /// returns 0.
        /// </summary>
        public decimal TotalPrice => ReceiptDetailList?.Sum(q => q.TotalPrice) ?? 0;
        public decimal DetailDiscount => ReceiptDetailList?.Sum(q => q.Discount) ?? 0;
        public decimal _discount;
        /// <summary>
        /// Receipt-level discount on top of the per-line DetailDiscount; it feeds AmountPaid and
        /// the TotalPrice check in CheckValidationAsync.
        /// </summary>
        public decimal Discount
        {
            get
            {
                return _discount;
            }
            set
            {
                // Setting the value notifies OnChengePrice subscribers on the shared EventManager
                // instance, so price displays refresh even when the value is unchanged.
                _discount = value;

                if (EventManager.OnChengePrice != (null))
                    RaiseEvent(EventManager.OnChengePrice, this, new EventArgs());
            }
        }

        public decimal Penalty => ReceiptDetailList?.Sum(q => q.Penalty) ?? 0;

        public decimal _amountPaid;
        /// <summary>
        /// The getter is derived and does not read the stored field: with TotalPrice 150 and
        /// Discount 20 it returns 130.
        /// </summary>
        public decimal AmountPaid
        {
            get
            {
                return (TotalPrice - Discount);
            }
            set
            {
                _amountPaid = value;

                if (EventManager.OnChengePrice != (null))
                    RaiseEvent(EventManager.OnChengePrice, this, new EventArgs());
            }


        }
        public decimal SumServes => ReceiptDetailList?.Sum(q => q.SumServes) ?? 0;
        //--------------------------------
        // indirect Properties

        public Guid CashierGuid => _order?.UserAccGuid ?? Guid.Empty;

        /// <summary>
        /// The receipt instance held by the context's business aggregator; every event in this
        /// class is raised on its event fields, so subscribers attach there once rather than to
        /// each receipt.
        /// </summary>
        public ReceiptBusiness EventManager => ClsCache.GetCache(ContextGuid).BusinessAggregator.ReceiptBusiness;


        private List<CustomerReceiptRelationBusiness> _customerList = null;
        /// <summary>
        /// Created lazily on first read, so callers get an empty collection instead of null.
        /// </summary>
        public IReadOnlyCollection<CustomerReceiptRelationBusiness> CustomerList
        {
            get
            {
                if (_customerList == null)
                {
                    _customerList = new List<CustomerReceiptRelationBusiness>();
                }
                return _customerList;
            }
        }

        private OrderBusiness _order;
        private List<ReceiptDetailBusiness> _receiptDetailList = null;
        /// <summary>
        /// Created lazily, and each read first drops disposed entries, so a line disposed elsewhere
        /// disappears from totals and validation without an explicit remove call.
        /// </summary>
        public IReadOnlyCollection<ReceiptDetailBusiness> ReceiptDetailList
        {
            get
            {
                if (_receiptDetailList == null)
                {
                    _receiptDetailList = new List<ReceiptDetailBusiness>();
                }

                _receiptDetailList.RemoveAll(q => q.IsDisposed || q == null);
                return _receiptDetailList;

            }
        }


        public override string ContextGuid { get; set; }
        /// <summary>
        /// Database manager of the accounting database for this context; SaveAsync and RemoveAsync
        /// start their own transactions on the same AccDatabaseManager.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;
        public override PacketParser.Entities.Interfaces.IEditableDelivery GetRepository() => ClsCache.GetCache(ContextGuid).CacheRepository.Receipt as PacketParser.Entities.Interfaces.IEditableDelivery;

        public DateTime Modified { get; set; } = DateTime.Now;
        /// <summary>
        /// Defaults to the construction time; GenerateOrderAsync copies it onto the order as the
        /// order date.
        /// </summary>
        public DateTime DateM { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;

        public event Func<object, EventArgs, Task> OnServiceChanged;
        public event Func<object, EventArgs, Task> OnRowSumChanged;
        public event Func<object, EventArgs, Task> OnChengePrice;
        public event Func<object, EventArgs, Task> OnItemDisposed;

        #endregion properties

        #region Constracture
        /// <summary>
        /// A new receipt gets a fresh Guid and is marked New, so the repository can tell it apart
        /// from a loaded one.
        /// </summary>
        public ReceiptBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
            Guid = Guid.NewGuid();
            ChangeStatus = EntityChangeSt.New;
        }

        /// <summary>
        /// Loads a receipt through the context's cache repository; tranName lets the read join a
        /// transaction already opened by the caller.
        /// </summary>
        public static Task<ReceiptBusiness> GetAsync(string contextGuid,
                                                             Guid guid,
                                                             CancellationToken token = default,
                                                             string tranName = "")
        {
            return ClsCache.GetCache(contextGuid)
                                    .CacheRepository.Receipt.GetAsync(guid, token, tranName);
        }


        /// <summary>
        /// Returns report rows matching the filter, not full receipt objects with their lines.
        /// </summary>
        public static Task<IEnumerable<ReceiptReportBusiness>> GetAllAsync(string contextGuid,
                                                                                   ReceiptFilter filter, CancellationToken token = default,
                                                                                   string tranName = "")
        {
            return ClsCache.GetCache(contextGuid)
                                      .CacheRepository.Receipt.GetAllAsync(filter, token, tranName);
        }
        #endregion constructors


        /// <summary>
        /// Appends guests to the list, clearing it first when clearList is set; a null or empty
        /// input returns early and leaves the list untouched even when clearList is true. The work
        /// runs synchronously and the returned task is already complete, so exceptions surface at
        /// the call and are logged before being rethrown.
        /// </summary>
        public Task AddRangeToCustomerListAsync(IEnumerable<CustomerReceiptRelationBusiness> _list, bool clearList = false, CancellationToken token = default)
        {
            try
            {
                if (_list == null || !_list.Any())
                {
                    return Task.CompletedTask;
                }
                if (_customerList == null)
                {
                    _customerList = new List<CustomerReceiptRelationBusiness>();
                }
                if (clearList)
                {
                    _customerList.Clear();
                }
                _customerList.AddRange(_list);
                // Subscribers learn of the change once per call, not once per added guest.
                if (EventManager?.OnCustomerChanged != null)
                {
                    RaiseEvent(EventManager.OnCustomerChanged, this, new EventArgs(), token);
                }
                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

        }

        /// <summary>
        /// Bulk-loads lines, for example when filling a receipt read from storage. Unlike
        /// AddReciptDetalAsync it attaches no line handlers and raises no events, and a null or
        /// empty input leaves the list as it was even with clearlist set.
        /// </summary>
        public Task AddRangeToDetailAsync(IEnumerable<ReceiptDetailBusiness> list, bool clearlist = false)
        {
            try
            {
                if (list == null || !list.Any())
                {
                    return Task.CompletedTask;
                }
                if (_receiptDetailList == null)
                {
                    _receiptDetailList = new List<ReceiptDetailBusiness>();
                }
                if (clearlist)
                {
                    _receiptDetailList.Clear();
                }
                _receiptDetailList.AddRange(list);
                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

        }



        public event Func<object, EventArgs, Task> OnCustomerChanged;
        /// <summary>
        /// Adds a single guest, ignoring null, and then notifies OnCustomerChanged on EventManager.
        /// </summary>
        public Task AddCoustomerAsync(CustomerReceiptRelationBusiness customerRecipt, CancellationToken token = default)
        {
            try
            {
                if (customerRecipt == null)
                {
                    return Task.CompletedTask;
                }
                if (_customerList == null)
                {
                    _customerList = new List<CustomerReceiptRelationBusiness>();
                }

                _customerList.Add(customerRecipt);
                if (EventManager?.OnCustomerChanged != null)
                {
                    RaiseEvent(EventManager.OnCustomerChanged, this, new EventArgs(), token);
                }
                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

        }

        public event Func<object, Guid, Task> OnReceiptDetailAdd;
        /// <summary>
        /// Adds one line and wires its row-sum, service and dispose events into this receipt, so
        /// later changes on the line are forwarded to EventManager subscribers.
        /// </summary>
        public Task AddReciptDetalAsync(ReceiptDetailBusiness receiptDetail, CancellationToken token = default)
        {
            try
            {
                if (receiptDetail == null)
                {
                    return Task.CompletedTask;
                }
                if (_receiptDetailList == null)
                {
                    _receiptDetailList = new List<ReceiptDetailBusiness>();
                }
                receiptDetail.OnRowSumChanged += ReceiptDetail_OnRowSumChanged;
                receiptDetail.OnServiceChanged += ReceiptDetail_OnServesChanged1;
                receiptDetail.OnDisposed += ReceiptDetail_OnDisposed;
                _receiptDetailList.Add(receiptDetail);
                // OnReceiptDetailAdd, which carries the line's Guid, fires only for lines that
                // have a room; OnChengePrice fires for every added line because TotalPrice has
                // changed.
                if (receiptDetail.RoomGuid != Guid.Empty)
                {
                    if (EventManager?.OnReceiptDetailAdd != null)
                    {
                        RaiseEvent(EventManager.OnReceiptDetailAdd, this, receiptDetail.Guid, token);
                    }
                }
                if (EventManager?.OnChengePrice != null)
                {
                    RaiseEvent(EventManager.OnChengePrice, this, new EventArgs(), token);
                }
                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }


        }

        /// <summary>
        /// Forwards a line's service change to EventManager's OnServiceChanged with this receipt as
        /// sender. Errors are logged and swallowed, so a failing subscriber never breaks the line
        /// that raised the event.
        /// </summary>
        private Task ReceiptDetail_OnServesChanged1(object sender, EventArgs e)
        {
            try
            {
                if (EventManager?.OnServiceChanged != null)
                {
                    RaiseEvent(EventManager.OnServiceChanged, this, e);
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

            }
            return Task.CompletedTask;

        }

        /// <summary>
        /// Forwards a line's row total change as OnRowSumChanged; as with the service handler,
        /// errors are logged and not rethrown.
        /// </summary>
        private Task ReceiptDetail_OnRowSumChanged(object sender, EventArgs e)
        {
            try
            {
                if (EventManager?.OnRowSumChanged != null)
                {
                    RaiseEvent(EventManager.OnRowSumChanged, this, e);
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

            }
            return Task.CompletedTask;

        }
        /// <summary>
        /// Runs when a line is disposed: it disposes every line that is null, is the sender, or has
        /// the sender as its Master, so sub-lines hang on their master line and go with it. It then
        /// drops the same entries from the list and raises OnItemDisposed.
        /// </summary>
        private Task ReceiptDetail_OnDisposed(object sender, EventArgs e)
        {

            using (new JaegerMonitor())
            {
                try
                {
                    if (ReceiptDetailList?.ToList()?.Any() == true)
                    {
                        // Iterates over a copy because disposing a line can run handlers that
                        // change _receiptDetailList, and changing a List<T> while enumerating it
                        // throws.
                        foreach (var det in ReceiptDetailList?.ToList()?.
                                                      Where(p => p == null ||
                                                      p.Master == sender || p == sender)?.
                                                      ToList() ??
                                                      new List<ReceiptDetailBusiness>())
                            det?.Dispose();
                    }

                    _receiptDetailList?.RemoveAll(p => p == null ||
                                               p.Master == sender || p == sender);



                    if (EventManager.OnItemDisposed != null)
                        RaiseEvent(EventManager.OnItemDisposed, this, new EventArgs());

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.CompletedTask;
            }
        }
        /// <summary>
        /// Same forwarding as ReceiptDetail_OnServesChanged1, except that errors are rethrown after
        /// logging.
        /// </summary>
        private Task ReceiptDetail_OnServesChanged(object sender, EventArgs e)
        {
            try
            {
                if (EventManager?.OnServiceChanged != null)
                {
                    RaiseEvent(EventManager.OnServiceChanged, this, e);
                }
                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }



        }

        /// <summary>
        /// Removes only the first guest whose CustomerGuid matches; an unknown Guid or an empty
        /// list returns without raising any event.
        /// </summary>
        public Task RemoveCustomerAsync(Guid customerGuid)
        {
            try
            {
                var customer = _customerList?.FirstOrDefault(q => q.CustomerGuid == customerGuid);
                if (customer == null)
                {
                    return Task.CompletedTask;
                }
                _customerList.Remove(customer);

                if (EventManager?.OnCustomerChanged != null)
                {
                    RaiseEvent(EventManager.OnCustomerChanged, this, new EventArgs());
                }
                return Task.CompletedTask;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

        }


        public event Func<object, Guid, Task> OnReceiptDetailRemove;
        /// <summary>
        /// Removes the line with the given Guid, raising OnReceiptDetailRemove and then
        /// OnChengePrice; an unknown Guid returns quietly and raises nothing.
        /// </summary>
        public Task RemoveReceiptDetail(Guid receiptDetailGuid)
        {
            try
            {
                var receiptEntity = _receiptDetailList?.FirstOrDefault(q => q.Guid == receiptDetailGuid);
                if (receiptEntity == null)
                {
                    return Task.CompletedTask;
                }
                receiptEntity.OnServiceChanged -= ReceiptDetail_OnServesChanged;

                _receiptDetailList.Remove(receiptEntity);

                if (EventManager?.OnReceiptDetailRemove != null)
                {
                    RaiseEvent(EventManager.OnReceiptDetailRemove, this, receiptDetailGuid);
                }
                if (EventManager.OnChengePrice != null)
                    RaiseEvent(EventManager.OnChengePrice, this, new EventArgs());
                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }


        }
        #region Number Controll
        /// <summary>
        /// Asks the context repository for the next receipt number; tranName lets the read run
        /// inside a caller's transaction.
        /// </summary>
        public static Task<int> GetNextNumberReciptAsync(string contextGuid, CancellationToken token = default, string teanName = "")
        => ClsCache.GetCache(contextGuid)
                       .CacheRepository.Receipt.GetNextNumberRecipt(token, teanName);



        #endregion
        #region Save
        /// <summary>
        /// Builds or refreshes the order that mirrors this receipt and stores it in _order. A
        /// missing OrderGuid is created first, so the load and any new order share that Guid and
        /// the receipt keeps pointing at it after saving.
        /// </summary>
        private async Task<OrderBusiness> GenerateOrderAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            try
            {

                if (OrderGuid == Guid.Empty)
                {
                    OrderGuid = Guid.NewGuid();
                }
                _order = await OrderBusiness.GetAsync(ContextGuid, OrderGuid, Document.Res, true, token, tranName);

                // Description for a newly generated order; it embeds the receipt Number.
                string d = $"فاکتور متصل به پذیرش شماره {Number}";

                // Only when no order exists under OrderGuid is a new one created with defaults for
                // this customer; an existing order is reused.
                if (_order == null)
                {
                    _order = await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid,
                        system, Document.Res, ENSource.ResReception, CustomerGuid,
                        d, OrderGuid, true, true, tranName, token);
                }

                _order.SetId2(Number);
                await _order.SetDateAsync(DateM, system, token, tranName);
                // Order lines are cleared and rebuilt from the receipt lines on each call, so
                // repeated saves replace order lines instead of adding duplicates.
                _order.ClearListKala();
                foreach (var item in ReceiptDetailList)
                {
                    // Each line with a Guid becomes one order line whose product and depot are
                    // both the line's RoomGuid, with quantity 1 and price equal to the line's
                    // TotalPrice; a room line totalling 300 yields quantity 1 at price 300.
                    if ((item?.Guid ?? Guid.Empty) != Guid.Empty)
                    {
                        var det = await OrderDetailBusiness.GetOrderDetailBusinessAsync(ContextGuid, _order, token, tranName);
                        await det.SetProductGuidAsync(item.RoomGuid, system, token, tranName);
                        await det.SetDepotGuidAsync(item.RoomGuid, token);
                        await det.SetQuantityAsync(system, 1, token, tranName);
                        await det.SetPriceAsync(system, item.TotalPrice, token, tranName);
                        _order.AddDet(det, system, token);
                    }
                }
                return _order;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

        }

        /// <summary>
        /// Static, so one semaphore with a count of one is shared by every ReceiptBusiness across
        /// all contexts, and both SaveAsync and RemoveAsync pass it to GaurdAsync.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphor = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Saves the receipt and its order. When tranName is empty it creates a transaction under a
        /// new Guid name and settles it in finally; a caller-supplied name is used as is and left
        /// for the caller to settle. Failures are gathered into the returned result instead of
        /// being thrown, cancellation included.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            bool autotran = string.IsNullOrEmpty(tranName);
            if (autotran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            bool transationHasBeenCreate = false;
            try
            {
                using (var dis = await GaurdAsync(_databaseSemaphor, true, nameof(ReceiptBusiness)
                                     + "/" + nameof(SaveAsync), timeOut: 1 * 60000, token))
                {
                    // A cancelled token only records an error here; the HasError check after the
                    // transaction step then returns before any work is done.
                    if (dis.Token.IsCancellationRequested)
                    {
                        res.AddErrorTokenIsCancelled();
                    }
                    if (autotran)
                    {
                        res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager
                                     .BeginTransactionAsync(tranName, timeout: 1 * 60000));
                    }
                    // Set even when no transaction was opened here; finally also requires
                    // autotran, so only transactions this call created are settled.
                    transationHasBeenCreate = true;
                    if (res.HasError)
                    { return res; }

                    // Must run before validation: CheckValidationAsync calls
                    // _order.CheckValidationAsync, and _order is null until this method has
                    // assigned it.
                    await GenerateOrderAsync(system,token,tranName);

                    res.AddReturnedValue(await this.CheckValidationAsync(system, token, tranName));

                    if (res.HasError)
                    { return res; }

                    // The order is saved before the receipt, and each step returns as soon as
                    // errors exist, so the receipt is not written after a failed order save.
                    res.AddReturnedValue(await _order.SaveAsync(system: system, tranName: tranName, token: token));

                    if (res.HasError)
                    { return res; }

                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Receipt.SaveAsync(this, tranName: tranName, token: token));



                }
            }
            catch (OperationCanceledException cancelEx)
            {

                res.AddReturnedValue(cancelEx);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                // Passes res.HasError with the transaction name to ClsCache.TransactionDestiny,
                // and that call's own result is merged into res too.
                if (autotran && (transationHasBeenCreate))
                {
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName,
                                                                                      res.HasError));
                }

            }

            return res;
        }



        /// <summary>
        /// Deletes this receipt and its linked order inside one transaction, using the same guard,
        /// auto-transaction and error-gathering pattern as SaveAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            bool autotran = string.IsNullOrEmpty(tranName);
            if (autotran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            bool transationHasBeenCreate = false;
            try
            {
                using (var dis = await GaurdAsync(_databaseSemaphor, true, nameof(ReceiptBusiness)
                                     + "/" + nameof(RemoveAsync), timeOut: 1 * 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                    {
                        res.AddErrorTokenIsCancelled();
                    }
                    if (autotran)
                    {
                        res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager
                                     .BeginTransactionAsync(tranName, timeout: 1 * 60000));
                    }
                    transationHasBeenCreate = true;
                    if (res.HasError)
                    { return res; }

                    //Get Order 
                    _order = await OrderBusiness.GetAsync(ContextGuid, OrderGuid, Document.Res, true, token, tranName);
                   
                    //remove Order
                    if (_order != null)
                    {
                        // Every delete flag on the filter is set, so the order is removed together
                        // with all the related records that the filter controls.
                        var ordRemFilter = new OrderRemoveFilter
                        {


                            IsDeleteAghsat = true,
                            IsDeletePardakht = true,
                            IsDeleteReception = true,
                            IsDeleteTolid = true
                        };

                        res.AddReturnedValue(await _order.RemoveAsync(system: system,
                                                             ordRemFilter,
                                                             tranName: tranName,
                                                            token: token));

                    }
                    //Remove Receipt
                    if (res.HasError)
                    { return res; }
                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Receipt.RemoveAsync(Guid, tranName: tranName, token: token));



                }
            }
            catch (OperationCanceledException cancelEx)
            {

                res.AddReturnedValue(cancelEx);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (autotran && (transationHasBeenCreate))
                {
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName,
                                                                                      res.HasError));
                }

            }

            return res;
        }

        /// <summary>
        /// Loads each Guid and calls the single RemoveAsync on it with the same tranName; with an
        /// empty tranName each receipt gets its own transaction, so earlier deletions are not
        /// undone when a later one fails. Guids with no receipt are skipped, an error on one
        /// receipt does not stop the rest, and a null list ends in a logged error inside the
        /// result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(List<Guid> guids
                                                           , EnSystem system, CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();


            try
            {



                foreach (Guid item in guids)
                {
                    // This loop does not take the guard itself, so each inner RemoveAsync passes
                    // the semaphore to GaurdAsync on its own.
                    var receipt = await GetAsync(ContextGuid, item, token, tranName);
                    if (receipt != null)
                        res.AddReturnedValue(await receipt.RemoveAsync(system, token, tranName));
                }

                if (res.HasError)
                { return res; }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }


        /// <summary>
        /// Gathers every validation error instead of stopping at the first, then adds the errors
        /// from each line and from the order. Requires _order to be set, which SaveAsync ensures by
        /// calling GenerateOrderAsync first.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {

                // A receipt needs a customer and at least one line.
                if (CustomerGuid == Guid.Empty)
                {
                    res.AddError("لطفا مشخصات مهمان را وارد کنید");
                }

                if (!(ReceiptDetailList?.Any() ?? false))
                {
                    res.AddError($"لطفا اتاق مورد نظر را انتخاب کنید");
                }

                if (Guid == Guid.Empty && Guid != this.Guid)
                    res.AddError($"شماره پذیرش تکراری می باشد");

                if (Number <= 0)
                    res.AddError($"شماره پذیرش صحیح نیست");


                // Rejects a discount above the total or a total of zero or less: a total of 100
                // with a discount of 120 fails, and so does a total of 0.
                if (TotalPrice < Discount || TotalPrice <= 0)
                {
                    res.AddError("مبلغ وارد شده مصحیح نیست ");
                }

                //Assure that detail count equals cusomer count
                if (ReceiptDetailList?.Sum(q => q.CountCustomer) != (CustomerList?.Count() + 1))
                {
                    res.AddError($"لیست اشخاص رو به درستی وارد کنید DetailCount:{ReceiptDetailList.Sum(q => q.CountCustomer)} \r\n CusCount:{CustomerList.Count() + 1}");
                }


                foreach (var item in ReceiptDetailList)
                {
                    res.AddReturnedValue(await item.CheckValidationAsync(system, token, tranName));
                }
                // The false argument is passed through to the order's own validation, together
                // with the same transaction name.
                res.AddReturnedValue(await _order.CheckValidationAsync(system, false,
                                                 tranName, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        #endregion
        #region Dispose
        /// <summary>
        /// Disposal runs once; later calls return at the flag. Lines are disposed from a copy
        /// because each disposal can run ReceiptDetail_OnDisposed, which removes entries from the
        /// live list. Exceptions are logged and swallowed, so Dispose never throws.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (_isDisposed)
                    {
                        return;
                    }
                    // Setting the flag before disposing lines keeps a second Dispose, reached
                    // through line events, from running this body again.
                    _isDisposed = true;


                    foreach (var det in ReceiptDetailList?.ToList() ?? new List<ReceiptDetailBusiness>())
                        det?.Dispose();


                    base.Dispose(disposing);
                    return;
                }
                catch (Exception ex)
                {

                    Log.Error(ex, "");
                    return;
                }
            }
        }

        #endregion
        private bool _isDisposed = false;
        /// <summary>
        /// Read by other code to tell whether this receipt has been disposed.
        /// </summary>
        public bool IsDisposed => _isDisposed;

    }
}
