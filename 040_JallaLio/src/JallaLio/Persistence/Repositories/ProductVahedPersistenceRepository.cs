/*
 * Maps ProductVahed database rows to and from PrdVahedBusiness objects and serves them through the
 * PersistenceSyncRepository base. The base class gets the mapping through the MapFromDatabase,
 * MapToDatabase and MapFromDatabaseNoneAsync properties, which all return one nested mapper
 * instance. GetAsync reads a single row by exact name from a context obtained for the given
 * transaction name. SaveRangeAsync requires a transaction name and saves the items one at a time
 * through SaveAsync. Dispose sets the mapper to null, so after disposal all three mapping
 * properties return null.
 */
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Core;
using EntityCache.Core.Repository;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Exceptions;
using PacketParser.Entities.Interfaces;
using PacketParser.Enums;
using PacketParser.Mapping;
using Serilog;
using System.Linq.Expressions;

namespace JallaLio.Persistence.Repositories
{
    internal class ProductVahedPersistenceRepository : PersistenceSyncRepository<PrdVahedBusiness, ProductVahed>, IProductVahedRepository, IEditableDelivery
    {
        /// <summary>
        /// Both flags report true; the mapper copies Status and Modified in each direction, so both
        /// values survive a round trip.
        /// </summary>
        public override bool HasStatus { get => true; }
        public override bool HasModified { get => true; }
        public bool IsDisposed { get; private set; } = false;
        /// <summary>
        /// One instance implements all three mapper interfaces. Dispose sets it to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public override IItemAsyncMapper<ProductVahed, PrdVahedBusiness> MapFromDatabase { get => Mapper; }
        public override IItemAsyncMapper<PrdVahedBusiness, ProductVahed> MapToDatabase { get => Mapper; }
        public override IItemMapper<ProductVahed, PrdVahedBusiness> MapFromDatabaseNoneAsync { get => Mapper; }

        public ProductVahedPersistenceRepository(ContextHolder db) : base(db)
        {
        }
        /// <summary>
        /// Returns the first row whose Name equals the argument, mapped to a business object, or
        /// null when no row matches. The context comes from GetContextAsync(tranName). The cast to
        /// Acc_ModelContext throws InvalidCastException if a different context type is returned.
        /// </summary>
        public async Task<PrdVahedBusiness?> GetAsync(string name, CancellationToken token, string tranName)
        {
            BaseModelContext model = await dbContext.GetContextAsync(tranName);
            Acc_ModelContext? db = (Acc_ModelContext)model;

            try
            {
                // The query runs synchronously. If several rows share a name, which one is
                // returned depends on the order the database supplies.
                var tmp = db.Products_vahed.FirstOrDefault(p => p.Name == name);
                return tmp == null ? null : await MapFromDatabase.MapAsync(ContextGuid, tmp, null, tranName, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // The context is disposed only when no transaction name was given. With a name, it
                // is left open after this call.
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
        }

        /// <summary>
        /// A null or empty tranName throws before any item is saved. Items are saved in sequence
        /// and each result is added to ret. An exception stops the loop: items already saved keep
        /// their results, the remaining items are not attempted, and the exception is recorded in
        /// ret rather than rethrown.
        /// </summary>
        public override async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<PrdVahedBusiness> items, short tryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using var jm = new JaegerMonitor();
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();

            try
            {
                foreach (var item in items)
                    ret.AddReturnedValue(await SaveAsync(item, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "");
            }
            return ret;
        }

        /// <summary>
        /// IsDisposed is set before base.Dispose runs, so a second call returns at once, even if
        /// the first call's base.Dispose threw. Such an exception is logged and not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                IsDisposed = true;
                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private class mapper :
            IItemAsyncMapper<PrdVahedBusiness, ProductVahed>,
            IItemAsyncMapper<ProductVahed, PrdVahedBusiness>,
            IItemMapper<ProductVahed, PrdVahedBusiness>
        {
            /// <summary>
            /// Converts a database row to a business object. A null source returns null. Without a
            /// destination, a new PrdVahedBusiness is created for contextGuid. A supplied
            /// destination is overwritten in place, and its ContextGuid is also reset to
            /// contextGuid.
            /// </summary>
            public PrdVahedBusiness Map(string contextGuid, ProductVahed source, PrdVahedBusiness? destination = null, string tranName = "", CancellationToken token = default)
            {
                using var jm = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    destination ??= new PrdVahedBusiness(contextGuid);

                    ((BaseBusiness<PrdVahedBusiness>)destination).ContextGuid = contextGuid;
                    destination.Description = source.Description;
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DecimalSales = source.DecimalSales;
                    destination.TaxUnitGuid = source.TaxUnitGuid;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return destination;
            }

            /// <summary>
            /// The reverse copy uses the same field list but has no ContextGuid on the row side. A
            /// field added to the entity must be added to both methods, or it will not round-trip.
            /// </summary>
            public Task<ProductVahed?> MapAsync(string contextGuid, PrdVahedBusiness? source, ProductVahed? destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    destination ??= new ProductVahed();

                    destination.Description = source.Description;
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DecimalSales = source.DecimalSales;
                    destination.TaxUnitGuid = source.TaxUnitGuid;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<PrdVahedBusiness?> MapAsync(string contextGuid, ProductVahed? source, PrdVahedBusiness? destination = null, string tranName = "", CancellationToken token = default)
            {
                // Completes synchronously. The null-forgiving operator only silences the compiler:
                // a null source still reaches the null check in Map and yields null.
                return Task.FromResult(Map(contextGuid, source!, destination, tranName, token));
            }

            public Task<List<ProductVahed>> MapListAsync(string contextGuid, IEnumerable<PrdVahedBusiness?> source, List<ProductVahed>? destination = null, string tranName = "", CancellationToken token = default)
            {
                // The per-item work is delegated to MapperUtilities with this instance as the item
                // mapper. The cancellation token is not passed on.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<PrdVahedBusiness>> MapListAsync(string contextGuid, IEnumerable<ProductVahed?> source, List<PrdVahedBusiness>? destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
