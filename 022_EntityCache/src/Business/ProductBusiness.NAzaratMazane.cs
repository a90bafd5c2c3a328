/*
 * Resends products that have not yet been delivered to the server. ResendNotSentsAsync holds a
 * static semaphore, asks the context's product repository for the Guids of unsent products, and
 * loads each product from the database. It skips products that are missing or already delivered
 * and saves the rest through _SaveProductAsync, with no more than maxParalelTask saves running at
 * once. Progress and the final outcome go to the context's product send-status object when one
 * exists, and every result or exception is gathered into one ReturnedSaveFuncInfo.
 * GetNAzaratMazaneAsync reads a product's metadata value under a fixed key as a decimal.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Interfaces;
using EntityCache.Interfaces.Sync;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public partial class ProductBusiness : BaseBusiness<ProductBusiness>, IProduct, IProductCompact, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, ISyncFromClient2Server<ProductBusiness>, IDeliverableEntity, IEditableDelivery, IFileAttachment
    {
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, Guid? exceptThisGuid, short maxParalelTask, string tranName, CancellationToken token)
        {
            ReturnedSaveFuncInfo returnedInfo = new ReturnedSaveFuncInfo();

            // This is null when the context has no cache or no sender, so every status update
            // below checks for it first.
            ISendData2Server sendData2ServerInstant = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.Product;

            // This is set only after the wait succeeds. The finally block then releases a
            // semaphore this call actually acquired.
            bool semaphoreEnablePress = false;
            // This records the step reached, so the general catch can log it.
            int line = 0;
            using JaegerMonitor jaeger = new JaegerMonitor();

            try
            {
                // The semaphore is static, so resends from all callers of this class run one at a
                // time. A cancelled wait throws before the flag is set.
                await _resendToServerSemaphore.WaitAsync(token);

                semaphoreEnablePress = true;


                if (sendData2ServerInstant != null)
                {
                    sendData2ServerInstant.ShortMessage = "در حال ارسال کالاها";
                    sendData2ServerInstant.Status = SyncStatus.Syncing;
                    sendData2ServerInstant.FinalStatus = returnedInfo;
                    sendData2ServerInstant.Group = SyncPart.Product;
                }


                if (token.IsCancellationRequested)
                    return returnedInfo.AddErrorTokenIsCancelled();
                //maybe finished on other threads
                if (ClsCache.GetCache(contextGuid)?.BufferCancellationToken == null)
                    return returnedInfo.AddError(EnSystem.GlobalSystem, "کش آنلاین نیست  ! !");

                line = 5;
                if (token.IsCancellationRequested)
                    return returnedInfo.AddErrorTokenIsCancelled();

                // This exception is caught by the general catch and logged with step 5.
                if (ClsCache.GetCache(contextGuid).CacheRepository.IProduct==null)
                    throw new NullReferenceException("ClsCache.GetCache(contextGuid) .CacheRepository.IProduct is null");

                var idsNotSentsNullable = await ((IDetailRepository<ProductBusiness>)ClsCache.GetCache(contextGuid).CacheRepository.IProduct)
                .GetAllNotSentAsync(token, tranName);

                // A null repository result is treated as an empty list.
                var idsNotSents = idsNotSentsNullable ?? new List<Guid>();
                if (sendData2ServerInstant != null)
                    sendData2ServerInstant.TotalCount = idsNotSents?.Count ?? 0;

                line = 6;
                if (token.IsCancellationRequested)
                    return returnedInfo.AddErrorTokenIsCancelled();

                // Having nothing to send adds information rather than an error, so the finally
                // block reports success.
                if (idsNotSents == null || !idsNotSents.Any())
                    return returnedInfo.AddInformation($"کالاها سینک هستند تعداد کالای سینک شده:{idsNotSents?.Count ?? 0}");


                var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                int counter = 0;

                decimal total = idsNotSents?.Count ?? 0;

                if (idsNotSents != null && idsNotSents.Any())
                    foreach (var item in idsNotSents)
                    {
                        if (token.IsCancellationRequested)
                            return returnedInfo.AddErrorTokenIsCancelled();

                        Interlocked.Increment(ref counter);

                        // With 8 items and counter 3, percent is 300 / 8 = 37.5. Total is decimal,
                        // so the division keeps the fraction.
                        decimal percent = Math.Round((100 * counter) / total, 2);

                        if (token.IsCancellationRequested)
                            return returnedInfo.AddErrorTokenIsCancelled();

                        var obj = await GetFromDatabaseAsync(contextGuid, item, token, tranName);

                        if (sendData2ServerInstant != null)
                        {
                            sendData2ServerInstant.ShortMessage = "کالای جاری:" + obj?.Name;
                            sendData2ServerInstant.Count = counter;
                        }

                        // A product that can't be loaded still counts toward Count but is not
                        // sent.
                        if (obj == null)
                            continue;
                        // Both delivered states need no resend, so they only add an information
                        // entry.
                        if (obj.ServerStatus == ServerStatusForClient.Delivered
                            || obj.ServerStatus == ServerStatusForClient.DeliveredButInSharedMemoryCacheNewer)
                        {
                            returnedInfo.AddInformation(@$"current status on database is delivered!
EntityType: Product 
EntityGuid:{obj?.Guid ?? Guid.Empty}
EntityName:{obj?.Name}");
                            continue;
                        }

                        if (token.IsCancellationRequested)
                            return returnedInfo.AddErrorTokenIsCancelled();

                        // Each save runs on the thread pool with the shared token. Automatic
                        // fixing of validation errors is turned off.
                        tasks.Add(Task.Run(async () =>
                        {
                            return await _SaveProductAsync(contextGuid, obj, true, token, tranName, autoFixValidationErrorsCount: 0);
                        }, token));

                        // This is a throttle. Once maxParalelTask tasks are pending, the first one
                        // to finish is awaited, removed and its result recorded. With a limit of
                        // 4, adding the fourth task waits for one to finish before the loop goes
                        // on.
                        if (tasks.Count >= maxParalelTask)
                        {
                            var result = await Task.WhenAny(tasks);
                            
                            tasks.Remove(result);
                            returnedInfo.AddReturnedValue(await result);

                        }
                    }

                // Any saves still pending after the loop are awaited together, and their results
                // are added.
                returnedInfo.AddReturnedValue(await Task.WhenAll(tasks));

                if (token.IsCancellationRequested)
                    return returnedInfo.AddErrorTokenIsCancelled();

                tasks = null;
            }
            catch (OperationCanceledException ex)
            {
                returnedInfo.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                // The step number shows how far the method got before failing.
                Log.Error(ex, $"Line:{line}");
                returnedInfo.AddReturnedValue(ex);

            }
            finally
            {
                if (semaphoreEnablePress)
                    _resendToServerSemaphore.Release();

                if (sendData2ServerInstant != null)
                {
                    // The final status depends only on whether any error was gathered, including
                    // errors from individual saves.
                    if (returnedInfo.HasError)
                    {
                        sendData2ServerInstant.ShortMessage = "با شکست مواجه شد";
                        sendData2ServerInstant.Status = SyncStatus.Failed;
                    }
                    else
                    {
                        sendData2ServerInstant.ShortMessage = "با موفقیت انجام شد.";
                        sendData2ServerInstant.Status = SyncStatus.Success;

                    }
                }


            }

            return returnedInfo;
        }

        /// <summary>
        /// This filters metadata by the product's Guid, the Product entity type and a fixed key,
        /// then parses the first match's value as a decimal. It returns zero when nothing matches
        /// or a value along the chain is null. Exceptions are logged and rethrown.
        /// </summary>
        private async Task<decimal> GetNAzaratMazaneAsync(Guid prdGuid, string contextGuid,  CancellationToken token)
        {

            try
            {
                MetaDataFilter filter = new MetaDataFilter() { EntityGuid = prdGuid, EntityType = EntityPart.Product, Key = "درصد مالیات کالا" };

                var metaDataGt = await ClsCache.GetCache(contextGuid).CacheRepository.MetaData.GetAllAsync(filter, token, "");

                // Zero is passed as ParseToDecimal's fallback, and the null-coalescing default is
                // also zero.
                return metaDataGt?.FirstOrDefault()?.Value?.ParseToDecimal(decimal.Zero) ?? decimal.Zero;


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;

            }


        }
    }


}
