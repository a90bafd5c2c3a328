/*
 * Manages a production summary: a header (Id2, DateM, Description, CashierGuid) plus a private
 * list of TolidSummaryDetailBusiness lines. SaveAsync runs inside one transaction. It validates
 * the header and lines, then builds and saves a TolidBusiness for each line whose product has a
 * formula, and stores that record's Guid on the line. Finally it numbers the header if needed and
 * saves it. RemoveAsync deletes each line's linked TolidBusiness before deleting the summary row.
 * When tranName is empty, both methods open their own transaction and settle it through
 * ClsCache.TransactionDestiny. When a tranName is supplied, the caller settles it.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Tolid.Summary;
using PacketParser.Filters;
using Serilog;

#endregion

namespace EntityCache.Business.Accounting.Tolid.Summary
{
    public class TolidSummaryBusiness : ITolidSummary, PacketParser.Entities.Interfaces.IHasContext
    {
        /// <summary>
        /// This field is static, so every instance in every context shares it. SaveAsync passes it
        /// to GaurdAsync, so saves of all summaries compete for the same single slot.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        #region Private Fields

        #endregion

        #region Public Prop

        public Guid Guid { get; set; }
        public int Id2 { get; set; }
        public Guid CashierGuid { get; set; }
        /// <summary>
        /// Recomputed from DateM on every read; nothing is stored.
        /// </summary>
        public string DateSh => Calendar.MiladiToShamsi(DateM);

        public string ContextGuid { get; set; }
        #endregion
        private List<TolidSummaryDetailBusiness> _listTolidDet;

        /// <summary>
        /// Each read drops null entries, builds a new List and stores it back as the backing list.
        /// A missing list therefore becomes an empty one, and callers never see null. The returned
        /// list is the backing list only until the next read replaces it.
        /// </summary>
        public IReadOnlyList<TolidSummaryDetailBusiness> ListTolidDet => _listTolidDet =
            _listTolidDet?.Where(p => p != null)?.ToList()
            ?? new List<TolidSummaryDetailBusiness>();
        /// <summary>
        /// A new summary starts dated now, with Status true and an empty Description.
        /// CheckValidationAsync rejects the empty Description until it is filled in.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;
        public string Description { get; set; } = "";
        public DateTime DateM { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;
        public TolidSummaryBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Asks the repository for the next Id2 inside the given transaction. SaveAsync calls this
        /// only while Id2 is not yet positive.
        /// </summary>
        public Task<int> NextNumberAsync(CancellationToken token, string tranName)
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.TolidSummary.NextNumberAsync(token, tranName);
        }
        #region Static Methods   

        public static Task<IEnumerable<TolidSummaryReportBusiness>> GetAllAsync(string contextGuid,
            TolidSummaryFilter filter, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.TolidSummary.GetAllAsync(filter, token, tranName);
        }
        public static Task<TolidSummaryBusiness> GetAsync(string contextGuid, Guid guid,
            CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.TolidSummary.GetAsync(guid, token, tranName);
        }
        #endregion

        #region Public Methods      
        /// <summary>
        /// Deletes the summary and every TolidBusiness that its lines point to. With an empty
        /// tranName, a fresh Guid names a transaction that is opened here and settled in finally.
        /// Otherwise the caller's transaction is used and is not settled here.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(EnSystem system, short tryCount = 10,
            CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            var autoCommit = string.IsNullOrEmpty(tranName);
            if (autoCommit)
                tranName = Guid.NewGuid().ToString();
            try
            {
                if (autoCommit)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid)
                        .AccDatabaseManager.BeginTransactionAsync(tranName, 60000));

                // Lines without a TolidGuid are skipped, and a linked record that no longer loads
                // is ignored. The first failed removal returns before the summary row is touched.
                // Each removal uses a tryCount of 10, not the caller's value.
                foreach (var itemTol in ListTolidDet)
                {
                    if ((itemTol?.TolidGuid ?? Guid.Empty) != Guid.Empty)
                    {
                        var tol = await TolidBusiness.GetAsync(ContextGuid, itemTol.TolidGuid ?? Guid.Empty, token, tranName);
                        if (tol != null)
                            ret.AddReturnedValue(await tol.RemoveAsync(system, 10, token, tranName));
                        if (ret.HasError)
                            return ret;
                    }
                }
                if (ret.HasError)
                    return ret;
                // The summary row is removed last, after all its linked production records.
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid)
                    .CacheRepository.TolidSummary.RemoveAsync(Guid, tryCount, token, tranName));
                if (ret.HasError)
                    return ret;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // This runs even after an exception, so a transaction opened here always reaches
                // TransactionDestiny. ret.HasError tells it whether anything failed.
                if (autoCommit)
                    ret.AddReturnedValue(await ClsCache
                        .TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
            }
            return ret;
        }

        /// <summary>
        /// A null or empty detList does nothing, not even the clear: AddRangeToDetList(new
        /// List&lt;TolidSummaryDetailBusiness&gt;(), true) keeps the current lines. Unlike
        /// AddToDetList, there is no Guid check, so duplicates can be added. Null entries stay
        /// until the next ListTolidDet read drops them. Errors are logged and rethrown.
        /// </summary>
        public void AddRangeToDetList(List<TolidSummaryDetailBusiness> detList, bool clearList)
        {
            using (new JaegerMonitor())
                try
                {
                    if (detList == null || detList.Count <= 0)
                        return;
                    if (clearList)
                        _listTolidDet?.Clear();
                    if (_listTolidDet == null)
                        _listTolidDet = new List<TolidSummaryDetailBusiness>();
                    _listTolidDet.AddRange(detList);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
        }
        public void AddToDetList(TolidSummaryDetailBusiness item)
        {
            using (new JaegerMonitor())
                try
                {
                    if (item == null)
                        return;
                    if (_listTolidDet == null)
                        _listTolidDet = new List<TolidSummaryDetailBusiness>();
                    // A line whose Guid is already present is ignored, so adding the same line
                    // twice keeps only one copy.
                    if (_listTolidDet.All(p => p.Guid != item.Guid))
                        _listTolidDet.Add(item);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
        }
        /// <summary>
        /// An unknown Guid leaves the list unchanged. A matching line is disposed before it is
        /// removed, so it must not be used afterwards.
        /// </summary>
        public void RemoveFromListDet(Guid detGuid)
        {
            using (new JaegerMonitor())
                try
                {
                    if (_listTolidDet == null)
                        _listTolidDet = new List<TolidSummaryDetailBusiness>();
                    var det = _listTolidDet.FirstOrDefault(p => p.Guid == detGuid);
                    if (det != null)
                    {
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

        /// <summary>
        /// The contextGuid argument selects the cache, not this object's ContextGuid. The
        /// repository receives this summary and its DateM.
        /// </summary>
        public Task<List<TolidSummaryDetailBusiness>> GetAllDetListAsync(string contextGuid,
            CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.TolidSummary.GetAllAsync(this, DateM, token, tranName);
        }
        /// <summary>
        /// Collects every problem instead of stopping at the first one: an empty line list, an
        /// empty Description, and each line's own check. An empty list adds one error and skips the
        /// loop. Exceptions become errors in the result instead of being thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync()
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (!(ListTolidDet?.Any() ?? false))
                    res.AddError("هیچ داده ای جهت ثبت وجود ندارد");
                if (string.IsNullOrEmpty(Description))
                    res.AddError("لطفا شرح را وارد نمایید");
                foreach (var itemDet in ListTolidDet)
                {
                    res.AddReturnedValue(await itemDet.CheckValidationAsync());
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }
        /// <summary>
        /// Steps run in a fixed order: take the guard, open the transaction, validate, generate a
        /// production record per line, then number and save the header. A failed validation or line
        /// therefore returns before Id2 is drawn or the summary is written. awaitOnSemaphore goes
        /// to GaurdAsync, and tryCount is used only for the header save.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = default, bool awaitOnSemaphore = true,
            short tryCount = 10, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var transactionHasBeenCreated = false;
            try
            {
                // The guard lives for the whole using block. If dis.Token is cancelled, the save
                // ends before any transaction is opened.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "TolidSummaryBusiness/SaveAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager
                            .BeginTransactionAsync(tranName, 300000));
                    // This flag stays false when the guard throws or cancellation returns first,
                    // so finally then skips TransactionDestiny.
                    transactionHasBeenCreated = true;


                    ret.AddReturnedValue(await CheckValidationAsync());
                    if (ret.HasError)
                        return ret;
                    // Each line gets its production record before the header is saved, because
                    // GenerateTolidAsync writes the new record's Guid into the line's TolidGuid.
                    // The lines thus carry their new links when the summary is saved.
                    foreach (var item in ListTolidDet)
                    {
                        ret.AddReturnedValue(await GenerateTolidAsync(item, DateM, system, token,tranName));
                        if (ret.HasError) 
                            return ret;
                    }

                    // A new summary with Id2 0 draws the next number inside the same transaction.
                    // A resaved summary, for example Id2 12, keeps 12.
                    if (Id2 <= 0)
                        Id2 = await NextNumberAsync(token, tranName);
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid)
                        .CacheRepository.TolidSummary.SaveAsync(this, tryCount, token, tranName));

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
                    ret.AddReturnedValue(await ClsCache
                        .TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
            }

            return ret;
        }

        /// <summary>
        /// Builds, balances and saves a fresh production record for one line, then removes the
        /// record the line pointed to and points the line at the new one. If the product has no
        /// formula, or the formula no longer loads, this returns an empty result. SaveAsync then
        /// moves on and the line keeps its old TolidGuid.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> GenerateTolidAsync(TolidSummaryDetailBusiness item, DateTime masterDate, EnSystem system, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                //تعریف کارت فنی
                var prd = await ProductBusiness.GetAsync(ContextGuid, item.ProductGuid, token);
                if ((prd?.TolidFormulaGuid ?? Guid.Empty) == Guid.Empty)
                    return res;
                var formula = await TolidFormulaBusiness.GetAsync(ContextGuid, prd.TolidFormulaGuid.Value, token, tranName);
                if (formula == null)
                    return res;
                // The new record gets a new Guid, the line's ProducedAmount, the summary's
                // Description and masterDate.
                var tolid = await TolidBusiness.GenerateToliBusiness(ContextGuid, system, formula, item.ProducedAmount, false, token, tranName, Guid.NewGuid(), Description, masterDate);
                res.AddReturnedValue(await tolid.SetTolidBalanceAsync(item.ProducedAmount, system, token, tranName));
                if (res.HasError)
                    return res;
                var sumMavad = await tolid.GetMavadSumAsync(system, token, tranName);
                var sumExport = await tolid.GetExportSumAsync(system, token, tranName);
                // Adjusts the record when HazineSum plus the GetMavadSumAsync total differs from
                // GetExportSumAsync. Example: 100 + 400 = 500 against an export sum of 480, so
                // SetTolidAdjustAsync runs. With an export sum of 500 the adjustment is skipped.
                if ((tolid.HazineSum + sumMavad) != sumExport)
                    res.AddReturnedValue(await tolid.SetTolidAdjustAsync(system, token, tranName));
                res.AddReturnedValue(await tolid.SaveAsync(system, token, tranName: tranName));
                if (res.HasError)
                    return res;
                // The old record is removed only after the new one is saved, so a failure before
                // this point leaves the line's old link and record in place. TolidGuid is changed
                // only after both steps succeed.
                if ((item?.TolidGuid ?? Guid.Empty) != Guid.Empty)
                {
                    var oldTOl = await TolidBusiness.GetAsync(ContextGuid, item.TolidGuid ?? Guid.Empty, token, tranName);
                    if (oldTOl != null)
                        res.AddReturnedValue(await oldTOl.RemoveAsync(system, 10, token, tranName));
                    if (res.HasError)
                        return res;
                }
                item.TolidGuid = tolid.Guid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        #endregion


    }
}
