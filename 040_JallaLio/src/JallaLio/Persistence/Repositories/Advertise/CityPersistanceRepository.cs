/*
 * Reads City rows from EF Core contexts, joined to their State, and projects them into
 * CityBusiness objects; it also checks name uniqueness and runs a stored-procedure update. Each
 * method asks the inherited dbContext holder for a context by transaction name. Most methods
 * dispose that context in a finally block only when the name is null or empty. Failures are logged
 * through Serilog and rethrown unchanged. The nested mapper converts items and lists both ways
 * between City and CityBusiness, is exposed through the mapping properties, and is dropped by
 * Dispose.
 */
namespace JallaLio.Persistence.Repositories.Advertise
{
    using JallaLio.Entities.Advertise;
    using JallaLio.Model;
    using JallaLio.Persistence;
    using EntityCache.Business.Advertise;
    using EntityCache.Core.Repository.Advertise;
    using Microsoft.EntityFrameworkCore;
    using PacketParser;
    using PacketParser.Entities;
    using PacketParser.Mapping;
    using Serilog;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    internal class CityPersistanceRepository
                           : PersistenceRepository<CityBusiness, City>, ICityRepository
    {
        /// <summary>
        /// Both report true; City carries the Status and Modified columns that the projections
        /// below copy.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        /// <summary>
        /// Set by the first Dispose call and never reset, so later calls do nothing.
        /// </summary>
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// One instance covers both mapping directions; after Dispose it is null, so
        /// MapFromDatabase and MapToDatabase then return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public CityPersistanceRepository(ContextHolder db) : base(db)
        {
        }

        public async Task<IEnumerable<CityBusiness>> GetAllAsync(string search, Guid StateGuid, CancellationToken token, bool? status, string tranName)
        {
            // The cast happens before the try block, so a context of another type throws
            // InvalidCastException unlogged and skips the finally.
            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName);
            using var monitor = new JaegerMonitor();
            try
            {
                // A null search leaves ids null, so no word filter is applied.
                var ids = search?.FixString()?.SplitString();
                // Cancellation seen here returns null instead of throwing; cancellation during
                // ToListAsync throws OperationCanceledException, which the first catch rethrows
                // without logging.
                if (token.IsCancellationRequested) return default;

                IQueryable<City> query = context.Cities.Include(q => q.State);



                if (ids is not null)
                {
                    // Each Where stacks on the previous ones, so the words combine with AND. For
                    // words "ab" and "cd", a city is kept only if "ab" appears in its city or
                    // state name and "cd" also appears in one of them. Words enter the LIKE
                    // pattern as-is, so % or _ inside a word act as wildcards.
                    foreach (var word in ids)
                    {
                        // Empty entries are skipped because "%%" would match every row anyway.
                        if (!string.IsNullOrEmpty(word))
                        {
                            query = query.Where(p => EF.Functions.Like(p.CityName, $"%{word}%") ||
                                                     EF.Functions.Like(p.State.StateName, $"%{word}%"));
                        }
                    }
                }

                // Guid.Empty means no state filter, so the search spans all states.
                if (StateGuid != Guid.Empty)
                {
                    query = query.Where(p => p.StateGuid == StateGuid);
                }

                // A null status returns rows of any Status.
                if (status != null)
                {
                    query = query.Where(p => p.Status == status.Value);
                }

                // Cities of one state stay together, ordered by CityName. States themselves are
                // ordered by their key, not by StateName.
                query = query.OrderBy(x => x.StateGuid).ThenBy(x => x.CityName);


                // Reading source.State.StateName makes EF Core join State in SQL; the Include has
                // no effect once the query projects to a non-entity. Only the listed columns are
                // fetched.
                return await query.Select(source => new CityBusinessWithEmptyConstructor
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
                }).ToListAsync(token);
            }


            catch (System.OperationCanceledException) { throw; }

            catch (Exception ex)
            {
                Serilog.Log.Error(ex,"");
                throw;
            }
            finally
            {
                // A context obtained under a transaction name is left open; without a name this
                // call owns it and releases it.
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync();
            }
        }
        /// <summary>
        /// Returns the first city whose CityName equals Name under the database's string
        /// comparison, or null. No order is set, so which of several same-named rows is returned is
        /// not fixed.
        /// </summary>
        public async Task<CityBusiness> GetAsync(string Name, string tranName)
        {
            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName);
            using var monitor = new JaegerMonitor();
            try
            {
                // The predicate after Select still runs in SQL, because EF Core maps the projected
                // CityName back to the column.
                return await context.Set<City>().Include(p => p.State).Select(source => new CityBusinessWithEmptyConstructor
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
                }).FirstOrDefaultAsync(q => q.CityName == Name);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex,"");
                throw;
            }
            finally { if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync(); }
        }

        /// <summary>
        /// SingleOrDefaultAsync returns null when no row has the guid, and throws
        /// InvalidOperationException, logged then rethrown, if more than one does.
        /// </summary>
        public override async Task<CityBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName);
            using var monitor = new JaegerMonitor();
            try
            {
                return await context.Set<City>().Include(p => p.State).Select(source => new CityBusinessWithEmptyConstructor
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
                }).SingleOrDefaultAsync(q => q.Guid == guid, token);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex,"");
                throw;
            }
            finally { if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync(); }

        }

        public async Task UpdateAllCityChecked(AdvertiseType type, short tryCount, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                // The enum is passed as its short value. ExecuteSqlRawAsync sends the {0}
                // placeholder as a database parameter, not as SQL text.
                await context.Database.ExecuteSqlRawAsync("sp_City_UpdateAllCityFromSite {0}", (short)type);
            }

            catch (Exception ex)
            {
                Serilog.Log.Error(ex,"");
                throw;
            }
        }

        /// <summary>
        /// Returns true when no other city uses the name. Passing the city's own guid excludes its
        /// row, so an unchanged name passes on save, while a guid absent from the table checks
        /// every row. Example: with rows (A, "x") and (B, "y"), name "x" with guid A gives true and
        /// with guid B gives false.
        /// </summary>
        public async Task<bool> CheckNameAsync(string name, Guid guid, string tranName)
        {
            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName);
            using var monitor = new JaegerMonitor();
            try
            {
                // The query itself runs synchronously through FirstOrDefault.
                return (context.Cities.FirstOrDefault(p => p.CityName == name && p.Guid != guid) == null);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex,"");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync();
            }

        }

        /// <summary>
        /// Unlike the search overload, the state filter always applies and no sort is set, so rows
        /// arrive in database order.
        /// </summary>
        public async Task<IEnumerable<CityBusiness>> GetAllAsync(Guid stateGuid, bool? status, string tranName)
        {
            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName);

            using var monitor = new JaegerMonitor();
            try
            {
                var query = context.Cities.AsQueryable().Include(q => q.State).Where(q => q.StateGuid == stateGuid);
                if (status.HasValue)
                {
                    query = query.Where(q => q.Status == status);
                }

                return await query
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
                 }).ToListAsync();

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex,"");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync();
            }

        }

        /// <summary>
        /// Only the first call clears the mapper and reaches base.Dispose. IsDisposed is set first,
        /// so if base.Dispose throws, later calls return without retrying.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }

            catch (Exception ex)
            {
                Serilog.Log.Error(ex,"");
                throw;
            }
        }

        public override IItemAsyncMapper<City, CityBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<CityBusiness, City> MapToDatabase => Mapper;
        /// <summary>
        /// Synchronous mapping is not offered; reading this property always throws
        /// NotSupportedException.
        /// </summary>
        public override IItemMapper<City, CityBusiness> MapFromDatabaseNoneAsync
        {
            get { throw new NotSupportedException(); }
        }




        /// <summary>
        /// Copies fields without touching the database, and each MapAsync returns an already
        /// completed task. Of the two MapAsync methods, only the one that produces CityBusiness
        /// uses contextGuid.
        /// </summary>
        private class mapper : IItemAsyncMapper<CityBusiness, City>, IItemAsyncMapper<City, CityBusiness>
        {
            public Task<City> MapAsync(string contextGuid, CityBusiness source, City destination, string tranName, CancellationToken token = default)
            {
                try
                {
                    // A null source yields null even when a destination was supplied, so the
                    // caller gets null back rather than its own object.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A supplied entity is updated in place and returned as the same object;
                    // otherwise a new City is created.
                    destination ??= new City();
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

                catch (Exception ex)
                {
                    Serilog.Log.Error(ex,"");
                    throw;
                }

                return Task.FromResult(destination);
            }

            public Task<CityBusiness> MapAsync(string contextGuid, City source, CityBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // ContextGuid is assigned even on a supplied destination, so a reused business
                    // object takes the caller's context guid.
                    destination ??= new CityBusiness(contextGuid);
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

                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Both list overloads hand this mapper to the shared MapListAsync extension, which
            /// converts the items.
            /// </summary>
            public Task<List<City>> MapListAsync(string contextGuid, IEnumerable<CityBusiness> source, List<City> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            public Task<List<CityBusiness>> MapListAsync(string contextGuid, IEnumerable<City> source, List<CityBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
        }

        /// <summary>
        /// Member-initializer projections in Select need a parameterless constructor. This subclass
        /// supplies one by passing the text of Guid.Empty, so every projected city carries that
        /// same fixed context guid.
        /// </summary>
        internal class CityBusinessWithEmptyConstructor : CityBusiness
        {
            public CityBusinessWithEmptyConstructor() : base(Guid.Empty.ToString()) { }
        }
    }

}
