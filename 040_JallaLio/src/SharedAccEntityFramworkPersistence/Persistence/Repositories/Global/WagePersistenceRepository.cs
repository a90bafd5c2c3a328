/*
 * Reads wage rows from Global_ModelContext and converts them to and from WageBusiness through a
 * nested two-way mapper. Each query method gets a context from dbContext by transaction name and
 * runs a LINQ query on context.Wage. It maps the rows through MapFromDatabase, and on error it
 * logs and rethrows. In finally it disposes the context only when tranName is null or empty. One
 * mapper instance backs both async mapping properties and is cleared on Dispose, while the
 * synchronous mapping property always throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Global;
using EntityCache.Core.Repository.Global;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters.Khazane;
using PacketParser.Mapping;
using Serilog;
using SharedAccEntityFramworkPersistence.Entities.Global;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Global
{
    internal class WagePersistenceRepository : PersistenceRepository<WageBusiness, Wage>, IWageRepository
    {
        #region Properties

        /// <summary>
        /// A single instance serves both directions because the nested class implements both mapper
        /// interfaces; after Dispose sets it to null, MapFromDatabase and MapToDatabase return
        /// null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        /// <summary>
        /// There is no synchronous mapping path; any read of this property throws, so callers must
        /// use the async mappers.
        /// </summary>
        public override IItemMapper<Wage, WageBusiness> MapFromDatabaseNoneAsync => throw new NotSupportedException();

        /// <summary>
        /// Returns the same object as MapToDatabase; the property's interface type decides which
        /// MapAsync overload runs.
        /// </summary>
        public override IItemAsyncMapper<Wage, WageBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<WageBusiness, Wage> MapToDatabase => Mapper;

        /// <summary>
        /// Wage rows carry both Status and Modified columns, and the mapper copies both in each
        /// direction.
        /// </summary>
        public override bool HasStatus => true;

        public override bool HasModified => true;

        #endregion

        #region Constructor

        public WagePersistenceRepository(ContextHolder db) : base(db)
        { }

        #endregion

        #region IDispose

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// The IsDisposed check makes repeated calls a no-op. Any exception, including one from
        /// base.Dispose, is logged and swallowed, so Dispose never throws to its caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }

                // The flag is set before base.Dispose runs, so a failure there still leaves the
                // repository marked disposed.
                IsDisposed = true;
                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        #region Method

        /// <summary>
        /// Filter conditions combine with AND. A null filter returns every row, and each field has
        /// a value meaning "don't filter": null MasterType, EnWageType.Unknown, zero Price and null
        /// Status.
        /// </summary>
        public async Task<IEnumerable<WageBusiness>> GetAllAsync(WageFilter filter, CancellationToken token, string tranName)
        {
            var mdel = await dbContext.GetContextAsync(tranName, Constants.CommandTimeout, $"{nameof(GetAllAsync)}", Paths.WagePersistenceRepository);

            var context = mdel as Global_ModelContext;

            using var monitor = new JaegerMonitor($"{nameof(GetAllAsync)}", Paths.WagePersistenceRepository, Constants.CommandTimeout);

            try
            {
                var qu = context.Wage as IQueryable<Wage>;

                if (filter != null)
                {
                    if (filter.MasterType != null)
                    {
                        qu = qu.Where(q => q.MasterType == (short)filter.MasterType);
                    }

                    if (filter.WageType != EnWageType.Unknown)
                    {
                        qu = qu.Where(q => q.Type == (short)filter.WageType);
                    }

                    if (filter.Price != decimal.Zero)
                    {
                        // Price picks rows whose range contains it, bounds included; with
                        // MinTransaction 100 and MaxTransaction 1000, prices 100, 500 and 1000 all
                        // match and 1001 does not.
                        qu = qu.Where(q => filter.Price >= q.MinTransaction && filter.Price <= q.MaxTransaction);
                    }

                    if (filter.Status != null)
                    {
                        qu = qu.Where(q => q.Status == filter.Status.Value);
                    }
                }

                // Any() sends its own query before ToListAsync loads the rows. When nothing
                // matches, the method returns null rather than an empty list, so callers must
                // check for null.
                if (qu != null && qu.Any())
                {
                    // Only ToListAsync observes the token here; rows are converted through the
                    // mapper's list overload.
                    return await MapFromDatabase.MapListAsync(ContextGuid, await qu.ToListAsync(token), null, tranName, token);
                }
                return null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // With no transaction name, the context exists only for this call and is disposed
                // here, even after an exception.
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync($"{nameof(GetAllAsync)}", Paths.WagePersistenceRepository);
                }
            }
        }

        /// <summary>
        /// Finds other wages with the same master, transfer type and calculation method whose
        /// inclusive [min, max] range overlaps the given one; guid excludes the record being
        /// checked, so an edit does not collide with itself. ret.value stays null when there is no
        /// overlap.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<WageBusiness>>> IsDuplicateCodeAsync(EnKhazaneMaster master, EnWageType typeEnteghal, decimal minPrice, decimal maxPrice, Guid guid, EnWageCalculationMethod calcMethod, CancellationToken token, string tranName)
        {
            var mdel = await dbContext.GetContextAsync(tranName, Constants.CommandTimeout, $"{nameof(IsDuplicateCodeAsync)}", Paths.WagePersistenceRepository);

            var context = mdel as Global_ModelContext;

            using var monitor = new JaegerMonitor($"{nameof(IsDuplicateCodeAsync)}", Paths.WagePersistenceRepository, Constants.CommandTimeout);

            try
            {
                var ret = new ReturnedSaveFuncInfoWithValue<List<WageBusiness>>();

                // A range of 0 to 0 counts as unset, and an empty result comes back without
                // querying.
                if (minPrice == decimal.Zero && maxPrice == decimal.Zero)
                {
                    return ret;
                }

                // The candidate rows load synchronously with ToList, and the token is not passed
                // to this query.
                var uu = context.Wage.Where(q => q.MasterType == (int)master && q.Type == (int)typeEnteghal && q.CalculationMethod == (int)calcMethod).ToList();
                if (uu == null || uu.Count <= 0)
                {
                    return ret;
                }

                foreach (var s in uu)
                {
                    // Three tests catch overlap: new min inside the stored range, new max inside
                    // it, or the new range covering it. Against a stored 100–1000, 50–200 matches
                    // on max, 900–2000 on min, 50–2000 on cover, and 1000–2000 matches because
                    // bounds are inclusive; 1001–2000 does not.
                    if (((minPrice >= s.MinTransaction) && (minPrice <= s.MaxTransaction))
                        || ((maxPrice >= s.MinTransaction) && (maxPrice <= s.MaxTransaction))
                        || ((minPrice <= s.MinTransaction) && (maxPrice >= s.MaxTransaction)))
                    {
                        if (s.Guid != guid)
                        {
                            // The list is created only at the first conflict, which keeps value
                            // null when every candidate is skipped.
                            ret.value ??= new List<WageBusiness>();
                            ret.value.Add(await MapFromDatabase.MapAsync(ContextGuid, s, null, tranName, token));
                        }
                    }
                }

                return ret;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync($"{nameof(IsDuplicateCodeAsync)}", Paths.WagePersistenceRepository);
                }
            }
        }

        /// <summary>
        /// Returns the first row whose ServerGuid equals serverGuid, mapped to business form, or
        /// null when none matches. Unlike the other queries, this one opens no JaegerMonitor.
        /// </summary>
        public async Task<WageBusiness> GetByServerGuidAsync(Guid serverGuid, CancellationToken token, string tranName)
        {
            var mdel = await dbContext.GetContextAsync(tranName, Constants.CommandTimeout, $"{nameof(GetByServerGuidAsync)}", Paths.WagePersistenceRepository);

            var context = mdel as Global_ModelContext;

            try
            {
                var gp = await context.Wage.FirstOrDefaultAsync(q => q.ServerGuid != null && q.ServerGuid == serverGuid, token);

                if (gp == null)
                {
                    return null;
                }
                else
                {
                    return await MapFromDatabase.MapAsync(ContextGuid, gp, null, tranName, token);
                }
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync($"{nameof(GetByServerGuidAsync)}", Paths.WagePersistenceRepository);
                }
            }
        }

        #endregion

        #region Mapper

        /// <summary>
        /// Copies the same eleven fields in both directions, so a field added to one MapAsync must
        /// also be added to the other to survive a round trip.
        /// </summary>
        private class mapper : IItemAsyncMapper<WageBusiness, Wage>, IItemAsyncMapper<Wage, WageBusiness>
        {
            #region BusinessToDatabase

            public Task<Wage> MapAsync(string contextGuid, WageBusiness source, Wage destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source yields a null result rather than an exception.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A destination that is passed in is updated in place instead of replaced, so
                    // an existing Wage object can be overwritten with business values.
                    if (destination == null)
                    {
                        destination = new Wage();
                    }

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.Name = source.Name;
                    destination.Type = source.Type;
                    destination.CalculationMethod = source.CalculationMethod;
                    destination.PriceOrPercent = source.PriceOrPercent;
                    destination.MinTransaction = source.MinTransaction;
                    destination.MaxTransaction = source.MaxTransaction;
                    destination.MasterType = source.MasterType;
                    destination.ServerGuid = source.ServerGuid;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult(destination);
            }

            #endregion

            #region DatabaseToBusiness

            public Task<WageBusiness> MapAsync(string contextGuid, Wage source, WageBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                    {
                        // The new business object takes contextGuid, the only mapper argument that
                        // either single-item MapAsync uses.
                        destination = new WageBusiness(contextGuid);
                    }

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.Name = source.Name;
                    destination.Type = source.Type;
                    destination.CalculationMethod = source.CalculationMethod;
                    destination.PriceOrPercent = source.PriceOrPercent;
                    destination.MinTransaction = source.MinTransaction;
                    destination.MaxTransaction = source.MaxTransaction;
                    destination.MasterType = source.MasterType;
                    destination.ServerGuid = source.ServerGuid;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult(destination);
            }

            #endregion

            #region Lists

            public Task<List<Wage>> MapListAsync(string contextGuid, IEnumerable<WageBusiness> source, List<Wage> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Both list overloads hand the work to MapperUtilities.MapListAsync, passing this
                // mapper so each item goes through the matching MapAsync; the cancellation token
                // is not forwarded.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            /// <see cref="MapperUtilities.MapListAsync{TSource, TDestination}(IEnumerable{TSource}, string, IItemAsyncMapper{TSource, TDestination}, List{TDestination}, string, short)"/>
            public Task<List<WageBusiness>> MapListAsync(string contextGuid, IEnumerable<Wage> source, List<WageBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            #endregion
        }

        #endregion
    }
}
