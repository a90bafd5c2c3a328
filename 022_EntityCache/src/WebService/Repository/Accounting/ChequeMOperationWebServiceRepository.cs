/*
 * Handles the web-service side of ChequeMOperation records in a ClsCache: incoming save requests
 * are mapped, validated and saved, and incoming save responses are applied to records already
 * cached. The constructor hooks both handlers onto Cache.Context.WebChequeMOperation events when
 * the source is WebService, and Dispose detaches them. Each request batch is answered by one reply
 * holding a WebDelivery per handled item, built by GenerateDelveryResponce.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.WebService.Repository.Accounting
{
    public class ChequeMOperationWebServiceRepository : IDisposable
    {
        private ClsCache Cache;
        private bool IsDisposed { get; set; }
        /// <summary>
        /// For a source other than WebService no handler is attached, though Dispose still runs its
        /// cleanup.
        /// </summary>
        public ChequeMOperationWebServiceRepository(ClsCache cache)
        {
            Cache = cache;
            if (Cache.Source == PacketParser.Entities.ENSource.WebService)
            {
                Cache.Context.WebChequeMOperation.OnSaveResponse += Instance_OnSaveResponse;
                Cache.Context.WebChequeMOperation.OnSaveRequest += WebChequeM_OnSaveRequest;
            }
        }
        private async Task Instance_OnSaveResponse(object sender, PacketParser.EventArgs.SaveResponseEventArgs e)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor(nameof(Instance_OnSaveResponse));
            try
            {
                foreach (var item in e.SaveResponses)
                {
                    // The repository is cast to IRepository<ChequeMOperationBusiness> to look the
                    // record up by the response's Guid with the connection's cancellation token.
                    var cheque = await ((EntityCache.Core.IRepository<EntityCache.Business.Accounting.Cheque.ChequeMOperationBusiness>)Cache.CacheRepository.ChequeMOperation).GetAsync(item.Guid, e.Connection.cancellationToken);

                    // A Guid with no cached record yields null and that response item is skipped.
                    cheque?.SetSaveResultAsync(item, e.Connection.cancellationToken, 10, string.Empty);
                }
            }
            catch (Exception exp)
            {
                // An exception stops the loop, so later response items are not applied; it is
                // logged, not rethrown.
                Serilog.Log.Error(exp, string.Empty);
            }
        }
        private async Task WebChequeM_OnSaveRequest(object sender, PacketParser.EventArgs.ConnectionEventArgs<PacketParser.Entities.WebChequeMOperation> e)
        {
            try
            {
                // A null or empty batch sends no reply and starts no resend.
                if (e?.ConnectionData?.Any() == true)
                {
                    string CacheGuid = Cache.ContextGuid;
                    var responses = new List<PacketParser.Entities.WebDelivery>();

                    // Sorting by GuidCheque then Ordinal keeps each cheque's operations together
                    // and in order, so ordinals 2, 1 of one cheque run as 1, 2.
                    var salesList = e.ConnectionData?.OrderBy(q => q.GuidCheque).ThenBy(q => q.Ordinal).ToList();

                    foreach (var item in salesList)
                    {
                        if (item == null)
                            continue;
                        // A null or disposed connection ends the handler; nothing gathered so far
                        // is sent and the resend is not started.
                        if (e?.Connection?.IsDisposed != false)
                            return;
                        // A record already found for this Guid is a repeat and is answered as a
                        // success without saving again.
                        var messageOwnerSenderCache = await EntityCache.Business.Accounting.Cheque.ChequeMOperationBusiness.GetAsync(CacheGuid, item.Guid);
                        if (messageOwnerSenderCache == null)
                        {
                            var cheque = await EntityCache.Mapping.BusinessMappers.Accounting.Cheque.ChequeMOperationMapper.Instance.MapAsync(CacheGuid, item, new Business.Accounting.Cheque.ChequeMOperationBusiness(Cache.ContextGuid));
                            // Validation comes first; an error answers the item with a failed
                            // delivery and moves on to the next item.
                            var res = await cheque.CheckValidationAsync(PacketParser.Entities.EnSystem.WebService, false, "");
                            if (res.HasError)
                            {
                                responses.Add(GenerateDelveryResponce(res, cheque.Guid, false));
                                continue;
                            }
                            else if (cheque.OldState != null)
                            {
                                // Only records with an OldState are saved; the save result is
                                // merged into the validation result, so its errors turn the
                                // delivery into a failure. A record without an OldState gets no
                                // delivery.
                                res.AddReturnedValue(await cheque.SaveAsync(PacketParser.Entities.EnSystem.WebService, false)
                , PacketParser.Entities.ReturnedState.None, nameof(WebChequeM_OnSaveRequest));

                                responses.Add(GenerateDelveryResponce(res, cheque.Guid, !res.HasError));
                            }
                        }
                        else
                        {
                            responses.Add(GenerateDelveryResponce(new PacketParser.BusinessLayer.ReturnedSaveFuncInfo(),item.Guid, true));
                        }
                    }

                    // One reply for the whole batch, linked to the request by PacketReferenceId
                    // and queued at low priority.
                    Cache.SendData(
PacketParser.Entities.WebDelivery.GenerateReadResponse(responses, e.PacketReferenceId),
PacketParser.Entities.Priority.Low);

                    // The resend is not awaited, so the handler returns before it finishes.
                    _ = EntityCache.Business.Accounting.ViewCheckMBusiness.ResendNotSentAsync(CacheGuid);
                }
            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, string.Empty);
            }
        }

        public void Dispose()
        {
            try
            {
                // Repeat calls return here, so cleanup runs only once.
                if (IsDisposed)
                    return;

                IsDisposed = true;

                if (Cache.Context.WebChequeMOperation != null)
                {
                    Cache.Context.WebChequeMOperation.OnSaveResponse -= Instance_OnSaveResponse;
                    Cache.Context.WebChequeMOperation.OnSaveRequest -= WebChequeM_OnSaveRequest;
                }

                // Releases the cache's ChequeMOperation repository and then clears the cache's
                // reference to it.
                Cache?.CacheRepository?.ChequeMOperation.Dispose();

                if (Cache?.CacheRepository != null)
                    Cache.CacheRepository.ChequeMOperation = null;

                Cache = null;
            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, string.Empty);
            }
        }

        /// <summary>
        /// DeliveryStatus is true only when isSuccess is true and res has no error; for example,
        /// isSuccess true with res.HasError gives false. Both messages take res.GetErrorMessage(),
        /// Status is always true and DeliveryId is fixed at 10000.
        /// </summary>
        private PacketParser.Entities.WebDelivery GenerateDelveryResponce(PacketParser.BusinessLayer.ReturnedSaveFuncInfo res, Guid guid, bool isSuccess)
        {
            try
            {
                var resDelivery = new PacketParser.Entities.WebDelivery
                {
                    DeliveryDate = DateTime.Now,
                    DeliveryId = 10000,
                    Guid = guid,
                    Message = res.GetErrorMessage(),
                    ShortMessage = res.GetErrorMessage(),
                    Modified = DateTime.Now,
                    Part = PacketParser.Entities.EntityPart.ChequeMOperation,
                    Status = true
                };

                if (!isSuccess)
                {
                    resDelivery.DeliveryStatus = false;
                }
                else if (isSuccess && res.HasError)
                {
                    resDelivery.DeliveryStatus = false;
                }
                else
                {
                    resDelivery.DeliveryStatus = true;
                }

                return resDelivery;

            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, string.Empty);
                // Rethrowing hands the exception to the request handler's catch, which logs it
                // again and ends the batch without a reply.
                throw;
            }
        }
    }
}
