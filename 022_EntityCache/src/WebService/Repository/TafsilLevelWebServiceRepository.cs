/*
 * Keeps the local detail-group (TafsilGroup) store in step with the web connection by handling
 * three events that the cache context's WebTafsilGroup channel raises. The constructor subscribes
 * the handlers and Dispose detaches them. Sync and read-response handlers map incoming
 * WebTafsilGroup records to business objects and bulk-save them, with save flags chosen by the
 * cache's Source. The save-request handler saves records one by one and answers with per-record
 * delivery packets. Each handler logs and swallows its own exceptions, so a failure never reaches
 * the event raiser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Serilog;

namespace EntityCache.WebService.Repository
{
    /// <summary>
    /// Holds the ClsCache whose context raises the events and which sends outgoing packets; the
    /// static ClientSyncDoneResponse event is shared by every instance.
    /// </summary>
    public class TafsilLevelWebServiceRepository : WebServiceRepository<TafsilGroupBusiness>, IDisposable
    {
        private ClsCache Cache;
        public static event EventHandler ClientSyncDoneResponse;

        public TafsilLevelWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.ITafsilGroup, cache)
        {
            try
            {
                Cache = cache;
                // Subscription failures are only logged, so an instance can exist with some or
                // none of its handlers attached.
                Cache.Context.WebTafsilGroup.OnReadResponse += TafsilLevelInstance_OnReadResponse;
                Cache.Context.WebTafsilGroup.OnSync += TafsilLevelInstance_OnSync;
                Cache.Context.WebTafsilGroup.OnSaveRequest += TafsilLevelInstance_OnSaveRequest;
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
                // Only the read-response handler is guarded by IsDisposed; the other two are
                // detached on every call before base.Dispose runs.
                if (!IsDisposed)
                {
                    Cache.Context.WebTafsilGroup.OnReadResponse -= TafsilLevelInstance_OnReadResponse;
                }

                Cache.Context.WebTafsilGroup.OnSync -= TafsilLevelInstance_OnSync;
                Cache.Context.WebTafsilGroup.OnSaveRequest -= TafsilLevelInstance_OnSaveRequest;
                // Because the event is static, setting it to null drops the subscribers for all
                // instances, not just this one.
                ClientSyncDoneResponse = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task TafsilLevelInstance_OnSync(object sender, ConnectionEventArgs<WebTafsilGroup> e)
        {
            using PacketParser.Entities.JaegerMonitor monitor = new();

            try
            {
                LogBusiness.CreateLog(Cache.ContextGuid, $"TafsilLevelInstance_OnSync with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.TafsilGroup);
                // Covers both a null list and an empty one; neither case reaches SyncDone.
                if (e.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning("TafsilLevel sync received but data is null!");
                    return;
                }

                ReturnedSaveFuncInfo returned = new();

                // Source is looked up through the connection's context guid rather than the Cache
                // field, and the raw web records go to the Hesabyar save without mapping.
                if (ClsCache.GetCache(e.Connection.ContextGuid).Source == ENSource.CEAndLongPooling)
                {
                    returned.AddReturnedValue(await TafsilGroupBusiness.SaveRangeForHesabyarAsync(ContextGuid, e.ConnectionData, e.Connection.cancellationToken));
                }
                else
                {
                    // The two flags are always opposite: an Accounting source pushes saved rows to
                    // the server and keeps existing rows, while any other source removes data by
                    // guid and does not send.
                    bool isRemoveDataWithGuid = ClsCache.GetCache(e.Connection.ContextGuid).Source != ENSource.Accounting;
                    bool sendToServer = ClsCache.GetCache(e.Connection.ContextGuid).Source == ENSource.Accounting;

                    List<TafsilGroupBusiness> accountType = await TafsilGroupMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData);
                    returned.AddReturnedValue(await TafsilGroupBusiness.SaveRangeAsync(EnSystem.Accounting, accountType, sendToServer, priority: Priority.Low, isRemoveDataWithGuid: isRemoveDataWithGuid, cancellationToken: e.Connection.cancellationToken));
                }

                // A cancelled sync stops here, so no error is raised and SyncDone is not sent.
                if (e.Connection.cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                // A save error throws into the catch below, which skips SyncDone and the client
                // notification.
                returned.throwExceptionIfError();
                // PacketManager decides from part, total parts and packet reference id whether
                // this call sends SyncDone; other calls only save their part.
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                {
                    Packet syncDonePacket = PacketParser.Entities.Sync.GenerateSyncDone(EntityPart.TafsilGroup, e.PartitionId);
                    await Cache.SendData(syncDonePacket);
                    LogBusiness.CreateLog(Cache.ContextGuid, $"TafsilLevelInstance_OnSync Send SyncDone{e.ConnectionData?.Count} "
                                        , "", LogPartEnum.TafsilGroup);

                    // Local subscribers are told only after the SyncDone packet has been sent.
                    ClientSyncDoneResponse?.Invoke(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task TafsilLevelInstance_OnReadResponse(object sender, ConnectionEventArgs<WebTafsilGroup> e)
        {
            using PacketParser.Entities.JaegerMonitor monitor = new();

            try
            {
                LogBusiness.CreateLog(Cache.ContextGuid, $"TafsilLevelInstance_OnReadResponse with Count {e.ConnectionData?.Count} ", "", LogPartEnum.TafsilGroup);
                // Null and empty input are warned about separately, and neither raises
                // ClientSyncDoneResponse.
                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning("TafsilLevel received but data is null!");
                    return;
                }

                if (e.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning("TafsilLevel received but data is empty!");
                    return;
                }

                List<WebTafsilGroup> response = [.. e.ConnectionData];

                // Uses the same opposite-flag rule as the sync handler, but reads Source from the
                // Cache field, and passes no priority.
                bool isRemoveDataWithGuid = Cache.Source != ENSource.Accounting;
                bool sendToServer = Cache.Source == ENSource.Accounting;
                List<TafsilGroupBusiness> webTafsilLevelFiles = await TafsilGroupMapper.Instance
                      .MapListAsync(e.Connection.ContextGuid, response);

                // The save result is not checked, so ClientSyncDoneResponse fires after any save
                // that does not throw.
                await TafsilGroupBusiness.SaveRangeAsync(EnSystem.Accounting, webTafsilLevelFiles
                    , sendToServer, isRemoveDataWithGuid: isRemoveDataWithGuid, cancellationToken: e.Connection.cancellationToken);

                ClientSyncDoneResponse?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private async Task TafsilLevelInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebTafsilGroup> e)
        {
            using PacketParser.Entities.JaegerMonitor monitor = new();
            try
            {
                // A non-Accounting source is only logged as an error; the request is still
                // processed.
                if (Cache.Source != ENSource.Accounting)
                {
                    Log.Error("فراخوانی سیو رکوئست  گروه تفصیل در محصولی بغیر از حسابداری");
                }


                LogBusiness.CreateLog(Cache.ContextGuid, $"TafsilLevelInstance_OnSaveRequest with Count {e.ConnectionData?.Count}  ", "", LogPartEnum.TafsilGroup);
                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning("TafsilLevelInstance_OnSaveRequest received but data is null!");
                    return;
                }

                if (e.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning("TafsilLevelInstance_OnSaveRequest received but data is empty!");
                    return;
                }

                List<TafsilGroupBusiness> webTafsilLevelFiles = await TafsilGroupMapper.Instance
                    .MapListAsync(e.Connection.Context.Guid, [.. e.ConnectionData])
                   ;


                if (webTafsilLevelFiles != null && webTafsilLevelFiles.Count > 0)
                {
                    List<WebDelivery> deliveryList = [];
                    // Records are saved one at a time in order so each gets its own delivery
                    // entry; an exception in any save ends the loop and no deliveries are sent.
                    foreach (TafsilGroupBusiness webTafsilLevel in webTafsilLevelFiles)
                    {
                        // Despite its name, this flag is passed as sendToServer, so only an
                        // Accounting source pushes each record to the server.
                        var isRemoveDataWithGuid = Cache.Source == ENSource.Accounting;
                        var returtned = await webTafsilLevel.SaveAsync(EnSystem.Accounting
                                                                     , sendToServer: isRemoveDataWithGuid
                                                                     , priority: Priority.Low
                                                                     , token: e.Connection.cancellationToken
                                                                     );

                        // DeliveryStatus is true when the save has no error; Message and
                        // ShortMessage both hold the error text followed by the information text.
                        WebDelivery delivery = new()
                        {
                            Guid = webTafsilLevel.Guid,
                            Message = returtned.GetErrorMessage() + returtned.GetInformationMessage(),
                            DeliveryStatus = !returtned.HasError,
                            DeliveryDate = DateTime.Now,
                            ShortMessage = returtned.GetErrorMessage() + returtned.GetInformationMessage(),
                            Part = EntityPart.TafsilGroup
                        };

                        deliveryList.Add(delivery);
                    }

                    if (deliveryList != null && deliveryList.Any())
                    {
                        // The delivery records are packed as read-response packets tied to the
                        // request's PacketReferenceId, so the sender can match the replies to its
                        // request.
                        List<Packet> x = WebDelivery.GenerateReadResponse(deliveryList, e.PacketReferenceId, false);

                        await Cache.SendData(x);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
