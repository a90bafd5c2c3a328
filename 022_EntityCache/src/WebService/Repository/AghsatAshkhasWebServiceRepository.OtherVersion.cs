/*
 * Receives instalment packets on the cache context's WebAghsatAshkhas channel and turns them into
 * local AghsatMBusiness saves and deletes. The constructor hooks four async handlers to that
 * channel, and Dispose unhooks the same four. Save requests are mapped, checked item by item
 * against their note group, and answered with one packet of per-item SaveResponse entries. Sync
 * and delete packets are stored in bulk and acknowledged at high priority only when
 * InstanceOnSyncManagement.PacketManager returns true for the packet. The static
 * ClientSyncDoneResponse event fires after an acknowledged sync and after a read response is
 * saved.
 */
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Business.Accounting.Note;
using EntityCache.Mapping.BusinessMappers;
using Newtonsoft.Json.Linq;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PC = Serilog.Log;
using PE = PacketParser.Entities;
using PPU = PacketParser.Utilities;
using PP = PacketParser.QueryModel.PacketParser;
using QM = PacketParser.QueryModel;
using PM = PacketParser.Properties.Resources;
using PDF = PacketParser.BusinessLayer.DbFunctions;
using PQ = PacketParser.QueryModel.QueryProducer;

namespace EntityCache.WebService.Repository
{
    public class AghsatAshkhasWebServiceRepository : WebServiceRepository<AghsatMBusiness>, IDisposable
    {
        /// <summary>
        /// Static, so one subscriber list is shared by every instance, and Dispose on any instance
        /// sets it to null, dropping all subscribers.
        /// </summary>
        public static event EventHandler ClientSyncDoneResponse;
        public AghsatAshkhasWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.AghsatMRepository, cache)
        {
            try
            {
                // Errors in the constructor are logged and swallowed, so an instance may exist
                // whose handlers were never attached.
                Cache = cache;

                // Each handler added here has a matching removal in Dispose; a new handler needs
                // both, or the channel keeps this instance reachable.
                Cache.Context.WebAghsatAshkhas.OnReadResponse += AghsatAshkhasInstance_OnReadResponse;
                Cache.Context.WebAghsatAshkhas.OnSync += AghsatAshkhasInstance_OnSync;
                Cache.Context.WebAghsatAshkhas.OnDeletedRequest += AghsatAshkhasInstance_OnDeletedRequest;
                Cache.Context.WebAghsatAshkhas.OnSaveRequest += WebAghsatAshkhas_OnSaveRequest;
            }
            catch (Exception ex)
            {
                PC.Error(ex, "");
            }
        }
        private async Task WebAghsatAshkhas_OnSaveRequest(object sender, ConnectionEventArgs<WebAghsatAshkhas> e)
        {
            ReturnedSaveFuncInfo saveResultTotal = new ReturnedSaveFuncInfo();
            using var jaegerMonitor = new JaegerMonitor();
            try
            {
                // An empty or null batch returns without sending any response.
                if (e.ConnectionData == null || !e.ConnectionData.Any())
                    return;

                // The whole batch is mapped under the repository's ContextGuid before any item is
                // saved.
                var data = await AghsatMMapper.Instance.MapListAsync(ContextGuid, e.ConnectionData,
                    new List<AghsatMBusiness>(), "");

                var responses = new List<PacketParser.EventArgs.SaveResponse>();
                foreach (var item in data)
                {
                    ReturnedSaveFuncInfo saveResult = new ReturnedSaveFuncInfo();                    
                    // An item whose GuidGroup finds no note group is not saved; it gets the
                    // message "Group is Null" and the loop moves on to the next item.
                    var account = await NoteGroupBusiness.GetAsync(ContextGuid, item.GuidGroup, e.Connection.cancellationToken);
                    if (account == null)
                    {
                        await saveResult.AddErrorAsync("Group is Null");
                    }
                    else
                    {
                        saveResult.AddReturnedValue(await item.SaveAsync(EnSystem.WebService, e.Connection.cancellationToken,
                            PacketParser.Entities.Priority.Low, false));
                    }
                    // One response is built per item, saved or rejected; SaveResultStatus is true
                    // only when saveResult has no error, and a null HostRefrenced is parsed as an
                    // empty string for ReferencedId.
                    responses.Add(new PacketParser.EventArgs.SaveResponse
                    {
                        Date = DateTime.Now,
                        Guid = item.Guid,
                        HostRefrenced = item.HostRefrenced,
                        Message = saveResult.Messages,
                        PartitionId = e.PartitionId,
                        ReferencedId = PPU.ParseToLong(item.HostRefrenced ?? ""),
                        RequestPart = e.Part,
                        RequestRefrencedId = e.PacketReferenceId,
                        Shortmessage = saveResult.Messages,
                        SaveResultStatus = !saveResult.HasError
                    });


                    saveResultTotal.AddReturnedValue(saveResult);
                }
                // All responses go out in one packet after the loop, so an exception partway
                // through sends nothing, even for items already saved; the catch only logs.
                await Cache.SendData(WebAghsatAshkhas.GenerateSaveResponse(responses), Priority.High);
                
            }
            catch (Exception ex)
            {
                PC.Error(ex, "");
            }
        }
        private async Task AghsatAshkhasInstance_OnDeletedRequest(object arg1, ConnectionEventArgs<Guid> e)
        {
            using var jaegerMonitor = new JaegerMonitor();
            try
            {
                if (e?.ConnectionData == null || !e.ConnectionData.Any())
                {
                    PE.WebErrorLog.Instance.Warning("AghsatAshkhasInstance_OnDeletedRequest received but data is null!");
                    return;
                }
                
                // Every Guid in the packet is deleted in one call; throwExceptionIfError turns a
                // failed result into an exception, which the catch logs, so no delete response is
                // sent.
                var saveResultTotal = await AghsatMBusiness.DeleteRangeAsync(Cache.ContextGuid,e.ConnectionData, default);
                saveResultTotal.throwExceptionIfError();

                // The delete response is sent only when PacketManager returns true for this part,
                // total parts and packet reference id.
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                {
                    var syncDone = Sync.GenerateDeleteResponse(EntityPart.AghsatAshkhas, e.PartitionId);
                    await Cache.SendData(syncDone, Priority.High);
                }
            }
            catch (Exception ex)
            {
                PC.Error(ex, "");
            }
        }
        private async Task AghsatAshkhasInstance_OnSync(object arg1, ConnectionEventArgs<WebAghsatAshkhas> e)
        {
            using var jaegerMonitor = new JaegerMonitor();
            try
            {
                if (e?.ConnectionData == null || !e.ConnectionData.Any())
                {
                    PE.WebErrorLog.Instance.Warning("AghsatAshkhas sync received but data is null!");
                    return;
                }
                var data = e.ConnectionData;
                // Duplicate-key handling is turned on only when the cache source is Client.
                var duplicateKeyHandling = Cache.Source == ENSource.Client;
                var cancellationToken = e.Connection.cancellationToken;
                var contextGuid = e.Connection.Context.Guid;

                // Mapping here uses the connection's context Guid rather than the repository's.
                var mappedData = await AghsatMMapper.Instance.MapListAsync(contextGuid,
                    data, new List<AghsatMBusiness>(), "", default);

                var saveResultTotal = await AghsatMBusiness.SaveRangeAsync(EnSystem.WebService, cancellationToken,
                    PacketParser.Entities.Priority.High, mappedData, duplicateKeyHandling);

                // The != false test also returns when e or Connection is null: a null Connection
                // gives a null IsDisposed, and null != false is true. A closed or cancelled
                // connection therefore ends the handler with no error and no acknowledgement.
                if (e?.Connection?.IsDisposed != false || cancellationToken.IsCancellationRequested)
                    return;

                saveResultTotal.throwExceptionIfError();

                // The same check runs again, so a connection closed while the result was being
                // checked still gets no sync-done packet.
                if (e?.Connection?.IsDisposed != false || cancellationToken.IsCancellationRequested)
                    return;

                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                {
                    var syncDone = Sync.GenerateSyncDone(EntityPart.AghsatAshkhas, e.PartitionId);
                    await Cache.SendData(syncDone, Priority.High);

                    // Fires only on the acknowledged path, after the sync-done packet has been
                    // sent.
                    ClientSyncDoneResponse?.Invoke(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                // The log entry holds a fixed label followed by the incoming data serialised as
                // JSON.
                PC.Error(ex, "اطلاعات قسط : \r\n" + e.ConnectionData.ToStringJson() + "\r\n");
            }
        }

        private async Task AghsatAshkhasInstance_OnReadResponse(object arg1, ConnectionEventArgs<WebAghsatAshkhas> e)
        {
            using var jaegerMonitor = new JaegerMonitor();
            try
            {
                if (e?.ConnectionData == null || !e.ConnectionData.Any())
                {
                    PE.WebErrorLog.Instance.Warning("AghsatAshkhas received but data is null!");
                    return;
                }

                // Unlike the sync handler, there is no PacketManager check and the save result is
                // not inspected. The event fires after SaveRangeAsync returns, unless it throws.
                var data = e.ConnectionData.ToList();
                var duplicateKeyHandling = Cache.Source == ENSource.Client;
                var cancellationToken = e.Connection.cancellationToken;

                var mappedData = await AghsatMMapper.Instance.MapListAsync(e.Connection.Context.Guid, data);

                await AghsatMBusiness.SaveRangeAsync(EnSystem.WebService, cancellationToken,
                    PacketParser.Entities.Priority.High, mappedData, duplicateKeyHandling);

                ClientSyncDoneResponse?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                PC.Error(ex, "");
            }
        }

        public override void Dispose()
        {
            try
            {
                // A repeated Dispose returns here, so the handlers are not removed twice.
                if (IsDisposed)
                    return;

                // The null check lets Dispose run even when the context no longer holds the
                // channel.
                if (Cache.Context.WebAghsatAshkhas != null)
                {
                    Cache.Context.WebAghsatAshkhas.OnSaveRequest -= WebAghsatAshkhas_OnSaveRequest;
                    Cache.Context.WebAghsatAshkhas.OnReadResponse -= AghsatAshkhasInstance_OnReadResponse;
                    Cache.Context.WebAghsatAshkhas.OnSync -= AghsatAshkhasInstance_OnSync;
                    Cache.Context.WebAghsatAshkhas.OnDeletedRequest -= AghsatAshkhasInstance_OnDeletedRequest;
                }

                ClientSyncDoneResponse = null;
                // The base Dispose runs last, after the handlers and the static event are cleared;
                // any exception is logged, not rethrown.
                base.Dispose();
            }
            catch (Exception ex)
            {
                PC.Error(ex, "");
            }
        }

    }
}
