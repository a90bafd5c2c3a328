/*
 * Bridges customer packets arriving on the cache connection to the customer business layer and
 * answers the peer over the same connection. The constructor subscribes handlers to the WebCus
 * read, sync and delete events, and to save requests only when the source is WebClientNoUi;
 * Dispose removes them. Each handler logs the packet, ignores null or empty payloads, saves or
 * deletes through CusBusiness, and may send a response or sync-done packet. After a save,
 * listeners of CountChanged receive a fresh database count of status-true customers. Every handler
 * catches and logs its own exceptions, so none reaches the event raiser.
 */
using EntityCache.Business;
using EntityCache.EventArguments;
using EntityCache.Core;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.WebService.Repository
{
    
    public class CustomerWebServiceRepository : WebServiceDetailRepository<CusBusiness>, IDisposable
    {
        /// <summary>
        /// Raised with the count from DbCountAsync(true) after sync or read data is saved, on a
        /// thread-pool task so the handler does not wait for subscribers.
        /// </summary>
        public event EventHandler<CountChangedEventArgs> CountChanged;
        /// <summary>
        /// Static, so subscribers are shared by every instance; Dispose clears it for all of them.
        /// </summary>
        public static event EventHandler ClientSyncDoneResponse;
        protected List<WebCus> Entities { get; set; }
        /// <summary>
        /// Passes straight through to CacheRepository; a null status is forwarded unchanged.
        /// </summary>
        public Task<int> DbCountAsync(bool? status, System.Threading.CancellationToken token, string tranName)
        {
            return CacheRepository.DbCountAsync(status, token, tranName);
        }
        /// <summary>
        /// The base repository receives the customer repository from the same cache whose
        /// connection events are subscribed here.
        /// </summary>
        public CustomerWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.ICustomer, cache)
        {
            try
            {
                Cache = cache;
                Cache.Context.WebCus.OnReadResponse += Customer_OnReadResponse;
                Cache.Context.WebCus.OnSync += Customer_OnSync;
                Cache.Context.WebCus.OnDeleteRequest += Customer_OnDeleteRequest;
                // Save requests are handled only by the WebClientNoUi source, so
                // Customer_OnSaveRequest always runs with that source.
                if (cache.Source == ENSource.WebClientNoUi)
                {
                    Cache.Context.WebCus.OnSaveRequest += Customer_OnSaveRequest;
                }
            }
            catch (Exception ex)
            {
                // A failure while subscribing is logged and not rethrown, so the object is still
                // constructed.
                Log.Error(ex, "");
            }
        }

        public override void Dispose()
        {
            try
            {
                Cache.Context.WebCus.OnReadResponse -= Customer_OnReadResponse;
                Cache.Context.WebCus.OnSync -= Customer_OnSync;
                Cache.Context.WebCus.OnDeleteRequest -= Customer_OnDeleteRequest;
                Cache.Context.WebCus.OnSaveRequest -= Customer_OnSaveRequest;
                // Dropping the delegates and list before base.Dispose keeps later raises on this
                // instance from reaching old subscribers.
                CountChanged = null;
                Entities = null;
                ClientSyncDoneResponse = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task Customer_OnSaveRequest(object sender, ConnectionEventArgs<WebCus> e)
        {
            try
            {
                // With the WebClientNoUi source these give OnlyDatabase false and
                // SaveToMasterWebservice true, so the save is forwarded to the master web service.
                var OnlyDatabase = Cache.Source != ENSource.WebClientNoUi;
                var SaveToMasterWebservice = Cache.Source == ENSource.WebClientNoUi;
                var result = await CusBusiness.SaveRangeAsync(ContextGuid, false, SaveToMasterWebservice,
                    data: e.ConnectionData, token: e.Connection.cancellationToken, OnlyDatabase: OnlyDatabase);
                // The save response goes back before the error check, so the requester is answered
                // even when the save failed.
                Cache.SendData(WebCus.GenerateSaveResponse(result.value));
                if (result.HasError)
                {
                    WebTelegramMessage.GetNp_UnseenErrors_bot().Sent2web("خطا در ثبت شخص در نرم افزار مالی\r\nCustomer_OnSaveRequest\r\ndata=>" + PacketParser.Json.ToStringJson(e));
                }
                // Throws on a failed result; the catch below logs it, so the failure ends here.
                result.throwExceptionIfError();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task Customer_OnDeleteRequest(object sender, ConnectionEventArgs<Guid> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // Coremedia sources delete nothing: they acknowledge the partition at once so the
                // peer can continue.
                if (Cache.Source == ENSource.HelperCoremedia || Cache.Source == ENSource.Coremedia)
                {
                    var packet = Sync.GenerateDeleteResponse(EntityPart.Customer, e.PartitionId);
                    await Cache.SendData(packet);
                    LogBusiness.CreateLog(e.Connection.ContextGuid, $"Cus_OnDelete with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  //returned! because source not suported!", "", LogPartEnum.Customer);
                    return;
                }

                LogBusiness.CreateLog(e.Connection.ContextGuid, $"Cus_OnDelete with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.Customer);
                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning("Customer Ondelete received but data is null!");
                    return;
                }
                if (!(e.ConnectionData?.Any() ?? false))
                {
                    WebErrorLog.Instance.Warning("Customer Ondelete received but data is empty!");
                    return;
                }
                // Only these three web client sources delete locally; any other source skips the
                // delete but still takes part in the acknowledgement below.
                if (Cache.Source == ENSource.WebClientController || Cache.Source == ENSource.WebClientHttpRequestReceiver || Cache.Source == ENSource.WebClientHttpRequestSendter)
                    (await CusBusiness.DeleteRangeAsync(e.Connection.ContextGuid, e.ConnectionData)).throwExceptionIfError();

                // The delete response is sent only when PacketManager returns true for this part,
                // total and reference id, which gates the acknowledgement in multi-part transfers.
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                {
                    var packet = Sync.GenerateDeleteResponse(EntityPart.Customer, e.PartitionId);
                    await Cache.SendData(packet);
                    LogBusiness.CreateLog(e.Connection.ContextGuid, $"Cus_Ondelete Send SyncDone ", "", LogPartEnum.Customer);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task Customer_OnSync(object sender, ConnectionEventArgs<WebCus> e)
        {
            using var monitor = new JaegerMonitor();
            // Records the last step reached, so the error log shows how far the sync got, for
            // example 800 when the save returned but the cancellation check had not yet run.
            int line = 0;
            try
            {
                if (Cache.Source == ENSource.WebClientNoUi)
                {
                    throw new NotImplementedException("نباید سرور چنین داده ای ارسال کند!");
                }
                line = 1;
                LogBusiness.CreateLog(e.Connection.ContextGuid, $"CustomerInstance_OnSync with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.Customer);
                line = 2;
                if (e.ConnectionData == null)
                {
                    line = 3;
                    WebErrorLog.Instance.Warning("Customer sync received but data is null!");
                    return;
                }
                if (!(e.ConnectionData?.Any() ?? false))
                {
                    line = 4;
                    WebErrorLog.Instance.Warning("Customer sync received but data is empty!");
                    return;
                }
                line = 5;
                {
                    line = 6;
                    var data = e.ConnectionData.ToList();
                    line = 7;
                    var saveToDatabase = Cache.Source != ENSource.WebClientNoUi;
                    // The second argument is true here and false in the save and read handlers;
                    // saveToDatabase is always true at this point because WebClientNoUi already
                    // threw.
                    var result = await CusBusiness.SaveRangeAsync(Cache.Context.Guid, true, false, data: data, token: e.Connection.cancellationToken, OnlyDatabase: saveToDatabase);
                    line = 800;
                    // A missing event argument or connection counts as cancelled, and the method
                    // stops without sending sync-done.
                    if (e?.Connection?.cancellationToken.IsCancellationRequested ?? true) return;
                    line = 801;
                    result.throwExceptionIfError();
                    if (e.Connection.cancellationToken.IsCancellationRequested) return;
                    line = 9;
                    if (CountChanged != null)
                    {
                        // The count uses no cancellation token, so it completes even if the
                        // connection is cancelled meanwhile.
                        int count = await CacheRepository.DbCountAsync(true, default, "");
                        Task.Run(() => { CountChanged?.Invoke(this, new CountChangedEventArgs(count)); });
                    }
                    line = 10;
                    // Sync-done is sent and ClientSyncDoneResponse raised only when PacketManager
                    // accepts this part, so a transfer in several parts is acknowledged once
                    // instead of per packet.
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                    {
                        line = 11;
                        Packet packet = Sync.GenerateSyncDone(EntityPart.Customer, e.PartitionId);
                        line = 12;
                        await Cache.SendData(packet);
                        line = 13;
                        LogBusiness.CreateLog(e.Connection.ContextGuid, "CustomerInstance_OnSync Send SyncDone", "", LogPartEnum.Customer);
                        line = 14;
                        // Raised on the calling thread after the packet is sent, unlike the read
                        // handler, which raises it on a thread-pool task.
                        ClientSyncDoneResponse?.Invoke(this, EventArgs.Empty);
                        line = 15;
                    }
                    line = 16;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"line = {line}");
            }
        }

        private async Task Customer_OnReadResponse(object sender, ConnectionEventArgs<WebCus> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                LogBusiness.CreateLog(e.Connection.ContextGuid, $"CustomerInstance_OnReadResponse with Count {e.ConnectionData?.Count}  ", "", LogPartEnum.Customer);
                // Null or empty payloads return before ClientSyncDoneResponse, so that event
                // follows only a payload that was saved.
                if (e?.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning("Customer received but data is null!");
                    return;
                }
                if (!(e?.ConnectionData.Any() ?? false))
                {
                    WebErrorLog.Instance.Warning("Customer received but data is empty!");
                    return;
                }
                if (e?.ConnectionData?.Any() ?? false)
                {
                    var saveToDatabase = Cache.Source != ENSource.WebClientNoUi;
                    var saveToMasterWebservice = Cache.Source == ENSource.WebClientNoUi;
                    // The save result is not checked; a failure inside it is not reported here
                    // unless it throws.
                    await CusBusiness.SaveRangeAsync(Cache.Context.Guid, false, saveToMasterWebservice, data: e.ConnectionData.ToList(), token: e.Connection.cancellationToken, OnlyDatabase: saveToDatabase);
                    if (CountChanged != null)
                    {
                        // Unlike the sync handler, this count honours the connection's
                        // cancellation token.
                        int count = await CacheRepository.DbCountAsync(true, e.Connection.cancellationToken, "");
                        Task.Run(() => { CountChanged?.Invoke(this, new CountChangedEventArgs(count)); });
                    }
                }
                if (ClientSyncDoneResponse != null)
                {
                    // Listeners are notified on a separate task, so a slow subscriber does not
                    // delay the read handler.
                    Task.Run(() =>
                    {
                        ClientSyncDoneResponse?.Invoke(this, EventArgs.Empty);
                    });
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }

}
