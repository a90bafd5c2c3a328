/*
 * Stores and loads calendar day records through an Entity Framework context. The nested mapper
 * translates between the business type CalendarBusiness and the database entity Calendar. Each
 * operation gets its context from the base class's context holder by transaction name. Writes
 * demand a non-empty name, while reads dispose the context themselves when no name is given.
 * SaveRangeAsync hands each item to SaveAsync, and both read overloads go through MapFromDatabase,
 * the same mapper instance that writing uses.
 */
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Attendance.Business;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.MetaData.Calendar;
using PacketParser.Mapping;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Calendar = JallaLio.Entities.Calendar;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// Repository for calendar rows. It adds a date-range query and two single-day lookups to the
    /// save and dispose behaviour it overrides from PersistenceRepository.
    /// </summary>
    internal class CalendarPersistenceRepository : PersistenceRepository<CalendarBusiness, Calendar>, ICalendarRepository
    {
        #region private variables
        /// <summary>
        /// Set on the first Dispose call so that later calls return at once.
        /// </summary>
        private bool _isDisposed;
        #endregion

        /// <summary>
        /// Both mapping directions are served by the one Mapper instance. After Dispose sets Mapper
        /// to null, these properties return null.
        /// </summary>
        public override IItemAsyncMapper<JallaLio.Entities.Calendar, EntityCache.Attendance.Business.CalendarBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<EntityCache.Attendance.Business.CalendarBusiness, JallaLio.Entities.Calendar> MapToDatabase => Mapper;

        public override bool HasStatus => false;
        public override bool HasModified => false;
        private mapper Mapper { get; set; } = new mapper();


        public CalendarPersistenceRepository(ContextHolder context) : base(context)
        { }


        /// <summary>
        /// Maps the business object to a new entity and hands it to AddOrUpdateAsync, keyed by the
        /// pair Guid and DateM. The result is recorded in the returned info.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(CalendarBusiness calender, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor("SaveAsync");
            ReturnedSaveFuncInfo ret;
            ret = new ReturnedSaveFuncInfo();
            // An empty string is rejected as well as null, so a save always runs inside a named
            // transaction's context.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }

            try
            {

                var dbContext = (Global_ModelContext)await base.dbContext.GetContextAsync(tranName).ConfigureAwait(false);

                // No destination is passed, so the mapper builds a fresh Calendar entity.
                var calenderDb = await MapToDatabase.MapAsync(ContextGuid, calender, null, tranName, token).ConfigureAwait(false);
                // Guid plus DateM is the same key pair that GetAsync(Guid, DateTime) passes to
                // FindAsync.
                ret.AddReturnedValue(await dbContext.AddOrUpdateAsync(calenderDb, calender.Guid, calender.DateM).ConfigureAwait(false));


            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // The error is logged and added to ret, but then rethrown, so the caller receives
                // the exception rather than ret.
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
                throw;
            }
            return ret;
        }

        /// <summary>
        /// Saves the items one after another, awaiting each before the next. Past the tranName
        /// check, no exception leaves this method. The first failure, cancellation included, ends
        /// the loop, is logged, and is stored in the returned info.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(System.Collections.Generic.IEnumerable<CalendarBusiness> lstTaghvim, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor("SaveRangeAsync");
            ReturnedSaveFuncInfo ret;
            ret = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }

            try
            {
                // A null or empty sequence yields an empty result without touching the database.
                if (lstTaghvim?.Any() != true)
                {
                    return ret;
                }

                foreach (var tag in lstTaghvim)
                {
                    ret.AddReturnedValue(await SaveAsync(tag, token, tranName).ConfigureAwait(false));
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        /// <summary>
        /// Returns the rows whose DateM lies within the optional inclusive bounds and whose Status
        /// matches. It returns null, not an empty list, when nothing matches.
        /// </summary>
        public async Task<System.Collections.Generic.IEnumerable<CalendarBusiness>?> GetAllAsync(DateTime? d1, DateTime? d2, bool? status, CancellationToken token, string tranName)
        {

            // The context is fetched outside the try block. A failure here therefore skips the
            // logging below and the disposal in finally.
            var dbContext = (Global_ModelContext)await base.dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            try
            {
                // Each filter that is present narrows the query further. For example, with d1 at
                // midnight on the first of a month and d2 at midnight on the last, a row at noon
                // on the last day is excluded, because DateM is compared with its time part.
                IQueryable<Calendar> db = dbContext.Calender;
                if (d1 != null)
                {
                    db = db?.Where(q => q.DateM >= d1.Value);
                }
                if (d2 != null)
                {
                    db = db?.Where(q => q.DateM <= d2.Value);
                }
                if (status != null)
                {
                    db = db?.Where(q => q.Status == status.Value);
                }
                // Any runs as its own synchronous query before the rows are loaded.
                if (db?.Any() != true)
                {
                    return null;
                }
                return await MapFromDatabase.MapListAsync(
                    ContextGuid,
                    await db.ToListAsync(token).ConfigureAwait(false),
                    tranName: tranName,
                    token: token).ConfigureAwait(false);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // These two message texts are treated as cancellation. Any other error is logged
                // and rethrown unchanged.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // A context fetched without a transaction name belongs to this call and is
                // disposed here. A named one is left open for its transaction.
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbContext.DisposeAsync(nameof(GetAllAsync)).ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Safe to call more than once, because the flag is set before base.Dispose runs. Any
        /// exception is logged and not thrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }

                _isDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// FindAsync takes the key values in order, Guid then DateM, as the calendar key. A row
        /// already tracked by the context can be returned without a query.
        /// </summary>
        public async Task<CalendarBusiness> GetAsync(Guid guid, DateTime dateM, CancellationToken token, string tranName)
        {

            var dbContext = (Global_ModelContext)await base.dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            try
            {
                // The cancellation token is not passed to FindAsync, so this lookup itself cannot
                // be cancelled through it.
                var item = await dbContext.Calender.FindAsync(guid, dateM).ConfigureAwait(false);
                if (item == null)
                {
                    return null;
                }

                return await MapFromDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token).ConfigureAwait(false);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbContext.DisposeAsync(nameof(GetAsync)).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Finds an active calendar row for the calendar day of dateM, ignoring the time of day.
        /// For example, a dateM at 14:30 matches a row stored at midnight of that same day.
        /// </summary>
        public async Task<CalendarBusiness> GetAsync(DateTime dateM, System.Threading.CancellationToken token, string tranName)
        {

            var dbContext = (Global_ModelContext)await base.dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            try
            {
                // Rows with Status false are skipped. If several active rows share the day, no
                // ordering is applied, so which one is returned is not fixed.
                var item = await dbContext.Calender.FirstOrDefaultAsync(q => q.DateM.Date == dateM.Date && q.Status, token).ConfigureAwait(false);
                if (item == null)
                {
                    return null;
                }

                return await MapFromDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token).ConfigureAwait(false);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbContext.DisposeAsync(nameof(GetAsync)).ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Two-way mapper. Both directions copy the same seven scalar fields, and the SMS metadata
        /// travels as a JSON string in Calendar.MetaData.
        /// </summary>
        public class mapper : IItemAsyncMapper<CalendarBusiness, Calendar>, IItemAsyncMapper<Calendar, CalendarBusiness>
        {
            /// <summary>
            /// Business-to-entity direction. A null source gives a null result. A supplied
            /// destination has its fields overwritten in place.
            /// </summary>
            public Task<Calendar> MapAsync(string contextGuid, CalendarBusiness source, Calendar destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor("MapAsync");
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                    {
                        destination = new();
                    }
                    destination.DateM = source.DateM;
                    destination.Description = source.Description;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Monasebat = source.Monasebat;
                    destination.STRasmi = source.STRasmi;
                    destination.Status = source.Status;

                    // When the business object has no metadata, MetaData is left as it was. A
                    // supplied destination keeps its earlier JSON, and a new entity keeps its
                    // default.
                    if (source.CalendarSmsMetaData != null)
                    {
                        destination.MetaData = Json.ToStringJson(source.CalendarSmsMetaData);
                    }



                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            public Task<CalendarBusiness> MapAsync(string contextGuid, Calendar source, CalendarBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor("MapAsync");
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                    {
                        // The business object is constructed with the context identifier that was
                        // passed in.
                        destination = new(contextGuid);
                    }
                    destination.DateM = source.DateM;
                    destination.Description = source.Description;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Monasebat = source.Monasebat;
                    destination.STRasmi = source.STRasmi;
                    destination.Status = source.Status;

                    // Null or empty JSON leaves CalendarSmsMetaData as the destination already had
                    // it.
                    if (string.IsNullOrEmpty(source.MetaData) == false)
                    {
                        destination.CalendarSmsMetaData = Json.FromJson<CalendarSmsMetaData>(source.MetaData);
                    }
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            public Task<System.Collections.Generic.List<Calendar>> MapListAsync(
                string contextGuid,
                System.Collections.Generic.IEnumerable<CalendarBusiness> source,
                System.Collections.Generic.List<Calendar>? destination = null,
                string tranName = "",
                CancellationToken token = default)
            {
                // Delegates the list work to MapperUtilities, passing this mapper for each item.
                // The cancellation token is not forwarded.
                return MapperUtilities.MapListAsync<CalendarBusiness, Calendar>(source, contextGuid, this, destination, tranName);
            }

            public Task<System.Collections.Generic.List<CalendarBusiness>> MapListAsync(string contextGuid,
                System.Collections.Generic.IEnumerable<Calendar> source,
                System.Collections.Generic.List<CalendarBusiness>? destination = null,
                string tranName = "",
                CancellationToken token = default)
            {
                // Same delegation for the entity-to-business direction, which GetAllAsync uses.
                return MapperUtilities.MapListAsync<Calendar, CalendarBusiness>(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
