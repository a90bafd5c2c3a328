/*
 * Reads VisitorArea rows through an EF Core context and converts between the database entity
 * VisitorArea and VisitorAreaBusiness with a nested mapper. Each query method gets a context for
 * the given transaction name and casts it to Acc_ModelContext. It runs the query inside a
 * JaegerMonitor scope, logs and rethrows failures, and disposes the context only when no
 * transaction name was passed, so a named transaction keeps its context open for later calls. One
 * mapper instance serves every mapping property until Dispose sets it to null. Child lookups are
 * not served here and throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using Serilog;

namespace JallaLio.Persistence.Repositories
{
    class VistorAreaPersistenceRepository : PersistenceSyncRepository<VisitorAreaBusiness, VisitorArea>,
        IVistorAreaRepository
    {
        #region Properties

        public override bool HasStatus => false;

        public override bool HasModified => true;

        /// <summary>
        /// Set once by Dispose so that later Dispose calls return before touching the mapper or the
        /// base class again.
        /// </summary>
        public bool IsDisposed { get; private set; }

        #endregion

        #region Constructors

        public VistorAreaPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Repeated calls return at the IsDisposed check. Any exception raised during disposal,
        /// including one from base.Dispose, is logged and swallowed rather than rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                IsDisposed = true;
                // Clearing the mapper means MapFromDatabase, MapToDatabase and
                // MapFromDatabaseNoneAsync all return null from here on.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Returns the first row whose Code and ParentGuid both match, mapped to a business object,
        /// or null when no row matches.
        /// </summary>
        public async Task<VisitorAreaBusiness> GetAsync(long code, Guid? parentGuid, CancellationToken token,
            string tranName)
        {
            var dbContext = await this.dbContext.GetContextAsync(tranName);
            var db = (Acc_ModelContext) dbContext;
            using var monitor = new JaegerMonitor();
            try
            {
                // Guid.Empty is folded into null so callers can pass either one to mean a
                // top-level area. For example, code 105 with Guid.Empty queries Code == 105 &&
                // ParentGuid == null.
                if (parentGuid.HasValue)
                    if (parentGuid == Guid.Empty)
                        parentGuid = null;

                var repositoryElement =
                    await db.VisitorAreas.FirstOrDefaultAsync(x => x.Code == code && x.ParentGuid == parentGuid,
                        token);
                if (repositoryElement == null)
                    return null;

                // The from-database mapping routes to the synchronous Map overload. That overload
                // leaves ChangeStatus at whatever a fresh VisitorAreaBusiness holds.
                return await MapFromDatabase.MapAsync(ContextGuid, repositoryElement,
                    new VisitorAreaBusiness(ContextGuid),
                    tranName, token);
            }
            catch (ThreadAbortException)
            {
                // Thread aborts are rethrown here, ahead of the general handler, so they propagate
                // without being logged.
                throw;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            finally
            {
                // With a transaction name the context belongs to that transaction and must stay
                // open; without one it was created for this call alone.
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
        }

        /// <summary>
        /// Unlike GetAsync, a null or empty parentGuid here adds no parent filter. It returns every
        /// area with the given status under any parent, not only top-level ones.
        /// </summary>
        public async Task<IEnumerable<VisitorAreaBusiness>> GetAllAsync(Guid? parentGuid, bool status,
            CancellationToken token,
            string tranName)
        {
            var dbContext = await this.dbContext.GetContextAsync(tranName);
            var db = (Acc_ModelContext) dbContext;
            using var monitor = new JaegerMonitor();
            try
            {
                var repositoryElements = db.VisitorAreas.Where(q => q.Status == status);
                // The parent filter is added only for a real, non-empty Guid, so the status filter
                // is always applied and the parent filter is optional.
                if ((parentGuid ?? Guid.Empty) != Guid.Empty)
                    repositoryElements = repositoryElements?.Where(q => q.ParentGuid == parentGuid);

                // The deferred query runs while this mapping is awaited, so the mapped list is
                // complete before the finally block can dispose the context.
                return await MapFromDatabase.MapListAsync(ContextGuid, repositoryElements,
                    tranName: tranName, token: token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
        }

        /// <summary>
        /// Proposes the next Code for a level as the highest existing Code at that level plus one.
        /// Codes are counted across all parents at that level.
        /// </summary>
        public async Task<long> GetNextCodeAsync(short level, CancellationToken token,
            string tranName)
        {
            var dbContext = await this.dbContext.GetContextAsync(tranName);
            var db = (Acc_ModelContext) dbContext;
            using var monitor = new JaegerMonitor();
            try
            {
                var element = await db.VisitorAreas
                    .Where(q => q.Level == level)
                    .OrderByDescending(x => x.Code)
                    .Take(1)
                    .FirstOrDefaultAsync(token);
                // A level with no rows starts at 100. If level 2 already holds codes 100, 101 and
                // 107, the result is 108.
                if (element == null)
                    return 100;

                return element.Code + 1;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
        }

        /// <summary>
        /// Always throws, so callers must read children from the cache instead of this repository.
        /// </summary>
        public Task<IEnumerable<VisitorAreaBusiness>> GetChildrenAsync(Guid parentGuid, CancellationToken token,
            string tranName)
        {
            throw new NotImplementedException("Please Use Cache");
        }

        /// <summary>
        /// All three mapping properties hand out the same Mapper instance, which is why clearing it
        /// in Dispose affects every direction.
        /// </summary>
        public override IItemAsyncMapper<VisitorArea, VisitorAreaBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<VisitorAreaBusiness, VisitorArea> MapToDatabase => Mapper;

        public override IItemMapper<VisitorArea, VisitorAreaBusiness> MapFromDatabaseNoneAsync => Mapper;

        #endregion

        #region Fields

        /// <summary>
        /// Created together with the repository; Dispose replaces it with null.
        /// </summary>
        private mapper Mapper { get; set; } = new();

        #endregion

        #region Nested Classes

        #region Mapper

        /// <summary>
        /// Implements the business-to-entity, entity-to-business and synchronous entity-to-business
        /// mappings in a single class. Every async overload completes synchronously through
        /// Task.FromResult.
        /// </summary>
        class mapper : IItemAsyncMapper<VisitorAreaBusiness, VisitorArea>,
            IItemAsyncMapper<VisitorArea, VisitorAreaBusiness>, IItemMapper<VisitorArea, VisitorAreaBusiness>
        {
            #region Methods

            /// <summary>
            /// A null source yields null. Otherwise the given destination is filled in place, or a
            /// new VisitorArea is created when none is given.
            /// </summary>
            public Task<VisitorArea> MapAsync(string contextGuid, VisitorAreaBusiness source,
                VisitorArea destination = null, string tranName = "",
                CancellationToken token = new CancellationToken())
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    destination ??= new VisitorArea();
                    destination.Level = source.Level;
                    // Description, HostRefrenced, DeliveryMessage and DeliveryShortMessage fall
                    // back to "" when null, so these entity fields are written as empty strings
                    // rather than null. ChangeStatus and ContextGuid are not carried over.
                    destination.Description = source.Description ?? "";
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ParentGuid = source.ParentGuid;
                    destination.FullCode = source.FullCode;
                    destination.Code = source.Code;
                    destination.ServerStatus = source.ServerStatus;
                    destination.HostRefrenced = source.HostRefrenced ?? "";
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage ?? "";
                    destination.DeliveryShortMessage = source.DeliveryShortMessage ?? "";
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult(destination);
            }

            public Task<VisitorAreaBusiness> MapAsync(string contextGuid, VisitorArea source,
                VisitorAreaBusiness destination = null, string tranName = "",
                CancellationToken token = new CancellationToken())
            {
                // Runs the synchronous entity-to-business Map; the transaction name is passed
                // along but the token is not.
                return Task.FromResult(Map(contextGuid, source, destination, tranName));
            }

            /// <summary>
            /// Copies one business object onto another, or onto a new one bound to contextGuid.
            /// Nullable strings are copied as they are, with no "" fallback.
            /// </summary>
            public VisitorAreaBusiness Map(string contextGuid, VisitorAreaBusiness source,
                VisitorAreaBusiness destination = null, string tranName = "",
                CancellationToken token = new CancellationToken())
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    destination ??= new VisitorAreaBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Level = source.Level;
                    destination.Description = source.Description;
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ParentGuid = source.ParentGuid;
                    // Unlike the entity-to-business Map, this copy always marks the result as
                    // Synced, whatever the source's ChangeStatus was.
                    destination.ChangeStatus = EntityChangeSt.Synced;
                    destination.FullCode = source.FullCode;
                    destination.Code = source.Code;
                    destination.ServerStatus = source.ServerStatus;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return destination;
            }

            public Task<List<VisitorArea>> MapListAsync(string contextGuid, IEnumerable<VisitorAreaBusiness> source,
                List<VisitorArea> destination = null, string tranName = "",
                CancellationToken token = new CancellationToken())
            {
                // Each element is mapped by MapperUtilities through this mapper, so the null and
                // empty-string rules of the single-item MapAsync apply per item.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            public Task<List<VisitorAreaBusiness>> MapListAsync(string contextGuid, IEnumerable<VisitorArea> source,
                List<VisitorAreaBusiness> destination = null, string tranName = "",
                CancellationToken token = new CancellationToken())
            {
                // Used by GetAllAsync. Items go through the entity-to-business mapping, so
                // ChangeStatus is not set on them.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            /// <summary>
            /// Copies entity fields onto an existing business object, or onto a new one bound to
            /// contextGuid. When a destination is passed, its ChangeStatus is left unchanged
            /// because this overload never assigns it.
            /// </summary>
            public VisitorAreaBusiness Map(string contextGuid, VisitorArea source,
                VisitorAreaBusiness destination = null, string tranName = "",
                CancellationToken token = new CancellationToken())
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    // A null entity maps to null even when a destination object was supplied; the
                    // supplied object is left untouched.
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    destination ??= new VisitorAreaBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Description = source.Description;
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Code = source.Code;
                    destination.FullCode = source.FullCode;
                    destination.ParentGuid = source.ParentGuid;
                    destination.Level = source.Level;
                    destination.ServerStatus = source.ServerStatus;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return destination;
            }

            #endregion
        }

        #endregion

        #endregion
    }
}
