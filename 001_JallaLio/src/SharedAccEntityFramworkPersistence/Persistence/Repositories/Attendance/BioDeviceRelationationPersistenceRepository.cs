using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Attendance;
using EntityCache.Core;
using EntityCache.Core.Repository.Attendance;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters.Attendance;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Attendance
{
    /// <summary>
    /// Repository for persisting BioDeviceRelation business objects to the Attendance database context.
    /// Provides save and query operations for device-employee biometric data associations using Entity Framework Core.
    /// </summary>
    internal class BioDeviceRelationationPersistenceRepository : PersistenceNoGuidRepository<BioDeviceRelationBusiness, BioDeviceRelation>, IBioDeviceRelationRepository
    {
        #region Private Properties

        /// <summary>
        /// Gets or sets the mapper instance responsible for converting between entity types and business objects.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the mapping interface for converting from database entities to business objects.
        /// </summary>
        public override IItemAsyncMapper<BioDeviceRelation, BioDeviceRelationBusiness> MapFromDatabase
        {
            get => Mapper;
        }

        /// <summary>
        /// Gets the mapping interface for converting from business objects to database entities.
        /// </summary>
        public override IItemAsyncMapper<BioDeviceRelationBusiness, BioDeviceRelation> MapToDatabase
        {
            get => Mapper;
        }

        /// <summary>
        /// Gets a value indicating whether the repository has been disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BioDeviceRelationationPersistenceRepository"/> class.
        /// </summary>
        /// <param name="db">Database context holder providing access to the Attendance context.</param>
        public BioDeviceRelationationPersistenceRepository(ContextHolder db) : base(db)
        {

        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Releases all resources used by the <see cref="BioDeviceRelationationPersistenceRepository"/>.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                // A second call returns at once, so Dispose can be called more than once.
                if (IsDisposed)
                    return;
                IsDisposed = true;
                // After disposal the mapping properties return null, so any later save or get
                // fails.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Errors raised while disposing are logged and swallowed, so Dispose never throws
                // to the caller.
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Asynchronously saves a BioDeviceRelation business object using add-or-update logic.
        /// If the bio-device relation already exists (based on BioGuid and DeviceGuid composite key), it will be updated; otherwise, a new relation will be created.
        /// </summary>
        /// <param name="item">The BioDeviceRelation business object to save.</param>
        /// <param name="TryCount">The number of retry attempts.</param>
        /// <param name="token">Cancellation token for async operation.</param>
        /// <param name="tranName">The transaction name for context management.</param>
        /// <returns>A ReturnedSaveFuncInfo containing the result of the save operation.</returns>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(BioDeviceRelationBusiness item, short TryCount, CancellationToken token, string tranName)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            // Saving needs a named transaction, because the context is looked up by that name and
            // is never disposed here.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("tranName");
            try
            {
                BaseModelContext baseContext = await dbContext.GetContextAsync(tranName);
                Att_ModelContext context = (Att_ModelContext)baseContext;
                // A fresh entity is always built from the item, with no existing destination, so
                // every mapped field is written on update, including Modified and Status.
                BioDeviceRelation dbItem = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);
                // BioGuid and DeviceGuid are passed as the key that decides between insert and
                // update, so changing either one on an existing item creates a new row instead of
                // moving the old one.
                res.AddReturnedValue(await context.AddOrUpdateAsync(dbItem, dbItem.BioGuid, dbItem.DeviceGuid));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // The exception goes into the result instead of being thrown, so callers must
                // inspect the returned info to detect a failed save.
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Asynchronously saves multiple BioDeviceRelation business objects in sequence.
        /// </summary>
        /// <param name="items">The collection of BioDeviceRelation business objects to save.</param>
        /// <param name="tryCount">The number of retry attempts for each operation.</param>
        /// <param name="token">Cancellation token for async operation.</param>
        /// <param name="tranName">The transaction name for context management.</param>
        /// <returns>A ReturnedSaveFuncInfo containing the aggregated results of all save operations.</returns>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<BioDeviceRelationBusiness> items, short tryCount, CancellationToken token, string tranName)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("tranName");
            try
            {
                // A null or empty collection returns an empty result without touching the
                // database.
                if (items == null || !items.Any())
                    return ret;
                // Items are saved one at a time in the given order; a failure inside SaveAsync is
                // recorded in its own result, so the remaining items are still saved.
                foreach (BioDeviceRelationBusiness item in items)
                    ret.AddReturnedValue(await SaveAsync(item, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Asynchronously retrieves a single BioDeviceRelation business object by biometric data GUID and device GUID.
        /// </summary>
        /// <param name="bioGuid">The biometric data GUID to search for.</param>
        /// <param name="deviceGuid">The device GUID to search for.</param>
        /// <param name="token">Cancellation token for async operation.</param>
        /// <param name="tranName">The transaction name for context management.</param>
        /// <returns>The matching BioDeviceRelation business object, or null if not found.</returns>
        public async Task<BioDeviceRelationBusiness> GetAsync(Guid bioGuid, Guid deviceGuid, CancellationToken token, string tranName)
        {
            // The context is fetched before the arguments are checked; when tranName is empty, an
            // invalid argument then throws outside the try, and that context is not disposed.
            BaseModelContext baseContext = await dbContext.GetContextAsync(tranName);
            Att_ModelContext context = (Att_ModelContext)baseContext;

            // Both parts of the composite key must be set, because an empty Guid can never
            // identify a stored relation.
            if (bioGuid == Guid.Empty || deviceGuid == Guid.Empty)
                throw new ArgumentException();
            try
            {
                // SingleOrDefaultAsync throws if more than one row shares this record and device,
                // and the catch rethrows it after logging.
                BioDeviceRelation bio = await context.BioDeviceRelations.SingleOrDefaultAsync(q => q.BioGuid == bioGuid && q.DeviceGuid == deviceGuid, token);
                if (bio == null)
                    return null;
                else
                    return await MapFromDatabase.MapAsync(ContextGuid, bio, null, tranName, token);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // A context obtained without a transaction name belongs to this call alone and is
                // disposed here; one tied to a named transaction is left open for the rest of that
                // transaction.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }

        /// <summary>
        /// Asynchronously retrieves a BioDeviceRelation by hardware code and device GUID.
        /// </summary>
        /// <param name="deviceGuid">The device GUID to search for.</param>
        /// <param name="hardwareCode">The hardware code to search for.</param>
        /// <param name="token">Cancellation token for async operation.</param>
        /// <param name="tranName">The transaction name for context management.</param>
        /// <returns>The matching BioDeviceRelation business object, or null if not found.</returns>
        public async Task<BioDeviceRelationBusiness> GetAsync(Guid deviceGuid, int hardwareCode, CancellationToken token, string tranName)
        {
            BaseModelContext baseContext = await dbContext.GetContextAsync(tranName);
            Att_ModelContext context = (Att_ModelContext)baseContext;

            // A hardware code of zero or below is rejected as well as an empty device, so only
            // positive codes are ever searched for.
            if (hardwareCode <= 0 || deviceGuid == Guid.Empty)
                throw new ArgumentException();
            try
            {
                // Every relation whose biometric record has a non-empty person is loaded into
                // memory before the hardware-code filter is applied, so the cost grows with the
                // whole table rather than with one device.
                List<BioDeviceRelation> relationts = await context.BioDeviceRelations.Include(q => q.BioItem).Where(q => q.BioItem.PersonGuid != null && q.BioItem.PersonGuid != Guid.Empty).ToListAsync();
                // SingleOrDefault throws when the same device holds two linked records with this
                // hardware code; the catch below logs that and rethrows it to the caller.
                BioDeviceRelation bio = relationts?.SingleOrDefault(q => q.HardwareCode == hardwareCode && q.DeviceGuid == deviceGuid);

                if (bio == null)
                    return null;
                else
                    return await MapFromDatabase.MapAsync(ContextGuid, bio, null, tranName, token);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }

        /// <summary>
        /// Asynchronously retrieves all BioDeviceRelation business objects from the database, optionally filtered by device GUID.
        /// </summary>
        /// <param name="filter">Optional filter to apply to the query.</param>
        /// <param name="token">Cancellation token for async operation.</param>
        /// <param name="tranName">The transaction name for context management.</param>
        /// <returns>An enumerable collection of BioDeviceRelation business objects, or null if none match.</returns>
        public async Task<IEnumerable<BioDeviceRelationBusiness>> GetAllAsync(BioDeviceRelationFilter filter, CancellationToken token, string tranName)
        {
            BaseModelContext baseContext = await dbContext.GetContextAsync(tranName);
            Att_ModelContext context = (Att_ModelContext)baseContext;

            try
            {
                IQueryable<BioDeviceRelation> query = context.BioDeviceRelations;
                // Any() runs a separate query; an empty table returns null rather than an empty
                // list, so callers must check for null.
                if (query == null || !query.Any())
                    return null;
                if (filter != null)
                {
                    // A null or empty DeviceGuid leaves the query unfiltered, so the filter then
                    // returns every relation.
                    if (filter.DeviceGuid.GetValueOrDefault() != Guid.Empty)
                        query = query?.Where(q => q.DeviceGuid == filter.DeviceGuid.Value);
                    // The filtered query is checked again so that a device with no relations also
                    // yields null and never an empty list.
                    if (query == null || !query.Any())
                        return null;
                }
                // The query is handed to the mapper unmaterialised, so it runs while the context
                // is still open, before the finally block may dispose it.
                return await MapFromDatabase.MapListAsync(ContextGuid, query, null, tranName, token);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }

        /// <summary>
        /// Asynchronously retrieves a BioDeviceRelation by device GUID and person GUID.
        /// </summary>
        /// <param name="deviceGuid">The device GUID to search for.</param>
        /// <param name="personGuid">The person GUID to search for.</param>
        /// <param name="token">Cancellation token for async operation.</param>
        /// <param name="tranName">The transaction name for context management.</param>
        /// <returns>The matching BioDeviceRelation business object, or null if not found.</returns>
        public async Task<BioDeviceRelationBusiness> GetByPersonAsync(Guid deviceGuid, Guid personGuid, CancellationToken token, string tranName)
        {
            BaseModelContext baseContext = await dbContext.GetContextAsync(tranName);
            Att_ModelContext context = (Att_ModelContext)baseContext;

            // An empty person or device is rejected before the query runs, so an unlinked record
            // is never matched by an empty Guid.
            if (personGuid == Guid.Empty || deviceGuid == Guid.Empty)
                throw new ArgumentException();
            try
            {
                // The biometric record is included so that the filter can reach PersonGuid; more
                // than one match for the same device and person throws.
                BioDeviceRelation bio = await context.BioDeviceRelations.Include(q => q.BioItem).SingleOrDefaultAsync(q => q.DeviceGuid == deviceGuid && q.BioItem.PersonGuid == personGuid, token);
                if (bio == null)
                    return null;
                else
                    return await MapFromDatabase.MapAsync(ContextGuid, bio, null, tranName, token);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }

        #endregion

        #region Mapper Class

        /// <summary>
        /// Mapper class for converting between BioDeviceRelation entity objects and BioDeviceRelationBusiness objects.
        /// </summary>
        private class mapper : IItemAsyncMapper<BioDeviceRelation, BioDeviceRelationBusiness>, IItemAsyncMapper<BioDeviceRelationBusiness, BioDeviceRelation>
        {
            /// <summary>
            /// Asynchronously maps a database entity to a business object.
            /// </summary>
            /// <param name="contextGuid">Context identifier for creating business objects.</param>
            /// <param name="source">The source database entity.</param>
            /// <param name="destination">Optional existing destination object to update.</param>
            /// <param name="tranName">The transaction name.</param>
            /// <param name="token">Cancellation token.</param>
            /// <returns>The mapped business object.</returns>
            public Task<BioDeviceRelationBusiness> MapAsync(string contextGuid, BioDeviceRelation source, BioDeviceRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source maps to null rather than to an empty object.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new BioDeviceRelationBusiness(contextGuid);

                    // ContextGuid is set again because a passed-in destination may carry a
                    // different context.
                    destination.ContextGuid = contextGuid;
                    destination.BioGuid = source.BioGuid;
                    destination.DeviceGuid = source.DeviceGuid;
                    destination.HardwareCode = source.HardwareCode;
                    destination.Privilage = source.Privilage;
                    destination.FromDateM = source.FromDateM;
                    destination.ToDateM = source.ToDateM;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    return Task.FromResult(destination);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            /// <summary>
            /// Asynchronously maps a business object to a database entity.
            /// </summary>
            /// <param name="contextGuid">Context identifier for operation tracking.</param>
            /// <param name="source">The source business object.</param>
            /// <param name="destination">Optional existing destination entity to update.</param>
            /// <param name="tranName">The transaction name.</param>
            /// <param name="token">Cancellation token.</param>
            /// <returns>The mapped database entity.</returns>
            public Task<BioDeviceRelation> MapAsync(string contextGuid, BioDeviceRelationBusiness source, BioDeviceRelation destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // The key fields are overwritten on a passed-in entity, so reusing a tracked
                    // entity changes its key.
                    if (destination == null)
                        destination = new BioDeviceRelation();

                    destination.BioGuid = source.BioGuid;
                    destination.DeviceGuid = source.DeviceGuid;
                    destination.HardwareCode = source.HardwareCode;
                    destination.Privilage = source.Privilage;
                    destination.FromDateM = source.FromDateM;
                    destination.ToDateM = source.ToDateM;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    return Task.FromResult(destination);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            /// <summary>
            /// Asynchronously maps a collection of database entities to a list of business objects.
            /// </summary>
            public Task<List<BioDeviceRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<BioDeviceRelation> source, List<BioDeviceRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                // The cancellation token is not passed on to the list mapping.
                return MapperUtilities.MapListAsync<BioDeviceRelation, BioDeviceRelationBusiness>(source, contextGuid, this, destination, tranName);
            }

            /// <summary>
            /// Asynchronously maps a collection of business objects to a list of database entities.
            /// </summary>
            public Task<List<BioDeviceRelation>> MapListAsync(string contextGuid, IEnumerable<BioDeviceRelationBusiness> source, List<BioDeviceRelation> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<BioDeviceRelationBusiness, BioDeviceRelation>(source, contextGuid, this, destination, tranName);
            }
        }
        #endregion
    }
}
