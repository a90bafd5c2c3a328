/*
 * Holds a DepEnteghal record, made of header fields and an ordered list of DepEnteghalDetBusiness
 * lines, and moves it to and from the ClsCache repository chosen by ContextGuid. SaveAsync and
 * RemoveAsync follow the same flow. They open a transaction when no tranName is given and validate
 * stock by comparing the database copy with the in-memory lines. Outside FactorSystem they update
 * products through ChangeIntegrity, then write through the repository, call TransactionDestiny and
 * refill the kardex for Document.DepotEnteghal. Saves are serialized by one static semaphore, and
 * AddToDetList and SaveAsync link lines to this record and give unnumbered lines the next Ordinal.
 */
using EntityCache.Business.Extensions;
using EntityCache.Core;
using EntityCache.Entities;
using EntityCache.Entities.ProductMonitor;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Access;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.EventArgs;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    public class DepEnteghalBusiness : Serializable<DepEnteghalBusiness>, IDepEnteghal, IChangeIntegrity
    {
        /// <summary>
        /// Backing list for the detail lines. It can stay null until a helper or the LstEnteghalDet
        /// getter creates it, so each helper checks for null first.
        /// </summary>
        private List<DepEnteghalDetBusiness> _lstEnteghalDet;
        /// <summary>
        /// Database copy last read by GetOldDptEnteghalAsync. It is overwritten on every validation
        /// pass, so it reflects the stored state at the most recent check.
        /// </summary>
        private DepEnteghalBusiness _oldDptEnteghal;
        public Guid Guid { get; set; }
        public Guid UserGuid { get; set; }
        public int No { get; set; }
        public string Description { get; set; }
        [JsonIgnore]
        public string DateSh => Calendar.MiladiToShamsi(DateM);
        /// <summary>
        /// Set to the current time at construction and stamped again by each SaveAsync.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;
        public string MashinNo { get; set; }
        public string GirandeName { get; set; }
        public string RanandehName { get; set; }
        public bool Status { get; set; } = true;
        public DateTime DateM { get; set; } = DateTime.Now;
        public DateTime ModifiedM { get; set; } = DateTime.Now;
        public short StatusId { get; set; }
        public string ContextGuid { get; set; }
        /// <summary>
        /// Each read rebuilds the backing list without nulls, sorted by Ordinal, and stores it back
        /// in _lstEnteghalDet. A list returned by an earlier read is a separate object, so
        /// SaveAsync can call NextOrdinal, which reads this property, inside its foreach without
        /// changing the list being enumerated. Example: lines with Ordinal 3, null, 1 come back as
        /// 1, 3.
        /// </summary>
        public IReadOnlyList<DepEnteghalDetBusiness> LstEnteghalDet => _lstEnteghalDet = _lstEnteghalDet?.Where(p => p != null).OrderBy(q => q.Ordinal).ToList() ?? new List<DepEnteghalDetBusiness>();
        /// <summary>
        /// ContextGuid selects the ClsCache instance used by every repository call, transaction and
        /// permission check of this object.
        /// </summary>
        public DepEnteghalBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        public static Task<IEnumerable<DepEnteghalBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IDepEnteghal.GetAllAsync(status, token, tranName);
        }
        /// <summary>
        /// With an empty tranName this method opens its own transaction and closes it in finally;
        /// otherwise it joins the caller's transaction, as SaveAsync does when removing a record by
        /// oldNumber.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(EnSystem system, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Must run before validation: with no in-memory lines,
                // GetLstProductsAnbarChangesAsync counts only the lines of the stored copy.
                ClearListDet();

                if (autoTran) ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await CheckValidationAsync(system, isDeleteAction: true, token: token, tranName: tranName));
                if (ret.HasError) return ret;

                // FactorSystem skips both the ChangeIntegrity product update here and the
                // TransactionDestiny and kardex refill after the write.
                if (system != EnSystem.FactorSystem)
                {
                    ret.AddReturnedValue(await ChangeIntegrity.UpdateProductsDatabase(ContextGuid, system, isDeleteAction: true, this, tryCount, token, tranName));
                }
                if (ret.HasError) return ret;

                //  حذف در دیتابیس
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IDepEnteghal.RemoveAsync(Guid, tryCount, token, tranName));
                if (ret.HasError) return ret;

                if (system != EnSystem.FactorSystem)
                {
                    // TransactionDestiny is called with the current error state before
                    // KardexBusiness.FillAsync, so the refill follows the repository write.
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                    ret.AddReturnedValue(await KardexBusiness.FillAsync(ContextGuid, system, Guid, Document.DepotEnteghal, DateM, tranName: tranName, token: token));
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and folded into the result instead of thrown, so callers
                // must check HasError.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "");
            }
            finally
            {
                // Runs on every exit path, including the early returns after validation errors,
                // and passes HasError together with the final true flag.
                if (autoTran) ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
            }
            return ret;
        }
        /// <summary>
        /// Static, so every instance in the process shares it, and it permits one holder at a time.
        /// RemoveAsync does not take it, which lets SaveAsync remove an old record while still
        /// holding it.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// When oldNumber is above zero, the stored record with that number is removed inside the
        /// same transaction before this one is written. awaitOnSemaphore and the 60000 value are
        /// handed to GaurdAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, int oldNumber = 0, CancellationToken token = default, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                // The guard is disposed when the try block exits. The semaphore is therefore held
                // through the repository write and the kardex refill but released before the
                // finally block's TransactionDestiny runs.
                using var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "DepEnteghalBusiness/SaveAsync", 60000, token);
                // Returns before any transaction is begun, so transactionHasBeenCreated stays
                // false and finally does nothing.
                if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled("", "");
                if (autoTran) ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                // Set only after BeginTransactionAsync returns, so finally never closes a
                // transaction that failed to open. It is also set when joining a caller's
                // transaction, but finally additionally requires autoTran.
                transactionHasBeenCreated = true;

                ret.AddReturnedValue(await CheckValidationAsync(system, isDeleteAction: false, token: token, tranName: tranName));
                if (ret.HasError) return ret;

                Modified = DateTime.Now;
                // Stamps each line and links it to this record. A line with Ordinal 0 or less gets
                // the current maximum plus one; for example, with ordinals 0 and 3 the first line
                // becomes 4.
                foreach (var det in LstEnteghalDet)
                {
                    det.Modified = DateTime.Now;
                    det.MasterGuid = Guid;
                    if (det.Ordinal <= 0) det.Ordinal = NextOrdinal();
                }

                if (system != EnSystem.FactorSystem)
                {
                    ret.AddReturnedValue(await ChangeIntegrity.UpdateProductsDatabase(ContextGuid, system, isDeleteAction: false, this, tryCount, token, tranName));
                }
                if (ret.HasError) return ret;

                // The old record is loaded by number and removed through RemoveAsync with this
                // call's tranName, so its validation, product update and removal all run inside
                // this transaction.
                if (oldNumber > 0)
                {
                    var oldObj = await GetAsync(ContextGuid, oldNumber, token, tranName);
                    if (oldObj != null) ret.AddReturnedValue(await oldObj.RemoveAsync(system, tryCount, token, tranName));
                }
                if (ret.HasError) return ret;

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IDepEnteghal.SaveAsync(this, tryCount, token, tranName));
                if (ret.HasError) return ret;

                if (system != EnSystem.FactorSystem)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                    ret.AddReturnedValue(await KardexBusiness.FillAsync(ContextGuid, system, Guid, Document.DepotEnteghal, DateM, tranName: tranName, token: token));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "");
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated) ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
            }
            return ret;
        }
        /// <summary>
        /// Saves the items one by one with the same tranName; with an empty tranName each item gets
        /// its own transaction. A failing item does not stop the loop, and all outcomes accumulate
        /// in one result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, CancellationToken token, IEnumerable<DepEnteghalBusiness> lst, short tryCount = 10, string tranName = "", Action<PercenteCompletedEventArgs> percentCompleted = null)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                CancellationTokenSource invokeToken = new CancellationTokenSource();
                var current = 0;
                if (lst == null || !lst.Any()) return ret;
                foreach (var item in lst)
                {
                    if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled("", "");
                    ret.AddReturnedValue(await item.SaveAsync(system, 0, token, true, tryCount, tranName));

                    if (percentCompleted != null)
                    {
                        // Cancels the token given to the previous progress callback before issuing
                        // a new one that expires after 60000 ms, so only the latest issued token
                        // stays uncancelled.
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource(60000);
                        var invokeCancellationToken = invokeToken.Token;
                        // lst.Count() re-enumerates the sequence on each call. With 4 items the
                        // callback receives totals and positions (4,1), (4,2), (4,3), (4,4).
                        percentCompleted.Invoke(new PercenteCompletedEventArgs(lst.Count(), ++current, item.No.ToString(), invokeCancellationToken));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "");
            }
            return ret;
        }
        /// <summary>
        /// Line-level validation runs only for AccountingSystem when saving. The stock-amount check
        /// runs for every system and for deletes, using the change list built from the stored and
        /// in-memory lines. Exceptions end up in the result rather than being thrown.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, bool isDeleteAction, CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (system == EnSystem.AccountingSystem && LstEnteghalDet?.Any() == true && !isDeleteAction) foreach (var det in LstEnteghalDet) res.AddReturnedValue(await det.CheckValidationAsync(token, tranName));
                var ancProductChange = await GetLstProductsAnbarChangesAsync(system, token, tranName, isDeleteAction);
                var checkAnbarConfig = new CheckProductAmountConfig(ContextGuid) { System = system, Date = DateM, IsDeleteAction = isDeleteAction, FactorType = Document.DepotEnteghal, IsTempOrder = false };
                res.AddReturnedValue(await Business.Extensions.Product.CheckPrdAmountAsync(
                    ancProductChange,
                    checkAnbarConfig,
                    token,
                    tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, "");
            }
            return res;
        }
        private async Task<DepEnteghalBusiness> GetOldDptEnteghalAsync(CancellationToken token = default, string tranName = "")
        {
            try
            {
                // Read from the database rather than the cache, so the comparison uses what is
                // actually stored. On an exception the error is logged and passed on to the
                // caller.
                _oldDptEnteghal = await ClsCache.GetCache(ContextGuid).CacheRepository.IDepEnteghal.GetFromDbAsync(Guid, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return _oldDptEnteghal;
        }
        public static Task<DepEnteghalBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IDepEnteghal.GetAsync(guid, token, tranName);
        }
        /// <summary>
        /// Lookup by No; SaveAsync uses it to find the record named by oldNumber.
        /// </summary>
        public static Task<DepEnteghalBusiness> GetAsync(string contextGuid, int no, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IDepEnteghal.GetAsync(no, token, tranName);
        }
        public static Task<int> NextNoAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IDepEnteghal.SelectLastIdGAsync(token, tranName);
        }
        /// <summary>
        /// Always returns true, whether or not a line with detGuid existed. After a removal the
        /// remaining lines are renumbered 1..n in Ordinal order; for example, ordinals 1, 2, 5 with
        /// 2 removed become 1, 2.
        /// </summary>
        public bool RemoveFromListDet(Guid detGuid)
        {
            using JaegerMonitor jmTemp = new JaegerMonitor("RemoveFromListDet");
            try
            {
                if (_lstEnteghalDet == null) _lstEnteghalDet = new List<DepEnteghalDetBusiness>();
                var item = _lstEnteghalDet.FirstOrDefault(p => p.Guid == detGuid);
                if (item != null)
                {
                    _lstEnteghalDet.Remove(item);
                    var lst = LstEnteghalDet.Where(p => p.Guid != detGuid).OrderBy(p => p.Ordinal).ToList();
                    for (int i = 0; i < lst.Count; i++) lst[i].Ordinal = (short)(i + 1);
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Returns null when no line has detGuid.
        /// </summary>
        public DepEnteghalDetBusiness GetFromListDet(Guid detGuid)
        {
            using JaegerMonitor jmTemp = new JaegerMonitor("GetFromListDet");
            try
            {
                if (_lstEnteghalDet == null) _lstEnteghalDet = new List<DepEnteghalDetBusiness>();
                return _lstEnteghalDet.FirstOrDefault(p => p.Guid == detGuid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// A null item is ignored. An empty Guid is replaced with a new one before the duplicate
        /// check, and an item whose Guid is already present is skipped without updating the
        /// existing line.
        /// </summary>
        public void AddToDetList(DepEnteghalDetBusiness item)
        {
            using JaegerMonitor jmTemp = new JaegerMonitor("AddToDetList");
            try
            {
                if (item == null) return;
                if (item.Guid == Guid.Empty) item.Guid = Guid.NewGuid();
                if (_lstEnteghalDet == null) _lstEnteghalDet = new List<DepEnteghalDetBusiness>();
                if (_lstEnteghalDet.Any(p => p.Guid == item.Guid)) return;

                item.MasterGuid = Guid;
                if (item.Ordinal <= 0) item.Ordinal = NextOrdinal();
                _lstEnteghalDet.Add(item);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Unlike AddToDetList, this does no duplicate check and leaves Ordinal as given; SaveAsync
        /// later numbers lines still at 0 or less. A null or empty detList returns before clearList
        /// is applied, so the existing lines stay.
        /// </summary>
        public void AddRangeToDetList(List<DepEnteghalDetBusiness> detList, bool clearList = false)
        {
            using JaegerMonitor jmTemp = new JaegerMonitor("AddRangeToDetList");
            try
            {
                if (detList == null || detList.Count <= 0) return;
                if (clearList) _lstEnteghalDet?.Clear();
                if (_lstEnteghalDet == null) _lstEnteghalDet = new List<DepEnteghalDetBusiness>();
                foreach (var item in detList)
                {
                    if (item.Guid == Guid.Empty) item.Guid = Guid.NewGuid();
                    item.MasterGuid = Guid;
                }

                _lstEnteghalDet.AddRange(detList);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        public void ClearListDet()
        {
            using JaegerMonitor jmTemp = new JaegerMonitor("ClearListDet");
            try
            {
                if (_lstEnteghalDet == null) _lstEnteghalDet = new List<DepEnteghalDetBusiness>();
                _lstEnteghalDet.Clear();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        public static Task<IEnumerable<DepEnteghalReportBusiness>> GetAllAsync(string contextGuid, DepEnteghalFilter filter, CancellationToken token, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IDepEnteghal.GetAllAsync(filter, token, tranName);
        }
        public static Task<int> CountQtByMasterGuidAsync(string contextGuid, Guid masterGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IDepEnteghal.CountQtByMasterGuidAsync(masterGuid, token, tranName);
        }

        /// <summary>
        /// Builds the change list in two passes. The first covers every line of the database copy
        /// with ZarayebForooshKam false. The second, only when saving, covers every in-memory line
        /// with it true. A record with no stored copy contributes only its in-memory lines, and a
        /// delete contributes only stored ones.
        /// </summary>
        public async Task<List<ProductsChanges>> GetLstProductsAnbarChangesAsync(EnSystem system, CancellationToken token, string tranName, bool isDeleteAction)
        {
            using JaegerMonitor jmTemp = new JaegerMonitor("GetLstProductsAnbarChangesAsync");

            var ret = new List<ProductsChanges>();
            try
            {
                var oldObj = await GetOldDptEnteghalAsync(token, tranName);
                if (oldObj?.LstEnteghalDet?.Count > 0) foreach (var det in oldObj.LstEnteghalDet.ToList()) CalcChanges.ComputeDepEnteghalChange(ContextGuid, det, ret, ZarayebForooshKam: false, isDeleteAction: isDeleteAction);
                if (LstEnteghalDet?.Count > 0) foreach (var det in LstEnteghalDet.ToList()) if (!isDeleteAction) CalcChanges.ComputeDepEnteghalChange(ContextGuid, det, ret, ZarayebForooshKam: true, isDeleteAction: false);
                return ret;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Returns the maximum existing Ordinal plus one, or 1 for an empty list; for example, 1,
        /// 2, 5 gives 6. If the maximum is short.MaxValue, the unchecked cast wraps to
        /// short.MinValue.
        /// </summary>
        public short NextOrdinal()
        {
            try
            {
                return (short)((LstEnteghalDet?.Any() == true ? LstEnteghalDet.Max(p => p.Ordinal) : 0) + 1);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Any failure, such as a null cashier or access record, is logged and yields false. Insert
        /// has only the general right, with no self variant.
        /// </summary>
        public async Task<bool> CanInsertAsync(CancellationToken token = default)
        {
            try
            {
                return (await (await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token)).GetUserAccessAsync(token)).HavaleBeyneAnbar.HavaleBeyneAnbar_Insert;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }
        /// <summary>
        /// Allowed with the general update right, or with the self right when this record's
        /// UserGuid equals the current cashier's Guid. Exceptions give false.
        /// </summary>
        public async Task<bool> CanUpdateAsync(CancellationToken token = default)
        {
            try
            {
                var currentCashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                var accLvl = await currentCashier.GetUserAccessAsync(token);
                return accLvl.HavaleBeyneAnbar.HavaleBeyneAnbar_Update
                 || (accLvl.HavaleBeyneAnbar.HavaleBeyneAnbar_Update_Self && UserGuid == currentCashier.Guid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }
        /// <summary>
        /// Same rule as CanUpdateAsync, applied to the delete rights.
        /// </summary>
        public async Task<bool> CanDeleteAsync(CancellationToken token = default)
        {
            try
            {
                var currentCashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                var accLvl = await currentCashier.GetUserAccessAsync(token);
                return accLvl.HavaleBeyneAnbar.HavaleBeyneAnbar_Delete
                 || (accLvl.HavaleBeyneAnbar.HavaleBeyneAnbar_Delete_Self && UserGuid == currentCashier.Guid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }
        /// <summary>
        /// Same rule as CanUpdateAsync, applied to the print rights.
        /// </summary>
        public async Task<bool> CanPrintAsync(CancellationToken token = default)
        {
            try
            {
                var currentCashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                var accLvl = await currentCashier.GetUserAccessAsync(token);
                return accLvl.HavaleBeyneAnbar.HavaleBeyneAnbar_Print
                 || (accLvl.HavaleBeyneAnbar.HavaleBeyneAnbar_Print_Self && UserGuid == currentCashier.Guid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }
    }
}
