/*
 * Connects hall records arriving over a connection to the hall business layer. The constructor
 * subscribes three handlers to the hall events on the cache context, and Dispose removes them.
 * Sync and read-response batches are mapped as a list, then saved in one range call. Save requests
 * are mapped and saved one item at a time, each result becoming a delivery entry. Every handler
 * catches its own exceptions and logs them, so failures never reach the event raiser.
 */
using EntityCache.Mapping.BusinessMappers.Accounting.Hotel;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.WebService.Repository.Accounting
{
    public class HallWebServiceRepository : WebServiceRepository<EntityCache.Business.Accounting.Hotel.HallBusiness>
    {
        public HallWebServiceRepository(ClsCache cache)
            : base(cache.CacheRepository.Hall, cache)
        {
            try
            {
                Cache = cache;                
                // Each subscription here has a matching removal in Dispose; adding an event
                // without its removal keeps this instance reachable from the context after
                // disposal.
                Cache.Context.Hall.OnReadResponse += Instance_OnReadResponse;
                Cache.Context.Hall.OnSync += Instance_OnSync;
                Cache.Context.Hall.OnSaveRequest += Instance_OnSaveRequest;
            }
            catch (Exception ex)
            {

                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Handles one part of a multi-part sync: it maps and saves the batch, then may report
        /// completion back through the cache.
        /// </summary>
        async private Task Instance_OnSync(object sender, ConnectionEventArgs<PacketParser.Entities.WebHall> e)
        {
            try
            {
                // Sync is refused when this cache is the accounting source; the exception is
                // logged by the general catch below.
                if (Cache.Source == PacketParser.Entities.ENSource.account)
                    throw new InvalidOperationException("cache source is accounting");
                using var monitor = new PacketParser.Entities.JaegerMonitor(nameof(Instance_OnSync));
                // An empty or missing batch is treated as an error and logged, unlike the
                // read-response handler, which returns quietly.
                if (e == null || e.ConnectionData?.Any() != true)
                    throw new InvalidOperationException("HallInstance sync received but data is empty!");

                var list = e.ConnectionData.ToList();
                bool isSaveToDatabase = Cache.Source == PacketParser.Entities.ENSource.account;

                var newList = await EntityCache.Mapping.BusinessMappers.Accounting.Hotel.HallMapper.Instance.MapListAsync(
                e.Connection.Context.Guid,
                list).ConfigureAwait(false);

                // The range save uses the connection's token, so a cancelled connection can stop
                // it with an OperationCanceledException, which the first catch swallows without
                // logging.
                var saveStatus = await EntityCache.Business.Accounting.Hotel.HallBusiness.SaveRangeAsync(
                PacketParser.Entities.EnSystem.Account,
                isSaveToDatabase,
                e.Connection.cancellationToken,
                newList).ConfigureAwait(false);

                // If cancellation arrived after saving finished, the status is marked so the
                // sync-done report carries that error instead of looking successful.
                if (e.Connection.cancellationToken.IsCancellationRequested)
                    saveStatus.AddErrorTokenIsCancelled();
                // The sync-done message is sent only when PacketManager returns true for this
                // part, total and packet reference. It carries the partition id and the save
                // status.
                if (PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
                {

                    var syncDoneStatus = PacketParser.Entities.Sync.GenerateSyncDone(PacketParser.Entities.EntityPart.Hall, e.PartitionId, saveStatus);
                    Cache.SendData(syncDoneStatus, PacketParser.Entities.Priority.High);
                }
            }
            catch (OperationCanceledException) { /* We don't log operation cancelled errors */ }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Stores hall records received as a read response, with the same mapping and range save as
        /// sync, but sends nothing back.
        /// </summary>
        async private Task Instance_OnReadResponse(object sender, ConnectionEventArgs<PacketParser.Entities.WebHall> e)
        {
            // The monitor is created outside the try, so an exception from its constructor is not
            // caught here.
            using var monitor = new PacketParser.Entities.JaegerMonitor(nameof(Instance_OnReadResponse));
            try
            {
                if (Cache.Source == PacketParser.Entities.ENSource.account)
                    throw new InvalidOperationException("cache source is accounting");
                if (e?.ConnectionData?.Any() != true) return;
                var list = e.ConnectionData.ToList();
                bool isSaveToDatabase = Cache.Source == PacketParser.Entities.ENSource.account;

                var newList = await EntityCache.Mapping.BusinessMappers.Accounting.Hotel.HallMapper.Instance.MapListAsync(
                    e.Connection.Context.Guid,
                    list).ConfigureAwait(false);

                await EntityCache.Business.Accounting.Hotel.HallBusiness.SaveRangeAsync(
                    PacketParser.Entities.EnSystem.Account,
                    isSaveToDatabase,
                    e.Connection.cancellationToken,
                    newList).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }

        }

        /// <summary>
        /// Answers a save request with one delivery entry per hall, in input order, sent as a read
        /// response.
        /// </summary>
        async private Task Instance_OnSaveRequest(object sender, ConnectionEventArgs<PacketParser.Entities.WebHall> e)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor(nameof(Instance_OnSaveRequest));
            try
            {

                // A non-accounting source is only logged; processing continues.
                if(Cache.Source != PacketParser.Entities.ENSource.account)
                {
                    PacketParser.Entities.WebErrorLog.Instance.StartLog("فراخوانی سیو رکوئست سالن ها در محصولی بغیر از حسابداری");
                }
                if(e.ConnectionData?.Any() != true)
                {
                    PacketParser.Entities.WebErrorLog.Instance.Warning("HallInstance_OnSaveRequest received but data is null!");
                    return;
                }

                List<PacketParser.Entities.WebDelivery> deliveryList = new List<PacketParser.Entities.WebDelivery>();

                // Items are mapped and saved one after another. An exception on any item jumps to
                // the catch, which drops the rest and sends no response.
                foreach (var item in e.ConnectionData)
                {
                    // Map Hall
                    var mappedHall = await EntityCache.Mapping.BusinessMappers.Accounting.Hotel.HallMapper.Instance.MapAsync(
                        e.Connection.Context.Guid,
                        item).ConfigureAwait(false);

                    // Only an accounting source saves to the database; otherwise the save runs
                    // with that flag off.
                    bool isSaveToDatabase = Cache.Source == PacketParser.Entities.ENSource.account;
                    var status = await mappedHall.SaveAsync(PacketParser.Entities.EnSystem.Account, isSaveToDatabase, cancellationToken: e.Connection.cancellationToken).ConfigureAwait(false);

                    // DeliveryStatus is true exactly when the status has no error. Both message
                    // fields hold the error text followed by the information text.
                    var delivery = new PacketParser.Entities.WebDelivery()
                    {
                        Guid = mappedHall.Guid,
                        Message = status.GetErrorMessage() + status.GetInformationMessage(),
                        DeliveryStatus = !status.HasError,
                        DeliveryDate = DateTime.Now,
                        ShortMessage = status.GetErrorMessage() + status.GetInformationMessage(),
                        Part = PacketParser.Entities.EntityPart.Hall
                    };
                    deliveryList.Add(delivery);
                }

                if (deliveryList?.Any() == true)
                {

                    // The request's packet reference id is passed to the response builder along
                    // with the deliveries.
                    var response = PacketParser.Entities.WebDelivery.GenerateReadResponse(deliveryList, e.PacketReferenceId);
                    await Cache.SendData(response, PacketParser.Entities.Priority.High).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }


        public override void Dispose()
        {
            try
            {
                // The guard keeps a second Dispose call from repeating the unsubscriptions and the
                // base disposal.
                if (IsDisposed) return;

                Cache.Context.Hall.OnReadResponse -= Instance_OnReadResponse;
                Cache.Context.Hall.OnSync -= Instance_OnSync;
                Cache.Context.Hall.OnSaveRequest -= Instance_OnSaveRequest;

                base.Dispose();
            }
            catch (Exception ex)
            {

                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

    }
}
