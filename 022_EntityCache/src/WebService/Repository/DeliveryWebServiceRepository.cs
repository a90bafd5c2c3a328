/*
 * Receives batches of WebDelivery entities from the cache context's web delivery connection and
 * sends each one to the business object for its EntityPart to be saved. The constructor takes four
 * repositories from the ClsCache and subscribes two handlers to Cache.Context.WebDelivery, OnSync
 * and OnReadResponse. Dispose releases those repositories and unsubscribes the handlers. Both
 * handlers pass the event data to SaveDeliveryAsync, which starts one save task per item, keeps at
 * most five running, and merges their results into a single ReturnedSaveFuncInfo. Only the OnSync
 * path uses that result: when it holds no error and the packet manager accepts the part, a
 * sync-done message is sent back through the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Core.Repository;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Serilog;
using PacketParser;
using PacketParser.Assistance;

namespace EntityCache.WebService.Repository
{
    /// <summary>
    /// Stays subscribed to the shared WebDelivery connection until Dispose is called.
    /// </summary>
    public class DeliveryWebServiceRepository : IDisposable
    {
        #region Router
        /// <summary>
        /// Repository references taken from Cache.CacheRepository; Dispose disposes each one and
        /// sets it to null, so they are unusable afterwards.
        /// </summary>
        private ICustomerRepository customerRepo;
        private IOrderRepository orderRepo;
        private IPardakhtRepository pardakhtRepo;
        private IReceptionRepository receptionRepo;
        #region Ctor
        /// <summary>
        /// Any failure, including a null repository, is logged and swallowed, so construction does
        /// not throw. Fields after the failing one stay null and the handlers are not subscribed.
        /// </summary>
        public DeliveryWebServiceRepository(ClsCache cache)
        {
            try
            {
                Cache = cache;
                customerRepo = cache.CacheRepository.ICustomer ?? throw new ArgumentNullException(nameof(customerRepo));
                orderRepo = cache.CacheRepository.IOrder ?? throw new ArgumentNullException(nameof(orderRepo));
                pardakhtRepo = cache.CacheRepository.IPardakht ?? throw new ArgumentNullException(nameof(pardakhtRepo));
                receptionRepo = cache.CacheRepository.IReception ?? throw new ArgumentNullException(nameof(receptionRepo));
                // Subscribed last, so handlers are attached only when all four repositories were
                // found.
                Cache.Context.WebDelivery.OnSync += DeliveryInstance_OnSync;
                Cache.Context.WebDelivery.OnReadResponse += DeliveryInstance_OnReadResponse;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

            }
        }
        #endregion
        /// <summary>
        /// Set at the start of Dispose, before any cleanup, so a repeated call returns at once even
        /// if the first call failed partway.
        /// </summary>
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Gives the handlers the WebDelivery connection, the business aggregator, the context id,
        /// the source setting and SendData.
        /// </summary>
        private readonly ClsCache Cache;

        public void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;

                customerRepo.Dispose();
                customerRepo = null;

                orderRepo.Dispose();
                orderRepo = null;

                pardakhtRepo.Dispose();
                pardakhtRepo = null;

                receptionRepo.Dispose();
                receptionRepo = null;

                // Handlers are detached only after the repositories are disposed; an exception in
                // an earlier step skips this and is only logged.
                Cache.Context.WebDelivery.OnSync -= DeliveryInstance_OnSync;
                Cache.Context.WebDelivery.OnReadResponse -= DeliveryInstance_OnReadResponse;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

            }
        }
        #endregion
        /// <summary>
        ///  متد ذخیره سازی کلاس های دریافت شده از سی سی  به دست وب سرویس با روش اسنپ شات
        /// </summary>
        /// <param name="e">جسم دریافت شده از طرف سی سی که باید ذخیره شود</param>
        /// <param name="token">توکن</param>

        /// <returns>موفق و ناموفق بودن عملیات و اطلاعات خطاها در صورت وجود</returns>
        private async Task<ReturnedSaveFuncInfo> SaveDeliveryAsync(ConnectionEventArgs<WebDelivery> e,
            CancellationToken token, string caller)
        {
            // Progress marker written into log messages to place an error within the loop; several
            // cases share the same value.
            int line = 0;
            var returnValue = new ReturnedSaveFuncInfo();
            // Save tasks still running; a finished one is removed once its result is merged.
            var lstTask = new List<Task<ReturnedSaveFuncInfo>>();
            // Cap on outstanding save tasks, used by the check after the switch.
            int toLine = 5;
            // Tracing span named after the first item's part. With null or empty data the nullable
            // falls back to the enum's default value, so the name still builds.
            using var _ = new JaegerMonitor($"SaveDeliveryAsync_part_{(e?.ConnectionData?.FirstOrDefault()?.Part).GetValueOrDefault()}");
            try
            {
                line = 5;
                // A null e or ConnectionData throws here and lands in the catch below, which logs
                // it and records it in the result.
                foreach (var item in e.ConnectionData)
                {
                    line = 10;
                    // Checked before each item, so cancellation or a disposed connection stops the
                    // loop early. The returned value then carries the cancel error plus any
                    // results already merged.
                    if (e.Connection.IsDisposed || e.Connection.cancellationToken.IsCancellationRequested || token.IsCancellationRequested)
                    {
                        return returnValue.AddErrorTokenIsCancelled();
                    }
                    // Logs the part as its short value followed by its name, then the item as
                    // JSON.
                    WebErrorLog.Instance.Information(
                        "Delivery received... \r\n" +
                        $"part:{(short)item.Part}{item.Part.ToString()}\r\n" +
                         $"Delivery:{item.ToStringJson()}");
                    // Each recognised part hands the item to its business object's
                    // SetDeliveryAsync. The task is started and stored here, not awaited.
                    switch (item.Part)
                    {

                        case EntityPart.CustomerGroup:
                            {
                                line = 70;
                                lstTask.Add(Cache.BusinessAggregator.CusGroupBusiness.SetDeliveryAsync(item, token));
                                break;
                            }
                        case EntityPart.CustomerTitle:
                            {
                                line = 70;
                                lstTask.Add(Cache.BusinessAggregator.CusTitleBusiness.SetDeliveryAsync(item, token));
                                break;
                            }
                        case EntityPart.Customer:
                            {
                                line = 10;
                                lstTask.Add(Cache.BusinessAggregator.CusBusiness.SetDeliveryAsync(item, token));
                                break;
                            }
                        case EntityPart.Product:
                            {
                                line = 15;
                                lstTask.Add(Cache.BusinessAggregator.ProductBusiness.SetDeliveryAsync(item, token));
                                break;
                            }

                        case EntityPart.ProductGroup:
                            {
                                line = 15;
                                lstTask.Add(Cache.BusinessAggregator.PrdGroupBusiness.SetDeliveryAsync(item, token));
                                break;
                            }
                        case EntityPart.ProductVahed:
                            {
                                line = 15;
                                lstTask.Add(Cache.BusinessAggregator.PrdVahedBusiness.SetDeliveryAsync(item, token));
                                break;
                            }
                        case EntityPart.Order:
                            {
                                line = 20;
                                // When the cache source is BackUp, Order, Pardakht, Reception and
                                // Gps items are dropped. The continue moves straight to the next
                                // item and also skips the task cap check below.
                                if (Cache.Source == ENSource.BackUp)
                                    continue;
                                lstTask.Add(Cache.BusinessAggregator.OrderBusiness.SetDeliveryAsync(item, token));
                                break;
                            }
                        case EntityPart.Pardakht:
                            {
                                if (Cache.Source == ENSource.BackUp)
                                    continue;
                                line = 25;
                                lstTask.Add(Cache.BusinessAggregator.PardakhtBusiness.SetDeliveryAsync(item, token));
                                break;
                            }
                        case EntityPart.Reception:
                            {
                                line = 30;
                                if (Cache.Source == ENSource.BackUp)
                                    continue;
                                lstTask.Add(Cache.BusinessAggregator.ReceptionBusiness.SetDeliveryAsync(item, token));
                                break;
                            }
                        case EntityPart.Ticket:
                            {
                                line = 35;
                                lstTask.Add(Cache.BusinessAggregator.TicketBusiness.SetDeliveryAsync(item, token));
                                break;
                            }
                        case EntityPart.TicketDet:
                            {
                                line = 40;
                                lstTask.Add(Cache.BusinessAggregator.TicketDetBusiness.SetDeliveryAsync(item, token));
                                break;
                            }
                        case EntityPart.TicketPart:
                            {
                                line = 45;
                                lstTask.Add(Cache.BusinessAggregator.TicketPartBusiness.SetDeliveryAsync(item, token));
                                break;
                            }

                        case EntityPart.Desc:
                            {
                                line = 50;
                                lstTask.Add(Cache.BusinessAggregator.DescBusiness.SetDeliveryAsync(item, token));
                                break;
                            }
                        case EntityPart.Gps:
                            {
                                line = 55;
                                if (Cache.Source == ENSource.BackUp)
                                    continue;
                                lstTask.Add(Cache.BusinessAggregator.GpsBusiness.SetDeliveryAsync(item, token));
                                break;
                            }
                        case EntityPart.Visit:
                            {
                                line = 60;

                                // Visit calls a static VisitBusiness method and passes the
                                // connection's ContextGuid, instead of going through the
                                // aggregator.
                                lstTask.Add(VisitBusiness.SetDeliveryAsync(e.Connection.ContextGuid, item, token));

                                break;
                            }
                        case EntityPart.AghsatAshkhas:
                            {
                                line = 60;
                                lstTask.Add(Cache.BusinessAggregator.AghsatMBusiness.SetDeliveryAsync(item, token));
                                break;
                            }
                        case EntityPart.AghsatShakhsi:
                            {
                                line = 65;
                                lstTask.Add(Cache.BusinessAggregator.AghsatShBusiness.SetDeliveryAsync(item, token));
                                break;
                            }
                        #region Accounting
                        case EntityPart.CallingLog:
                            {
                                line = 70;
                                lstTask.Add(Cache.BusinessAggregator.CallingLogBusiness.SetDeliveryAsync(item, token));
                                break;
                            }
                        case EntityPart.Kol:
                            {
                                line = 70;
                                lstTask.Add(Cache.BusinessAggregator.KolBusiness.SetDeliveryAsync(item, token));
                                break;
                            }
                        case EntityPart.Moein:
                            {
                                line = 70;
                                lstTask.Add(Cache.BusinessAggregator.MoeinBusiness.SetDeliveryAsync(item, token));
                                break;
                            }
                        case EntityPart.Tafsil:
                            {
                                line = 70;
                                lstTask.Add(Cache.BusinessAggregator.TafsilBusiness.SetDeliveryAsync(item, token));
                                break;
                            }

                        // Both UserAcc and User items are saved through UserAccBusiness.
                        case EntityPart.UserAcc:
                        case EntityPart.User:
                            {
                                line = 70;
                                lstTask.Add(Cache.BusinessAggregator.UserAccBusiness.SetDeliveryAsync(item, token));
                                break;
                            }
                        case EntityPart.CashierLog:

                            {
                                line = 70;
                                lstTask.Add(Cache.BusinessAggregator.CashiersLogBusiness.SetDeliveryAsync(item, token));
                                break;
                            }
                        case EntityPart.ChequeMOperation:

                            {
                                line = 70;
                                lstTask.Add(Cache.BusinessAggregator.ChequeMOperationBusiness.SetDeliveryAsync(item, token));
                                break;
                            }
                        case EntityPart.ChequeShOperation:

                            {
                                line = 70;
                                lstTask.Add(Cache.BusinessAggregator.ChequeShOperationBusiness.SetDeliveryAsync(item, token));
                                break;
                            }

                        case EntityPart.Sanad:
                            {
                                line = 70;
                                lstTask.Add(Cache.BusinessAggregator.SanadBusiness.SetDeliveryAsync(item, token));
                                break;
                            }
                        case EntityPart.PrdAnbarGardani:
                            {
                                line = 70;
                                lstTask.Add(Cache.BusinessAggregator.PrdAnbarGardaniBusiness.SetDeliveryAsync(item, token));

                                break;
                            }

                        #endregion

                        // A Delivery part inside the data is treated as a server error. The
                        // exception leaves the loop for the catch below, so later items are not
                        // dispatched.
                        case EntityPart.Delivery:
                            {
                                throw new InvalidOperationException("server sent delivery type with part of entity sync!! this is server error!");
                            }
                        // An unknown part is recorded as an error in the result and logged with
                        // the caller name, and the loop goes on with the next item.
                        default:
                            {
                                line = 75;

                                var ex = new Exception($"DeliveryInstance_OnReadResponse part not configed!{item.Part}/Calle:{caller}");
                                returnValue.AddReturnedValue(ex);
                                Log.Error(ex, $" The Dispose State IS:{IsDisposed},The Error Line IS :{line}/Calle:{caller}");
                                break;
                            }
                    }

                    line = 80;
                    // Limits concurrency to five tasks. When the fifth is added, the loop waits
                    // for whichever task finishes first, merges its result and drops it. Example:
                    // items 1 to 5 start five tasks and the wait brings the list back to four;
                    // item 6 raises it to five again, and so on.
                    if (lstTask.Count >= toLine)
                    {
                        var t = await Task.WhenAny(lstTask);
                        var rr = await t;
                        returnValue.AddReturnedValue(rr, ReturnedState.IGNORE);
                        lstTask.Remove(t);

                    }
                }
                // Waits for the remaining tasks and merges all their results at once; an empty
                // list completes immediately.
                returnValue.AddReturnedValue(await Task.WhenAll(lstTask), ReturnedState.IGNORE);
            }
            catch (Exception ex)
            {
                // Any exception, including one rethrown by awaiting a faulted save task, is logged
                // with the last marker and caller. It is added to the result instead of being
                // rethrown.
                Log.Error(ex, $"IsDisposed:{IsDisposed}//Line:{line}/Calle:{caller}");
                returnValue.AddReturnedValue(ex);
            }
            return returnValue;
        }
        /// <summary>
        /// Handler for read responses: it logs the item count, using -1 when the data is null, and
        /// saves the items. The returned save result is not inspected.
        /// </summary>
        private async Task DeliveryInstance_OnReadResponse(object sender, ConnectionEventArgs<WebDelivery> e)
        {
            try
            {
                Business.LogBusiness.CreateLog(Cache.ContextGuid, $"DeliveryInstance_OnReadResponse with Count {e?.ConnectionData?.Count ?? -1}  ", "", LogPartEnum.Delivery);
                // Uses the connection's own token, so the extra token check in SaveDeliveryAsync
                // watches the same cancellation.
                await SaveDeliveryAsync(e, e.Connection.cancellationToken, caller: nameof(DeliveryInstance_OnReadResponse));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Handler for sync packets: it saves the items the same way as OnReadResponse, then may
        /// acknowledge the packet.
        /// </summary>
        private async Task DeliveryInstance_OnSync(object sender, ConnectionEventArgs<WebDelivery> e)
        {
            // Created outside the try and disposed in finally, so the span closes whatever happens
            // in the save.
            var m = new JaegerMonitor(nameof(DeliveryInstance_OnSync));
            try
            {
                var line = 0;
               
                try
                {
                    LogBusiness.CreateLog(Cache.ContextGuid, $"DeliveryInstance_OnSync with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.Delivery);
                    
                    line = 10;
                    var res = await SaveDeliveryAsync(e, e.Connection.cancellationToken, nameof(DeliveryInstance_OnSync));


                    line = 11;
                    // Any error in the merged result skips the acknowledgement; that includes a
                    // cancellation, an unknown part or a faulted task.
                    if (!res.HasError)
                    {
                        // PacketManager receives the part number, total parts and packet reference
                        // id. Only a true answer leads to the sync-done message.
                        if (PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
                        {
                            line = 12;
                            // Sends a sync-done message built for EntityPart.Delivery with this
                            // packet's partition id.
                            await Cache.SendData(Sync.GenerateSyncDone(EntityPart.Delivery, e.PartitionId));
                        }
                    }
                    line = 3;
                }
                catch (Exception ex)
                {
                    // Errors from logging, saving or acknowledging are logged with the last marker
                    // and not rethrown, so the event source does not see them.
                    Log.Error(ex, $"Line:{line}");
                }
            }
            finally { ((IDisposable)m)?.Dispose(); }
        }
    }
}
