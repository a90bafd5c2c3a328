/*
 * Reads, counts and deletes advertise log rows, converting between database entities and
 * AdvertiseLogBusiness objects with a nested mapper. Each query method asks the ContextHolder for
 * a context by transaction name with a 60000 timeout, casts it to Adv_ModelContext, and runs
 * either a LINQ query or a stored procedure inside a JaegerMonitor using block. Rows read through
 * LINQ or the entity set are mapped back through MapFromDatabase, Mapper or MapFromInreface. When
 * the transaction name is null or empty, the method disposes the context itself in finally; when a
 * name is given, the context is left undisposed. Errors go to WebErrorLog and are rethrown, except
 * in GetAllNotFullAsync, which returns null instead.
 */
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Advertise;
using PacketParser.Mapping;
using PacketParser.Models.NoBisunessModels.Advertise;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;

namespace JallaLio.Persistence.Repositories.Advertise
{
    /// <summary>
    /// Implements IAdvertiseLogRepository over the AdvertiseLog entity. The generic arguments fix
    /// the two types that MapFromDatabase and MapToDatabase convert between, and both of those
    /// return the same private mapper.
    /// </summary>
    internal class AdvertiseLogPersistanceRepository :
        PersistenceRepository<AdvertiseLogBusiness, Entities.Advertise.AdvertiseLog>
            ,IAdvertiseLogRepository
    {
        /// <summary>
        /// Both flags are fixed at true for every instance; Modified is one of the fields copied in
        /// all three mapping directions below.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        #region Mapper


        /// <summary>
        /// One class handles three directions: business to entity, entity to business, and
        /// IAdvertiseLog to business. All three copy the same 24 fields, so a field added to the
        /// entity must be added to each MapAsync body, or that direction silently drops it.
        /// </summary>
        private class mapper : IItemAsyncMapper<AdvertiseLogBusiness, Entities.Advertise.AdvertiseLog>, IItemAsyncMapper<Entities.Advertise.AdvertiseLog, AdvertiseLogBusiness>, IItemAsyncMapper<IAdvertiseLog, AdvertiseLogBusiness>
        {

            /// <summary>
            /// Maps business to entity. The entity side gets the 24 listed fields. It has no
            /// ContextGuid, so that value does not carry into the database object.
            /// </summary>
            public Task<Entities.Advertise.AdvertiseLog> MapAsync(string contextGuid, AdvertiseLogBusiness source, Entities.Advertise.AdvertiseLog destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                try
                {
                    #region null checking 

                    // A null source gives a null result, not an empty object. That is why
                    // GetLastAdvAsync and GetAsync return null when no row matched.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    #endregion null checking

                    // A caller-supplied destination is overwritten in place and returned;
                    // otherwise a new entity is created.
                    if (destination == null)
                    {
                        destination = new Entities.Advertise.AdvertiseLog();
                    }

                    #region Map

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Title = source.Title;
                    destination.Content = source.Content;
                    destination.SimCardNumber = source.SimCardNumber;
                    destination.State = source.State;
                    destination.City = source.City;
                    destination.Region = source.Region;
                    destination.Price = source.Price;
                    destination.Category = source.Category;
                    destination.SubCategory1 = source.SubCategory1;
                    destination.SubCategory2 = source.SubCategory2;
                    destination.URL = source.URL;
                    destination.IP = source.IP;
                    destination.UpdateDesc = source.UpdateDesc;
                    destination.VisitCount = source.VisitCount;
                    destination.DateSh = source.DateSh;
                    destination.DateM = source.DateM;
                    destination.Adv = source.Adv;
                    destination.MasterVisitorGuid = source.MasterVisitorGuid;
                    destination.SlaveVisitorGuid = source.SlaveVisitorGuid;
                    destination.StatusCode = source.StatusCode;
                    destination.AdvType = source.AdvType;
                    destination.LastUpdate = source.LastUpdate;
                    #endregion Map
                }
                catch (Exception ex)
                {
                    // This method is not async, so a rethrown exception leaves the call itself and
                    // does not arrive as a faulted task. Callers awaiting it still see the same
                    // exception after it has been logged.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return Task.FromResult(destination);
            }

            /// <summary>
            /// Maps entity to business. MapFromDatabase uses it after LINQ reads, and
            /// Mapper.MapListAsync uses it after the stored-procedure reads.
            /// </summary>
            public Task<AdvertiseLogBusiness> MapAsync(string contextGuid, Entities.Advertise.AdvertiseLog source, AdvertiseLogBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                try
                {
                    #region null checking 

                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    #endregion null checking

                    if (destination == null)
                    {
                        // The new business object receives the context guid through its
                        // constructor.
                        destination = new AdvertiseLogBusiness(contextGuid);
                    }

                    #region Map

                    // ContextGuid is set again because a caller-supplied destination may carry
                    // another context's guid. After this line, every mapped object carries the
                    // contextGuid passed in.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Title = source.Title;
                    destination.Content = source.Content;
                    destination.SimCardNumber = source.SimCardNumber;
                    destination.State = source.State;
                    destination.City = source.City;
                    destination.Region = source.Region;
                    destination.Price = source.Price;
                    destination.Category = source.Category;
                    destination.SubCategory1 = source.SubCategory1;
                    destination.SubCategory2 = source.SubCategory2;
                    destination.URL = source.URL;
                    destination.IP = source.IP;
                    destination.UpdateDesc = source.UpdateDesc;
                    destination.VisitCount = source.VisitCount;
                    destination.DateSh = source.DateSh;
                    destination.DateM = source.DateM;
                    destination.Adv = source.Adv;
                    destination.MasterVisitorGuid = source.MasterVisitorGuid;
                    destination.SlaveVisitorGuid = source.SlaveVisitorGuid;
                    destination.StatusCode = source.StatusCode;
                    destination.AdvType = source.AdvType;
                    destination.LastUpdate = source.LastUpdate;
                    #endregion Map
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return Task.FromResult(destination);
            }

            /// <summary>
            /// Each list overload hands every item back to the matching MapAsync of this same
            /// mapper through the MapListAsync extension, passing a fixed 20 along.
            /// </summary>
            public Task<List<Entities.Advertise.AdvertiseLog>> MapListAsync(string contextGuid, IEnumerable<AdvertiseLogBusiness> source, List<Entities.Advertise.AdvertiseLog> destination = null,
                string tranName = "", CancellationToken token = new CancellationToken()
            )
            {
                return source.MapListAsync(contextGuid, this, destination, tranName, 20);
            }

            public Task<List<AdvertiseLogBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Advertise.AdvertiseLog> source, List<AdvertiseLogBusiness> destination = null,
                string tranName = "", CancellationToken token = new CancellationToken()
            )
            {
                return source.MapListAsync(contextGuid, this, destination, tranName, 20);
            }

            /// <summary>
            /// Maps interface to business. GetAllSpecialAsync needs this direction because its
            /// query is built over IQueryable&lt;IAdvertiseLog&gt;, so its items arrive typed as
            /// the interface.
            /// </summary>
            public Task<AdvertiseLogBusiness> MapAsync(string contextGuid, IAdvertiseLog source, AdvertiseLogBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                try
                {
                    #region null checking 

                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    #endregion null checking

                    if (destination == null)
                    {

                        destination = new AdvertiseLogBusiness(contextGuid);

                    }

                    #region Map

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Title = source.Title;
                    destination.Content = source.Content;
                    destination.SimCardNumber = source.SimCardNumber;
                    destination.State = source.State;
                    destination.City = source.City;
                    destination.Region = source.Region;
                    destination.Price = source.Price;
                    destination.Category = source.Category;
                    destination.SubCategory1 = source.SubCategory1;
                    destination.SubCategory2 = source.SubCategory2;
                    destination.URL = source.URL;
                    destination.IP = source.IP;
                    destination.UpdateDesc = source.UpdateDesc;
                    destination.VisitCount = source.VisitCount;
                    destination.DateSh = source.DateSh;
                    destination.DateM = source.DateM;
                    destination.Adv = source.Adv;
                    destination.MasterVisitorGuid = source.MasterVisitorGuid;
                    destination.SlaveVisitorGuid = source.SlaveVisitorGuid;
                    destination.StatusCode = source.StatusCode;
                    destination.AdvType = source.AdvType;
                    destination.LastUpdate = source.LastUpdate;
                    #endregion Map
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return Task.FromResult(destination);
            }

            /// <summary>
            /// Reached from GetAllSpecialAsync through MapFromInreface.
            /// </summary>
            public Task<List<AdvertiseLogBusiness>> MapListAsync(string contextGuid, IEnumerable<IAdvertiseLog> source, List<AdvertiseLogBusiness> destination = null,
                string tranName = "", CancellationToken token = new CancellationToken()
            )
            {
                return source.MapListAsync(contextGuid, this, destination, tranName, 20);
            }
        }

        #endregion

        /// <summary>
        /// This instance serves both MapFromDatabase and MapToDatabase. Dispose sets it to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        /// <summary>
        /// A separate mapper instance, exposed only through the interface-to-business view and left
        /// untouched by Dispose.
        /// </summary>
        public IItemAsyncMapper<IAdvertiseLog, AdvertiseLogBusiness> MapFromInreface { get; set; } =
            new mapper();

        #region PublicMethods

        /// <summary>
        /// The holder is passed to the base class. Every query method later asks this.dbContext for
        /// a context by transaction name.
        /// </summary>
        public AdvertiseLogPersistanceRepository(ContextHolder db)
            : base(db)
        {
        }

        /// <summary>
        /// Returns the log row with the latest DateM, or null when none matches. A non-empty
        /// advName first limits the rows to that Adv value.
        /// </summary>
        public async Task<AdvertiseLogBusiness> GetLastAdvAsync(string advName, string tranName)
        {
            // The context is fetched and cast before the try block. A failure here, including an
            // InvalidCastException when the holder's context is not Adv_ModelContext, is not
            // logged, and the finally dispose does not run. The same order appears in every query
            // method.
            var context = await this.dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            var dbContext = ((Adv_ModelContext)context);
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    Entities.Advertise.AdvertiseLog advLog;
                    // A null or empty advName means no filter. Example: rows (Adv "a", DateM t1)
                    // and (Adv "b", DateM t2) with t1 < t2 give the "b" row for an empty name and
                    // the "a" row for "a".
                    if (string.IsNullOrEmpty(advName))
                    {
                        advLog = dbContext.AdvertiseLogs.OrderByDescending(p => p.DateM).FirstOrDefault();
                    }
                    else
                    {
                        advLog = dbContext.AdvertiseLogs.Where(p => p.Adv == advName).OrderByDescending(p => p.DateM)
                            .FirstOrDefault();
                    }

                    // FirstOrDefault yields null for no match, and the mapper passes that null
                    // straight through as the result.
                    return await MapFromDatabase.MapAsync(ContextGuid, advLog).ConfigureAwait(false);

                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // Only a context fetched without a transaction name is disposed here. With a
                    // name, the context is left undisposed after the method returns.
                    if (string.IsNullOrEmpty(tranName))
                        await dbContext.DisposeAsync(methodName: "GetLastAdvAsync").ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Composes an optional query. A null where or orderby skips that step, and a takeCount of
        /// zero or less means no row limit.
        /// </summary>
        public async Task<List<AdvertiseLogBusiness>> GetAllSpecialAsync(
            System.Linq.Expressions.Expression<Func<IAdvertiseLog, bool>> where,
            Func<IQueryable<IAdvertiseLog>, IOrderedQueryable<IAdvertiseLog>> orderby, string includes,
            int takeCount, string tranName)
        {
            var context = await this.dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            var dbContext = ((Adv_ModelContext)context);
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // Typing the set as IQueryable<IAdvertiseLog> lets callers pass filter and
                    // ordering expressions written against the interface.
                    var advs = dbContext.AdvertiseLogs as IQueryable<IAdvertiseLog>;

                    if (where != null)
                    {
                        advs = advs.Where(where);
                    }

                    // The caller's function receives the filtered query and returns the ordered
                    // one, so it may add several ThenBy steps of its own.
                    if (orderby != null)
                    {
                        advs = orderby(advs);
                    }

                    // Take comes after the ordering, so takeCount 5 yields the first five rows of
                    // the ordered set. Without an orderby, the database decides which five come
                    // back.
                    if (takeCount > 0)
                    {
                        advs = advs.Take(takeCount);
                    }

                    // ToList is the point where the composed query actually executes.
                    var advsList = advs?.ToList();

                    // The items are interface-typed, so they go through MapFromInreface and not
                    // MapFromDatabase.
                    var res = await MapFromInreface.MapListAsync(ContextGuid, advsList).ConfigureAwait(false);

                    return res;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await dbContext.DisposeAsync(methodName: "GetAllSpecialAsync").ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Counts today's log rows for one IP and one AdvertiseType.
        /// </summary>
        public async Task<int> GetAllAdvInDayFromIP(string ip, AdvertiseType type, string tranName)
        {
            var context = await this.dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            var dbContext = ((Adv_ModelContext)context);
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // DateTime.Now, the server's local time, is converted to the string form kept
                    // in DateSh. The filter is an exact string comparison, so stored DateSh values
                    // must use the same format as Calendar.MiladiToCalture or they never match.
                    var now = Calendar.MiladiToCalture(DateTime.Now);
                    var res = dbContext.AdvertiseLogs.Count(p => p.DateSh == now && p.IP == ip && p.AdvType == type);

                    return res;
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is rethrown without logging; every other exception is logged
                    // first.
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await dbContext.DisposeAsync(methodName: "GetAllAdvInDayFromIP").ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Loads the entire AdvertiseLogs table into memory and maps each row, so time and memory
        /// grow with the table size.
        /// </summary>
        public async Task<IEnumerable<AdvertiseLogBusiness>> GetAllAsync(string search, short state, AdvertiseType type,
            CancellationToken token, string tranName)
        {
            var context = await this.dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            var dbContext = ((Adv_ModelContext)context);
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var advLogs = await MapFromDatabase.MapListAsync(ContextGuid,
                        dbContext.AdvertiseLogs?.ToList()).ConfigureAwait(false);

                    return advLogs;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await dbContext.DisposeAsync(methodName: "GetAllAsync").ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// لیست تعداد درج آگهی در یک بازه زمانی مشخص
        /// </summary>
        public async Task<List<int>> GetAdvCountInSpecialMounthAsync(DateTime firstDate, DateTime secondDate,
            AdvertiseType type, string tranName)
        {
            // The context is fetched and cast in one expression, still before the try block.
            var dbContext = ((Adv_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false));
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    List<int> counts = new List<int>();

                    // Both ends are inclusive and the loop steps one day at a time, giving one
                    // count per day. Example: a firstDate two days before secondDate gives three
                    // counts; a firstDate after secondDate gives an empty list. Each day runs its
                    // own COUNT query against the database.
                    for (var day = firstDate; day <= secondDate; day = day.AddDays(1))
                    {
                        var count = 0;
                        var strI = Calendar.MiladiToCalture(day);
                        // AdvertiseType.All removes the type condition, so that day's count covers
                        // every type.
                        if (type != AdvertiseType.All)
                        {
                            count = dbContext.AdvertiseLogs.Count(q => q.DateSh == strI && q.AdvType == type);
                        }
                        else
                        {
                            count = dbContext.AdvertiseLogs.Count(q => q.DateSh == strI);
                        }

                        counts.Add(count);
                    }

                    return counts;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await dbContext.DisposeAsync(methodName: "GetAdvCountInSpecialMounthAsync").ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Uses the same per-day inclusive loop as GetAdvCountInSpecialMounthAsync, but counts only
        /// rows whose StatusCode is PreConfirm.
        /// </summary>
        public async Task<List<int>> GetPublishedAdvCountInSpecialMounthAsync(DateTime firstDate, DateTime secondDate,
            AdvertiseType type, string tranName)
        {
            using (var monitor = new JaegerMonitor())
            {
                // The context is fetched inside the monitor's using block here, but still before
                // the try. A failure while fetching it skips logging and the finally dispose.
                var context = await this.dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
                var dbContext = ((Adv_ModelContext)context);
                try
                {
                    List<int> counts = new List<int>();

                    for (var day = firstDate; day <= secondDate; day = day.AddDays(1))
                    {
                        var count = 0;
                        var strI = Calendar.MiladiToCalture(day);
                        if (type != AdvertiseType.All)
                        {
                            // The status and type conditions apply together with the day match, so
                            // a row must meet all three to be counted.
                            count = dbContext.AdvertiseLogs.Count(q =>
                                q.DateSh == strI && q.StatusCode == AdvStatusCode.PreConfirm && q.AdvType == type);
                        }
                        else
                        {
                            count = dbContext.AdvertiseLogs.Count(q =>
                                q.DateSh == strI && q.StatusCode == AdvStatusCode.PreConfirm);
                        }

                        counts.Add(count);
                    }

                    return counts;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await dbContext.DisposeAsync(methodName: "GetPublishedAdvCountInSpecialMounthAsync").ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Finds one log row by URL, lower-casing both sides so the match ignores letter case.
        /// Returns null when nothing matches.
        /// </summary>
        public async Task<AdvertiseLogBusiness> GetAsync(string url, string tranName)
        {
            var context = await this.dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            var dbContext = ((Adv_ModelContext)context);
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // FirstOrDefault runs with no ordering. When several rows share a URL, the
                    // database decides which one is returned.
                    var advLog = await MapFromDatabase.MapAsync(ContextGuid,
                        dbContext.AdvertiseLogs.FirstOrDefault(p => p.URL.ToLower() == url.ToLower())).ConfigureAwait(false);

                    return advLog;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await dbContext.DisposeAsync(methodName: "GetAsync").ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// This overload forwards only tranName to the version below.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveRangeByDateAsync(short tryCount, string tranName) => RemoveRangeByDateAsync(tranName);
        /// <summary>
        /// Deletes log rows through sp_AdvertiseLog_RemoveLogByDate. The cut-off it passes is the
        /// first day of the month before the current one.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangeByDateAsync(string tranName)
        {
            // A transaction name is required. Unlike the read methods, there is no finally dispose
            // here, so the context stays with that transaction.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            using (var monitor = new JaegerMonitor())
            {
                var context = await this.dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
                var dbContext = ((Adv_ModelContext)context);
                try
                {
                    // The current date string is split by position: characters 0 to 3 parse as the
                    // year, and characters 5 and 6 as the month text.
                    var now = Calendar.MiladiToCalture(DateTime.Now);
                    var yearNumber = Utilities.ParseToInt(now.Substring(0, 4));
                    var mounthNumber = now.Substring(5, 2);
                    // January steps back into the previous year.
                    if (mounthNumber == "01")
                    {
                        yearNumber--;
                    }
                    string monthNumber;
                    // Builds the previous month with a leading zero. Example: "07" becomes 6 and
                    // is padded to "06"; "11" becomes 10 and stays "10".
                    if (Utilities.ParseToInt(mounthNumber) - 1 < 10)
                    {
                        monthNumber = "0" + (Utilities.ParseToInt(mounthNumber) - 1).ToString();
                    }
                    else
                    {
                        monthNumber = (Utilities.ParseToInt(mounthNumber) - 1).ToString();
                    }
                    // For "01" the steps above produce "00", so the month is replaced with "12".
                    // Example: "1400/01/20" gives cut-off "1399/12/01", and "1400/07/15" gives
                    // "1400/06/01".
                    if (mounthNumber == "01")
                    {
                        monthNumber = "12";
                    }

                    // The built string is converted with Calendar.ShamsiToMiladi and sent as the
                    // @date parameter, not spliced into the SQL text.
                    var date = Calendar.ShamsiToMiladi(yearNumber.ToString() + "/" + monthNumber + "/01");
                    SqlParameter parameter = new SqlParameter("@date", date);

                    await dbContext.Database.ExecuteSqlRawAsync("exec sp_AdvertiseLog_RemoveLogByDate @date", parameter);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                // The returned info object is the newly created one, unchanged. Failures surface
                // only as exceptions.
                return res;
            }

        }
        #region report

        /// <summary>
        /// This overload supplies the default cancellation token.
        /// </summary>
        public Task<IEnumerable<AdvertiseLogViewModel>> GetAllAsync(long number, DateTime d1, DateTime d2, AdvStatusCode statusCode, AdvertiseType type, string tranName) => GetAllAsync(number, d1, d2, statusCode, type, tranName, default);
        /// <summary>
        /// Reads the sp_AdvertiseLog_GetAll report over its own SqlConnection, built from
        /// ContextGuid, instead of through EF. The EF context is still fetched, and it is disposed
        /// when no transaction name is given.
        /// </summary>
        public async Task<IEnumerable<AdvertiseLogViewModel>> GetAllAsync(long number, DateTime d1, DateTime d2,
            AdvStatusCode statusCode, AdvertiseType type, string tranName, CancellationToken token)
        {
            var context = await this.dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            var dbContext = ((Adv_ModelContext)context);
            using (var monitor = new JaegerMonitor())
            {
                List<AdvertiseLogViewModel> ret = new List<AdvertiseLogViewModel>();
                try
                {
                    using (SqlConnection cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                    using (SqlCommand cmd = new SqlCommand("sp_AdvertiseLog_GetAll", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                    {
                        // Each filter goes in as a named stored-procedure parameter. Status is
                        // cast to short, while type is added as the enum value itself.
                        cmd.Parameters.AddWithValue("@number", number);
                        cmd.Parameters.AddWithValue("@d1", d1);
                        cmd.Parameters.AddWithValue("@d2", d2);
                        cmd.Parameters.AddWithValue("@status", (short)statusCode);
                        cmd.Parameters.AddWithValue("@type", type);

                        // The open uses its own 60000 ms cancellation source, so the caller's
                        // token cannot cancel it. The token applies only to executing and reading.
                        await cn.OpenAsync(new CancellationTokenSource(60000).Token).ConfigureAwait(false);
                        using (var dr = await cmd.ExecuteReaderAsync(token).ConfigureAwait(false))
                        {
                            // Each row becomes one view model through LoadData, in the order the
                            // procedure returns them.
                            while (await dr.ReadAsync(token).ConfigureAwait(false))
                            {
                                ret.Add(LoadData(dr));
                            }

                            dr.Close();

                            return ret;
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await dbContext.DisposeAsync(methodName: "GetAllAsync").ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Builds a view model from the reader's current row. A column is skipped when its string
        /// form is empty; because DBNull.ToString() returns an empty string, null columns leave the
        /// model's default values in place.
        /// </summary>
        private static AdvertiseLogViewModel LoadData(SqlDataReader dr)
        {
            var temp = new AdvertiseLogViewModel();
            try
            {
                // A closed reader gives an empty model instead of throwing.
                if (dr.IsClosed)
                {
                    return temp;
                }

                if (!string.IsNullOrEmpty(dr["Guid"].ToString()))
                    temp.Guid = (Guid)dr["Guid"];
                if (!string.IsNullOrEmpty(dr["Title"].ToString()))
                    temp.Title = dr["Title"] + "";
                // Unboxing casts need the column's exact CLR type: SimCardNumber must be long,
                // VisitCount int and DateM DateTime. Any other numeric type throws
                // InvalidCastException, which is logged and rethrown.
                if (!string.IsNullOrEmpty(dr["SimCardNumber"].ToString()))
                    temp.SimCardNumber = (long)dr["SimCardNumber"];
                if (!string.IsNullOrEmpty(dr["State"].ToString()))
                    temp.State = dr["State"] + "";
                if (!string.IsNullOrEmpty(dr["City"].ToString()))
                    temp.City = dr["City"] + "";
                if (!string.IsNullOrEmpty(dr["Region"].ToString()))
                    temp.Region = dr["Region"] + "";
                if (!string.IsNullOrEmpty(dr["Category"].ToString()))
                    temp.Category = dr["Category"] + "";
                if (!string.IsNullOrEmpty(dr["SubCategory1"].ToString()))
                    temp.SubCategory1 = dr["SubCategory1"] + "";
                if (!string.IsNullOrEmpty(dr["SubCategory2"].ToString()))
                    temp.SubCategory2 = dr["SubCategory2"] + "";
                if (!string.IsNullOrEmpty(dr["URL"].ToString()))
                    temp.URL = dr["URL"] + "";
                if (!string.IsNullOrEmpty(dr["IP"].ToString()))
                    temp.IP = dr["IP"] + "";
                if (!string.IsNullOrEmpty(dr["VisitCount"].ToString()))
                    temp.VisitCount = (int)dr["VisitCount"];
                if (!string.IsNullOrEmpty(dr["DateSh"].ToString()))
                    temp.DateSh = dr["DateSh"] + "";
                if (!string.IsNullOrEmpty(dr["DateM"].ToString()))
                    temp.DateM = (DateTime)dr["DateM"];
                // An enum unbox needs the boxed value to have the enum's underlying type, so the
                // StatusCode and AdvType columns must match those types exactly.
                if (!string.IsNullOrEmpty(dr["StatusCode"].ToString()))
                    temp.StatusCode = (AdvStatusCode)dr["StatusCode"];
                if (!string.IsNullOrEmpty(dr["AdvType"].ToString()))
                    temp.AdvType = (AdvertiseType)dr["AdvType"];
                if (!string.IsNullOrEmpty(dr["UpdateDesc"].ToString()))
                    temp.UpdateDesc = dr["UpdateDesc"] + "";
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }

            return temp;
        }

        /// <summary>
        /// Runs sp_AdvertiseLog_GetAllNotFull for a date range and maps the rows into business
        /// objects.
        /// </summary>
        public async Task<IEnumerable<AdvertiseLogBusiness>> GetAllNotFullAsync(DateTime date1, DateTime date2,string tranName)
        {
            var context = await this.dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            var dbContext = ((Adv_ModelContext)context);
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    SqlParameter prm = new SqlParameter("@date1", date1);
                    SqlParameter prm2 = new SqlParameter("@date2", date2);
                    // Passing SqlParameter objects keeps the dates as parameters. The procedure's
                    // result columns must match the AdvertiseLog entity for EF to build entities
                    // from them.
                    var advs = await dbContext.AdvertiseLogs.FromSqlRaw("sp_AdvertiseLog_GetAllNotFull @date1,@date2", prm,prm2)
                        .ToListAsync();
                    return await Mapper.MapListAsync(ContextGuid, advs);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // A non-cancellation error here is logged and the method returns null instead
                    // of rethrowing, so callers must handle a null result.
                    WebErrorLog.Instance.StartLog(ex);
                    return null;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await dbContext.DisposeAsync(methodName: "GetAllNotFullAsync").ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Same pattern as GetAllNotFullAsync but calls sp_AdvertiseLog_GetAllEditNeed, and errors
        /// are rethrown after logging.
        /// </summary>
        public async Task<IEnumerable<AdvertiseLogBusiness>> GetAllEditNeedAsync(DateTime date1, DateTime date2,string tranName)
        {
            var context = await this.dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            var dbContext = ((Adv_ModelContext)context);
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    SqlParameter prm = new SqlParameter("@date1", date1);
                    SqlParameter prm2 = new SqlParameter("@date2", date2);
                    var advs = await dbContext.AdvertiseLogs.FromSqlRaw("sp_AdvertiseLog_GetAllEditNeed @date1,@date2", prm, prm2)
                        .ToListAsync();
                    return await Mapper.MapListAsync(ContextGuid, advs);

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await dbContext.DisposeAsync(methodName: "GetAllEditNeedAsync").ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Passes the date range and a number to sp_AdvertiseLog_GetAdvCountInMount and maps each
        /// returned row into a business object.
        /// </summary>
        public async Task<IEnumerable<AdvertiseLogBusiness>> GetAdvCountInMountAsync(DateTime date1, DateTime date2,
            long number, string tranName)
        {
            var context = await this.dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            var dbContext = ((Adv_ModelContext)context);
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    SqlParameter prm = new SqlParameter("@date1", date1);
                    SqlParameter prm2 = new SqlParameter("@date2", date2);
                    SqlParameter prm3 = new SqlParameter("@number", number);
                    var advs = await dbContext.AdvertiseLogs.FromSqlRaw("sp_AdvertiseLog_GetAdvCountInMount @date1,@date2,@number", prm, prm2,prm3)
                        .ToListAsync();
                    return await Mapper.MapListAsync(ContextGuid, advs);

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await dbContext.DisposeAsync(methodName: "GetAdvCountInMountAsync").ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Same parameters and mapping as GetAdvCountInMountAsync, but calls
        /// sp_AdvertiseLog_GetPublishAdvCountInMount.
        /// </summary>
        public async Task<IEnumerable<AdvertiseLogBusiness>> GetPublishAdvCountInMountAsync(DateTime date1,
            DateTime date2, long number, string tranName)
        {
            var context = await this.dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            var dbContext = ((Adv_ModelContext)context);
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    SqlParameter prm = new SqlParameter("@date1", date1);
                    SqlParameter prm2 = new SqlParameter("@date2", date2);
                    SqlParameter prm3 = new SqlParameter("@number", number);
                    var advs = await dbContext.AdvertiseLogs.FromSqlRaw("sp_AdvertiseLog_GetPublishAdvCountInMount @date1,@date2,@number", prm, prm2, prm3)
                        .ToListAsync();

                    return await Mapper.MapListAsync(ContextGuid, advs);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await dbContext.DisposeAsync(methodName: "GetPublishAdvCountInMountAsync").ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Maps every row returned by sp_AdvertiseLog_GetAllAdv, which takes no parameters.
        /// </summary>
        public async Task<List<AdvertiseLogBusiness>> GetAllBySpAsync(string tranName)
        {
            var context = await this.dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            var dbContext = ((Adv_ModelContext)context);
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var advs = await dbContext.AdvertiseLogs.FromSqlRaw("sp_AdvertiseLog_GetAllAdv")
                        .ToListAsync();
                    return await Mapper.MapListAsync(ContextGuid, advs);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await dbContext.DisposeAsync(methodName: "GetAllBySpAsync").ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Returns AdvCountReport rows straight from sp_AdvertiseLog_AdvCountReport with no mapping
        /// step. The four filters are sent as string parameters.
        /// </summary>
        public async Task<IEnumerable<AdvCountReport>> GetAllAdvCountReportAsync(string monthStart,
            string monthEnd, string dateSh, string ip, string tranName)
        {
            var context = await this.dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            var dbContext = ((Adv_ModelContext)context);
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    SqlParameter prm = new SqlParameter("@MonthStart", monthStart);
                    SqlParameter prm2 = new SqlParameter("@MonthEnd", monthEnd);
                    SqlParameter prm3 = new SqlParameter("@DateSh", dateSh);
                    SqlParameter prm4 = new SqlParameter("@Ip", ip);
                    var res = await dbContext.Set<AdvCountReport>()
                        .FromSqlRaw("sp_AdvertiseLog_AdvCountReport @MonthStart,@MonthEnd,@DateSh,@Ip", prm,prm2,prm3,prm4)
                        .ToListAsync();
                    return res;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await dbContext.DisposeAsync(methodName: "GetAllAdvCountReportAsync").ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Reads the first row of sp_AdvertiseLog_SelectLastSend directly as AdvertiseLogBusiness,
        /// without going through the mapper. Returns null when the procedure yields no rows.
        /// </summary>
        public async Task<AdvertiseLogBusiness> GetLastSendAsync(long number, AdvertiseType type, string tranName)
        {
            var context = await this.dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            var dbContext = ((Adv_ModelContext)context);
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    SqlParameter prm = new SqlParameter("@number", number);
                    // The type is sent as short, the same way the report query sends @status.
                    SqlParameter prm2 = new SqlParameter("@type", (short)type);
                    var adv = await dbContext.Set<AdvertiseLogBusiness>()
                        .FromSqlRaw("sp_AdvertiseLog_SelectLastSend @number ,@type", prm, prm2)
                        .FirstOrDefaultAsync();
                    return adv;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);

                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await dbContext.DisposeAsync(methodName: "GetLastSendAsync").ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Reads sp_AdvertiseLog_GetAdvLogByNextUse for one date directly into
        /// AdvertiseLogBusiness, again without the mapper.
        /// </summary>
        public async Task<IEnumerable<AdvertiseLogBusiness>> GetAllByNextUseAsync(DateTime date1, string tranName)
        {
            var context = await this.dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            var dbContext = ((Adv_ModelContext)context);
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    SqlParameter prm = new SqlParameter("@date1", date1);
                    var adv = await dbContext.Set<AdvertiseLogBusiness>()
                        .FromSqlRaw("sp_AdvertiseLog_GetAdvLogByNextUse @date1", prm)
                        .ToListAsync();
                    return adv;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);

                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await dbContext.DisposeAsync(methodName: "GetAllByNextUseAsync").ConfigureAwait(false);
                }
            }
        }
        #endregion
        #region IDisposable Support
        /// <summary>
        /// Becomes true on the first Dispose and is never reset.
        /// </summary>
        public bool IsDisposed { get; private set; } = false;

        public override void Dispose()
        {
            try
            {
                // Later calls return at once, so disposal runs only once.
                if (IsDisposed)
                {
                    return;
                }

                // The flag is set before anything is cleared, so an exception further down still
                // leaves the instance marked as disposed.
                IsDisposed = true;
                // With Mapper null, MapFromDatabase and MapToDatabase return null, and any query
                // method called afterwards fails when it maps. The context holder is dropped
                // before the base class disposes.
                Mapper = null;
                dbContext = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        #endregion

        #region Map

        /// <summary>
        /// Expression-bodied, so each read returns whatever Mapper currently holds. Both directions
        /// share that one instance.
        /// </summary>
        public override IItemAsyncMapper<Entities.Advertise.AdvertiseLog, AdvertiseLogBusiness> MapFromDatabase =>
            Mapper;

        public override IItemAsyncMapper<AdvertiseLogBusiness, Entities.Advertise.AdvertiseLog> MapToDatabase =>
            Mapper;

        #endregion

        #endregion
    }
}
