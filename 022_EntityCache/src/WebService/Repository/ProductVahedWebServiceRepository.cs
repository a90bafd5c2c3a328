/*
 * Receives product unit records pushed over a web connection, maps them into business objects and
 * saves them into the local cache. The constructor subscribes three handlers to the connection's
 * WebPrdVahed channel, and Dispose removes them. The sync handler saves a batch and, once the
 * packet manager accepts the part, sends a sync-done packet. The read handler saves at urgent
 * priority. The save-request handler saves each record alone and answers the sender with one
 * delivery receipt per record. Every handler catches and logs its own exceptions, so none of them
 * propagates a failure back to the connection.
 */
#region

using System;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Mapping;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Serilog;

#endregion

namespace EntityCache.WebService.Repository
{
    public class ProductVahedWebServiceRepository : WebServiceRepository<PrdVahedBusiness>
    {
        /// <summary>
        /// Subscriptions are made here, so each instance must be disposed or its handlers keep
        /// running on every incoming product unit packet.
        /// </summary>
        public ProductVahedWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.IProductVahed, cache)
        {
            try
            {
                Cache = cache;

                Cache.Context.WebPrdVahed.OnReadResponse += PrdVahedInstance_OnReadResponse;
                Cache.Context.WebPrdVahed.OnSync += PrdVahedInstance_OnSync;
                Cache.Context.WebPrdVahed.OnSaveRequest += PrdVahedInstance_OnSaveRequest;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Static, so listeners are shared by every instance; it is raised after a successful read
        /// save or a completed sync.
        /// </summary>
        public static event EventHandler ClientSyncDoneResponse;

        /// <summary>
        /// The IsDisposed guard stops a second call from unsubscribing again and re-running base
        /// disposal.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;

                Cache.Context.WebPrdVahed.OnReadResponse -= PrdVahedInstance_OnReadResponse;
                Cache.Context.WebPrdVahed.OnSync -= PrdVahedInstance_OnSync;
                Cache.Context.WebPrdVahed.OnSaveRequest -= PrdVahedInstance_OnSaveRequest;
                // Clearing a static event drops the listeners for all instances, not only for this
                // one.
                ClientSyncDoneResponse = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private async Task PrdVahedInstance_OnSync(object sender, ConnectionEventArgs<WebPrdVahed> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var token = e.Connection.cancellationToken;

                LogBusiness.CreateLog(Cache.ContextGuid,
                    $"PrdVahedInstance_OnSync with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "",
                    LogPartEnum.ProductVahed);

                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning("Product Vahed sync received but data is null!");
                    return;
                }

                if (e.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning("Product Vahed sync received but data is empty!");
                    return;
                }

                var lstWebSetting = e.ConnectionData.ToList();
                // Records are forwarded to the server only when this cache's source is Accounting;
                // any other source saves them locally only.
                var send2Server = Cache.Source == ENSource.Accounting;

                var lstObjectVahed = await PrdVahedMapper.Instance.MapListAsync(e.Connection.Context.Guid, lstWebSetting, null, "", default);


                // Sync batches are saved at low priority.
                var saveResult = await PrdVahedBusiness.SaveRangeAsync(EnSystem.WebService, lstObjectVahed, 10,
                    send2Server, Priority.Low, 10, "", e.Connection.cancellationToken).ConfigureAwait(false);

                // Cancellation is checked before the result, so a cancelled save returns quietly
                // without raising its errors or sending sync-done.
                if (token.IsCancellationRequested) return;

                // A failed save throws here and lands in the catch, which skips the sync-done
                // reply and the event.
                saveResult.throwExceptionIfError();

                if (e.Connection.cancellationToken.IsCancellationRequested) return;




                // Each arriving part is reported to PacketManager along with its total count and
                // packet reference id. Sync-done is sent and listeners are notified only when that
                // call returns true, so a batch split into several parts triggers the reply only
                // at that point.
                if (PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
                {
                    var data = Sync.GenerateSyncDone(EntityPart.ProductVahed, e.PartitionId);

                    await Cache.SendData(data, Priority.Low);
                    LogBusiness.CreateLog(Cache.ContextGuid,
                        $"PrdVahedInstance_OnSync Send SyncDone{e.ConnectionData?.Count} ", "",
                        LogPartEnum.ProductVahed);
                    ClientSyncDoneResponse?.Invoke(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the sender gets no sync-done for a failed
                // batch.
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Handles the reply to a read request. Unlike sync, it does not consult the packet manager
        /// and does not send sync-done.
        /// </summary>
        private async Task PrdVahedInstance_OnReadResponse(object sender, ConnectionEventArgs<WebPrdVahed> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                LogBusiness.CreateLog(Cache.ContextGuid, $"PrdVahedInstance_OnReadResponse with Count {e.ConnectionData?.Count} ",
                    "", LogPartEnum.ProductVahed);

                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning("Product Vahed received but data is null!");
                    return;
                }

                if (e.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning("Product Vahed received but data is empty!");
                    return;
                }

                var lstWebSetting = e.ConnectionData.ToList();
                var send2Server = Cache.Source == ENSource.Accounting;

                var lstObjectVahed = await PrdVahedMapper.Instance.MapListAsync(e.Connection.Context.Guid, lstWebSetting, null);


                // Read responses are saved at critical priority and the save result is
                // checked, so listeners are notified only when the save succeeded.
                var saveResult = await PrdVahedBusiness.SaveRangeAsync(EnSystem.WebService, lstObjectVahed, 10,
                    send2Server, Priority.Urgent, 10, "", e.Connection.cancellationToken).ConfigureAwait(false);
                saveResult.throwExceptionIfError();
                ClientSyncDoneResponse?.Invoke(this, EventArgs.Empty);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Handles a request from the remote side to save product units. It saves each record
        /// individually so that every record gets its own success or failure receipt.
        /// </summary>
        private async Task PrdVahedInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebPrdVahed> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // This check only logs the error and does not return, so the request is still
                // processed on other sources. In that case send2Server below is false.
                if (Cache.Source != ENSource.Accounting)
                {
                    Log.Error("فراخوانی سیو رکوئست واحد کالا در محصولی بغیر از حسابداری");
                }


                LogBusiness.CreateLog(Cache.ContextGuid,
                    $"PrdVahedInstance_OnSaveRequest with Count {e.ConnectionData?.Count}  ", "", LogPartEnum.ProductVahed);

                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning("PrdVahedInstance_OnSaveRequest received but data is null!");
                    return;
                }

                if (e.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning("PrdVahedInstance_OnSaveRequest received but data is empty!");
                    return;
                }


                WebErrorLog.Instance.Debug("PrdVahedInstance_OnSaveRequest received ....");


                var lstVahedWeb = e.ConnectionData.ToList();

                var lstObjectVahed = await PrdVahedMapper.Instance.MapListAsync(e.Connection.Context.Guid, lstVahedWeb, null);


                // An empty or null mapping result sends no reply at all, not even an empty receipt
                // list.
                if (lstObjectVahed != null && lstObjectVahed.Count > 0)
                {
                    var deliveryList = new System.Collections.Generic.List<WebDelivery>();
                    foreach (var webPrdVahed in lstObjectVahed)
                    {
                        var send2Server = Cache.Source == ENSource.Accounting;
                        // Results are collected rather than thrown, so one record failing does not
                        // stop the others from being saved and acknowledged.
                        var saveResult = await webPrdVahed.SaveAsync(EnSystem.WebService,
                                send2Server, Priority.Low, true, false, 10, "", e.Connection.cancellationToken)
                            ;

                        // Both Message and ShortMessage hold the error text followed by the
                        // information text. DeliveryStatus is true exactly when the save result
                        // has no error.
                        var deliveryObject = new WebDelivery
                        {
                            Guid = webPrdVahed.Guid,
                            Message = saveResult.GetErrorMessage() + saveResult.GetInformationMessage(),
                            DeliveryStatus = !saveResult.HasError,
                            DeliveryDate = DateTime.Now,
                            ShortMessage = saveResult.GetErrorMessage() + saveResult.GetInformationMessage(),
                            Part = EntityPart.ProductVahed
                        };
                        deliveryList.Add(deliveryObject);
                    }

                    if (deliveryList != null && deliveryList.Any())
                    {
                        // Passing PacketReferenceId lets the requester match these receipts to its
                        // original save request.
                        var returnPacket =
                            WebDelivery.GenerateReadResponse(deliveryList, e.PacketReferenceId);
                        await Cache.SendData(returnPacket, Priority.Low);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception thrown mid-loop discards every receipt built so far, and no reply
                // is sent.
                Log.Error(ex, "");
            }
        }
    }
}
