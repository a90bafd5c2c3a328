/*
 * Stores and reads calendar entries through an Entity Framework context, converting between the
 * row type Calender and the business type CalenderBusiness with a nested two-way mapper. Each data
 * method asks the base class's dbContext for a context keyed by tranName. Saves reject an empty
 * tranName and never dispose the context. Reads accept an empty tranName and then dispose the
 * context they obtained in their finally block. Rows are located by the pair Guid and DateM, which
 * the save passes to AddOrUpdateAsync and the two-key lookup passes to FindAsync.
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
using PacketParser.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    class CalenderPersistenceRepository : PersistenceRepository<CalenderBusiness, Calender>, ICalenderRepository
    {
        /// <summary>
        /// Set on the first Dispose call so later calls return at once.
        /// </summary>
        private bool _isDisposed;

        #region public_property
        /// <summary>
        /// Both directions resolve to the one nested mapper, which implements both interfaces; once
        /// Dispose has cleared Mapper, both properties return null.
        /// </summary>
        public override IItemAsyncMapper<Calender, CalenderBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<CalenderBusiness, Calender> MapToDatabase => Mapper;
        private mapper Mapper { get; set; } = new mapper();
        #endregion public_property

        public override bool HasStatus => false;

        public override bool HasModified => false;



        public CalenderPersistenceRepository(ContextHolder context) : base(context)
        {

        }

        /// <summary>
        /// Maps the business object to a row, then hands it to AddOrUpdateAsync together with its
        /// Guid and DateM, adding that call's result to the returned info. An empty tranName is
        /// rejected before any context is fetched.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(CalenderBusiness calender, CancellationToken token, string tranName)
        {
            using (new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                if (string.IsNullOrEmpty(tranName))
                {
                    throw new ArgumentNullException(nameof(tranName));
                }
                try
                {
                    // The cast gives access to the Calender set and the AddOrUpdateAsync helper
                    // used below.
                    var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName);
                    var cls = await MapToDatabase.MapAsync(ContextGuid, calender, tranName: tranName, token: token);
                    ret.AddReturnedValue(await context.AddOrUpdateAsync(cls, calender.Guid, calender.DateM));
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                    throw;
                }
                return ret;
            }
        }

        /// <summary>
        /// Saves each item in order by calling SaveAsync with the same token and tranName,
        /// collecting every per-item result. A null or empty sequence returns an empty result. Any
        /// exception, including a cancellation, is caught here, logged and stored in the result
        /// instead of being thrown. Items after the failing one are not attempted.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<CalenderBusiness> lstTaghvim, CancellationToken token, string tranName)
        {
            using (new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                if (string.IsNullOrEmpty(tranName))
                {
                    throw new ArgumentNullException(nameof(tranName));
                }
                try
                {
                    // Any() and the foreach each enumerate the sequence, so a lazily built
                    // sequence is evaluated twice.
                    if (lstTaghvim == null || !lstTaghvim.Any())
                        return ret;
                    foreach (var taghvim in lstTaghvim)
                    {
                        ret.AddReturnedValue(await SaveAsync(taghvim, token, tranName));
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }

        }


        /// <summary>
        /// Builds a query over all calendar rows, adding optional filters, and maps the matches to
        /// business objects. d1 and d2 are inclusive bounds on the full DateM value, time included.
        /// With d2 at midnight of a day, a row at 10:00 that same day is excluded. It returns null,
        /// not an empty list, when nothing matches.
        /// </summary>
        public async Task<IEnumerable<CalenderBusiness>> GetAllAsync(DateTime? d1, DateTime? d2, bool? status, CancellationToken token, string tranName)
        {
            var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                // Filters are chained onto this IQueryable and run in the database only when Any
                // or ToListAsync executes it.
                var lst = context.Calender as IQueryable<Calender>;
                if (d1 != null)
                {
                    lst = lst?.Where(q => q.DateM >= d1.Value);
                }
                if (d2 != null)
                {
                    lst = lst?.Where(q => q.DateM <= d2.Value);
                }
                if (status != null)
                {
                    lst = lst?.Where(q => q.Status == status.Value);
                }

                // Any() runs its own query before ToListAsync, so a non-empty result costs two
                // database round trips.
                return lst?.Any() == true ? await MapFromDatabase.MapListAsync(ContextGuid, await lst.ToListAsync(token), token: token, tranName: tranName) : null;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // These two message texts are turned into OperationCanceledException, so callers
                // see a cancellation and the error is not logged.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // Without a tranName the context was obtained just for this call and is disposed
                // here. With a tranName it is left undisposed.
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }
        }



        /// <summary>
        /// Marks the repository disposed, clears the mapper and disposes the base. Any exception is
        /// logged and swallowed, so Dispose never throws.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }

                // The flag is set before cleanup, so if base.Dispose throws, a second call still
                // returns early.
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
        /// Looks up one row by key values passed in the order Guid, then DateM. FindAsync can
        /// return an entity already tracked by the context without querying.
        /// </summary>
        public async Task<CalenderBusiness> GetAsync(Guid guid, DateTime dateM, CancellationToken token, string tranName)
        {
            var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                var cls = await context.Calender.FindAsync(guid, dateM);
                if (cls == null)
                {
                    return null;
                }



                return await MapFromDatabase.MapAsync(ContextGuid, cls, tranName: tranName, token: token);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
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
                    await context.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Returns the first row whose DateM falls on the same calendar day as dateM and whose
        /// Status is true. Times are ignored, so a row at 14:30 matches a dateM of 00:00 on that
        /// day. Rows with Status false are never returned. No ordering is applied, so with several
        /// matches the one returned is not fixed by this code.
        /// </summary>
        public async Task<CalenderBusiness> GetAsync(DateTime dateM, CancellationToken token, string tranName)
        {
            var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                var cls = await context.Calender.FirstOrDefaultAsync(q => q.DateM.Date == dateM.Date && q.Status, token);
                if (cls == null)
                {
                    return null;
                }

                return await MapFromDatabase.MapAsync(ContextGuid, cls, tranName: tranName, token: token);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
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
                    await context.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Converts between row and business object by copying the same seven fields in each
        /// direction. CalendarSmsMetaData travels through the row's MetaData column as a JSON
        /// string. The mapper keeps no state, so one instance serves both directions.
        /// </summary>
        public class mapper : IItemAsyncMapper<CalenderBusiness, Calender>, IItemAsyncMapper<Calender, CalenderBusiness>
        {
            public Task<Calender> MapAsync(string contextGuid, CalenderBusiness source, Calender destination = null, string tranName = "", CancellationToken token = default)
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        // A null source yields a completed task holding null, whatever destination
                        // was passed.
                        if (source is null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }
                        // A supplied destination is updated in place, overwriting its fields.
                        if (destination is null)
                        {
                            destination = new Calender();
                        }

                        destination.DateM = source.DateM;
                        destination.Description = source.Description;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Monasebat = source.Monasebat;
                        destination.STRasmi = source.STRasmi;
                        destination.Status = source.Status;
                        // When the business object has no metadata, MetaData is not assigned. A
                        // reused destination keeps its previous JSON, and a new one keeps its
                        // default value.
                        if (source.CalendarSmsMetaData != null)
                        {
                            destination.MetaData = source.CalendarSmsMetaData.ToStringJson();
                        }
               

                        return Task.FromResult(destination);
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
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
            }

            public Task<CalenderBusiness> MapAsync(string contextGuid, Calender source, CalenderBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        if (source is null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }
                        if (destination is null)
                        {
                            // New business objects are built with the contextGuid passed to this
                            // call.
                            destination = new CalenderBusiness(contextGuid);
                        }

                        destination.DateM = source.DateM;
                        destination.Description = source.Description;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Monasebat = source.Monasebat;
                        destination.STRasmi = source.STRasmi;
                        destination.Status = source.Status;
                        // A null or empty MetaData leaves CalendarSmsMetaData unassigned instead
                        // of attempting to parse it.
                        if(!string.IsNullOrEmpty(source.MetaData))
                        {
                            destination.CalendarSmsMetaData = Json.FromJson<CalendarSmsMetaData>(source.MetaData);
                        }
                       
                        return Task.FromResult(destination);
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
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
            }

            public Task<List<Calender>> MapListAsync(string contextGuid, IEnumerable<CalenderBusiness> source, List<Calender> destination = null, string tranName = "", CancellationToken token = default)
            {
                // List mapping is delegated to MapperUtilities, with this mapper doing the
                // per-item conversion.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<CalenderBusiness>> MapListAsync(string contextGuid, IEnumerable<Calender> source, List<CalenderBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Same delegation for the row-to-business direction; GetAllAsync reaches this
                // through MapFromDatabase.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
