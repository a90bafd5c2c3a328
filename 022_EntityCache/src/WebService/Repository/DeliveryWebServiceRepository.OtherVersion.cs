/*
 * Receives delivery packets from the web connection and stores each entry through the business
 * object that matches its entity part. The constructor takes four repositories from the cache and
 * attaches two handlers to Cache.Context.WebDelivery. Dispose releases those repositories and
 * detaches the handlers. Both handlers pass the event data to SaveDeliveryAsync. It starts one
 * save task per entry, keeps at most five running at once, and gathers their results and errors
 * into one ReturnedSaveFuncInfo. Only the sync handler inspects that result: it sends a delivery
 * sync-done message when no error was recorded and PacketManager returns true.
 */
namespace EntityCache.WebService.Repository
{
    using EntityCache.Business;
    using EntityCache.Core.Repository;
    using EventArgs;
    using PacketParser.Assistance;
    using PacketParser.BusinessLayer;
    using PacketParser.Entities;
    using PacketParser.EventArgs;
    using Serilog;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public class DeliveryWebServiceRepository : IDisposable
    {
        #region Properties

        /// <summary>
        /// Taken from cache.CacheRepository in the constructor and disposed and nulled in Dispose;
        /// none of these four repositories is read anywhere else in this class.
        /// </summary>
        private ICustomerRepository customerRepo;
        private IOrderRepository orderRepo;
        private IPardakhtRepository pardakhtRepo;
        private IReceptionRepository receptionRepo;

        /// <summary>
        /// Shared cache whose Context supplies the event sources, whose BusinessAggregator supplies
        /// the per-part savers, and whose Source decides which parts are skipped.
        /// </summary>
        private readonly ClsCache Cache;
        /// <summary>
        /// Set at the start of Dispose so a second call returns at once; also written into error
        /// logs by SaveDeliveryAsync.
        /// </summary>
        public bool IsDisposed { get; private set; } = false;

        #endregion Properties

        #region Constructors

        public DeliveryWebServiceRepository(ClsCache cache)
        {
            // Any failure here, including the null checks below, is only logged, so the
            // constructor still returns. A null repository stops the remaining assignments and
            // both event subscriptions, which leaves the handlers unattached.
            try
            {
                Cache = cache;
                customerRepo = cache.CacheRepository.ICustomer ?? throw new ArgumentNullException("customerRepo");
                orderRepo = cache.CacheRepository.IOrder ?? throw new ArgumentNullException("orderRepo");
                pardakhtRepo = cache.CacheRepository.IPardakht ?? throw new ArgumentNullException("pardakhtRepo");
                receptionRepo = cache.CacheRepository.IReception ?? throw new ArgumentNullException("receptionRepo");

                // Subscribing comes last, so the handlers are attached only after all four
                // repositories were found.
                Cache.Context.WebDelivery.OnSync += DeliveryInstance_OnSync;
                Cache.Context.WebDelivery.OnReadResponse += DeliveryInstance_OnReadResponse;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion Constructors

        /// <summary>
        /// Release all resources used by this <see cref="T:EntityCache.WebService.Repository.DeliveryWebServiceRepository"/>.
        /// </summary>
        /// <remarks>Call <see cref="M:EntityCache.WebService.Repository.DeliveryWebServiceRepository.Dispose"/> when you are finished using the
        /// <see cref="T:EntityCache.WebService.Repository.DeliveryWebServiceRepository"/>. The <see cref="M:EntityCache.WebService.Repository.DeliveryWebServiceRepository.Dispose"/> method leaves the
        /// <see cref="T:EntityCache.WebService.Repository.DeliveryWebServiceRepository"/> in an unusable state. After calling
        /// <see cref="M:EntityCache.WebService.Repository.DeliveryWebServiceRepository.Dispose"/>, you must release all references to the
        /// <see cref="T:EntityCache.WebService.Repository.DeliveryWebServiceRepository"/> so the garbage collector can reclaim the memory that the
        /// <see cref="T:EntityCache.WebService.Repository.DeliveryWebServiceRepository"/> was occupying.</remarks>
        public void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }

                // Marked before anything is released, so a repeated call cannot dispose the
                // repositories twice.
                IsDisposed = true;

                // Each repository is disposed and then nulled. If one Dispose throws, the later
                // repositories and the event detach are skipped, and the error is only logged.
                customerRepo.Dispose();
                customerRepo = null;

                orderRepo.Dispose();
                orderRepo = null;

                pardakhtRepo.Dispose();
                pardakhtRepo = null;

                receptionRepo.Dispose();
                receptionRepo = null;

                // Detaching stops further packets from reaching SaveDeliveryAsync through this
                // instance.
                Cache.Context.WebDelivery.OnSync -= DeliveryInstance_OnSync;
                Cache.Context.WebDelivery.OnReadResponse -= DeliveryInstance_OnReadResponse;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Returns the accumulated results: the value of each finished task, an exception for every
        /// unknown part, and any exception raised while dispatching. The caller argument is used
        /// only in log text.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SaveDeliveryAsync(ConnectionEventArgs<WebDelivery> e, System.Threading.CancellationToken token, string caller)
        {
            var ret = new ReturnedSaveFuncInfo();
            // Created on every call and disposed in the finally block on every exit path.
            var monitor = new JaegerMonitor();

            try
            {
                // Progress marker included in error logs to show which branch was last reached;
                // the values carry no other meaning.
                var line = 0;

                try
                {
                    // Limit on save tasks in flight at the same time; see the throttle check after
                    // the switch.
                    var maxParalelTask = 5;

                    WebErrorLog.Instance.Information("Delivery received...");

                    var tasks = new List<Task<ReturnedSaveFuncInfo>>();

                    line = 5;

                    foreach (var item in e.ConnectionData)
                    {
                        // Each part is routed to its own business SetDeliveryAsync. The call
                        // begins running when it is invoked, and its task is awaited later.
                        switch (item.Part)
                        {
                            case EntityPart.Group:
                                line = 70;
                                tasks.Add(Cache.BusinessAggregator.CusGroupBusiness.SetDeliveryAsync(item, token));
                                break;

                            case EntityPart.Title:
                                line = 70;
                                tasks.Add(Cache.BusinessAggregator.CusTitleBusiness.SetDeliveryAsync(item, token));
                                break;

                            case EntityPart.Customer:
                                line = 10;
                                tasks.Add(Cache.BusinessAggregator.CusBusiness.SetDeliveryAsync(item, token));
                                break;

                            case EntityPart.Product:
                                line = 15;
                                tasks.Add(Cache.BusinessAggregator.ProductBusiness.SetDeliveryAsync(item, token));
                                break;

                            case EntityPart.PrdGroup:
                                line = 15;
                                tasks.Add(Cache.BusinessAggregator.PrdGroupBusiness.SetDeliveryAsync(item, token));
                                break;

                            case EntityPart.PrdVahed:
                                line = 15;
                                tasks.Add(Cache.BusinessAggregator.PrdVahedBusiness.SetDeliveryAsync(item, token));
                                break;

                            case EntityPart.OrderHeader:
                                line = 20;
                                // When the cache runs as a client, order header, payment,
                                // reception and GPS entries are skipped. The continue also
                                // bypasses the throttle check, and since no task was added the
                                // count is unchanged.
                                if (Cache.Source == ENSource.Client)
                                {
                                    continue;
                                }

                                tasks.Add(Cache.BusinessAggregator.OrderBusiness.SetDeliveryAsync(item, token));
                                break;

                            case EntityPart.Pardakht:
                                if (Cache.Source == ENSource.Client)
                                {
                                    continue;
                                }

                                line = 25;
                                tasks.Add(Cache.BusinessAggregator.PardakhtBusiness.SetDeliveryAsync(item, token));
                                break;

                            case EntityPart.Reception:
                                line = 30;
                                if (Cache.Source == ENSource.Client)
                                {
                                    continue;
                                }

                                tasks.Add(Cache.BusinessAggregator.ReceptionBusiness.SetDeliveryAsync(item, token));
                                break;

                            case EntityPart.Ticket:
                                line = 35;
                                tasks.Add(Cache.BusinessAggregator.TicketBusiness.SetDeliveryAsync(item, token));
                                break;

                            case EntityPart.TicketDet:
                                line = 40;
                                tasks.Add(Cache.BusinessAggregator.TicketDetBusiness.SetDeliveryAsync(item, token));
                                break;

                            case EntityPart.TicketPart:
                                line = 45;
                                tasks.Add(Cache.BusinessAggregator.TicketPartBusiness.SetDeliveryAsync(item, token));
                                break;

                            case EntityPart.Desc:
                                line = 50;
                                tasks.Add(Cache.BusinessAggregator.DescBusiness.SetDeliveryAsync(item, token));
                                break;

                            case EntityPart.Gps:
                                line = 55;
                                if (Cache.Source == ENSource.Client) continue;
                                tasks.Add(Cache.BusinessAggregator.GpsBusiness.SetDeliveryAsync(item, token));
                                break;

                            case EntityPart.Visitor:
                                line = 60;
                                // Visitor entries go to a static VisitBusiness method that takes
                                // the connection's context guid, not to an aggregator business.
                                tasks.Add(EntityCache.Business.VisitBusiness.SetDeliveryAsync(e.Connection.ContextGuid, item, token));
                                break;

                            case EntityPart.AghsatM:
                                line = 60;
                                tasks.Add(Cache.BusinessAggregator.AghsatMBusiness.SetDeliveryAsync(item, token));
                                break;

                            case EntityPart.AghsatSh:
                                line = 65;
                                tasks.Add(Cache.BusinessAggregator.AghsatShBusiness.SetDeliveryAsync(item, token));
                                break;

                            case EntityPart.CallingLog:
                                line = 70;
                                tasks.Add(Cache.BusinessAggregator.CallingLogBusiness.SetDeliveryAsync(item, token));
                                break;
                            case EntityPart.kol:
                                line = 70;
                                tasks.Add(Cache.BusinessAggregator.KolBusiness.SetDeliveryAsync(item, token));
                                break;
                            case EntityPart.Moein:
                                line = 70;
                                tasks.Add(Cache.BusinessAggregator.MoeinBusiness.SetDeliveryAsync(item, token));
                                break;
                            case EntityPart.Tafsil:
                                line = 70;
                                tasks.Add(Cache.BusinessAggregator.TafsilBusiness.SetDeliveryAsync(item, token));
                                break;
                            // Both user-account parts share one handler.
                            case EntityPart.UserAccs:
                            case EntityPart.UserAccount:
                                line = 70;
                                tasks.Add(Cache.BusinessAggregator.UserAccBusiness.SetDeliveryAsync(item, token));
                                break;
                            case EntityPart.CashiersLog:
                                line = 70;
                                tasks.Add(Cache.BusinessAggregator.CashiersLogBusiness.SetDeliveryAsync(item, token));
                                break;
                            case EntityPart.ChequeMOperation:
                                line = 70;
                                tasks.Add(Cache.BusinessAggregator.ChequeMOperationBusiness.SetDeliveryAsync(item, token));
                                break;
                            case EntityPart.ChequeShOperation:
                                line = 70;
                                tasks.Add(Cache.BusinessAggregator.ChequeShOperationBusiness.SetDeliveryAsync(item, token));
                                break;
                            case EntityPart.Sanad:
                                line = 70;
                                tasks.Add(Cache.BusinessAggregator.SanadBusiness.SetDeliveryAsync(item, token));
                                break;
                            case EntityPart.PrdAnbarGardani:
                                line = 70;
                                tasks.Add(Cache.BusinessAggregator.PrdAnbarGardaniBusiness.SetDeliveryAsync(item, token));
                                break;
                            // This part is not expected inside a delivery packet. The throw ends
                            // the loop and lands in the inner catch, so later entries are not
                            // dispatched and tasks already started are not awaited here.
                            case EntityPart.FullCacheDone:
                                throw new InvalidOperationException("server sent delivery type with part of entity sync!! this is server error!");

                            // An unknown part is recorded as an error in ret and logged, but the
                            // loop continues with the next entry and no task is added.
                            default:
                                line = 75;

                                var ex1 = new Exception($"DeliveryInstance_OnReadResponse part not configed!{item.Part}/Calle:{caller}");
                                ret.AddReturnedValue(ex1);
                                Log.Error(ex1, $" The Dispose State IS:{this.IsDisposed},The Error Line IS :{line}/Calle:{caller}");
                                break;
                        }

                        line = 80;
                        // Example with seven entries: after the fifth task the count reaches 5, so
                        // one finished task is awaited and removed, leaving 4. The sixth and
                        // seventh entries repeat this, so WhenAll below awaits the last four.
                        if (tasks.Count >= maxParalelTask)
                        {
                            // WhenAny returns the finished task itself. Awaiting it again yields
                            // its result, or rethrows its exception into the catch below.
                            var t = await Task.WhenAny(tasks);
                            ret.AddReturnedValue(await t);
                            tasks.Remove(t);
                        }
                    }

                    // Adds the results of all remaining tasks at once. If any of them failed, its
                    // exception goes to the catch below instead.
                    ret.AddReturnedValue(await Task.WhenAll(tasks));
                }
                catch (Exception ex)
                {
                    // Errors are logged and stored in ret rather than rethrown, so callers judge
                    // success through ret.HasError.
                    Log.Error(ex, $"IsDisposed:{this.IsDisposed}//Line:{line}/Calle:{caller}");
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
            finally
            {
                monitor?.Dispose();
            }
        }

        private async Task DeliveryInstance_OnReadResponse(object sender, ConnectionEventArgs<WebDelivery> e)
        {
            try
            {
                // The null-conditional chain logs -1 when the event or its data is null.
                LogBusiness.CreateLog(Cache.ContextGuid, $"DeliveryInstance_OnReadResponse with Count {e?.ConnectionData?.Count ?? -1}  ", "", LogPartEnum.Packet);

                // The returned info is not inspected here; errors were already logged inside
                // SaveDeliveryAsync.
                await SaveDeliveryAsync(e, ((BaseEventArgs)e).Connection.cancellationToken, "DeliveryInstance_OnReadResponse");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task DeliveryInstance_OnSync(object sender, ConnectionEventArgs<WebDelivery> e)
        {
            var monitor = new JaegerMonitor();
            try
            {
                var line = 0;
                try
                {
                    // Unlike the read handler, e is dereferenced directly here, so a null argument
                    // goes straight to the catch below.
                    LogBusiness.CreateLog(Cache.ContextGuid, $"DeliveryInstance_OnSync with Count {e.ConnectionData?.Count} Part:{e.Part} TotalPart:{e.TotalParts}  ", "", LogPartEnum.Packet);
                    line = 10;
                    var ret = await SaveDeliveryAsync(e, ((BaseEventArgs)e).Connection.cancellationToken, "DeliveryInstance_OnSync");

                    line = 11;
                    // Sync-done is sent only when saving recorded no error and PacketManager
                    // returns true for this part number, total parts and reference id. Otherwise
                    // nothing is sent for this packet.
                    if ((!ret.HasError) && InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                    {
                        line = 12;
                        // Sent at high priority and tagged with the delivery part and the packet's
                        // partition id.
                        await Cache.SendData(Sync.GenerateSyncDone(EntityPart.Delivery, e.PartitionId), Priority.High);
                    }

                    line = 03;
                    return;
                }
                catch (Exception ex)
                {
                    // Failures, including a failed SendData, are logged and not rethrown to the
                    // event source.
                    Log.Error(ex, $"Line:{line}");
                }
            }
            finally
            {
                monitor?.Dispose();
            }
        }
    }
}
