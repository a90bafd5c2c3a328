/*
 * Removes a stored payment and everything derived from it. The delete checks run before any
 * transaction, then four steps run in order inside one transaction: the repository row, the
 * detail-cover articles, the cheque statuses and the voucher rows. Each step returns early once
 * the shared result holds an error. The finally block settles the transaction and clears the
 * cached item.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public partial class PardakhtBusiness
    {
        /// <summary>
        /// Deletes this payment after the delete checks: the row leaves the repository, its
        /// articles the detail cover, its cheques take the cancel path of UpdateCheckStatusAsync,
        /// and its voucher loses the rows this payment made. A transaction is opened and closed
        /// here only when the caller gives no tranName.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(EnSystem system, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            using var monitor = new JaegerMonitor(nameof(RemoveAsync));
            // A failed check returns here, before any transaction is opened, so nothing needs
            // settling.
            var ret = await CheckValidationAsync(system, true, tranName, null, token);
            if (ret.HasError) return ret;

            var autoCommit = string.IsNullOrEmpty(tranName);
            if (autoCommit) tranName = Guid.NewGuid().ToString();
            try
            {
                if (autoCommit)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.OK);
                // Returning here still passes through the finally block, which settles the named
                // transaction as failed.
                if (ret.HasError) return ret;

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IPardakht.RemoveAsync(Guid, tryCount, token, tranName), ReturnedState.OK);
                if (ret.HasError) return ret;

                // The cover step is skipped without error when the cache or its detail cover is
                // null.
                if (ClsCache.GetCache(ContextGuid)?.CacheRepository?.ViewSanadDetailCover != null)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ViewSanadDetailCover
                        .RemoveArticlesAsync(Guid, Document.Pardakht, token, tranName), ReturnedState.OK);
                if (ret.HasError) return ret;

                ret.AddReturnedValue(await UpdateCheckStatusAsync(system, true, token, tranName), ReturnedState.OK);
                if (ret.HasError) return ret;

                // A temp payment, or one with no voucher number, has no voucher to clean. A
                // voucher that cannot be loaded is skipped without error.
                if (!IsTemp && SanadNo > 0)
                {
                    var sanad = await SanadBusiness.GetAsync(ContextGuid, SanadNo, token, tranName);
                    if (sanad != null)
                        ret.AddReturnedValue(await sanad.RemoveAsync(system, tryCount, tranName, token,
                            new Tuple<Document, Guid>(Document.Pardakht, Guid)), ReturnedState.OK);
                }
            }
            catch (Exception ex)
            {
                // Every exception, cancellation included, is kept in the result, so the finally
                // block rolls back.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // The commit or rollback outcome joins the result, so a failed commit also stops
                // the cache clear below.
                if (autoCommit)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true), ReturnedState.OK);
                // Fire-and-forget: the cached copy is dropped only after success, and this call
                // does not await it.
                if (!ret.HasError)
                    _ = ClsCache.GetCache(ContextGuid).CacheRepository.IPardakht.ClearCachedItemAsync(Guid, token, "");
            }
            return ret;
        }
    }
}
