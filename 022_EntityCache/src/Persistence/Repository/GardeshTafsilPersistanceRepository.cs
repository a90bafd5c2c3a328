/*
 * Stores and reads account movement rows (GardeshTafsil) in a SQLite table through an async
 * connection, and converts them to and from GardeshTafsilBusiness objects with the nested mapper
 * class. Reads filter by account, ledger guids, dates and status, partly in the SQL query and
 * partly in memory, and a balance query sums debit minus credit. Saves and deletes hold the shared
 * Locks.DbSemaphore, retry after a one second pause while tryCount is above zero, and report
 * through ReturnedSaveFuncInfo. Read failures are logged and give null or zero instead of
 * throwing.
 */
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Filters;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository
{
    public class GardeshTafsilPersistanceRepository : PersistenceRepository<GardeshTafsilBusiness, GardeshTafsil>, IGardeshTafsilRepository
    {
        /// <summary>
        /// Connection used by the queries and the save transaction here; the same instance is also
        /// handed to the base class.
        /// </summary>
        private SQLiteAsyncConnection connectionAync;
        public override bool HasStatus => true;
        public override bool HasModified => true;
        /// <summary>
        /// One mapper instance serves both mapping directions through MapFromDatabase and
        /// MapToDatabase; Dispose sets it to null, so mapping after disposal has no mapper.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public GardeshTafsilPersistanceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
            connectionAync = asyncConnection;
        }

        public async Task<IEnumerable<GardeshTafsilBusiness>> GetAllAsync(GardeshTafsiliFilter filter, EnSystem system, string tranName, CancellationToken token)
        {
            try
            {
                // This check sits inside the try, so after disposal the exception is logged by the
                // catch below and the caller gets null.
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
                // A null filter field leaves that condition open. The date bounds are strict, so a
                // row dated exactly at Date1 or Date2 is left out, unlike the inclusive bounds of
                // GetAllFromVSanadDetAsync.
                var temp = await connectionAync.Table<GardeshTafsil>()
                    .Where(p => (filter.TafsilGuid == null || p.TafsilGuid == filter.TafsilGuid) 
                    && (filter.Date1 == null || p.Date > filter.Date1)
                    && (filter.Date2 == null || p.Date < filter.Date2)
                    && (filter.KolGuid == null||p.KolGuid==filter.KolGuid)).ToListAsync();
                // The moein list is applied in memory after loading; a null or empty list keeps
                // every loaded row.
                if (filter.MoeinGuids?.Count > 0)
                {
                    temp = temp.Where(p => filter.MoeinGuids.Contains(p.MoeinGuid)).ToList();
                }
                if (temp != null && temp.Any())
                {
                    // RowIndex numbers start at 1 and follow the order rows came back from the
                    // query and moein filter, before the date sort at return; for example, three
                    // rows get 1, 2 and 3.
                    for (int i = 0; i < temp.Count; i++)
                    {
                        temp[i].RowIndex = i + 1;
                    }
                }
                // Rows are mapped first, then ordered by Date on the business objects.
                return (await MapFromDatabase.MapListAsync(ContextGuid, temp, null)).OrderBy(x => x.Date);
            }
            catch (Exception e)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(e);
                return null;
            }
        }

        /// <summary>
        /// Movements of the given accounts (all when the list is null or empty), between the dates
        /// (inclusive, a null bound is open), of the given moeins and kol and status when given,
        /// by date; top above zero keeps only the first rows. Failures are logged and give null.
        /// </summary>
        public async Task<IEnumerable<GardeshTafsilBusiness>> GetAllFromVSanadDetAsync(List<Guid> listTafsilGuid, EnSystem system, int top, DateTime? date1, DateTime? date2, List<Guid> listMoeinGuid = null, Guid? kolGuid = null, bool? status = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // Date, kol and status conditions are added to the SQL query only when given; each
                // value is copied to a local before it goes into the predicate.
                var query = connectionAync.Table<GardeshTafsil>();
                if (date1.HasValue) { var d = date1.Value; query = query.Where(p => p.Date >= d); }
                if (date2.HasValue) { var d = date2.Value; query = query.Where(p => p.Date <= d); }
                if (kolGuid.HasValue) { var k = kolGuid.Value; query = query.Where(p => p.KolGuid == k); }
                if (status.HasValue) { var st = status.Value; query = query.Where(p => p.Status == st); }
                IEnumerable<GardeshTafsil> rows = await query.OrderBy(p => p.Date).ToListAsync();
                // Account and moein lists are applied in memory after the date-ordered load; rows
                // with a null TafsilGuid never match a non-empty account list.
                if (listTafsilGuid?.Count > 0) rows = rows.Where(p => p.TafsilGuid != null && listTafsilGuid.Contains(p.TafsilGuid.Value));
                if (listMoeinGuid?.Count > 0) rows = rows.Where(p => listMoeinGuid.Contains(p.MoeinGuid));
                // Take runs after sorting and both list filters, so top 2 over matching rows dated
                // d1 < d2 < d3 keeps the d1 and d2 rows.
                if (top > 0) rows = rows.Take(top);
                return await MapFromDatabase.MapListAsync(ContextGuid, rows.ToList(), null);
            }
            catch (Exception e)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(e);
                return null;
            }
        }

        public async Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> kolGuid, IEnumerable<Guid> moeinGuid, IEnumerable<Guid?> tafsilGuid, short tryCount, string tranName, CancellationToken token)
        {
            // Unlike the reads, this check is outside the try, so ObjectDisposedException reaches
            // the caller.
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using var monitor = new JaegerMonitor(nameof(DeleteRangeAsync));
            var ret = new ReturnedSaveFuncInfo();
            // Records the last step reached so the log entry (Line:n) shows where a failure
            // happened, for example 5 when the delete itself threw.
            int line = 0;
            try
            {
                line = 1;
                // An empty or null account list returns an empty result at once, without taking
                // the lock or touching the database.
                if (tafsilGuid == null || !tafsilGuid.Any())
                {
                    return ret;
                }
                line = 2;
                try
                {
                    line = 3;
                    // Serialises database writes with other code sharing Locks.DbSemaphore; the
                    // finally block releases it on every path, including the cancellation return.
                    await Locks.DbSemaphore.WaitAsync();
                    line = 4;
                    // Cancellation is checked only after the lock is held, and is reported as an
                    // error rather than thrown.
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddError(EnSystem.None, "token Canceled!");
                    }
                    line = 5;
                    // Deletes every row whose TafsilGuid is in the list; rows with a null
                    // TafsilGuid are never removed.
                    await AsyncConnection.Table<GardeshTafsil>().DeleteAsync(x => x.TafsilGuid != null && tafsilGuid.Contains(x.TafsilGuid));
                    line = 6;
                }
                finally
                {
                    Locks.DbSemaphore.Release();
                }
            }
            catch (Exception e)
            {
                // Each retry waits one second and passes a decremented count, so tryCount 2 allows
                // up to three attempts in all, and the retry's result is returned. The error of the
                // last failed attempt is logged and added to ret.
                if (tryCount > 0)
                {
                    await Task.Delay(1000);
                    return await DeleteRangeAsync(kolGuid, moeinGuid, tafsilGuid, --tryCount, tranName, token);
                }
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(e, $"Line:{line}");
                ret.AddReturnedValue(e);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<GardeshTafsilBusiness> hesabItem1, short tryCount, string tranName, CancellationToken token)
        {
            // As in DeleteRangeAsync, disposal throws to the caller instead of being logged.
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using var monitor = new JaegerMonitor(nameof(SaveRangeAsync));
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Mapping runs before the lock is taken, so the semaphore is held only for the
                // write itself.
                var temps = await MapToDatabase.MapListAsync(ContextGuid, hesabItem1);
                await Locks.DbSemaphore.WaitAsync();
                try
                {
                    // All rows go into one transaction; an exception inside it rolls the whole
                    // batch back and leads to the retry path.
                    await connectionAync.RunInTransactionAsync(tran =>
                    {
                        foreach (var temp in temps)
                        {
                            // Returning from the lambda ends the loop without throwing, so rows
                            // already written before cancellation are committed with the
                            // transaction.
                            if (ret.HasError || token.IsCancellationRequested)
                            {
                                ret.AddErrorTokenIsCancelled();
                                return;
                            }
                            // InsertOrReplace writes by primary key, so a row with an existing key
                            // overwrites it instead of adding a duplicate.
                            tran.InsertOrReplace(temp);
                        }
                    });
                }
                finally
                {
                    Locks.DbSemaphore.Release();
                }
            }
            catch (Exception e)
            {
                // Each retry waits one second with a decremented count and its result is
                // returned; the last failed attempt is logged and recorded in ret.
                if (tryCount > 0)
                {
                    await Task.Delay(1000);
                    return await SaveRangeAsync(hesabItem1, --tryCount, tranName, token);
                }
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(e);
                ret.AddReturnedValue(e);
            }
            return ret;
        }

        public async Task<decimal> GardeshBallanceAsync(Guid? tafsilGuid, Guid? moeinGuid, DateTime? date1, DateTime? date2, string tranName, CancellationToken token)
        {
            try
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
                // Null arguments leave their condition open, and the date bounds are strict as in
                // GetAllAsync.
                var temp = await connectionAync.Table<GardeshTafsil>()
                    .Where(p => (tafsilGuid == null || p.TafsilGuid == tafsilGuid) 
                    && (date1 == null || p.Date > date1)
                    && (date2 == null || p.Date < date2)
                    && (moeinGuid == null||p.MoeinGuid==moeinGuid))
                    .ToListAsync();

                // Debits minus credits: rows with debit 100 and 50 and credit 30 give 120. No
                // matching rows gives 0, and so does any failure, since the catch returns the
                // default decimal.
                return temp.Sum(q => q.Debit) - temp.Sum(q => q.Credit);
            }
            catch (Exception e)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(e);
                return default;
            }
        }

        public async Task<GardeshTafsilBusiness> GetLastTransactionAsync(Guid tafsilGuid, EnSystem system, string tranName, CancellationToken token)
        {
            try
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                // The newest row by Date for the account; with no rows the query gives null.
                var temps = await connectionAync.Table<GardeshTafsil>()
                    .Where(p => p.TafsilGuid == tafsilGuid).OrderByDescending(q => q.Date)
                    .FirstOrDefaultAsync();
                // A null row maps to null, so an account without movements returns null.
                return await MapFromDatabase.MapAsync(ContextGuid, temps);
            }
            catch (Exception e)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(e);
                return null;
            }
        }

        public bool IsDisposed { get; private set; }
       
        /// <summary>
        /// Safe to call more than once: the flag makes later calls return at once. Exceptions from
        /// the base Dispose are logged, not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }


        public override IItemAsyncMapper<GardeshTafsil, GardeshTafsilBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<GardeshTafsilBusiness, GardeshTafsil> MapToDatabase => Mapper;


        /// <summary>
        /// Copies fields between the table row and the business object in both directions; both
        /// MapListAsync overloads hand this instance to the MapListAsync extension on the source
        /// sequence.
        /// </summary>
        private class mapper : IItemAsyncMapper<GardeshTafsilBusiness, GardeshTafsil>, IItemAsyncMapper<GardeshTafsil, GardeshTafsilBusiness>
        {
            /// <summary>
            /// Business-to-table direction. A null source gives null; a given destination is filled
            /// in place, otherwise a new row is created.
            /// </summary>
            public async Task<GardeshTafsil> MapAsync(string contextGuid, GardeshTafsilBusiness source, GardeshTafsil destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                    {
                        destination = new GardeshTafsil();
                    }

                    // RowIndex is not copied here; it only travels from loaded rows to business
                    // objects.
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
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
                    destination.Id2 = source.Id2;
                    destination.QT = source.QT;
                    destination.QT2 = source.QT2;
                    destination.Bazaryab = source.Bazaryab;
                    destination.VGuid = source.VGuid;
                    // The product guid is read through GetPrdGuid on the business object rather
                    // than a plain property.
                    destination.PrdGuid = source.GetPrdGuid();
                    destination.SanadDesc = source.SanadDesc;
                    destination.DateMoaser = source.DateMoaser;
                    destination.Rem = source.Rem;
                    destination.DecimalGuid = source.DecimalGuid;
                    destination.RowDesc = source.RowDesc;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.KolGuid = source.KolGuid;
                    destination.UGuid = source.UGuid;
                    destination.DecimalPrice = source.DecimalPrice;
                    destination.DecimalQt = source.DecimalQt;
                }
                catch (Exception e)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(e);
                }
                return destination;
            }

            /// <summary>
            /// Table-to-business direction. A new business object is built with the context guid,
            /// and ContextGuid is set again so a passed-in destination also gets it.
            /// </summary>
            public async Task<GardeshTafsilBusiness> MapAsync(string contextGuid, GardeshTafsil source, GardeshTafsilBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination == null)
                    {
                        destination = new GardeshTafsilBusiness(contextGuid);
                    }

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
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
                    destination.Id2 = source.Id2;
                    destination.QT = source.QT;
                    destination.QT2 = source.QT2;
                    destination.Bazaryab = source.Bazaryab;
                    destination.VGuid = source.VGuid;
                    // The product guid goes through the awaited SetPrdGuidAsync instead of a
                    // direct assignment.
                    await destination.SetPrdGuidAsync(source.PrdGuid);
                    destination.SanadDesc = source.SanadDesc;
                    destination.DateMoaser = source.DateMoaser;
                    destination.Rem = source.Rem;
                    // Carries the RowIndex that GetAllAsync numbered onto the loaded rows.
                    destination.RowIndex = source.RowIndex;
                    destination.DecimalGuid = source.DecimalGuid;
                    destination.RowDesc = source.RowDesc;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.KolGuid = source.KolGuid;
                    destination.UGuid = source.UGuid;
                    destination.DecimalPrice = source.DecimalPrice;
                    destination.DecimalQt = source.DecimalQt;
                }
                catch (Exception e)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(e);
                }
                return destination;
            }

            public Task<List<GardeshTafsil>> MapListAsync(string contextGuid, IEnumerable<GardeshTafsilBusiness> source, List<GardeshTafsil> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            public Task<List<GardeshTafsilBusiness>> MapListAsync(string contextGuid, IEnumerable<GardeshTafsil> source, List<GardeshTafsilBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
        }
    }
}
