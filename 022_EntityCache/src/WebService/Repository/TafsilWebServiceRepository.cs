/*
 * Keeps Tafsil records in the local cache in step with a web connection by handling four events
 * raised on Cache.Context.WebTafsil. The constructor subscribes the handlers, and Dispose
 * unsubscribes them, clears Changed and then disposes the base. Sync and read-response payloads
 * are mapped with TafsilMapper and saved in bulk through TafsilBusiness.SaveRangeAsync. Before
 * that, sync prunes account relations inside a transaction guarded by a static semaphore. Save
 * requests are saved one item at a time with a version check and answered with WebDelivery
 * results. Delete and sync reply only when InstanceOnSyncManagement.PacketManager returns true for
 * the packet's parts.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.WebService.Repository;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.WebService.Repository
{
    /// <summary>
    /// The base receives the ITafsil repository from cache.CacheRepository along with the cache.
    /// This class uses members such as ContextGuid and IsDisposed without declaring them.
    /// </summary>
    public class TafsilWebServiceRepository : WebServiceRepository<TafsilBusiness>
    {
        /// <summary>
        /// Raised only by the read-response handler, after a save that reported no error, and
        /// always on a thread-pool task.
        /// </summary>
        public event EventHandler<EventArgs> Changed;

        /// <summary>
        /// Returns early when already disposed. Exceptions are logged and not rethrown, so a
        /// failure while unsubscribing skips base.Dispose.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;


                // Removes the same handler delegates that the constructor added, so WebTafsil
                // events stop reaching this instance.
                Cache.Context.WebTafsil.OnReadResponse -= TafsilInstance_OnReadResponse;
                Cache.Context.WebTafsil.OnSync -= TafsilInstance_OnSync;
                Cache.Context.WebTafsil.OnDeleteRequest -= TafsilInstance_OnDeleteRequest;
                Cache.Context.WebTafsil.OnSaveRequest -= TafsilInstance_OnSaveRequest;
                
                // Dropping the delegate detaches every outside subscriber at once.
                Changed = null;

                base.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        public TafsilWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.ITafsil, cache)
        {
            try
            {
                // Assigned before subscribing, because every handler reads Cache.
                Cache = cache;
                // Each += here has a matching -= in Dispose.
                Cache.Context.WebTafsil.OnReadResponse += TafsilInstance_OnReadResponse;
                Cache.Context.WebTafsil.OnSync += TafsilInstance_OnSync;
                Cache.Context.WebTafsil.OnDeleteRequest += TafsilInstance_OnDeleteRequest;
                Cache.Context.WebTafsil.OnSaveRequest += TafsilInstance_OnSaveRequest;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Static, with an initial and maximum count of 1, so only one
        /// RemoveNotRelatedAccountsAsync call runs at a time across every instance in the process.
        /// </summary>
        private static SemaphoreSlim _dbSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Acknowledges a delete packet. After the source and payload checks, it sends a delete
        /// response for e.PartitionId once PacketManager returns true. No records are changed in
        /// this method.
        /// </summary>
        private async Task TafsilInstance_OnDeleteRequest(object arg1, ConnectionEventArgs<Guid> e)
        {
            using (var monitor = new JaegerMonitor())
            {

                try
                {
                    // Thrown inside the try, so the exception is only logged and no response is
                    // sent.
                    if (Cache.Source == ENSource.Accounting)
                        throw new InvalidOperationException("cache source is accounting");


                    LogBusiness.CreateLog(Cache.ContextGuid, $"TafsilInstance_OnDelete with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", Part: LogPartEnum.Tafsil);

                    if (e.ConnectionData == null)
                    {
                        WebErrorLog.Instance.Warning($"TafsilInstance Ondelete received but data is null!");

                        return;
                    }


                    // Reached only with a non-null list, so this check catches a count of zero.
                    if (e.ConnectionData?.Any() != true)
                    {
                        WebErrorLog.Instance.Warning($"TafsilInstance Ondelete received but data is empty!");

                        return;
                    }

                    // Earlier parts of a multi-part packet get no reply. Only the call for which
                    // PacketManager returns true sends the response.
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
                    {
                        var response = Sync.GenerateDeleteResponse(EntityPart.Tafsil, e.PartitionId);

                        await Cache.SendData(response, Priority.Send);

                        LogBusiness.CreateLog(Cache.ContextGuid, $"TafsilInstance_Ondelete Send SyncDone ", "", Part: LogPartEnum.Tafsil);
                    }
                }
                catch (Exception exception)
                {

                    Log.Error(exception, "");
                }
            }
        }
        /// <summary>
        /// The sync flow is: check source, validate payload, prune unrelated accounts, map, bulk
        /// save, then send SyncDone when the packet set is complete. Any error is logged and ends
        /// the handler without a reply.
        /// </summary>
        private async Task TafsilInstance_OnSync(object sender, ConnectionEventArgs<WebTafsil> e)
        {
            var sw = Stopwatch.StartNew();
            var swTemp = Stopwatch.StartNew();
            // Collects one timing line per step. swTemp is restarted after each step, so every
            // entry measures a single step rather than the running total.
            StringBuilder sb = new StringBuilder(100 * 1000);
            try
            {
                if (Cache.Source == ENSource.Accounting)
                    throw new InvalidOperationException("cache source is accounting");

                using (new JaegerMonitor())
                {

                    LogBusiness.CreateLog(Cache.ContextGuid, $"TafsilInstance_OnSync with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", Part: LogPartEnum.Tafsil);

                    if (e.ConnectionData == null)
                    {
                        WebErrorLog.Instance.Warning($"TafsilInstance sync received but data is null!");

                        return;
                    }

                    if (e.ConnectionData?.Any() != true)
                    {
                        WebErrorLog.Instance.Warning($"TafsilInstance sync received but data is empty!");

                        return;
                    }

                    (await RemoveNotRelatedAccountsAsync(e.ConnectionData, e.Connection.cancellationToken))
                        .throwExceptionIfError();

                    // If pruning returned an error, throwExceptionIfError has already thrown and
                    // the catch logged it, so nothing below runs.
                    var data = e.ConnectionData.ToList();
                    var updateAccount = Cache.Source != ENSource.Accounting;
                    var updateFullDocument = Cache.Source == ENSource.Accounting;

                    sb.AppendLine($"BeforeMap Time:{swTemp.ElapsedMilliseconds}(ms)");
                    swTemp.Restart();
                    // Mapping is keyed by the connection's context guid, not by this repository's
                    // ContextGuid.
                    var mappedResults = await TafsilMapper.Instance.MapListAsync(e.Connection.Context.Guid, data);
                    sb.AppendLine($"AfterMap and before SaveRange Time:{swTemp.ElapsedMilliseconds}(ms)");
                    swTemp.Restart();
                    // The bulk save gives up after 20 seconds or when the connection's token is
                    // cancelled.
                    var result = await TafsilBusiness.SaveRangeAsync(ContextGuid, EnSystem.Accounting, updateAccount,
                        mappedResults, updateAccount, timeoutSecond: 20,
                        cancellationToken: e.Connection.cancellationToken);
                    sb.AppendLine($"AfterSaveRange Time:{swTemp.ElapsedMilliseconds}(ms)");
                    swTemp.Restart();

                    // Cancellation is checked both before and after the error check. A cancelled
                    // save therefore ends quietly, with no error logged and no SyncDone sent.
                    if (e.Connection.cancellationToken.IsCancellationRequested)
                        return;

                    result.throwExceptionIfError();

                    if (e.Connection.cancellationToken.IsCancellationRequested)
                        return;

                    // Uses the same completion rule as delete, but the reply is a SyncDone for
                    // e.PartitionId.
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
                    {
                        var converteResponse = Sync.GenerateSyncDone(EntityPart.Tafsil, e.PartitionId);

                        Cache.SendData(converteResponse, Priority.Send);

                        LogBusiness.CreateLog(Cache.ContextGuid, $"TafsilInstance_OnSync Send SyncDone ", "", Part: LogPartEnum.Tafsil);
                    }
                }
            }
            catch (Exception exception)
            {

                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Pairs each item's Guid with its RelatedMoeinGuidList and passes the pairs to
        /// Account.RemoveNotRelatedAccountsAsync inside a transaction named by a fresh Guid.
        /// Failures and cancellation are collected in the returned info instead of being thrown.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> RemoveNotRelatedAccountsAsync(List<WebTafsil> connectionData, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            var tranName = Guid.NewGuid().ToString();
            var transactionHasBeenCreated = false;
            // These two flags tell the finally block which steps actually happened, so it only
            // undoes those.
            var semaphoreHasBeenTaken = false;
            try
            {
                // If cancelled while waiting, semaphoreHasBeenTaken stays false and finally does
                // not release a slot this call never held.
                await _dbSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;

                var data = connectionData.Select(p => new Tuple<Guid, List<Guid>>(p.Guid, p.RelatedMoeinGuidList))
                    .ToList();

                token.ThrowIfCancellationRequested();

                // The transaction is opened on the AccDatabaseManager that ClsCache.GetCache finds
                // for ContextGuid.
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager
                    .BeginTransactionAsync(tranName));

                transactionHasBeenCreated = true;

                ret.AddReturnedValue(await Cache.CacheRepository.Account.RemoveNotRelatedAccountsAsync(data, tranName,
                    token));
            }
            catch (OperationCanceledException)
            {
                // Cancellation becomes an error entry, which makes finally roll the transaction
                // back.
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }
            finally
            {
                // Commits when ret has no error and rolls back otherwise. For example, a failure
                // inside the removal call rolls back all of its changes. The outcome of closing
                // the transaction is also added to ret.
                if (transactionHasBeenCreated)
                    ret.AddReturnedValue(
                        await ClsCache.TransactionDestiny(ContextGuid, tranName, isRollBack: ret.HasError));

                // Released only after the transaction is closed, so the next waiter starts after
                // the commit or rollback.
                if (semaphoreHasBeenTaken)
                    _dbSemaphore?.Release();
            }

            return ret;
        }

        /// <summary>
        /// Runs the same map-and-save steps as sync, but without pruning, packet tracking or a
        /// reply. A null or empty payload ends the handler silently.
        /// </summary>
        private async Task TafsilInstance_OnReadResponse(object sender, ConnectionEventArgs<WebTafsil> e)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    if (Cache.Source == ENSource.Accounting)
                        throw new InvalidOperationException("cache source is accounting");

                    LogBusiness.CreateLog(Cache.ContextGuid, $"TafsilInstance_OnSync with Count {e.ConnectionData?.Count}  ", "", Part: LogPartEnum.Tafsil);

                    if (e?.ConnectionData?.Any() == true)
                    {
                        var mappedResults = await TafsilMapper.Instance
                            .MapListAsync(e.Connection.Context.Guid, e.ConnectionData.ToList());
                        var updateAccount = Cache.Source != ENSource.Accounting;
                        var result = await TafsilBusiness.SaveRangeAsync(ContextGuid, EnSystem.Accounting,
                            updateAccount, mappedResults, updateAccount, timeoutSecond: 20,
                            cancellationToken: e.Connection.cancellationToken);
                        result.throwExceptionIfError();
                        // Subscribers run on a separate task that is not awaited. Their exceptions
                        // are not caught by this handler's catch.
                        if (Changed != null)
                            Task.Run(() => Changed?.Invoke(this, new EventArgs()));
                    }
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                }
            }
        }

        /// <summary>
        /// Saves each requested item on its own and answers with one WebDelivery per item, in a
        /// single packet tied to e.PacketReferenceId.
        /// </summary>
        private async Task TafsilInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebTafsil> e)
        {
            using (var monitor = new JaegerMonitor())
            {

                try
                {
                    // Only logs; processing continues whatever the source is.
                    if (Cache.Source != ENSource.Accounting)
                        Log.Error("فراخوانی سیو رکوئست حساب تفصیل در محصولی بغیر از حسابداری");

                    LogBusiness.CreateLog(Cache.ContextGuid, $"TafsilInstance_OnSaveRequest with Count {e.ConnectionData?.Count}  ", "", Part: LogPartEnum.Tafsil);

                    if (e.ConnectionData == null)
                    {
                        WebErrorLog.Instance.Warning($"TafsilInstance_OnSaveRequest received but data is null!");

                        return;
                    }

                    if (e.ConnectionData?.Any() != true)
                    {
                        WebErrorLog.Instance.Warning($"TafsilInstance_OnSaveRequest received but data is empty!");

                        return;
                    }

                    if (e.ConnectionData != null && e.ConnectionData.Count > 0)
                    {
                        // Holds either the rejection or the save result for each incoming item.
                        var deliveryList = new List<WebDelivery>();
                        foreach (var webTafsil in e.ConnectionData)
                        {
                            // The stored version is read before mapping. A record that does not
                            // exist yet counts as version 0.
                            var tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, webTafsil.Guid);
                            var existsTafsilVesionOnDatabase = tafsil?.Version ?? 0;
                            // The mapped incoming entity replaces the loaded one, so from the
                            // stored record only its version number is kept.
                            tafsil =
                                await TafsilMapper.Instance.MapAsync(e.Connection.Context.Guid, webTafsil, null);
                            //اگر نسخه از کلاینت نیامده باشد نسخه آن را ندیده می گیریم
                            //تا وقتی که وضیعت نسخه به درستی ایجاد نشده است
                            if (webTafsil.ClientVerion <= 0)
                            {
                                // Without a client version, the stored version is used and no
                                // comparison is made. For example, ClientVerion 0 with stored
                                // version 5 saves the item as version 5.
                                tafsil.Version = existsTafsilVesionOnDatabase;
                            }
                            else if (webTafsil.ClientVerion > 0 && webTafsil.Version < existsTafsilVesionOnDatabase)
                            {
                                // For example, ClientVerion 1 and Version 3 against stored version
                                // 5 is skipped. The delivery is still marked DeliveryStatus true,
                                // with the message explaining why. Version 5 or higher goes on to
                                // save.
                                deliveryList.Add(new WebDelivery()
                                {
                                    Guid = tafsil.Guid,
                                    Message =
                                        $"version({webTafsil.Version}) is less than database({existsTafsilVesionOnDatabase}) so update ignored!",
                                    DeliveryStatus = true,
                                    DeliveryDate = DateTime.Now,
                                    ShortMessage =
                                        $"version({webTafsil.Version}) is less than database({existsTafsilVesionOnDatabase}) so update ignored!",
                                    Part = EntityPart.Tafsil
                                });

                                continue;
                            }

                            // When the source is accounting, updateAccount is false and
                            // updateFullDocument is true. For any other source the reverse holds.
                            var updateAccount = Cache.Source != ENSource.Accounting;
                            var updateFullDocument = Cache.Source == ENSource.Accounting;

                            // Each item is saved in its own call. A failure affects only that
                            // item's delivery entry, not the rest of the loop.
                            var result = await tafsil.SaveAsync(EnSystem.Accounting, updateAccount,
                                e.Connection.cancellationToken,
                                updateAccount,
                                updateFullDocument: updateFullDocument);

                            // DeliveryStatus follows result.HasError. The message joins the error
                            // text and the information text.
                            var del = new WebDelivery()
                            {
                                Guid = tafsil.Guid,
                                Message = result.GetErrorMessage() + result.GetInformationMessage(),
                                DeliveryStatus = !result.HasError,
                                DeliveryDate = DateTime.Now,
                                ShortMessage = result.GetErrorMessage() + result.GetInformationMessage(),
                                Part = EntityPart.Tafsil
                            };

                            deliveryList.Add(del);
                        }


                        // Sends one response for all items, so the client receives every outcome
                        // together.
                        if (deliveryList?.Any() == true)
                        {
                            var response =
                                PacketParser.Entities.WebDelivery.GenerateReadResponse(deliveryList,
                                    e.PacketReferenceId);

                            await Cache.SendData(response, Priority.Send);
                        }
                    }
                }
                catch (Exception exception)
                {

                    Log.Error(exception, "");
                }
            }
        }
    }
}
