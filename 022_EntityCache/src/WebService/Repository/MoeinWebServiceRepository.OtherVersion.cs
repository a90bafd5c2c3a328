/*
 * Keeps the local Moein cache in step with the web service by handling four events raised by
 * Cache.Context.WebMoein: read responses, sync batches, delete batches and save requests. The
 * constructor subscribes all four handlers and Dispose removes them before the base disposal, so
 * the handlers only run between those two calls. Sync and delete batches arrive in parts, and
 * after each stored or removed part InstanceOnSyncManagement.PacketManager decides whether a
 * completion packet goes back through Cache.SendData. Save requests are stored item by item and
 * answered with one delivery record per item. Each handler catches and logs its own exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser;
using PacketParser.EventArgs;
using PacketParser.Entities;
using PacketParser.Assistance;
namespace EntityCache.WebService.Repository
{
    /// <summary>
    /// The generic base is given the Moein business repository taken from the cache, and the
    /// handlers below read the shared Cache.Context.WebMoein source that this class subscribes to.
    /// </summary>
    public class MoeinWebServiceRepository : WebServiceRepository<MoeinBusiness>, IDisposable
    {
        public override void Dispose()
        {
            try
            {
                // A second Dispose call returns here, so base.Dispose runs only once.
                if (IsDisposed)
                    return;
        
                // The four handlers removed here must match the four added in the constructor, or
                // the shared WebMoein source would keep calling into a disposed repository.
                Cache.Context.WebMoein.OnReadResponse -= MoeinInstance_OnReadResponse;
                Cache.Context.WebMoein.OnSync -= MoeinInstance_OnSync;
                Cache.Context.WebMoein.OnDeleteRequest -= MoeinInstance_OnDeleteRequest;
                Cache.Context.WebMoein.OnSaveRequest -= MoeinInstance_OnSaveRequest;
                base.Dispose();
            }
            catch (Exception exception)
            {
                // Failures while unsubscribing or disposing are logged and not rethrown, so
                // Dispose does not throw from these steps.
                Serilog.Log.Error(exception, "");
            }
        }


        public MoeinWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.IMoein, cache)
        {
            try
            {
                // Cache is set before subscribing because every handler reads it as soon as an
                // event fires.
                Cache = cache;
                Cache.Context.WebMoein.OnReadResponse += MoeinInstance_OnReadResponse;
                Cache.Context.WebMoein.OnSync += MoeinInstance_OnSync;
                Cache.Context.WebMoein.OnDeleteRequest += MoeinInstance_OnDeleteRequest;
                Cache.Context.WebMoein.OnSaveRequest += MoeinInstance_OnSaveRequest;

            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        private async Task MoeinInstance_OnDeleteRequest(object sender, ConnectionEventArgs<Guid> e)
        {
            using (new JaegerMonitor())
                try
                {
                    // The count is read with ?. so a null payload is still logged before the null
                    // check below rejects it.
                    LogBusiness.CreateLog(Cache.ContextGuid, $"MoeinInstance_OnDelete with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.SynBoodjeTafsil);

                    if (e.ConnectionData == null)
                    {
                        WebErrorLog.Instance.Warning("MoeinInstance Ondelete received but data is null!");
                        return;
                    }

                    // Null was already handled above, so this branch only catches an empty
                    // collection.
                    if (!(e.ConnectionData?.Any() ?? false))
                    {
                        WebErrorLog.Instance.Warning("MoeinInstance Ondelete received but data is empty!");
                        return;
                    }

                    (await MoeinBusiness.DeleteRangeAsync(e.Connection.ContextGuid, e.ConnectionData)).throwExceptionIfError();

                    // Reaching this point means the delete reported no error, since
                    // throwExceptionIfError would have jumped to the catch. The response is sent
                    // only when PacketManager returns true for this part, part count and reference
                    // id; otherwise this part gets no reply.
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                    {
                        // The delete response carries the same partition id as the incoming part,
                        // so the sender can match it.
                        Packet dataForRequest = Sync.GenerateDeleteResponse(EntityPart.WebMoeinGroupNew, e.PartitionId);
                        await Cache.SendData(dataForRequest);
                        LogBusiness.CreateLog(Cache.ContextGuid, "MoeinInstance_Ondelete Send SyncDone ", "", LogPartEnum.SynBoodjeTafsil);
                    }
                }
                catch (Exception exception)
                {
                    Serilog.Log.Error(exception, "");
                }
        }

        private async Task MoeinInstance_OnSync(object sender, ConnectionEventArgs<WebMoein> e)
        {
            using (new JaegerMonitor())
            {
                // Breadcrumb for the catch block, which logs it as "#Line_n"; for example, a
                // failure thrown by SaveRangeAsync is logged as #Line_7.
                int line = 0;
                // The token is taken before the try so the catch can still test it; with no event
                // or connection, new(true) builds a token that is already cancelled, so such
                // errors are not logged.
                var token = e?.Connection?.cancellationToken ?? new(true);
                try
                {     line = 1;
                    LogBusiness.CreateLog(Cache.ContextGuid, $"MoeinInstance_OnSync with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.SynBoodjeTafsil);
                    line = 2;
                    if (e.ConnectionData == null)
                    {
                        WebErrorLog.Instance.Warning("MoeinInstance sync received but data is null!");
                        return;
                    }

                    line = 3;
                    if (!(e.ConnectionData?.Any() ?? false))
                    {
                        WebErrorLog.Instance.Warning("MoeinInstance sync received but data is empty!");
                        return;
                    }
                    line = 4;
                    var entityList = e.ConnectionData.ToList();

                    line = 5;
                    // The two flags are always opposite: with an Accounting source, updateAccount
                    // is false and sendToServer is true; with any other source it is the reverse.
                    var updateAccount = Cache.Source != ENSource.Accounting;

                    line = 6;
                    var sendToServer = Cache.Source == ENSource.Accounting;

                    line = 7;
                    var result = await MoeinBusiness.SaveRangeAsync(e.Connection.Context.Guid, EnSystem.Accounting, entityList, updateAccount, sendToServer, e.Connection.cancellationToken);
                    // Cancellation is checked before throwExceptionIfError, so a cancelled save
                    // returns quietly with no error log and no SyncDone packet.
                    if (e.Connection.cancellationToken.IsCancellationRequested)
                        return;

                    result.throwExceptionIfError();
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                    {
                        Packet dataForRequest = Sync.GenerateSyncDone(EntityPart.WebMoeinGroupNew, e.PartitionId);
                        line = 8;
                        await Cache.SendData(dataForRequest);
                        line = 9;
                        LogBusiness.CreateLog(Cache.ContextGuid, "MoeinInstance_OnSync Send SyncDone ", "", LogPartEnum.SynBoodjeTafsil);
                        line = 10;
                    }
                }
                catch (Exception exception)
                {
                    // Exceptions raised after cancellation was requested are dropped without
                    // logging.
                    if (!token.IsCancellationRequested)
                        Serilog.Log.Error(exception, $"#Line_{line}");
                }
            }
        }

        /// <summary>
        /// Unlike the sync handler, this one maps the list before saving, ignores the save result
        /// and sends no reply.
        /// </summary>
        private async Task MoeinInstance_OnReadResponse(object sender, ConnectionEventArgs<WebMoein> e)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    LogBusiness.CreateLog(Cache.ContextGuid, $"MoeinInstance_OnSync with Count {e.ConnectionData?.Count}  ", "", LogPartEnum.SynBoodjeTafsil);
                    if (e.ConnectionData == null)
                    {
                        WebErrorLog.Instance.Warning("MoeinInstance received but data is null!");
                        return;
                    }

                    if (!(e.ConnectionData?.Any() ?? false))
                    {
                        WebErrorLog.Instance.Warning("MoeinInstance received but data is empty!");
                        return;
                    }
                    var entityList = e.ConnectionData.ToList();

                    var updateAccount = Cache.Source != ENSource.Accounting;
                    var sendToServer = Cache.Source == ENSource.Accounting;
                    // Mapping runs on the same entityList that is then passed to SaveRangeAsync.
                    await MoeinMapper.Instance.MapListAsync(e.Connection.Context.Guid, entityList);
                    await MoeinBusiness.SaveRangeAsync(e.Connection.Context.Guid, EnSystem.Accounting, entityList, updateAccount, sendToServer, e.Connection.cancellationToken);
                }
                catch (Exception exception)
                {
                    Serilog.Log.Error(exception, "");
                }
            }
        }

        private async Task MoeinInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebMoein> e)
        {
            using (new JaegerMonitor())
                try
                {
                    // A call from a non-Accounting source is only logged as an error; processing
                    // still continues.
                    if (Cache.Source != ENSource.Accounting)
                        Serilog.Log.Error("فراخوانی سیو رکوئست حساب معین در محصولی بغیر از حسابداری");
                    LogBusiness.CreateLog(Cache.ContextGuid, $"MoeinInstance_OnSaveRequest with Count {e.ConnectionData?.Count}  ", "", LogPartEnum.SynBoodjeTafsil);

                    if (e.ConnectionData == null)
                    {
                        WebErrorLog.Instance.Warning("MoeinInstance_OnSaveRequest received but data is null!");
                        return;
                    }

                    if (!(e.ConnectionData?.Any() ?? false))
                    {
                        WebErrorLog.Instance.Warning("MoeinInstance_OnSaveRequest received but data is empty!");
                        return;
                    }
                    WebErrorLog.Instance.Information("MoeinInstance_OnSaveRequest received ....");

                    if (e?.ConnectionData?.Any() == true)
                    {
                        var lstWebDelivery = new List<WebDelivery>();
                        foreach (var item in e.ConnectionData.ToList())
                        {
                            // Each item is mapped with the repository's ContextGuid and saved on
                            // its own, using the same account and server flags as the sync
                            // handler.
                            var mapItem = await MoeinMapper.Instance.MapAsync(ContextGuid, item);
                            var result = await mapItem.SaveAsync(EnSystem.Accounting, Cache.Source != ENSource.Accounting, Cache.Source == ENSource.Accounting);

                            // Relations are saved only when the item has any, and their result is
                            // merged into the item's result so its delivery record covers both.
                            if(item?.TafsilGroupRelationList?.Any() == true)
                            {
                               var Relations = await MoeinTafsilGroupRelationMapper.Instance.MapListAsync(e.Connection.Context.Guid, item.TafsilGroupRelationList, new List<MoeinTafsilGroupRelationsBusiness>());
                               
                                var resultRelations= await MoeinTafsilGroupRelationsBusiness.SaveRangeAsync(Relations);
                                result.AddReturnedValue(resultRelations);    
                            }

                            // One delivery per item, keyed by the item's Guid; Message and
                            // ShortMessage hold the same error plus information text, and
                            // DeliveryStatus is true only when the merged result has no error.
                            var entity = new WebDelivery()
                            {
                                Guid = item.Guid,
                                Message = result.GetErrorMessage()+ result.GetInformationMessage(),
                                DeliveryStatus = !result.HasError,
                                DeliveryDate = DateTime.Now,
                                ShortMessage = result.GetErrorMessage() + result.GetInformationMessage(),
                                Part = EntityPart.WebMoeinGroupNew,
                            };
                            lstWebDelivery.Add(entity);
                        }

                        if (lstWebDelivery != null && lstWebDelivery.Any())
                        {
                            // All deliveries go back in one read response carrying the request's
                            // PacketReferenceId, so the sender can pair them with its request.
                            var packetList = WebDelivery.GenerateReadResponse(lstWebDelivery, e.PacketReferenceId);
                            await Cache.SendData(packetList);
                        }
                    }
                }
                catch (Exception exception)
                {
                    // An exception on any item ends the loop early, so no delivery records are
                    // sent for that request, including those for items already saved.
                    Serilog.Log.Error(exception, "");
                }
        }
    }
}
