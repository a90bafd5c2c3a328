/*
 * Reads and writes GardeshTafsil rows through an EF Core context and converts them to and from
 * GardeshTafsilBusiness objects. A nested mapper copies the fields in both directions, and the
 * base class reaches it through MapToDatabase and MapFromDatabase. Query methods get a context for
 * the given tranName, build a filtered IQueryable, and dispose that context themselves only when
 * tranName is empty. Save methods require a non-empty tranName and write each item with
 * AddOrUpdateAsync. Two operations stay abstract for derived classes to implement.
 */
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Filters;
using PacketParser;
using PacketParser.Mapping;
using Serilog;
using System.Threading;
using Task = System.Threading.Tasks.Task;
namespace JallaLio.Persistence.Repository
{
    internal abstract class GardeshTafsil_TablePersistanceRepositoryBase : PersistenceRepository<GardeshTafsilBusiness, GardeshTafsil>, IGardeshTafsilRepository
    {
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// The override always returns true, whatever the instance's state; HasModified below does
        /// the same.
        /// </summary>
        public override bool HasStatus => true;

        public override bool HasModified => true;
        /// <summary>
        /// One mapper instance serves both directions. Dispose sets it to null, so after disposal
        /// MapToDatabase and MapFromDatabase return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        private class mapper : IItemAsyncMapper<GardeshTafsilBusiness, GardeshTafsil>, IItemAsyncMapper<GardeshTafsil, GardeshTafsilBusiness>
        {
            /// <summary>
            /// Copies a business object into an entity. It fills the given destination if there is
            /// one, otherwise a new GardeshTafsil. A null source yields null rather than an
            /// exception. It runs synchronously and returns a completed task; any exception is
            /// logged and rethrown.
            /// </summary>
            public Task<GardeshTafsil?> MapAsync(string contextGuid, GardeshTafsilBusiness? source, GardeshTafsil? destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    destination ??= new GardeshTafsil();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Date = source.Date;
                    destination.DepotGuid = source.DepotGuid;
                    destination.Description = source.Description;
                    destination.AsGuid = source.AsGuid;
                    destination.AsType = source.AsType;
                    destination.EnAsType = source.EnAsType;
                    destination.AsTypeEnum = source.AsTypeEnum;
                    destination.Debit = source.Debit;
                    destination.Credit = source.Credit;
                    destination.SanadNO = source.SanadNO;
                    destination.SanadSt = source.SanadSt;
                    destination.Serial = source.Serial;
                    destination.Price = source.Price;
                    destination.Discount = source.Discount;
                    destination.DiscountPercent = source.DiscountPercent;
                    destination.Id2 = source.Id2;
                    destination.QT = source.QT;
                    destination.QT2 = source.QT2;
                    destination.Bazaryab = source.Bazaryab;
                    destination.VGuid = source.VGuid;
                    // PrdGuid is read through GetPrdGuid() rather than a plain property, unlike
                    // the other copied fields.
                    destination.PrdGuid = source.GetPrdGuid();
                    destination.SanadDesc = source.SanadDesc;
                    destination.DateMoaser = source.DateMoaser;
                    destination.Rem = source.Rem;
                    destination.RowIndex = source.RowIndex;
                    destination.DecimalGuid = source.DecimalGuid;
                    destination.RowDesc = source.RowDesc;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.KolGuid = source.KolGuid;
                    destination.UGuid = source.UGuid;
                    destination.DecimalQt = source.DecimalQt;
                }
                catch (Exception r)
                {
                    Log.Error(r, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Copies an entity into a business object. ContextGuid is assigned even when the
            /// caller supplies a destination, so the result always carries the caller's context.
            /// </summary>
            public async Task<GardeshTafsilBusiness?> MapAsync(string contextGuid, GardeshTafsil? source, GardeshTafsilBusiness? destination = null, string tranName = "", CancellationToken token = default)
            {
                using var logAgent = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    destination ??= new GardeshTafsilBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Date = source.Date;
                    destination.DepotGuid = source.DepotGuid;
                    destination.Description = source.Description;
                    destination.AsGuid = source.AsGuid;
                    destination.AsType = source.AsType;
                    destination.EnAsType = source.EnAsType;
                    destination.AsTypeEnum = source.AsTypeEnum;
                    destination.Debit = source.Debit;
                    destination.Credit = source.Credit;
                    destination.SanadNO = source.SanadNO;
                    destination.SanadSt = source.SanadSt;
                    destination.Serial = source.Serial;
                    destination.Price = source.Price;
                    destination.Discount = source.Discount;
                    destination.DiscountPercent = source.DiscountPercent;
                    destination.Id2 = source.Id2;
                    destination.QT = source.QT;
                    destination.QT2 = source.QT2;
                    destination.Bazaryab = source.Bazaryab;
                    destination.VGuid = source.VGuid;
                    // This is the only awaited step, so the fields below it are assigned only
                    // after SetPrdGuidAsync completes. An exception here leaves the destination
                    // partly filled before it is logged and rethrown.
                    await destination.SetPrdGuidAsync(source.PrdGuid, EnSystem.FromAcc, true);
                    destination.SanadDesc = source.SanadDesc;
                    destination.DateMoaser = source.DateMoaser;
                    destination.Rem = source.Rem;
                    destination.RowIndex = source.RowIndex;
                    destination.DecimalGuid = source.DecimalGuid;
                    destination.RowDesc = source.RowDesc;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.KolGuid = source.KolGuid;
                    destination.UGuid = source.UGuid;
                    destination.DecimalQt = source.DecimalQt;
                }
                catch (Exception r)
                {
                    Log.Error(r, "");
                    throw;
                }
                return destination;
            }

            public Task<List<GardeshTafsil>?> MapListAsync(string contextGuid, IEnumerable<GardeshTafsilBusiness>? source, List<GardeshTafsil>? destination = null, string tranName = "", CancellationToken token = default)
            {
                // Passes this mapper to the shared list extension, which maps each item with the
                // single-item overload; the cancellation token is not forwarded.
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            public Task<List<GardeshTafsilBusiness>?> MapListAsync(string contextGuid, IEnumerable<GardeshTafsil>? source, List<GardeshTafsilBusiness>? destination = null, string tranName = "", CancellationToken token = default)
            {
                // Same delegation as the other list overload, in the entity-to-business direction.
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
        }
        public GardeshTafsil_TablePersistanceRepositoryBase(ContextHolder db) : base(db)
        {
        }
        /// <summary>
        /// Returns the rows for one TafsilGuid in ascending Date order, each with a 1-based
        /// RowIndex. The date bounds, MoeinGuids and KolGuid filters apply only when set. Both date
        /// bounds are inclusive.
        /// </summary>
        public async Task<IEnumerable<GardeshTafsilBusiness>> GetAllAsync(GardeshTafsiliFilter filter, EnSystem system, string tranName, CancellationToken token)
        {
            // With an empty tranName, this call owns the context and the finally block disposes
            // it. With a transaction name, the context belongs to that transaction and is left
            // open for later calls.
            var context = await dbContext.GetContextAsync(tranName) as Acc_ModelContext;
            using (var logAgent = new JaegerMonitor())
                try
                {
                    // The TafsilGuid condition is always applied. The conditions below only narrow
                    // the query, and nothing runs against the database until ToListAsync.
                    var query = context.GardeshTafsil.Where(p => p.TafsilGuid == filter.TafsilGuid);
                    if (filter.Date1 != null)
                        query = query.Where(q => q.Date >= filter.Date1);
                    if (filter.Date2 != null)
                        query = query.Where(q => q.Date <= filter.Date2);
                    // An empty MoeinGuids list counts as no filter, not as matching nothing.
                    if (filter.MoeinGuids?.Any() == true)
                        query = query.Where(q => filter.MoeinGuids.Contains(q.MoeinGuid));
                    if (filter.KolGuid != null)
                        query = query.Where(q => q.KolGuid == filter.KolGuid);
                    var dbItems = await query.OrderBy(x => x.Date).ToListAsync(token);
                    if (dbItems != null && dbItems.Any())
                    {
                        // RowIndex is set on the loaded entities before mapping, so the mapped
                        // business objects carry their position. For example, three rows dated in
                        // order get RowIndex 1, 2 and 3.
                        for (int i = 0; i < dbItems.Count; i++)
                        {
                            dbItems[i].RowIndex = i + 1;
                        }
                    }
                    IEnumerable<GardeshTafsilBusiness> retItem = await MapFromDatabase.MapListAsync(ContextGuid, dbItems, null, tranName, token);
                    return retItem;

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync();
                }
        }

        public abstract Task<IEnumerable<GardeshTafsilBusiness>?> GetAllFromVSanadDetAsync(List<Guid>? listTafsilGuid, EnSystem system, int top, DateTime? date1, DateTime? date2, List<Guid>? listMoeinGuid, Guid? kolGuid, bool? status, string tranName, CancellationToken token);

        /// <summary>
        /// Saves the items one after another through SaveAsync on the same transaction and merges
        /// each result into ret. An empty sequence returns an empty ret. An exception is caught and
        /// recorded in ret rather than thrown, and saving stops at that point.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<GardeshTafsilBusiness> items, short tryCount, string tranName, CancellationToken token)
        {
            // The empty-name check sits outside the try block, so the ArgumentNullException
            // reaches the caller instead of being folded into ret.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                foreach (GardeshTafsilBusiness b in items)
                {
                    // Cancellation is checked before each item. It returns an error result, while
                    // the items already saved stay inside the caller's transaction.
                    if (token.IsCancellationRequested)
                        return ret.AddError(EnSystem.NotSet, "token Canceled!", nameof(token), nameof(SaveRangeAsync));
                    ret.AddReturnedValue(await SaveAsync(b, tryCount, tranName, token));
                }
            }
            catch (Exception m)
            {
                Log.Error(m, "");
                ret.AddReturnedValue(m, "", nameof(SaveRangeAsync));
            }
            return ret;
        }

        public abstract Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid>? kolGuid, IEnumerable<Guid>? moeinGuid, IEnumerable<Guid?>? tafsilGuid, short tryCount, string tranName, CancellationToken token);

        /// <summary>
        /// Computes total Debit minus total Credit over the matching rows, and every filter is
        /// optional. With no filters it covers the whole table. For example, rows with (Debit 100,
        /// Credit 0) and (Debit 0, Credit 30) give 70.
        /// </summary>
        public async Task<decimal> GardeshBallanceAsync(Guid? tafsilGuid, Guid? moeinGuid, DateTime? date1, DateTime? date2, string tranName, CancellationToken token)
        {
            var context = await dbContext.GetContextAsync(tranName) as Acc_ModelContext;
            using (var logAgent = new JaegerMonitor())
                try
                {
                    IQueryable<GardeshTafsil> query = context.GardeshTafsil;
                    if (tafsilGuid != null)
                        query = query.Where(q => q.TafsilGuid == tafsilGuid);
                    if (moeinGuid != null)
                        query = query.Where(q => q.MoeinGuid == moeinGuid);
                    if (date1 != null)
                        query = query.Where(q => q.Date >= date1);
                    if (date2 != null)
                        query = query.Where(q => q.Date <= date2);

                    // The rows are loaded and both sums are taken in memory, so every matching row
                    // is materialised.
                    var ret = await query.ToListAsync();
                    if (ret is { Count: > 0 })
                        return ret.Sum(q => q.Debit) - ret.Sum(q => q.Credit);
                    // With no matching rows the balance is 0, not null.
                    return 0;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync();
                }
        }

        /// <summary>
        /// Returns the newest row by Date for the given TafsilGuid, or null if none exists, because
        /// the mapper turns a null source into null. The query has no secondary sort, so it does
        /// not define which row wins when several share the latest Date.
        /// </summary>
        public async Task<GardeshTafsilBusiness?> GetLastTransactionAsync(Guid tafsilGuid, EnSystem system, string tranName, CancellationToken token)
        {
            var context = await dbContext.GetContextAsync(tranName) as Acc_ModelContext;
            using var logAgent = new JaegerMonitor();
            try
            {
                var dbItem = context.GardeshTafsil.Where(p => p.TafsilGuid == tafsilGuid).OrderByDescending(q => q.Date);
                return await MapFromDatabase.MapAsync(ContextGuid, await dbItem.FirstOrDefaultAsync(token), null, tranName, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }
        /// <summary>
        /// Maps the item into a fresh entity, since no destination is passed. AddOrUpdateAsync then
        /// stores it keyed by item.Guid, and its result is merged into ret. Mapping or storage
        /// exceptions are logged and recorded in ret, while an empty tranName throws.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(GardeshTafsilBusiness item, short tryCount, string tranName, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            try
            {
                var context = await dbContext.GetContextAsync(tranName) as Acc_ModelContext;
                var dbItem = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);
                ret.AddReturnedValue(await context.AddOrUpdateAsync(dbItem, item.Guid));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "", nameof(SaveAsync));
            }
            return ret;
        }
        /// <summary>
        /// Repeat calls return early because of IsDisposed. The flag is set before base.Dispose, so
        /// even a failed first disposal is not retried. Exceptions are logged and swallowed.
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
            catch (Exception x)
            {
                Log.Error(x, "");
            }
        }

        public override IItemAsyncMapper<GardeshTafsil, GardeshTafsilBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<GardeshTafsilBusiness, GardeshTafsil> MapToDatabase => Mapper;

        /// <summary>
        /// Only the asynchronous mappers exist, so reading this property always throws.
        /// </summary>
        public override IItemMapper<GardeshTafsil, GardeshTafsilBusiness> MapFromDatabaseNoneAsync => throw new NotSupportedException();
    }
}
