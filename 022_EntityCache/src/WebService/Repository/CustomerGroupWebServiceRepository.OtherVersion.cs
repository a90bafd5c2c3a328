/*
 * Turns customer-group packets that arrive on Cache.Context.WebCusGroup into saved
 * CusGroupBusiness entities and reports results back through Cache.SendData. The constructor
 * attaches three async handlers and Dispose detaches the same three, so the event source stops
 * reaching this instance. The sync handler saves one partition part and sends a sync-done packet
 * once InstanceOnSyncManagement accepts that part. The read-response handler maps and saves in
 * bulk. The save-request handler saves each group on its own and replies with one delivery record
 * per group, tied to the request's PacketReferenceId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Mapping.BusinessMappers.Customer;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Serilog;

namespace EntityCache.WebService.Repository
{
    public class CustomerGroupWebServiceRepository : WebServiceRepository<CusGroupBusiness>, IDisposable
    {
        /// <summary>
        /// The IsDisposed guard makes repeated calls do nothing. Any exception is logged and
        /// swallowed, so if an unsubscription throws, base.Dispose is not reached.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                Cache.Context.WebCusGroup.OnReadResponse -= CusGroupInstance_OnReadResponse;
                Cache.Context.WebCusGroup.OnSync -= CusGroupInstance_OnSync;
                Cache.Context.WebCusGroup.OnSaveRequest -= CusGroupInstance_OnSaveRequest;
                base.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// The base class gets the customer-group repository from the same cache. A failure while
        /// attaching handlers is only logged, which can leave the instance with some handlers
        /// attached and others not.
        /// </summary>
        public CustomerGroupWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.ICustomerGroup, cache)
        {
            try
            {
                // Cache is set before the handlers are attached because every handler reads it.
                Cache = cache;
                Cache.Context.WebCusGroup.OnReadResponse += CusGroupInstance_OnReadResponse;
                Cache.Context.WebCusGroup.OnSync += CusGroupInstance_OnSync;
                Cache.Context.WebCusGroup.OnSaveRequest += CusGroupInstance_OnSaveRequest;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Handles one part of a partitioned sync: it saves the part, then may announce that the
        /// customer-group sync is complete. Every failure is logged, not rethrown.
        /// </summary>
        private async Task CusGroupInstance_OnSync(object sender, ConnectionEventArgs<WebCusGroup> e)
        {
            using (var monitor = new JaegerMonitor())
            {
                // Holds progress markers 0, 5, 15, 16 and 18, which the catch writes as "Line:n".
                // For example, a save error thrown at the throwExceptionIfError step is logged as
                // Line:5.
                int line = 0;
                try
                {
                    LogBusiness.CreateLog(Cache.ContextGuid, $"CusGroupInstance_OnSync with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.CustomerGroups);
                    line = 5;

                    #region CheckCountSync

                    // The null-conditional chain gives null when e or ConnectionData is null and
                    // false when the list is empty; each of these is not true, so all three cases
                    // return after a warning.
                    if (e?.ConnectionData?.Any() != true)
                    {
                        WebErrorLog.Instance.Warning("CustomerGroup sync received but data is null!"
                        , ""
                        , "CusGroupInstance_OnSync");
                        return;
                    }

                    #endregion

                    // Materialised once, so whichever save branch runs works on the same list.
                    var data = e.ConnectionData.ToList();

                    ReturnedSaveFuncInfo returnedSaveFuncInfo = new ReturnedSaveFuncInfo();

                    // HesabYar sources save the raw web items directly, while every other source
                    // maps them to business entities first.
                    if (Cache.Source == ENSource.HesabYar)
                    {
                        var err = await CusGroupBusiness.SaveRangeForHesabyarAsync(ContextGuid, data, e.Connection.cancellationToken);
                        returnedSaveFuncInfo.AddReturnedValue(err);
                    }
                    else
                    {
                        // Results are forwarded to the server only when this cache runs as the
                        // accounting source.
                        bool send2Server = Cache.Source == ENSource.CityPerformanceSoftwareAccounting;

                        var cen = await CusGroupMapper.Instance.MapListAsync(e.Connection.Context.Guid, data, null, "");
                        var err = await CusGroupBusiness.SaveRangeAsync(EnSystem.SharedEntityCached, cen, send: send2Server, priority: Priority.Max, cancellationToken: e.Connection.cancellationToken);
                        returnedSaveFuncInfo.AddReturnedValue(err);
                    }

                    // Checked before and after raising save errors, so a cancelled connection
                    // neither logs those errors nor sends sync-done.
                    if (e.Connection.cancellationToken.IsCancellationRequested) return;

                    // Turns any collected save error into an exception, which the catch below logs
                    // with the current marker.
                    returnedSaveFuncInfo.throwExceptionIfError();

                    if (e.Connection.cancellationToken.IsCancellationRequested) return;

                    line = 15;

                    // When this returns true for the given part, total and reference id, the
                    // sync-done packet goes out; otherwise the handler ends quietly after saving.
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
                    {
                        line = 16;
                        // The packet is built for EntityPart.CustomerGroups and carries this
                        // event's PartitionId.
                        var packet = Sync.GenerateSyncDone(EntityPart.CustomerGroups, e.PartitionId);
                        await Cache.SendData(packet);
                        line = 18;

                        LogBusiness.CreateLog(Cache.ContextGuid, "CusGroupInstance_OnSync Send SyncDone ", "", LogPartEnum.CustomerGroups);
                    }

                }
                catch (Exception ex)
                {
                    Log.Error(ex, $"Line:{line}");
                }

            }
        }

        /// <summary>
        /// Maps and saves pushed groups without a cancellation token, and the save result is
        /// discarded. A connection whose source is accounting makes it throw at once, and the catch
        /// only logs that.
        /// </summary>
        private async Task CusGroupInstance_OnReadResponse(object sender, ConnectionEventArgs<WebCusGroup> e)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    if (e.Connection.Source == ENSource.CityPerformanceSoftwareAccounting)
                        throw new Exception("چرا سرور داره این رویداد رو برای حسابداری میفرسته ؟");

                    LogBusiness.CreateLog(Cache.ContextGuid, $"CusGroupInstance_OnSync with Count {e.ConnectionData?.Count}  ", "", LogPartEnum.CustomerGroups);
                    #region CheckCountSync

                    // Null and empty data are checked separately so the warning says which case
                    // occurred.
                    if (e.ConnectionData == null)
                    {
                        WebErrorLog.Instance.Warning("CustomerGroup received but data is null!"
                        , ""
                        , "CusGroupInstance_OnReadResponse");
                        return;
                    }

                    if (e.ConnectionData?.Any() == false)
                    {
                        WebErrorLog.Instance.Warning("CustomerGroup received but data is empty!"
                            , ""
                            , "CusGroupInstance_OnReadResponse");
                        return;
                    }
                    #endregion

                    var data = e.ConnectionData;

                    // Unlike the connection check above, this reads the cache's own source.
                    bool send2Server = Cache.Source == ENSource.CityPerformanceSoftwareAccounting;

                    var CusGroup = await CusGroupMapper.Instance.MapListAsync(e.Connection.Context.Guid, data, null, "");
                    await CusGroupBusiness.SaveRangeAsync(EnSystem.SharedEntityCached, CusGroup, send: send2Server, priority: Priority.Max);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        /// <summary>
        /// Saves each requested group and answers with per-group delivery results. A non-accounting
        /// cache logs an error but still processes the request.
        /// </summary>
        private async Task CusGroupInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebCusGroup> e)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {

                    if (Cache.Source != ENSource.CityPerformanceSoftwareAccounting)
                        Log.Error("فراخوانی سیو رکوئست گروه اشخاص در محصولی بغیر از حسابداری");

                    LogBusiness.CreateLog(Cache.ContextGuid, $"CusGroupInstance_OnSaveRequest with Count {e.ConnectionData?.Count}  ", "", LogPartEnum.CustomerGroups);

                    #region CheckCountSync

                    if (e.ConnectionData == null)
                    {
                        WebErrorLog.Instance.Warning("CusGroupInstance_OnSaveRequest received but data is null!"
                        , ""
                        , "CusGroupInstance_OnSaveRequest");
                        return;
                    }

                    if (e.ConnectionData?.Any() == false)
                    {
                        WebErrorLog.Instance.Warning("CusGroupInstance_OnSaveRequest received but data is empty!"
                            , ""
                            , "CusGroupInstance_OnSaveRequest");
                        return;
                    }
                    #endregion

                    WebErrorLog.Instance.Debug("CusGroupInstance_OnSaveRequest received ...."
                       , ""
                       , "CusGroupInstance_OnSaveRequest");

                    // Groups are saved one at a time below, so every group gets its own result and
                    // delivery record.
                    var CusGroup = await CusGroupMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData.ToList(), null, "");
                    if (CusGroup != null && CusGroup.Count > 0)
                    {
                        List<WebDelivery> deliveryList = new List<WebDelivery>();
                        foreach (var item in CusGroup)
                        {
                            bool send2Server = Cache.Source == ENSource.CityPerformanceSoftwareAccounting;
                            var result = await item.SaveAsync(EnSystem.SharedEntityCached, send2Server, priority: Priority.Max, cancellationToken: e.Connection.cancellationToken);

                            // The message joins the error and information text, and DeliveryStatus
                            // is true only when the save reported no error; DeliveryDate uses
                            // local time.
                            var webDelivery = new WebDelivery()
                            {
                                Guid = item.Guid,
                                Message = result.GetErrorMessage() + result.GetInformationMessage(),
                                DeliveryStatus = !result.HasError,
                                DeliveryDate = DateTime.Now,
                                ShortMessage = result.GetErrorMessage() + result.GetInformationMessage(),
                                Part = EntityPart.CustomerGroups
                            };
                            deliveryList.Add(webDelivery);
                        }
                        // The list is never null here, and because the mapped list was non-empty
                        // it holds one entry per group.
                        if (deliveryList != null && deliveryList.Any())
                        {
                            // The reply carries the request's PacketReferenceId so it can be
                            // matched to that request.
                            var mp = WebDelivery.GenerateReadResponse(deliveryList, e.PacketReferenceId);
                            await Cache.SendData(mp);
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
}
