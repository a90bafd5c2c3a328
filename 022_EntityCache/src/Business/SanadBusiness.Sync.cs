/*
 * Moves vouchers between the local cache and the server. A voucher is mapped to its web form and
 * queued on its context's cache, and the server's save and delivery answers are written back
 * through the voucher repository. Vouchers the server has not confirmed are sent again, with a cap
 * on how many sends run at once. The two answer methods open a transaction only when tranName is
 * empty, and finish it in finally, where HasError decides the outcome. Apart from the mapping
 * call, the methods catch exceptions and return them inside the result instead of throwing.
 */
using EntityCache.Mapping.BusinessMappers.Sanad;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// Sending vouchers to the server and storing the server's answers, on the pattern of the
    /// other synced business objects: a transaction is opened and closed here only when the caller
    /// gives no tranName.
    /// </summary>
    public partial class SanadBusiness
    {
        public Task<WebSanad> ToWebItemAsync(CancellationToken token = default, string tranName = "")
        {
            // The mapper fills a new WebSanad from this voucher under the given tranName.
            // Send2ServerAsync passes no tranName, so the default empty one is used.
            return SanadMapper.Instance.MapAsync(ContextGuid, this, new WebSanad(), tranName, token);
        }

        /// <summary>
        /// Queues the voucher for the server; the answer comes back through SetSaveResultAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                var cache = ClsCache.GetCache(ContextGuid);
                // A missing cache and a cache whose buffer is off give the same error, and no
                // mapping is done in either case.
                if (cache == null || !cache.BufferEnable)
                    return ret.AddError(system, "کش آنلاین نیست");
                // The request carries a one-item list, so each call queues only this voucher.
                var request = WebSanad.GenerateSaveRequest(new List<WebSanad> { await ToWebItemAsync(token) });
                ret.AddReturnedValue(await cache.SendData(request, priority));
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is recorded in the result without being logged, unlike other
                // exceptions.
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token = default, short tryCount = 10, string tranName = "")
        {
            // An empty tranName means this call owns the transaction: a fresh Guid names it, it is
            // begun here and it is finished in finally.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ISanad.SetSaveResult(item, token, tryCount, tranName));
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            // Same ownership rule as SetSaveResultAsync: only a transaction named and begun here
            // is finished here.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ISanad.SetDeliveryAsync(del, token, tryCount, tranName));
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }

        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName = "", short maxParalelTask = 5)
        {
            // Uses the contextGuid argument, not this instance's ContextGuid.
            return ResendNotSentsAsync(contextGuid, token, tranName, maxParalelTask);
        }

        /// <summary>
        /// Sends again every voucher the server has not confirmed, at most maxParalelTask at a
        /// time; vouchers already delivered or cancelled are skipped.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token, string tranName = "", short maxParalelTask = 5)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var cache = ClsCache.GetCache(contextGuid);
                if (cache == null || !cache.BufferEnable)
                    return ret.AddError(EnSystem.Server, "کش آنلاین نیست");
                // A null list from the repository is treated as empty, so nothing is sent and
                // WhenAll gets an empty list.
                var all = await cache.CacheRepository.ISanad.GetAllNotSentAsync(token, tranName) ?? new List<Guid>();
                var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                foreach (var guid in all)
                {
                    // Cancellation is checked before each lookup, and this return does not wait
                    // for sends already in the list.
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    var sanad = await cache.CacheRepository.ISanad.GetFromDbAsync(guid, Document.Sanad, token, tranName);
                    // Vouchers that can no longer be read from the database are skipped as well.
                    if (sanad == null || sanad.ServerStatus == ServerStatusForClient.Delivered || sanad.ServerStatus == ServerStatusForClient.Canceled)
                        continue;
                    tasks.Add(sanad.Send2ServerAsync(token, EnSystem.Client, Priority.Normal));
                    // Math.Max keeps the cap at least 1, so zero or a negative value still allows
                    // one send. With 5, adding the fifth send waits for any one to finish and
                    // removes it, so at most 5 sends are pending at a time.
                    if (tasks.Count >= Math.Max((short)1, maxParalelTask))
                    {
                        var done = await Task.WhenAny(tasks);
                        ret.AddReturnedValue(await done);
                        tasks.Remove(done);
                    }
                }
                // The sends still pending, always fewer than the cap, are awaited together and
                // their results merged.
                ret.AddReturnedValue(await Task.WhenAll(tasks));
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
