/*
 * Stores and reads call log rows in the local SQLite table through the shared async connection,
 * turning rows into CallingLogBusiness objects with the nested mapper. That mapper serves both
 * directions as MapFromDatabase and MapToDatabase. Most public methods first check IsDisposed, run
 * a sqlite-net query and map the rows with the repository's context Guid. Several log failures and
 * return null, and several also return null instead of an empty list when nothing matches. The
 * overloads that take a CancellationToken forward to the versions that take only the transaction
 * name. Dispose drops the mapper, and the disposed checks keep later queries from reaching it.
 */
namespace EntityCache.Persistence.Repository.Crm
{
    #region using ...

    using Core.Repository.Accounting.Crm;
    using EntityCache.Business.Crm;
    using EntityCache.Core.Repository;
    using EntityCache.Entities.Crm;
    using Mapping;
    using PacketParser;
    using PacketParser.Entities;
    using PacketParser.Entities.Interfaces;
    using PacketParser.Entities.Interfaces.Accounting.Crm;
    using PacketParser.Mapping;
    using SQLite;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading;
    using System.Threading.Tasks;

    #endregion using ...

    internal class CallingLogPersistenceRepository : PersistenceSyncRepository<CallingLogBusiness, CallingLog>
        , ICallingLogRepository
    {
        #region Members ...

        #endregion Members ...

        #region Privates ...

        /// <summary>
        /// One mapper instance serves both directions for the repository's lifetime; Dispose sets
        /// it to null, after which MapFromDatabase and MapToDatabase return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        #endregion Privates ...

        #region Constructor ...

        public CallingLogPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context)
            : base(asyncConnection, context)
        {
        }

        #endregion Constructor ...

        #region IPersistenceRepository<CallingLogBusiness> Members ...

        /// <summary>
        /// Both flags are true, and CallingLog rows carry Status and Modified fields, which the
        /// mapper copies in both directions.
        /// </summary>
        public override bool HasStatus => true;

        public override bool HasModified => true;

        #endregion IPersistenceRepository<CallingLogBusiness> Members ...

        #region ICallingLogRepository Members ...

        #region GetLast ...

        public async Task<CallingLogBusiness> GetLast(Guid coGuid, string tranName)
        {
            try
            {
                // This check sits inside the try, so on a disposed repository the
                // ObjectDisposedException is logged and null is returned instead of the exception
                // reaching the caller.
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                // now holds the result of Calendar.MiladiToShamsi for the current time, and only
                // rows whose DateSh equals it can match.
                var now = Calendar.MiladiToShamsi(DateTime.Now);

                // Rows where the Guid appears as either CoGuid or ExGuid are sorted by DateM,
                // newest first, and the first whose DateSh equals now is taken; with no match,
                // target is null and the mapper returns null.
                var target = await AsyncConnection.Table<CallingLog>().Where(q => q.CoGuid == coGuid || q.ExGuid == coGuid).OrderByDescending(q => q.DateM)?.FirstOrDefaultAsync(q => q.DateSh == now);

                return await MapFromDatabase.MapAsync(ContextGuid, target);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);

                return null;
            }
        }

        #endregion GetLast ...

        #region GetAllNotSentAsync ...

        public virtual async Task<List<CallingLogBusiness>> GetAllNotSentAsync(int count, string tranName)
        {
            // This check is outside the try, so a disposed repository throws to the caller instead
            // of returning null.
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    // Because && binds tighter than ||, a row is taken when its ServerStatus is
                    // SentFromClient, or when it is neither ServerReceived nor DeliveryFailed.
                    // Take(count) then limits the rows with no ordering applied.
                    var resultFromDb = await AsyncConnection.Table<CallingLog>().Where(x => x.ServerStatus == ServerStatusForClient.SentFromClient
                    || x.ServerStatus != ServerStatusForClient.ServerReceived
                    && x.ServerStatus != ServerStatusForClient.DeliveryFailed).Take(count).ToListAsync();

                    // No matching rows give null rather than an empty list, so callers need a null
                    // check.
                    if (resultFromDb == null || resultFromDb.Count <= 0)
                    {
                        return null;
                    }

                    return await MapFromDatabase.MapListAsync(ContextGuid, resultFromDb);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        #endregion GetAllNotSentAsync ...

        #region Disposable ...

        public bool IsDisposed { get; private set; }

        public override void Dispose()
        {
            try
            {
                // A repeated call returns at once, so base.Dispose runs only once.
                if (IsDisposed)
                {
                    return;
                }

                // The flag is set before cleanup, so the other methods reject calls even if
                // base.Dispose throws; such an exception is logged and not rethrown.
                IsDisposed = true;

                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        #endregion Disposable ...

        /// <summary>
        /// قبلا فقط رکورد ها جدید بود ولی حالا با توجه به آخرین زمان ویرایش عمل سینک صورت می گیرد
        /// </summary>
        public async Task<List<CallingLogBusiness>> GetLastRecordsByTime(int count, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    // Takes the count rows with the latest DateM whatever their ServerStatus; with
                    // count 50, the 50 rows with the highest DateM come back, newest first.
                    var resultFromDb = await AsyncConnection.Table<CallingLog>().OrderByDescending(x => x.DateM).Take(count).ToListAsync();

                    if (resultFromDb == null || resultFromDb.Count <= 0)
                    {
                        return null;
                    }

                    return await MapFromDatabase.MapListAsync(ContextGuid, resultFromDb);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);

                    return null;
                }
            }
        }

        public async Task<List<CallingLogBusiness>> SearchAsync<Tkey>(Expression<Func<ICallingLog, bool>> predicate, Expression<Func<ICallingLog, Tkey>> criteria, int count, bool descending, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    // The page size is capped, so a request for 5000 rows returns at most 1000.
                    if (count > 1000)
                    {
                        count = 1000;
                    }


                    #region Expression میانجی

                    // The predicate is written against ICallingLog;
                    // ExtensionUtilities.ConvertToConcreteExpression rewrites it as a CallingLog
                    // expression so it can be applied to the CallingLog table query.
                    var filterExpr = ExtensionUtilities.ConvertToConcreteExpression<CallingLog, ICallingLog>(predicate);

                    #endregion

                    var resultFromDb = await AsyncConnection.Table<CallingLog>().Where(filterExpr).Take(count).ToListAsync();

                    if (resultFromDb == null || resultFromDb.Count <= 0)
                    {
                        return null;
                    }

                    return await MapFromDatabase.MapListAsync(ContextGuid, resultFromDb);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);

                    return null;
                }
            }
        }

        /// <summary>
        /// Starts from an always-false predicate and ORs in one equality per status, comparing as
        /// int; the list [A, B] gives false || Status == A || Status == B, and an empty list gives
        /// a filter that matches no row.
        /// </summary>
        private Expression<Func<CallingLog, bool>> ConstructStatusFilter(List<EnumNotification> status)
        {
            Expression<Func<CallingLog, bool>> exp = PredicateBuilder.False<CallingLog>();

            foreach (var item in status)
            {
                // Since C# 5, the foreach variable is fresh on each pass, so every OR clause
                // captures its own status value.
                exp = PredicateBuilder.Or(exp, x => (int)x.Status == (int)item);
            }

            return exp;
        }

        public Task<IEnumerable<CallingLogBusiness>> GetAllAsync(
            long number,
            string tafsilName,
            CancellationToken token,
            DateTime startDate,
            DateTime endDate,
            short maxCount,
            EnumNotification? type,
            string tranName,
            Guid? tafsilGuid)
        {
            throw new NotImplementedException();
        }

        public async Task<CallingLogBusiness> GetFromDatabaseAsync(Guid guid, string tranName)
        {
            try
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                // A missing Guid gives null from FirstOrDefaultAsync, and the mapper passes that
                // null through as the result.
                var resultFromDatabase = await AsyncConnection.Table<CallingLog>().FirstOrDefaultAsync(q => q.Guid == guid);

                return await MapFromDatabase.MapAsync(ContextGuid, resultFromDatabase);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);

                return null;
            }
        }

        #endregion ICallingLogRepository Members ...

        #region IPersistenceSyncRepository<CallingLogBusiness, CallingLog> Members ...

        public override IItemAsyncMapper<CallingLog, CallingLogBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<CallingLogBusiness, CallingLog> MapToDatabase => Mapper;

        #endregion IPersistenceSyncRepository<CallingLogBusiness, CallingLog> Members ...

        #region Mapper ...

        private class mapper : IItemAsyncMapper<CallingLogBusiness, CallingLog>,
            IItemAsyncMapper<CallingLog, CallingLogBusiness>
        {
            /// <summary>
            /// Copies the business fields onto a CallingLog, reusing destination when one is given,
            /// so an existing row object is updated in place; a null source gives null. An
            /// exception partway through is logged, and the partly filled destination is still
            /// returned.
            /// </summary>
            public async Task<CallingLog> MapAsync(string contextGuid, CallingLogBusiness source, CallingLog destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new CallingLog();
                    }

                    destination.Guid = source.Guid;
                    destination.TicketGuid = source.TicketGuid;
                    destination.Uuid = source.Uuid;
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
                    destination.DateSh = source.DateSh;
                    destination.Modified = source.Modified;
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
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }

            /// <summary>
            /// Builds a CallingLogBusiness for the given context, setting the context Guid in the
            /// constructor and again on ContextGuid, so a passed-in destination is also moved to
            /// this context. ChangeStatus ends as Synced, and a failure is logged and the partly
            /// filled object returned.
            /// </summary>
            public async Task<CallingLogBusiness> MapAsync(string contextGuid, CallingLog source, CallingLogBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new CallingLogBusiness(contextGuid);
                    }


                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.TicketGuid = source.TicketGuid;
                    destination.Uuid = source.Uuid;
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
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.Version = source.Version;

                    //با توجه به اینکه از درون دیتابیس می آید نیاز به چک کردن کارکتر غیر مجاز نیست
                    destination.ChangeStatus = EntityChangeSt.Synced;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }

            /// <summary>
            /// Both list forms hand the list, the destination and this mapper to
            /// MapperUtilities.MapListAsync.
            /// </summary>
            public Task<List<CallingLog>> MapListAsync(string contextGuid, IEnumerable<CallingLogBusiness> source, List<CallingLog> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<CallingLogBusiness>> MapListAsync(string contextGuid, IEnumerable<CallingLog> source, List<CallingLogBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }

        #endregion Mapper ...
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<List<CallingLogBusiness>> GetAllNotSentAsync(int count, CancellationToken token, string tranName = null) => GetAllNotSentAsync(count, tranName);
        /// <summary>
        /// orderby and takeCount are passed on as criteria and count.
        /// </summary>
        public Task<List<CallingLogBusiness>> SearchAsync<TKey>(Expression<Func<ICallingLog, bool>> predicate, Expression<Func<ICallingLog, TKey>> orderby, int takeCount, bool descending, CancellationToken token, string tranName)
            => SearchAsync(predicate, orderby, takeCount, descending, tranName);

        /// <summary>
        /// The log row of one call, found by the call id (uuid) the telephony side gave it; null when none.
        /// </summary>
        public async Task<CallingLogBusiness> GetAsync(string uuid, CancellationToken token, string tranName)
        {
            // This lookup has no try, so query and mapping errors reach the caller instead of
            // being logged.
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // A null or empty uuid returns null without querying.
            if (string.IsNullOrEmpty(uuid))
                return null;
            var row = await AsyncConnection.Table<CallingLog>().Where(x => x.Uuid == uuid).FirstOrDefaultAsync();
            // A missing row reaches the mapper as null and comes back as null.
            return await MapFromDatabase.MapAsync(ContextGuid, row, null, tranName, token);
        }

        /// <summary>
        /// Report rows of the calls matching the filter; each unset part of the filter is skipped.
        /// </summary>
        public async Task<IEnumerable<Business.Crm.Report.CallingLogReportBusiness>> GetAllAsync(PacketParser.Filters.Crm.CallingLogFilter filter, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // A null filter is replaced by a fresh one; with every part unset, all rows are
            // returned.
            filter = filter ?? new PacketParser.Filters.Crm.CallingLogFilter();
            // The whole table is loaded and each set filter part is then applied in memory, one
            // Where after another, so the parts combine with AND.
            var rows = (await AsyncConnection.Table<CallingLog>().ToListAsync()).AsEnumerable();
            if (filter.Status.HasValue) rows = rows.Where(x => x.Status == filter.Status.Value);
            if (filter.IsIncoming.HasValue) rows = rows.Where(x => x.IsIncoming == filter.IsIncoming.Value);
            if (filter.IsCompleteCall.HasValue) rows = rows.Where(x => x.IsCompleteCall == filter.IsCompleteCall.Value);
            if (filter.TicketGuid.HasValue) rows = rows.Where(x => x.TicketGuid == filter.TicketGuid);
            // Both date bounds are inclusive on DateM.
            if (filter.DateFrom.HasValue) rows = rows.Where(x => x.DateM >= filter.DateFrom.Value);
            if (filter.DateTo.HasValue) rows = rows.Where(x => x.DateM <= filter.DateTo.Value);
            // Numbers is matched against CalcedNumber, not against the caller or dialed number; a
            // null or empty list skips this part.
            if (filter.Numbers?.Count > 0) rows = rows.Where(x => filter.Numbers.Contains(x.CalcedNumber));
            // Pick-up at 10:00:00 and hang-up at 10:02:30 give 2:30, which passes a Duration of
            // 2:00; a row missing either time is dropped whenever Duration is set.
            if (filter.Duration.HasValue) rows = rows.Where(x => x.PickUpDateM.HasValue && x.HangUpDateM.HasValue && x.HangUpDateM.Value - x.PickUpDateM.Value >= filter.Duration.Value);
            // Results are ordered by DateM, newest first; PickUpTime and HangUpTime keep only the
            // time of day, dropping the date part.
            return rows.OrderByDescending(x => x.DateM).Select(x => new Business.Crm.Report.CallingLogReportBusiness
            {
                Uuid = x.Uuid,
                Guid = x.Guid,
                CallerIdNumber = x.CallerIdNumber,
                DialedNumber = x.DialedNumber,
                TicketGuid = x.TicketGuid,
                PickUpTime = x.PickUpDateM?.TimeOfDay,
                HangUpTime = x.HangUpDateM?.TimeOfDay,
                DateM = x.DateM,
                Status = x.Status,
                IsIncoming = x.IsIncoming,
                IsCompleteCall = x.IsCompleteCall,
                CalcedNumber = x.CalcedNumber
            }).ToList();
        }
        /// <summary>
        /// Like the other token forms, these forward to the versions that take only the transaction
        /// name.
        /// </summary>
        public Task<CallingLogBusiness> GetLast(Guid coGuid, CancellationToken token, string tranName = null) => GetLast(coGuid, tranName);
        public Task<List<CallingLogBusiness>> GetLastRecordsByTime(int count, CancellationToken token, string tranName = null) => GetLastRecordsByTime(count, tranName);

    }
}
