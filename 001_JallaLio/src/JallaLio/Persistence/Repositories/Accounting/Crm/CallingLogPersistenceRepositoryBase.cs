using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Accounting.Crm;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Ninject;
using PacketParser;
using PacketParser.BusinessLayer.Models.Crm;
using PacketParser.Entities;
using PacketParser.Entities.Accounting.Crm;
using PacketParser.Filters.Crm;
using PacketParser.Issabel;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Crm;
using EntityCache.Business.Crm;
using EntityCache.Core.Repository.Accounting.Crm;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using EntityCache.Business.Crm.Report;
using SharedAccEntityFramworkPersistence.Entities.Accounting;

namespace JallaLio.Persistence.Repositories.Accounting.Crm
{
    internal abstract partial class CallingLogPersistenceRepositoryBase :
        PersistenceNoGuidRepository<CallingLogBusiness, CallingLog>, ICallingLogRepository, IDisposable
    {
        /// <summary>
        /// Set once Dispose starts, so a second Dispose call returns at once and does not dispose
        /// the base twice.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// One mapper instance serves all three mapping directions; Dispose sets it to null, so
        /// calls that map after disposal fail.
        /// </summary>
        CallingLogPersistenceRepositoryBase.mapper Mapper { get; set; } = new CallingLogPersistenceRepositoryBase.mapper();

        public override IItemAsyncMapper<CallingLog, CallingLogBusiness> MapFromDatabase => Mapper;
        public IItemAsyncMapper<CallingLog, CallingLogReportBusiness> MapFromDatabaseToReport => Mapper;
        public override IItemAsyncMapper<CallingLogBusiness, CallingLog> MapToDatabase => Mapper;

        /// <summary>
        /// The context holder is passed to the base class, and each query method takes its context
        /// from it through GetContextAsync.
        /// </summary>
        internal CallingLogPersistenceRepositoryBase(ContextHolder db) : base(db)
        {
        }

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
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }
    }

    internal abstract partial class CallingLogPersistenceRepositoryBase
    {
        /// <summary>
        /// Returns null, not an empty list, when nothing matches. A null orderby leaves the row
        /// order to the database, and a takeCount of 0 means no limit.
        /// </summary>
        public async Task<List<CallingLogBusiness>> SearchAsync<TKey>(
            System.Linq.Expressions.Expression<Func<PacketParser.Entities.Interfaces.Accounting.Crm.ICallingLog, bool>> predicate,
            System.Linq.Expressions.Expression<Func<PacketParser.Entities.Interfaces.Accounting.Crm.ICallingLog, TKey>>
                orderby,
            int takeCount, bool descending, CancellationToken token,
            string tranName)
        {
            Acc_ModelContext c = null;
            using (new JaegerMonitor(nameof(SearchAsync)))
            {
                try
                {
                    var dbContext = await base.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    c = (Acc_ModelContext) dbContext;

                    var query =
                        c.Set<CallingLog>().Where(predicate);

                    if (orderby != null)
                        query = descending ? query.OrderByDescending(orderby) : query.OrderBy(orderby);

                    if (takeCount != 0)
                        query = query.Take(takeCount);

                    // ToList runs the query synchronously, so the token is only checked later,
                    // during mapping.
                    var calls = query.Cast<CallingLog>().ToList();

                    return calls?.Count > 0
                        ? await MapFromDatabase.MapListAsync(
                            ContextGuid, calls, tranName: tranName, token: token).ConfigureAwait(false)
                        : null;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    // Provider errors whose text says the user cancelled or the connection closed
                    // are rethrown as OperationCanceledException, so callers see one cancellation
                    // type. Other errors are logged and rethrown.
                    if (e.Message.Contains("Operation cancelled by user.") ||
                        e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    // Only a context obtained without a transaction name is disposed here; a named
                    // transaction keeps its context open for the caller.
                    if (string.IsNullOrEmpty(tranName))
                        await c.DisposeAsync(nameof(SearchAsync)).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Matches coGuid against both CoGuid and ExGuid and returns the newest call by DateM. If
        /// there is none, it maps null and returns null.
        /// </summary>
        public async Task<CallingLogBusiness> GetLast(Guid coGuid, CancellationToken token, string tranName)
        {
            using (new JaegerMonitor(nameof(GetLast)))
            {
                var dbContext = await base.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var c = (Acc_ModelContext) dbContext;

                try
                {
                    var db =
                        c.CallingLog.AsQueryable()
                            .Where(q => q.CoGuid == coGuid || q.ExGuid == coGuid)
                            .OrderByDescending(q => q.DateM)
                            .FirstOrDefault();

                    return await MapFromDatabase.MapAsync(
                        ContextGuid, db, tranName: tranName, token: token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") ||
                        e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await c.DisposeAsync(nameof(GetLast)).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Returns up to count calls whose ServerStatus is not Sent, RingingFinish or Ringing. The
        /// query has no ordering, so which rows are picked is left to the database. Returns null
        /// when none are found.
        /// </summary>
        public virtual async Task<List<CallingLogBusiness>> GetAllNotSentAsync(
            int count, CancellationToken token, string tranName = "")
        {
            Acc_ModelContext c = null;
            using (new JaegerMonitor(nameof(GetAllNotSentAsync)))
            {
                try
                {
                    var dbContext = await base.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    c = (Acc_ModelContext) dbContext;

                    // The enum values are cast to int on both sides so the comparison is made on
                    // the stored numeric column.
                    var calls = c.Set<CallingLog>()
                        .Where(x =>
                            (int)x.ServerStatus != (int) CallStatus.Sent &&
                            (int)x.ServerStatus != (int) CallStatus.RingingFinish &&
                            (int)x.ServerStatus != (int) CallStatus.Ringing)
                        .Take(count)
                        .ToList();

                    return calls?.Count > 0
                        ? await MapFromDatabase.MapListAsync(ContextGuid, calls, tranName: tranName, token: token).ConfigureAwait(false)
                        : null;

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") ||
                        e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await c.DisposeAsync(nameof(GetAllNotSentAsync)).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Returns the newest count calls by DateM, newest first, or null when the table is empty.
        /// </summary>
        public async Task<List<CallingLogBusiness>> GetLastRecordsByTime(int count, CancellationToken token, string tranName)
        {
            Acc_ModelContext c = null;
            using (new JaegerMonitor(nameof(GetLastRecordsByTime)))
            {
                try
                {
                    var dbContext = await base.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    c = (Acc_ModelContext) dbContext;

                    var calls = c.Set<CallingLog>()
                        .OrderByDescending(x => x.DateM)
                        .Take(count)
                        .ToList();

                    return calls?.Count > 0
                        ? await MapFromDatabase.MapListAsync(ContextGuid, calls, tranName: tranName, token: token).ConfigureAwait(false)
                        : null;

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") ||
                        e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await c.DisposeAsync(nameof(GetLastRecordsByTime)).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Upserts by Uuid. The Version of the mapped item is bumped by one for every save, whether
        /// the row is new or existing.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(
            CallingLogBusiness item, CancellationToken token, string tranName)
        {
            using (var monitor = new JaegerMonitor(nameof(SaveAsync)))
            {
                var res = new ReturnedSaveFuncInfo();
                try
                {
                    var dbContext = await base.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    var c = (Acc_ModelContext) dbContext;
                    var dbObject = await c.CallingLog.FindAsync(item.Uuid).ConfigureAwait(false);

                    CallingLog dbItem = await Mapper.MapAsync(ContextGuid, item, tranName: tranName, token: token).ConfigureAwait(false);
                    // Version comes from the business item, so a save of an item read at version 3
                    // writes version 4.
                    dbItem.Version++;
                    // When a row with this Uuid exists, its key is copied so AddOrUpdateAsync
                    // updates it instead of inserting.
                    if (dbObject != null)
                        dbItem.Uuid = dbObject.Uuid;
                    await res.AddReturnedValueAsync(await
                        c.AddOrUpdateAsync(dbItem, dbItem.Uuid)).ConfigureAwait(false);
                }

                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e);
                    // The exception is recorded in res but then rethrown, so callers see the
                    // exception and not res.
                    res.AddReturnedValue(e);
                    throw;
                }

                return res;
            }
        }

        /// <summary>
        /// Filters by inclusive date range, then by number, contact name, status and contact guid,
        /// keeping the newest maxCount rows. Returns null when no rows remain.
        /// </summary>
        public async Task<IEnumerable<CallingLogBusiness>> GetAllAsync(
            long number, string tafsilName, CancellationToken token, DateTime startDate, DateTime endDate,
            short maxCount, EnumNotification? type,
            string tranName, Guid? tafsilGuid)
        {
            using (new JaegerMonitor(nameof(GetAllAsync)))
            {
                Acc_ModelContext dbContext = null;
                try
                {
                    var context = await base.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    dbContext = (Acc_ModelContext) context;

                    var q = dbContext.Set<CallingLog>()
                        .Where(w => w.DateM >= startDate && w.DateM <= endDate);
                    List<long> numbers = new List<long>();
                    if (tafsilGuid != null)
                    {
                        // Collects every calculated number registered for the given contact guid;
                        // later the calls are limited to those numbers.
                        numbers.AddRange(dbContext.Set<TafsilNumber>().Include(d => d.TafsilItem)
                            .Where(q => q.TafsilGuid == tafsilGuid).Select(p => p.CalcedNumber));
                    }

                    if (!string.IsNullOrEmpty(tafsilName))
                    {
                        // Each name part adds another Where, so all parts must match the joined
                        // contact name; a nonzero number is an alternative match for each part.
                        var names = tafsilName.SplitString();

                        if (names?.Count > 0)
                        {
                            var query = q
                                .Join(dbContext.TafsilNumber,
                                    call => call.CalcedNumber, taf => taf.CalcedNumber,
                                    (calling, tasils) => new {calling, tasils });
                            foreach (var item in names)
                            {
                                if (!string.IsNullOrEmpty(item) && item.Trim() != "")
                                {
                                    if (number != 0)
                                    {
                                        query = query.Where(x => x.calling.CalcedNumber == number || x.tasils.TafsilItem.Name.Contains(item));
                                    }
                                    else
                                    {
                                        query = query.Where(x => x.tasils.TafsilItem.Name.Contains(item));
                                    }
                                }
                             
                            }
                            // The join starts from the date-filtered query, so the date range set
                            // above still applies on this path.
                            q = query.Select(x => x.calling);
                        }
                    }

                    // The number filter is applied here only when no name was given, because the
                    // name path already uses number.
                    if (number > 0 && string.IsNullOrEmpty(tafsilName))
                        q = q.Where(w => w.CalcedNumber == number);

                    token.ThrowIfCancellationRequested();

                    if (type != null)
                        q = q.Where(w => (int?) w.Status == (int?) type);

                    if (tafsilGuid != null)
                        q = q.Where(w => numbers.Contains(w.CalcedNumber));

                    // Take runs after the descending sort, so maxCount keeps the latest calls.
                    q = q.OrderByDescending(o => o.DateM).Take(maxCount);

                    var r = q.AsEnumerable();
                    token.ThrowIfCancellationRequested();

                    // The latest calls are returned oldest first.
                    r = r.Reverse();

                    token.ThrowIfCancellationRequested();
                    return r?.Count() <= 0
                        ? null
                        : await MapFromDatabase.MapListAsync(
                            ContextGuid, r, tranName: tranName, token: token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") ||
                        e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await dbContext.DisposeAsync(nameof(GetAllAsync)).ConfigureAwait(false);
                }
            }
        }

        public Task<CallingLogBusiness> GetFromDatabaseAsync(string uuid, CancellationToken token, string tranName) =>
            GetAsync(uuid, token, tranName);

        public async Task<CallingLogBusiness> GetAsync(string uuid, CancellationToken token, string tranName)
        {
            using (new JaegerMonitor(nameof(GetAsync)))
            {
                var dbContext = await base.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var c = (Acc_ModelContext) dbContext;
                try
                {
                    var call =
                        await c.CallingLog.SingleOrDefaultAsync(q => q.Uuid == uuid).ConfigureAwait(false);

                    return await MapFromDatabase.MapAsync(
                        ContextGuid, call, tranName: tranName, token: token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") ||
                        e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await c.DisposeAsync(nameof(GetAsync)).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Report query. Conditions that SQL can evaluate run in the database; duration and waiting
        /// time filters run in memory on the projected list, and names are filled in afterwards.
        /// </summary>
        public async Task<IEnumerable<CallingLogReportBusiness>> GetAllAsync(
            CallingLogFilter filter, CancellationToken token, string tranName)
        {
            var dbContext = await base.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var c = (Acc_ModelContext) dbContext;
            using (new JaegerMonitor(nameof(GetAllAsync)))
            {
                try
                {
                    IQueryable<CallingLog> q = c.CallingLog.Include(q => q.CallingLogDetail);

                    if (filter.DateFrom != null)
                        q = q.Where(q => q.DateM >= filter.DateFrom);
                    if (filter.DateTo != null)
                        q = q.Where(q => q.DateM <= filter.DateTo);
                    if (filter.ExtentionNumberList != null && filter.ExtentionNumberList.Any())
                    {
                        // Extension numbers are turned into strings because CallerIdNumber and
                        // DialedNumber are stored as text; a call matches when either side is one
                        // of them.
                        var extNumbersAsStrings = filter.ExtentionNumberList.Select(x => x.ToString()).ToList();
                        q = q.Where(q => extNumbersAsStrings.Contains(q.CallerIdNumber) || extNumbersAsStrings.Contains(q.DialedNumber));
                    }
                    
                    if (filter.NumberString?.Any() == true)
                    {
                        var numbers = filter.NumberString;
                        q = q?.Where(q => numbers.Contains(q.DialedNumber)||numbers.Contains(q.CallerIdNumber));
                    }

                    // HasTicket true keeps calls whose StatusId equals filter.StatusId, and false
                    // keeps the rest; a null HasTicket skips the check.
                    if (filter.HasTicket != null)
                    {
                        if (filter.HasTicket == true)
                            q = q.Where(q => q.StatusId == filter.StatusId);
                        else
                            q = q.Where(q => q.StatusId != filter.StatusId);
                    }

                    if (filter.IsNullMessage != null)
                    {
                        if (filter.IsNullMessage == true)
                            q = q.Where(q => q.Message == null);
                        else
                            q = q.Where(q => q.Message != null);
                    }

                    if (!string.IsNullOrEmpty(filter.Message))
                        q = q.Where(q => q.Message == filter.Message);

                    if (filter.IsCompleteCall != null)
                        q = q?.Where(q => q.IsCompleteCall == filter.IsCompleteCall);

                    if (filter.IsIncoming != null)
                        q = q?.Where(q => q.IsIncoming == filter.IsIncoming);

                    if (filter.Status != null)
                        q = q?.Where(q => q.CallingLogDetail.Any(q => q.Status == filter.Status));

                    // CallToName takes the earliest PickUp detail by Modified, or an empty string
                    // when there is none. CallFromName starts as the translated "unknown" label
                    // until UpdateNameAsync replaces it.
                    var r = q?.Select(q => new CallingLogReportBusiness
                    {
                        Status = q.Status,
                        IsIncoming = q.IsIncoming,
                        IsCompleteCall = q.IsCompleteCall,
                        Uuid = q.Uuid,
                        CalcedNumber = q.CalcedNumber,
                        CallerIdNumber =q.CallerIdNumber,
                        DateM = q.DateM,
                        DialedNumber = q.DialedNumber,
                        HangUpTime = q.HangUpDateM == null
                            ? null
                            : (TimeSpan?) q.HangUpDateM.Value.TimeOfDay,
                        PickUpTime = q.PickUpDateM == null
                            ? null
                            : (TimeSpan?) q.PickUpDateM.Value.TimeOfDay,
                        CallToName = q.CallingLogDetail.Any(q => q.Status == EnumNotification.PickUp)
                            ? q.CallingLogDetail.Where(q => q.Status == EnumNotification.PickUp).OrderBy(q => q.Modified)
                                .FirstOrDefault().CallTo_Name
                            : "",
                        CallFromName = "ناشناس".GetTranslate()
                    }).ToList();

                    // Duration and WaitingTime come from the report type, so these filters run
                    // after ToList, on rows already loaded.
                    if(filter.DurationFrom != null)
                        r = r?.Where( q =>
                            q.Duration >= filter.DurationFrom).ToList();

                    if(filter.DurationTo != null)
                        r = r?.Where( q =>
                            q.Duration <= filter.DurationTo).ToList();

                    if(filter.WaitingTime != null)
                        r = r?.Where( q =>
                            q.WaitingTime >= filter.WaitingTime).ToList();

                    // TakeCount is applied after the in-memory filters, so it limits the final
                    // rows and not the rows read from the database.
                    if (filter?.TakeCount > 0)
                        r = r?.OrderByDescending(q => q.DateM).Take(filter.TakeCount.Value).ToList();

                    if (r?.Any() == true)
                    {
                        await UpdateNameAsync(c, r, token).ConfigureAwait(false);
                    }

                    return r?.OrderByDescending( q => q.DateM);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") ||
                        e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await c.DisposeAsync(nameof(GetAllAsync)).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Replaces caller and recipient names with agent names from their extensions and with
        /// contact names from their calculated numbers. Later assignments overwrite earlier ones.
        /// </summary>
        private async Task UpdateNameAsync(Acc_ModelContext c, List<CallingLogReportBusiness> list,
            CancellationToken token)
        {
            try
            {
                if (list?.Any() != true)
                    return;

                var numbers = list.Select(q => new WebTafsilNumbers(q.DialedNumber))
                    .Union(list.Select(q => new WebTafsilNumbers(q.CallerIdNumber)));

                // Zero means a number that could not be calculated, so it is left out of the
                // contact lookup.
                var numberList = numbers?.Where( q => q.CalcedNumber != 0).Select( q => q.CalcedNumber).Distinct().ToList();

                var tafsilNumbers = await c.TafsilNumber.Include(q => q.TafsilItem).Where(q => numberList.Contains(q.CalcedNumber))
                    .Distinct().ToListAsync(token).ConfigureAwait(false);

                var cashiers = await c.Cashiers.Where(q => q.Status)
                    .ToListAsync(token).ConfigureAwait(false);

                // Only active cashiers (Status true) are loaded; an agent matches a call through
                // the Isabel extension numbers mapped from them.
                var cashierBusinesses = await new CashierPersistanceRepository(dbContext).MapFromDatabase.MapListAsync(ContextGuid, cashiers, tranName: "" ,token: token).ConfigureAwait(false);
              

                var cashiersExtention =cashierBusinesses?.Select(x => new Tuple<string,List<int>>(x.Name,x.Settings?.NumberList?.Select(x => x.Number).ToList())) ;
                // Cashiers with no extensions are dropped so the loops below never iterate a null
                // list.
                cashiersExtention = cashiersExtention?.Where(q => q.Item2 != null && q.Item2.Any());
                var incomings = list?.Where(q => q.IsIncoming);
                var disIncomings = list?.Where(q => !q.IsIncoming);

                // For incoming calls, the dialed extension names the agent and the caller's number
                // names the contact. The loops still scan the whole list, not only the incoming
                // calls.
                if (incomings?.Any() == true)
                {
                    if (cashiersExtention != null && cashiersExtention.Any())
                    {
                        foreach (var (item1, item2) in cashiersExtention)
                        {
                            foreach (int a in item2)
                            {
                                var incomingCalls = list?.Where(q => new WebTafsilNumbers(q.DialedNumber).CalcedNumber == a);
                                if (incomingCalls != null && incomingCalls.Any())
                                {
                                    foreach (var call in incomingCalls)
                                    {
                                        call.CallToName = item1;
                                    }
                                }
                            }
                        }
                      
                    }

                    if (tafsilNumbers?.Any() == true)
                    {
                        foreach (var number in tafsilNumbers)
                        {
                            if (number?.TafsilItem != null)
                            {
                                var calls = list?.Where(q =>
                                    new WebTafsilNumbers(q.CallerIdNumber).CalcedNumber == number.CalcedNumber);
                                if (calls != null && calls.Any())
                                {
                                    foreach (var call in calls)
                                    {
                                        call.CallFromName = number.TafsilItem.Name;
                                    }
                                }
                            }
                        }
                    }
                }

                // For outgoing calls, an agent extension can be on either side, and the dialed
                // number names the contact. Contact names set here can overwrite agent names set
                // in the incoming pass.
                if (disIncomings?.Any() == true)
                {
                    if (cashiersExtention != null && cashiersExtention.Any())
                    {
                        foreach (var (item1, item2) in cashiersExtention)
                        {
                            foreach (int a in item2)
                            {
                                var incomingCalls = list?.Where(q => new WebTafsilNumbers(q.CallerIdNumber).CalcedNumber == a);
                                var disincomingCalls = list?.Where(q => new WebTafsilNumbers(q.DialedNumber).CalcedNumber == a);
                                if (incomingCalls != null && incomingCalls.Any())
                                {
                                    foreach (var call in incomingCalls)
                                    {
                                        call.CallFromName = item1;
                                    }
                                }
                                if (disincomingCalls != null && disincomingCalls.Any())
                                {
                                    foreach (var call in disincomingCalls)
                                    {
                                        call.CallToName = item1;
                                    }
                                }
                              
                            }
                        }
                      
                    }
                    if (tafsilNumbers?.Any() == true)
                    {
                        foreach (var number in tafsilNumbers)
                        {
                            if (number?.TafsilItem != null)
                            {
                                var calls = list?.Where(q => new WebTafsilNumbers(q.DialedNumber).CalcedNumber ==  number.CalcedNumber);
                                if (calls != null && calls.Any())
                                {
                                    foreach (var call in calls)
                                    {
                                        call.CallToName = number.TafsilItem.Name;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") ||
                    e.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }

        /// <summary>
        /// Reads one call with UPDLOCK and HOLDLOCK, so inside a transaction the row stays locked
        /// until that transaction ends. A null uuid is replaced by an empty string, which finds no
        /// row, and the method returns null.
        /// </summary>
        public async Task<CallingLogReportBusiness> GetReportAsync(
            string uuid, CancellationToken token, string tranName)
        {
            using (new JaegerMonitor(nameof(GetReportAsync)))
            {
                var dbContext = await base.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var c = (Acc_ModelContext) dbContext;

                try
                {
                    var call =
                        (await c.CallingLog.FromSqlRaw(
                            "select * from Acc_CallingLog with (updlock, holdlock) where Uuid={0}", uuid ?? "").ToListAsync(token).ConfigureAwait(false)).SingleOrDefault();

                    return call != null
                        ? await MapFromDatabaseToReport.MapAsync(
                            ContextGuid, call, new CallingLogReportBusiness(), tranName: tranName, token: token).ConfigureAwait(false)
                        : null;
                }
                catch (InvalidCastException)
                {
                    throw;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    // Unlike the other methods, this one converts only the user-cancel message
                    // into a cancellation.
                    if (e.Message.Contains("Operation cancelled by user."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await c.DisposeAsync(nameof(GetReportAsync)).ConfigureAwait(false);
                }
            }
        }

        public override Task<ReturnedSaveFuncInfo> SaveRangeAsync(
            IEnumerable<CallingLogBusiness> items, CancellationToken token, string tranName)
        {
             throw new NotImplementedException();
        }

#if false // another version's interface members (ICallingLogRepository holds neither); CallingLogPersistenceRepositoryBase.Interface.cs answers the ones it holds
        Task<ReturnedSaveFuncInfo> ICallingLogRepository.DeleteRangeAsync(List<Guid> eConnectionData,
            CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        Task<ReturnedSaveFuncInfo> ICallingLogRepository.SetSaveResultAsync(SaveResponse item,
            CancellationToken token,
            string tranName)
        {
            throw new NotImplementedException();
        }
#endif

        /// <summary>
        /// Appends the message after a "***" separator and sets StatusId. Failures, including a
        /// missing uuid or call, go into the returned res and are not thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateMessageStatusAsync( string uuid, string message, short statusId, CancellationToken toke, string tranName)
        {
            using (var monitor = new JaegerMonitor(nameof(UpdateMessageStatusAsync)))
            {
                var res = new ReturnedSaveFuncInfo();
                try
                {
                    if (string.IsNullOrEmpty(uuid))
                        throw new ArgumentNullException(nameof(uuid));

                    // Status 22 is the only status that accepts an empty message.
                    if (string.IsNullOrEmpty(message) && statusId != 22)
                        throw new ArgumentNullException(nameof(message));

                    var dbContext = await base.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    var c = (Acc_ModelContext) dbContext;

                    var call = await c.CallingLog.FindAsync(uuid).ConfigureAwait(false);
                    if (call == null)
                        throw new ArgumentNullException("call");
                    call.Message += "***" + message;
                    call.StatusId = statusId;
                    call.Modified = DateTime.Now;
                    
                    // Without a transaction name the change is saved here; otherwise it stays
                    // marked on the transaction's context.
                    c.Update(call);
                    if (string.IsNullOrEmpty(tranName))
                        await c.SaveChangesAsync(toke).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    res.AddErrorTokenIsCancelled();
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e);
                    res.AddReturnedValue(e);
                }

                return res;
            }
        }

        /// <summary>
        /// Offers each distinct Message once as a title suggestion; returns null when the table has
        /// no calls.
        /// </summary>
        public async Task<List<CallTitelSuggest>> GetCallTitelsSuggestAsync(CancellationToken token, string tranName)
        {
            using (new JaegerMonitor(nameof(GetCallTitelsSuggestAsync)))
            {
                var dbContext = await base.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var c = (Acc_ModelContext) dbContext;
                try
                {
                    var q = c.CallingLog.Select(q => q.Message).Distinct().ToList();
                    if (q == null || !q.Any())
                        return null;

                    var t = q.Select(q => new CallTitelSuggest {Titel = q})?.ToList();

                    return t;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") ||
                        e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await c.DisposeAsync(nameof(GetCallTitelsSuggestAsync)).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Counts calls for each agent in the optional date range, matching a call to the first
        /// agent that has either number among its extensions. Returns null when no calls are in
        /// range.
        /// </summary>
        public async Task<AgentStatusGrouped> GetAgentsStatusAsync(DateTime? fromDate, DateTime? toDate, List<Tuple<CashierBusiness,List<int>>> cashiersExtention, CancellationToken token)
        {
            using (new JaegerMonitor(nameof(GetAgentsStatusAsync)))
            {
                var tranName = "";
                // An empty transaction name gets a new context, which the finally block always
                // disposes.
                var dbContext = await base.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var c = (Acc_ModelContext) dbContext;
                try
                {

                    var status = new AgentStatusGrouped()
                    {
                        LastUpdate = DateTime.Now,
                        Agents = cashiersExtention.Select( p =>
                        {
                         return new AgentStatus()
                         {
                             Name = p.Item1.Name,
                             CashierGuid = p.Item1.Guid,
                         };
                        }).ToList(),
                    };

                    var calls = c.CallingLog.AsQueryable();
                    if (fromDate.HasValue)
                    {
                        calls = calls.Where( q => q.DateM >= fromDate);
                    }

                    if (toDate.HasValue)
                    {
                        calls = calls.Where( q => q.DateM <= toDate);
                    }

                    var queryCalls = await calls.ToListAsync(token);

                    if (queryCalls == null || !queryCalls.Any())
                        return null;

                    foreach (var call in queryCalls)
                    {
                        var cashier = cashiersExtention.FirstOrDefault( p => p.Item2.Contains(call.CallerIdNumber.ParseToInt()) || p.Item2.Contains(call.DialedNumber .ParseToInt()));
                        if(cashier == null)
                            continue;
                        
                        var oldCall = status.Agents.FirstOrDefault(p => p.CashierGuid == cashier.Item1.Guid);
                        // Every matched cashier has an entry built from this same list, so a
                        // missing entry means inconsistent data and is treated as an error.
                        if (oldCall == null)
                            throw new InvalidOperationException($"نباید اتفاق بیفتد.\r\n{call.ToStringJson()}");

                        if (!oldCall.FirstCall.HasValue || oldCall.FirstCall.Value > call.DateM)
                            oldCall.FirstCall = call.DateM;
                        // The status of the newest call becomes the agent's current status.
                        if (!oldCall.LastCall.HasValue || oldCall.LastCall.Value < call.DateM)
                        {
                            oldCall.LastCall = call.DateM;
                            oldCall.CurrentStatus = call.GetStatus();
                        }

                        if (call.Status == EnumNotification.ConversationFinished)
                        {
                            oldCall.MissedCallCallCount += 1;
                        }
                        else if (call.Status == EnumNotification.DND)
                        {
                            oldCall.DndCallCallCount += 1;
                        }
                        else if (call.Status == EnumNotification.PickUp)
                        {
                            // A PickUp call counts as answered only if it has a pick-up time or is
                            // marked complete; only HangupAndLeaveMessage adds to the talk
                            // seconds.
                            if (call.PickUpDateM.HasValue || call.IsCompleteCall)
                            {
                                oldCall.AnsweredCallCallCount += 1;
                            }
                        }
                        else if (call.Status == EnumNotification.HangupAndLeaveMessage)
                        {
                            oldCall.AnsweredCallCallCount += 1;
                            oldCall.TotalCallSeconds += call.DurationSecons();
                        }
                    }

                    return status;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") ||
                        e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await c.DisposeAsync(nameof(GetAgentsStatusAsync)).ConfigureAwait(false);
                }
            }
        }

        public virtual Task<ReturnedSaveFuncInfo> UpdateDurationAsync(CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public virtual Task<ReturnedSaveFuncInfo> UpdateCallerIdNumberAsync(CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public virtual Task<ReturnedSaveFuncInfo> UpdateDialedNumberAsync(CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public virtual Task<ReturnedSaveFuncInfo> UpdateCalcedCallerIdNumberAsync(CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public virtual Task<ReturnedSaveFuncInfo> UpdateCalcedDialedNumberAsync(CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public virtual Task<ReturnedSaveFuncInfo> UpdatetafsilGuidWhitCalcedNumberInCalcedCallerIdNumberAsync(CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public virtual Task<ReturnedSaveFuncInfo> UpdatetafsilGuidWhitOriginalNumberInCalcedCallerIdNumberAsync(CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public virtual Task<ReturnedSaveFuncInfo> UpdatetafsilGuidWhitCalcedNumberInCalcedDialedNumberAsync(CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public virtual Task<ReturnedSaveFuncInfo> UpdatetafsilGuidWhitOriginalNumberInCalcedDialedNumberAsync(CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }
    }
}
