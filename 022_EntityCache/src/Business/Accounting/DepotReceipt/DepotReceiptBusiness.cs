/*
 * Wraps one depot receipt or havale, with its detail lines, in the business layer, on top of the
 * per-context cache, repository and database manager that ClsCache returns for ContextGuid. New
 * receipts come from the factory, which numbers them and may add a first blank line; details are
 * then added, removed or disposed, and ordinals are kept dense as they go. SaveAsync and
 * RemoveAsync run the same steps in order: validate, apply product stock changes through
 * ChangeIntegrity (which gets this object as its IChangeIntegrity source), write through the
 * repository, finish the transaction, then refill Kardex. Detail change events are raised on the
 * context's shared aggregator instance rather than on this object, and a static semaphore
 * serializes saves across every instance.
 */
using EntityCache.Business.Core;
using EntityCache.Entities;
using EntityCache.Models.Accounting;
using PacketParser;
using PacketParser.Access;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.DepotReceipt;
using PacketParser.Filters;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Log = Serilog.Log;

namespace EntityCache.Business.Accounting.DepotReceipt
{
    public partial class DepotReceiptBusiness : BaseBusiness<DepotReceiptBusiness>, IDepotReceipt,
        IChangeIntegrity
    {
        #region Constructors

        /// <summary>
        /// Takes the cache key that every lookup on this object uses; new instances start marked
        /// New, and SaveAsync switches them to Edited after a save with no errors.
        /// </summary>
        public DepotReceiptBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
            ChangeStatus = EntityChangeSt.New;
        }

        #endregion Constructors

        #region Fields

        /// <summary>
        /// Holds the cashier once GetCashierAsync has loaded it; later calls return this object
        /// even if CashierGuid has changed since.
        /// </summary>
        private CashierBusiness _cashierItem;

        /// <summary>
        /// Live detail storage; it stays null until first needed, and DetailList prunes null and
        /// disposed entries from it on every read.
        /// </summary>
        private List<DepotReceiptDetailBusiness> _detList;

        private bool _isDisposed;

        /// <summary>
        /// Holds the stored version of this receipt, loaded once by GetOldReceiptAsync and reused
        /// for the rest of this object's life, so stock changes can be computed against the earlier
        /// state.
        /// </summary>
        private DepotReceiptBusiness _oldItem;

        /// <summary>
        /// Static with a count of one, so SaveAsync and UpdateRefrenceGuidAsync calls from every
        /// instance and every context pass through the same gate one at a time.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        #endregion Fields

        #region Events / Delegates

        /// <summary>
        /// Raised from EventManager (the aggregator's instance), not from this object, with the
        /// changed detail's Guid; subscribers listen on that one shared object for all receipts of
        /// a context.
        /// </summary>
        public event Func<object, Guid, Task> OnDetailChanged;

        /// <summary>
        /// Raised from EventManager after a detail has been disposed and the rest renumbered.
        /// </summary>
        public event Func<object, EventArgs, Task> OnItemDisposed;

        #endregion Events / Delegates

        #region Properties

        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public int Id2 { get; set; }
        public DateTime DateM { get; set; }

        /// <summary>
        /// Recomputed from DateM on every read, so it never goes stale when DateM changes.
        /// </summary>
        public string DateSh => Calendar.MiladiToShamsi(DateM);

        public Guid? TafsilGuid { get; set; }
        public string Description { get; set; }
        public bool IsTemp { get; set; }
        public Guid CashierGuid { get; set; }
        public string CarNumber { get; set; }
        public string DriverName { get; set; }
        public EnDepotReceiptType Type { get; set; }
        public string DriverPhone { get; set; }
        public string BarnameNo { get; set; }
        public string RefrencedNumber { get; set; }

        /// <summary>
        /// Type Receipt maps to Document.DepotReceipt, and any other type value maps to
        /// DepotHavale; SaveAsync and RemoveAsync pass this to KardexBusiness.
        /// </summary>
        public Document Document => Type == EnDepotReceiptType.Receipt
            ? Document.DepotReceipt
            : Document.DepotHavale;

        public override string ContextGuid { get; set; }
        /// <summary>
        /// True if either this class's own flag or the base class's flag is set.
        /// </summary>
        public bool IsDisposed => (_isDisposed || base.IsDisposed);

        /// <summary>
        /// True when another non-null line with a different Guid has the same ProductGuid. For
        /// example, lines A and B both holding product P make IsDuplicate(A) true, while a list
        /// holding only A gives false; a null list also gives false.
        /// </summary>
        public bool IsDuplicate(DepotReceiptDetailBusiness str) => _detList?
            .Where(p => p != null && p.Guid != str.Guid && p.ProductGuid == str.ProductGuid)
            ?.Any() ?? false;

        /// <summary>
        /// Resolved from the cache on each access, so it follows whatever manager is registered for
        /// ContextGuid at that moment.
        /// </summary>
        public override EntityCache.Core.IDatabaseManager DatabaseManager =>
            ClsCache.GetCache(ContextGuid).AccDatabaseManager;

        /// <summary>
        /// Every receipt in a context raises its events on this one aggregator object.
        /// </summary>
        public DepotReceiptBusiness EventManager => ClsCache.GetCache(ContextGuid)
            .BusinessAggregator.DepotReceipt;

        /// <summary>
        /// The getter changes state: it creates the list if it is missing and removes null and
        /// disposed entries before it hands back the live list, so disposing a detail is enough to
        /// drop it from every later read.
        /// </summary>
        public IReadOnlyCollection<DepotReceiptDetailBusiness> DetailList
        {
            get
            {
                _detList = _detList ?? new List<DepotReceiptDetailBusiness>();
                _detList.RemoveAll(q => q == null || q.IsDisposed);
                return _detList;
            }
        }

        #endregion Properties

        #region Functions

        #region Factory

        /// <summary>
        /// Builds a fresh receipt for the current cashier, dated now and numbered with the
        /// repository's next Id2 for this type. When the ViewPRDForm setting is on, it also adds
        /// one empty detail with ordinal 1, which raises OnDetailChanged. Errors are logged and
        /// rethrown.
        /// </summary>
        public static async Task<DepotReceiptBusiness> GenerateNewDepotReceiptAsync
            (string contextGuid, EnDepotReceiptType _type)
        {
            try
            {
                var res = new DepotReceiptBusiness(contextGuid)
                {
                    Modified = DateTime.Now,
                    Type = _type,
                    CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid),
                    ContextGuid = contextGuid,
                    Status = true,
                    DateM = DateTime.Now,
                    Id2 = await GetNextNumberAsync(contextGuid, _type),
                };

                DepotReceiptBusiness item = res;
                if ((await LocalSettingBusiness.GetSettingAsync(contextGuid)).Factors.ViewPRDForm)
                {
                    var receiptDet = await DepotReceiptDetailBusiness.GetFactoryAsync(
                        contextGuid, item);
                    receiptDet.Guid = Guid.NewGuid();
                    receiptDet.Ordinal = 1;
                    await item.AddToDetailListAsync(receiptDet);
                }

                return item;
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
        }

        /// <summary>
        /// Numbering is per receipt type, so receipts and havales each have their own sequence;
        /// CheckValidationAsync later rejects an Id2 that another receipt of the same type already
        /// holds.
        /// </summary>
        public static Task<int> GetNextNumberAsync(string contextGuid, EnDepotReceiptType type
            , CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.DepotReceipt.GetNextNumberAsync
                (type, token, tranName);

        #endregion Factory

        #region Get Reference Data

        /// <summary>
        /// A null or empty TafsilGuid returns null without a lookup.
        /// </summary>
        public async Task<TafsilBusiness> GetTafsilAsync(EnSystem system,
            CancellationToken token = default, string tranName = "")
        {
            try
            {
                if ((TafsilGuid ?? Guid.Empty) == Guid.Empty) return null;
                return await TafsilBusiness.GetAsync
                    (ContextGuid, system, TafsilGuid.Value, tranName, token);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
        }

        public async Task<CashierBusiness> GetCashierAsync(CancellationToken token = default,
            string tranName = "")
        {
            try
            {
                if (_cashierItem != null) return _cashierItem;
                _cashierItem = await CashierBusiness.GetAsync(ContextGuid, CashierGuid, token,
                    tranName);
                return _cashierItem;
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
        }

        #endregion Get Reference Data

        #region Detail

        /// <summary>
        /// The flag is set before the details are disposed, so a second call returns at once.
        /// Details are disposed from a copy, so the loop is unaffected if disposal removes entries
        /// from _detList. Exceptions are logged and swallowed rather than rethrown.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (_isDisposed) return;
                    _isDisposed = true;
                    foreach (var dis in (_detList)?.ToList() ?? new List<DepotReceiptDetailBusiness>())
                        dis?.Dispose();
                    base.Dispose();
                }
                catch (Exception exc)
                {
                    Log.Error(exc, "");
                }
            }
        }

        /// <summary>
        /// Null details are ignored. Subscribing to OnDisposed is what lets Det_OnDisposed remove
        /// and renumber the line later. Exceptions are logged, not thrown, and a completed task is
        /// always returned.
        /// </summary>
        public Task AddToDetailListAsync(DepotReceiptDetailBusiness _det,
            CancellationToken token = default)
        {
            try
            {
                if (_det == null) return Task.CompletedTask;
                _detList = _detList ?? new List<DepotReceiptDetailBusiness>();
                _det.OnDisposed += Det_OnDisposed;
                _detList.Add(_det);
                EventManager.OnDetailChanged?.RaiseEvent(this, _det.Guid, token);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Builds a line with a new Guid and the next ordinal, sets its depot to the current
        /// cashier's depot (Guid.Empty when there is no cashier) and sets its quantity to the
        /// OrderSellDefaultQT setting, then adds it through AddToDetailListAsync so the change
        /// event fires.
        /// </summary>
        public async Task<DepotReceiptDetailBusiness> AddNewDetailAsync(EnSystem system,
            CancellationToken token = default,
            string tranName = "")
        {
            try
            {
                AccGlobalSettings setting = await LocalSettingBusiness.GetSettingAsync
                    (ContextGuid, token, tranName);
                CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync
                    (ContextGuid, token, tranName);

                DepotReceiptDetailBusiness detail = await DepotReceiptDetailBusiness.GetFactoryAsync
                    (ContextGuid, this, token, tranName);
                detail.Guid = Guid.NewGuid();
                detail.Ordinal = NextOrdinal();
                await detail.SetDepotGuidAsync(cashier?.DepotGuid ?? Guid.Empty, token, tranName);
                await detail.SetQuantityAsync
                    (system, setting.Sells.OrderSellDefaultQT, token, tranName);
                await AddToDetailListAsync(detail, token);
                return detail;
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
        }

        private Task Det_OnDisposed(object sender, EventArgs e)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // Works on snapshots, because Dispose on a matching entry may re-enter this
                    // handler and change _detList.
                    if (_detList?.ToList()?.Any() ?? false)
                        foreach (var dis in
                            _detList?.ToList()?.Where(p => p == null || p == sender)?.ToList() ??
                            new List<DepotReceiptDetailBusiness>())
                            dis?.Dispose();

                    _detList?.RemoveAll(p => p == null || p == sender);
                    List<DepotReceiptDetailBusiness> list =
                        DetailList.Where(p => p.Guid != Guid).OrderBy(p => p.Ordinal).ToList();
                    for (var i = 0; i < list.Count; i++) list[i].Ordinal = i + 1;
                    // Unlike the other detail handlers, this one rethrows after logging.
                    EventManager.OnItemDisposed?.RaiseEvent(this, new EventArgs());
                }
                catch (Exception exc)
                {
                    Log.Error(exc, "");
                    throw;
                }

                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// A Guid that is not found, or a null list, does nothing. The item is only taken out of
        /// the list; it is neither disposed nor unsubscribed from OnDisposed. Exceptions are logged
        /// and swallowed.
        /// </summary>
        public Task RemoveDetailAsync(Guid detGuid, CancellationToken token = default)
        {
            try
            {
                DepotReceiptDetailBusiness item =
                    _detList?.FirstOrDefault(q => q.Guid == detGuid);
                if (item == null) return Task.CompletedTask;
                _detList.Remove(item);
                EventManager.OnDetailChanged?.RaiseEvent(this, detGuid, token);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns one more than the highest ordinal, not the count plus one: ordinals 1, 2, 5 give
        /// 6, and an empty or null list gives 1.
        /// </summary>
        private int NextOrdinal()
        {
            try
            {
                if (_detList?.Any() ?? false)
                    return (_detList?.Max(p => p.Ordinal) ?? -1) + 1;
                return 1;
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
        }

        #endregion Detail

        #region Save / Remove

        /// <summary>
        /// Used by validation to find which receipt of this type already holds a given Id2;
        /// Guid.Empty means none does.
        /// </summary>
        public static Task<Guid> GetGuidById2Async(string contextGuid, EnDepotReceiptType type, int id2
            , CancellationToken token = default, string tranName = "") => ClsCache.GetCache
                (contextGuid).CacheRepository.DepotReceipt.GetGuidById2Async
                (type, id2, token, tranName);

        /// <summary>
        /// Besides checking, this normalizes the object: it assigns a new Guid if it has none and
        /// turns an empty TafsilGuid into null. DateM must fall between 2000-01-01 and 2099-01-01
        /// inclusive. Exceptions are added to the result instead of being thrown.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system,
            bool isDeleteAction,
            CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (Guid == Guid.Empty) Guid = Guid.NewGuid();
                if (TafsilGuid == Guid.Empty) TafsilGuid = null;
                if (DateM < new DateTime(2000, 1, 1) || DateM > new DateTime(2099, 1, 1))
                    res.AddError("تاریخ وارد شده معتبر نمی باشد");
                // The duplicate-number check runs only for saves; another receipt holding the same
                // Id2 is an error, but the receipt's own stored row is not.
                if (!isDeleteAction)
                {
                    Guid anotherReceiptGuid =
                        await GetGuidById2Async(ContextGuid, Type, Id2, token, tranName);
                    if (anotherReceiptGuid != Guid.Empty && anotherReceiptGuid != Guid)
                        res.AddError($"شماره {Id2} تکراری می باشد");
                }

                // An empty list is an error only when saving; on delete, an empty list goes to the
                // loop, which does nothing. Otherwise every line is validated and its errors are
                // merged into this result.
                if (!(DetailList?.Any() ?? false) && !isDeleteAction)
                    res.AddError("هیچ کالایی انتخاب نشده است");
                else
                    foreach (var det in DetailList)
                        res.AddReturnedValue(await det.CheckValidationAsync(system, isDeleteAction,
                            token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }

        /// <summary>
        /// Returns a result object instead of throwing; callers must check HasError. With no
        /// tranName, this method names, opens and finally closes its own transaction, rolling back
        /// if any step failed. With a tranName, the caller's transaction is used and the finally
        /// block leaves it open.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system,
            bool awaitOnSemaphore = true,
            CancellationToken token = default,
            string tranName = "")
        {
            using var monitor = new JaegerMonitor();
            var res = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            try
            {
                // Waits on the shared static semaphore unless awaitOnSemaphore is false; the
                // guard's token is checked right away so a cancelled wait returns an error result
                // and goes no further.
                using var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore,
                    "DepotReceiptBusiness/SaveAsync", 60000, token);
                if (dis.Token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();

                if (autoTran)
                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager
                        .BeginTransactionAsync(tranName));
                transactionHasBeenCreated = true;

                // Lines with zero or negative quantity are disposed before validation, which drops
                // them from DetailList; a receipt whose lines all have quantity 0 therefore fails
                // with the empty-list error.
                if (DetailList?.Any() ?? false)
                    foreach (var z in DetailList.ToList())
                        if (z.Quantity <= 0)
                            z.Dispose();

                res.AddReturnedValue(await CheckValidationAsync(system, false, token, tranName));
                if (res.HasError) return res;

                // Stock changes are applied before the receipt row is written, inside the same
                // transaction, so a later failure rolls both back.
                res.AddReturnedValue(await ChangeIntegrity.UpdateProductsDatabase(ContextGuid,
                    system, false, this, 1, token, tranName));
                if (res.HasError) return res;

                res.AddReturnedValue(
                    await ClsCache.GetCache(ContextGuid).CacheRepository.DepotReceipt.SaveAsync
                        (this, 1, token, tranName));
                if (res.HasError) return res;

                res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid: ContextGuid,
                    tranName: tranName,
                    isRollBack: res.HasError));
                if (res.HasError) return res;

                // Kardex is refilled only after TransactionDestiny has run, and only if no earlier
                // step reported an error.
                res.AddReturnedValue(await KardexBusiness.FillAsync(ContextGuid, system,
                    Guid, Document, DateM, 1, tranName, token));
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                res.AddReturnedValue(exc);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid: ContextGuid,
                        tranName: tranName,
                        isRollBack: res.HasError,
                        disposeContext: true));
                // Runs even after early returns, so the status changes only when the whole result
                // is free of errors.
                if (!res.HasError) ChangeStatus = EntityChangeSt.Edited;
            }

            return res;
        }

        /// <summary>
        /// Mirrors SaveAsync with isDeleteAction set to true: validation skips the number and
        /// empty-list checks, and ChangeIntegrity reverses the stock effect. It does not wait on
        /// the semaphore. tryCount goes to the repository's RemoveAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(EnSystem system, short tryCount = 10,
            CancellationToken token = default,
            string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var res = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                if (autoTran)
                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager
                        .BeginTransactionAsync(tranName));
                transactionHasBeenCreated = true;
                res.AddReturnedValue(await CheckValidationAsync(system, true, token, tranName));
                if (res.HasError) return res;
                res.AddReturnedValue(await ChangeIntegrity.UpdateProductsDatabase(ContextGuid,
                    system, true, this, 1, token, tranName));
                if (res.HasError) return res;
                res.AddReturnedValue(
                    await ClsCache.GetCache(ContextGuid).CacheRepository.DepotReceipt.RemoveAsync
                        (Guid, tryCount, token, tranName));
                if (res.HasError) return res;
                res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid: ContextGuid,
                    tranName: tranName,
                    isRollBack: res.HasError));
                if (res.HasError) return res;
                res.AddReturnedValue(await KardexBusiness.FillAsync(ContextGuid, system,
                    Guid, Document, DateM, 10, tranName, token));
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                res.AddReturnedValue(exc);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid: ContextGuid,
                        tranName: tranName,
                        isRollBack: res.HasError,
                        disposeContext: true));
            }

            return res;
        }

        #endregion Save / Remove

        #region Load

        /// <summary>
        /// Returns report rows selected by the filter, not full receipts with details.
        /// </summary>
        public static Task<IEnumerable<DepotReceiptReportBusiness>> GetAllAsync(string contextGuid
            , DepotReceiptFilter filter, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.DepotReceipt.GetAllAsync
                (filter, token, tranName);

        public static Task<DepotReceiptBusiness>
            GetAsync(string contextGuid, Guid guid, CancellationToken token = default,
                string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.DepotReceipt.GetAsync
                (guid, token, tranName);

        /// <summary>
        /// Loads through GetFromDatabaseAsync and stores the result in _oldItem; because the
        /// null-coalescing keeps an earlier non-null result, later calls on the same object reuse
        /// the first loaded copy.
        /// </summary>
        private async Task<DepotReceiptBusiness> GetOldReceiptAsync(CancellationToken token = default,
            string tranName = "")
        {
            try
            {
                _oldItem = _oldItem ?? await ClsCache.GetCache(ContextGuid)
                    .CacheRepository.DepotReceipt.GetFromDatabaseAsync
                        (Guid, token, tranName);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }

            return _oldItem;
        }

        #endregion Load

        #region Sanad

        /// <summary>
        /// Builds the stock deltas for ChangeIntegrity: each line of the stored version (when it
        /// exists and is not temporary) is passed with false, and, unless this receipt is temporary
        /// or being deleted, each current line is passed with true. Entries whose qt ends at zero
        /// are dropped, and exceptions are rethrown.
        /// </summary>
        public async Task<List<ProductsChanges>> GetLstProductsAnbarChangesAsync(EnSystem system,
            CancellationToken token, string tranName
            , bool isDeleteAction)
        {
            using var monitor = new JaegerMonitor();
            var ret = new List<ProductsChanges>();
            try
            {
                DepotReceiptBusiness oldItem = await GetOldReceiptAsync(token, tranName);

                #region Remove OldChanges

                if (oldItem != null && !oldItem.IsTemp)
                    foreach (var det in oldItem?.DetailList ?? new List<DepotReceiptDetailBusiness>())
                        CalcChanges.ComputeDepotReceiptChange(ContextGuid, det, ret, false,
                            isDeleteAction);

                #endregion Remove OldChanges

                #region New Changes

                if (!IsTemp && !isDeleteAction)
                    foreach (var det in DetailList ?? new List<DepotReceiptDetailBusiness>())
                        CalcChanges.ComputeDepotReceiptChange(ContextGuid, det, ret, true, false);

                #endregion New Changes

                return ret?.Where(q => q.qt != 0)?.ToList();
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
        }

        #endregion Sanad

        #region Access

        /// <summary>
        /// Allowed when the user has the general report right for this type, or has the self-report
        /// right and the receipt's cashier is the current cashier. An unknown Type or any failure,
        /// such as a missing cashier, is logged and gives false.
        /// </summary>
        public async Task<bool> CanReportAsync(CancellationToken token = default)
        {
            try
            {
                CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                AccessLevel access = await cashier.GetUserAccessAsync(token);
                switch (Type)
                {
                    case EnDepotReceiptType.Receipt:
                        return access.DepotReceipt.Report
                            || (access.DepotReceipt.ReportSelf && CashierGuid == cashier.Guid);

                    case EnDepotReceiptType.Havale:
                        return access.DepotHavale.Report
                            || (access.DepotHavale.ReportSelf && CashierGuid == cashier.Guid);

                    default:
                        throw new ArgumentOutOfRangeException(nameof(Type));
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }

            return false;
        }

        /// <summary>
        /// Uses only the type's Insert flag; there is no self variant. Errors and unknown types
        /// give false.
        /// </summary>
        public async Task<bool> CanInsertAsync(CancellationToken token = default)
        {
            try
            {
                CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                AccessLevel access = await cashier.GetUserAccessAsync(token);
                switch (Type)
                {
                    case EnDepotReceiptType.Receipt:
                        return access.DepotReceipt.Insert;

                    case EnDepotReceiptType.Havale:
                        return access.DepotHavale.Insert;

                    default:
                        throw new ArgumentOutOfRangeException(nameof(Type));
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }

            return false;
        }

        /// <summary>
        /// Either the general Update right, or Update_Self when the receipt belongs to the current
        /// cashier. Errors and unknown types give false.
        /// </summary>
        public async Task<bool> CanUpdateAsync(CancellationToken token = default)
        {
            try
            {
                CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                AccessLevel access = await cashier.GetUserAccessAsync(token);
                switch (Type)
                {
                    case EnDepotReceiptType.Receipt:
                        return access.DepotReceipt.Update
                            || (access.DepotReceipt.Update_Self && CashierGuid == cashier.Guid);

                    case EnDepotReceiptType.Havale:
                        return access.DepotHavale.Update
                            || (access.DepotHavale.Update_Self && CashierGuid == cashier.Guid);

                    default:
                        throw new ArgumentOutOfRangeException(nameof(Type));
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }

            return false;
        }

        /// <summary>
        /// Either the general Delete right, or Delete_Self when the receipt belongs to the current
        /// cashier. Errors and unknown types give false.
        /// </summary>
        public async Task<bool> CanDeleteAsync(CancellationToken token = default)
        {
            try
            {
                CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                AccessLevel access = await cashier.GetUserAccessAsync(token);
                switch (Type)
                {
                    case EnDepotReceiptType.Receipt:
                        return access.DepotReceipt.Delete
                            || (access.DepotReceipt.Delete_Self && CashierGuid == cashier.Guid);

                    case EnDepotReceiptType.Havale:
                        return access.DepotHavale.Delete
                            || (access.DepotHavale.Delete_Self && CashierGuid == cashier.Guid);

                    default:
                        throw new ArgumentOutOfRangeException(nameof(Type));
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }

            return false;
        }

        /// <summary>
        /// Uses only the type's Print flag; errors and unknown types give false.
        /// </summary>
        public async Task<bool> CanPrintAsync(CancellationToken token = default)
        {
            try
            {
                CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                AccessLevel access = await cashier.GetUserAccessAsync(token);
                switch (Type)
                {
                    case EnDepotReceiptType.Receipt:
                        return access.DepotReceipt.Print;

                    case EnDepotReceiptType.Havale:
                        return access.DepotHavale.Print;

                    default:
                        throw new ArgumentOutOfRangeException(nameof(Type));
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }

            return false;
        }

        /// <summary>
        /// Uses only the type's ChangeToOrder flag; errors and unknown types give false.
        /// </summary>
        public async Task<bool> CanChangeToOrderAsync(CancellationToken token = default)
        {
            try
            {
                CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                AccessLevel access = await cashier.GetUserAccessAsync(token);
                switch (Type)
                {
                    case EnDepotReceiptType.Receipt:
                        return access.DepotReceipt.ChangeToOrder;

                    case EnDepotReceiptType.Havale:
                        return access.DepotHavale.ChangeToOrder;

                    default:
                        throw new ArgumentOutOfRangeException(nameof(Type));
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }

            return false;
        }

        #endregion Access

        #region Update

        /// <summary>
        /// Sends attachment references to the repository in one call under the shared semaphore.
        /// The transaction rules are the same as in SaveAsync: it opens and closes its own
        /// transaction only when tranName is empty.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> UpdateRefrenceGuidAsync(string contextGuid,
            List<SanadAttchmentModel> model,
            bool awaitOnSemaphore, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var res = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            try
            {
                // A null or empty model returns an empty result before the semaphore is touched or
                // a transaction is opened.
                if (!(model?.Any() ?? false)) return res;
                using var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore,
                    "DepotReceiptDetailBusiness/UpdateRefrenceGuidAsync"
                    , 60000, token);
                if (dis.Token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();

                if (autoTran)
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid)
                        .AccDatabaseManager.BeginTransactionAsync(tranName));
                transactionHasBeenCreated = true;

                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository
                    .DepotReceipt.UpdateRefrenceGuidAsync(model, token, tranName));
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                res.AddReturnedValue(exc);
            }
            finally
            {
                // Rolls back when the repository or the transaction start reported an error, and
                // commits otherwise.
                if (autoTran && transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid: contextGuid,
                        tranName: tranName,
                        isRollBack: res.HasError,
                        disposeContext: true));
            }

            return res;
        }

        #endregion Update

        #endregion Functions
    }
}
