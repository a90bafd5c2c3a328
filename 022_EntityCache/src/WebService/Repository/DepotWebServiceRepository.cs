/*
 * Keeps the depot cache in step with depot packets arriving over the web connection. The
 * constructor attaches three handlers to the context's WebDepot events, and Dispose detaches them.
 * Each handler logs the arrival, drops a null or empty payload with a warning, maps the WebDepot
 * items through DepotMapper and stores them with DepotBusiness.SaveRangeAsync. The save-request
 * and sync handlers then reply to the peer when InstanceOnSyncManagement.PacketManager returns
 * true for the current part, while the read-response handler sends nothing back. Each handler logs
 * and swallows its exceptions, so a failed packet never reaches the event raiser.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.WebService.Repository
{
    public class DepotWebServiceRepository : WebServiceRepository<DepotBusiness>
    {
        public DepotWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.IDepot, cache)
        {
            try
            {
                // Cache is set before any handler is attached, since every handler reads it.
                Cache = cache;
                Cache.Context.WebDepot.OnReadResponse += DepotInstance_OnReadResponse;
                Cache.Context.WebDepot.OnSync += DepotInstance_OnSync;
                Cache.Context.WebDepot.OnSaveRequest += WebDepot_OnSaveRequest;

            }
            catch (Exception ex)
            {
                // If attaching fails partway, the repository is still constructed, with only the
                // handlers attached before the error.
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Handles a peer's request to save depots that may arrive in several parts. Every part is
        /// saved, but a save response is sent only for a part on which PacketManager returns true.
        /// </summary>
        private async Task WebDepot_OnSaveRequest(object sender, PacketParser.EventArgs.ConnectionEventArgs<WebDepot> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                LogBusiness.CreateLog(Cache.ContextGuid, $"WebDepot_OnSaveRequest with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.Depot);
                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning("Depot WebDepot_OnSaveRequest received but data is null!");
                    return;
                }
                if (e.ConnectionData == null || !e.ConnectionData.Any())
                {
                    WebErrorLog.Instance.Warning("Depot WebDepot_OnSaveRequest received but data is empty!");
                    return;
                }
                // Items are forwarded only when the connection itself comes from the web service,
                // unlike the read-response handler, which checks the cache's source.
                var sendToServer = e.Connection.Source == ENSource.WebService;
                // The mapper gets a new default token that is never cancelled, so only the save
                // below observes the connection's cancellation.
                var orders = await DepotMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData,null, "",new CancellationToken());
                var saveResult = await DepotBusiness.SaveRangeAsync(EnSystem.WebService, orders, sendToServer, Priority.Medium, 10, "", e.Connection.cancellationToken);
                // A cancelled connection gets no reply, even when the save finished.
                if (e.Connection.cancellationToken.IsCancellationRequested)
                    return;
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                {
                    // Builds one SaveResponse per received item, and all of them share the single
                    // batch outcome. If saveResult has an error, every item, for example all three
                    // of a three-item packet, is marked failed with the same message.
                    var packet = WebDepot.GenerateSaveResponse(e.ConnectionData.Select(p => new PacketParser.EventArgs.SaveResponse(0, p.Guid, DateTime.Now, !saveResult.HasError, saveResult.ErrorMessage, saveResult.ErrorMessage)).ToList());
                    await Cache.SendData(packet, Priority._2);
                    LogBusiness.CreateLog(Cache.ContextGuid, $"WebDepot_OnSaveRequest Send SyncDone", "", LogPartEnum.Depot);
                }

            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }


        public override void Dispose()
        {
            try
            {
                // Repeat calls return here, so the events are detached and the base is disposed
                // only once.
                if (IsDisposed)
                    return;
                IsDisposed = true;
            
                // Detaching stops the cache context from keeping this instance alive and from
                // calling handlers on a disposed repository.
                Cache.Context.WebDepot.OnReadResponse -= DepotInstance_OnReadResponse;
                Cache.Context.WebDepot.OnSync -= DepotInstance_OnSync;
                Cache.Context.WebDepot.OnSaveRequest -= WebDepot_OnSaveRequest;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Stores depots that arrive as a read response and sends no reply. throwExceptionIfError
        /// turns a save error into an exception, which the catch below logs.
        /// </summary>
        private async Task DepotInstance_OnReadResponse(object sender, PacketParser.EventArgs.ConnectionEventArgs<WebDepot> e)
        {
             using var monitor = new JaegerMonitor();
            try
            {
                LogBusiness.CreateLog(Cache.ContextGuid, $"DepotInstance_OnReadResponse with Count {e.ConnectionData?.Count}  ", "", LogPartEnum.Depot);
                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning("Depot received but data is null!");
                    return;
                }
                if (e.ConnectionData == null || !e.ConnectionData.Any())
                {
                    WebErrorLog.Instance.Warning("Depot received but data is empty!");
                    return;
                }
                // Uses the cache's own source rather than the connection's, and saves at High
                // priority instead of the Medium used by the other two handlers.
                var send2Server = Cache.Source == ENSource.WebService;
                var orders = await DepotMapper.Instance.MapListAsync(e.Connection.Context.Guid,e.ConnectionData,null,"");
                var saveResult = await DepotBusiness.SaveRangeAsync(EnSystem.WebService, orders, send2Server, Priority.High, 10, "", e.Connection.cancellationToken);
                saveResult.throwExceptionIfError();
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }
 
        /// <summary>
        /// Stores one part of a depot sync. When PacketManager returns true for the part, a
        /// SyncDone for the depot entity and this partition is sent. The save result is not
        /// inspected before that.
        /// </summary>
        private async Task DepotInstance_OnSync(object sender, PacketParser.EventArgs.ConnectionEventArgs<WebDepot> e)
        {             
            using var monitor = new JaegerMonitor();
            try
            {
                LogBusiness.CreateLog(Cache.ContextGuid, $"DepotInstance_OnSync with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.Depot);
                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning("Depot sync received but data is null!");
                    return;
                }
                if (e.ConnectionData == null || !e.ConnectionData.Any())
                {
                    WebErrorLog.Instance.Warning("Depot sync received but data is empty!");
                    return;
                }
                var sendToServer = e.Connection.Source == ENSource.WebService;
                var orders = await DepotMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData, null,"");
                var saveResult = await DepotBusiness.SaveRangeAsync(EnSystem.WebService, orders, sendToServer, Priority.Medium, 10, "", e.Connection.cancellationToken);
                if (e.Connection.cancellationToken.IsCancellationRequested)
                    return;
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                {
                    var packet = Sync.GenerateSyncDone(EntityPart.Depot, e.PartitionId);
                    await Cache.SendData(packet, Priority._2);
                    LogBusiness.CreateLog(Cache.ContextGuid, $"DepotInstance_OnSync Send SyncDone", "", LogPartEnum.Depot);
                }

            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }
    }
}
