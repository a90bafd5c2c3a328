/*
 * Keeps the local product-group cache in step with messages arriving on the cache context's
 * WebPrdGroup channel. The constructor hooks four async handlers to that channel and Dispose
 * unhooks them. Sync and read-response batches are mapped to business objects and stored with one
 * bulk save. Save requests are stored one group at a time and answered with delivery results,
 * while delete requests are only logged and checked. Each handler catches and logs its own
 * exceptions, so a failed batch is not rethrown to the event source, and the static
 * ClientSyncDoneResponse event is shared by all instances.
 */
using EntityCache.Business;
using EntityCache.Mapping;
using EntityCache.Mapping.BusinessMappers;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PacketParser.Entities;

namespace EntityCache.WebService.Repository
{
    public class ProductGroupWebServiceRepository : WebServiceRepository<PrdGroupBusiness>
    {
        /// <summary>
        /// Static, so one subscriber list serves every instance. It is raised after a read-response
        /// batch is saved and after a sync batch triggers SyncDone, and Dispose on any instance
        /// clears it for all of them.
        /// </summary>
        public static event EventHandler ClientSyncDoneResponse;
       




        /// <summary>
        /// Passes the product-group repository and the cache to the base class, then subscribes to
        /// the channel. An exception while subscribing is logged and swallowed, which leaves the
        /// object built but possibly missing some handlers.
        /// </summary>
        public ProductGroupWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.IProductGroup, cache)
        {
             
            try
            {
                Cache = cache;

                // These four subscriptions must be mirrored by the unsubscriptions in Dispose, or
                // the channel keeps referencing this instance and its handlers keep firing.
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


        public override void Dispose()
        {


            try
            {

                // Returns early once IsDisposed is set, so a repeated call does not unsubscribe or
                // clear the event again.
                if (IsDisposed) return;
                Cache.Context.WebPrdGroup.OnReadResponse -= PrdGroupInstance_OnReadResponse;
                Cache.Context.WebPrdGroup.OnSync -= PrdGroupInstance_OnSync;
                Cache.Context.WebPrdGroup.OnDeleteRequest -= PrdGroupInstance_OnDeleteRequest;
                Cache.Context.WebPrdGroup.OnSaveRequest -= PrdGroupInstance_OnSaveRequest;

                // Clearing the shared static event drops subscribers that were added through any
                // instance, not just this one.
                ClientSyncDoneResponse = null;

                 base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }


        /// <summary>
        /// Logs the batch size and part counters, then warns and returns when the id list is null
        /// or empty. No further work follows these checks.
        /// </summary>
        private async Task PrdGroupInstance_OnDeleteRequest(object arg1, ConnectionEventArgs<Guid> e)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    LogBusiness.CreateLog(Cache.ContextGuid, $"PrdGroupDelete with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.ProductGroup);

                    if (e.ConnectionData == null)
                    {

                        WebErrorLog.Instance.Warning("PrdGroup Ondelete received but data is null!");

                        return;
                    }

                    if (e.ConnectionData != null && !e.ConnectionData.Any())
                    {
                        WebErrorLog.Instance.Warning("PrdGroup Ondelete received but data is empty!");
                        return;
                    }


                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }


        }


        private async Task PrdGroupInstance_OnSync(object sender, ConnectionEventArgs<WebPrdGroup> e)
        {
            using var monitor = new JaegerMonitor();
            // Holds the last step reached so the catch block can report where a failure happened.
            // For example, an exception inside SaveRangeAsync is logged as Line:10, and one during
            // mapping as Line:7.
            int line = 0;
            try
            {
                line = 1;
                LogBusiness.CreateLog(Cache.ContextGuid, $"PrdGroupInstance_OnSync with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.ProductGroup);

                line = 2;
                if (e.ConnectionData == null)
                {
                    line = 3;
                    WebErrorLog.Instance.Warning("Product group sync received but data is null!");

                    return;
                }

                line = 5;
                if (e.ConnectionData != null && !e.ConnectionData.Any())
                {
                    line = 6;
                    WebErrorLog.Instance.Warning("Product group sync received but data is empty!");
                    return;
                }

                line = 7;
                var webPrdGroup = e.ConnectionData.ToList();

                // Maps the received web records to business objects using the connection's context
                // Guid.
                var list = await (PrdGroupMapper.Instance).MapListAsync(e.Connection.Context.Guid, webPrdGroup);

                line = 10;
                // The boolean after the first 10 is true only when this cache's source is
                // AccountingService. The connection's cancellation token is passed through to the
                // save.
                var rslt = await PrdGroupBusiness.SaveRangeAsync(ContextGuid, EnSystem.MridcCore, list, 10, Cache.Source == ENSource.AccountingService, Priority.Low, 10, ""
                    , e.Connection.cancellationToken, true);
                line = 15;
                // A cancelled save returns before its result is checked, so a cancelled batch
                // neither throws nor sends SyncDone.
                if (e.Connection.cancellationToken.IsCancellationRequested)
                    return;
                // Turns an error result into an exception. The catch block logs it with the
                // current line value, and the SyncDone step is skipped.
                rslt.throwExceptionIfError();

                if (e.Connection.cancellationToken.IsCancellationRequested) return;
                line = 20;
                // PacketManager decides from Part, TotalParts and PacketReferenceId whether to
                // finish here. Only when it returns true is a SyncDone packet for ProductGroup and
                // this partition sent and the static event raised.
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                {
                    line = 21;
                    Packet packetSD = Sync.GenerateSyncDone(EntityPart.ProductGroup, e.PartitionId);
                    await Cache.SendData(packetSD, Priority.Low);
                    line = 30;
                    LogBusiness.CreateLog(Cache.ContextGuid, $"PrdGroupInstance_OnSync Send SyncDone {e.ConnectionData?.Count} ", "", LogPartEnum.ProductGroup);

                    ClientSyncDoneResponse?.Invoke(this, EventArgs.Empty);
                    line = 40;
                }






            }
            catch (Exception ex)
            {
                Log.Error(ex, $"Line:{line}");
            }

        }

        /// <summary>
        /// Runs the same validation, mapping and bulk save as OnSync, but without cancellation
        /// checks or part tracking. As a result the static event fires after every successfully
        /// saved batch, and no SyncDone packet is sent.
        /// </summary>
        private async Task PrdGroupInstance_OnReadResponse(object sender, ConnectionEventArgs<WebPrdGroup> e)
        {
            using var monitor = new JaegerMonitor();



            try
            {
                LogBusiness.CreateLog(Cache.ContextGuid, $"PrdGroupInstance_OnReadResponse with Count {e.ConnectionData?.Count} ", "", LogPartEnum.ProductGroup);

                if (e.ConnectionData == null)
                {

                    WebErrorLog.Instance.Warning("Product group received but data is null!");

                    return;
                }

                if (e.ConnectionData != null && !e.ConnectionData.Any())
                {
                    WebErrorLog.Instance.Warning("Product group received but data is empty!");
                    return;
                }

                var webPrdGroup = e.ConnectionData.ToList();

                var send2Server = Cache.Source == ENSource.AccountingService;
                var list = await PrdGroupMapper.Instance.MapListAsync(e.Connection.Context.Guid, webPrdGroup);
                var rslt = await PrdGroupBusiness.SaveRangeAsync(ContextGuid, EnSystem.MridcCore, list, 10, send2Server, Priority.Low, 10,"",e.Connection.cancellationToken, true);
                rslt.throwExceptionIfError();

                ClientSyncDoneResponse?.Invoke(this, EventArgs.Empty);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }



        }


        private async Task PrdGroupInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebPrdGroup> e)
        {
            using var monitor = new JaegerMonitor();

            try
            {

                // When the source is not AccountingService, an error is logged but processing
                // continues. In that case send2Server below is false.
                if (Cache.Source != ENSource.AccountingService)
                {
                    Log.Error("فراخوانی سیو رکوئست گروه کالا در محصولی بغیر از حسابداری");
                }

                
                LogBusiness.CreateLog(Cache.ContextGuid, $"PrdGroupInstance_OnSaveRequest with Count {e.ConnectionData?.Count}  ", "", LogPartEnum.ProductGroup);
                if (e.ConnectionData == null)
                {

                    WebErrorLog.Instance.Warning("PrdGroupInstance_OnSaveRequest received but data is null!");

                    return;
                }

                if (e.ConnectionData != null && !e.ConnectionData.Any())
                {
                    WebErrorLog.Instance.Warning("PrdGroupInstance_OnSaveRequest received but data is empty!");
                    return;
                }

                WebErrorLog.Instance.Debug("PrdGroupInstance_OnSaveRequest received ....");
                var lstPrd = await PrdGroupMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData.ToList());
                // A null or empty mapping result ends the handler without sending any reply.
                if (lstPrd != null && lstPrd.Count > 0)
                {
                    List<WebDelivery> deliveryList = new List<WebDelivery>();
                    var send2Server = Cache.Source == ENSource.AccountingService;
                    foreach (var webPrdGroup in lstPrd)
                    {

                        // Each group is saved separately so that each gets its own result. A
                        // failed result is recorded rather than stopping the loop, but an
                        // exception thrown by SaveAsync aborts the whole batch and no reply is
                        // sent.
                        var rslt = await webPrdGroup.SaveAsync(EnSystem.MridcCore,
                            send2Server, Priority.Low, true, tryCount: 10, token: e.Connection.cancellationToken);



                        // DeliveryStatus is true when the save had no error. Message and
                        // ShortMessage both hold the error text followed by the information text.
                        WebDelivery webDel = new WebDelivery
                        {
                            Guid = webPrdGroup.Guid,
                            Message = rslt.GetErrorMessage() + rslt.GetInformationMessage(),
                            DeliveryStatus = !rslt.HasError,
                            DeliveryDate = DateTime.Now,
                            ShortMessage = rslt.GetErrorMessage() + rslt.GetInformationMessage(),
                            Part = EntityPart.ProductGroup
                        };
                        deliveryList.Add(webDel);
                    }

                    if (deliveryList != null && deliveryList.Any())
                    {
                        // All delivery results go back in a single read-response packet tagged
                        // with the incoming request's PacketReferenceId.
                        var packet = WebDelivery.GenerateReadResponse(deliveryList, e.PacketReferenceId, false);

                        await Cache.SendData(packet, Priority.Low);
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
