/*
 * Stores and reads wage records through an Entity Framework context, and a nested mapper converts
 * between the database entity and the business object in both directions. Each query method gets a
 * context for the given transaction name, runs its query, maps the rows, and disposes the context
 * itself only when no transaction name was passed. When a transaction name is given, the context
 * is left open for the caller. Errors whose message text matches cancellation or a closed
 * connection are rethrown as OperationCanceledException. Other errors are logged and rethrown.
 */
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
using SharedAccEntityFramworkPersistence.Entities.Global;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Global
{
    /// <summary>
    /// Wage repository built on the shared persistence base, with queries for filtered lists,
    /// overlapping transaction ranges and lookup by server guid.
    /// </summary>
    internal class WagePersistenceRepository : PersistenceRepository<WageBusiness, Wage>, IWageRepository
    {
        /// <summary>
        /// Both directions are served by the same mapper instance, since the nested class
        /// implements both mapping interfaces.
        /// </summary>
        public override IItemAsyncMapper<Wage, WageBusiness> MapFromDatabase { get => Mapper; }
        public override IItemAsyncMapper<WageBusiness, Wage> MapToDatabase { get => Mapper; }
        /// <summary>
        /// Reports to the base class that Wage carries Status and Modified values; the mapper
        /// copies both of them in each direction.
        /// </summary>
        public override bool HasStatus { get => true; }
        public override bool HasModified { get => true; }
        /// <summary>
        /// Set by the first Dispose call so that later calls return at once.
        /// </summary>
        public bool IsDisposed { get; private set; }
        private mapper Mapper { get; set; } = new mapper();

        public WagePersistenceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// The flag is set before the mapper is cleared and the base is disposed, so a repeated
        /// call does nothing. After this, MapFromDatabase and MapToDatabase return null. Exceptions
        /// are logged and not rethrown.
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
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #region mapper
        /// <summary>
        /// Copies the same eleven fields in each direction and returns completed tasks, so no
        /// mapping step actually awaits anything.
        /// </summary>
        private class mapper : IItemAsyncMapper<WageBusiness, Wage>, IItemAsyncMapper<Wage, WageBusiness>
        {
            /// <summary>
            /// A null source yields null even when a destination was passed in. Otherwise the given
            /// destination is filled in place, or a new Wage is created when none is given.
            /// </summary>
            public Task<Wage> MapAsync(string contextGuid, WageBusiness source, Wage destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new Wage();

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
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    // Provider errors are recognised by their message text and turned into
                    // OperationCanceledException, so callers see one cancellation type. These
                    // errors are not logged.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }
            public Task<WageBusiness> MapAsync(string contextGuid, Wage source, WageBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A new business object is built with contextGuid; this is the only place in
                    // the mapper where that argument is used.
                    if (destination == null)
                        destination = new WageBusiness(contextGuid);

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
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Delegates to MapperUtilities and passes this mapper, so each item is mapped by the
            /// matching single-item MapAsync above.
            /// </summary>
            public Task<List<Wage>> MapListAsync(string contextGuid, IEnumerable<WageBusiness> source, List<Wage> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
            public Task<List<WageBusiness>> MapListAsync(string contextGuid, IEnumerable<Wage> source, List<WageBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }

        #endregion

        public async Task<IEnumerable<WageBusiness>> GetAllAsync(WageFilter filter, CancellationToken token, String tranName)
        {
            // The context is tied to tranName, so calls made under the same transaction name work
            // on the same context.
            var db = (Global_ModelContext)await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            using (var performanceShout = new JaegerMonitor())
            {
                try
                {
                    // Starts from the whole table and adds one Where clause for each filter value
                    // that is set. A null filter returns every row.
                    var result = db.Wage as IQueryable<Wage>;

                    if (filter != null)
                    {
                        if (filter.MasterType != null)
                            result = result?.Where(q => q.MasterType == filter.MasterType.Value);

                        // The default enum value means that no type filter is applied.
                        if (filter.WageType != default)
                            result = result?.Where(q => q.Type == filter.WageType);

                        // A zero on either stored bound counts as open. For example, with price
                        // 500, a row with Min 100 and Max 0 matches. A row with Min 0 and Max 300
                        // fails because 300 < 500.
                        if (filter.Price != decimal.Zero)
                            result = result?.Where(q => (q.MinTransaction <= filter.Price || q.MinTransaction == 0) && (q.MaxTransaction >= filter.Price || q.MaxTransaction == 0));

                        if (filter.Status != null)
                            result = result?.Where(q => q.Status == filter.Status);
                    }

                    // No matching rows gives null, not an empty list. Any() runs as its own query
                    // before ToListAsync loads the rows.
                    if (result != null && result.Any())
                        return await MapFromDatabase.MapListAsync(ContextGuid, await result.ToListAsync(token).ConfigureAwait(false), null, tranName, token).ConfigureAwait(false);
                    else
                        return null;
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // The context is disposed here only when this call opened it without a
                    // transaction name.
                    if (string.IsNullOrEmpty(tranName))
                        await db.DisposeAsync("GetAllAsync").ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Returns active wages with the same master type, wage type and calculation method whose
        /// transaction range overlaps minPrice..maxPrice. The record with the given guid is
        /// skipped, so an edited wage does not clash with itself. ret.value stays null when there
        /// is no overlap.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<WageBusiness>>> IsDuplicateCodeAsync(EnKhazaneMaster master, EnWageType typeEnteghal, decimal minPrice, decimal maxPrice, Guid guid, EnWageCalculationMethod calcMethod, CancellationToken token, String tranName)
        {
            var db = (Global_ModelContext)await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            using (var performanceShout = new JaegerMonitor())
            {
                ReturnedSaveFuncInfoWithValue<List<WageBusiness>> ret = new ReturnedSaveFuncInfoWithValue<List<WageBusiness>>();
                try
                {
                    // When both bounds are zero, there is no range to check, and an empty result
                    // is returned without any query.
                    if (minPrice == decimal.Zero && maxPrice == decimal.Zero)
                        return ret;

                    // Only rows whose Status is true are compared. The rows are loaded
                    // synchronously.
                    List<Wage> res = db.Set<Wage>().Where(q => q.MasterType == master && q.Type == typeEnteghal && q.CalculationMethod == calcMethod && q.Status).ToList();

                    if (res != null && res.Count > 0)
                    {
                        foreach (Wage wage in res)
                        {
                            // The new range is reported when either endpoint falls inside a stored
                            // range or when it fully contains one. An upper bound of zero, stored or
                            // new, is treated as open, as in GetAllAsync.
                            decimal wageMax = wage.MaxTransaction == 0 ? decimal.MaxValue : wage.MaxTransaction;
                            // Example: stored 100..500 and new 400..0 gives newMax =
                            // decimal.MaxValue; minPrice 400 lies in 100..500, so it matches. New
                            // 50..1000 matches through the third clause. New 600..700 matches
                            // none.
                            decimal newMax = maxPrice == 0 ? decimal.MaxValue : maxPrice;
                            if ((minPrice >= wage.MinTransaction && minPrice <= wageMax) ||
                               (newMax >= wage.MinTransaction && newMax <= wageMax) ||
                               (minPrice <= wage.MinTransaction && newMax >= wageMax))
                            {
                                // The list is created only when the first conflicting wage is
                                // found.
                                if (wage.Guid != guid)
                                    (ret.value ??= new List<WageBusiness>()).Add(await MapFromDatabase.MapAsync(ContextGuid, wage, null, tranName, token).ConfigureAwait(false));
                            }
                        }
                    }
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await db.DisposeAsync("IsDuplicateCodeAsync").ConfigureAwait(false);
                }
                // Reached after the finally block has run, with value either null or holding every
                // conflicting wage.
                return ret;
            }
        }

        /// <summary>
        /// Returns the first wage whose ServerGuid equals serverGuid, mapped to a business object,
        /// or null when there is none.
        /// </summary>
        public async Task<WageBusiness> GetByServerGuidAsync(Guid serverGuid, CancellationToken token, String tranName)
        {
            var db = (Global_ModelContext)await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            try
            {
                // Rows with no ServerGuid never match, whatever serverGuid is passed in.
                var res = await db.Wage.FirstOrDefaultAsync(q => q.ServerGuid != null && q.ServerGuid == serverGuid, token).ConfigureAwait(false);

                if (res == null)
                    return null;

                return await MapFromDatabase.MapAsync(ContextGuid, res, null, tranName, token).ConfigureAwait(false);
            }
            catch (ThreadAbortException) { throw; }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // As in the other queries, a context that belongs to a named transaction is left
                // for the caller to dispose.
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync("GetByServerGuidAsync").ConfigureAwait(false);
            }
        }
    }
}
