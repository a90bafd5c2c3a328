/*
 * Re-sends the cheque operation records that the local cache repository reports as not yet sent to
 * the server, keeping the number of concurrent sends bounded. It looks up the cache for the
 * context, loads the not-sent guids, and reloads each record from the database. Records already
 * marked delivered are skipped. Every other guid is passed to the repository's SendToServerAsync,
 * and the results of all sends are merged into one ReturnedSaveFuncInfo. Cancellation is checked
 * between steps, and each check returns a cancelled error.
 */
using EntityCache.Core.Repository;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using static EntityCache.Business.Entities.ClsEntityCache;
using static EntityCache.Business.Entities.ClsEntityCacheExtention;
using static PacketParser.BusinessLayer.ExMethods;


namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeShOperationBusiness : IChequeShOperation, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext, ISyncFromClient2Server<ChequeShOperationBusiness>, IDeliverableEntity, IEditableDelivery
    {

        /// <summary>
        /// Resend NotSents Async
        /// </summary>
        /// <param name="maxparalelTask">تعداد تسک های همزمان</param>
        /// <param name="token"></param>
        /// <param name="contextGuid"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public async static Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, short maxparalelTask, CancellationToken token, string tranName)
        {
            // lineNumber marks how far the method got, so the general catch can log the failing
            // stage: 0 before the cache checks, 5 after them, 6 once the guids are loaded.
            int lineNumber = 0; ReturnedSaveFuncInfo returnedValue = new ReturnedSaveFuncInfo();
            using var jMonitor8 = new JaegerMonitor();
            try
            {
                if (token.IsCancellationRequested) { return returnedValue.AddErrorTokenIsCancelled(); }
                var cache = ClsCache.GetCache(contextGuid);
                if (cache is null) { return returnedValue.AddError(EnSystem.General, "ارتباط با سرور برقرار نیست!"); }
                // A cache whose source is WebApi gets an empty result, and nothing is resent.
                if (cache.Source == ENSource.WebApi) return returnedValue;
                lineNumber = 5;
                if (token.IsCancellationRequested) { return returnedValue.AddErrorTokenIsCancelled(); }

                if (cache.CacheRepository.ChequeShOperation is null) { throw new NullReferenceException("ClsCache.GetCache(contextGuid) .CacheRepository.ChequeMOperation is null"); }
                // A null list from the repository becomes an empty one, so null and empty both end
                // in the empty result below.
                var guidList = await cache.CacheRepository.ChequeShOperation.GetAllNotSentAsync(token, tranName) ?? new List<Guid>();
                lineNumber = 6;
                if (token.IsCancellationRequested) { return returnedValue.AddErrorTokenIsCancelled(); }
                if (guidList == null || !guidList.Any())
                {
                    return returnedValue;
                }
                else
                {
                    if (token.IsCancellationRequested) { return returnedValue.AddErrorTokenIsCancelled(); }
                    List<Task<ReturnedSaveFuncInfo>> sendTasks = new List<Task<ReturnedSaveFuncInfo>>() { };
                    int count = 0;
                    if (guidList != null && guidList.Any())
                    {
                        foreach (var item in guidList)
                        {
                            if (token.IsCancellationRequested) { return returnedValue.AddErrorTokenIsCancelled(); }
                            count++;
                            // A guid whose record can no longer be loaded is skipped without any
                            // message.
                            var obj = await GetFromDatabaseAsync(contextGuid, item, token, tranName);
                            if (obj == null)
                                continue;
                            // Saved and Reaved both count as delivered, so the record gets an
                            // information entry instead of a send.
                            if (obj.ServerStatus == ServerStatusForClient.Saved || obj.ServerStatus == ServerStatusForClient.Reaved)
                            {
                                returnedValue.AddInformation("current status on database is delivered!\r\n" +
                                  $"EntityType: {nameof(ChequeShOperation)} \r\n" +
                                  $"EntityGuid:{obj?.Guid ?? Guid.Empty}");
                                continue;
                            }

                            if (token.IsCancellationRequested) { return returnedValue.AddErrorTokenIsCancelled(); }
                            // The token is passed to Task.Run too. If it is cancelled before the
                            // task starts, awaiting the task throws OperationCanceledException,
                            // which the first catch handles.
                            sendTasks.Add(Task.Run(() => cache.CacheRepository.ChequeShOperation.SendToServerAsync(item, ENHubConnectionType.Tempral, enTimelyInform.Timely, string.Empty, token, tranName), token));
                            // This is the throttle. With maxparalelTask 3, adding the third task
                            // awaits whichever finishes first, merges its result and removes it,
                            // leaving two running. A value of 0 or less makes every send finish
                            // before the next one starts.
                            if (sendTasks.Count >= maxparalelTask)
                            {
                                var runTask = await Task.WhenAny(sendTasks);
                                returnedValue.AddReturnedValue(await runTask);
                                sendTasks.Remove(runTask);
                            }
                        }
                    }
                    // The remaining tasks are awaited together. With an empty list this completes
                    // at once.
                    returnedValue.AddReturnedValue(await Task.WhenAll(sendTasks));

                    if (token.IsCancellationRequested) { return returnedValue.AddErrorTokenIsCancelled(); }
                    sendTasks = null;
                }
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is added to the result without being logged, unlike other
                // exceptions.
                returnedValue.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"Line:{lineNumber}");
                returnedValue.AddReturnedValue(ex);
            }
            return returnedValue;
        }
    }
}
