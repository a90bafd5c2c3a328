/*
 * Reads and deletes VisitorCity rows, which pair a visitor with a city, through Entity Framework
 * Core, and converts them between entity and business objects. Each query gets a context from the
 * shared holder by transaction name and projects rows straight into business objects that carry
 * the visitor's full name. Any failure is logged and rethrown, and the context is disposed only
 * when no transaction name was given. Deleting by visitor requires a transaction name, so the
 * lookup it runs first leaves the context open for the delete that follows. A private nested
 * mapper handles both directions and is handed to the base repository through MapFromDatabase and
 * MapToDatabase until Dispose clears it.
 */
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VisitorCity = JallaLio.Entities.Advertise.VisitorCity;
namespace JallaLio.Persistence.Repositories.Advertise
{
    internal partial class VisitorCityPersistanceRepository : PersistenceRepository<VisitorCityBusiness, VisitorCity>, IVisitorCityRepository
    {
        /// <summary>
        /// One mapper instance implements both mapping interfaces, so the same object is returned
        /// by MapFromDatabase and MapToDatabase.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public VisitorCityPersistanceRepository(ContextHolder db) : base(db) { }
        /// <summary>
        /// Both overrides report that the entity has Status and Modified columns, which the
        /// projections below read.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// Returns every row for one visitor. The filter and the Select projection run in the
        /// query, so each result gets VisitorName from the joined Visitor row without a separate
        /// mapper pass.
        /// </summary>
        public async Task<IEnumerable<VisitorCityBusiness>> GetAllAsync(Guid visitorGuid, string tranName)
        {
            var context = (Model.Adv_ModelContext)await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            using JaegerMonitor monitor = new JaegerMonitor();
            // Stays null only if the query throws, and in that case the exception is rethrown
            // before the return is reached.
            List<VisitorCityBusinessWithEmptyConstructor> query = null;
            try
            {
                query = await context.Set<VisitorCity>().Include(q => q.City).Include(q => q.Visitor).AsQueryable().Where(q => q.VisitorGuid == visitorGuid)
                .Select(source => new VisitorCityBusinessWithEmptyConstructor()
                {
                    CityGuid = source.CityGuid,
                    VisitorGuid = source.VisitorGuid,
                    Guid = source.Guid,
                    Modified = source.Modified,
                    Status = source.Status,
                    VisitorName = source.Visitor.FullName
                }).ToListAsync();

            }
            catch (Exception ex)
            {
                // Logged, then rethrown with throw; so the caller still sees the original
                // exception and stack.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // With a transaction name the context belongs to that transaction and must stay
                // open for later calls in it, so it is released here only for standalone calls.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync("GetAllAsync").ConfigureAwait(false);
            }
            return query;
        }
        /// <summary>
        /// Overload that forwards to the two-argument version; tryCount is not passed on.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveByVisitorGuidAsync(Guid visitorGuid, short tryCount, string tranName) => RemoveByVisitorGuidAsync(visitorGuid, tranName);
        public async Task<ReturnedSaveFuncInfo> RemoveByVisitorGuidAsync(Guid visitorGuid, string tranName)
        {
            // An empty string is rejected like null, because the lookup and delete below must
            // share one transaction context.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            Model.Adv_ModelContext dbContext = (Model.Adv_ModelContext)await base.dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            ReturnedSaveFuncInfo ret;
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                ret = new ReturnedSaveFuncInfo();
                // Because tranName is non-empty here, GetAllAsync does not dispose the context, so
                // DeleteRangeAsync can reuse it. For example, a visitor linked to three cities
                // yields three Guids that are deleted together.
                var list = await GetAllAsync(visitorGuid, tranName);
                // The null-conditional passes null rather than a list if the lookup returned null.
                await DeleteRangeAsync(list?.Select(q => q.Guid).ToList(), default, tranName);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return ret;
        }
        /// <summary>
        /// Same projection as the visitor lookup, filtered by city instead, so it returns every
        /// visitor linked to one city.
        /// </summary>
        public async Task<IEnumerable<VisitorCityBusiness>> GetAllCityAsync(Guid cityGuid, string tranName)
        {
            var context = (Model.Adv_ModelContext)await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            using JaegerMonitor monitor = new JaegerMonitor();
            List<VisitorCityBusinessWithEmptyConstructor> query = null;
            try
            {
                query = await context.Set<VisitorCity>().Include(q => q.City).Include(q => q.Visitor).AsQueryable().Where(q => q.CityGuid == cityGuid)
                .Select(source => new VisitorCityBusinessWithEmptyConstructor()
                {
                    CityGuid = source.CityGuid,
                    VisitorGuid = source.VisitorGuid,
                    Guid = source.Guid,
                    Modified = source.Modified,
                    Status = source.Status,
                    VisitorName = source.Visitor.FullName
                }).ToListAsync();

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync("GetAllCityAsync").ConfigureAwait(false);
            }
            return query;
        }
        /// <summary>
        /// A null status disables the filter and returns all rows. For example, true returns only
        /// rows whose Status is true. The token is passed to ToListAsync, so cancellation stops the
        /// query.
        /// </summary>
        public override async Task<IEnumerable<VisitorCityBusiness>> GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            var context = (Model.Adv_ModelContext)await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            using JaegerMonitor monitor = new JaegerMonitor();
            List<VisitorCityBusinessWithEmptyConstructor> query = null;
            try
            {
                query = await context.Set<VisitorCity>().Include(q => q.City).Include(q => q.Visitor).AsQueryable().Where(q => status == null || q.Status == status)
                .Select(source => new VisitorCityBusinessWithEmptyConstructor()
                {
                    CityGuid = source.CityGuid,
                    VisitorGuid = source.VisitorGuid,
                    Guid = source.Guid,
                    Modified = source.Modified,
                    Status = source.Status,
                    VisitorName = source.Visitor.FullName
                }).ToListAsync(token);

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync("GetAllAsync").ConfigureAwait(false);
            }
            return query;
        }
        /// <summary>
        /// Projects first and then calls SingleOrDefaultAsync on Guid. It returns null when no row
        /// matches and throws if more than one row shares the Guid.
        /// </summary>
        public override async Task<VisitorCityBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            var context = (Model.Adv_ModelContext)await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            using JaegerMonitor monitor = new JaegerMonitor();
            VisitorCityBusiness query = null;
            try
            {
                query = await context.Set<VisitorCity>().Include(q => q.City).Include(q => q.Visitor).AsQueryable()
                .Select(source => new VisitorCityBusinessWithEmptyConstructor()
                {
                    CityGuid = source.CityGuid,
                    VisitorGuid = source.VisitorGuid,
                    Guid = source.Guid,
                    Modified = source.Modified,
                    Status = source.Status,
                    VisitorName = source.Visitor.FullName
                }).SingleOrDefaultAsync(q => q.Guid == guid, token).ConfigureAwait(false);

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync("GetAsync").ConfigureAwait(false);
            }
            return query;
        }
        /// <summary>
        /// Set on the first Dispose call, so later calls return at once.
        /// </summary>
        public bool IsDisposed { get; private set; }
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                // After this, MapFromDatabase and MapToDatabase return null.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Both properties expose the same mapper through its two interface views.
        /// </summary>
        public override IItemAsyncMapper<VisitorCity, VisitorCityBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<VisitorCityBusiness, VisitorCity> MapToDatabase => Mapper;
        private class mapper : IItemAsyncMapper<VisitorCityBusiness, VisitorCity>, IItemAsyncMapper<VisitorCity, VisitorCityBusiness>
        {

            /// <summary>
            /// Business-to-entity direction. A null source gives a completed task holding null. A
            /// given destination is updated in place and returned; otherwise a new entity is made.
            /// Only Guid, Modified, VisitorGuid and CityGuid are copied.
            /// </summary>
            public Task<VisitorCity> MapAsync(string contextGuid, VisitorCityBusiness source, VisitorCity destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new VisitorCity();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.VisitorGuid = source.VisitorGuid;
                    destination.CityGuid = source.CityGuid;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Entity-to-business direction with the same null and destination rules. ContextGuid
            /// is written even on an existing destination, so the returned object always carries
            /// the caller's context.
            /// </summary>
            public Task<VisitorCityBusiness> MapAsync(string contextGuid, VisitorCity source, VisitorCityBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new VisitorCityBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.VisitorGuid = source.VisitorGuid;
                    destination.CityGuid = source.CityGuid;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<List<VisitorCity>> MapListAsync(string contextGuid, IEnumerable<VisitorCityBusiness> source, List<VisitorCity> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Delegates list mapping to MapperUtilities, passing this mapper so each item goes
                // through the single-item MapAsync above.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            public Task<List<VisitorCityBusiness>> MapListAsync(string contextGuid, IEnumerable<VisitorCity> source, List<VisitorCityBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Reverse-direction counterpart of the list mapping above, built the same way.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }

    }
}
