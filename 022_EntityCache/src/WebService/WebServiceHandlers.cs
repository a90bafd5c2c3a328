/*
 * Builds every web service repository of one cache in a fixed order, routing each constructor call
 * through Create so that an exception from one constructor is logged and leaves only that property
 * null while the rest still get built. The repositories sit in get-only properties that nothing
 * here reassigns, so a failed one stays null for the life of this object and callers must check
 * for it. Dispose finds the repositories by reflection over the public properties rather than from
 * a list, so a repository property added later is disposed with no other change, and any other
 * public property is passed along and ignored unless it is disposable.
 */
using Serilog;
using System;
using System.Linq;

namespace EntityCache
{
    /// <summary>
    /// The web service repositories of one cache, created when ClsCache gets a buffer; each
    /// repository handles its own packets from the server. One that cannot be built (its cache
    /// repository missing) is logged and left null. Dispose releases them all.
    /// </summary>
    public class WebServiceHandlers : IDisposable
    {

        /// <summary>
        /// Both arguments are stored as given, without checks. A null cache makes the ViewCheckM
        /// and ViewCheckSh constructors throw a NullReferenceException while reading
        /// cache.CacheRepository for their base call. Create catches it, so those properties end up
        /// null and this constructor still completes.
        /// </summary>
        public WebServiceHandlers(ClsCache cache, string imagePath)
        {
            Cache = cache;
            ImagePath = imagePath;
            // Each constructor runs inside a lambda so that Create, not this constructor, invokes
            // it and can catch what it throws. A direct call would let one failure abort the whole
            // object and leave the repositories already built with no Dispose path from here.
            LastPrice = Create(() => new WebService.LastPriceWebServiceRepository(cache));
            CashierLog = Create(() => new WebService.Repository.Accounting.CashierLogWebServiceRepository(cache));
            ChequeMOperation = Create(() => new WebService.Repository.Accounting.ChequeMOperationWebServiceRepository(cache));
            ChequeShOperation = Create(() => new WebService.Repository.Accounting.ChequeShOperationWebServiceRepository(cache));
            DiscountCoupon = Create(() => new WebService.Repository.Accounting.DiscountCouponWebServiceRepository(cache));
            Hall = Create(() => new WebService.Repository.Accounting.HallWebServiceRepository(cache));
            Placement = Create(() => new WebService.Repository.Accounting.PlacementWebServiceRepository(cache));
            PrdAnbarGardani = Create(() => new WebService.Repository.Accounting.PrdAnbarGardaniWebServiceRepository(cache));
            ProductPriceLevel = Create(() => new WebService.Repository.Accounting.ProductPriceLevelWebServiceRepository(cache));
            SanadPrint = Create(() => new WebService.Repository.Accounting.SanadPrintWebServiceRepository(cache));
            SanadStatusReport = Create(() => new WebService.Repository.Accounting.SanadStatusReportWebServiceRepository(cache));
            Sanad = Create(() => new WebService.Repository.Accounting.SanadWebServiceRepository(cache));
            Tax = Create(() => new WebService.Repository.Accounting.TaxWebServiceRepository(cache));
            TaxService = Create(() => new WebService.Repository.Accounting.TaxServiceWebServiceRepository(cache));
            AghsatAshkhas = Create(() => new WebService.Repository.AghsatAshkhasWebServiceRepository(cache));
            AghsatMGroup = Create(() => new WebService.Repository.AghsatMGroupWebServiceRepository(cache));
            AghsatShakhsi = Create(() => new WebService.Repository.AghsatShakhsiWebServiceRepository(cache));
            BiometricData = Create(() => new WebService.Repository.BiometricDataWebServiceRepository(cache));
            CallingLog = Create(() => new WebService.Repository.CallingLogWebServiceRepository(cache));
            ContactUs = Create(() => new WebService.Repository.ContactUsWebServiceRepository(cache));
            CustomerGroup = Create(() => new WebService.Repository.CustomerGroupWebServiceRepository(cache));
            CustomerRole = Create(() => new WebService.Repository.CustomerRoleWebServiceRepository(cache));
            CustomerTitle = Create(() => new WebService.Repository.CustomerTitleWebServiceRepository(cache));
            Customer = Create(() => new WebService.Repository.CustomerWebServiceRepository(cache));
            Delivery = Create(() => new WebService.Repository.DeliveryWebServiceRepository(cache));
            Depot = Create(() => new WebService.Repository.DepotWebServiceRepository(cache));
            Desc = Create(() => new WebService.Repository.DescWebServiceRepository(cache));
            ExecuteQuery = Create(() => new WebService.Repository.ExecuteQueryWebServiceRepository(cache));
            Gps = Create(() => new WebService.Repository.GpsWebServiceRepository(cache));
            HesabTree = Create(() => new WebService.Repository.HesabTreeWebServiceRepository(cache));
            HyperLink = Create(() => new WebService.Repository.HyperLinkWebServiceRepository(cache));
            IntroductionMethod = Create(() => new WebService.Repository.IntroductionMethodWebServiceRepository(cache));
            Kol = Create(() => new WebService.Repository.KolWebServiceRepository(cache));
            Moein = Create(() => new WebService.Repository.MoeinWebServiceRepository(cache));
            News = Create(() => new WebService.Repository.NewsWebServiceRepository(cache));
            Note = Create(() => new WebService.Repository.NoteWebServiceRepository(cache));
            Order = Create(() => new WebService.Repository.OrderWebServiceRepository(cache));
            Pardakht = Create(() => new WebService.Repository.PardakhtWebServiceRepository(cache));
            PersonLeave = Create(() => new WebService.Repository.PersonLeaveWebServiceRepository(cache));
            PrdSerial = Create(() => new WebService.Repository.PrdSerialWebServiceRepository(cache));
            ProductGroup = Create(() => new WebService.Repository.ProductGroupWebServiceRepository(cache));
            ProductVahed = Create(() => new WebService.Repository.ProductVahedWebServiceRepository(cache));
            Product = Create(() => new WebService.Repository.ProductWebServiceRepository(cache));
            Reception = Create(() => new WebService.Repository.ReceptionWebServiceRepository(cache));
            SyncEntity = Create(() => new WebService.Repository.SyncEntityWebServiceRepository(cache));
            Sync = Create(() => new WebService.Repository.SyncWebServiceRepository(cache));
            TafsilLevel = Create(() => new WebService.Repository.TafsilLevelWebServiceRepository(cache));
            Tafsil = Create(() => new WebService.Repository.TafsilWebServiceRepository(cache));
            Ticket = Create(() => new WebService.Repository.TicketWebServiceRepository(cache));
            TicketDet = Create(() => new WebService.Repository.Tickets.TicketDetWebServiceRepository(cache));
            TicketPart = Create(() => new WebService.Repository.Tickets.TicketPartWebServiceRepository(cache));
            // If cache.CacheRepository.IViewCheckMRepository is null, the base constructor throws
            // ArgumentNullException before the derived try block starts. Create then logs
            // "creating ViewCheckMWebServiceRepository" and ViewCheckM stays null. An exception
            // inside the derived try block is instead logged there, and the repository is still
            // returned.
            ViewCheckM = Create(() => new WebService.Repository.ViewCheckMWebServiceRepository(cache));
            // ViewCheckM and ViewCheckSh each set their static ClientSyncDoneResponse event to
            // null on Dispose. This removes the subscribers of every instance of that class, not
            // only this cache's.
            ViewCheckSh = Create(() => new WebService.Repository.ViewCheckShWebServiceRepository(cache));
            Visit = Create(() => new WebService.Repository.VisitWebServiceRepository(cache));
        }

        /// <summary>
        /// Dispose does not clear these properties. Afterwards they still reference disposed
        /// repositories whose Cache field is null, so reading their ContextGuid then throws a
        /// NullReferenceException.
        /// </summary>
        public WebService.LastPriceWebServiceRepository LastPrice { get; }
        public WebService.Repository.Accounting.CashierLogWebServiceRepository CashierLog { get; }
        public WebService.Repository.Accounting.ChequeMOperationWebServiceRepository ChequeMOperation { get; }
        public WebService.Repository.Accounting.ChequeShOperationWebServiceRepository ChequeShOperation { get; }
        public WebService.Repository.Accounting.DiscountCouponWebServiceRepository DiscountCoupon { get; }
        public WebService.Repository.Accounting.HallWebServiceRepository Hall { get; }
        public WebService.Repository.Accounting.PlacementWebServiceRepository Placement { get; }
        public WebService.Repository.Accounting.PrdAnbarGardaniWebServiceRepository PrdAnbarGardani { get; }
        public WebService.Repository.Accounting.ProductPriceLevelWebServiceRepository ProductPriceLevel { get; }
        public WebService.Repository.Accounting.SanadPrintWebServiceRepository SanadPrint { get; }
        public WebService.Repository.Accounting.SanadStatusReportWebServiceRepository SanadStatusReport { get; }
        public WebService.Repository.Accounting.SanadWebServiceRepository Sanad { get; }
        public WebService.Repository.Accounting.TaxWebServiceRepository Tax { get; }
        public WebService.Repository.Accounting.TaxServiceWebServiceRepository TaxService { get; }
        public WebService.Repository.AghsatAshkhasWebServiceRepository AghsatAshkhas { get; }
        public WebService.Repository.AghsatMGroupWebServiceRepository AghsatMGroup { get; }
        public WebService.Repository.AghsatShakhsiWebServiceRepository AghsatShakhsi { get; }
        public WebService.Repository.BiometricDataWebServiceRepository BiometricData { get; }
        public WebService.Repository.CallingLogWebServiceRepository CallingLog { get; }
        public WebService.Repository.ContactUsWebServiceRepository ContactUs { get; }
        public WebService.Repository.CustomerGroupWebServiceRepository CustomerGroup { get; }
        public WebService.Repository.CustomerRoleWebServiceRepository CustomerRole { get; }
        public WebService.Repository.CustomerTitleWebServiceRepository CustomerTitle { get; }
        public WebService.Repository.CustomerWebServiceRepository Customer { get; }
        public WebService.Repository.DeliveryWebServiceRepository Delivery { get; }
        public WebService.Repository.DepotWebServiceRepository Depot { get; }
        public WebService.Repository.DescWebServiceRepository Desc { get; }
        public WebService.Repository.ExecuteQueryWebServiceRepository ExecuteQuery { get; }
        public WebService.Repository.GpsWebServiceRepository Gps { get; }
        public WebService.Repository.HesabTreeWebServiceRepository HesabTree { get; }
        public WebService.Repository.HyperLinkWebServiceRepository HyperLink { get; }
        public WebService.Repository.IntroductionMethodWebServiceRepository IntroductionMethod { get; }
        public WebService.Repository.KolWebServiceRepository Kol { get; }
        public WebService.Repository.MoeinWebServiceRepository Moein { get; }
        public WebService.Repository.NewsWebServiceRepository News { get; }
        public WebService.Repository.NoteWebServiceRepository Note { get; }
        public WebService.Repository.OrderWebServiceRepository Order { get; }
        public WebService.Repository.PardakhtWebServiceRepository Pardakht { get; }
        public WebService.Repository.PersonLeaveWebServiceRepository PersonLeave { get; }
        public WebService.Repository.PrdSerialWebServiceRepository PrdSerial { get; }
        public WebService.Repository.ProductGroupWebServiceRepository ProductGroup { get; }
        public WebService.Repository.ProductVahedWebServiceRepository ProductVahed { get; }
        public WebService.Repository.ProductWebServiceRepository Product { get; }
        public WebService.Repository.ReceptionWebServiceRepository Reception { get; }
        public WebService.Repository.SyncEntityWebServiceRepository SyncEntity { get; }
        public WebService.Repository.SyncWebServiceRepository Sync { get; }
        public WebService.Repository.TafsilLevelWebServiceRepository TafsilLevel { get; }
        public WebService.Repository.TafsilWebServiceRepository Tafsil { get; }
        public WebService.Repository.TicketWebServiceRepository Ticket { get; }
        public WebService.Repository.Tickets.TicketDetWebServiceRepository TicketDet { get; }
        public WebService.Repository.Tickets.TicketPartWebServiceRepository TicketPart { get; }
        public WebService.Repository.ViewCheckMWebServiceRepository ViewCheckM { get; }
        public WebService.Repository.ViewCheckShWebServiceRepository ViewCheckSh { get; }
        public WebService.Repository.VisitWebServiceRepository Visit { get; }

        /// <summary>
        /// Dispose skips this property by name, so the cache itself is never passed to DisposeItem.
        /// A new public property holding the cache or another shared object would not be skipped
        /// and would be disposed along with the repositories.
        /// </summary>
        public ClsCache Cache { get; }
        public string ImagePath { get; }
        /// <summary>
        /// This is also public, so the reflection loop in Dispose passes its boxed value to
        /// DisposeItem, as it does ImagePath's string. Neither is IDisposable, so both are ignored
        /// there.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// The class constraint lets failure be reported as null. The exception is not rethrown, so
        /// the caller of the constructor learns of a failed repository only from a null property
        /// and the log.
        /// </summary>
        private static T Create<T>(Func<T> factory) where T : class
        {
            try
            {
                return factory();
            }
            catch (Exception ex)
            {
                // typeof(T).Name gives the short type name, for example "TaxWebServiceRepository"
                // without its namespace. It is the only record of which repository failed.
                Log.Error(ex, $"creating {typeof(T).Name}");
                return null;
            }
        }

        public void Dispose()
        {
            // The guard, together with the flag set before the loop, makes a second call, or a
            // call made while the loop is still running, return at once. As a result, no
            // repository is disposed twice from here.
            if (IsDisposed)
                return;
            IsDisposed = true;
            // GetProperties returns public properties in no guaranteed order, so repositories must
            // not rely on being disposed before or after one another. A null property left by a
            // failed Create is passed through and skipped by DisposeItem.
            foreach (var p in GetType().GetProperties().Where(p => p.Name != nameof(Cache)))
                DisposeItem(p.GetValue(this));
        }

        /// <summary>
        /// Each item gets its own try, so an exception from one repository's Dispose is logged and
        /// the loop moves on to the rest. Values that are null or not IDisposable fall to the
        /// null-conditional and do nothing.
        /// </summary>
        private static void DisposeItem(object item)
        {
            try
            {
                (item as IDisposable)?.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
