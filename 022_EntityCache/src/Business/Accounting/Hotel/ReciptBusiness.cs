/*
 * Models a hotel reception receipt: guests, room detail rows, totals summed from those rows, and a
 * linked hotel order. Add and remove calls change the in-memory lists. Each change is announced
 * through the ReciptBusiness instance that the context cache holds for ContextGuid, with this
 * receipt as sender. SaveAsync builds the order from the room rows, validates the receipt and the
 * order, then writes the order and the receipt inside one transaction. A static semaphore lets
 * only one save run at a time across all instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Hotel.ReportsT;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Hotel;
using PacketParser.Entities.MetaData.Hotel;
using PacketParser.Filters.Hotel;
using Serilog;

namespace EntityCache.Business.Accounting.Hotel
{
    /// <summary>
    /// Every event raised in this class is raised on EventManager, not on this object. Handlers
    /// attached to a receipt that is not the cached instance are therefore never called by this
    /// code.
    /// </summary>
    public class ReciptBusiness : IRecept, IHasContext
    {

        /// <summary>
        /// Static, so it is shared by all receipts in the process. With one slot, two SaveAsync
        /// calls on different receipts still run one after the other.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphor = new SemaphoreSlim(1, 1);




        /// <summary>
        /// These handlers return Task and are raised through RaiseEvent. They are invoked on the
        /// context's shared instance and receive the changed receipt as sender.
        /// </summary>
        public event Func<object, EventArgs, Task> OnCustomerChanged;
        public event Func<object, Guid, Task> OnReciptDetalAdd;
        public event Func<object, Guid, Task> OnReciptDetalRemove;
        public event Func<object, EventArgs, Task> OnServiceChanged;
        public event Func<object, EventArgs, Task> OnRowSumChanged;
        public event Func<object, EventArgs, Task> OnChengePrice;

        public Guid Guid { get; set; }
        public int Number { get; set; }
        public string Description { get; set; }
        public Guid CustomerGuid { get; set; } = Guid.Empty;
        public Guid? PresenterGuid { get; set; } = null;
        public Guid OrderGuid { get; set; } = Guid.Empty;
        public int PepolCount { get; set; }
        public ReciptMetaData MetaData { get; set; }



        /// <summary>
        /// Sums TotalPrice over the detail rows, so an empty list gives 0 and rows of 300 and 200
        /// give 500. The value is recomputed on every read and never stored.
        /// </summary>
        public decimal TotalPrice
        {
            get
            {
                var list = ReciptDetalList;
                if (list == null) return decimal.Zero;
                return list.Sum(q => q.TotalPrice);
            }
        }
        public decimal DetailDiscount
        {
            get
            {
                var list = ReciptDetalList;
                if (list == null) return decimal.Zero;
                return list.Sum(q => q.Discount);
            }
        }


        public decimal _discount = 0m;
        public decimal Discount
        {
            get
            {
                return _discount;
            }
            // Setting a discount notifies price listeners. AmountPaid and the TotalPrice check in
            // validation both read this value.
            set
            {
                _discount = value;
                if (EventManager.OnChengePrice != null) EventManager.OnChengePrice.RaiseEvent(this, new EventArgs());
            }
        }
        public decimal Penalty
        {
            get
            {
                var list = ReciptDetalList;
                if (list == null) return decimal.Zero;
                return list.Sum(q => q.Penalty);
            }
        }

        public decimal _amountPaid = 0m;
        public decimal AmountPaid
        {
            get
            {
                // Derived on every read as TotalPrice minus Discount, for example 500 - 50 = 450.
                return TotalPrice - Discount;
            }
            set
            {
                // The stored value goes into _amountPaid and the price-change event is raised. The
                // getter above computes its result from the rows instead.
                _amountPaid = value;
                if (EventManager.OnChengePrice != null) { EventManager.OnChengePrice.RaiseEvent(this, new EventArgs()); }
            }
        }


        public decimal SumServes
        {
            get
            {
                var list = ReciptDetalList;
                if (list == null) return decimal.Zero;
                return list.Sum(q => q.SumServes);
            }
        }
        public DateTime Modified { get; set; } = DateTime.Now;
        public DateTime DateM { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;

        public string ContextGuid { get; set; }



        /// <summary>
        /// Reads from the order loaded in GenerateOrderAsync. Until a save has built or loaded that
        /// order, this is Guid.Empty.
        /// </summary>
        public Guid CashierGuid => _order?.UserAccGuid ?? Guid.Empty;

        /// <summary>
        /// Looks up the cache for ContextGuid on each access. ContextGuid must therefore name a
        /// registered cache before any add, remove or price change runs.
        /// </summary>
        public ReciptBusiness EventManager => ClsCache.GetCache(ContextGuid).BusinessAggregator.ReciptBusiness;






        private List<CustomerReciptBusiness> _customerList = null;
        /// <summary>
        /// Created lazily, so readers get an empty collection, never null. The read-only type
        /// leaves the add and remove methods below as the way to change the list.
        /// </summary>
        public IReadOnlyCollection<CustomerReciptBusiness> CustomerList
        {
            get
            {
                if (_customerList == null) _customerList = new List<CustomerReciptBusiness>();
                return _customerList;
            }
        }
        OrderBusiness _order = null;

        List<ReciptDetalBusiness> _reciptDetalList = null;
        public IReadOnlyCollection<ReciptDetalBusiness> ReciptDetalList
        {
            get
            {
                if (_reciptDetalList == null) _reciptDetalList = new List<ReciptDetalBusiness>();
                return _reciptDetalList;
            }
        }






        public ReciptBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// Both static loaders go straight to the context's cached Recept repository. GetAsync
        /// passes a default token.
        /// </summary>
        public static Task<ReciptBusiness> GetAsync(string contextGuid, Guid guid, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Recept.GetAsync(guid, default, tranName);
        }
        public static Task<IEnumerable<ReceptReportBusiness>> GetAllAsync(string contextGuid, ReceptFilter filter, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Recept.GetAllAsync(filter, tranName);
        }



        public Task AddRangeToCustomerListAsync(IEnumerable<CustomerReciptBusiness> _list, bool clearList = false)
        {
            try
            {
                // A null or empty input returns early, before the clear. So clearList=true with
                // nothing to add leaves the existing customers in place and raises no event.
                if (_list == null || _list.Any() == false) return Task.CompletedTask;
                if (_customerList == null) _customerList = new List<CustomerReciptBusiness>();
                if (clearList) _customerList.Clear();
                _customerList.AddRange(_list);
                if (EventManager?.OnCustomerChanged != null) EventManager.OnCustomerChanged.RaiseEvent(this, new EventArgs());
                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// A null argument is ignored. Duplicates are not checked, so the same customer can be
        /// added twice.
        /// </summary>
        public Task AddCoustomerAsync(CustomerReciptBusiness customerRecipt)
        {
            try
            {
                if (customerRecipt == null) return Task.CompletedTask;
                if (_customerList == null) _customerList = new List<CustomerReciptBusiness>();
                _customerList.Add(customerRecipt);
                if (EventManager?.OnCustomerChanged != null) EventManager.OnCustomerChanged.RaiseEvent(this, new EventArgs());
                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        public Task AddReciptDetalAsync(ReciptDetalBusiness reciptDetal)
        {
            try
            {
                if (reciptDetal == null) return Task.CompletedTask;
                if (_reciptDetalList == null) _reciptDetalList = new List<ReciptDetalBusiness>();
                // The receipt subscribes to each row so that row sum and service changes are
                // passed on as receipt-level events.
                reciptDetal.OnRowSumChanged += ReciptDetal_OnRowSumChanged;
                reciptDetal.OnServesChanged += ReciptDetal_OnServesChanged;
                _reciptDetalList.Add(reciptDetal);
                // Adding a row always raises the price event, since TotalPrice changes. The
                // detail-add event fires only when the row already has a room.
                if (reciptDetal.RoomGuid != Guid.Empty)
                    if (EventManager?.OnReciptDetalAdd != null) EventManager.OnReciptDetalAdd.RaiseEvent(this, reciptDetal.Guid);
                if (EventManager.OnChengePrice != null) { EventManager.OnChengePrice.RaiseEvent(this, new EventArgs()); }
                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Exceptions from row-sum listeners are logged and swallowed here, so a failing handler
        /// does not reach the row that raised the change.
        /// </summary>
        private Task ReciptDetal_OnRowSumChanged(object arg1, EventArgs arg2)
        {
            try
            {
                if (EventManager.OnRowSumChanged != null) EventManager.OnRowSumChanged.RaiseEvent(this, arg2);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return Task.CompletedTask;
        }
        /// <summary>
        /// Passes the row's service change on with the receipt as sender. Unlike the row-sum
        /// handler, it logs and rethrows.
        /// </summary>
        Task ReciptDetal_OnServesChanged(object sender, EventArgs e)
        {
            try
            {
                if (EventManager.OnServiceChanged != null) EventManager.OnServiceChanged.RaiseEvent(this, e);
                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public Task RemoveCustomerAsync(Guid customerGuid)
        {
            try
            {
                // Only the first customer whose CustomerGuid matches is removed. An unknown guid
                // does nothing and raises no event.
                var customerRecipt = _customerList?.FirstOrDefault(q => q.CustomerGuid == customerGuid);
                if (customerRecipt == null) return Task.CompletedTask;
                _customerList.Remove(customerRecipt);
                if (EventManager?.OnCustomerChanged != null) EventManager.OnCustomerChanged.RaiseEvent(this, new EventArgs());
                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public Task RemoveReciptDetal(Guid reciptDetalGuid)
        {
            try
            {
                // Finds the first row by Guid. When none matches, it returns quietly without
                // raising any event.
                var reciptDetal = _reciptDetalList?.FirstOrDefault(q => q.Guid == reciptDetalGuid);

                if (reciptDetal == null) return Task.CompletedTask;
                reciptDetal.OnServesChanged -= ReciptDetal_OnServesChanged;
                _reciptDetalList.Remove(reciptDetal);
                if (EventManager?.OnReciptDetalRemove != null) EventManager.OnReciptDetalRemove.RaiseEvent(this, reciptDetalGuid);
                if (EventManager.OnChengePrice != null) { EventManager.OnChengePrice.RaiseEvent(this, new EventArgs()); }
                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Asks the cached repository for the next receipt number. The result is usually assigned
        /// to Number before saving.
        /// </summary>
        public static Task<int> GetNextNumberReciptAsync(string contextGuid, string teanName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Recept.GetNextNumberRecipt(teanName);
        }
        /// <summary>
        /// Builds or refreshes the hotel order that mirrors this receipt. It loads the order by
        /// OrderGuid, or creates one with defaults if none exists. The order's item list is cleared
        /// and rebuilt with one line per room row, so repeated saves replace the lines instead of
        /// adding to them. The result is also kept in _order, which CashierGuid, validation and
        /// SaveAsync read.
        /// </summary>
        private async Task<OrderBusiness> GenerateOrderAsync(EnSystem system, string tranName = "")
        {
            try
            {
                // A new receipt gets its order guid here. The generated order then carries the
                // same guid, and later saves load it again.
                if (OrderGuid == Guid.Empty) OrderGuid = Guid.NewGuid();

                _order = await OrderBusiness.GetAsync(ContextGuid, OrderGuid, Document.OrderHotel, true, tranName: tranName);
                string desc = string.Format("فاکتور متصل به پذیرش شماره {0}", Number);
                // The description embeds the receipt Number, and the new order is created for
                // CustomerGuid.
                var order = _order ?? (_order = await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, system, Document.OrderHotel, ENSource.Galnorix, CustomerGuid, desc, guid: OrderGuid, tranName: tranName));
                order.SetId2(Number);
                await _order.SetDateAsync(DateM, system, tranName: tranName);
                _order.ClearListKala();
                // Each line uses quantity 1 and the row's TotalPrice as price. Rows of 300 and 200
                // give two lines that total 500. Rows with an empty Guid are skipped.
                foreach (var item in ReciptDetalList)
                {
                    if ((item?.Guid ?? Guid.Empty) == Guid.Empty) continue;
                    var det = await OrderDetailBusiness.GetOrderDetailBusinessAsync(ContextGuid, _order, tranName: tranName);
                    await det.SetProductGuidAsync(item.RoomGuid, system, default, tranName);
                    // The room guid is used both as the product and as the depot for the line.
                    det.SetDepotGuid(item.RoomGuid, system);
                    await det.SetQuantityAsync(system, decimal.One, tranName: tranName);
                    await det.SetPriceAsync(system, item.TotalPrice, tranName: tranName);
                    _order.AddDet(det, system);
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
        /// Runs in the caller's transaction when tranName is given. Otherwise it opens its own
        /// transaction under a fresh guid name and settles it in finally. Failures are reported
        /// inside the returned object, not thrown. The early returns still pass through finally.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            var autotran = string.IsNullOrEmpty(tranName);
            if (autotran) tranName = Guid.NewGuid().ToString();
            var transationHasBeenCreate = false;
            try
            {
                // Waits for the shared semaphore with a 60-second timeout and the caller's token.
                // Disposing the guard at the end of the using block releases it.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphor, true, "ReciptBusiness/SaveAsync", 60 * 1000, token))
                {
                    // Cancellation is recorded as an error. The error check after the transaction
                    // is started then ends the save, and the transaction is still settled in
                    // finally.
                    if (dis.Token.IsCancellationRequested) res.AddErrorTokenIsCancelled();
                    if (autotran) res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    // The flag is set even when the caller owns the transaction. Finally ANDs it
                    // with autotran, so only a transaction this method opened gets settled here.
                    transationHasBeenCreate = true;
                    if (res.HasError) { return res; }
                    // The order must be generated before validation, because CheckValidationAsync
                    // calls _order.CheckValidationAsync.
                    var order = await GenerateOrderAsync(system, tranName);
                    res.AddReturnedValue(await CheckValidationAsync(system, token, tranName));
                    if (res.HasError) { return res; }
                    // The order is written first and the receipt second. An error on the order
                    // returns before the receipt is saved, and the error flag passed in finally
                    // covers both writes.
                    res.AddReturnedValue(await _order.SaveAsync(system, true, true, false, tranName: tranName));
                    if (res.HasError) { return res; }

                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Recept.SaveAsync(this, 10, token, tranName));
                }

            }
            catch (OperationCanceledException ex)
            {
                res.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                // Receives whether any error was recorded, so a self-opened transaction is settled
                // by the outcome of every step above.
                if (autotran & transationHasBeenCreate) res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError, true));
            }
            return res;
        }


        /// <summary>
        /// Collects every failed check instead of stopping at the first one. This includes
        /// row-level checks and the linked order's own checks. Thrown exceptions are logged and
        /// added to the result as well.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, CancellationToken token, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // The checks in turn require a guest, at least one room row, and a discount no
                // larger than the total.
                if (CustomerGuid == Guid.Empty) res.AddError("لطفا مشخصات مهمان را وارد کنید");
                if (ReciptDetalList?.Any() != true) res.AddError("لطفا اتاق مورد نظر را انتخاب کنید");
                if (Guid == Guid.Empty && Guid != Guid) res.AddError("شماره پذیرش تکراری می باشد");
                // With a total of 400 and a discount of 500, this check adds an error. Equal
                // values pass.
                if (TotalPrice < Discount) res.AddError("مبلغ وارد شده مصحیح نیست ");

                foreach (var item in ReciptDetalList) res.AddReturnedValue(await item.CheckValidationAsync(system, token, tranName));
                // _order must already be set, which SaveAsync ensures by calling
                // GenerateOrderAsync first.
                res.AddReturnedValue(await _order.CheckValidationAsync(system, false, tranName, token));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
    }
}
