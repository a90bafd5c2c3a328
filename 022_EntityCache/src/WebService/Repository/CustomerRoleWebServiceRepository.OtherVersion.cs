/*
 * Keeps customer roles in step between the web service connection and the local cache by reacting
 * to three events from the cache context. The constructor subscribes the handlers and Dispose
 * removes them. Sync and read-response packets are mapped into business objects and saved as a
 * batch. A sync may also end with a sync-done packet. Save requests are accepted only when the
 * cache source is Accounting; each role is saved on its own and a per-record delivery report is
 * sent back.
 */
using EntityCache.Business.Customers;
using EntityCache.Mapping.BusinessMappers.Customer;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.WordPress;
using PacketParser.EventArgs;
using PacketParser.JobContainers.CustomDataModel;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.WebService.Repository
{
    public class CustomerRoleWebServiceRepository : WebServiceRepository<CustomerRoleBusiness>
    {
        /// <summary>
        /// The base class gets the customer-role cache repository. Any failure while subscribing is
        /// logged and swallowed, so the object can exist with no handlers attached.
        /// </summary>
        public CustomerRoleWebServiceRepository(ClsCache cache) : base(cache.CacheRepository.CustomerRole, cache)
        {
            try
            {
                Cache = cache;
                Cache.Context.CustomerRole.OnReadResponse += CusRoleInstance_OnReadResponse;
                Cache.Context.CustomerRole.OnSync += CusRoleInstance_OnSync;
                Cache.Context.CustomerRole.OnSaveRequest += CusRoleInstance_OnSaveRequest;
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
                // A second Dispose returns here, so handlers are not detached twice and
                // base.Dispose is not run again.
                if (IsDisposed)
                    return;

                // Handlers are detached before Cache is cleared, because detaching goes through Cache;
                // this also stops the context from keeping this repository alive.
                if (Cache.Context.CustomerRole != null)
                {
                    Cache.Context.CustomerRole.OnReadResponse -= CusRoleInstance_OnReadResponse;
                    Cache.Context.CustomerRole.OnSync -= CusRoleInstance_OnSync;
                    Cache.Context.CustomerRole.OnSaveRequest -= CusRoleInstance_OnSaveRequest;
                }

                Cache = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task CusRoleInstance_OnSync(object sender, ConnectionEventArgs<WebCustomerRole> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // A null collection makes the expression yield true through the null-coalescing
                // default, so null and empty input are both just warned about.
                if (!e.ConnectionData?.Any() ?? true)
                {
                    WebErrorLog.Instance.Warning("Customer Role sync received but data is empty!");
                    return;
                }

                var customerRoles = e.ConnectionData.ToList();
                // Saved roles are pushed on to the server only when this cache runs as Accounting.
                var send2Server = Cache.Source == ENSource.Accounting;
                var mappedData = await CustomerRoleMapper.Instance.MapListAsync(e.Connection.Context.Guid, customerRoles, null);
                var returnedData = await CustomerRoleBusiness.SaveRangeAsync(EnSystem.WebService, e.Connection.cancellationToken, mappedData, send2Server, null);
                // Cancellation is checked before the save result is inspected, so a cancelled save
                // exits quietly instead of raising its errors.
                if (e.Connection.cancellationToken.IsCancellationRequested)
                    return;

                returnedData.throwExceptionIfError();
                if (e.Connection.cancellationToken.IsCancellationRequested)
                    return;

                // PacketManager receives this part's number, the total part count and the packet
                // reference. The sync-done packet is sent only when it returns true.
                if (PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                {
                    var doneResult = Sync.GenerateSyncDone(EntityPart.Customer_Role, e.PartitionId);
                    await Cache.SendData(doneResult, Priority.Low);
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task CusRoleInstance_OnReadResponse(object sender, ConnectionEventArgs<WebCustomerRole> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (!e.ConnectionData?.Any() ?? true)
                {
                    WebErrorLog.Instance.Warning("Customer Role received but data is empty!");
                    return;
                }

                var customerRoles = e.ConnectionData.ToList();
                var mappedData = await CustomerRoleMapper.Instance.MapListAsync(e.Connection.Context.Guid, customerRoles, null);
                var send2Server = (Cache.Source == ENSource.Accounting);
                // Unlike the sync handler, the result is not inspected here and no sync-done
                // packet is sent.
                await CustomerRoleBusiness.SaveRangeAsync(EnSystem.WebService, e.Connection.cancellationToken, mappedData, send2Server, null);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task CusRoleInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebCustomerRole> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // A non-Accounting source raises this exception, which the catch below logs, so
                // nothing is saved or answered.
                if (Cache.Source != ENSource.Accounting)
                    throw new Exception("فراخوانی سیو رکوئست عنوان اشخاص در محصولی بغیر از حسابداری");

                // The extra null-conditional on e also covers a null event argument.
                if (!e?.ConnectionData?.Any() ?? true)
                {
                    WebErrorLog.Instance.Warning("CusRoleInstance_OnSaveRequest received but data is null or empty!");
                    return;
                }

                var data = await CustomerRoleMapper.Instance.MapListAsync(e.Connection.Context.Guid, e.ConnectionData.ToList(), null);
                if (data == null || !data.Any())
                    throw new Exception("data was exists but mapped data is empty!");

                var deliveryResultList = new List<WebDelivery>();
                foreach (var item in data)
                {
                    // Records are saved one at a time, so each one gets its own delivery entry;
                    // saveCounterPart follows the connection's source, not Cache.Source.
                    var result = await item.SaveAsync(EnSystem.WebService, e.Connection.cancellationToken
                                                    , saveCounterPart: e.Connection.Source == ENSource.Accounting);

                    // Message and ShortMessage carry the same text: the error messages followed by
                    // the information messages. DeliveryStatus is true only when the save reported
                    // no error.
                    var deliveryResult = new WebDelivery
                    {
                        Guid = item.Guid,
                        Message = result.GetErrorMessage() + result.GetInformationMessage(),
                        DeliveryStatus = !result.HasError,
                        DeliveryDate = DateTime.Now,
                        ShortMessage = result.GetErrorMessage() + result.GetInformationMessage(),
                        Part = EntityPart.Customer_Role
                    };
                    deliveryResultList.Add(deliveryResult);
                }

                // The list is non-empty whenever mapping produced items, since each item adds one
                // entry.
                if (deliveryResultList?.Any() ?? false)
                {
                    // The request's PacketReferenceId is attached so the response can be matched
                    // to the save request it answers.
                    var sendResult = WebDelivery.GenerateReadResponse(deliveryResultList, e.PacketReferenceId);
                    await Cache.SendData(sendResult, Priority.Low);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
