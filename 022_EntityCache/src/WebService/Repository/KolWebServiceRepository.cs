/*
 * Keeps the local Kol records in step with a web connection by handling four events raised by
 * Cache.Context.WebKol: bulk deletes, sync batches, read responses and save requests. The
 * constructor attaches the handlers and Dispose detaches them before calling the base Dispose, so
 * an instance keeps receiving events until it is disposed. The delete and sync handlers store the
 * batch, then ask InstanceOnSyncManagement.PacketManager whether to answer for this part, and if
 * so send a completion packet through Cache.SendData. Save requests are saved entity by entity and
 * answered with a delivery list, while read responses are saved with no reply. Every handler
 * catches its own exceptions and logs them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.WebService.Repository;
using EntityCache.WebService.Repository.Accounting;

using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Exceptions;
using Serilog;
using PacketParser.BusinessLayer;



namespace EntityCache.WebService.Repository
{
    /// <summary>
    /// Repository for KolBusiness whose work happens in event handlers; Cache.Source decides which
    /// save path and flags each handler uses.
    /// </summary>
    public class KolWebServiceRepository : WebServiceRepository<KolBusiness>, IDisposable
    {
        /// <summary>
        /// Returns at once when already disposed, so a second call neither unsubscribes again nor
        /// reaches base.Dispose; any exception is logged and not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                Cache.Context.WebKol.OnReadResponse -= KolInstance_OnReadResponse;

                Cache.Context.WebKol.OnSync -= KolInstance_OnSync;

                Cache.Context.WebKol.OnDeleteRequest -= KolInstance_OnDeleteRequest;

                Cache.Context.WebKol.OnSaveRequest -= KolInstance_OnSaveRequest;

                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        /// <summary>
        /// Hands the cache's IKol repository to the base and subscribes the four handlers; an
        /// exception while subscribing is only logged, so some handlers may stay attached without
        /// the rest.
        /// </summary>
        public KolWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.IKol, cache)
        {
            try
            {
                // Cache must be assigned before any handler is attached, because every handler reads
                // Cache.
                this.Cache = cache;

                Cache.Context.WebKol.OnReadResponse += KolInstance_OnReadResponse;

                Cache.Context.WebKol.OnSync += KolInstance_OnSync;

                Cache.Context.WebKol.OnDeleteRequest += KolInstance_OnDeleteRequest;

                Cache.Context.WebKol.OnSaveRequest += KolInstance_OnSaveRequest; ;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task KolInstance_OnDeleteRequest(object arg1, ConnectionEventArgs<Guid> e)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor();


            try
            {
                // The null-conditional Count keeps this log call from throwing when no data
                // arrived; the null case is then handled just below.
                LogBusiness.CreateLog(Cache.ContextGuid, $"KolInstance_OnDelete with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.Kol);


                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning($"KolInstance Ondelete received but data is null!");
                    return;

                }


                if (e.ConnectionData is null || !e.ConnectionData.Any())
                {
                    WebErrorLog.Instance.Warning($"KolInstance Ondelete received but data is empty!");
                    return;
                }


                // Deletes the received Guids in the connection's context; throwExceptionIfError
                // turns a failed result into an exception, so the catch logs it and no delete
                // response is sent for this part.
                var ret = await KolBusiness.DeleteRangeAsync(e.Connection.ContextGuid, e.ConnectionData); ret.throwExceptionIfError();


                // PacketManager gets the part number, total part count and packet reference, and
                // the delete response for this partition is sent only when it returns true; each
                // call sends at most one response.
                var shouldContinue = InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true);
                if (shouldContinue)
                {
                    var respPacket = Sync.GenerateDeleteResponse(EntityPart.Kol, e.PartitionId);
                    await Cache.SendData(respPacket, Priority.Normal);

                    LogBusiness.CreateLog(Cache.ContextGuid
                        , $"KolInstance_Ondelete Send SyncDone ", "", LogPartEnum.Kol);

                }




            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }

        }





        /// <summary>
        ///  
        /// در مرحله اول ابتدا نوع متد نمایش داده شده  
        /// سعی در مپ کردن و ذخیره اطلاعات را. 
        /// جواب را به سمت دیگر ارسال میکنیم .در صورت نیاز
        /// </summary>
        ///
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private async Task KolInstance_OnSync(object sender, ConnectionEventArgs<WebKol> e)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor();

            // Records the last step reached so the catch block can report where a failure
            // happened; 2 and 3 are set one after the other, so 3 means the data checks passed.
            int line = 0;

            var ret = new ReturnedSaveFuncInfo();

            try
            {
                LogBusiness.CreateLog(Cache.ContextGuid
                    , $"KolInstance_OnSync with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.Kol);
                line = 1;
                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning($"KolInstance sync received but data is null!");
                    return;
                }

                if (e.ConnectionData is null || !e.ConnectionData.Any())
                {
                    WebErrorLog.Instance.Warning($"KolInstance sync received but data is empty!");
                    return;
                }
                line = 2;
                line = 3;
                var list = e.ConnectionData.ToList();
                line = 4;

                // HesabYar sources save the raw WebKol list as it is; every other source maps it
                // to KolBusiness first.
                if (Cache.Source == ENSource.HesabYar)
                {
                    ret.AddReturnedValue(await KolBusiness.SaveRangeForHesabyarAsync(e.Connection.ContextGuid, list, e.Connection.cancellationToken));

                }
                else
                {
                    line = 5;
                    // Only an Accounting source passes the saved entities on to the server.
                    var sendToServer = Cache.Source == ENSource.Accounting;

                    line = 6;
                    List<KolBusiness> businessList = await KolMapper.Instance.MapListAsync(e.Connection.Context.Guid, list);
                    line = 7;
                    // Unlike OnReadResponse, this call always passes true in the position where
                    // OnReadResponse passes its updateAccount flag.
                    ret.AddReturnedValue(await KolBusiness.SaveRangeAsync(EnSystem.Basic, businessList, sendToServer, Priority.Normal, true, 10, true, e.Connection.cancellationToken));
                }

                // On cancellation the handler returns before the error check at the end, so
                // neither a SyncDone packet nor a save error is logged or sent.
                if (e.Connection.cancellationToken.IsCancellationRequested)
                    return;

                line = 8;




                // SyncDone is sent only for an error-free save; with errors nothing is sent and
                // the throw below leads to a log entry carrying the line value, for example 8.
                if (!ret.HasError)
                {
                    var shouldContinue = InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true);
                    if (shouldContinue)
                    {
                        var respPacket = Sync.GenerateSyncDone(EntityPart.Kol, e.PartitionId);
                        line = 9;
                        await Cache.SendData(respPacket, Priority.Normal);

                        LogBusiness.CreateLog(Cache.ContextGuid
                            , $"KolInstance_OnSync Send SyncDone ", "", LogPartEnum.Kol);
                        line = 10;
                    }


                }



                // Raises the collected save errors so that the catch logs them with the step
                // number.
                ret.throwExceptionIfError();


            }
            catch (Exception ex)
            {
                Log.Error(ex, $"The Line Number oF Error  Has : {line}");
            }



        }

        /// <summary>
        ///  
        /// در مرحله اول ابتدا نوع متد نمایش داده شده  
        /// سعی در مپ کردن و ذخیره اطلاعات را. 
        /// جواب را به سمت دیگر ارسال میکنیم .در صورت نیاز
        /// </summary>
        ///
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private async Task KolInstance_OnReadResponse(object sender, ConnectionEventArgs<WebKol> e)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor();


            try
            {
                LogBusiness.CreateLog(Cache.ContextGuid, $"KolInstance_OnSync with Count {e.ConnectionData?.Count}  ", "", LogPartEnum.Kol);
                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning($"KolInstance received but data is null!");
                    return;
                }
                else if (e.ConnectionData is null || !e.ConnectionData.Any())
                {
                    WebErrorLog.Instance.Warning($"KolInstance received but data is empty!");
                    return;
                }

                List<WebKol> list = e.ConnectionData.ToList();

                // The two flags are always opposite: an Accounting source sends to the server
                // without updating the account, and any other source updates the account without
                // sending.
                var updateAccount = Cache.Source != ENSource.Accounting;
                var sendToServer = Cache.Source == ENSource.Accounting;

                // The connection context's Guid is passed so the mapper resolves the entities for
                // that context.
                List<KolBusiness> businessList = await KolMapper.Instance.MapListAsync(e.Connection.Context.Guid, list);

                // A failed save is raised and then logged below; nothing is sent back.
                (await KolBusiness.SaveRangeAsync(EnSystem.Basic, businessList, sendToServer, Priority.Normal, updateAccount, 10, true, e.Connection.cancellationToken)).throwExceptionIfError();



            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }


        }


        private async Task KolInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebKol> e)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor();


            try
            {
                // A non-Accounting source is only logged as an error here; the request is still
                // processed and answered.
                if (Cache.Source != ENSource.Accounting)
                {
                    Log.Error("فراخوانی سیو رکوئست حساب کل در محصولی بغیر از حسابداری");
                }

                LogBusiness.CreateLog(Cache.ContextGuid, $"KolInstance_OnSaveRequest with Count {e.ConnectionData?.Count}  ", "", LogPartEnum.Kol);
                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning($"KolInstance_OnSaveRequest received but data is null!");
                    return;
                }
                else if (e.ConnectionData is null || !e.ConnectionData.Any())
                {
                    WebErrorLog.Instance.Warning($"KolInstance_OnSaveRequest received but data is empty!");
                    return;
                }

                WebErrorLog.Instance.Debug($"KolInstance_OnSaveRequest received ....");
                // The whole list is mapped in one call before any save, so an exception from the
                // mapper leaves every entity unsaved and no delivery reply is sent.
                List<KolBusiness> businessList = await KolMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData.ToList());


                if (businessList != null && businessList.Count > 0)
                {

                    List<WebDelivery> deliveryList = new List<WebDelivery>();
                    // Each entity is saved on its own so it gets its own delivery record; an error
                    // reported in rs does not stop the loop, though an exception thrown by
                    // SaveAsync ends it and nothing is sent.
                    foreach (KolBusiness webKol in businessList)
                    {
                        // These flags do not change between iterations; they follow the same
                        // Source rule as in OnReadResponse.
                        var updateAccount = Cache.Source != ENSource.Accounting;
                        var sendToServer = Cache.Source == ENSource.Accounting;
                        var rs = await webKol.SaveAsync(EnSystem.Basic, true, updateAccount, 10, e.Connection.cancellationToken, Priority.Normal, sendToServer);
                        // Message and ShortMessage both hold the error text followed by the
                        // information text, and DeliveryStatus is true only when rs has no error.
                        var result = new WebDelivery
                        {
                            Guid = webKol.Guid,
                            Message = rs.GetErrorMessage() + rs.GetInformationMessage(),
                            DeliveryStatus = rs.HasError == false,
                            DeliveryDate = DateTime.Now,
                            ShortMessage = rs.GetErrorMessage() + rs.GetInformationMessage(),
                            Part = EntityPart.Kol

                        };

                        deliveryList.Add(result);
                    }

                    if (deliveryList != null && deliveryList.Any())
                    {
                        // The reply carries the request's PacketReferenceId so the sender can
                        // match each delivery to its request; one packet answers the whole batch.
                        var deliveryResponsePacket = WebDelivery.GenerateReadResponse(deliveryList, e.PacketReferenceId);

                        await Cache.SendData(deliveryResponsePacket, Priority.Normal);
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
