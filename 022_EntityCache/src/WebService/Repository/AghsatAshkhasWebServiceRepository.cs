/*
 * Keeps the local installment records in step with the web channel by handling four events raised
 * on the cache context's WebAghsatAshkhas object. Save requests map incoming records to business
 * objects, save them one at a time, and send back one response packet with a status for each item.
 * Sync packets and read responses are mapped and bulk-saved at low priority, and are forwarded to
 * the server only when the cache source is Web. Delete requests remove records by Guid. The
 * constructor attaches the handlers and Dispose detaches them; handler errors are logged rather
 * than passed back to whoever raised the event.
 */
using EntityCache.Mapping.BusinessMappers;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;


namespace EntityCache.WebService.Repository
{
    public class AghsatAshkhasWebServiceRepository : WebServiceRepository<Business.Accounting.Aghsat.AghsatMBusiness>, IDisposable
    {
        public string ContextGuid => Cache.ContextGuid;
        /// <summary>
        /// Static, so every instance shares these subscribers. Dispose on any instance sets it to
        /// null, which drops the subscribers for all instances.
        /// </summary>
        public static event EventHandler ClientSyncDoneResponse;

        /// <summary>
        /// The base class gets the cache's AghsatM repository. If subscribing throws, the error is
        /// only logged, and the object is still built with whatever handlers were attached before
        /// the failure.
        /// </summary>
        public AghsatAshkhasWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.AghsatMRepository, cache)
        {
            try
            {

                // Must be set before the subscriptions below, since every handler reads
                // Cache.Context, Cache.ContextGuid or Cache.SendData.
                Cache = cache;
                Cache.Context.WebAghsatAshkhas.OnReadResponse += AghsatAshkhasInstance_OnReadResponse;
                Cache.Context.WebAghsatAshkhas.OnSync += AghsatAshkhasInstance_OnSync;
                Cache.Context.WebAghsatAshkhas.OnDeletedRequest += AghsatAshkhasInstance_OnDeletedRequest;
                Cache.Context.WebAghsatAshkhas.OnSaveRequest += WebAghsatAshkhas_OnSaveRequest;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Answers a save request item by item. Each saveResult is turned into a SaveResponse, so
        /// an item's error shows up as a false SaveResultStatus instead of stopping the loop.
        /// </summary>
        async System.Threading.Tasks.Task WebAghsatAshkhas_OnSaveRequest(object sender, ConnectionEventArgs<WebAghsatAshkhas> e)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();
            try
            {
                // A null or empty batch returns without sending any response packet.
                if (e.ConnectionData?.Any() != true)
                    return;
                var businessList = await AghsatMMapper.Instance.MapListAsync(ContextGuid, e.ConnectionData, new System.Collections.Generic.List<EntityCache.Business.Accounting.Aghsat.AghsatMBusiness>(), "");
                var responses = new System.Collections.Generic.List<SaveResponse>();
                foreach (var item in businessList)
                {
                    var saveResult = await item.SaveAsync(EnSystem.WebService, e.Connection.cancellationToken);
                    // Message and Shortmessage both carry the same error text. The timestamp uses
                    // local time from DateTime.Now.
                    responses.Add(new SaveResponse() { Date = DateTime.Now, Guid = item.Guid, HostRefrenced = item.HostRefrenced, Message = saveResult.GetErrorMessage(), PartitionId = e.PartitionId, RequestPart = e.Part, RequestRefrencedId = e.PacketReferenceId, Shortmessage = saveResult.GetErrorMessage(), SaveResultStatus = !saveResult.HasError });
                    ret.AddReturnedValue(saveResult);
                }
                // All per-item responses go out in one packet after the loop, so nothing is sent
                // if an exception ends the loop early.
                await Cache.SendData(WebAghsatAshkhas.GenerateSaveResponse(responses));
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public override void Dispose()
        {
            try
            {
                // Makes repeat calls harmless. Without it, base.Dispose would run a second time.
                if (IsDisposed)
                    return;
                // Detaching each handler with -= undoes the four subscriptions made in the
                // constructor.
                if (Cache.Context.WebAghsatAshkhas != null)
                {
                    Cache.Context.WebAghsatAshkhas.OnSaveRequest -= WebAghsatAshkhas_OnSaveRequest;
                    Cache.Context.WebAghsatAshkhas.OnReadResponse -= AghsatAshkhasInstance_OnReadResponse;
                    Cache.Context.WebAghsatAshkhas.OnSync -= AghsatAshkhasInstance_OnSync;
                    Cache.Context.WebAghsatAshkhas.OnDeletedRequest -= AghsatAshkhasInstance_OnDeletedRequest;
                }
                ClientSyncDoneResponse = null;
                // Runs only after the handlers are detached, so no event can reach a disposed
                // repository.
                base.Dispose();
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        async Task AghsatAshkhasInstance_OnDeletedRequest(object arg1, ConnectionEventArgs<System.Guid> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // Logged before validation, so a null payload is recorded with an empty count.
                Business.LogBusiness.CreateLog(Cache.ContextGuid, $"{nameof(AghsatAshkhasInstance_OnDeletedRequest)} with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.AghsatAshkhas);
                if (e.ConnectionData == null)
                {
                    PacketParser.Entities.WebErrorLog.Instance.Warning($"{nameof(AghsatAshkhasInstance_OnDeletedRequest)} received but data is null!");
                    return;
                }
                // Reached only with a non-null list, so this branch catches an empty one.
                if (e.ConnectionData?.Any() != true)
                {
                    PacketParser.Entities.WebErrorLog.Instance.Warning($"{nameof(AghsatAshkhasInstance_OnDeletedRequest)} received but data is empty!");
                    return;
                }

                (await Business.Accounting.Aghsat.AghsatMBusiness.DeleteRangeAsync(Cache.ContextGuid, e.ConnectionData)).throwExceptionIfError();
                // The delete response is sent only when PacketManager returns true for this part,
                // the total parts and the packet reference id. Otherwise the deletion is applied
                // without any reply.
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                {
                    var packet = Sync.GenerateDeleteResponse(EntityPart.AghsatAshkhas, e.PartitionId);
                    await Cache.SendData(packet);
                    Business.LogBusiness.CreateLog(Cache.ContextGuid, $"{nameof(AghsatAshkhasInstance_OnDeletedRequest)} Send SyncDone ", "", LogPartEnum.AghsatAshkhas);
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Applies a sync packet. The running line value records how far the method got, and the
        /// catch block writes it to the error log.
        /// </summary>
        async Task AghsatAshkhasInstance_OnSync(object arg1, ConnectionEventArgs<WebAghsatAshkhas> e)
        {
            using var monitor = new JaegerMonitor();
            int line = 0;

            try
            {
                Business.LogBusiness.CreateLog(Cache.ContextGuid, $"{nameof(AghsatAshkhasInstance_OnSync)} with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.AghsatAshkhas);
                line = 1;
                if (e.ConnectionData == null)
                {
                    line = 2;
                    PacketParser.Entities.WebErrorLog.Instance.Warning("AghsatAshkhas sync received but data is null!");
                    line = 3;
                    return;
                }
                line = 4;
                if (e.ConnectionData?.Any() != true)
                {
                    line = 5;
                    PacketParser.Entities.WebErrorLog.Instance.Warning("AghsatAshkhas sync received but data is empty!");
                    return;
                }
                line = 10;
                var packetData = e.ConnectionData;
                line = 15;

                var business = await AghsatMMapper.Instance.MapListAsync(e.Connection.Context.Guid, packetData, new System.Collections.Generic.List<EntityCache.Business.Accounting.Aghsat.AghsatMBusiness>(), "");
                // Records are forwarded to the server only when this cache's source is Web.
                var send2Server = Cache.Source == PacketParser.Entities.ENSource.Web;
                var result = await Business.Accounting.Aghsat.AghsatMBusiness.SaveRangeAsync(EnSystem.WebService, e.Connection.cancellationToken, Priority.Low, business, send2Server);
                line = 20;
                // The != false test is also true when e or Connection is null. A disposed or
                // cancelled connection returns quietly, so no SyncDone is sent and no save error
                // is raised.
                if (e?.Connection?.IsDisposed != false || e.Connection.cancellationToken.IsCancellationRequested)
                    return;
                // A failed bulk save throws here. The catch then logs it with line still set to
                // 20.
                result.throwExceptionIfError();
                if (e?.Connection?.IsDisposed != false || e.Connection.cancellationToken.IsCancellationRequested)
                    return;
                line = 30;
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                {
                    line = 31;
                    // The SyncDone packet carries the entity part and the partition id of the
                    // request.
                    var packet = Sync.GenerateSyncDone(EntityPart.AghsatAshkhas, e.PartitionId);
                    await Cache.SendData(packet);
                    line = 35;
                    Business.LogBusiness.CreateLog(Cache.ContextGuid, $"{nameof(AghsatAshkhasInstance_OnSync)} Send SyncDone{e.ConnectionData?.Count} ", "", LogPartEnum.AghsatAshkhas);
                    // Raised only after SyncDone has been sent for the final accepted part.
                    ClientSyncDoneResponse?.Invoke(this, EventArgs.Empty);
                }
                line = 40;
            }
            catch (Exception exception)
            {
                // Logs the incoming payload as JSON together with the progress marker, for example
                // #Line_20 when the save result held an error.
                Serilog.Log.Error(exception, $@"اطلاعات قسط : 
{e.ConnectionData.ToStringJson(false)}
{$"#Line_{line}"}");
            }
        }


        /// <summary>
        /// Handles data the server returns for a read. Unlike sync, it neither checks the save
        /// result nor sends a completion packet.
        /// </summary>
        async Task AghsatAshkhasInstance_OnReadResponse(object arg1, ConnectionEventArgs<WebAghsatAshkhas> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                Business.LogBusiness.CreateLog(Cache.ContextGuid, $"AghsatAshkhas_OnReadResponse with Count {e.ConnectionData?.Count} ", "", LogPartEnum.AghsatAshkhas);
                if (e.ConnectionData == null)
                {
                    PacketParser.Entities.WebErrorLog.Instance.Warning("AghsatAshkhas received but data is null!");
                    return;
                }
                if (e.ConnectionData?.Any() != true)
                {
                    PacketParser.Entities.WebErrorLog.Instance.Warning("AghsatAshkhas received but data is empty!");
                    return;
                }

                // Copies the incoming collection into a list before it is mapped.
                var packetData = e.ConnectionData.ToList();
                var send2Server = Cache.Source == PacketParser.Entities.ENSource.Web;
                var cancellationToken = e.Connection.cancellationToken;
                // Passes null as the target list, where the other handlers pass a new empty list.
                var business = await AghsatMMapper.Instance.MapListAsync(e.Connection.Context.Guid, packetData, null, "");
                await Business.Accounting.Aghsat.AghsatMBusiness.SaveRangeAsync(EnSystem.WebService, cancellationToken, Priority.Low, business, send2Server);
                // Raised once SaveRangeAsync returns, whatever result it reports. It is skipped
                // only when an exception goes to the catch.
                ClientSyncDoneResponse?.Invoke(this, EventArgs.Empty);

            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
    }
}
