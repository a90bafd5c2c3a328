/*
 * Connects the cache's web serial-number context events to this repository. The constructor
 * subscribes two handlers. Incoming save requests are mapped to business objects, saved one by one
 * and answered with a single batched delivery reply. Save responses are routed to the cached item
 * with the matching Guid. Dispose unsubscribes both handlers, releases the shared IPrdSerial
 * repository and drops the cache reference, after which neither handler can work.
 */
using EntityCache.Core;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.WebService.Repository
{
    public class PrdSerialWebServiceRepository : IDisposable
    {
        /// <summary>
        /// Set by the constructor and nulled by Dispose; both handlers dereference it without a
        /// null check.
        /// </summary>
        private ClsCache Cache;
        private bool IsDisposed { get; set; }

        public PrdSerialWebServiceRepository(ClsCache cache)
        {
            this.Cache = cache;
            // These subscriptions keep the handlers attached to the context until Dispose removes
            // them.
            Cache.Context.WebPrdSerial.OnSaveResponse += Instance_OnSaveResponse;
            Cache.Context.WebPrdSerial.OnSaveRequest += WebChequeM_OnSaveRequest;
        }

        private async Task Instance_OnSaveResponse(object sender, SaveResponseEventArgs e)
        {
            using PacketParser.Entities.JaegerMonitor monitor = new(nameof(Instance_OnSaveResponse));
            try
            {
                // Each response is looked up by Guid, and an unknown Guid yields null, which the
                // null-conditional call skips; SetSaveResultAsync is not awaited.
                foreach (SaveResponse res in e.SaveResponses)
                {
                    (await Cache.CacheRepository.IPrdSerial.GetAsync(res.Guid, e.Connection.cancellationToken))?.SetSaveResultAsync(res, token: e.Connection.cancellationToken);
                }
            }
            catch (Exception ex)
            {
                // An exception is logged rather than rethrown, so one failure skips the remaining
                // responses in that batch.
                Log.Error(ex, "");
            }
        }

        private async Task WebChequeM_OnSaveRequest(object sender, ConnectionEventArgs<WebPrdSerial> e)
        {
            try
            {
                // A cache whose source is BackUp ignores save requests entirely and sends no
                // reply.
                if (Cache.Source == ENSource.BackUp)
                    return;
                if (e?.ConnectionData?.Any() is true)
                {
                    string cacheGuid = Cache.ContextGuid;
                    List<WebDelivery> responses = new();
                    // The whole incoming batch is mapped at once, keyed by the connection
                    // context's Guid.
                    List<Business.Accounting.PrdSerialBusiness> list = await Mapping.BusinessMappers.Accounting.PrdSerialMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData.ToList(), null, "", default);

                    if (list != null && list.Any())
                    {
                        foreach (Business.Accounting.PrdSerialBusiness item in list)
                        {
                            if (item is not null)
                            {
                                // A null or disposed connection ends the handler at once, so no
                                // reply is sent, even for items already saved.
                                if (e?.Connection?.IsDisposed is not false)
                                    return;
                                PacketParser.BusinessLayer.ReturnedSaveFuncInfo funcInfo = await item.SaveAsync(EnSystem.WebService, false, false, Priority.Normal);
                                responses.Add(GenerateDelveryResponce(funcInfo, item.Guid, !funcInfo.HasError));
                            }
                        }
                        // One reply covers the whole batch, is tied to the request's
                        // PacketReferenceId and is only sent when mapping produced items.
                        Cache.SendData(WebDelivery.GenerateReadResponse(responses, e.PacketReferenceId, false), PriorityLevel: Priority.High);
                        responses = null;
                    }

                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return;
        }

        public void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                // This is set before unsubscribing, so later calls return early even if a step
                // below throws.
                IsDisposed = true;
                if (Cache.Context.WebChequeMOperation != null)
                {
                    Cache.Context.WebPrdSerial.OnSaveResponse -= Instance_OnSaveResponse;
                    Cache.Context.WebPrdSerial.OnSaveRequest -= WebChequeM_OnSaveRequest;
                }
                // Disposes the repository held by the cache and clears it there, so other users of
                // the cache lose it too.
                Cache?.CacheRepository?.IPrdSerial.Dispose();
                if (Cache?.CacheRepository != null)
                    Cache.CacheRepository.IPrdSerial = null;
                Cache = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Status is always true; DeliveryStatus carries the save outcome.
        /// </summary>
        private WebDelivery GenerateDelveryResponce(PacketParser.BusinessLayer.ReturnedSaveFuncInfo res, Guid guid, bool isSuccess)
        {
            try
            {
                WebDelivery delivery = new()
                {
                    DeliveryDate = DateTime.Now,
                    DeliveryId = 10000,
                    Guid = guid,
                    Message = res.GetErrorMessage(),
                    ShortMessage = res.GetErrorMessage(),
                    Modified = DateTime.Now,
                    Part = EntityPart.PrdSerial,
                    Status = true,
                };
                // DeliveryStatus is true only when isSuccess is true and HasError is false; the
                // caller passes !HasError, so HasError false gives true.
                if (!isSuccess)
                {
                    delivery.DeliveryStatus = false;
                }
                else
                {
                    if (isSuccess && res.HasError)
                    {
                        delivery.DeliveryStatus = false;
                    }
                    else
                    {
                        delivery.DeliveryStatus = true;
                    }
                }

                return delivery;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // A rethrown error reaches the save-request handler's catch, which logs it and
                // abandons the batch without sending a reply.
                throw;
            }

        }
    }
}
