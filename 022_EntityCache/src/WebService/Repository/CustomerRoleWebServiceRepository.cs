/*
 * Receives customer-role data from the cache's connection context through three event handlers,
 * maps each batch of WebCustomerRole items to CustomerRoleBusiness objects with
 * CustomerRoleMapper, and saves them. Sync and read responses both save the mapped list as one
 * range. After a successful save, sync may also ask the server for further packets. Save requests
 * are served only when the cache source is Accounting: each role is saved on its own, and a
 * delivery report for every role is sent back. The constructor attaches the handlers and Dispose
 * detaches them; every handler logs its failures instead of rethrowing them.
 */
using EntityCache.Business.Customers;
using EntityCache.Mapping.BusinessMappers.Customer;
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.Entities.WordPress;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.WebService.Repository
{
    public class CustomerRoleWebServiceRepository : WebServiceRepository<CustomerRoleBusiness>
    {
        /// <summary>
        /// The base class receives the customer-role cache repository. If subscribing throws
        /// partway, the error is only logged, so the object is still built with whichever handlers
        /// were attached before the failure.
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
                Serilog.Log.Error(ex, "");
            }
        }

        public override void Dispose()
        {
            try
            {
                // Returns early on a repeated call, before the code below touches Cache, which
                // this method sets to null.
                if (IsDisposed)
                    return;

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
                Serilog.Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Handles one sync packet of a possibly multi-part transfer. A batch is saved first, and
        /// the server is asked for more only after that save succeeds.
        /// </summary>
        private async Task CusRoleInstance_OnSync(object sender, ConnectionEventArgs<WebCustomerRole> e)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // A null or empty batch is only logged. Nothing is saved and no sync-done
                    // packet is sent for it.
                    if (e.ConnectionData == null)
                    {
                        WebErrorLog.Instance.Warning("Customer Role sync received but data is null!");
                        return;
                    }

                    if (!e.ConnectionData.Any())
                    {
                        WebErrorLog.Instance.Warning("Customer Role sync received but data is empty!");
                        return;
                    }

                    var data = e.ConnectionData.ToList();
                    bool send2Server = e.Connection.Source == ENSource.Accounting;
                    var cusRole = await CustomerRoleMapper.Instance.MapListAsync(contextGuid: e.Connection.Context.Guid, source: data).ConfigureAwait(false);
                    // اگر نوع دستگاه حسابداری باشد اطلاعاتی که از طریق سینک به ما داده شده به صورت خودکار به نت ارسال خواهد شد. اما سایر سیستم ها نیاز دارند که از طریق فراخوانی سیو اطلاعات خود را در نت ذخیره کنند
                    var saveResult = await CustomerRoleBusiness
                        .SaveRangeAsync(EnSystem.WebService, e.Connection.cancellationToken,
                            cusRole, send2Server).ConfigureAwait(false);
                    // Cancellation is checked before the save result, so a cancelled save returns
                    // quietly instead of raising the save's error.
                    if (e.Connection.cancellationToken.IsCancellationRequested)
                        return;

                    // A failed save throws here and is logged by the general catch below, which
                    // skips the request for more packets.
                    saveResult.throwExceptionIfError();
                    if (e.Connection.cancellationToken.IsCancellationRequested)
                        return;

                    // PacketManager receives the part number, total parts and packet reference id.
                    // Only when it returns true is a sync-done packet for this entity part and
                    // partition sent.
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                    {
                        //باید به سرور درخواست ارسال پکت های دیگر شود
                        var requestMorePacketPacket = Sync.GenerateSyncDone(EntityPart.CustomerRole, e.PartitionId);
                        await Cache.SendData(requestMorePacketPacket).ConfigureAwait(false);
                    }
                }
                catch (OperationCanceledException)
                {
                    //ignore
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }
            }
        }

        /// <summary>
        /// Uses the same mapping and range save as sync, but the save result is never checked and
        /// no follow-up packet is sent. Cancellation is logged as an error here, not ignored.
        /// </summary>
        private async Task CusRoleInstance_OnReadResponse(object sender, ConnectionEventArgs<WebCustomerRole> e)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    if (e.ConnectionData == null)
                    {
                        WebErrorLog.Instance.Warning("Customer Role received but data is null!");
                        return;
                    }

                    if (!e.ConnectionData.Any())
                    {
                        WebErrorLog.Instance.Warning("Customer Role received but data is empty!");
                        return;
                    }

                    var data = e.ConnectionData.ToList();
                    var cusRole = await CustomerRoleMapper.Instance.MapListAsync(contextGuid: e.Connection.Context.Guid, source: data).ConfigureAwait(false);
                    // اگر نوع دستگاه حسابداری باشد اطلاعاتی که از طریق سینک به ما داده شده به صورت خودکار به نت ارسال خواهد شد. اما سایر سیستم ها نیاز دارند که از طریق فراخوانی سیو اطلاعات خود را در نت ذخیره کنند
                    var send2Server = e.Connection.Source == ENSource.Accounting;
                    await CustomerRoleBusiness.SaveRangeAsync(EnSystem.WebService, e.Connection.cancellationToken, cusRole, send2Server).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    return;
                }
            }
        }

        private async Task CusRoleInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebCustomerRole> e)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    #region SaveRequest is Only Acceptable By Accounting

                    // On any other cache source, the thrown exception is caught below and logged,
                    // so the requester gets no delivery reply.
                    if (Cache.Source != ENSource.Accounting)
                    {
                        throw new Exception("فراخوانی سیو رکوئست عنوان اشخاص در محصولی بغیر از حسابداری");
                    }

                    #endregion
                    // The null-conditional chain covers null event args, null data and an empty
                    // list in a single test.
                    if (e?.ConnectionData?.Any() != true)
                    {
                        WebErrorLog.Instance.Warning("CusRoleInstance_OnSaveRequest received but data is null or empty!");
                        return;
                    }

                    var data = e.ConnectionData.ToList();
                    var cusRoleBuss = await CustomerRoleMapper.Instance.MapListAsync(contextGuid: e.Connection.Context.Guid, source: data).ConfigureAwait(false);

                    // Input that was present but mapped to nothing is treated as an error, logged
                    // by the catch, with no reply sent.
                    if (cusRoleBuss == null || !cusRoleBuss.Any())
                    {
                        throw new Exception("data was exists but mapped data is empty!");
                    }

                    var webDeliveriesList = new List<WebDelivery>();
                    // Roles are saved one at a time so that each gets its own success flag and
                    // messages. An exception from any single save ends the loop, and no reply is
                    // sent for the roles saved before it.
                    foreach (var cusRoleBuss1 in cusRoleBuss)
                    {
                        var resSave = await cusRoleBuss1.SaveAsync(EnSystem.WebService, e.Connection.cancellationToken, e.Connection.Source == ENSource.Accounting).ConfigureAwait(false);
                        // Message and ShortMessage both hold the error text followed by the
                        // information text. For example, a save with no error and the info text
                        // "ok" yields DeliveryStatus true and the message "ok" after an empty
                        // error part.
                        var wd = new WebDelivery()
                        {
                            Guid = cusRoleBuss1.Guid,
                            Message = resSave.GetErrorMessage() + resSave.GetInformationMessage(),
                            DeliveryStatus = !resSave.HasError,
                            DeliveryDate = DateTime.Now,
                            ShortMessage = resSave.GetErrorMessage() + resSave.GetInformationMessage(),
                            Part = EntityPart.CustomerRole
                        };
                        webDeliveriesList.Add(wd);
                    }


                    if (webDeliveriesList?.Any() == true)
                    {
                        // The reply carries the request's PacketReferenceId so that the sender can
                        // match these delivery results to its save request.
                        var packets = WebDelivery.GenerateReadResponse(webDeliveriesList, e.PacketReferenceId);
                        await Cache.SendData(packets).ConfigureAwait(false);
                    }
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }
            }
        }
    }
}
