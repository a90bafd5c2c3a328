/*
 * Re-sends sanad status report records that the context's cache repository lists as not sent, by
 * loading each one from the database and saving it again with a cap on how many saves run at once.
 * Control runs from the repository's not-sent guid list, through a per-guid load and skip check,
 * into Task.Run saves throttled by maxParalelTask. Every outcome, exceptions included, is merged
 * into one ReturnedSaveFuncInfo, which the finally block uses to mark the context's send-status
 * descriptor as failed or succeeded. The token is checked between most steps, so a cancel returns
 * early with a cancellation error.
 */
using EntityCache.Core;
using EntityCache.Core.Report;
using EntityCache.Interfaces.Sync;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Report
{
    public partial class SanadStatusReportBusiness : Core.BaseBusiness<SanadStatusReportBusiness>, IHasContext,
        ISanadStatusReport, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, ISyncFromClient2Server<SanadStatusReportBusiness>, IDeliverableEntity, IEditableDelivery
    {
        /// <summary>
        /// maxParalelTask caps pending saves; with 0 or a negative value the throttle check is true
        /// after every add, so each save is awaited before the next guid is loaded.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token, string tranName = "", short maxParalelTask = 16)
        {
            using var jwMon = new JaegerMonitor();
            var returnInfo = new ReturnedSaveFuncInfo();
            // The descriptor is null when there is no cache or no SendData2ServerInstance, so
            // every progress update below is guarded by a null check.
            var sendResendNotSentsAsyncStatus = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.Desc;
            try
            {
                if (sendResendNotSentsAsyncStatus != null)
                {
                    sendResendNotSentsAsyncStatus.ShortMessage = "در حال ارسال وضعیت اسناد";
                    sendResendNotSentsAsyncStatus.Status = SyncStatus.Queue;
                    // FinalStatus points at the same object this method keeps filling, so
                    // observers see results as they are merged.
                    sendResendNotSentsAsyncStatus.FinalStatus = returnInfo;
                    sendResendNotSentsAsyncStatus.Group = SyncPart.Accounting_Sanads;
                }

                if (token.IsCancellationRequested)
                    return returnInfo.AddErrorTokenIsCancelled();


                // The `is var` pattern always matches; the real test is the null check, which also
                // catches a missing cache because of the `?.`, so the unguarded GetCache call
                // below only runs with a cache present.
                if (ClsCache.GetCache(contextGuid)?.BufferCancellationToken  is var bufferCancellationTokenOld && bufferCancellationTokenOld == null)
                    return returnInfo.AddError(EnSystem.WebService, "ارتباط با سرور برقرار نیست!");

                if (token.IsCancellationRequested)
                    return returnInfo.AddErrorTokenIsCancelled();

                

                var repo = ClsCache.GetCache(contextGuid).CacheRepository.SanadStatusReport;
                if (repo is null)
                    throw new NullReferenceException(nameof(repo));
                var notSentsGuid = await repo.GetAllNotSentAsync(token, tranName) ?? new();

                if (sendResendNotSentsAsyncStatus != null)
                    sendResendNotSentsAsyncStatus.TotalCount = notSentsGuid?.Count ?? 0;

                if (token.IsCancellationRequested)
                    return returnInfo.AddErrorTokenIsCancelled();

                // With nothing pending the method returns only an information message, and the
                // count in it is 0.
                if (notSentsGuid is null || !notSentsGuid.Any())
                    return returnInfo.AddInformation($"وضعیت اسناد سینک هستند تعداد سینک شده:{notSentsGuid?.Count ?? 0}");

                if (token.IsCancellationRequested)
                    return returnInfo.AddErrorTokenIsCancelled();

                var batchSave = new System.Collections.Generic.List<Task<ReturnedSaveFuncInfo>>();
                int fncCounter = 0;
                
                if (notSentsGuid is not null && notSentsGuid.Any())
                    foreach (var guid in notSentsGuid)
                    {

                        if (token.IsCancellationRequested)
                            return returnInfo.AddErrorTokenIsCancelled();

                        // Counts guids visited, not saves: with 3 guids where the second is
                        // missing from the database, Count ends at 3 after 2 saves.
                        fncCounter++;

                        var obj = await SanadStatusReportBusiness.GetFromDatabaseAsync(contextGuid, guid, token, tranName);
                        if (obj == null)
                            continue;
                        
                        if (sendResendNotSentsAsyncStatus != null)
                        {
                            sendResendNotSentsAsyncStatus.ShortMessage = $"داده جاری:{obj.Name}";
                            sendResendNotSentsAsyncStatus.Count = fncCounter;
                        }
                        if (token.IsCancellationRequested)
                            return returnInfo.AddErrorTokenIsCancelled();

                        // Records the server has already received or delivered are not saved
                        // again; only an information note is added.
                        if (obj.ServerStatus == ServerStatusForClient.ReciveFromClient || obj.ServerStatus == ServerStatusForClient.Delivered)
                        {
                            returnInfo.AddInformation(
                                $"current status on database is delivered!\r\nEntityType: SanadStatusReport \r\n" +
                                $"EntityGuid:{obj?.Guid ?? Guid.Empty}\r\n" +
                                $"EntityDesc:{obj?.Name}");
                            continue;
                        }

                        if (token.IsCancellationRequested)
                            return returnInfo.AddErrorTokenIsCancelled();

                        // Each save runs on the thread pool, and every task merges its result into
                        // the same shared returnInfo.
                        batchSave.Add(Task.Run(async () =>
                        {
                            

                            if (token.IsCancellationRequested)
                                return returnInfo.AddErrorTokenIsCancelled();

                            var resSave = await obj.SaveOnDatabaseAsync(contextGuid, token, tranName); 

                            if (token.IsCancellationRequested)
                                return returnInfo.AddErrorTokenIsCancelled();
                            
                            return returnInfo.AddReturnedValue(resSave);
                        }));

                        // When the pending count reaches the cap, one finished task is awaited,
                        // merged and removed. With the default 16, the 16th add triggers a wait
                        // that drops the count to 15, so no more than 16 saves are ever pending.
                        if (batchSave.Count >= maxParalelTask)
                        {
                            var resTask = await Task.WhenAny(batchSave);
                            returnInfo.AddReturnedValue(await resTask);
                            batchSave.Remove(resTask);
                        }
                    }

                // Awaits the saves still pending after the loop and merges their results as one
                // array.
                var allSave = await Task.WhenAll(batchSave);
                returnInfo.AddReturnedValue(allSave);
                if (token.IsCancellationRequested)
                    return returnInfo.AddErrorTokenIsCancelled();

                batchSave = null;

            }
            catch (Exception exc)
            {
                // The exception is logged and merged into returnInfo, so HasError in the finally
                // block can reflect it.
                Serilog.Log.Error(exc,"");
                returnInfo.AddReturnedValue(exc);
            }
            finally
            {
                // The finally block also runs on the early cancellation returns, so the final
                // status always follows returnInfo.HasError.
                if (sendResendNotSentsAsyncStatus != null)
                {
                    if (returnInfo.HasError)
                    {
                        sendResendNotSentsAsyncStatus.ShortMessage = "با شکست مواجه شد";
                        sendResendNotSentsAsyncStatus.Status = SyncStatus.Fail;
                    }
                    else
                    {
                        sendResendNotSentsAsyncStatus.ShortMessage = "با موفقیت انجام شد.";
                        sendResendNotSentsAsyncStatus.Status = SyncStatus.Success;
                    }
                }

            }

            return returnInfo;
        }
    }
}
