/*
 * Stores sanad status reports that arrive over the connection by handling three events on
 * Cache.Context.SanadStatusReport: sync, read response and save request. Each handler maps the
 * incoming WebSanadStatusReport items into business objects through SanadStatusReportMapper, using
 * the connection context Guid, and saves them. Saves also go to the server only when Cache.Source
 * is MelteRix. Sync saves the list and then may send a sync-done packet, while a save request
 * saves each item alone and answers with delivery receipts. The constructor subscribes the
 * handlers and Dispose removes them, so an instance keeps handling events until it is disposed.
 */
using EntityCache.Business.Report;
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.Repository;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Interfaces;
using Serilog;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.WebService.Repository.Accounting
{
    public class SanadStatusReportWebServiceRepository : WebServiceRepository<SanadStatusReportBusiness>, IDisposable
    {
        #region Constructor + Destructor

        /// <summary>
        /// The base class gets the cache's SanadStatusReport repository. If subscribing throws, the
        /// error is only logged, so construction still succeeds with the handlers possibly not
        /// attached.
        /// </summary>
        public SanadStatusReportWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.SanadStatusReport, cache)
        {
            try
            {
                Cache = cache;
                Cache.Context.SanadStatusReport.OnReadResponse += Instance_OnReadResponse;
                Cache.Context.SanadStatusReport.OnSync += Instance_OnSync;
                Cache.Context.SanadStatusReport.OnSaveRequest += Instance_OnSaveRequest;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #region Event Handlers

        /// <summary>
        /// مراحل همگام سازی وضعیت اسناد
        /// </summary>
        private async Task Instance_OnSync(object sender, ConnectionEventArgs<WebSanadStatusReport> e)
        {
            using JaegerMonitor logs = new JaegerMonitor();
            // A cancellation through the connection token ends this handler without any log entry,
            // while every other exception is logged.
            try
            {
                #region Check arrived list if doesn't has any item , then exit; 
                // Writing "!= true" covers both null and empty data, because a null list makes the
                // expression null, which is not true.
                if (e.ConnectionData?.Any() != true)
                    return;
                #endregion
                var WebSanadStatusReport_List = e.ConnectionData.ToList();
                bool send2Server = Cache.Source == ENSource.MelteRix;
                // If the save result carries an error, throwExceptionIfError turns it into an
                // exception caught below. The packet bookkeeping is then skipped, so no sync-done
                // goes out for that part.
                var SanadStatusReport_List = await SanadStatusReportMapper.Instance.MapListAsync(e.Connection.Context.Guid, WebSanadStatusReport_List);
                (await SanadStatusReportBusiness.SaveRangeAsync(EnSystem.Framework_Core_EntityCache, e.Connection.cancellationToken, SanadStatusReport_List, send2Server)).throwExceptionIfError();
                // The packet manager receives this part's number, the total part count and the
                // packet reference id. The sync-done packet is sent only when the call returns
                // true; any other result sends nothing.
                var PacketManagerResult = InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true);
                if (PacketManagerResult == true)
                {
                    // The sync-done packet names the entity part and carries the partition id it
                    // was received with.
                    var packet = Sync.GenerateSyncDone(EntityPart.enSanadStatusReport, e.PartitionId);
                    await Cache.SendData(packet);
                }
            }
            #region Handle Exceptions

            catch (OperationCanceledException)
            { }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            #endregion
        }

        /// <summary>
        /// مراحل درخواست ارسال لایه داده های بدست آمده از وب سرور درخواست کننده
        /// </summary>
        private async Task Instance_OnReadResponse(object sender, ConnectionEventArgs<WebSanadStatusReport> e)
        {
            using JaegerMonitor logs = new JaegerMonitor();
            try
            {
                #region Check if not null
                if (e.ConnectionData?.Any() != true)
                {
                    // Unlike the sync handler, empty data here leaves a warning in the log before
                    // returning.
                    Log.Warning("WebSanadStatusReport received but data is empty!");
                    return;
                }
                #endregion
                var WebSanadStatusReport_List = e.ConnectionData.ToList();
                var SanadStatusReport_List = await SanadStatusReportMapper.Instance.MapListAsync(e.Connection.Context.Guid, WebSanadStatusReport_List);
                bool send2Server = Cache.Source == ENSource.MelteRix;
                // The save result is not checked in this handler. A save that reports an error
                // therefore neither throws nor gets logged here.
                await SanadStatusReportBusiness.SaveRangeAsync(EnSystem.Framework_Core_EntityCache, e.Connection.cancellationToken, SanadStatusReport_List, send2Server);
            }
            #region Handle Exceptions
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            #endregion
        }

        /// <summary>
        /// مراحل درخواست سیو روی یک وب سرویس
        /// </summary>
        private async Task Instance_OnSaveRequest(object sender, ConnectionEventArgs<WebSanadStatusReport> e)
        {
            using JaegerMonitor logs = new JaegerMonitor();
            try
            {
                // Save requests are accepted only when Source is MelteRix. Otherwise the throw is
                // caught below and logged, and the sender gets no receipt.
                if (Cache.Source != ENSource.MelteRix)
                    throw new Exception("فراخوانی سیو رکوئست وضعیت اسناد در محصولی بغیر از حسابداری");
                // The "e?" check also keeps a null event args from failing here; the handler then
                // logs a warning and sends no reply.
                if(e?.ConnectionData?.Any() != true)
                {
                    Log.Warning("WebSanadStatusReport received but data is null or empty!");
                    return;
                }
                //Map web objects to dbEntity
                var SanadStatusReport_List = await SanadStatusReportMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData.ToList());
                // Non-empty input that maps to nothing throws. The outer catch logs it, and the
                // sender gets no receipt.
                if (SanadStatusReport_List == null || SanadStatusReport_List.Any() != true)
                    throw new Exception("data was exists but mapped data is empty!");
                //start registering deliveries
                var deliveries = new System.Collections.Generic.List<WebDelivery>();
                foreach (var SanadStatusReport_item in SanadStatusReport_List)
                {
                    // Each item has its own try. An exception while saving one item is logged,
                    // that item gets no receipt, and the loop goes on with the rest.
                    try
                    {
                        // The guard above means Source is MelteRix here, so send2Server is true
                        // and ServerStatus is reset before every save.
                        bool send2Server = Cache.Source == ENSource.MelteRix;
                        if (send2Server == true)
                            SanadStatusReport_item.ServerStatus = ServerStatusForClient.NotModifedyet;
                        ReturnedSaveFuncInfo result = await SanadStatusReport_item.SaveAsync(EnSystem.Framework_Core_EntityCache, send2Server, cancellation: e.Connection.cancellationToken);

                        #region Delivery Result
                        // Message and ShortMessage both hold the error text followed by the
                        // information text. DeliveryStatus is true exactly when the save result
                        // has no error.
                        var dr = new WebDelivery()
                        {
                            Guid = SanadStatusReport_item.Guid,
                            Message = result.GetErrorMessage() + result.GetInformationMessage(),
                            DeliveryStatus = !result.HasError,
                            DeliveryDate = DateTime.Now,
                            ShortMessage = result.GetErrorMessage() + result.GetInformationMessage(),
                            Part = EntityPart.enSanadStatusReport
                        };
                        deliveries.Add(dr);
                        #endregion

                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }
                // The list is never null, so this only checks that it is empty. It is empty when
                // every item threw, and then no reply is sent.
                if (deliveries?.Any() == true)
                {
                    //Send packet en masse to sender
                    var result = WebDelivery.GenerateReadResponse(deliveries, e.PacketReferenceId, false);
                    // All receipts go back in one packet tied to the request's PacketReferenceId.
                    await Cache.SendData(result);
                }
            }
            #region Handle Exceptions
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            #endregion
        }

        public override void Dispose()
        {
            #region return if disposed
            try
            {
                // The IsDisposed check makes repeated Dispose calls return early. The handlers are
                // removed before base.Dispose, so events raised afterwards no longer reach this
                // instance.
                if (IsDisposed)
                    return;
                Cache.Context.SanadStatusReport.OnReadResponse -= Instance_OnReadResponse;
                Cache.Context.SanadStatusReport.OnSync -= Instance_OnSync;
                Cache.Context.SanadStatusReport.OnSaveRequest -= Instance_OnSaveRequest;

                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            #endregion
        }
        #endregion
        #endregion
    }
}
