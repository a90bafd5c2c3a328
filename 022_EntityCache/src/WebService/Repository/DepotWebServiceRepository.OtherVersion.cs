/*
 * Receives depot lists from the web connection, maps them to business objects and saves them
 * through DepotBusiness. The constructor passes the cache's depot repository to the
 * WebServiceRepository base and attaches two handlers to Cache.Context.WebDepot. Dispose detaches
 * those handlers before calling the base Dispose. Both handlers drop null or empty data, map the
 * entries with DepotMapper and save the range. The sync handler then sends a depot sync-done
 * message when PacketManager returns true.
 */
namespace EntityCache.WebService.Repository
{
    using EntityCache.Business;
    using EntityCache.Mapping.BusinessMappers.OrderDepot;
    using EventArgs;
    using PacketParser.Assistance;
    using PacketParser.Entities;
    using PacketParser.EventArgs;
    using Serilog;
    using System;
    using System.Linq;
    using System.Threading.Tasks;

    public class DepotWebServiceRepository : WebServiceRepository<DepotBusiness>
    {
        #region Constructors

        public DepotWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.IDepot, cache)
        {
            try
            {
                // Cache is assigned before the handlers are attached because both handlers read
                // Cache.ContextGuid.
                Cache = cache;

                // A failure while subscribing is only logged, so the object is still constructed.
                Cache.Context.WebDepot.OnReadResponse += DepotInstance_OnReadResponse;
                Cache.Context.WebDepot.OnSync += DepotInstance_OnSync;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion Constructors

        /// <summary>
        /// Release all resources used by this <see cref="T:EntityCache.WebService.Repository.WebServiceRepository`1"/>.
        /// </summary>
        /// <remarks>Call <see cref="M:EntityCache.WebService.Repository.WebServiceRepository`1.Dispose"/> when you are finished using the
        /// <see cref="T:EntityCache.WebService.Repository.WebServiceRepository`1"/>. The <see cref="M:EntityCache.WebService.Repository.WebServiceRepository`1.Dispose"/> method leaves the
        /// <see cref="T:EntityCache.WebService.Repository.WebServiceRepository`1"/> in an unusable state. After calling
        /// <see cref="M:EntityCache.WebService.Repository.WebServiceRepository`1.Dispose"/>, you must release all references to the
        /// <see cref="T:EntityCache.WebService.Repository.WebServiceRepository`1"/> so the garbage collector can reclaim the memory that the
        /// <see cref="T:EntityCache.WebService.Repository.WebServiceRepository`1"/> was occupying.</remarks>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }

                // Marked before detaching, so a second call returns at once.
                IsDisposed = true;

                Cache.Context.WebDepot.OnReadResponse -= DepotInstance_OnReadResponse;
                Cache.Context.WebDepot.OnSync -= DepotInstance_OnSync;

                // Base cleanup runs after the handlers are detached, so these handlers are no
                // longer attached while the base releases its resources.
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task DepotInstance_OnReadResponse(object sender, ConnectionEventArgs<WebDepot> e)
        {
            var monitor = new JaegerMonitor();
            try
            {
                try
                {
                    LogBusiness.CreateLog(Cache.ContextGuid, $"DepotInstance_OnReadResponse with Count {e.ConnectionData?.Count}  ", "", LogPartEnum.Business);
                    // Null or empty data ends the handler after a warning, without saving
                    // anything.
                    if (e.ConnectionData == null)
                    {
                        WebErrorLog.Instance.Warning("Depot received but data is null!");

                        return;
                    }

                    if (e.ConnectionData is not { } || !e.ConnectionData.Any())
                    {
                        WebErrorLog.Instance.Warning("Depot received but data is empty!");

                        return;
                    }

                    // True only when the connection source is Client; passed to SaveRangeAsync as
                    // its send-to-server flag.
                    var send2Server = e.Connection.Source == ENSource.Client;
                    var depots = await DepotMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData);
                    var ret = await DepotBusiness.SaveRangeAsync(EnSystem.WebService, depots, send2Server, cancellationToken: e.Connection.cancellationToken);
                    // A failed save is turned into an exception here and then only logged by the
                    // catch below.
                    ret.throwExceptionIfError();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
            finally
            {
                monitor?.Dispose();
            }
        }

        private async Task DepotInstance_OnSync(object sender, ConnectionEventArgs<WebDepot> e)
        {
            var monitor = new JaegerMonitor();
            try
            {
                try
                {
                    LogBusiness.CreateLog(Cache.ContextGuid, $"DepotInstance_OnSync with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.Business);
                    if (e.ConnectionData == null)
                    {
                        WebErrorLog.Instance.Warning("Depot sync received but data is null!");

                        return;
                    }

                    if (e.ConnectionData is not { } || !e.ConnectionData.Any())
                    {
                        WebErrorLog.Instance.Warning("Depot sync received but data is empty!");

                        return;
                    }

                    var sendToServer = e.Connection.Source == ENSource.Client;
                    var depots = await DepotMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData);
                    // Same save as the read handler, except with high priority.
                    var ret = await DepotBusiness.SaveRangeAsync(EnSystem.WebService, depots, sendToServer, Priority.High, cancellationToken: e.Connection.cancellationToken);
                    // A cancelled connection skips the sync-done message. The save result is not
                    // checked, so sync-done can still follow a failed save.
                    if (e.Connection.cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    // Sync-done is sent only when PacketManager returns true for this part, total
                    // and reference id. Null or empty packets returned earlier and never reach
                    // this call.
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                    {
                        var p = Sync.GenerateSyncDone(EntityPart.Depot, e.PartitionId);
                        await Cache.SendData(p, Priority.High);

                        LogBusiness.CreateLog(Cache.ContextGuid, $"DepotInstance_OnSync Send SyncDone", "", LogPartEnum.Business);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
            finally
            {
                monitor?.Dispose();
            }
        }
    }
}
