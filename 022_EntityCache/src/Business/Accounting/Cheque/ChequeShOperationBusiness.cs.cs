/*
 * Resends cheque operations that are recorded as not sent from a server-side cache, running a
 * bounded number of sends at once. The method finds the cache for the context and asks its
 * ChequeShOperation repository for the Guids of unsent rows within the named transaction. It
 * reloads each row from the database and skips rows that are missing, delivered or deleted. Each
 * remaining row goes to SendToPardakhtSh on the thread pool. Results, information notes and caught
 * exceptions are merged into one ReturnedSaveFuncInfo that is returned.
 */
using EntityCache.Core.Repository;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeShOperationBusiness : IChequeShOperation, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext, ISyncFromClient2Server<ChequeShOperationBusiness>, IDeliverableEntity, IEditableDelivery
    {
        #region Public

        /// <summary>
        /// maxparalelTask caps the sends in flight. With the default 5, adding the fifth task makes
        /// the count 5, so the loop awaits whichever finishes first before loading the next row. A
        /// value of 0 or less makes it wait after every add, so sends run one at a time.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, string tranName, CancellationToken token, short maxparalelTask = 5)
        {

            using JaegerMonitor jaegerMonitor = new JaegerMonitor();
            // Progress markers 5 and 6 are written here so the error log shows how far the method
            // got.
            int currentline = 0;
            ReturnedSaveFuncInfo returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
            try
            {
                if (token.IsCancellationRequested)
                    return returnedSaveFuncInfo.AddErrorTokenIsCancelled();

                ClsCache cache = ClsCache.GetCache(contextGuid);
                if (cache is null || cache.BufferCancellationToken == null)
                    return returnedSaveFuncInfo.AddError(EnSystem.EntityCache, "ارتباط با سرور برقرار نیست!");

                // A client-side cache returns an empty result without resending anything.
                if (cache.Source == ENSource.Client)
                    return returnedSaveFuncInfo;

                currentline = 0 + 5;

                if (token.IsCancellationRequested)
                    return returnedSaveFuncInfo.AddErrorTokenIsCancelled();

                if (cache.CacheRepository.ChequeShOperation is null)
                    throw new NullReferenceException($"{nameof(ClsCache)}.{nameof(ClsCache.GetCache)}({nameof(contextGuid)}) .{nameof(cache.CacheRepository)}.ChequeMOperation is null");

                // A null repository result is treated as an empty list.
                List<Guid> guids = await cache.CacheRepository.ChequeShOperation.GetAllNotSentAsync(token, tranName) ?? new List<Guid>();

                currentline = 0 + 6;

                if (token.IsCancellationRequested)
                    return returnedSaveFuncInfo.AddErrorTokenIsCancelled();

                if (guids is null || !guids.Any())
                    return returnedSaveFuncInfo;

                if (token.IsCancellationRequested)
                    return returnedSaveFuncInfo.AddErrorTokenIsCancelled();

                List<Task<ReturnedSaveFuncInfo>> returnedSaveFuncInfos = new List<Task<ReturnedSaveFuncInfo>>();
                int p = 0;

                if (guids != null && guids.Any())
                    foreach (Guid guidCheque in guids)
                    {
                        if (token.IsCancellationRequested)
                            return returnedSaveFuncInfo.AddErrorTokenIsCancelled();

                        p++;

                        ChequeShOperationBusiness obj = await GetFromDatabaseAsync(contextGuid, guidCheque, token, tranName);
                        if (obj == null)
                            continue;
                        // Rows whose database status is already Delivered or Deleted are recorded
                        // as information and are not sent again.
                        if (obj.ServerStatus == ServerStatusForClient.Delivered || obj.ServerStatus == ServerStatusForClient.Deleted)
                        {
                            returnedSaveFuncInfo.AddInformation($"current status on database is delivered!\r\nEntityType: ChequeShOperation \r\n{$"EntityGuid:{obj?.Guid ?? Guid.Empty}"}");
                            continue;
                        }
                        if (token.IsCancellationRequested)
                            return returnedSaveFuncInfo.AddErrorTokenIsCancelled();

                        // A null Guid is passed as Guid.Empty. Because the token is also given to
                        // Task.Run, a task may never start; awaiting it then throws
                        // OperationCanceledException, which the first catch handles.
                        returnedSaveFuncInfos.Add(Task.Run(() => SendToPardakhtSh(EnSystem.EntityCache, obj.ContextGuid, obj.Guid ?? Guid.Empty, token), token));

                        if (returnedSaveFuncInfos.Count >= maxparalelTask)
                        {
                            Task<ReturnedSaveFuncInfo> returnedSaveFuncInfo1 = await Task.WhenAny(returnedSaveFuncInfos);
                            returnedSaveFuncInfo.AddReturnedValue(await returnedSaveFuncInfo1);
                            returnedSaveFuncInfos.Remove(returnedSaveFuncInfo1);
                        }

                    }
                // This collects the last tasks, fewer than maxparalelTask, after the loop has
                // finished queuing.
                returnedSaveFuncInfo.AddReturnedValue(await Task.WhenAll(returnedSaveFuncInfos));

                if (token.IsCancellationRequested)
                    return returnedSaveFuncInfo.AddErrorTokenIsCancelled();

                returnedSaveFuncInfos = null;

            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is added to the result without being logged, unlike other
                // exceptions.
                returnedSaveFuncInfo.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, $"Line:{currentline}");
                returnedSaveFuncInfo.AddReturnedValue(ex);
            }

            return returnedSaveFuncInfo;
        }

        #endregion
    }
}
