/*
 * Persists one voucher, its articles and its cover rows within a caller-supplied transaction.
 * Results from each repository call are merged into one ReturnedSaveFuncInfo. The first call that
 * reports an error ends the save.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting.Sanad;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    internal partial class SanadPersistanceRepository
    {
        /// <summary>
        /// Stores a voucher inside the caller's transaction: the header row, then its articles. A manual
        /// voucher keeps its articles in Sanad_Det under its own Guid (as GetAsync reads them); any other
        /// voucher's articles go to the automatic table, after the articles stored for each source document
        /// (the voucher's own lines and autoSanadItemsForSave) are removed. The covers in lst replace
        /// those stored for their documents.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(string caller, SanadBusiness item, EnSystem system, int oldSanadNo,
            CancellationToken token, string tranName, IEnumerable<ViewSanadDetailCoverBusiness> lst,
            params Tuple<Document, Guid>[] autoSanadItemsForSave)
        {
            // A transaction name is required and missing one throws. The context is never disposed
            // here, so the transaction's owner ends it.
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // A null voucher is reported as an error in the result rather than thrown.
                if (item == null) return res.AddError("Sanad is null !!");
                var dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var row = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
                res.AddReturnedValue(await dbcontext.AddOrUpdateAsync(row, row.Guid).ConfigureAwait(false));
                // If the header row failed, no articles or covers are touched.
                if (res.HasError) return res;

                if (item.SanadType == SanadType.ManualVoucher)
                {
                    // Existing manual articles are removed even when the voucher now has no lines,
                    // so saving an empty manual voucher clears its articles.
                    res.AddReturnedValue(await _manualArticles.RemoveRangeAsync(item.Guid, Document.ManualSanad, token, tranName).ConfigureAwait(false));
                    if (!res.HasError && item.ListSanad_Det?.Any() == true)
                        res.AddReturnedValue(await _manualArticles.SaveRangeAsync(item.ListSanad_Det, item, token, tranName).ConfigureAwait(false));
                }
                else
                {
                    // Tuples compare by value, so Distinct keeps one pair per document. Two lines
                    // from the same invoice, plus that invoice again in autoSanadItemsForSave,
                    // give a single removal call.
                    var documents = (item.ListSanad_Det ?? new List<Sanad_DetBusiness>()).Select(d => Tuple.Create(d.AsType, d.AsGuid))
                        .Concat((autoSanadItemsForSave ?? Array.Empty<Tuple<Document, Guid>>()).Where(d => d != null))
                        .Distinct().ToList();
                    foreach (var doc in documents)
                    {
                        // The current lines are passed along with each document so the removal can
                        // take them into account.
                        res.AddReturnedValue(await _autoArticles.RemoveAutoArticlesAsync(doc.Item1, doc.Item2, item.ListSanad_Det, tranName, token).ConfigureAwait(false));
                        if (res.HasError) return res;
                    }
                    res.AddReturnedValue(await _autoArticles.SaveRangeAsync(caller, item, tranName, token).ConfigureAwait(false));
                }
                // Covers are handled only when some were given and every earlier step succeeded.
                if (res.HasError || lst?.Any() != true) return res;

                // Stored covers are cleared once for each distinct (AsGuid, AsTypeDocument) pair
                // before all of lst is saved.
                foreach (var doc in lst.Select(c => Tuple.Create(c.AsGuid, c.AsTypeDocument)).Distinct().ToList())
                {
                    res.AddReturnedValue(await _coverRepo.RemoveArticlesAsync(doc.Item1, doc.Item2, token, tranName).ConfigureAwait(false));
                    if (res.HasError) return res;
                }
                res.AddReturnedValue(await _coverRepo.SaveArticlesAsync(lst, token, tranName).ConfigureAwait(false));
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                // Errors other than cancellation are logged and recorded in the result rather than
                // thrown, so callers must check HasError.
                res.AddReturnedValue(ex);
            }
            return res;
        }
    }
}
