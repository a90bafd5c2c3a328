/*
 * Syncs hub save traffic for Sanad (accounting document) entities into the local cache. The
 * constructor always attaches the request and response handlers, and the request handler acts for
 * every source except Local_Cache. Incoming documents are marked New, mapped, and saved one at a
 * time under the Accounting system with their cover list. The deliveries are returned in one
 * urgent response. Save responses update the matching cached Sanad, and Dispose detaches the
 * handlers and releases the ISanad repository.
 */
using EntityCache.Business;
using EntityCache.Mapping.BusinessMappers.Sanad;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.WebService.Repository.Accounting
{
    public class SanadWebServiceRepository : IDisposable
    {
        /// <summary>
        /// Cache
        /// </summary>
        ClsCache Cache = null;
        bool IsDisposed { get; set; }

        /// <summary>
        /// Handlers are attached for every cache source; the request handler filters by source.
        /// </summary>
        public SanadWebServiceRepository(ClsCache cache)
        {
            Cache = cache;
            Cache.Context.WebSanad.OnSaveResponse += Instance_OnSaveResponse;
            Cache.Context.WebSanad.OnSaveRequest += WebChequeM_OnSaveRequest;
        }

        private async Task Instance_OnSaveResponse(object sender, SaveResponseEventArgs e)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    foreach (var item in e.SaveResponses)
                    {
                        // A response whose Guid has no entity in ISanad yields null and is
                        // skipped.
                        var Entity = await Cache.CacheRepository.ISanad.GetAsync(item.Guid, default(System.Threading.CancellationToken), tranName: "");
                        Entity?.SetSaveResultAsync(item, e.Connection.cancellationToken, tranName: "");
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        private async Task WebChequeM_OnSaveRequest(object sender, ConnectionEventArgs<WebSanad> e)
        {
            try
            {
                // The handler runs for StandardHub and for any other source except Local_Cache,
                // provided ConnectionData has items.
                if (Cache.Source != ENSource.Local_Cache && e?.ConnectionData?.Any() == true)
                {
                    //ارتباط با هاب است
                    var ContextGuid = Cache.ContextGuid;
                    var Deliveryลdata = new System.Collections.Generic.List<WebDelivery>();

                    // Every incoming document is flagged New before mapping, whatever change
                    // status it arrived with.
                    e.ConnectionData.ForEach(x => { x.ChangeStatus = EntityChangeSt.New; });

                    // Mapping takes the context Guid from the connection, not from the cache.
                    var resultSr = await SanadMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData.ToList(), tranName: "");
                    if (resultSr != null && resultSr.Any())
                    {
                        //تراکنش را ثبت و نتیجه را بر می گردانیم
                        foreach (var item in resultSr)
                        {
                            if (item == null)
                                continue;
                            // A missing or disposed connection ends the batch without sending any
                            // deliveries, including those for documents already saved.
                            if (e?.Connection?.IsDisposed ?? true)
                                return;
                            // The cover list is fetched for each document and passed into its own
                            // save.
                            var DocumentData = await item.GetSanadCoverListAsync();
                            // Each document is saved with a single Document tuple that pairs
                            // PermanentSanad with the document's Guid.
                            var saveRes = await item.SaveAsync(EnSystem.Accounting, e.Connection.cancellationToken, false, "", DocumentData, true, new[] { new Tuple<PacketParser.Entities.Document, Guid>(Document.PermanentSanad, item.Guid) });
                            Deliveryลdata.Add(GenerateDelveryResponce(saveRes, item.Guid, !saveRes.HasError));
                        }
                        // A single urgent message carries all results and is linked to the request
                        // by PacketReferenceId.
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
        /// The method is idempotent through IsDisposed. It sets the ISanad slot on the cache
        /// repository to null after disposing it.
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
                    Cache.Context.WebSanad.OnSaveResponse -= Instance_OnSaveResponse;
                    Cache.Context.WebSanad.OnSaveRequest -= WebChequeM_OnSaveRequest;
                }
                Cache?.CacheRepository?.ISanad.Dispose();
                if (Cache?.CacheRepository != null)
                {
                    Cache.CacheRepository.ISanad = null;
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
                // Part is Sanad, and DeliveryId is fixed at 10000, as in every delivery built
                // here.
                var result = new WebDelivery() { DeliveryDate = DateTime.Now, DeliveryId = 10000, Guid = guid, Message = res.GetErrorMessage(), ShortMessage = res.GetErrorMessage(), Modified = DateTime.Now, Part = EntityPart.Sanad, Status = true };
                // An item saved with HasError true gets isSuccess false here, so its
                // DeliveryStatus is false. Only a clean save yields true.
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
                // The rethrow reaches the request handler's catch, so the batch response is not
                // sent.
                throw;
            }
        }
    }
}
