/*
 * Bridges contact-us traffic between the web service connection and the local business layer. The
 * constructor attaches three handlers to the WebContactUs channel of the shared cache context, and
 * Dispose detaches the same three, so an undisposed instance keeps receiving events. Read and sync
 * data are mapped into business objects and saved in batches. Sync also sends a SyncDone packet
 * once the packet manager approves the part. Save responses are matched back to stored records by
 * Guid, and AddAndSend stores an item locally before sending its save request.
 */
using System;
using System.Threading.Tasks;
using static PacketParser.Assistance.InstanceOnSyncManagement;
using PacketParser;
using Serilog;
using PacketParser.Entities;
using PacketParser.EventArgs;
using System.Linq;
using System.Collections.Generic;
using PacketParser.BusinessLayer;
using EntityCache.Mapping.BusinessMappers;
using System.Threading;

namespace EntityCache.WebService.Repository
{
    public class ContactUsWebServiceRepository : WebServiceRepository<EntityCache.Business.ContactUsBusiness>
    {
        /// <summary>
        /// The base class receives the cache's contact repository. Any failure while subscribing is
        /// logged and swallowed, so construction does not throw and the instance may end up with
        /// only some handlers attached.
        /// </summary>
        public ContactUsWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.IContact, cache)
        {
            try
            {
                Cache = cache;

                Cache.Context.WebContactUs.OnReadResponse += ContactUsInstance_OnReadResponse;
                Cache.Context.WebContactUs.OnSync += ContactUsInstance_OnSync;
                Cache.Context.WebContactUs.OnSaveResponse += ContactUsInstance_OnSaveResponse;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Removes exactly the handlers the constructor added. A handler added there without a
        /// matching removal here stays attached to the shared context after disposal.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                Cache.Context.WebContactUs.OnReadResponse -= ContactUsInstance_OnReadResponse;
                Cache.Context.WebContactUs.OnSync -= ContactUsInstance_OnSync;
                Cache.Context.WebContactUs.OnSaveResponse -= ContactUsInstance_OnSaveResponse;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// A null or empty response list returns before the monitor is created or anything is
        /// logged.
        /// </summary>
        private async Task ContactUsInstance_OnSaveResponse(object sender, SaveResponseEventArgs e)
        {

            if (e.SaveResponses == null)
                return;

            if (e.SaveResponses.Count == 0)
                return;


            using var monitor = new PacketParser.Entities.JaegerMonitor();
            try
            {
                Business.LogBusiness.CreateLog(Cache.ContextGuid, $"ContactUsInstance_OnSaveResponse with Count {e.SaveResponses?.Count} ", Constants.EmptyString, LogPartEnum.WebServiceDetails);
                if (e?.SaveResponses?.Count > 0)
                {
                    // Each non-null response is looked up by its Guid among the stored contact-us
                    // objects. A response with no stored match yields null and is passed over by
                    // the null-conditional call.
                    foreach (var resopnse in e.SaveResponses)
                    {
                        if (resopnse != null)
                        {
                            var temp = await Business.ContactUsBusiness.GetAsync(Cache.ContextGuid, resopnse.Guid);
                            temp?.SetSaveResultAsync(resopnse, e.Connection.cancellationToken);
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {

                // Cancellation ends the handler quietly, while any other exception is logged.
                return;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Null and empty data each log their own warning and stop before any mapping or saving.
        /// </summary>
        private async Task ContactUsInstance_OnSync(object sender, ConnectionEventArgs<WebContactUs> e)
        {

            using var monitor = new PacketParser.Entities.JaegerMonitor();
            try
            {
                Business.LogBusiness.CreateLog(Cache.ContextGuid, $"ContactUsInstance_OnSync with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", Constants.EmptyString, LogPartEnum.WebServiceDetails);

                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning($"Contact us sync received but data is null!");
                    return;
                }
                if (e.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning($"Contact us sync received but data is empty!");
                    return;
                }
                var BusinessObject = await ContactUsMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData);

                // isSource is true only when the cache source is RemotePassive, and it is passed
                // to SaveRangeAsync together with the value 10.
                var isSource = Cache.Source == ENSource.RemotePassive;

                (await Business.ContactUsBusiness.SaveRangeAsync(EnSystem.WebService, e.Connection.cancellationToken, Priority.High, BusinessObject, isSource, 10)).throwExceptionIfError();

                // Because the save result goes through throwExceptionIfError, a failed save jumps
                // to the catch block, so no SyncDone is sent for that part.
                if (e.Connection.cancellationToken.IsCancellationRequested)
                    return;

                // SyncDone is sent only when PacketManager returns true for this part, total and
                // reference id. The packet carries the ContactUs entity part and this event's
                // partition id, and it is sent at High priority.
                if (PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
                {
                    var p = PacketParser.Entities.Sync.GenerateSyncDone(EntityPart.ContactUs , e.PartitionId);
                    await Cache.SendData(p, Priority.High);
                    Business.LogBusiness.CreateLog(Cache.ContextGuid, $"ContactUsInstance_OnSync Send SyncDone", Constants.EmptyString, LogPartEnum.WebServiceDetails);

                }

                return;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Follows the same path as the sync handler but saves at Normal priority, does not check
        /// the save result, and sends no SyncDone.
        /// </summary>
        private async Task ContactUsInstance_OnReadResponse(object sender, ConnectionEventArgs<WebContactUs> e)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor();
            try
            {
                Business.LogBusiness.CreateLog(Cache.ContextGuid, $"ContactUsInstance_OnReadResponse with Count {e.ConnectionData?.Count}  ", Constants.EmptyString, LogPartEnum.WebServiceDetails);

                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning($"Contact us received but data is null!");
                    return;
                }

                if (e.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning($"Contact us received but data is empty!");
                    return;
                }

                var BusinessObject = await ContactUsMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData);

                var isSource = Cache.Source == ENSource.RemotePassive;
                await Business.ContactUsBusiness.SaveRangeAsync(EnSystem.WebService, e.Connection.cancellationToken, Priority.Normal, BusinessObject, isSource, 10);

                return;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The token is checked between every step, and cancellation is reported through the
        /// returned info rather than thrown. For example, cancelling after the local save but
        /// before SendData leaves the item stored locally but not sent.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> AddAndSend(WebContactUs item, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                WebErrorLog.Instance.Debug($"Sending contactUs... ");

                var resId = await ContactUsMapper.Instance.MapAsync(Cache.Context.Guid, item);
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                // If the mapper returns null, the local save is skipped, but the save request for
                // the raw item is still built and sent.
                if (resId is not null)
                {
                    await resId.SaveAsync(EnSystem.WebService, token, Priority.High);
                }

                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                List<Packet> res = WebContactUs.GenerateSaveRequest(
                    new List<WebContactUs>() { item });

                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                await Cache.SendData(res, Priority.High);

                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                WebErrorLog.Instance.Information($"ContactUs sent");
            }
            catch (OperationCanceledException ex2)
            {
                // A cancellation exception is recorded in the result without being logged. Other
                // exceptions are both logged and recorded.
                ret.AddReturnedValue(ex2);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            // The same result object is returned on success, carrying no error added by this
            // method.
            return ret;
        }
    }
}
