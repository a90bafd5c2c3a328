/*
 * Applies a server's save response to this product attribute and stores it through the cache
 * repository, under the shared database semaphore. When the caller passes no transaction name, it
 * opens its own transaction and settles it in finally.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    public partial class ProductAttributeBusiness
    {
        /// <summary>
        /// Records the server's answer to a save of this attribute (ServerSuccess or ServerFail, its
        /// messages and the host reference) and stores the attribute again locally, without sending it.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token = default,
            short tryCount = 10, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            // A null response, or one whose Guid differs from this attribute's, returns an empty
            // result and changes nothing.
            if (item == null || item.Guid != Guid)
                return ret;

            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = System.Guid.NewGuid().ToString();
            var transactionHasBeenCreated = false;
            try
            {
                // The guard waits up to 60000 for the semaphore, and disposing it releases the
                // semaphore, including on the cancelled early return.
                using (var semaphoreSlim = await _databaseSemaphore.GaurdAsync(true, "ProductAttributeBusiness/SetSaveResultAsync", 60000, token))
                {
                    if (semaphoreSlim.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    // Set even when the caller owns the transaction, but finally also requires
                    // autoTran, so only a transaction begun here is settled.
                    transactionHasBeenCreated = true;

                    HostRefrenced = item.HostRefrenced;
                    ServerStatus = item.SaveResultStatus ? ServerStatusForClient.ServerSuccess : ServerStatusForClient.ServerFail;
                    DeliveryMessage = item.Message;
                    DeliveryShortMessage = item.Shortmessage;
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ProductAttributeRepository.SaveAsync(this, tryCount, token, tranName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Recording the exception makes HasError true, so finally settles the transaction
                // as failed.
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
            }

            return ret;
        }
    }
}
