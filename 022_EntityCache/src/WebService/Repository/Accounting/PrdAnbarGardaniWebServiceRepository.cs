/*
 * Relays hub save traffic for PrdAnbarGardani entities into the local cache. The constructor
 * attaches two async handlers to the context's WebPrdAnbarGardani events, but only when the cache
 * source is StandardHub. A save request is mapped into business objects, each object gets its unit
 * price updated and is then saved, and one WebDelivery per saved item is sent back as a single
 * urgent response. A save response is matched by Guid to a cached entity, which records the
 * result. Dispose detaches the handlers, disposes and clears the IPrdAnbarGardani repository and
 * drops the cache reference; handler exceptions are logged and not rethrown.
 */
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.WebService.Repository.Accounting
{
    public class PrdAnbarGardaniWebServiceRepository : IDisposable
    {
        /// <summary>
        /// Cache
        /// </summary>
        ClsCache Cache = null;
        bool IsDisposed { get; set; }

        /// <summary>
        /// For any source other than StandardHub no handler is attached, so the instance only takes
        /// part through Dispose.
        /// </summary>
        public PrdAnbarGardaniWebServiceRepository(ClsCache cache)
        {
            Cache = cache;
            if (Cache.Source == ENSource.StandardHub)
            {
                Cache.Context.WebPrdAnbarGardani.OnSaveResponse += Instance_OnSaveResponse;
                Cache.Context.WebPrdAnbarGardani.OnSaveRequest += WebChequeM_OnSaveRequest;
            }
        }

        /// <summary>
        /// Runs when the hub reports the results of an earlier save. An exception stops the loop
        /// for the remaining responses; it is logged, and the monitor is disposed on every path.
        /// </summary>
        private async Task Instance_OnSaveResponse(object sender, SaveResponseEventArgs e)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    foreach (var item in e.SaveResponses)
                    {
                        // The lookup goes through IPrdAnbarGardani.
                        // An item whose Guid is not found there is skipped.
                        var Entity = await Cache.CacheRepository.IPrdAnbarGardani.GetAsync(item.Guid, default(System.Threading.CancellationToken), string.Empty);
                        Entity?.SetSaveResultAsync(item, e.Connection.cancellationToken, tranName: string.Empty);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        private async Task WebChequeM_OnSaveRequest(object sender, ConnectionEventArgs<WebPrdAnbarGardani> e)
        {
            try
            {
                // The source is checked again here, and a null or empty ConnectionData ends the
                // call without sending a response.
                if (Cache.Source == ENSource.StandardHub && e?.ConnectionData?.Any() == true)
                {
                    //ارتباط با هاب است
                    var ContextGuid = Cache.ContextGuid;
                    var Deliveryลdata = new System.Collections.Generic.List<WebDelivery>();
                    // Mapping uses the cache's own ContextGuid, not the connection's context.
                    var resultSr = await PrdAnbarGardaniMapper.Instance.MapListAsync(ContextGuid, e.ConnectionData.ToList(), tranName: "");
                    foreach (var item in resultSr)
                    {
                        // Every mapped item has its unit price updated before any item is saved.
                        await PrdAnbarGardaniBusiness.UpdateUnitPriceAsync(ContextGuid, item, 0, default(System.Threading.CancellationToken));
                    }
                    if (resultSr != null && resultSr.Any())
                    {
                        //تراکنش را ثبت و نتیجه را بر می گردانیم
                        foreach (var item in resultSr)
                        {
                            if (item == null)
                                continue;
                            // A missing or disposed connection ends the whole batch. SendData is
                            // then skipped, so items saved earlier in the loop get no delivery
                            // response.
                            if (e?.Connection?.IsDisposed ?? true)
                                return;
                            // A Type of zero or below is treated as unset and defaults to Movaghat
                            // (an ordinary document) before saving.
                            if (item.Type <= 0)
                                item.Type = SanadType.Movaghat;
                            var saveRes = await item.SaveAsync(EnSystem.WebService, token: e.Connection.cancellationToken);
                            // The success flag is the negation of HasError, so the delivery status
                            // follows the save result.
                            Deliveryลdata.Add(GenerateDelveryResponce(saveRes, item.Guid, !saveRes.HasError));
                        }
                        // All deliveries of the batch go out in one message, linked to the request
                        // through PacketReferenceId.
                        Cache.SendData(WebDelivery.GenerateReadResponse(Deliveryลdata, e.PacketReferenceId), PriorityLevel: Priority.Urgent);
                    }

                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// IsDisposed makes a second call return at once. Failures while detaching or disposing are
        /// logged, not thrown.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                if (Cache.Context.WebChequeMOperation != null)
                {
                    Cache.Context.WebPrdAnbarGardani.OnSaveResponse -= Instance_OnSaveResponse;
                    Cache.Context.WebPrdAnbarGardani.OnSaveRequest -= WebChequeM_OnSaveRequest;
                }
                Cache?.CacheRepository?.IPrdAnbarGardani.Dispose();
                if (Cache?.CacheRepository != null)
                {
                    Cache.CacheRepository.IPrdAnbarGardani = null;
                }
                Cache = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// ساخت پاسخ مورد نظر
        /// </summary>
        /// <param name="res">اطلاعات نتیجه ذخیره</param>
        /// <param name="isSuccess">آیا ورودی در مرحله خواندن از حافظه در فضای اتصال به درستی اجرا شده است</param>
        WebDelivery GenerateDelveryResponce(ReturnedSaveFuncInfo res, Guid guid, bool isSuccess)
        {
            try
            {
                // Each delivery is created with Status true and the fixed DeliveryId 10000.
                // Message and ShortMessage both carry GetErrorMessage from the save result.
                var result = new WebDelivery() { DeliveryDate = DateTime.Now, DeliveryId = 10000, Guid = guid, Message = res.GetErrorMessage(), ShortMessage = res.GetErrorMessage(), Modified = DateTime.Now, Part = EntityPart.PrdAnbarGardani, Status = true };
                // DeliveryStatus is true only when isSuccess is true and res.HasError is false. A
                // save whose HasError is true reaches this point with isSuccess false and gets
                // false.
                if (isSuccess == false)
                    result.DeliveryStatus = false;
                else //اگر تراکنش باخطا بود
                if (isSuccess && res.HasError)
                    result.DeliveryStatus = false;
                else
                    result.DeliveryStatus = true;
                return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception propagates to the request handler, which logs it and sends nothing
                // for the batch.
                throw;
            }
        }
    }
}
