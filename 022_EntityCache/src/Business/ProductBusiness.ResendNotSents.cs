/*
 * Re-sends to the server every product that the context's cache repository reports as not sent,
 * and reports progress through an optional progress object. The method takes a semaphore, asks the
 * repository for the unsent product guids, and loads each product from the database. It skips
 * missing or already delivered products and starts Send2ServerAsync for the rest, keeping no more
 * than maxParalelTask sends running at once. All results and exceptions are merged into one
 * ReturnedSaveFuncInfo. The finally block releases the semaphore and sets the progress status from
 * result.HasError.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Cache.Repository.Accounting;
using EntityCache.Core;
using EntityCache.Interfaces;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public partial class ProductBusiness : BaseBusiness<ProductBusiness>, IProduct, IProductCompact, IHasGuid
        , IHasModified, IHasStatus, IHasJustGuid,
        ISyncFromClient2Server<ProductBusiness>, IDeliverableEntity, IEditableDelivery, IFileAttachment, IProductMicro
    {

        /// <summary>
        /// A maxParalelTask of 1 waits for each send to finish before the next product is loaded.
        /// Zero or a negative value behaves the same way, because the throttle check is already
        /// true after the first add.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token, string tranName, short maxParalelTask = 1)
        {

            using var monitor = new JaegerMonitor();
            var line = 0;
            var result = new ReturnedSaveFuncInfo();
            // The progress object may be null, so every update to it below is guarded.
            var sendDataToServer = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.Product;
            bool awaitOnSemaphore = false;
            try
            {
                // If the token is cancelled while waiting, an OperationCanceledException is thrown
                // and caught below. The flag stays false, so the finally block does not release a
                // slot that was never taken.
                await _resendToServerSemaphore.WaitAsync(token);
                awaitOnSemaphore = true;

                if (sendDataToServer != null)
                {
                    sendDataToServer.ShortMessage = "در حال ارسال کالاها";
                    sendDataToServer.Status = SyncStatus.Sending;
                    // This stores a reference to result itself, so messages added later are
                    // visible through the progress object.
                    sendDataToServer.FinalStatus = result;
                    sendDataToServer.Group = SyncPart.All;
                }
                //مشخص کردن موجودیت های ارسال نشده که باید ارسال شوند
                if (token.IsCancellationRequested) { return result.AddErrorTokenIsCancelled(); }


                // A null BufferCancellationToken is treated as the cache being offline, and the
                // method returns an error before touching the repository.
                if (ClsCache.GetCache(contextGuid)?.BufferCancellationToken==null)
                 return result.AddError(EnSystem.EntityCacheCs,"کش آنلاین نیست  ! !");

                // The line marker is written to the log by the general catch, so a failure can be
                // placed in the method.
                line = 5;

                if (token.IsCancellationRequested) { return result.AddErrorTokenIsCancelled(); }

                List<Guid> allNeedToResend;
                // This exception is caught by the general catch below, logged with marker 5 and
                // added to the result.
                if (ClsCache.GetCache(contextGuid).CacheRepository.IProduct == null)
                    throw new NullReferenceException("ClsCache.GetCache(contextGuid) .CacheRepository.IProduct is null");


                // A null list from the repository is replaced by an empty one, so the count and
                // the loop need no further null handling.
                allNeedToResend = await ClsCache.GetCache(contextGuid).CacheRepository.IProduct.GetAllNotSentAsync(token, tranName) ?? new List<Guid>();
                if (sendDataToServer != null)
                    sendDataToServer.TotalCount = allNeedToResend?.Count ?? 0;

                line = 6;

                if (token.IsCancellationRequested) { return result.AddErrorTokenIsCancelled(); }

                if (!(allNeedToResend?.Any() ?? false))
                    return result.AddInformation($"کالاها سینک هستند تعداد کالای سینک شده:{allNeedToResend?.Count ?? 0}");

                var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                var count = 0;
                var totalCount = (allNeedToResend?.Count ?? 0);
                decimal totalRecCount = totalCount;
                if (allNeedToResend?.Any() ?? false)
                    foreach (var item in allNeedToResend)
                    {
                        if (token.IsCancellationRequested) { return result.AddErrorTokenIsCancelled(); }


                        count++;
                        // The percentage is rounded to two places. For example, count 3 of 8 gives
                        // 300 / 8 = 37.50.
                        var mah = Math.Round((decimal)(100 * count) / totalRecCount, 2);
                        if (token.IsCancellationRequested) { return result.AddErrorTokenIsCancelled(); }


                        var prd = await GetFromDatabaseAsync(contextGuid, item, token, tranName);
                        if (sendDataToServer != null)
                        {
                            sendDataToServer.ShortMessage = $"کالای جاری:{prd?.Name}";
                            sendDataToServer.Count = count;
                        }

                        // Products that cannot be loaded are skipped silently, but they have
                        // already been counted in the progress.
                        if (prd == null)
                            continue;
                        // Both delivered states are skipped and only noted as information, so they
                        // do not count as errors.
                        if (prd.ServerStatus == ServerStatusForClient.Delivered || prd.ServerStatus == ServerStatusForClient.WasDeliveredAndCanOnlyImportantFields)
                        {
                            result.AddInformation($"current status on database is delivered!\r\n" +
                                $"EntityType: Product \r\n" +
                                $"EntityGuid:{(prd?.Guid ?? Guid.Empty)}\r\n" +
                                $"EntityName:{(prd?.Name)}");
                            continue;
                        }

                        if (token.IsCancellationRequested) { return result.AddErrorTokenIsCancelled(); }


                        // If the token is cancelled before the task starts, the task is cancelled.
                        // Awaiting it then throws OperationCanceledException.
                        tasks.Add(Task.Run(() => prd.Send2ServerAsync(token), token));
                        // With a limit of 3, adding the third task makes the method wait for any
                        // one task to finish. It removes that task and merges its result, so at
                        // most 3 sends are ever running.
                        if (tasks.Count >= maxParalelTask)
                        {
                            var finishedTask = await Task.WhenAny(tasks);
                            tasks.Remove(finishedTask);
                            result.AddReturnedValue(await finishedTask);
                        }
                    }
                // This awaits the sends still running after the loop. If one of them faults, the
                // exception goes to the catch blocks below.
                result.AddReturnedValue(await Task.WhenAll(tasks));
                if (token.IsCancellationRequested) { return result.AddErrorTokenIsCancelled(); }

            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is recorded in the result instead of being rethrown, so callers
                // always receive a ReturnedSaveFuncInfo.
                result.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"Line:{line}");
                result.AddReturnedValue(ex);
            }
            finally
            {
              
                if (awaitOnSemaphore)
                {
                    _resendToServerSemaphore.Release();
                }

                // The final status is set on every exit path, including the early returns made
                // inside the try block.
                if (sendDataToServer != null)
                {
                    if (result.HasError)
                    {
                        sendDataToServer.ShortMessage = "با شکست مواجه شد";
                        sendDataToServer.Status = SyncStatus.Error;
                    }
                    else
                    {
                        sendDataToServer.ShortMessage = "با موفقیت انجام شد.";
                        sendDataToServer.Status = SyncStatus.Success;
                    }
                }
            }

            return result;//هیچ پالسی نباید داخل توکن کنسل ریکوئست داشته باشیم
        }
    }
}
