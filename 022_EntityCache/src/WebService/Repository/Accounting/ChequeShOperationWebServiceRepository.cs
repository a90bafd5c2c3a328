/*
 * Handles the web-service side of ChequeShOperation records in a ClsCache: save requests are
 * mapped and saved through SaveFromWebAsync, and save responses are applied to records already
 * cached. The constructor hooks both handlers onto Cache.Context.WebChequeShOperation events when
 * the source is WebService, and Dispose detaches them. Each request batch gets one reply with a
 * WebDelivery per handled item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.WebService.Repository.Accounting
{
    public class ChequeShOperationWebServiceRepository : IDisposable
    {
        private ClsCache Cache;
        private bool IsDisposed { get; set; }
        /// <summary>
        /// Handlers are attached only for a WebService source.
        /// </summary>
        public ChequeShOperationWebServiceRepository(ClsCache cache)
        {
            Cache = cache;
            if (Cache.Source == PacketParser.Entities.ENSource.WebService)
            {
                Cache.Context.WebChequeShOperation.OnSaveResponse += Instance_OnSaveResponse;
                Cache.Context.WebChequeShOperation.OnSaveRequest += WebChequeSh_OnSaveRequest;
            }
        }
        private async Task Instance_OnSaveResponse(object sender, PacketParser.EventArgs.SaveResponseEventArgs e)
        {

            using var monitor = new PacketParser.Entities.JaegerMonitor(nameof(Instance_OnSaveResponse));
            try
            {
                foreach (var item in e.SaveResponses)
                {
                    // The repository is cast to IRepository<ChequeShOperationBusiness> to look the
                    // record up by Guid with the connection's cancellation token.
                    var cheque = await ((EntityCache.Core.IRepository<EntityCache.Business.Accounting.Cheque.ChequeShOperationBusiness>)Cache.CacheRepository.ChequeShOperation).GetAsync(item.Guid, e.Connection.cancellationToken);
                    // A missing record gives null and that item is skipped.
                    cheque?.SetSaveResultAsync(item, e.Connection.cancellationToken, 10, string.Empty);

                }

            }
            catch (Exception exp)
            {
                // An exception stops the loop and is logged, not rethrown.
                Serilog.Log.Error(exp, string.Empty);
            }
        }
        private async Task WebChequeSh_OnSaveRequest(object sender, PacketParser.EventArgs.ConnectionEventArgs<PacketParser.Entities.WebChequeShOperation> e)
        {
            try
            {
                if (e?.ConnectionData?.Any() == true)
                {
                    string CacheGuid = Cache.ContextGuid;
                    var responses = new List<PacketParser.Entities.WebDelivery>();

                    // Sorting by ChequeGuid then Ordinal keeps each cheque's operations together
                    // and in Ordinal order.
                    var salesList = e.ConnectionData?.OrderBy(q => q.ChequeGuid).ThenBy(q => q.Ordinal).ToList();

                    foreach (var item in salesList)
                    {
                        if (item == null)
                            continue;
                        // A null or disposed connection ends the handler without sending the
                        // responses gathered so far.
                        if (e?.Connection?.IsDisposed != false)
                            return;
                        // An existing record for this Guid is answered as a success without saving
                        // again.
                        var messageOwnerSenderCache = await EntityCache.Business.Accounting.Cheque.ChequeShOperationBusiness.GetAsync(CacheGuid, item.Guid);
                        if (messageOwnerSenderCache == null)
                        {
                            var cheque = await EntityCache.Mapping.BusinessMappers.Accounting.Cheque.ChequeShOperationMapper.Instance.MapAsync(CacheGuid, item, new Business.Accounting.Cheque.ChequeShOperationBusiness(Cache.ContextGuid));
                            // There is no separate validation step here; only mapped records with
                            // an OldState are saved, and those without one get no delivery.
                            if (cheque.OldState != null)
                            {
                                var systemRes = await cheque.SaveFromWebAsync(PacketParser.Entities.EnSystem.WebService);

                                // isSuccess is passed as true, so the delivery's status depends
                                // only on whether systemRes has an error.
                                responses.Add(GenerateDelveryResponce(systemRes, cheque.Guid, true));

                            }
                        }
                        else
                        {
                            responses.Add(GenerateDelveryResponce(new PacketParser.BusinessLayer.ReturnedSaveFuncInfo(), item.Guid, true));
                        }
                    }

                    // All deliveries go back in one low-priority reply tied to PacketReferenceId.
                    Cache.SendData(
PacketParser.Entities.WebDelivery.GenerateReadResponse(responses, e.PacketReferenceId),
PacketParser.Entities.Priority.Low);


                    // Started without awaiting, after the reply is queued.
                    _ = EntityCache.Business.Accounting.ViewCheckShBusiness.ResendNotSentAsync(CacheGuid);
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
                // Guards against a second call repeating the unsubscribe and the dispose.
                if (IsDisposed)
                    return;

                IsDisposed = true;

                if (Cache.Context.WebChequeShOperation != null)
                {
                    Cache.Context.WebChequeShOperation.OnSaveResponse -= Instance_OnSaveResponse;
                    Cache.Context.WebChequeShOperation.OnSaveRequest -= WebChequeSh_OnSaveRequest;

                }

                // Releases the cache's ChequeShOperation repository, then clears the cache's
                // reference to it.
                Cache?.CacheRepository?.ChequeShOperation.Dispose();

                if (Cache?.CacheRepository != null)
                    Cache.CacheRepository.ChequeShOperation = null;

                Cache = null;
            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, string.Empty);
            }
        }
        /// <summary>
        /// Builds one WebDelivery for the ChequeShOperation part. DeliveryStatus is false when
        /// isSuccess is false or res.HasError is true, and true otherwise; for example, isSuccess
        /// true with no error gives true. Both messages carry res.GetErrorMessage().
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
                    Part = PacketParser.Entities.EntityPart.ChequeShOperation,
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
                // Rethrown so the request handler's catch ends the batch without a reply.
                throw;
            }
        }
    }
}
