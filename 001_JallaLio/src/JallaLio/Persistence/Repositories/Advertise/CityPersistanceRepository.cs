/*
 * Reads advertise City rows through an Entity Framework Core context and turns them into
 * CityBusiness objects, and runs a bulk city update through a stored procedure. Each data method
 * gets a context from the base class's dbContext holder under a transaction name, projects City
 * rows with their State into CityBusinessWithEmptyConstructor objects, logs and rethrows any
 * failure, and disposes the context only when no transaction name was given. With a named
 * transaction, the context stays open so later calls can share it. The nested mapper converts City
 * to and from CityBusiness, and the base repository uses it in both directions.
 */
using JallaLio.Entities.Advertise;
using JallaLio.Model;
using EntityCache.Business.Advertise;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core.Repository.Advertise;
using CityBusiness = EntityCache.Business.Advertise.CityBusiness;


namespace JallaLio.Persistence.Repositories.Advertise
{
    internal partial class CityPersistanceRepository : PersistenceRepository<EntityCache.Business.Advertise.CityBusiness, City>, ICityRepository
    {

        #region Properties

        /// <summary>
        /// Overridden to true for the base repository. City rows carry a Status column, which the
        /// filters and projections below read.
        /// </summary>
        public override bool HasStatus => true;

        /// <summary>
        /// Overridden to true. City rows carry a Modified value, which both mapper directions and
        /// every projection copy.
        /// </summary>
        public override bool HasModified => true;

        /// <summary>
        /// Both mapping directions return the same mapper instance, because the nested class
        /// implements both interfaces. Once Dispose has set Mapper to null, both properties return
        /// null.
        /// </summary>
        public override PacketParser.Mapping.IItemAsyncMapper<City, EntityCache.Business.Advertise.CityBusiness> MapFromDatabase => Mapper;

        public override PacketParser.Mapping.IItemAsyncMapper<EntityCache.Business.Advertise.CityBusiness, City> MapToDatabase => Mapper;

        /// <summary>
        /// Holds one mapper per repository. Dispose sets it to null, so the mapping properties must
        /// not be used after disposal.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        #endregion

        #region Constructor
        public CityPersistanceRepository(ContextHolder db) : base(db)
        {
        }
        #endregion


        #region Implements

        /// <summary>
        /// The search string can hold several words, and every word must match the city name or its
        /// state name. StateGuid set to Guid.Empty means all states, and a null status means any
        /// status. The results are ordered by state and then by city name.
        /// </summary>
        public async Task<IEnumerable<CityBusiness>> GetAllAsync(string search, Guid StateGuid, CancellationToken token, bool? status, string tranName)
        {
            List<CityBusinessWithEmptyConstructor> result = null;
            // A non-empty tranName gives this call a context that belongs to that transaction. The
            // finally block then leaves it open; otherwise the context is disposed there.
            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, 60000, "GetAllAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccAdvertiseSqlServerPersistence\\Advertise\\CityPersistanceRepository.cs", 25).ConfigureAwait(false);

            // The monitor is disposed through using when the method returns, including when it
            // throws.
            using var monitor = new JaegerMonitor("GetAllAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccAdvertiseSqlServerPersistence\\Advertise\\CityPersistanceRepository.cs", 60000);
            try
            {
                // Null search gives null SearchWords, so no text filter is added. FixString and
                // SplitString normalise the text and split it on the listed separator characters.
                var SearchWords = search?.FixString()?.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");
                // Cancellation is checked before the query is built, and again by ToListAsync
                // through the same token.
                token.ThrowIfCancellationRequested();
                IQueryable<City> queryResult = context.Cities.Include(q => q.State);
                // Each word adds its own Where, and the Where clauses combine with AND. For "north
                // tehran", a row must contain "north" in CityName or StateName and must also
                // contain "tehran" in one of them. Empty fragments left by runs of separators are
                // skipped.
                if (SearchWords != null)
                    foreach (var word in SearchWords)
                        if (!string.IsNullOrEmpty(word))
                            queryResult = queryResult.Where(p => EF.Functions.Like(p.CityName, $"%{word}%")
                            || EF.Functions.Like(p.State.StateName, $"%{word}%"));
                // Guid.Empty is the "no state filter" value here. The other GetAllAsync overload
                // always filters by state.
                if (StateGuid != Guid.Empty)
                    queryResult = queryResult.Where(p => p.StateGuid == StateGuid);
                if (status.HasValue)
                    queryResult = queryResult.Where(p => p.Status == status.Value);
                // The ordering is by StateGuid and not by state name, so states come out grouped
                // but not sorted by name.
                queryResult = queryResult.OrderBy(x => x.StateGuid).ThenBy(x => x.CityName);
                // The projection runs in SQL and reads StateName from the joined State.
                // ContextGuid is not set on these objects, unlike those built by the mapper.
                result = await queryResult.Select(source => new CityBusinessWithEmptyConstructor
                {
                    CityName = source.CityName,
                    Guid = source.Guid,
                    isDivarCity = source.isDivarCity,
                    isNiazKadeCity = source.isNiazKadeCity,
                    isNiazmandyHaCity = source.isNiazmandyHaCity,
                    isSheypoorCity = source.isSheypoorCity,
                    Modified = source.Modified,
                    StateGuid = source.StateGuid,
                    Status = source.Status,
                    Weight = source.Weight,
                    StateName = source.State.StateName
                })?.ToListAsync(token);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown without being logged, so cancelled requests do not
                // reach the error log.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure is logged and then rethrown unchanged, so callers still see
                // the original exception.
                WebErrorLog.Instance.StartLog(ex, "", "GetAllAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccAdvertiseSqlServerPersistence\\Advertise\\CityPersistanceRepository.cs", 61);
                throw;
            }
            finally { if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync("GetAllAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccAdvertiseSqlServerPersistence\\Advertise\\CityPersistanceRepository.cs").ConfigureAwait(false); }
            return result;
        }

        /// <summary>
        /// Finds a city by exact name. It returns null when none matches, and it takes no
        /// cancellation token.
        /// </summary>
        public async Task<CityBusiness> GetAsync(string Name, string tranName)
        {
            CityBusiness result = null;
            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, 60000, "GetAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccAdvertiseSqlServerPersistence\\Advertise\\CityPersistanceRepository.cs", 73).ConfigureAwait(false);
            using var monitor = new JaegerMonitor("GetAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccAdvertiseSqlServerPersistence\\Advertise\\CityPersistanceRepository.cs", 60000);
            try
            {
                // The name filter is applied after the projection and compares the projected
                // CityName. With no ordering, duplicate names give whichever row the database
                // returns first.
                result = await context.Set<City>().Include(p => p.State).AsQueryable().Select(source => new CityBusinessWithEmptyConstructor
                {
                    CityName = source.CityName,
                    Guid = source.Guid,
                    isDivarCity = source.isDivarCity,
                    isNiazKadeCity = source.isNiazKadeCity,
                    isNiazmandyHaCity = source.isNiazmandyHaCity,
                    isSheypoorCity = source.isSheypoorCity,
                    Modified = source.Modified,
                    StateGuid = source.StateGuid,
                    Status = source.Status,
                    Weight = source.Weight,
                    StateName = source.State.StateName
                })?.FirstOrDefaultAsync(q => q.CityName == Name);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", "GetAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccAdvertiseSqlServerPersistence\\Advertise\\CityPersistanceRepository.cs", 95);
                throw;
            }
            finally { if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync("GetAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccAdvertiseSqlServerPersistence\\Advertise\\CityPersistanceRepository.cs").ConfigureAwait(false); }
            return result;
        }

        /// <summary>
        /// Looks a city up by its Guid, with the same projection as the list queries.
        /// </summary>
        public override async Task<CityBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            CityBusiness result = null;
            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, 60000, "GetAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccAdvertiseSqlServerPersistence\\Advertise\\CityPersistanceRepository.cs", 105).ConfigureAwait(false);
            using var monitor = new JaegerMonitor("GetAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccAdvertiseSqlServerPersistence\\Advertise\\CityPersistanceRepository.cs", 60000);
            try
            {
                // SingleOrDefaultAsync returns null when no row matches and throws if more than
                // one row has the same Guid. That exception is logged and rethrown below.
                result = await context.Set<City>().Include(q => q.State).AsQueryable()
                    .Select(source => new CityBusinessWithEmptyConstructor
                    {
                        CityName = source.CityName,
                        Guid = source.Guid,
                        isDivarCity = source.isDivarCity,
                        isNiazKadeCity = source.isNiazKadeCity,
                        isNiazmandyHaCity = source.isNiazmandyHaCity,
                        isSheypoorCity = source.isSheypoorCity,
                        Modified = source.Modified,
                        StateGuid = source.StateGuid,
                        Status = source.Status,
                        Weight = source.Weight,
                        StateName = source.State.StateName
                    }).SingleOrDefaultAsync(p => p.Guid == guid, token).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", "GetAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccAdvertiseSqlServerPersistence\\Advertise\\CityPersistanceRepository.cs", 127);
                throw;
            }
            finally { if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync("GetAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccAdvertiseSqlServerPersistence\\Advertise\\CityPersistanceRepository.cs").ConfigureAwait(false); }
            return result;
        }

        /// <summary>
        /// The tryCount argument is ignored, and this overload just forwards to the one below.
        /// </summary>
        public Task UpdateAllCityChecked(AdvertiseType type, short tryCount, string tranName) => UpdateAllCityChecked(type, tranName);
        /// <summary>
        /// Runs the update for one AdvertiseType in the database and returns nothing. No City rows
        /// are loaded or tracked.
        /// </summary>
        public async Task UpdateAllCityChecked(AdvertiseType type, string tranName)
        {
            using var monitor = new JaegerMonitor("UpdateAllCityChecked", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccAdvertiseSqlServerPersistence\\Advertise\\CityPersistanceRepository.cs", 60000);
            Adv_ModelContext context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, 60000, "UpdateAllCityChecked", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccAdvertiseSqlServerPersistence\\Advertise\\CityPersistanceRepository.cs", 138).ConfigureAwait(false);
            try
            {
                // ExecuteSqlRawAsync sends the {0} placeholder as a database parameter holding the
                // enum's short value. The value is not spliced into the SQL text.
                await context.Database
                    .ExecuteSqlRawAsync("sp_City_UpdateAllCityFromSite {0}", (short)type);
                return;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", "UpdateAllCityChecked", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccAdvertiseSqlServerPersistence\\Advertise\\CityPersistanceRepository.cs", 145);
                throw;
            }
            finally { if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync("UpdateAllCityChecked", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccAdvertiseSqlServerPersistence\\Advertise\\CityPersistanceRepository.cs").ConfigureAwait(false); }
        }

        /// <summary>
        /// Returns true when no other city has this name. Pass the city's own guid when renaming,
        /// so that its current row is excluded. Example: city A with Guid g1 named "X" gives true
        /// for CheckNameAsync("X", g1) and false for CheckNameAsync("X", g2).
        /// </summary>
        public async Task<bool> CheckNameAsync(string name, Guid guid, string tranName)
        {
            Adv_ModelContext context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, 60000, "CheckNameAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccAdvertiseSqlServerPersistence\\Advertise\\CityPersistanceRepository.cs", 153).ConfigureAwait(false);
            using var monitor = new JaegerMonitor("CheckNameAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccAdvertiseSqlServerPersistence\\Advertise\\CityPersistanceRepository.cs", 60000);
            try
            {
                // This query runs synchronously with FirstOrDefault, even though the method is
                // async. A match with a different Guid means the name is taken.
                var SecondCategory = context.Cities.FirstOrDefault(p => p.CityName == name && p.Guid != guid);
                return SecondCategory == null;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", "CheckNameAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccAdvertiseSqlServerPersistence\\Advertise\\CityPersistanceRepository.cs", 162);
                throw;
            }
            finally { if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync("CheckNameAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccAdvertiseSqlServerPersistence\\Advertise\\CityPersistanceRepository.cs").ConfigureAwait(false); }
        }

        /// <summary>
        /// Lists the cities of one state, with an optional status filter. The results have no
        /// ordering, and the call takes no cancellation token.
        /// </summary>
        public async Task<IEnumerable<CityBusiness>> GetAllAsync(Guid stateGuid, bool? status, string tranName)
        {
            List<CityBusinessWithEmptyConstructor> result = null;
            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, 60000, "GetAllAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccAdvertiseSqlServerPersistence\\Advertise\\CityPersistanceRepository.cs", 174).ConfigureAwait(false);

            using var monitor = new JaegerMonitor("GetAllAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccAdvertiseSqlServerPersistence\\Advertise\\CityPersistanceRepository.cs", 60000);
            try
            {
                IQueryable<City> queryResult = context.Cities.AsQueryable().Include(q => q.State);

                // The state filter is always applied, so Guid.Empty only matches rows whose
                // StateGuid is empty.
                queryResult = queryResult.Where(p => p.StateGuid == stateGuid);
                // Passing null leaves status unfiltered. When status has a value, the nullable is
                // compared directly with p.Status.
                if (status.HasValue)
                    queryResult = queryResult.Where(p => p.Status == status);
                result = await queryResult
                .Select(source => new CityBusinessWithEmptyConstructor
                {
                    CityName = source.CityName,
                    Guid = source.Guid,
                    isDivarCity = source.isDivarCity,
                    isNiazKadeCity = source.isNiazKadeCity,
                    isNiazmandyHaCity = source.isNiazmandyHaCity,
                    isSheypoorCity = source.isSheypoorCity,
                    Modified = source.Modified,
                    StateGuid = source.StateGuid,
                    Status = source.Status,
                    Weight = source.Weight,
                    StateName = source.State.StateName
                })?.ToListAsync();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", "GetAllAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccAdvertiseSqlServerPersistence\\Advertise\\CityPersistanceRepository.cs", 198);
                throw;
            }
            finally { if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync("GetAllAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccAdvertiseSqlServerPersistence\\Advertise\\CityPersistanceRepository.cs").ConfigureAwait(false); }
            return result;
        }


        #endregion

        #region Dispose
        /// <summary>
        /// Set on the first Dispose call, so later calls return at once.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Dispose guards against running twice. The flag is set before base.Dispose, so a failure
        /// in the base does not cause the teardown to be tried again on a second call.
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
                WebErrorLog.Instance.StartLog(ex, "", "Dispose", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccAdvertiseSqlServerPersistence\\Advertise\\CityPersistanceRepository.cs", 222);
                throw;
            }
        }
        #endregion

        #region Mapper
        /// <summary>
        /// Converts between the City entity and CityBusiness in both directions. Each direction
        /// copies the same nine fields, and neither direction touches the State navigation.
        /// </summary>
        class mapper : IItemAsyncMapper<EntityCache.Business.Advertise.CityBusiness, City>, IItemAsyncMapper<City, EntityCache.Business.Advertise.CityBusiness>
        {
            #region map
            /// <summary>
            /// Maps business data onto an entity. A null source returns null and discards any given
            /// destination. A non-null destination is updated in place, so a City that EF is
            /// already tracking can receive the changes.
            /// </summary>
            public Task<City> MapAsync(string contextGuid, CityBusiness source, City destination, string tranName, CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                    }
                    else
                    {
                        if (destination == null)
                            destination = new City();

                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.CityName = source.CityName;
                        destination.StateGuid = source.StateGuid;
                        destination.Weight = source.Weight;
                        destination.isDivarCity = source.isDivarCity;
                        destination.isSheypoorCity = source.isSheypoorCity;
                        destination.isNiazKadeCity = source.isNiazKadeCity;
                        destination.isNiazmandyHaCity = source.isNiazmandyHaCity;
                    }

                    // The work is synchronous, so the result is wrapped in a completed task.
                    return Task.FromResult(destination);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, "", "MapAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccAdvertiseSqlServerPersistence\\Advertise\\CityPersistanceRepository.cs", 257);
                    throw;
                }
            }
            /// <summary>
            /// Maps an entity into a CityBusiness. A null source gives null. A missing destination
            /// is created with the given contextGuid.
            /// </summary>
            public Task<CityBusiness> MapAsync(string contextGuid, City source, CityBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                    }
                    else
                    {
                        if (destination == null)
                            destination = new CityBusiness(contextGuid);

                        // ContextGuid is also set when a destination is passed in, so a reused
                        // object always carries the caller's contextGuid.
                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.CityName = source.CityName;
                        destination.StateGuid = source.StateGuid;
                        destination.Weight = source.Weight;
                        destination.isDivarCity = source.isDivarCity;
                        destination.isSheypoorCity = source.isSheypoorCity;
                        destination.isNiazKadeCity = source.isNiazKadeCity;
                        destination.isNiazmandyHaCity = source.isNiazmandyHaCity;
                    }

                    return Task.FromResult(destination);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, "", "MapAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccAdvertiseSqlServerPersistence\\Advertise\\CityPersistanceRepository.cs", 286);
                    throw;
                }
            }
            #endregion

            #region MapList
            /// <summary>
            /// Both list overloads hand the work to MapperUtilities.MapListAsync with this mapper
            /// as the item mapper. The cancellation token is not passed on.
            /// </summary>
            public Task<List<City>> MapListAsync(string contextGuid, IEnumerable<CityBusiness> source, List<City> destination = null, string tranName = "", CancellationToken token = default) => MapperUtilities.MapListAsync<CityBusiness, City>(source, contextGuid, this, destination, tranName, 20);
            public Task<List<CityBusiness>> MapListAsync(string contextGuid, IEnumerable<City> source, List<CityBusiness> destination = null, string tranName = "", CancellationToken token = default) => MapperUtilities.MapListAsync<City, CityBusiness>(source, contextGuid, this, destination, tranName, 20);
            #endregion
        }
        #endregion
    }
}
