/*
 * Manages one stock transfer and its detail lines and persists it through the per-context cache
 * that ClsCache.GetCache returns for ContextGuid. SaveAsync and RemoveAsync follow the same path.
 * They open a transaction when the caller names none, then validate product amounts built from the
 * stored version and the current lines. For any system other than Acc they update the products
 * database and refill the Kardex, and they write or delete the row in between. The in-memory
 * detail list is changed only through the add, remove and clear helpers, and every save re-stamps
 * the list. The accounting hooks return a null document and empty change lists.
 */
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.EventArgs;
using EntityCache.Entities;
using Serilog;
using EntityCache.Business.Extensions;
using CheckProductAmountConfig = EntityCache.Business.Extensions.CheckProductAmountConfig;
using Log = Serilog.Log;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// Every instance member that reaches storage resolves the cache from ContextGuid, so
    /// ContextGuid must be set (the constructor requires it) before any save, remove or lookup.
    /// </summary>
    public class DepEnteghalBusiness : Serializable<DepEnteghalBusiness>,
        IDepEnteghal, IChangeIntegrity, IHasContext
    {
        // The transfer's document: its ledger accounts (debit and credit) and number, as stored with the row.
        public Guid? DebitMoeinGuid { get; set; }
        public Guid? DebitTafsilGuid { get; set; }
        public Guid? CreditMoeinGuid { get; set; }
        public Guid? CreditTafsilGuid { get; set; }
        public int SanadNo { get; set; }
        public EntityChangeSt ChangeStatus { get; set; }
        /// <summary>
        /// These return the stored property values at once; token and tranName are accepted only to
        /// fit the interface and are not used.
        /// </summary>
        public Task<Guid?> GetDebitMoeinGuidAsync(CancellationToken token = default, string tranName = "") => Task.FromResult(DebitMoeinGuid);
        public Task<Guid?> GetDebitTafsilGuidAsync(CancellationToken token = default, string tranName = "") => Task.FromResult(DebitTafsilGuid);
        public Task<Guid?> GetCreditMoeinGuidAsync(CancellationToken token = default, string tranName = "") => Task.FromResult(CreditMoeinGuid);
        public Task<Guid?> GetCreditTafsilGuidAsync(CancellationToken token = default, string tranName = "") => Task.FromResult(CreditTafsilGuid);
        /// <summary>A new, empty transfer of the given context.</summary>
        public static Task<DepEnteghalBusiness> GetFactoryAsync(string contextGuid, EnSystem system, CancellationToken token = default, string tranName = "") =>
            Task.FromResult(new DepEnteghalBusiness(contextGuid));
        
        /// <summary>
        /// The backing list may stay null until the property getter or one of the list helpers
        /// creates it. The getter replaces it with a fresh sorted copy on every read.
        /// </summary>
        private List<DepEnteghalDetBusiness> _lstEnteghalDet;
        /// <summary>
        /// Filled by GetOldDptEnteghalAsync with the version read from the database. It is kept as
        /// the last loaded copy and is overwritten on each load.
        /// </summary>
        private DepEnteghalBusiness _oldDptEnteghal;
        /// <summary>
        /// Static with a count of one, so it is shared by every instance in the process. SaveAsync
        /// enters it through GaurdAsync, which makes saves through that path run one at a time.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        public Guid Guid { get; set; }
        public Guid UserGuid { get; set; }
        public int No { get; set; }
        public string Description { get; set; }
        [JsonIgnore]
        public string DateSh => Calendar.MiladiToShamsi(DateM);
        public DateTime Modified { get; set; } = DateTime.Now;
        public string MashinNo { get; set; }
        public string GirandeName { get; set; }
        public string RanandehName { get; set; }
        public bool Status { get; set; } = true;
        public short StatusId { get; set; } = 0;
        public string ContextGuid { get; set; }

        public IReadOnlyList<DepEnteghalDetBusiness> LstEnteghalDet
        {
            // Each read drops null entries, sorts by Ordinal and stores the result back into the
            // field. For example, lines with ordinals 3, null and 1 become [1, 3]. A null field
            // becomes an empty list. Because each read builds a new list, a loop over one read is
            // not disturbed when NextOrdinal reads the property again inside it.
            get => _lstEnteghalDet = _lstEnteghalDet?
                .Where(p => p != null)?.OrderBy(q => q.Ordinal)?.ToList() ?? new List<DepEnteghalDetBusiness>();
        }

        public DateTime DateM { get; set; } = DateTime.Now;
        public DateTime ModifiedM { get; set; } = DateTime.Now;

        /// <summary>
        /// Guid is left as Guid.Empty here. AddToDetList and AddRangeToDetList copy this Guid into
        /// each line as MasterGuid, and SaveAsync copies it again when it stamps the lines.
        /// </summary>
        public DepEnteghalBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// With the default status of true, the repository is asked for active rows; passing null
        /// leaves the status filter to the repository.
        /// </summary>
        public static Task<IEnumerable<DepEnteghalBusiness>> GetAllAsync(string contextGuid,
            bool? status = true, CancellationToken token = default, string tranName = "") =>
            ClsCache.GetCache(contextGuid).CacheRepository.IDepEnteghal.GetAllAsync(status, token, tranName);

        /// <summary>
        /// Errors are logged and passed on to the caller.
        /// </summary>
        private async Task<DepEnteghalBusiness> GetOldDptEnteghalAsync(
            CancellationToken token = default, string tranName = "")
        {
            try
            {
                // Reads by this instance's Guid and passes tranName through, so the read runs
                // under the same transaction name as the save or remove in progress. Callers use
                // ?. on the result.
                _oldDptEnteghal = await ClsCache.GetCache(ContextGuid)
                    .CacheRepository.IDepEnteghal.GetFromDbAsync(Guid, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return _oldDptEnteghal;
        }

        public async Task<ReturnedSaveFuncInfo> RemoveAsync(EnSystem system, short tryCount = 10,
            CancellationToken token = default, string tranName = "")
        {
            // An empty tranName means this call owns the transaction. It creates one under a new
            // Guid name and settles it in finally. Otherwise the caller's transaction is joined
            // and left for the caller to settle.
            bool autoTran = string.IsNullOrEmpty(tranName);

            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            var ret = new ReturnedSaveFuncInfo();

            try
            {
                // Empties the in-memory lines first. After this, only the stored version read from
                // the database feeds validation, and the instance handed to UpdateProductsDatabase
                // carries no lines.
                ClearListDet();
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid)
                        .AccDatabaseManager.BeginTransactionAsync(tranName));
                }
                // Validation runs with isDeleteAction true, so the product check sees only the
                // stored lines being reversed. An error returns at once, and finally still settles
                // an owned transaction with HasError set.
                ret.AddReturnedValue(await CheckValidationAsync(system, true, token, tranName));
                if (ret.HasError)
                {
                    return ret;
                }

                if (system != EnSystem.Acc)
                {
                    ret.AddReturnedValue(await ChangeIntegrity.UpdateProductsDatabase(ContextGuid,
                                system, true, this, tryCount, token, tranName));
                }
                if (ret.HasError)
                {
                    return ret;
                }
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository
                    .IDepEnteghal.RemoveAsync(Guid, tryCount, token, tranName));
                if (ret.HasError)
                {
                    return ret;
                }
                if (system != EnSystem.Acc)
                {
                    // Reached only after the delete succeeded, so HasError is false here. The
                    // Kardex for this Guid and DateM is then rebuilt under the same tranName.
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                    ret.AddReturnedValue(await KardexBusiness.FillAsync(ContextGuid, system,
                        Guid, Document.DptEnteghal, DateM, 10, tranName, token));
                }
            }
            catch (Exception ex)
            {
                // Exceptions are turned into errors on ret instead of escaping, so callers must
                // check HasError.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                }
            }
            return ret;
        }

        /// <summary>
        /// Collects the product changes between the stored and current versions and checks them
        /// against stock for this date and document type. Any exception, including one from
        /// GetLstProductsAnbarChangesAsync, comes back as an error instead of being thrown.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system,
            bool isDeleteAction, CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {

                var lstPrds = await GetLstProductsAnbarChangesAsync(system, token, tranName, isDeleteAction);
                var config = new CheckProductAmountConfig(ContextGuid)
                {
                    Date = DateM,
                    FactorType = Document.DptEnteghal,
                    IsDeleteAction = isDeleteAction,
                    IsTempOrder = false,
                    System = system

                };

                res.AddReturnedValue(await EntityCache.Business.Extensions.Product.CheckPrdAmountAsync(lstPrds, config, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, int oldNumber = 0,
            CancellationToken token = default, bool awaitOnSemaphore = true,
            short tryCount = 10, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();
            // Stays false if the guard is cancelled before the transaction step. In that case
            // finally settles nothing. It is set even when the caller owns the transaction, but
            // finally also checks autoTran.
            bool transactionHasBeenCreated = false;
            try
            {
                using (var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, "DepEnteghalBusiness/SaveAsync",
                               token: token))
                {
                    if (dis.Token.IsCancellationRequested)
                    {
                        // Returns before any transaction is opened, so nothing needs settling.
                        return ret.AddErrorTokenIsCancelled();
                    }

                    if (autoTran)
                    {
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    }
                    transactionHasBeenCreated = true;
                    // Validation runs before the lines are stamped, so it sees the lines as the
                    // caller left them. Unordered lines have not yet been given an Ordinal.
                    ret.AddReturnedValue(await CheckValidationAsync(system, false, token, tranName));
                    if (ret.HasError)
                    {
                        return ret;
                    }
                    Modified = DateTime.Now;
                    foreach (var detail in LstEnteghalDet)
                    {
                        detail.Modified = DateTime.Now;
                        detail.MasterGuid = Guid;
                        detail.MasterItem = this;
                        detail.TranName = tranName;
                        // Lines with an Ordinal of zero or less are numbered after the current
                        // maximum. For example, ordinals [0, 0, 5] become 6 and 7 for the two
                        // zeros, because each call sees the value just assigned.
                        if (detail.Ordinal <= 0)
                        {
                            detail.Ordinal = NextOrdinal();
                        }
                    }

                    if (system != EnSystem.Acc)
                    {
                        ret.AddReturnedValue(await ChangeIntegrity.UpdateProductsDatabase(ContextGuid,
                            system, false, this, tryCount, token, tranName));
                    }

                    if (ret.HasError)
                    {
                        return ret;
                    }

                    // A positive oldNumber makes this save replace the transfer stored under that
                    // number. The old one is removed under the same tranName, so the removal joins
                    // this transaction instead of opening its own.
                    if (oldNumber > 0)
                    {
                        var old = await GetAsync(ContextGuid, oldNumber, token, tranName);
                        if (old != null)
                        {
                            ret.AddReturnedValue(await old.RemoveAsync(system,
                                tryCount, token, tranName));
                        }
                    }

                    if (ret.HasError)
                    {
                        return ret;
                    }
                    // The row is written only after stock updates and any old-number removal have
                    // succeeded.
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid)
                        .CacheRepository.IDepEnteghal.SaveAsync(this, tryCount, token, tranName));
                    if (ret.HasError)
                    {
                        return ret;
                    }
                    if (system != EnSystem.Acc)
                    {
                        // HasError is false at this point, because every earlier failure already
                        // returned. The Kardex is rebuilt afterwards under the same transaction
                        // name.
                        ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                        ret.AddReturnedValue(await KardexBusiness.FillAsync(ContextGuid, system,
                            Guid, Document.DptEnteghal, DateM, 10, tranName, token));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                {
                    // Settles only a transaction that this call opened, committing or rolling back
                    // according to HasError.
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                }

                // Clears the transaction name stamped on each line during the save, so the lines
                // do not carry it after the call returns.
                foreach (var det in LstEnteghalDet)
                {
                    det.TranName = "";
                }
            }
            return ret;
        }

        /// <summary>
        /// Saves items one by one with oldNumber 0 and the same tranName. With an empty tranName,
        /// each item opens and settles its own transaction. Errors accumulate in ret and the loop
        /// continues. A null or empty sequence returns with no error.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, CancellationToken token,
            IEnumerable<DepEnteghalBusiness> lst, short tryCount = 10, string tranName = "",
            Action<PercenteCompletedEventArgs> percentCompleted = null)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var invokeToken = new CancellationTokenSource();
                int current = 0;
                if (lst == null || !lst.Any())
                {
                    return ret;
                }
                foreach (var item in lst)
                {
                    current++;
                    // Cancellation is checked only between items, so an item already being saved
                    // is finished first.
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    ret.AddReturnedValue(await item.SaveAsync(system, 0, token,
                        true, tryCount, tranName));
                    if (percentCompleted != null)
                    {
                        // The previous callback token is cancelled before a new one is created,
                        // which expires after 60000 ms. For 3 items, the callback receives (3, 1),
                        // (3, 2) and (3, 3), plus each item's No. lst.Count() enumerates the
                        // sequence again on each call.
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource(60000);
                        var invokeCancelToken = invokeToken.Token;
                        percentCompleted.Invoke(new PercenteCompletedEventArgs(lst.Count(),
                            current, item.No.ToString(), invokeCancelToken));
                    }
                }
                return ret;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public static Task<DepEnteghalBusiness> GetAsync(string contextGuid,
            Guid guid, CancellationToken token = default, string tranName = "") =>
            ClsCache.GetCache(contextGuid).CacheRepository.IDepEnteghal.GetAsync(guid, token, tranName);

        public static Task<DepEnteghalBusiness> GetAsync(string contextGuid,
            int no, CancellationToken token = default, string tranName = "") =>
            ClsCache.GetCache(contextGuid).CacheRepository.IDepEnteghal.GetAsync(no, token, tranName);

        /// <summary>
        /// Returns whatever the repository's SelectLastIdGAsync yields; no increment is applied
        /// here.
        /// </summary>
        public static Task<int> NextNoAsync(string contextGuid,
            CancellationToken token = default, string tranName = "") =>
            ClsCache.GetCache(contextGuid).CacheRepository.IDepEnteghal.SelectLastIdGAsync(token, tranName);

        /// <summary>
        /// Removes only the first line with that Guid. It returns true whether or not a line was
        /// found.
        /// </summary>
        public bool RemoveFromListDet(Guid detGuid)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (_lstEnteghalDet == null)
                    {
                        _lstEnteghalDet = new List<DepEnteghalDetBusiness>();
                    }
                    var det = _lstEnteghalDet.FirstOrDefault(p => p.Guid == detGuid);
                    if (det != null)
                    {
                        _lstEnteghalDet.Remove(det);
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns null when no line has that Guid.
        /// </summary>
        public DepEnteghalDetBusiness GetFromListDet(Guid detGuid)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (_lstEnteghalDet == null)
                    {
                        _lstEnteghalDet = new List<DepEnteghalDetBusiness>();
                    }
                    return _lstEnteghalDet.FirstOrDefault(p => p.Guid == detGuid);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }

        /// <summary>
        /// A null item is ignored, and an item without a Guid is given a new one. An item whose
        /// Guid is already in the list is skipped silently. Ordinal is not set here; SaveAsync
        /// numbers lines with zero or less.
        /// </summary>
        public void AddToDetList(DepEnteghalDetBusiness item)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (item == null)
                    {
                        return;
                    }
                    if (item.Guid == Guid.Empty)
                    {
                        item.Guid = Guid.NewGuid();
                    }
                    if (_lstEnteghalDet == null)
                    {
                        _lstEnteghalDet = new List<DepEnteghalDetBusiness>();
                    }
                    if (_lstEnteghalDet.Any(p => p.Guid == item.Guid))
                    {
                        return;
                    }
                    item.MasterGuid = Guid;
                    item.MasterItem = this;
                    _lstEnteghalDet.Add(item);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }

        /// <summary>
        /// A null or empty detList returns before clearList is applied, so the current lines stay.
        /// Other items are appended as given, with no check against Guids already in the list. A
        /// null element throws at its Guid check, and the exception is logged and rethrown.
        /// </summary>
        public void AddRangeToDetList(List<DepEnteghalDetBusiness> detList, bool clearList = false)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (detList == null || detList.Count <= 0)
                    {
                        return;
                    }
                    if (clearList)
                    {
                        _lstEnteghalDet?.Clear();
                    }
                    if (_lstEnteghalDet == null)
                    {
                        _lstEnteghalDet = new List<DepEnteghalDetBusiness>();
                    }
                    foreach (var det in detList)
                    {
                        if (det.Guid == Guid.Empty)
                        {
                            det.Guid = Guid.NewGuid();
                        }
                        det.MasterGuid = Guid;
                        det.MasterItem = this;
                    }
                    _lstEnteghalDet.AddRange(detList);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }

        /// <summary>
        /// Leaves an empty list, never null, so later reads and helpers need no null check.
        /// </summary>
        public void ClearListDet()
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (_lstEnteghalDet == null)
                    {
                        _lstEnteghalDet = new List<DepEnteghalDetBusiness>();
                    }
                    _lstEnteghalDet.Clear();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }

        public static Task<IEnumerable<DepEnteghalReportBusiness>> GetAllAsync(string contextGuid, DepEnteghalFilter filter,
            CancellationToken token, string tranName = "") =>
            ClsCache.GetCache(contextGuid).CacheRepository.IDepEnteghal.GetAllAsync(filter, token, tranName);

        public static Task<int> CountQtByMasterGuidAsync(string contextGuid, Guid masterGuid,
            CancellationToken token = default, string tranName = "") =>
            ClsCache.GetCache(contextGuid).CacheRepository.IDepEnteghal.CountQtByMasterGuidAsync(masterGuid, token, tranName);

        /// <summary>
        /// Produces no accounting document; the task completes with a null result.
        /// </summary>
        public Task<SanadBusiness> GenerateSanadAsync(EnSystem system, CancellationToken token, string tranName)
        {
            return Task.FromResult<SanadBusiness>(null);
        }

        public async Task<List<ProductsChanges>> GetLstProductsAnbarChangesAsync
            (EnSystem system, CancellationToken token, string tranName, bool isDeleteAction)
        {
            using (new JaegerMonitor())
            {
                var ret = new List<ProductsChanges>();
                try
                {
                    // The stored version's lines are passed with a false flag and the caller's
                    // isDeleteAction. The current lines are passed with true and false, and only
                    // when not deleting. Both go into one list that CheckPrdAmountAsync then
                    // checks.
                    var oldobj = await GetOldDptEnteghalAsync(token, tranName);
                    if (oldobj?.LstEnteghalDet?.Count > 0)
                    {
                        foreach (var det in oldobj.LstEnteghalDet.ToList())
                        {
                            CalcChanges.ComputeDepEnteghalChange(ContextGuid, det, ret, false, isDeleteAction);
                        }
                    }

                    if (LstEnteghalDet?.Count > 0)
                    {
                        foreach (var det in LstEnteghalDet.ToList())
                        {
                            if (!isDeleteAction)
                            {
                                CalcChanges.ComputeDepEnteghalChange(ContextGuid, det, ret, true, false);
                            }
                        }
                    }

                    return ret;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }

        /// <summary>
        /// Transfers report no account, moein or tafsil changes; these three hooks always return
        /// empty lists.
        /// </summary>
        public Task<List<HesabChanges>> GetLstHesabChangeAsync(EnSystem system, CancellationToken token, string tranName, bool isDeleteAction, params Tuple<Document, Guid>[] autoSanadItemsForSave)
        {
            return Task.FromResult(new List<HesabChanges>());
        }

        public Task<List<MoeinChanges>> GetLstMoeinChangesAsync(EnSystem system, CancellationToken token, string tranName, bool isDeleteAction, params Tuple<Document, Guid>[] autoSanadItemsForSave)
        {
            return Task.FromResult(new List<MoeinChanges>());
        }

        public Task<List<TafsilChanges>> GetLstTafsilChangesAsync(EnSystem system, CancellationToken token, string tranName, bool isDeleteAction, params Tuple<Document, Guid>[] autoSanadItemsForSave)
        {
            return Task.FromResult(new List<TafsilChanges>());
        }

        public short NextOrdinal()
        {
            try
            {
                // Returns the highest Ordinal plus one, or 1 when there are no lines. For example,
                // ordinals [1, 4] give 5. The conversion is checked, so a maximum of 32767 raises
                // an OverflowException, which is logged and rethrown.
                return LstEnteghalDet?.Any() == true
                    ? checked((short)((LstEnteghalDet?.Max(p => p.Ordinal) ?? -1) + 1))
                    : (short)1;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
