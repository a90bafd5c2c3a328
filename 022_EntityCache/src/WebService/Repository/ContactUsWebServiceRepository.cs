/*
 * Connects the contact-us web service traffic to the entity cache. The constructor attaches three
 * async handlers to the Cache.Context.WebContactUs events, and Dispose detaches them. Read
 * responses and sync batches are mapped into cache rows and saved in bulk; sync batches can also
 * trigger a SyncDone packet. Save responses are applied to cached instances found by guid.
 * AddAndSend works the other way: it maps an item, saves it locally, then sends a save request
 * through the cache. The handlers log exceptions and do not rethrow them, while AddAndSend reports
 * them in the info it returns.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using Serilog;
using PacketParser.Assistance;
using System.Collections.Generic;
using System.Threading;
using EntityCache.Business;
using EntityCache.Mapping.BusinessMappers;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using System.Linq;


namespace EntityCache.WebService.Repository
{
    #region ContactUs
    /// <summary>
    /// Repository for contact-us rows; the base class receives the cache's IContact repository
    /// together with the cache itself.
    /// </summary>
    public class ContactUsWebServiceRepository : WebServiceRepository<ContactUsBusiness>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cache"></param>
        public ContactUsWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.IContact, cache)
        {
            try
            {
                // Cache is set before any handler is attached because every handler reads
                // Cache.ContextGuid, Cache.Source or Cache.SendData.
                Cache = cache;
                Cache.Context.WebContactUs.OnReadResponse += new Func<object, ConnectionEventArgs<WebContactUs>, Task>(ContactUsInstance_OnReadResponse);
                Cache.Context.WebContactUs.OnSync += new Func<object, ConnectionEventArgs<WebContactUs>, Task>(ContactUsInstance_OnSync);
                Cache.Context.WebContactUs.OnSaveResponse += new Func<object, SaveResponseEventArgs, Task>(ContactUsInstance_OnSaveResponse);
            }
            catch (Exception e1)
            {
                // A failure here is only logged, so the object can exist with some handlers not
                // attached.
                Log.Error(e1, "");
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public override void Dispose()
        {
            try
            {
                // Removing with a fresh delegate still detaches the handler because delegate
                // equality compares the target and the method; without this the event keeps a
                // reference to this repository.
                Cache.Context.WebContactUs.OnReadResponse -= new Func<object, ConnectionEventArgs<WebContactUs>, Task>(ContactUsInstance_OnReadResponse);
                Cache.Context.WebContactUs.OnSync -= new Func<object, ConnectionEventArgs<WebContactUs>, Task>(ContactUsInstance_OnSync);
                Cache.Context.WebContactUs.OnSaveResponse -= new Func<object, SaveResponseEventArgs, Task>(ContactUsInstance_OnSaveResponse);
            }
            catch (Exception e1)
            {
                Log.Error(e1, "");
            }
        }


        /// <summary>
        /// SaveResponse
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        async Task ContactUsInstance_OnSaveResponse(object sender, SaveResponseEventArgs e)
        {
            // Null or empty batches return before the monitor is created or a log entry is
            // written.
            if (e.SaveResponses == null)
                return;
            if (e.SaveResponses.Count == 0)
                return;
            using var monitor = new JaegerMonitor();
            try
            {
                LogBusiness.CreateLog(Cache.ContextGuid, $"{nameof(ContactUsInstance_OnSaveResponse)} with Count {e.SaveResponses?.Count} ", "", LogPartEnum.ContactUs);

                if(e?.SaveResponses?.Count > 0)
                {
                    foreach (var resopnse in e.SaveResponses)
                    {
                        // Null responses are skipped.
                        if (resopnse != null)
                        {
                            // -- == Getting instance from the WebServiceCache == -- //
                            var instance = await ContactUsBusiness.GetAsync(Cache.ContextGuid, resopnse.Guid);

                            // A guid with no cached instance is skipped without any log entry; the
                            // token comes from the connection that delivered the responses.
                            if (instance != null)
                            {
                                // -- === set save result to instance === -- //
                                instance.SetSaveResultAsync(resopnse, e.Connection.cancellationToken, 10, "");
                            }
                        }
                    }
                    // Returns after the loop; an OperationCanceledException from the lookups ends
                    // the handler without logging.
                    return;
                }
            }
            catch (OperationCanceledException) { return; }
            catch (Exception e1)
            {
                // -- ==[SHOULD NOT HAPPEN: ERROR] == -- //
                Log.Error(e1, "");
            }
        }


        /// <summary>
        /// ContactUsInstance OnSync
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        async Task ContactUsInstance_OnSync(object sender, ConnectionEventArgs<WebContactUs> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // The log records the batch size with its part number and the total number of
                // parts.
                LogBusiness.CreateLog(Cache.ContextGuid, $"{nameof(ContactUsInstance_OnSync)} with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.ContactUs);
                // A null or empty batch returns before PacketManager is called, so no SyncDone can
                // be sent for that part.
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

                // The mapped rows take the connection's context guid, while lookups in this class
                // use Cache.ContextGuid.
                var dbs = await ContactUsMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData);

                (await ContactUsBusiness.SaveRangeAsync(EnSystem.WebService, e.Connection.cancellationToken, Priority.High, dbs, Cache.Source == ENSource.WebServiceCache)).throwExceptionIfError();

                // An error result from SaveRangeAsync is thrown by throwExceptionIfError and lands
                // in the catch, so a failed save or a cancelled token also skips the SyncDone
                // step.
                if (e.Connection.cancellationToken.IsCancellationRequested)
                    return;

                // PacketManager decides from the part, the total parts and the packet reference
                // id; only when it returns true is a SyncDone packet built and sent.
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                {
                    // The enum-to-enum cast keeps the underlying number, so the ContactUs value of
                    // LogPartEnum must match the intended EntityPart value.
                    var syncDone = Sync.GenerateSyncDone((PacketParser.Entities.EntityPart)LogPartEnum.ContactUs, e.PartitionId);
                    await Cache.SendData(syncDone, Priority.High);
                    LogBusiness.CreateLog(Cache.ContextGuid, $"{nameof(ContactUsInstance_OnSync)} Send SyncDone", "", LogPartEnum.ContactUs);
                }
            }
            catch (Exception e1)
            {
                // -- ==[SHOULD NOT HAPPEN: ERROR] == -- //
                Log.Error(e1, "");
            }
        }

        /// <summary>
        /// Contact us read response
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        async Task ContactUsInstance_OnReadResponse(object sender, ConnectionEventArgs<WebContactUs> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                LogBusiness.CreateLog(Cache.ContextGuid, $"{nameof(ContactUsInstance_OnReadResponse)} with Count {e.ConnectionData?.Count}  ", "", LogPartEnum.ContactUs);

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

                // Uses the same mapping as the sync path.
                var dbs = await ContactUsMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData);
                // Saved at Normal priority, where sync uses High, and the returned result is not
                // checked, so a failed save here leaves no log entry.
                await ContactUsBusiness.SaveRangeAsync(EnSystem.WebService, e.Connection.cancellationToken, Priority.Normal, dbs, Cache.Source == ENSource.WebServiceCache);
            }
            catch (Exception e1)
            {
                // -- ==[SHOULD NOT HAPPEN: ERROR] == -- //
                Log.Error(e1, "");
            }
        }

        /// <summary>
        /// This FUnc is called from the Web Service Framework
        /// </summary>
        /// <param name="item"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfo> AddAndSend(WebContactUs item, CancellationToken token)
        {
            // ret is returned on every path, and errors are recorded in it rather than thrown to
            // the caller.
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                WebErrorLog.Instance.Debug("Sending contactUs... ");

                // -- === Mapping the WebService model to the Cache Model =====  -- //
                var instance = await ContactUsMapper.Instance.MapAsync(Cache.Context.Guid, item);


                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                // If mapping yields null, the local save is skipped, but the request below is
                // still built and sent.
                if (instance != null)
                {
                    // -- == Save it to Web service == -- //
                    // This will be updated from cis
                    await instance.SaveAsync(EnSystem.WebService, token, Priority.High, false);
                }


                // A cancellation seen after the local save returns an error even though the row is
                // already saved.
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                // -- == Send it to CIS == -- //
                var packets = WebContactUs.GenerateSaveRequest(new List<WebContactUs>() { item });

                // The request packet is built from the original item, not from the mapped
                // instance.
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                // Sent at High priority through the cache's connection.
                await Cache.SendData(packets, Priority.High);

                // A cancellation seen here returns an error even though the packet has already
                // been sent.
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                WebErrorLog.Instance.Information("ContactUs sent");

            }
            catch (OperationCanceledException oe)
            {
                // Cancellations are recorded in ret without being logged.
                ret.AddReturnedValue(oe);
            }
            catch (Exception e1)
            {
                // -- ==[SHOULD NOT HAPPEN: ERROR] == -- //
                Log.Error(e1, "");
                // Other exceptions are logged and also recorded in ret.
                ret.AddReturnedValue(e1);
            }

            return ret;
        }
    }
    #endregion
}
