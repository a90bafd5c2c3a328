/*
 * Reads and stages writes of call-log rows through Entity Framework Core, converting between the
 * CallingLog database entity and CallingLogBusiness with the nested mapper. Each query method gets
 * a context from the holder by transaction name, builds a LINQ query, materializes it and maps the
 * rows through MapFromDatabase. When tranName is empty the context is disposed in the finally
 * block; otherwise it is left undisposed for that named transaction. The list queries return null
 * instead of an empty list. Errors are logged with Serilog and rethrown, except in SaveAsync,
 * which stores them in its result. The one mapper instance serves both directions and is cleared
 * by Dispose.
 */
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Accounting.Crm;
using JallaLio.Model;
using EntityCache.Business.Core;
using EntityCache.Business.Crm;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting.Crm;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Crm;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting.Crm
{
    internal class CallingLogPersistenceRepository : PersistenceSyncRepository<CallingLogBusiness, CallingLog>, ICallingLogRepository
    {
        public override bool HasStatus => true;
        public override bool HasModified => true;
        public bool IsDisposed { get; private set; }

        public override IItemAsyncMapper<CallingLog, CallingLogBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<CallingLogBusiness, CallingLog> MapToDatabase => Mapper;
        /// <summary>
        /// No synchronous mapper is offered; callers of this property get null and must use the
        /// async mappers.
        /// </summary>
        public override IItemMapper<CallingLog, CallingLogBusiness> MapFromDatabaseNoneAsync => null;


        /// <summary>
        /// One instance implements both mapping directions, so MapFromDatabase and MapToDatabase
        /// return the same object.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        internal CallingLogPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// Safe to call more than once: the IsDisposed flag turns later calls into no-ops. Any
        /// exception from base disposal is logged and swallowed, not thrown to the caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                // The flag is set before the work below, so a second call returns early even if
                // the first one failed partway.
                IsDisposed = true;

                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Filters by predicate, optionally sorts by orderby, optionally limits the row count, then
        /// maps the rows. A takeCount of 0 means no limit; a null orderby leaves the order to the
        /// database.
        /// </summary>
        public async Task<List<CallingLogBusiness>> SearchAsync<TKey>
         (System.Linq.Expressions.Expression<Func<ICallingLog, bool>> predicate,
                        System.Linq.Expressions.Expression<Func<ICallingLog, TKey>> orderby
                        , int takeCount, bool descending, CancellationToken token, string tranName)
        {
            using (var monitor = new JaegerMonitor())
            {
                Acc_ModelContext db = null;
                try
                {
                    var dbContext = (await this.dbContext.GetContextAsync(tranName)) as Acc_ModelContext;
                    db = dbContext;

                    // The predicate is written against ICallingLog, so it can only use members of
                    // that interface.
                    var queryable = db.Set<CallingLog>().Where(predicate);
                    if (orderby != null)
                        queryable = descending ? queryable.OrderByDescending(orderby) : queryable.OrderBy(orderby);

                    if (takeCount != 0)
                        queryable = queryable.Take(takeCount);

                    // ToList runs the SQL here; everything above only composed the query.
                    var list = queryable.Cast<CallingLog>().ToList();

                    // ToList never gives null, so the null check only matters for the count: no
                    // rows returns null rather than an empty list.
                    return (list?.Count <= 0) ? null : await MapFromDatabase.MapListAsync(ContextGuid, list, null, tranName, token);
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await db.DisposeAsync();
                }
            }
        }
        /// <summary>
        /// Finds the newest call, by DateM, whose CoGuid or ExGuid equals coGuid; the one guid is
        /// tested against both columns. If no row matches, FirstOrDefault yields null and the
        /// mapper returns null for it.
        /// </summary>
        public async Task<CallingLogBusiness> GetLast(Guid coGuid, CancellationToken token, string tranName)
        {
            using (var monitor = new JaegerMonitor())
            {
                var db = (await dbContext.GetContextAsync(tranName)) as Acc_ModelContext;

                try
                {
                    var list = db.CallingLog.Where(q => q.CoGuid == coGuid || q.ExGuid == coGuid)?.OrderByDescending(q => q.DateM);

                    CallingLog m = list?.FirstOrDefault();
                    return await MapFromDatabase.MapAsync(ContextGuid, m, null, tranName, token);
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await db.DisposeAsync();
                }
            }
        }
        /// <summary>
        /// Returns up to count calls whose ServerStatus is not Sending, Deleted or Walted. There is
        /// no OrderBy, so which rows fill the count is up to the database. A count of 0 takes no
        /// rows and therefore returns null.
        /// </summary>
        public virtual async Task<List<CallingLogBusiness>> GetAllNotSentAsync(int count, CancellationToken token, string tranName = "")
        {
            Acc_ModelContext db = null;
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var dbContext = (await this.dbContext.GetContextAsync(tranName)) as Acc_ModelContext;
                    db = dbContext;

                    List<CallingLog> list = db.Set<CallingLog>().Where(x =>
                      x.ServerStatus != EnumNotification.Sending
                    && x.ServerStatus != EnumNotification.Deleted
                    && x.ServerStatus != EnumNotification.Walted)
                        .Take(count)?.ToList();

                    return (list?.Count <= 0) ? null : await MapFromDatabase.MapListAsync(ContextGuid, list, null, tranName, token);
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await db.DisposeAsync();
                }
            }
        }
        /// <summary>
        /// Returns the count most recent calls, newest first by DateM; for example count 2 over
        /// calls at 09:00, 10:00 and 11:00 gives 11:00 then 10:00. No rows, or a count of 0,
        /// returns null.
        /// </summary>
        public async Task<List<CallingLogBusiness>> GetLastRecordsByTime(int count, CancellationToken token, string tranName)
        {
            Acc_ModelContext db = null;
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var dbContext = (await this.dbContext.GetContextAsync(tranName)) as Acc_ModelContext;
                    db = dbContext;

                    List<CallingLog> list = db.Set<CallingLog>().OrderByDescending(x => x.DateM)
                        .Take(count)?.ToList();

                    return (list?.Count <= 0) ? null : await MapFromDatabase.MapListAsync(ContextGuid, list, null, tranName, token);
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await db.DisposeAsync();
                }
            }
        }
        /// <summary>
        /// Inserts when no record with item.Guid exists, otherwise updates it. Both branches only
        /// mark the mapped entity as Added or Modified on the context; this method calls no
        /// SaveChanges itself. Exceptions are logged and added to the returned info instead of
        /// being thrown, so callers must inspect it.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(CallingLogBusiness item, short tryCount, CancellationToken token, string tranName)
        {

            using (var monitor = new JaegerMonitor())
            {
                var res = new ReturnedSaveFuncInfo();
                try
                {
                    var dbContext = (await this.dbContext.GetContextAsync(tranName)) as Acc_ModelContext;

                    // GetAsync looks up the existing record by Guid; a null result is the cue to
                    // insert.
                    if (await GetAsync(item.Guid, token, tranName) == null)
                    {
                        var db = await Mapper.MapAsync(ContextGuid, item, null, tranName, token);
                        dbContext.Set<CallingLog>().Add(db);
                        // This early return hands back the same empty result as a successful
                        // update.
                        return res;
                    }

                    var dba = await Mapper.MapAsync(ContextGuid, item, null, tranName, token);
                    dbContext.Set<CallingLog>().Update(dba);
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    res.AddReturnedValue(ex);
                }

                return res;
            }
        }
        /// <summary>
        /// Lists calls between startDate and endDate, both inclusive, optionally filtered by a
        /// tafsil guid, words of a tafsil name, a number and a status. It returns at most maxCount
        /// of the newest matches, ordered oldest first. It returns null when nothing matches or
        /// when cancellation is seen at one of the checks.
        /// </summary>
        public async Task<IEnumerable<CallingLogBusiness>> GetAllAsync(long number, string tafsilName,
    CancellationToken token,
    DateTime startDate, DateTime endDate, short maxCount, EnumNotification? type, string tranName,
    Guid? tafsilGuid)
        {
            using (var monitor = new JaegerMonitor())
            {
                Acc_ModelContext db = null;
                try
                {
                    var dbContext = (await this.dbContext.GetContextAsync(tranName)) as Acc_ModelContext;
                    db = dbContext;

                    IQueryable<CallingLog> queryable = db.Set<CallingLog>().Where(w => w.DateM >= startDate && w.DateM <= endDate);

                    var numbers = new List<long>();

                    // Collects every CalcedNumber belonging to the given tafsil; the call filter
                    // on these numbers is applied further down.
                    if (tafsilGuid != null)
                    {
                        numbers.AddRange(db.Set<TafsilNumber>()
                            .Include(q => q.TafsilItem)
                            .Where(q => q.TafsilGuid == tafsilGuid).Select(p => p.CalcedNumber));
                    }


                    if (!string.IsNullOrEmpty(tafsilName))
                    {
                        // Splits the name on spaces, slashes, brackets, punctuation and the other
                        // listed symbols, so "Ali-Reza" gives the words "Ali" and "Reza".
                        var words = PacketParser.Text.SplitString(tafsilName, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");
                        if (words?.Count > 0)
                        {
                            var calls = db.CallingLog;
                            var taf = db.TafsilNumber;

                            // Joins each call to the tafsil numbers that share its CalcedNumber,
                            // so a call can be matched through the name of the tafsil item that
                            // owns the number.
                            var raftanOmadan = calls
                                .Join(taf, call => call.CalcedNumber, taf => taf.CalcedNumber
                                , (calling, tasils) => new { calling, tasils });

                            // Each word adds another Where, so they combine with AND. For "Ali
                            // Reza" a row passes only when the item name contains both words, or,
                            // when number is nonzero, when the call number equals number in each
                            // clause.
                            foreach (var item in words)
                            {
                                // Blank words from consecutive separators are skipped and add no
                                // filter.
                                if (!string.IsNullOrEmpty(item) && item.Trim() != "")
                                {
                                    if (number != 0)
                                        raftanOmadan = raftanOmadan.Where(x => x.calling.CalcedNumber == number
                                    || x.tasils.TafsilItem.Name.Contains(item));
                                    else
                                        raftanOmadan = raftanOmadan.Where(x => x.tasils.TafsilItem.Name.Contains(item));
                                }
                            }

                            // This replaces the query built earlier, so the date range is applied
                            // again here to keep the result within startDate and endDate.
                            queryable = raftanOmadan.Select(s => s.calling).Where(w => w.DateM >= startDate && w.DateM <= endDate);
                        }

                    }

                    // When tafsilName is set, number is only used inside the word filters above.
                    // If the name splits into no words, number is not applied at all.
                    if (number > 0 && string.IsNullOrEmpty(tafsilName))
                        queryable = queryable.Where(w => w.CalcedNumber == number);

                    // Cancellation is checked between steps and ends the search with null rather
                    // than an exception.
                    if (token.IsCancellationRequested)
                        return null;

                    // Compares the call's Status, not its ServerStatus, with the requested value
                    // through int casts, because the two sides are different types.
                    if (type != null)
                        queryable = queryable.Where(w => (int?)w.Status == (int?)type);

                    // Contains on the local list becomes an IN list in SQL; when tafsilGuid
                    // matched no numbers the list is empty and no call matches.
                    if (tafsilGuid != null)
                        queryable = queryable.Where(w => numbers.Contains(w.CalcedNumber));

                    // Take after the descending sort keeps the newest maxCount rows. A maxCount of
                    // 0 keeps none, so the method returns null.
                    queryable = queryable.OrderByDescending(o => o.DateM).Take(maxCount);
                    // AsEnumerable does not run the query yet; it runs when Count or the mapping
                    // enumerates iq, and Reverse then works in memory.
                    var iq = queryable.AsEnumerable();

                    if (token.IsCancellationRequested)
                        return null;

                    // Turns the newest-first page into oldest first: with maxCount 3 and calls at
                    // 10, 11, 12 and 13 o'clock, the query takes 13, 12, 11 and this yields 11,
                    // 12, 13.
                    iq = iq.Reverse();

                    if (token.IsCancellationRequested)
                        return null;

                    // Count enumerates the query once and the mapping enumerates it again, so the
                    // SQL runs twice.
                    List<CallingLogBusiness> list = (iq?.Count() <= 0) ? null : await MapFromDatabase.MapListAsync(ContextGuid, iq, null, tranName, token);

                    return list;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await db.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Copies fields one by one between the entity and the business object. Null sources map to
        /// null and a missing destination is created. Both list methods hand the per-item mapping
        /// back to this class through MapperUtilities.
        /// </summary>
        private class mapper : IItemAsyncMapper<CallingLogBusiness, CallingLog>, IItemAsyncMapper<CallingLog, CallingLogBusiness>
        {
            /// <summary>
            /// Maps business to entity for saving; null text fields become empty strings, so the
            /// entity never receives null for them.
            /// </summary>
            public Task<CallingLog> MapAsync(string contextGuid, CallingLogBusiness source, CallingLog destination = null,
                string tranName = "", CancellationToken token = default)
            {
                using (var monitor = new JaegerMonitor())
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        if (destination == null)
                            destination = new CallingLog();

                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.TicketGuid = source.TicketGuid;
                        destination.CallerIdNumber = source.CallerIdNumber ?? "";
                        destination.Rings = source.Rings;
                        destination.DialedNumber = source.DialedNumber ?? "";
                        destination.PickUpDateM = source.PickUpDateM;
                        destination.HangUpDateM = source.HangUpDateM;
                        destination.DateM = source.DateM;
                        destination.CoGuid = source.CoGuid;
                        destination.ExGuid = source.ExGuid;
                        destination.Status = source.Status;
                        destination.IsIncoming = source.IsIncoming;
                        destination.IsCompleteCall = source.IsCompleteCall;
                        destination.Description = source.Description ?? "";
                        destination.ServerStatus = source.ServerStatus;
                        destination.DeliveryDate = source.DeliveryDate;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage ?? "";
                        destination.DeliveryShortMessage = source.DeliveryShortMessage ?? "";
                        destination.HostRefrenced = source.HostRefrenced ?? "";
                        destination.Version = source.Version;
                        destination.CalcedNumber = source.CalcedNumber;

                        // CalcedNumber falls back in order: keep a positive given value, else a
                        // positive DialedNumber, else a positive CallerIdNumber. For example 0
                        // with DialedNumber "0" and CallerIdNumber "5551234" ends as 5551234.
                        if (destination.CalcedNumber <= 0 && Utilities.ParseToLong(source.DialedNumber, 0) > 0)
                            destination.CalcedNumber = Utilities.ParseToLong(source.DialedNumber, 0);

                        if (destination.CalcedNumber <= 0 && Utilities.ParseToLong(source.CallerIdNumber, 0) > 0)
                            destination.CalcedNumber = Utilities.ParseToLong(source.CallerIdNumber, 0);

                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                        throw;
                    }

                return Task.FromResult(destination);
            }

            /// <summary>
            /// Maps entity to business for reads; text fields are copied as they are, empty strings
            /// included, and CalcedNumber is not copied back.
            /// </summary>
            public Task<CallingLogBusiness> MapAsync(string contextGuid, CallingLog source, CallingLogBusiness destination = null,
                string tranName = "", CancellationToken token = default)
            {
                using (var monitor = new JaegerMonitor())
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        if (destination == null)
                            destination = new CallingLogBusiness(contextGuid);

                        ((BaseBusiness<CallingLogBusiness>)destination).ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.TicketGuid = source.TicketGuid;
                        destination.CallerIdNumber = source.CallerIdNumber;
                        destination.Rings = source.Rings;
                        destination.DialedNumber = source.DialedNumber;
                        destination.PickUpDateM = source.PickUpDateM;
                        destination.HangUpDateM = source.HangUpDateM;
                        destination.DateM = source.DateM;
                        destination.CoGuid = source.CoGuid;
                        destination.ExGuid = source.ExGuid;
                        destination.Status = source.Status;
                        destination.IsIncoming = source.IsIncoming;
                        destination.IsCompleteCall = source.IsCompleteCall;
                        destination.Description = source.Description;
                        destination.ServerStatus = source.ServerStatus;
                        destination.DeliveryDate = source.DeliveryDate;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage;
                        destination.DeliveryShortMessage = source.DeliveryShortMessage;
                        destination.HostRefrenced = source.HostRefrenced;
                        destination.Version = source.Version;
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                        throw;
                    }

                return Task.FromResult(destination);
            }

            /// <summary>
            /// Maps a list of business objects to entities by running this mapper's single-item
            /// MapAsync through MapperUtilities.
            /// </summary>
            public Task<List<CallingLog>> MapListAsync(string contextGuid, IEnumerable<CallingLogBusiness> source,
                List<CallingLog> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            /// <summary>
            /// Maps a list of entities to business objects the same way; the repository's list
            /// queries all end here.
            /// </summary>
            public Task<List<CallingLogBusiness>> MapListAsync(string contextGuid, IEnumerable<CallingLog> source,
                List<CallingLogBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }

        /// <summary>
        /// Reading straight from the database uses the base GetAsync with the same arguments.
        /// </summary>
        public override Task<CallingLogBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
        {
            return GetAsync(guid, token, tranName);
        }
    }
}
