/*
 * Stores ProductVahed rows in SQLite through the PersistenceSyncRepository base and converts them
 * to and from PrdVahedBusiness objects. A private nested mapper does the conversion in both
 * directions, and the MapFromDatabase and MapToDatabase overrides both hand out that same
 * instance. GetAsync looks up one row by Name and maps it to a business object bound to the
 * repository's ContextGuid. Dispose marks the instance as disposed, drops the mapper and then
 * disposes the base, and GetAsync refuses to run once that has happened.
 */
using System.Threading;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Entities;
using EntityCache.Core;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using EntityCache.Core.Repository;

namespace EntityCache.Persistence.Repository
{
    class ProductVahedPersistenceRepository : PersistenceSyncRepository<PrdVahedBusiness,ProductVahed>,IProductVahedRepository
    {
        #region هر ریپازیتوری
        /// <summary>
        /// Both flags report true, so ProductVahed is treated as carrying Status and Modified
        /// values, and the mapper copies both fields in each direction.
        /// </summary>
        public override bool HasStatus {get { return true; }}
        public override bool HasModified{get{return true;}}
        #endregion

        #region MApper
        /// <summary>
        /// This one instance backs both MapFromDatabase and MapToDatabase, and Dispose sets it to
        /// null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        /// <summary>
        /// Both directions copy the same eleven fields: Description, Name, Status, Guid, Modified,
        /// ServerStatus and the five Delivery and Host fields.
        /// </summary>
        private class mapper : IItemAsyncMapper<PrdVahedBusiness,ProductVahed>, IItemAsyncMapper<ProductVahed,PrdVahedBusiness>
        {
            /// <summary>
            /// A null source gives null even when a destination was passed. Any exception is logged
            /// with StartLog rather than thrown, and the destination is returned as far as it was
            /// filled.
            /// </summary>
            public async Task<ProductVahed> MapAsync(string contextGuid, PrdVahedBusiness source, ProductVahed destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    // When the caller supplies a destination, an existing row object is updated in
                    // place instead of being replaced.
                    if (destination == null)
                        destination = new ProductVahed();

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


                }
                catch (Exception ex)
                {
                    ex.StartLog();
                }

                return destination;
            }

            public async Task<PrdVahedBusiness> MapAsync(string contextGuid, ProductVahed source, PrdVahedBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    // The constructor receives contextGuid, and the assignment below sets it again
                    // so that a reused destination from another context is rebound as well.
                    if (destination == null)
                        destination = new PrdVahedBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;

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

                    // A freshly loaded object is marked None, so it counts as unchanged from the
                    // stored row until someone edits it.
                    destination.ChangeStatus = EntityChangeSt.None;

                }
                catch (Exception ex)
                {
                    ex.StartLog();
                }

                return destination;
            }

            /// <summary>
            /// The list forms pass this mapper to the MapListAsync extension, which maps the items
            /// one by one with the MapAsync methods above.
            /// </summary>
            public Task<List<ProductVahed>> MapListAsync(string contextGuid, IEnumerable<PrdVahedBusiness> source, List<ProductVahed> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            public Task<List<PrdVahedBusiness>> MapListAsync(string contextGuid, IEnumerable<ProductVahed> source, List<PrdVahedBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
        }
        #endregion

        public ProductVahedPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
        }

        #region منفرد

        /// <summary>
        /// Returns the first row whose Name equals name, mapped to a business object. It returns
        /// null when no row matches, because the mapper turns a null source into null. It also
        /// returns null after logging any exception.
        /// </summary>
        public async Task<PrdVahedBusiness> GetAsync(string name, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // The monitor covers the whole try block and is disposed when the method returns or
            // throws.
            using (var monitor = new JaegerMonitor())
            try
            {
                var result = await AsyncConnection.Table<ProductVahed>().FirstOrDefaultAsync(x => x.Name == name);

                return await MapFromDatabase.MapAsync(ContextGuid, result);
            }
            catch (Exception ex)
            {
                ex.StartLog();
                return null;
            }
        }
        #endregion

        #region بازیابی
        /// <summary>
        /// Only Dispose sets this flag, and it never goes back to false.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// A second call returns at the guard. The flag is set before base.Dispose, so the instance
        /// counts as disposed even if the base throws, in which case the exception is logged and
        /// swallowed.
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
                ex.StartLog();
            }
        }

        #endregion

        #region توکار
        /// <summary>
        /// After Dispose both properties return null, because they read the Mapper field.
        /// </summary>
        public override IItemAsyncMapper<ProductVahed, PrdVahedBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<PrdVahedBusiness, ProductVahed> MapToDatabase => Mapper;


        #endregion
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<PrdVahedBusiness> GetAsync(string name, CancellationToken token, string tranName = null) => GetAsync(name, tranName);

    }
}
