/*
 * Holds one lazily built set of business objects per context and hands them out through typed
 * properties. GetFactoryAsync is the only way to get an aggregator, since the constructor is
 * private, and it builds a new one on every call, so instances are shared only by callers holding
 * the same aggregator. Each property passes a constructor lambda to Get, which stores the result
 * in a concurrent dictionary keyed by the object's type, so later reads return the stored object.
 * Every business object is constructed with the aggregator's ContextGuid, and Configs and Events
 * are fixed at construction.
 */
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// The business objects of one context that the rest of the program shares: UI forms and web
    /// service repositories hang their handlers on these instances, and the save paths raise
    /// the context's business events through Events. Each object is built once, on first use.
    /// </summary>
    public partial class BusinessAggregator
    {
        /// <summary>
        /// Maps each business type to its single instance for this aggregator; the concurrent
        /// dictionary lets getters on several threads read and add without a lock. Entries are
        /// never removed, so an object lives as long as the aggregator does.
        /// </summary>
        private readonly ConcurrentDictionary<Type, object> _instances = new ConcurrentDictionary<Type, object>();

        /// <summary>
        /// Private, so callers go through GetFactoryAsync. A null configs becomes an empty list,
        /// and ToList copies the sequence, so later changes to the caller's collection do not show
        /// in Configs.
        /// </summary>
        private BusinessAggregator(string contextGuid, IEnumerable<EnCacheConfig> configs)
        {
            ContextGuid = contextGuid;
            Configs = configs?.ToList() ?? new List<EnCacheConfig>();
        }

        public string ContextGuid { get; }
        /// <summary>
        /// Read-only for callers and holding the copy made in the constructor, so it is never null.
        /// </summary>
        public IReadOnlyList<EnCacheConfig> Configs { get; }
        /// <summary>
        /// Created once with the aggregator and never replaced, so handlers attached to it stay
        /// attached for the aggregator's whole life.
        /// </summary>
        public BusinessEvents Events { get; } = new BusinessEvents();


        /// <summary>
        /// Does no asynchronous work: the aggregator is built on the calling thread and returned as
        /// an already completed task. Each call yields a separate aggregator with its own instances
        /// and events, even for the same contextGuid.
        /// </summary>
        public static Task<BusinessAggregator> GetFactoryAsync(string contextGuid, IEnumerable<EnCacheConfig> configs)
        {
            return Task.FromResult(new BusinessAggregator(contextGuid, configs));
        }

        /// <summary>
        /// The one instance of T for this context. A business object that cannot be built is
        /// logged and null is returned; the next call tries again.
        /// </summary>
        public global::EntityCache.Business.CusBusiness CusBusiness => Get(() => new global::EntityCache.Business.CusBusiness(ContextGuid));
        /// <summary>
        /// Every getter calls Get on each access and allocates its lambda each time, but the
        /// constructor inside only runs when no instance of that type is stored yet.
        /// </summary>
        public global::EntityCache.Business.Accounting.TafsilBusiness TafsilBusiness => Get(() => new global::EntityCache.Business.Accounting.TafsilBusiness(ContextGuid));
        public global::EntityCache.Business.Accounting.MoeinBusiness MoeinBusiness => Get(() => new global::EntityCache.Business.Accounting.MoeinBusiness(ContextGuid));
        public global::EntityCache.Business.Accounting.Aghsat.AghsatMBusiness AghsatMBusiness => Get(() => new global::EntityCache.Business.Accounting.Aghsat.AghsatMBusiness(ContextGuid));
        public global::EntityCache.Business.Accounting.Aghsat.AghsatShBusiness AghsatShBusiness => Get(() => new global::EntityCache.Business.Accounting.Aghsat.AghsatShBusiness(ContextGuid));
        /// <summary>
        /// The property name and the type name differ here and on a few other getters; the
        /// dictionary key is the type, not the property name.
        /// </summary>
        public global::EntityCache.Business.Attendance.BioWriteDeviceBusiness BioWriteDevice => Get(() => new global::EntityCache.Business.Attendance.BioWriteDeviceBusiness(ContextGuid));
        public global::EntityCache.Business.Crm.CallingLogBusiness CallingLogBusiness => Get(() => new global::EntityCache.Business.Crm.CallingLogBusiness(ContextGuid));
        public global::EntityCache.Business.Accounting.CashiersLogBusiness CashiersLogBusiness => Get(() => new global::EntityCache.Business.Accounting.CashiersLogBusiness(ContextGuid));
        public global::EntityCache.Business.Accounting.UserAccBusiness UserAccBusiness => Get(() => new global::EntityCache.Business.Accounting.UserAccBusiness(ContextGuid));
        public global::EntityCache.Business.CusGroupBusiness CusGroupBusiness => Get(() => new global::EntityCache.Business.CusGroupBusiness(ContextGuid));
        public global::EntityCache.Business.CusTitleBusiness CusTitleBusiness => Get(() => new global::EntityCache.Business.CusTitleBusiness(ContextGuid));
        public global::EntityCache.Business.Accounting.DepotReceipt.DepotReceiptBusiness DepotReceipt => Get(() => new global::EntityCache.Business.Accounting.DepotReceipt.DepotReceiptBusiness(ContextGuid));
        public global::EntityCache.Business.LogBusiness LogBusiness => Get(() => new global::EntityCache.Business.LogBusiness(ContextGuid));
        public global::EntityCache.Business.OrderDepot.OpenInvoices.OpenInvoiceBusiness OpenInvoice => Get(() => new global::EntityCache.Business.OrderDepot.OpenInvoices.OpenInvoiceBusiness(ContextGuid));
        public global::EntityCache.Business.Accounting.PrdAnbarGardaniBusiness PrdAnbarGardaniBusiness => Get(() => new global::EntityCache.Business.Accounting.PrdAnbarGardaniBusiness(ContextGuid));
        public global::EntityCache.Business.Accounting.ProductAttributeBusiness ProductAttributeBusiness => Get(() => new global::EntityCache.Business.Accounting.ProductAttributeBusiness(ContextGuid));
        public global::EntityCache.Business.RasGiriBusiness RasGiriBusiness => Get(() => new global::EntityCache.Business.RasGiriBusiness(ContextGuid));
        public global::EntityCache.Business.Accounting.Hotel.ReceiptBusiness ReceiptBusiness => Get(() => new global::EntityCache.Business.Accounting.Hotel.ReceiptBusiness(ContextGuid));
        public global::EntityCache.Business.ReceptionBusiness ReceptionBusiness => Get(() => new global::EntityCache.Business.ReceptionBusiness(ContextGuid));
        public global::EntityCache.Business.Accounting.Reservation.ReservationBusiness Reservation => Get(() => new global::EntityCache.Business.Accounting.Reservation.ReservationBusiness(ContextGuid));
        public global::EntityCache.Business.Tickets.TicketBusiness TicketBusiness => Get(() => new global::EntityCache.Business.Tickets.TicketBusiness(ContextGuid));
        public global::EntityCache.Business.Tickets.TicketDetBusiness TicketDetBusiness => Get(() => new global::EntityCache.Business.Tickets.TicketDetBusiness(ContextGuid));
        public global::EntityCache.Business.Tickets.TicketPartBusiness TicketPartBusiness => Get(() => new global::EntityCache.Business.Tickets.TicketPartBusiness(ContextGuid));
        public global::EntityCache.Business.PardakhtBusiness PardakhtBusiness => Get(() => new global::EntityCache.Business.PardakhtBusiness(ContextGuid));
        public global::EntityCache.Business.Accounting.Bill.PlacementBusiness PlacementBusiness => Get(() => new global::EntityCache.Business.Accounting.Bill.PlacementBusiness(ContextGuid));
        public global::EntityCache.Business.ProductBusiness ProductBusiness => Get(() => new global::EntityCache.Business.ProductBusiness(ContextGuid));
        /// <summary>
        /// ReciptBusiness and ReceiptBusiness are distinct types, so each gets its own entry and
        /// its own instance.
        /// </summary>
        public global::EntityCache.Business.Accounting.Hotel.ReciptBusiness ReciptBusiness => Get(() => new global::EntityCache.Business.Accounting.Hotel.ReciptBusiness(ContextGuid));
        public global::EntityCache.Business.SanadBusiness SanadBusiness => Get(() => new global::EntityCache.Business.SanadBusiness(ContextGuid));
        public global::EntityCache.Business.Global.Tickets.TicketTargetBusiness TicketTarget => Get(() => new global::EntityCache.Business.Global.Tickets.TicketTargetBusiness(ContextGuid));
        public global::EntityCache.Business.Global.CardBusiness Card => Get(() => new global::EntityCache.Business.Global.CardBusiness(ContextGuid));
        public global::EntityCache.Business.Accounting.Cheque.ChequeShOperationBusiness ChequeShOperationBusiness => Get(() => new global::EntityCache.Business.Accounting.Cheque.ChequeShOperationBusiness(ContextGuid));
        public global::EntityCache.Business.Accounting.Cheque.ChequeMOperationBusiness ChequeMOperationBusiness => Get(() => new global::EntityCache.Business.Accounting.Cheque.ChequeMOperationBusiness(ContextGuid));
        public global::EntityCache.Business.OrderBusiness OrderBusiness => Get(() => new global::EntityCache.Business.OrderBusiness(ContextGuid));
        public global::EntityCache.Business.Crm.Calling.CallingLogDetailBusiness CallingLogDetailBusiness => Get(() => new global::EntityCache.Business.Crm.Calling.CallingLogDetailBusiness(ContextGuid));
        public global::EntityCache.Business.Accounting.DiscountCoupon.CouponDiscountBusiness CouponDiscountBusiness => Get(() => new global::EntityCache.Business.Accounting.DiscountCoupon.CouponDiscountBusiness(ContextGuid));
        public global::EntityCache.Business.Accounting.DecimalBusiness DecimalBusiness => Get(() => new global::EntityCache.Business.Accounting.DecimalBusiness(ContextGuid));
        public global::EntityCache.Business.DescBusiness DescBusiness => Get(() => new global::EntityCache.Business.DescBusiness(ContextGuid));
        public global::EntityCache.Business.Accounting.KolBusiness KolBusiness => Get(() => new global::EntityCache.Business.Accounting.KolBusiness(ContextGuid));
        /// <summary>Rebuilds the products' full-text word index (after the cache is built).</summary>
        public global::EntityCache.Business.Indexes.FullTextWordBusiness FullTextWordsBusiness => Get(() => new global::EntityCache.Business.Indexes.FullTextWordBusiness(ContextGuid));
        public global::EntityCache.Business.Global.StimulQueryBusiness StimulQuery => Get(() => new global::EntityCache.Business.Global.StimulQueryBusiness(ContextGuid));
        /// <summary>The dashboard posts, taken from the service after the cache is built.</summary>
        public global::EntityCache.Business.Global.PostBusiness Post => Get(() => new global::EntityCache.Business.Global.PostBusiness(ContextGuid));
        public global::EntityCache.Business.Accounting.Tax.TaxBusiness TaxBusiness => Get(() => new global::EntityCache.Business.Accounting.Tax.TaxBusiness(ContextGuid));
        public global::EntityCache.Business.PrdGroupBusiness PrdGroupBusiness => Get(() => new global::EntityCache.Business.PrdGroupBusiness(ContextGuid));
        public global::EntityCache.Business.PrdVahedBusiness PrdVahedBusiness => Get(() => new global::EntityCache.Business.PrdVahedBusiness(ContextGuid));
        public global::EntityCache.Business.GPSBusiness GpsBusiness => Get(() => new global::EntityCache.Business.GPSBusiness(ContextGuid));
        /// <summary>
        /// Because the key is the type, adding a second property for a type already listed would
        /// return the same shared instance rather than a new one.
        /// </summary>
        public global::EntityCache.Business.Accounting.Cheque.BedehiTalabReportBusiness BedehiTalab => Get(() => new global::EntityCache.Business.Accounting.Cheque.BedehiTalabReportBusiness(ContextGuid));

        /// <summary>
        /// Returns the stored instance for T, building it with factory on first request. Under
        /// contention GetOrAdd may run factory on more than one thread, but only one result is
        /// stored and handed to all callers, so constructors should tolerate being run and
        /// discarded. The cast cannot fail, since the key is typeof(T) and the value came from a
        /// Func&lt;T&gt;.
        /// </summary>
        private T Get<T>(Func<T> factory) where T : class
        {
            try
            {
                // If factory throws, GetOrAdd stores nothing and the exception reaches the catch
                // below.
                return (T)_instances.GetOrAdd(typeof(T), _ => factory());
            }
            catch (Exception ex)
            {
                // The log names the type that failed; callers of any property must therefore
                // handle null before using the result.
                Log.Error(ex, $"creating {typeof(T).Name}");
                return null;
            }
        }
    }
}
