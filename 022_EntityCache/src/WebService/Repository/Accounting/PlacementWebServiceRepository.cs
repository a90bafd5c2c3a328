/*
 * Subscribes to the cache context's placement events and turns incoming web placements into
 * business objects that are then saved. Sync and read-response batches are mapped as a list and
 * saved in one range call. Sync also sends a done packet once the packet manager reports that
 * every part has arrived. Save requests are mapped and saved one entity at a time, and each
 * outcome becomes a delivery record sent back at high priority. The constructor attaches the
 * handlers and Dispose detaches them, so an instance keeps receiving events until it is disposed.
 */
using EntityCache.Business.Accounting.Bill;
using EntityCache.Mapping.BusinessMappers.Accounting.Bill;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Synchronization;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.WebService.Repository.Accounting
{
    public class PlacementWebServiceRepository : WebServiceRepository<PlacementBusiness>, IDisposable
    {
        /// <summary>
        /// The base class gets the placement repository of the same cache. Cache is assigned before
        /// subscribing because every handler reads it.
        /// </summary>
        public PlacementWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.Placement, cache)
        {
            try
            {
                Cache = cache;
                Cache.Context.Placement.OnReadResponse += Instance_OnReadResponse;
                Cache.Context.Placement.OnSync += Instance_OnSync;
                Cache.Context.Placement.OnSaveRequest += Instance_OnSaveRequest;
            }
            catch (Exception exp)
            {
                // A failure is only logged, so the object is still constructed and may hold only
                // some of the subscriptions.
                WebErrorLog.Instance.StartLog(exp);
            }
        }

        private async Task Instance_OnSync(object sender, ConnectionEventArgs<WebPlacement> e)
        {
            try
            {
                // Sync is refused when the cache source is accounting; the exception is caught
                // below and only logged.
                if (Cache.Source == ENSource.Accounting)
                {
                    throw new InvalidOperationException("cache source is accounting");
                }

                using (var jaegerMonitor = new JaegerMonitor())
                {
                    // Null event args, null data and an empty batch all go to the else branch and
                    // are logged as an error.
                    if (e?.ConnectionData?.Any() == true)
                    {
                        List<WebPlacement> entities = e.ConnectionData.ToList();
                        bool fromAccounting = Cache.Source == ENSource.Accounting;

                        // Every entity in the batch is mapped with the Guid of the connection's
                        // context.
                        var mapped = await PlacementMapper.Instance.MapListAsync(e.Connection.Context.Guid, entities).ConfigureAwait(false);

                        var resultSave = await PlacementBusiness.SaveRangeAsync(EnSystem.Blocks, mapped, e.Connection.cancellationToken).ConfigureAwait(false);

                        // Cancellation seen after the save is recorded on the result instead of
                        // being thrown, so the done packet can still report it.
                        if (e.Connection.cancellationToken.IsCancellationRequested)
                        {
                            resultSave.AddErrorTokenIsCancelled();
                        }

                        // A sync may arrive in several parts. The done packet is sent only when
                        // PacketManager returns true for this part, total and reference id.
                        if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                        {
                            var donePacket = Sync.GenerateSyncDone(EntityPart.Placement, e.PartitionId, resultSave);
                            Cache.SendData(donePacket, Priority.High);
                        }
                    }
                    else
                    {
                        throw new InvalidOperationException("PlacementInstance sync received but data is empty!");
                    }
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
            }
        }

        private async Task Instance_OnReadResponse(object sender, ConnectionEventArgs<WebPlacement> e)
        {
            using (var jaegerMonitor = new JaegerMonitor())
            {
                try
                {
                    // This is the same source guard as in sync, and it is also caught and logged.
                    if (Cache.Source == ENSource.Accounting)
                    {
                        throw new InvalidOperationException("cache source is accounting");
                    }

                    // Unlike sync, an empty or null batch is ignored here without logging.
                    if (e?.ConnectionData?.Any() == true)
                    {
                        List<WebPlacement> entities = e.ConnectionData.ToList();
                        bool fromAccounting = Cache.Source == ENSource.Accounting;

                        var mapped = await PlacementMapper.Instance.MapListAsync(e.Connection.Context.Guid, entities).ConfigureAwait(false);

                        // The save result is not inspected and no reply is sent for read
                        // responses.
                        await PlacementBusiness.SaveRangeAsync(EnSystem.Blocks, mapped, e.Connection.cancellationToken).ConfigureAwait(false);
                    }
                }
                catch (Exception exp)
                {
                    WebErrorLog.Instance.StartLog(exp);
                }
            }
        }

        /// <summary>
        /// just for sending message to accounting
        /// </summary>
        private async Task Instance_OnSaveRequest(object sender, ConnectionEventArgs<WebPlacement> e)
        {
            using (var jaegerMonitor = new JaegerMonitor())
            {
                try
                {
                    // A non-accounting source is only logged, and processing continues.
                    if (Cache.Source != ENSource.Accounting)
                    {
                        WebErrorLog.Instance.StartLog("فراخوانی سیو رکوئست محل پذیرایی ها در محصولی بغیر از حسابداری");
                    }

                    // Null or empty data ends the handler with a warning and no reply.
                    if (e?.ConnectionData?.Any() != true)
                    {
                        WebErrorLog.Instance.Warning("PlacementInstance_OnSaveRequest received but data is null!");
                        return;
                    }
                    var deliveryList = new List<WebDelivery>();
                    foreach (var incomingEntity in e.ConnectionData)
                    {
                        // Each entity is mapped and saved on its own so that each gets its own
                        // delivery record.
                        var mappedPlacement = await PlacementMapper.Instance.MapAsync(e.Connection.Context.Guid, incomingEntity).ConfigureAwait(false);

                        bool fromAccounting = Cache.Source == ENSource.Accounting;
                        var saveResult = await mappedPlacement.SaveAsync(EnSystem.Blocks, e.Connection.cancellationToken).ConfigureAwait(false);

                        // DeliveryStatus is true when the save had no error; Message and
                        // ShortMessage both hold the error text followed by the information text.
                        var delivery = new WebDelivery
                        {
                            Guid = mappedPlacement.Guid,
                            Message = saveResult.GetErrorMessage() + saveResult.GetInformationMessage(),
                            DeliveryStatus = !saveResult.HasError,
                            DeliveryDate = DateTime.Now,
                            ShortMessage = saveResult.GetErrorMessage() + saveResult.GetInformationMessage(),
                            Part = EntityPart.Placement
                        };

                        deliveryList.Add(delivery);
                    }

                    if (deliveryList?.Any() == true)
                    {
                        // The reply carries the incoming PacketReferenceId so the sender can match
                        // it to its request.
                        var packets = WebDelivery.GenerateReadResponse(deliveryList, e.PacketReferenceId);
                        await Cache.SendData(packets, Priority.High).ConfigureAwait(false);
                    }
                }
                catch (Exception exp)
                {
                    WebErrorLog.Instance.StartLog(exp);
                }
            }
        }

        #region IDisposable
        public override void Dispose()
        {
            try
            {
                // A second call returns here, so the handlers are never detached twice.
                if (IsDisposed) return;
                Cache.Context.Placement.OnReadResponse -= Instance_OnReadResponse;
                Cache.Context.Placement.OnSync -= Instance_OnSync;
                Cache.Context.Placement.OnSaveRequest -= Instance_OnSaveRequest;
                // Base disposal runs only after all three handlers have been detached.
                base.Dispose();
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
            }
        }
        #endregion
    }
}
