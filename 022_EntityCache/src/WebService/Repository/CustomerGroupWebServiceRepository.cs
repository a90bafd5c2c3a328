/*
 * Receives customer-group data from the web connection and stores it in the local cache, through
 * three handlers on Cache.Context.WebCusGroup. The constructor attaches these handlers and Dispose
 * detaches them. The sync handler saves each chunk of a multi-part sync, and sends a SyncDone
 * packet when the packet manager accepts the part. The read-response handler maps and saves groups
 * without reporting back. The save-request handler saves each group separately and replies with
 * one delivery record per group, linked to the request's packet reference id.
 */
using EntityCache.Business;
using EntityCache.Mapping.BusinessMappers.Customer;
using EntityCache.WebService;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;



namespace EntityCache.WebService.Repository
{
    public class CustomerGroupWebServiceRepository : WebServiceRepository<CusGroupBusiness>
    {
        /// <summary>
        /// The base class receives the customer-group repository from the same cache. Subscribing
        /// here means handlers start running as soon as construction finishes. Failures are logged
        /// rather than thrown, so a partly subscribed instance can still be returned.
        /// </summary>
        public CustomerGroupWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.ICustomerGroup, cache)
        {
            try
            {
                Cache = cache;
                Cache.Context.WebCusGroup.OnReadResponse += CusGroupInstance_OnReadResponse;
                Cache.Context.WebCusGroup.OnSync += CusGroupInstance_OnSync;
                Cache.Context.WebCusGroup.OnSaveRequest += CusGroupInstance_OnSaveRequest;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public override void Dispose()
        {
            try
            {
                // The IsDisposed guard keeps a second Dispose from unsubscribing again or
                // disposing the base twice.
                if (IsDisposed) return;
                Cache.Context.WebCusGroup.OnReadResponse -= CusGroupInstance_OnReadResponse;
                Cache.Context.WebCusGroup.OnSync -= CusGroupInstance_OnSync;
                Cache.Context.WebCusGroup.OnSaveRequest -= CusGroupInstance_OnSaveRequest;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }



        private async Task CusGroupInstance_OnSync(object sender, ConnectionEventArgs<WebCusGroup> e)
        {
            using var _ = new JaegerMonitor($"CusGroupInstance_OnSync");

            // line records how far the handler got, so the catch block can log the last step
            // reached (5, 15, 16 or 18).
            var line = 0;
            try
            {
                LogBusiness.CreateLog(Cache.ContextGuid,
                        $"CusGroupInstance_OnSync with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "",
                        LogPartEnum.CustomerGroup);

                line = 5;
                // This check covers a null argument, null data and an empty list, and all three
                // stop here with a warning.
                if (e?.ConnectionData?.Any() != true)
                {
                    WebErrorLog.Instance.Warning("CustomerGroup sync received but data is null!");
                    return;
                }

                var list = e.ConnectionData.ToList();

                var saveResult = new ReturnedSaveFuncInfo();

                // A HesabYar cache saves the raw web objects directly. Other sources first map
                // them to business objects using the connection's context guid.
                if (Cache.Source == ENSource.HesabYar)
                {
                    saveResult.AddReturnedValue(await CusGroupBusiness.SaveRangeForHesabyarAsync(ContextGuid, list,
                        e.Connection.cancellationToken));
                }
                else
                {

                    // Saved groups are pushed on to the server only when the connection comes from
                    // Accountant.
                    var send2Server = e.Connection.Source == ENSource.Accountant;

                    var destinyList = await CusGroupMapper.Instance
                        .MapListAsync(e.Connection.Context.Guid, list);

                    saveResult.AddReturnedValue(await CusGroupBusiness.SaveRangeAsync(EnSystem.Cache, destinyList, 10, send2Server,
                        Priority.Medium, 10, "", e.Connection.cancellationToken));
                }

                // Cancellation is checked before raising save errors, so a cancelled sync ends
                // quietly instead of throwing.
                if(e.Connection.cancellationToken.IsCancellationRequested)
                    return;
                
                saveResult.throwExceptionIfError();

                if (e.Connection.cancellationToken.IsCancellationRequested)
                    return;
                
                line = 15;
                // SyncDone is sent only when PacketManager returns true for this part, total and
                // reference id. Parts for which it returns false are saved but get no reply.
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts,e.PacketReferenceId, true))
                {
                    line = 16;
                    // The partition id is passed along so the SyncDone matches the partition that
                    // was synced.
                    PacketParser.Packet packet = Sync.GenerateSyncDone(EntityPart.CustomerGroup,e.PartitionId);
                    await Cache.SendData(packet, Priority.Medium);
                    line = 18;
                    LogBusiness.CreateLog(Cache.ContextGuid,
                        $"CusGroupInstance_OnSync Send SyncDone ", "",
                        LogPartEnum.CustomerGroup);
                }
            }
            catch(Exception ex)
            {
                Log.Error(ex, $"Line:{line}");
            }

        }

        private async Task CusGroupInstance_OnReadResponse(object sender, ConnectionEventArgs<WebCusGroup> e)
        {
            using var _ = new JaegerMonitor($"CusGroupInstance_OnReadResponse");

            try
            {
                // This handler refuses connections from Accountant by throwing. The catch block
                // below only logs that exception, so nothing is saved.
                if (e.Connection.Source == ENSource.Accountant)
                {
                    throw new Exception("چرا سرور داره این رویداد رو برای حسابداری میفرسته ؟");
                }

                LogBusiness.CreateLog(Cache.ContextGuid,
                    $"CusGroupInstance_OnSync with Count {e.ConnectionData?.Count}  ", "",
                    LogPartEnum.CustomerGroup);

                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning("CustomerGroup received but data is null!");
                    return;
                }
                
                if (e.ConnectionData == null || !e.ConnectionData.Any())
                {
                    WebErrorLog.Instance.Warning("CustomerGroup received but data is empty!");
                    return;
                }

                var list = e.ConnectionData;

                // Because Accountant connections have already thrown, send2Server is always false
                // at this point, and these saves stay local.
                bool send2Server = e.Connection.Source == ENSource.Accountant;

                var cusGroups = await CusGroupMapper.Instance
                    .MapListAsync(e.Connection.Context.Guid, list);

                // No cancellation token is passed here, unlike the sync and save-request paths.
                await CusGroupBusiness
                    .SaveRangeAsync(EnSystem.Cache, cusGroups, 10, send2Server,
                        Priority.Medium);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task CusGroupInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebCusGroup> e)
        {
            using var _ = new JaegerMonitor($"CusGroupInstance_OnSaveRequest");

            try
            {
                // A non-Accountant cache logs an error here but still goes on to process the
                // request.
                if (Cache.Source != ENSource.Accountant)
                {
                    Log.Error("فراخوانی سیو رکوئست گروه اشخاص در محصولی بغیر از حسابداری");
                }

                LogBusiness.CreateLog(Cache.ContextGuid,
                    $"CusGroupInstance_OnSaveRequest with Count {e.ConnectionData?.Count}  ", "",
                    LogPartEnum.CustomerGroup);

                if (e.ConnectionData == null)
                {
                    WebErrorLog.Instance.Warning("CusGroupInstance_OnSaveRequest received but data is null!");
                    return;
                }
                
                if (e.ConnectionData == null || !e.ConnectionData.Any())
                {
                    WebErrorLog.Instance.Warning("CusGroupInstance_OnSaveRequest received but data is empty!");
                    return;
                }

                WebErrorLog.Instance.Debug($"CusGroupInstance_OnSaveRequest received ....");

                var cusGroups = await CusGroupMapper.Instance
                    .MapListAsync(e.Connection.Context.Guid, e.ConnectionData.ToList());

                if (cusGroups != null && cusGroups.Count > 0)
                {
                    var deliveryList = new List<WebDelivery>();

                    foreach (var webCusGroup in cusGroups)
                    {
                        // send2S depends on the cache's own source, not the connection's. It is
                        // true only when this cache is Accountant.
                        bool send2S = Cache.Source == ENSource.Accountant;

                        // Each group is saved one at a time, so one group's failure is recorded in
                        // its own result and the loop moves on to the rest.
                        var result = await webCusGroup.SaveAsync(
                            system: EnSystem.Cache,
                            send2S, 
                            10, 
                            Priority.Medium, 
                            true,
                            false,
                            token:e.Connection.cancellationToken);

                        // Each delivery record reports success as the opposite of HasError, and
                        // its message is the error text followed by the information text. For
                        // example, three groups with one failing give three records, one of them
                        // with DeliveryStatus false.
                        var item = new WebDelivery
                        {
                            Guid = webCusGroup.Guid,
                            Message = result.GetErrorMessage() + result.GetInformationMessage(),
                            DeliveryStatus = !result.HasError,
                            DeliveryDate = DateTime.Now,
                            ShortMessage = result.GetErrorMessage() + result.GetInformationMessage(),
                            Part = EntityPart.CustomerGroup
                        };
                        deliveryList.Add(item);
                    }

                    if (deliveryList != null && deliveryList.Any())
                    {
                        // All records go back in one response tied to e.PacketReferenceId, which
                        // lets the sender match them to its request.
                        var packetList = WebDelivery.GenerateReadResponse(deliveryList, e.PacketReferenceId);
                        await Cache.SendData(packetList, Priority.Medium);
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
