/*
 * Holds one summary record and its in-memory list of detail rows, and persists it through the
 * cached repository that ContextGuid selects. SaveAsync validates the summary and each detail. For
 * each detail it then builds and saves a fresh TolidBusiness from the product's formula, removes
 * the one the detail pointed to before, and links the new one, all before the summary itself is
 * saved. RemoveAsync works in reverse: it removes each linked TolidBusiness before the summary
 * row. Both methods join the caller's transaction when tranName is given; otherwise they open
 * their own and settle it in finally according to HasError.
 */
using EntityCache.Cache;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces.System.Access.User;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Tolid.Summary;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Tolid.Summary
{
    public class TolidSummaryBusiness : ITolidSummary
    {
        public TolidSummaryBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        public Guid Guid { get; set; }
        public int Id2 { get; set; }
        public DateTime Modified { get; set; } = DateTime.Now;
        public string Description { get; set; } = "";
        public DateTime DateM { get; set; } = DateTime.Now;
        /// <summary>
        /// Worked out from DateM through Calendar.MiladiToShamsi on every read, so it is never
        /// stored apart from DateM.
        /// </summary>
        public string DateSh => Calendar.MiladiToShamsi(this.DateM);
        public Guid CashierGuid { get; set; }
        public bool Status { get; set; } = true;
        public string ContextGuid { get; set; }
        public IReadOnlyList<TolidSummaryDetailBusiness> ListTolidDet
        {
            get
            {
                var _this = this;
                // Each read drops null entries and swaps the backing field for a new filtered
                // list, or for an empty list when it was null. Callers therefore never see null,
                // and a list read earlier is not updated by later Add or Remove calls.
                _this._listTolidDet = _this._listTolidDet?.Where(p => p != null).ToList()?? new List<TolidSummaryDetailBusiness>();
                return _this._listTolidDet;
            }
        }
        /// <summary>
        /// The backing list is mutated directly by AddRangeToDetList, AddToDetList and
        /// RemoveFromListDet and stays null until one of them or the getter first runs.
        /// </summary>
        List<TolidSummaryDetailBusiness> _listTolidDet;

        public Task<int> NextNumberAsync(CancellationToken token, string tranName) => ClsCache.GetCache(ContextGuid).CacheRepository.TolidSummary.NextNumberAsync(token, tranName);

        public static Task<IEnumerable<TolidSummaryReportBusiness>> GetAllAsync(string contextGuid, TolidSummaryFilter filter, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.TolidSummary.GetAllAsync(filter, token, tranName);
        }

        public static Task<TolidSummaryBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.TolidSummary.GetAsync(guid, token, tranName);
        }

        public async Task<ReturnedSaveFuncInfo> RemoveAsync(EnSystem system, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            // An empty tranName means this call owns the transaction. It makes a fresh name,
            // begins the transaction, and in finally commits or rolls back through
            // TransactionDestiny based on HasError.
            bool autoCommit = string.IsNullOrEmpty(tranName);
            if (autoCommit) tranName = Guid.NewGuid().ToString();
            try
            {
                if (autoCommit) ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                // Linked TolidBusiness records are removed before the summary row, in the same
                // transaction, and the first error stops the loop so nothing further is removed.
                foreach (TolidSummaryDetailBusiness item in ListTolidDet)
                {
                    // Details with no TolidGuid, or with Guid.Empty, have nothing linked and are
                    // skipped.
                    if (item?.TolidGuid is Guid guid && guid != Guid.Empty)
                    {
                        var tolid = await TolidBusiness.GetAsync(ContextGuid, guid, token, tranName);
                        if (tolid != null) ret.AddReturnedValue(await tolid.RemoveAsync(system, 10, token, tranName: tranName));
                        if (ret.HasError) return ret;
                    }
                }
                if (ret.HasError) return ret;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.TolidSummary.RemoveAsync(this.Guid, tryCount, token, tranName));
                if (ret.HasError) return ret;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoCommit) ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }

        /// <summary>
        /// Static and created with count 1, so every instance shares this one gate around
        /// SaveAsync.
        /// </summary>
        static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        public void AddRangeToDetList(List<TolidSummaryDetailBusiness> detList, bool clearList)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // A null or empty detList leaves the list untouched even when clearList is
                    // true. Otherwise items are appended as given, without the Guid check that
                    // AddToDetList applies.
                    if (detList != null && detList.Count > 0)
                    {
                        if (clearList) _listTolidDet?.Clear();
                        if (_listTolidDet == null) _listTolidDet = new List<TolidSummaryDetailBusiness>();
                        _listTolidDet.AddRange(detList);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }
        
        public void AddToDetList(TolidSummaryDetailBusiness item)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (item == null) return;
                    if (_listTolidDet == null) _listTolidDet = new List<TolidSummaryDetailBusiness>();
                    // An item whose Guid already appears in the list is ignored, so adding the
                    // same detail twice keeps a single entry.
                    if (_listTolidDet.All(p => p.Guid != item.Guid)) _listTolidDet.Add(item);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }
        public void RemoveFromListDet(Guid detGuid)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (_listTolidDet == null) _listTolidDet = new List<TolidSummaryDetailBusiness>();
                    TolidSummaryDetailBusiness det = _listTolidDet.FirstOrDefault(p => p.Guid == detGuid);
                    if (det != null)
                    {
                        // The matched detail is disposed before it leaves the list. An unknown
                        // detGuid does nothing.
                        det.Dispose();
                        _listTolidDet.Remove(det);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }

        public Task<List<TolidSummaryDetailBusiness>> GetAllDetListAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            // Uses the contextGuid argument rather than this instance's ContextGuid and passes
            // this summary and its DateM to the repository.
            return ClsCache.GetCache(contextGuid).CacheRepository.TolidSummary.GetAllAsync(this, DateM, token, tranName);
        }

        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync()
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // Checks do not stop at the first failure. An empty detail list, an empty
                // Description and every detail's own errors all add up in one result.
                if (ListTolidDet?.Any() != true) res.AddError("هیچ داده ای جهت ثبت وجود ندارد");
                if (string.IsNullOrEmpty(Description)) res.AddError("لطفا شرح را وارد نمایید");
                foreach (var item in ListTolidDet)
                {
                    res.AddReturnedValue(await item.CheckValidationAsync());
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }


        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = default, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            bool transactionHasBeenCreated = false;
            var cache = ClsCache.GetCache(ContextGuid);
            try
            {
                // Entry goes through the shared semaphore via GaurdAsync, with awaitOnSemaphore
                // and a 60000 value. The returned object's Token is checked first, and a cancelled
                // token returns before any transaction starts.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "TolidSummaryBusiness/SaveAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();

                    if (autoTran) ret.AddReturnedValue(await cache.AccDatabaseManager.BeginTransactionAsync(tranName, 300000));
                    transactionHasBeenCreated = true;
                    ret.AddReturnedValue(await CheckValidationAsync());
                    if (ret.HasError) return ret;
                    // Each detail's TolidBusiness is regenerated before the summary is saved, so
                    // the TolidGuid values written with the summary already point at the new
                    // records.
                    foreach (var item in ListTolidDet)
                    {
                        ret.AddReturnedValue(await GenerateTolidAsync(item, system, token, tranName));
                        if (ret.HasError) return ret;
                    }
                    // A number is drawn only for a new summary, one whose Id2 is 0 or less.
                    // Re-saving keeps the existing Id2.
                    if (this.Id2 <= 0) this.Id2 = await this.NextNumberAsync(token, tranName);
                    ret.AddReturnedValue(await cache.CacheRepository.TolidSummary.SaveAsync(this, tryCount, token, tranName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran & transactionHasBeenCreated) ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }

        private async Task<ReturnedSaveFuncInfo> GenerateTolidAsync(TolidSummaryDetailBusiness item, EnSystem system, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var prdInfo = await ProductBusiness.GetAsync(ContextGuid, item.ProductGuid, token);
                // A product that is missing or has no TolidFormulaGuid returns an empty result.
                // That counts as success: nothing is generated and item.TolidGuid keeps its old
                // value.
                if (prdInfo?.TolidFormulaGuid == null || prdInfo.TolidFormulaGuid == Guid.Empty) return res;
                var tolidFormula = await TolidFormulaBusiness.GetAsync(ContextGuid, prdInfo.TolidFormulaGuid.Value, token, tranName);
                if (tolidFormula == null) return res;

                // Builds a new TolidBusiness under a new Guid from the formula and ProducedAmount,
                // carrying over this summary's Description.
                var tolid = await TolidBusiness.GenerateToliBusiness(ContextGuid, system, tolidFormula, item.ProducedAmount, false, token, tranName, Guid.NewGuid(), Description);
                res.AddReturnedValue(await tolid.SetTolidBalanceAsync(item.ProducedAmount, system, token, tranName));
                if (res.HasError) return res;
                var sumMavad = await tolid.GetMavadSumAsync(system, token, tranName);
                var sumExport = await tolid.GetExportSumAsync(system, token, tranName);
                // An adjustment is added only when HazineSum plus the materials sum differs from
                // the export sum. For example, HazineSum 100 and sumMavad 400 give 500, and
                // against sumExport 450 SetTolidAdjustAsync is called, while 500 against 500 skips
                // it.
                if (tolid.HazineSum + sumMavad != sumExport) res.AddReturnedValue(await tolid.SetTolidAdjustAsync(system, token, tranName));
                res.AddReturnedValue(await tolid.SaveAsync(system, token, tranName: tranName));
                if (res.HasError) return res;
                // The new record is saved before the previously linked one is removed, so a failed
                // save leaves the old link in place.
                if (item?.TolidGuid is Guid guid && guid != Guid.Empty)
                {
                    TolidBusiness tolidBusiness = await TolidBusiness.GetAsync(ContextGuid, guid, token, tranName);
                    if (tolidBusiness != null) res.AddReturnedValue(await tolidBusiness.RemoveAsync(system, 10, token, tranName: tranName));
                    if (res.HasError) return res;
                }
                // The detail is pointed at the new record only after every step above succeeded.
                item.TolidGuid = tolid.Guid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

    }
}
