/*
 * Handles incoming cashier-log packets from the web connection and stores them through the
 * cashier-log business layer. The constructor attaches three handlers to the WebUserLog events of
 * the cache context, and Dispose detaches them. Sync and read-response batches are mapped, saved
 * together in one call and acknowledged as a whole. Save requests are saved one item at a time,
 * and each item gets its own result. All three handlers read the shared Cache for its context
 * guid, its source and its SendData channel.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
namespace EntityCache.WebService.Repository.Accounting
{
    public class CashierLogWebServiceRepository : WebServiceRepository<CashiersLogBusiness>
    {
        public CashierLogWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.CashiersLogRepository, cache)
        {
            try
            {
                // Cache is assigned before the subscriptions because each handler reads
                // Cache.Context, Cache.Source and Cache.SendData.
                Cache = cache;
                Cache.Context.WebUserLog.OnReadResponse += Instance_OnReadResponse;
                Cache.Context.WebUserLog.OnSync += Instance_OnSync;
                Cache.Context.WebUserLog.OnSaveRequest += Instance_OnSaveRequest;
            }
            catch (Exception ex)
            {
                // A failure here is only logged, so the repository can still be built with some or
                // none of its handlers attached.
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Runs for one part of a partitioned sync: it saves the batch, acknowledges every received
        /// item and may then send SyncDone.
        /// </summary>
        private async Task Instance_OnSync(object sender, ConnectionEventArgs<WebCashierLog> e)
        {
            using JaegerMonitor monitor = new("Instance_OnSync");
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo ret;
            try
            {
                ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
                // The null-conditional lets a null batch be logged with a blank count before the
                // null check below rejects it.
                LogBusiness.CreateLog(Cache.ContextGuid, $"Instance_OnSync with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.CashierLog);
                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning("Instance sync received but data is null!");
                    return;
                }
                // Null data has already returned above, so this branch catches only an empty
                // batch.
                if (e.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning("Instance sync received but data is empty!");
                    return;
                }
                List<WebCashierLog> WebAgents = e.ConnectionData.ToList();
                // The mapper is keyed by the context guid of the connection that sent the packet.
                List<CashiersLogBusiness> Agents = await CashierLogMapper.Instance.MapListAsync(e.Connection.Context.Guid, WebAgents);
                // The whole batch is saved in one call, and its result is merged into ret. The
                // final flag is true only when the cache source is Accounting.
                ret.AddReturnedValue(await CashiersLogBusiness.SaveRangeAsync(EnSystem.Web, Agents, Cache.Source == ENSource.Accounting));
                // On a save error this part gets no acknowledgement and no SyncDone, so nothing is
                // sent back for it.
                if (ret.HasError)
                    return;

                // Cancellation is checked only after the save, so the saved rows stay but no reply
                // is sent.
                if (e.Connection.cancellationToken.IsCancellationRequested)
                    return;

                // Builds one success response per received item from its Guid, with referenced id
                // 0 and the local time. The source is e.ConnectionData, not the mapped list.
                IEnumerable<SaveResponse> senddata = e.ConnectionData.Select(p => new SaveResponse(0,
                     p.Guid, DateTime.Now, true));

                await Cache.SendData(WebCashierLog.GenerateSaveResponse(senddata), Priority.Normal);

                // SyncDone for the CashierLog part is sent only when PacketManager returns true
                // for this part number, total parts and reference id. It goes to the same
                // partition.
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                {
                    var packet = Sync.GenerateSyncDone(EntityPart.CashierLog, e.PartitionId);
                    await Cache.SendData(packet, Priority.Normal);
                    LogBusiness.CreateLog(Cache.ContextGuid, $"Instance_OnSync Send SyncDone ", "", LogPartEnum.CashierLog);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Follows the same map, save and acknowledge path as Instance_OnSync but never sends
        /// SyncDone.
        /// </summary>
        private async Task Instance_OnReadResponse(object sender, ConnectionEventArgs<WebCashierLog> e)
        {
            using JaegerMonitor monitor = new("Instance_OnReadResponse");
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo ret;
            try
            {
                ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
                LogBusiness.CreateLog(Cache.ContextGuid, $"Instance_OnSync with Count {e.ConnectionData?.Count}  ", "", LogPartEnum.CashierLog);
                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning("Instance received but data is null!");
                    return;
                }
                if (e.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning("Instance received but data is empty!");
                    return;
                }
                List<WebCashierLog> WebAgents = e.ConnectionData.ToList();
                List<CashiersLogBusiness> Agents = await CashierLogMapper.Instance.MapListAsync(e.Connection.Context.Guid, WebAgents);
                ret.AddReturnedValue(await CashiersLogBusiness.SaveRangeAsync(EnSystem.Web, Agents, Cache.Source == ENSource.Accounting));
                if (ret.HasError)
                    return;

                if (e.Connection.cancellationToken.IsCancellationRequested)
                    return;

                IEnumerable<SaveResponse> senddata = e.ConnectionData.Select(p => new SaveResponse(0,
                     p.Guid, DateTime.Now, true));

                await Cache.SendData(WebCashierLog.GenerateSaveResponse(senddata), Priority.Normal);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Unlike the sync path, each item is saved separately and reports its own success or
        /// failure.
        /// </summary>
        private async Task Instance_OnSaveRequest(object sender, ConnectionEventArgs<WebCashierLog> e)
        {
            using JaegerMonitor monitor = new("Instance_OnSaveRequest");
            try
            {
                LogBusiness.CreateLog(Cache.ContextGuid, $"Instance_OnSaveRequest with Count {e.ConnectionData?.Count}  ", "", LogPartEnum.CashierLog);
                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning("Instance_OnSaveRequest received but data is null!");
                    return;
                }
                if (e.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning("Instance_OnSaveRequest received but data is empty!");
                    return;
                }
                WebErrorLog.Instance.Debug("Instance_OnSaveRequest received ....");
                List<CashiersLogBusiness> WebInstances = await CashierLogMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData.ToList());
                // A null or empty mapping result sends no response at all.
                if (WebInstances != null && WebInstances.Count > 0)
                {
                    List<SaveResponse> responseList = [];
                    foreach (CashiersLogBusiness instance in WebInstances)
                    {
                        // One item's error does not stop the loop, so later items are still saved.
                        var ret = await instance.SaveAsync(EnSystem.Web, Cache.Source == ENSource.Accounting);
                        // Message and Shortmessage both hold the error text followed by the
                        // information text. SaveResultStatus is the inverse of HasError.
                        SaveResponse sr = new()
                        {
                            Guid = instance.Guid,
                            Message = ret.GetErrorMessage() + ret.GetInformationMessage(),
                            Date = DateTime.Now,
                            HostRefrenced = instance.Guid.ToString(),
                            PartitionId = e.PartitionId,
                            ReferencedId = 0,
                            SaveResultStatus = !ret.HasError,
                            Shortmessage = ret.GetErrorMessage() + ret.GetInformationMessage()
                        };
                        responseList.Add(sr);
                    }
                    // The list holds one entry per mapped instance, and all entries go out in a
                    // single packet.
                    if (responseList?.Any() == true)
                    {
                        var packetdata = WebCashierLog.GenerateSaveResponse(responseList);
                        await Cache.SendData(packetdata, Priority.Normal);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public override void Dispose(bool disposing)
        {
            // The same three handlers are detached before base disposal, so events raised later no
            // longer reach this instance.
            Cache.Context.WebUserLog.OnReadResponse -= Instance_OnReadResponse;
            Cache.Context.WebUserLog.OnSync -= Instance_OnSync;
            Cache.Context.WebUserLog.OnSaveRequest -= Instance_OnSaveRequest;
            base.Dispose(disposing);
        }
    }
}
