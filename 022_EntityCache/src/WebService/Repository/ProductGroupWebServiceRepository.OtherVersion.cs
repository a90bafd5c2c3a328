/*
 * Keeps locally cached product groups in step with a web connection by handling four events raised
 * by Cache.Context.WebPrdGroup: read responses, sync batches, save requests and delete requests.
 * The constructor subscribes the handlers and Dispose unsubscribes them, so a repository keeps
 * reacting to traffic until it is disposed. Each handler logs the batch and returns with a warning
 * on null or empty data. The read, sync and save handlers map WebPrdGroup items through
 * PrdGroupMapper into business objects and save them. Every handler logs and swallows its
 * exceptions, so a failure never reaches the event source.
 */
using EntityCache.Business;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.Assistance;
using PacketParser.Base;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.UtilityTool.Tools;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.WebService.Repository
{
    /// <summary>
    /// Repository for product groups whose data arrives through web connection events rather than
    /// direct calls.
    /// </summary>
    public class ProductGroupWebServiceRepository : WebServiceRepository<PrdGroupBusiness>
    {
        /// <summary>
        /// Static, so it is shared by every instance: a subscriber hears sync-done and read-done
        /// signals from all product group repositories.
        /// </summary>
        public static event EventHandler ClientSyncDoneResponse;
        /// <summary>
        /// Passes the product group repository from the cache to the base class. If a subscription
        /// throws, the ones made before it stay attached and the error is only logged.
        /// </summary>
        public ProductGroupWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.IProductGroup, cache)
        {
            try
            {
                Cache = cache;
                Cache.Context.WebPrdGroup.OnReadResponse += PrdGroupInstance_OnReadResponse;
                Cache.Context.WebPrdGroup.OnSync += PrdGroupInstance_OnSync;
                Cache.Context.WebPrdGroup.OnDeleteRequest += PrdGroupInstance_OnDeleteRequest;
                Cache.Context.WebPrdGroup.OnSaveRequest += PrdGroupInstance_OnSaveRequest;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Returns early once IsDisposed is set, so repeated calls do not detach the handlers
        /// twice.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                Cache.Context.WebPrdGroup.OnReadResponse -= PrdGroupInstance_OnReadResponse;
                Cache.Context.WebPrdGroup.OnSync -= PrdGroupInstance_OnSync;
                Cache.Context.WebPrdGroup.OnDeleteRequest -= PrdGroupInstance_OnDeleteRequest;
                Cache.Context.WebPrdGroup.OnSaveRequest -= PrdGroupInstance_OnSaveRequest;
                // Clearing the static event drops every subscriber, including those listening to
                // other instances that are still alive.
                ClientSyncDoneResponse = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Receives the Guids of product groups. After logging, it warns and returns on null or
        /// empty lists.
        /// </summary>
        private async Task PrdGroupInstance_OnDeleteRequest(object arg1, ConnectionEventArgs<Guid> e)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {

                    // With null data the ?. yields null, so the log line shows an empty count
                    // instead of throwing.
                    LogBusiness.CreateLog(Cache.ContextGuid, $"PrdGroupDelete with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", logPart: LogPartEnum.WEB);


                    if (e.ConnectionData == null)
                    {
                        WebErrorLog.Instance.Warning($"PrdGroup Ondelete received but data is null!");
                        return;
                    }
                    else if (e.ConnectionData == null || !e.ConnectionData.Any())
                    {
                        WebErrorLog.Instance.Warning($"PrdGroup Ondelete received but data is empty!");
                        return;
                    }

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        /// <summary>
        /// Handles one part of a possibly multi-part sync. It maps and saves the part, then asks
        /// InstanceOnSyncManagement whether the whole packet is complete before announcing
        /// SyncDone.
        /// </summary>
        private async Task PrdGroupInstance_OnSync(object sender, ConnectionEventArgs<WebPrdGroup> e)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                // Records the last step reached so the catch can report it. For example, an
                // exception thrown by SaveRangeAsync is logged as "Line:10", and one thrown by the
                // mapper as "Line:7".
                int line = 0;
                try
                {
                    line = 1;
                    LogBusiness.CreateLog(Cache.ContextGuid, $"PrdGroupInstance_OnSync with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", logPart: LogPartEnum.WEB);
                    line = 2;
                    if (e.ConnectionData == null)
                    {
                        line = 3;
                        WebErrorLog.Instance.Warning($"Product group sync received but data is null!");
                        return;
                    }
                    line = 5;
                    if (e.ConnectionData == null || !e.ConnectionData.Any())
                    {
                        line = 6;
                        WebErrorLog.Instance.Warning($"Product group sync received but data is empty!");
                        return;
                    }
                    line = 7;
                    var syncList = e.ConnectionData.ToList();
                    // Mapping uses the Guid of the connection's context, while the save below uses
                    // this repository's ContextGuid.
                    var prdGroup = await (PrdGroupMapper.Instance).MapListAsync(e.Connection.Context.Guid, syncList);
                    line = 10;
                    bool send2Server = e.Connection.Source == ENSource.NornevelCalc;
                    // The save is pushed on to the server only when the connection that delivered
                    // this batch has source NornevelCalc. The other handlers check Cache.Source
                    // instead.
                    ReturnedSaveFuncInfo result = await PrdGroupBusiness.SaveRangeAsync(ContextGuid, EnSystem.Web, prdGroup, send2Server: send2Server, cancellationToken: e.Connection.cancellationToken);
                    line = 15;
                    // Cancellation is checked before throwExceptionIfError so that a cancelled
                    // save ends quietly instead of being logged as an error.
                    if (e.Connection.cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }
                    // Throws on a failed save. The catch logs it, and no SyncDone is sent for this
                    // part.
                    result.throwExceptionIfError();
                    // Checked again so that no SyncDone packet goes out after cancellation.
                    if (e.Connection.cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }
                    line = 20;
                    // Called with this part's number, the total part count and the packet
                    // reference. SyncDone for GroupProduct and this partition is generated only
                    // when it returns true.
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
                    {
                        line = 21;
                        var tmp = Sync.GenerateSyncDone(EntityPart.GroupProduct, e.PartitionId);
                        await Cache.SendData(tmp);
                        line = 30;
                        // The count logged is the size of this last batch, not of the whole
                        // packet.
                        LogBusiness.CreateLog(Cache.ContextGuid, $"PrdGroupInstance_OnSync Send SyncDone {e.ConnectionData?.Count} ", logPart: LogPartEnum.WEB);
                        ClientSyncDoneResponse?.Invoke(this, System.EventArgs.Empty);
                        line = 40;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, $"Line:{line}");
                }
            }
        }

        /// <summary>
        /// Saves a read response in a single call. Unlike the sync handler, it has no part tracking
        /// and sends no SyncDone packet. It only raises the local event.
        /// </summary>
        private async Task PrdGroupInstance_OnReadResponse(object sender, ConnectionEventArgs<WebPrdGroup> e)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    LogBusiness.CreateLog(Cache.ContextGuid, $"PrdGroupInstance_OnReadResponse with Count {e.ConnectionData?.Count} ", logPart: LogPartEnum.WEB);


                    if (e.ConnectionData == null)
                    {
                        WebErrorLog.Instance.Warning($"Product group received but data is null!");
                        return;
                    }
                    else if (e.ConnectionData == null || !e.ConnectionData.Any())
                    {
                        WebErrorLog.Instance.Warning($"Product group received but data is empty!");
                        return;
                    }

                    // Only a materialised list is handed to the mapper, so the source collection
                    // is enumerated once here.
                    var tmp = e.ConnectionData.ToList();
                    // Whether the saved data is forwarded is decided by the cache's own source,
                    // not by the connection's source.
                    bool send2Server = (Cache.Source == ENSource.NornevelCalc);
                    var prdGroup = await (PrdGroupMapper.Instance).MapListAsync(e.Connection.Context.Guid, tmp);
                    (await PrdGroupBusiness.SaveRangeAsync(ContextGuid, EnSystem.Web, prdGroup, send2Server: send2Server, cancellationToken: e.Connection.cancellationToken)).throwExceptionIfError();
                    // Raised after every non-empty read response whose save succeeded.
                    ClientSyncDoneResponse?.Invoke(this, System.EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        /// <summary>
        /// Saves each requested product group separately and replies to the sender with one
        /// delivery record per item, reporting that item's success and messages.
        /// </summary>
        private async Task PrdGroupInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebPrdGroup> e)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    // A save request from a non-NornevelCalc source is only logged. Processing
                    // still continues.
                    if (Cache.Source != ENSource.NornevelCalc)
                    {
                        Log.Error("فراخوانی سیو رکوئست گروه کالا در محصولی بغیر از حسابداری");
                    }
                    // Logging and the null and empty checks still run after the source error
                    // above.
                    LogBusiness.CreateLog(Cache.ContextGuid, $"PrdGroupInstance_OnSaveRequest with Count {e.ConnectionData?.Count}  ", logPart: LogPartEnum.WEB);

                    if (e.ConnectionData == null)
                    {
                        WebErrorLog.Instance.Warning($"PrdGroupInstance_OnSaveRequest received but data is null!");
                        return;
                    }
                    else if (e.ConnectionData == null || !e.ConnectionData.Any())
                    {
                        WebErrorLog.Instance.Warning($"PrdGroupInstance_OnSaveRequest received but data is empty!");
                        return;
                    }


                    WebErrorLog.Instance.Debug($"PrdGroupInstance_OnSaveRequest received ....");

                    // If the mapper returns null or an empty list, no reply is sent.
                    var prdGroup = await (PrdGroupMapper.Instance).MapListAsync(e.Connection.Context.Guid, e.ConnectionData.ToList());
                    if (prdGroup != null && prdGroup.Count > 0)
                    {
                        var deliveryList = new List<WebDelivery>();
                        // Saves made on behalf of a NornevelCalc source are also forwarded to the
                        // server.
                        bool send2Server = (Cache.Source == ENSource.NornevelCalc);
                        // Items are saved one after another. A failed result is recorded in its
                        // delivery entry and the loop continues. If SaveAsync throws, the loop
                        // ends and no reply is sent at all.
                        foreach (var item in prdGroup)
                        {
                            var result = await item.SaveAsync(web: EnSystem.Web, cancellationToken: e.Connection.cancellationToken, send2Server: send2Server);
                            // DeliveryStatus is true exactly when the result has no error. Message
                            // and ShortMessage both carry the error text followed by the
                            // information text. DeliveryDate is local time.
                            var delivery = new WebDelivery()
                            {
                                Guid = item.Guid,
                                Message = result.GetErrorMessage() + result.GetInformationMessage(),
                                DeliveryStatus = !result.HasError,
                                DeliveryDate = DateTime.Now,
                                ShortMessage = result.GetErrorMessage() + result.GetInformationMessage(),
                                Part = EntityPart.GroupProduct
                            };
                            deliveryList.Add(delivery);
                        }

                        if (deliveryList != null && deliveryList.Any())
                        {
                            // The reply carries the request's PacketReferenceId so the sender can
                            // match the delivery records to the request it made.
                            var delivery = WebDelivery.GenerateReadResponse(deliveryList, e.PacketReferenceId);
                            await Cache.SendData(delivery);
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
}
