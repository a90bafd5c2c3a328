/*
 * Keeps the cache's ticket-part store in step with ticket-part messages arriving over the web
 * connection. The constructor attaches four handlers to events on the cache context, and Dispose
 * detaches them before calling the base Dispose. Sync and read-response handlers map the incoming
 * web entities and save them in batches through TicketPartBusiness. A sync batch that completes
 * its packet group answers with a high-priority SyncDone message. Save responses are matched back
 * to cached records by Guid so each record can apply its result.
 */
using EntityCache.Business.Tickets;
using EntityCache.Core;
using EntityCache.Mapping.BusinessMappers.Crm.Ticket;
using System;
using System.Collections.Generic;
using PacketParser;
using PacketParser.EventArgs;
using Serilog;
using System.Linq;
using System.Threading.Tasks;
using PacketParser.Assistance;
using PacketParser.Entities;

namespace EntityCache.WebService.Repository.Tickets
{
    public class TicketPartWebServiceRepository : WebServiceRepository<TicketPartBusiness>, IDisposable
    {



        public TicketPartWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.TicketPart, cache)
        {
            // Any failure while subscribing is logged instead of thrown, so construction still
            // completes.
            try
            {
                Cache.Context.WebTicketPart.OnReadResponse += TicketPartInstance_OnReadResponse;
                Cache.Context.WebTicketPart.OnSync += TicketPartInstance_OnSync;
                Cache.Context.WebTicketPart.OnSaveResponse += TicketPartInstance_OnSaveResponse;


                cache.Context.Sync.OnSyncReset += SyncInstance_OnSyncReset;


               
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }



        public override void Dispose()
        {
            try
            {
                // Once IsDisposed is set, later calls return without detaching the handlers a
                // second time.
                if (this.IsDisposed)
                    return;
                Cache.Context.WebTicketPart.OnReadResponse -= TicketPartInstance_OnReadResponse;
                Cache.Context.WebTicketPart.OnSync -= TicketPartInstance_OnSync;
                Cache.Context.WebTicketPart.OnSaveResponse -= TicketPartInstance_OnSaveResponse;

                Cache.Context.Sync.OnSyncReset -= SyncInstance_OnSyncReset;

                // Base disposal runs only after this instance's handlers have been detached from
                // the context events.
                base.Dispose();


              
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }



        private async Task SyncInstance_OnSyncReset(object sender, SyncResetEventArgs e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // The reset event is shared by every entity part, and only TicketPart resets are
                // handled here.
                if(e.EntityPart == EntityPart.TicketPart)
                {
                    var dbRecords = await CacheRepository.GetAllAsync(e.Connection.cancellationToken);
                    // The HashSet gives constant-time lookups. For example, reset items with Guids
                    // A and B keep only records A and B from everything loaded.
                    var keepIds = new HashSet<Guid>(e.SyncResetItems.Select(x => x.Guid));
                    var recordsToSave = dbRecords.Where(x => keepIds.Contains(x.Guid));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private async Task TicketPartInstance_OnSync(object sender, ConnectionEventArgs<WebTicketPart> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning("TicketPart sync received but data is null!");
                    return;
                }

                // An empty batch is rejected too, so mapping and saving always see at least one
                // item.
                if (e.ConnectionData == null || !e.ConnectionData.Any())
                {
                    WebErrorLog.Instance.Warning("TicketPart sync received but data is empty!");
                    return;
                }

                var data = e.ConnectionData;
                // Forwarding to the server depends on this cache's own source. The read handler
                // decides from the connection's source instead.
                bool send2Server = Cache.Source == ENSource.Client; //فقط روی کلاینت باشد

                // Entities are mapped under the connection context's Guid. The following save
                // throws if its result reports an error, and the catch then logs it, so no
                // SyncDone is sent for that packet.
                var sendData = await TicketPartMapper.Instance.MapListAsync(e.Connection.Context.Guid,data);


   
                (await TicketPartBusiness.SaveRangeAsync(EnSystem.WebService_Team, 10, sendData, send2Server, e.Connection.cancellationToken)).throwExceptionIfError();

                // SyncDone is sent only when PacketManager returns true for this part number,
                // total part count and packet reference id.
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                {
                    // The SyncDone message carries the TicketPart entity part and the partition id
                    // of the incoming packet.
                    var sync = PacketParser.Entities.Sync.GenerateSyncDone(EntityPart.TicketPart, e.PartitionId);

                    await Cache.SendData(sync, Priority.High);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task TicketPartInstance_OnReadResponse(object sender, ConnectionEventArgs<WebTicketPart> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning("TicketPart received but data is null!");
                    return;
                }

                if (e.ConnectionData == null || !e.ConnectionData.Any())
                {
                    WebErrorLog.Instance.Warning("TicketPart received but data is empty!");
                    return;
                }

                // ToList materialises the incoming sequence once before mapping.
                var data = e.ConnectionData.ToList();
                bool send2Server = e.Connection.Source == ENSource.Client; //فقط روی کلاینت باشد

                var sendData = await TicketPartMapper.Instance.MapListAsync(e.Connection.Context.Guid, data);
   
                // A read response triggers no completion message. Only sync packets lead to
                // SyncDone.
                await TicketPartBusiness.SaveRangeAsync(EnSystem.WebService_Team, 10, sendData, send2Server, e.Connection.cancellationToken);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

         
        private async Task TicketPartInstance_OnSaveResponse(object arg1, SaveResponseEventArgs e)
        {
            using var monitor = new JaegerMonitor();
            
            // Cancellation through the connection token ends processing silently, while any other
            // exception is logged.
            try
            {

                // Null event args or a null list make the expression null, and null > 0 is false,
                // so the loop is skipped.
                if (e?.SaveResponses?.Count > 0)
                {
                    foreach (var resopnse in e.SaveResponses)
                    {
                        if(resopnse == null)
                            continue;
                        // Records are looked up under this cache's context Guid. Responses with no
                        // matching cached record are skipped.
                        var data = await TicketPartBusiness.GetAsync(Cache.ContextGuid,resopnse.Guid);
                        if (data == null)
                            continue;
                        await data.SetSaveResultAsync(resopnse, e.Connection.cancellationToken);
                       
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception x)
            {
                Log.Error(x, "");
            }
        }
    }
}
