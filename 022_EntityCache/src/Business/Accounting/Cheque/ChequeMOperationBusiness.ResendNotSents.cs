/*
 * Sends every ChequeMOperation record of one cache context that is still marked as not sent to the
 * server, with a bounded number of sends running at once. The record guids come from the cache
 * repository, and each record is then reloaded from the database. Records already stabled or
 * system-canceled are skipped. Every send result, error and exception is merged into one
 * ReturnedSaveFuncInfo.
 */
using EntityCache.Core;
using System;
using System.Threading.Tasks;
using PacketParser.Entities.Interfaces;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using System.Linq;
using System.Collections.Generic;
using Serilog;
using System.Threading;

namespace EntityCache.Business.Accounting.Cheque;

public partial class ChequeMOperationBusiness : IChequeMOperation, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext, ISyncFromClient2Server<ChequeMOperationBusiness>, IDeliverableEntity, IEditableDelivery
{
  /// <summary>
  /// Cancellation is checked between every step, and each check returns the collected result with a
  /// cancellation error added.
  /// </summary>
  private static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token, short maxparalelTask, string tranName)
  {
    using (new JaegerMonitor())
    {
      // This is raised as the work advances, so the error log below shows roughly where an
      // exception happened.
      int line = 0;
      ReturnedSaveFuncInfo localLogger = new ReturnedSaveFuncInfo();
      List<Task<ReturnedSaveFuncInfo>> localStartedTasksLst = null;
      try
      {
        if (token.IsCancellationRequested)
          return localLogger.AddErrorTokenIsCancelled();
        ClsCache cls = ClsCache.GetCache(contextGuid);
        if (cls == null || cls.BufferCancellationToken == null)
          return localLogger.AddError(EnSystem.EntityCache, "ارتباط با سرور برقرار نیست!");
        // A local-server source has nothing to forward, so the empty result is returned without
        // sending.
        if (cls.Source == ENSource.LocalServer)
          return localLogger;

        line = 5;
        if (token.IsCancellationRequested)
          return localLogger.AddErrorTokenIsCancelled();
        if (cls.CacheRepository.ChequeMOperation == null)
          throw new NullReferenceException("ClsCache.GetCache(contextGuid) .CacheRepository.ChequeMOperation is null");
        // A null list from the repository becomes an empty list, and the method then returns early
        // below.
        var newSendGuidLst = await cls.CacheRepository.ChequeMOperation.GetAllNotSentAsync(token, tranName) ?? new List<Guid>();
        line = 6;
        if (token.IsCancellationRequested)
          return localLogger.AddErrorTokenIsCancelled();

        if (newSendGuidLst == null || !newSendGuidLst.Any())
          return localLogger;
        if (token.IsCancellationRequested)
          return localLogger.AddErrorTokenIsCancelled();
        localStartedTasksLst = new List<Task<ReturnedSaveFuncInfo>>();
        int cntr = 0;
        if (newSendGuidLst != null && newSendGuidLst.Any())
          foreach (Guid newGuid in newSendGuidLst)
          {
            if (token.IsCancellationRequested)
              return localLogger.AddErrorTokenIsCancelled();
            int currentCntr = cntr; cntr = checked(cntr + 1);

            var obj = await ChequeMOperationBusiness.GetFromDatabaseAsync(contextGuid, newGuid, token, tranName);
            if (obj == null)
                continue;
            // These statuses mean the server already holds the record, so it is only noted and not
            // resent.
            if (obj.ServerStatus == ServerStatusForClient.Stabled || obj.ServerStatus == ServerStatusForClient.SystemCanceled)
            {
              localLogger.AddInformation("current status on database is delivered!\r\nEntityType: ChequeMOperation \r\n" + $"EntityGuid:{obj?.Guid ?? Guid.Empty}");
              continue;
            }
            if (token.IsCancellationRequested)
              return localLogger.AddErrorTokenIsCancelled();

            // Each send runs on the thread pool, and the token is passed so a send that has not
            // started yet can be cancelled.
            localStartedTasksLst.Add(Task.Run(() => obj.Send2ServerAsync(token, EnSystem.None, null, Priority.Low), token));

            // This throttle keeps at most maxparalelTask sends pending. With 3, adding the third
            // send waits for one to finish, records its result and removes it, leaving 2. A value
            // of 1 or less makes the sends run one at a time.
            if (localStartedTasksLst.Count >= maxparalelTask)
            {
              var finishedTask = await Task.WhenAny(localStartedTasksLst);
              localLogger.AddReturnedValue(await finishedTask);
              localStartedTasksLst.Remove(finishedTask);
            }
          }

        // This waits for the sends still pending after the loop and records their results.
        localLogger.AddReturnedValue(await Task.WhenAll(localStartedTasksLst));
        if (token.IsCancellationRequested)
          return localLogger.AddErrorTokenIsCancelled();
        localStartedTasksLst = null;
      }
      catch (OperationCanceledException ex)
      {
        localLogger.AddReturnedValue(ex);
      }
      catch (Exception ex)
      {
        Log.Error(ex, $"Line:{line}");
        // Other exceptions are logged with the progress marker before being recorded, while
        // cancellations are only recorded.
        localLogger.AddReturnedValue(ex);
      }
      return localLogger;
    }
  }
}
