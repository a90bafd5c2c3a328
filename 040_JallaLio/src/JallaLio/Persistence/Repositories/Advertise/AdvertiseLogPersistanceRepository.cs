/*
 * Reads, counts and purges advertise log rows through an Entity Framework context, stored
 * procedures, and in one case a plain SqlConnection. Most methods follow one pattern: they ask
 * dbContext for a context under tranName, wrap their work in a JaegerMonitor, log failures with
 * Serilog and rethrow them, and dispose the context in finally only when tranName is empty, so a
 * named transaction's context stays open after the call. Rows arrive as AdvertiseLog entities, and
 * the nested mapper turns them into AdvertiseLogBusiness objects; it also converts IAdvertiseLog
 * values and maps business objects back to entities. A few methods return view models, report rows
 * or business objects straight from the query instead. Date filters compare the stored DateSh
 * string with the output of Calendar.MiladiToShamsi, so stored values must share that format.
 */
using JallaLio.Entities.Advertise;
using JallaLio.Model;
using JallaLio.Persistence.DTO;
using JallaLio.Persistence.Repositories.UserAccount;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Advertise;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Advertise;
using EntityCache.Business.User;
using EntityCache.Core.Repository.Advertise;
using EntityCache.Business.Advertise.NoBisunessModels;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using Microsoft.EntityFrameworkCore.Storage;
using Serilog;

namespace JallaLio.Persistence.Repositories.Advertise
{
    /// <summary>
    /// Repository over the AdvertiseLogs set. The base PersistenceRepository receives
    /// AdvertiseLogBusiness and AdvertiseLog as its business and storage types, and the
    /// MapFromDatabase and MapToDatabase overrides further down tell it how to convert between
    /// them.
    /// </summary>
    internal class AdvertiseLogPersistanceRepository : PersistenceRepository<AdvertiseLogBusiness, AdvertiseLog>, IAdvertiseLogRepository
    {
        #region Fields 

        #region _mapper
        /// <summary>
        /// Mapper instance behind MapFromDatabase and MapToDatabase, also used directly by the
        /// stored-procedure queries. Dispose sets it to null, after which both of those properties
        /// return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

       

        #endregion

        #region _mapperInrerface
        /// <summary>
        /// A second, separate mapper instance, exposed only through its IAdvertiseLog-to-business
        /// interface. GetAllSpecialAsync uses it because its query yields IAdvertiseLog values
        /// rather than entities. Dispose does not clear it.
        /// </summary>
        public IItemAsyncMapper<IAdvertiseLog, AdvertiseLogBusiness> MapFromInreface { get; set; } = new mapper();
        #endregion

        #region overrided

        /// <summary>
        /// Base-class flags, both fixed to true for this repository; what they switch on is decided
        /// in PersistenceRepository.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;


        #endregion

        #endregion

        /// <summary>
        /// The ContextHolder goes to the base class, which exposes it as dbContext; every query
        /// below obtains its context from it.
        /// </summary>
        public AdvertiseLogPersistanceRepository(ContextHolder db) : base(db)
        {

        }

        #region GetLastAdvAsync
        /// <summary>
        /// Returns the log with the latest DateM. The search covers all rows when advName is null
        /// or empty, and otherwise only rows whose Adv equals advName. When no row matches,
        /// FirstOrDefault yields null and the mapper passes that null through, so callers get null
        /// rather than an exception.
        /// </summary>
        public async Task<AdvertiseLogBusiness> GetLastAdvAsync(string advName, string tranName)
        {


            // The context is acquired before the try, so a failure here is neither logged by this
            // method nor followed by the disposal in finally; the same holds for the other
            // methods.
            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, 60000, nameof(GetLastAdvAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs"
                   , 34);
            using JaegerMonitor m = new JaegerMonitor(nameof(GetLastAdvAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs", 60000);
            {
                try
                {

                    AdvertiseLog adv;
                    if (String.IsNullOrEmpty(advName))
                    {
                        adv = context.AdvertiseLogs
                          .OrderByDescending(p => p.DateM)
                          .FirstOrDefault();
                    }
                    else
                    {
                        // The advName filter runs before ordering, so the result is that Adv's
                        // newest entry, not the newest entry overall.
                        adv = context.AdvertiseLogs
                       .Where(p => p.Adv == advName)
                     .OrderByDescending(p => p.DateM)
                     .FirstOrDefault();
                    }


                    // MapFromDatabase is the Mapper property, so the row becomes an
                    // AdvertiseLogBusiness carrying this repository's ContextGuid.
                    return await MapFromDatabase.MapAsync(this.ContextGuid, adv);
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    // The bare throw rethrows after logging and keeps the original stack trace.
                    throw;
                }
                finally { if (String.IsNullOrEmpty(tranName)) await context.DisposeAsync(nameof(GetLastAdvAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs"); }
            }
        }
        #endregion



        /// <summary>
        /// Filters the log set by an expression written against IAdvertiseLog and maps every
        /// matching row to a business object. A null where returns every row in the table.
        /// </summary>
        public async Task<List<AdvertiseLogBusiness>> GetAllSpecialAsync(Expression<Func<IAdvertiseLog, bool>> where, Func<IQueryable<IAdvertiseLog>, IOrderedQueryable<IAdvertiseLog>> orderby, string includes, int takeCount, string tranName)
        {
          

            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, 60000, nameof(GetAllSpecialAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs"
                   , 62);
            using JaegerMonitor m = new JaegerMonitor(nameof(GetAllSpecialAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs", 60000);
            {
                try
                {
                    // Viewing the DbSet as IQueryable<IAdvertiseLog> lets the interface-typed
                    // predicate be composed onto the query before ToList runs it.
                    var all = context.AdvertiseLogs as IQueryable<IAdvertiseLog>;

                    if (where is not null) all = all.Where(where);



                    // ToList executes the query. The null-conditional only matters if the cast
                    // produced null, in which case null is passed on to MapListAsync.
                    var result = all?.ToList();

                    // MapFromInreface converts each IAdvertiseLog into a new AdvertiseLogBusiness
                    // stamped with ContextGuid.
                    return await MapFromInreface.MapListAsync(this.ContextGuid, result);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                finally { if (String.IsNullOrEmpty(tranName)) await context.DisposeAsync(nameof(GetAllSpecialAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs"); }
            }

        }



        #region GetAllAdvInDayFromIP
        /// <summary>
        /// Counts the logs stamped with today's DateSh that came from the given IP with the given
        /// AdvertiseType. Count is applied to the query itself, so the rows are counted by the
        /// database rather than loaded.
        /// </summary>
        public async Task<int> GetAllAdvInDayFromIP(string ip, AdvertiseType type, string tranName)
        {


            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, 60000, nameof(GetAllAdvInDayFromIP), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs"
                   , 83);
            using JaegerMonitor m = new JaegerMonitor(nameof(GetAllAdvInDayFromIP), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs", 60000);
            {
                try
                {
                    // Today comes from DateTime.Now, the local clock, and is matched to DateSh by
                    // exact string equality. Logs written just before the local date changes
                    // therefore fall into the previous day's count.
                    String now = Calendar.MiladiToShamsi(DateTime.Now);


                    return context.AdvertiseLogs
                        .Where(p => p.DateSh == now && p.IP == ip && p.AdvType == type)
                           .Count();

                }
                catch (OperationCanceledException)
                {
                    // Cancellation is rethrown before the general handler so it is not written to
                    // the error log; the other methods that catch it do the same.
                    throw;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
                finally { if (String.IsNullOrEmpty(tranName)) await context.DisposeAsync(nameof(GetAllAdvInDayFromIP), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs"); }
            }
        }
        #endregion
        /// <summary>
        /// Loads every row of AdvertiseLogs and maps each one to an AdvertiseLogBusiness.
        /// </summary>
        public async Task<IEnumerable<AdvertiseLogBusiness>> GetAllAsync(string search, short state, AdvertiseType type, CancellationToken token, string tranName)
        {


            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, 60000, nameof(GetAllAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs"
                   , 108);
            using JaegerMonitor m = new JaegerMonitor(nameof(GetAllAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs", 60000);
            {
                try
                {
                    // ToList reads the whole table in one query, and the mapper creates one
                    // business object per row, so memory use grows with table size.
                    return await MapFromDatabase.MapListAsync(this.ContextGuid, context.AdvertiseLogs?.ToList());
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
                finally { if (String.IsNullOrEmpty(tranName)) await context.DisposeAsync(nameof(GetAllAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs"); }
            }
        }


        #region GetAdvCountInSpecialMounthAsync
        /// <summary>
        /// Builds one count per calendar day from firstDate to secondDate, in day order. When type
        /// is AdvertiseType.All it counts all types; otherwise it counts only that type.
        /// </summary>
        public async Task<List<int>> GetAdvCountInSpecialMounthAsync(DateTime firstDate, DateTime secondDate, AdvertiseType type, string tranName)
        {


            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, 60000, nameof(GetAdvCountInSpecialMounthAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs"
                   , 150);
            using JaegerMonitor m = new JaegerMonitor(nameof(GetAdvCountInSpecialMounthAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs", 60000);
            {
                try
                {
                    var res = new List<int>();
                    // The loop steps by whole days from firstDate's time of day and stops once
                    // item passes secondDate, so the time parts matter. For example, firstDate at
                    // 10:00 on day 1 and secondDate at 09:00 on day 3 give only day 1 and day 2,
                    // two entries. A firstDate later than secondDate yields an empty list.
                    for (DateTime item = firstDate; item <= secondDate; item = item.AddDays(1))
                    {
                        int count = 0;
                        // Each day is converted to its DateSh string, and one COUNT query is sent
                        // per day, so a 30-day range costs 30 round trips.
                        String strI = Calendar.MiladiToShamsi(item);
                        if (type != AdvertiseType.All)
                        {
                            // With a specific type, both DateSh and AdvType must match; the All
                            // branch drops the type test.
                            count = context.AdvertiseLogs
                                    .Where(q => q.DateSh == strI && q.AdvType == type).Count();
                        }
                        else
                        {
                            count = context.AdvertiseLogs
                                .Where(q => q.DateSh == strI).Count();
                        }


                        // Days without logs still add a zero. The list length therefore equals the
                        // number of loop steps, and entry i stands for firstDate plus i days.
                        res.Add(count);
                    }



                    return res;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
                finally { if (String.IsNullOrEmpty(tranName)) await context.DisposeAsync(nameof(GetAdvCountInSpecialMounthAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs"); }
            }
        }
        #endregion


        #region GetPublishedAdvCountInSpecialMounthAsync
        /// <summary>
        /// Same per-day counting as GetAdvCountInSpecialMounthAsync, restricted to logs whose
        /// StatusCode is AdvStatusCode.Answered.
        /// </summary>
        public async Task<List<int>> GetPublishedAdvCountInSpecialMounthAsync(DateTime firstDate, DateTime secondDate, AdvertiseType type, string tranName)
        {

            using JaegerMonitor m = new JaegerMonitor(nameof(GetPublishedAdvCountInSpecialMounthAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs", 60000);
            {
                // Here the context is obtained inside the monitor's using scope, so the monitor
                // also covers the acquisition.
                var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, 60000, nameof(GetPublishedAdvCountInSpecialMounthAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs"
                  , 185);
                try
                {
                    var res = new List<int>();
                    for (DateTime item = firstDate; item <= secondDate; item = item.AddDays(1))
                    {
                        int count = 0;
                        String strI = Calendar.MiladiToShamsi(item);
                        if (type != AdvertiseType.All)
                        {
                            // Only Answered logs count; with a specific type, the AdvType test is
                            // added on top of the date and status tests.
                            count = context.AdvertiseLogs
                                       .Where(q => q.DateSh == strI && q.StatusCode == AdvStatusCode.Answered && q.AdvType == type).Count();
                        }
                        else
                        {
                            count = context.AdvertiseLogs
                                    .Where(q => q.DateSh == strI && q.StatusCode == AdvStatusCode.Answered).Count();
                        }


                        res.Add(count);
                    }



                    return res;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
                finally { if (String.IsNullOrEmpty(tranName)) await context.DisposeAsync(nameof(GetPublishedAdvCountInSpecialMounthAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs"); }
            }
        }
        #endregion

        #region GetAsync
        /// <summary>
        /// Finds the first log whose URL matches url regardless of case, by lowering both sides,
        /// and returns null when there is none. No ordering is applied, so when several rows match,
        /// which one comes first is not fixed.
        /// </summary>
        public async Task<AdvertiseLogBusiness> GetAsync(string url, string tranName)
        {


            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, 60000, nameof(GetAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs"
                   , 217);
            using JaegerMonitor m = new JaegerMonitor(nameof(GetAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs", 60000);
            {
                try
                {
                    return await MapFromDatabase.MapAsync(this.ContextGuid, context.AdvertiseLogs.FirstOrDefault(p => p.URL.ToLower() == url.ToLower()));
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
                finally { if (String.IsNullOrEmpty(tranName)) await context.DisposeAsync(nameof(GetAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs"); }
            }
        }
        #endregion

        #region RemoveRangeByDateAsync
        public async Task<ReturnedSaveFuncInfo> RemoveRangeByDateAsync(short tryCount, string tranName)
        {
            // A transaction name is required here: a null or empty tranName throws
            // ArgumentNullException before any context is requested.
            if (String.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("tranName");
            // Returned as created; failures reach the caller only as exceptions, after logging.
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();



            using JaegerMonitor monitor = new JaegerMonitor(nameof(RemoveRangeByDateAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs", 60000);
            {
                var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, 60000, nameof(RemoveRangeByDateAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs"
                  , 242);
                try
                {
                    // The DateSh string is read by position: characters 0 to 3 as the year and 5
                    // to 6 as the two-digit month. The code therefore relies on a four-digit year,
                    // a separator, then the month.
                    String today = Calendar.MiladiToShamsi(DateTime.Now);
                    Int32 year = Utilities.ParseToInt(today.Substring(0, 4));
                    var month = today.Substring(5, 2);
                    // In the first month, the previous month lies in the prior year, so the year
                    // is lowered by one. For month "01" in year Y, the target becomes (Y-1)/12/01.
                    if (month == "01")
                    {
                        year--;
                    }

                    String previousMonth;

                    // This second check on "01" picks month 12, matching the year decrement above;
                    // both checks must stay in step.
                    if (month == "01")
                    {
                        previousMonth = "12";
                    }
                    else if (Utilities.ParseToInt(month) - 1 < 10)
                    {

                        // Months 2 through 10 produce a single-digit result that is padded back to
                        // two digits: "07" becomes "06" and "10" becomes "09".
                        previousMonth = "0" + (Utilities.ParseToInt(month) - 1).ToString();
                    }
                    else
                    {
                        // Months 11 and 12 already produce two digits: "11" becomes "10" and "12"
                        // becomes "11".
                        previousMonth = (Utilities.ParseToInt(month) - 1).ToString();
                    }

                    // Only the year and month vary; the day part is always 01, so the procedure
                    // always receives the start of a month.
                    var date = Calendar.ShamsiToMiladi(year.ToString() + "/" + previousMonth + "/01");
                    var param = new SqlParameter("@date", date);

                    // The date travels as a SqlParameter referenced in the command text, not as
                    // text spliced into the command.
                    await context.Database.ExecuteSqlRawAsync("exec sp_AdvertiseLog_RemoveLogByDate @date", param);


                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
                return res;
            }
        }
        #endregion



        #region GetAllAsync best
        /// <summary>
        /// Runs sp_AdvertiseLog_GetAll on its own SqlConnection, built from the connection string
        /// obtained through ContextGuid. Each result row becomes an AdvertiseLogViewModel through
        /// LoadData. The procedure receives number, the d1 to d2 range, the status code and the
        /// type.
        /// </summary>
        public async Task<IEnumerable<AdvertiseLogViewModel>> GetAllAsync(long number, DateTime d1, DateTime d2, AdvStatusCode statusCode, AdvertiseType type, string tranName)
        {
            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, 60000, nameof(GetAllAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs"
                  , 275);
            using JaegerMonitor monitor = new JaegerMonitor(nameof(GetAllAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs", 60000);
            var ret = new List<AdvertiseLogViewModel>();
            try
            {

                // The connection and command are disposed by their using blocks whether the method
                // returns or throws.
                using (SqlConnection cn = new SqlConnection(this.ContextGuid.GetSqlConnectionString()))

                using (SqlCommand cmd = new SqlCommand("sp_AdvertiseLog_GetAll", cn) { CommandType = CommandType.StoredProcedure })
                {

                    cmd.Parameters.AddWithValue("@number", number);
                    cmd.Parameters.AddWithValue("@d1", d1);
                    cmd.Parameters.AddWithValue("@d2", d2);
                    // The status code is sent as its numeric short value; type is passed as the
                    // enum value itself.
                    cmd.Parameters.AddWithValue("@status", (short)statusCode);
                    cmd.Parameters.AddWithValue("@type", type);


                    // The CancellationTokenSource cancels 60000 ms after creation, and its token
                    // is passed only to OpenAsync. It therefore bounds opening the connection, not
                    // the execution and reading that follow.
                    await cn.OpenAsync(new CancellationTokenSource(60000).Token);

                    using (var dr = await cmd.ExecuteReaderAsync())
                    {
                        while (await dr.ReadAsync())
                        {
                            // Rows are converted one at a time while the reader is positioned on
                            // them; LoadData reads columns by name from the current row.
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
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            finally { if (String.IsNullOrEmpty(tranName)) await context.DisposeAsync(nameof(GetAllAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs"); }
        }


        /// <summary>
        /// Copies the named columns of the reader's current row into a new view model; a closed
        /// reader yields a model left at its defaults.
        /// </summary>
        private static AdvertiseLogViewModel LoadData(SqlDataReader dr)
        {
            var ret = new AdvertiseLogViewModel();
            try
            {
                if (dr.IsClosed)
                    return ret;

                // A DBNull column gives an empty string from ToString, so null columns are skipped
                // and the property keeps its default; an empty text value is skipped the same way.
                // A column name absent from the result set makes the indexer throw, which the
                // catch logs and rethrows.
                if (!string.IsNullOrEmpty(dr["Guid"].ToString()))
                    ret.Guid = (Guid)dr["Guid"];
                if (!string.IsNullOrEmpty(dr["Title"].ToString()))
                    ret.Title = dr["Title"].ToString();
                // These casts are unboxing conversions and need the exact CLR type. SimCardNumber
                // must arrive as a 64-bit integer, VisitCount as a 32-bit int, DateM as a DateTime
                // and Guid as a Guid; any other type raises InvalidCastException.
                if (!string.IsNullOrEmpty(dr["SimCardNumber"].ToString()))
                    ret.SimCardNumber = (long)dr["SimCardNumber"];
                if (!string.IsNullOrEmpty(dr["State"].ToString()))
                    ret.State = dr["State"].ToString();
                if (!string.IsNullOrEmpty(dr["City"].ToString()))
                    ret.City = dr["City"].ToString();
                if (!string.IsNullOrEmpty(dr["Region"].ToString()))
                    ret.Region = dr["Region"].ToString();
                if (!string.IsNullOrEmpty(dr["Category"].ToString()))
                    ret.Category = dr["Category"].ToString();
                if (!string.IsNullOrEmpty(dr["SubCategory1"].ToString()))
                    ret.SubCategory1 = dr["SubCategory1"].ToString();
                if (!string.IsNullOrEmpty(dr["SubCategory2"].ToString()))
                    ret.SubCategory2 = dr["SubCategory2"].ToString();
                if (!string.IsNullOrEmpty(dr["URL"].ToString()))
                    ret.URL = dr["URL"].ToString();
                if (!string.IsNullOrEmpty(dr["IP"].ToString()))
                    ret.IP = dr["IP"].ToString();
                if (!string.IsNullOrEmpty(dr["VisitCount"].ToString()))
                    ret.VisitCount = (Int32)dr["VisitCount"];
                if (!string.IsNullOrEmpty(dr["DateSh"].ToString()))
                    ret.DateSh = dr["DateSh"].ToString();
                if (!string.IsNullOrEmpty(dr["DateM"].ToString()))
                    ret.DateM = (DateTime)dr["DateM"];

                // Unboxing to AdvStatusCode, and to AdvertiseType below, works only when the boxed
                // column value has the enum's underlying integer type.
                if (!string.IsNullOrEmpty(dr["StatusCode"].ToString()))
                    ret.StatusCode = (AdvStatusCode)dr["StatusCode"];

                if (!string.IsNullOrEmpty(dr["AdvType"].ToString()))
                    ret.AdvType = (AdvertiseType)dr["AdvType"];
                if (!string.IsNullOrEmpty(dr["UpdateDesc"].ToString()))
                    ret.UpdateDesc = dr["UpdateDesc"].ToString();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            return ret;
        }
        #endregion



        #region mapper
        /// <summary>
        /// Converts between three shapes of a log: business object to entity, entity to business
        /// object, and IAdvertiseLog to business object. Each single-item MapAsync returns null for
        /// a null source and fills the destination passed in, or a new one when none is given. All
        /// of them copy the same data fields and complete synchronously through Task.FromResult.
        /// </summary>
        private class mapper : IItemAsyncMapper<AdvertiseLogBusiness, AdvertiseLog>,
            IItemAsyncMapper<AdvertiseLog, AdvertiseLogBusiness>,
            IItemAsyncMapper<IAdvertiseLog, AdvertiseLogBusiness>

        {
            public Task<AdvertiseLog> MapAsync(
            String contextGuid,
            AdvertiseLogBusiness source, AdvertiseLog destination = null,
            string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    // A null source gives a completed task holding null, never an empty entity.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // A supplied destination is updated in place, so a caller can copy changes
                    // onto an existing entity instance instead of creating a new one.
                    if (destination == null)
                        destination = new AdvertiseLog();
                    // Guid is copied too, so the entity keeps the business object's identity.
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



                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
                return Task.FromResult(destination);
            }
            public Task<AdvertiseLogBusiness> MapAsync(
            String contextGuid,
            AdvertiseLog source,
            AdvertiseLogBusiness destination = null,
            string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new AdvertiseLogBusiness(contextGuid);
                    // Set even when a destination was supplied, so a reused business object is
                    // re-stamped with the current contextGuid.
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



                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
                return Task.FromResult(destination);
            }
            public Task<List<AdvertiseLog>> MapListAsync(
                String contextGuid,
                IEnumerable<AdvertiseLogBusiness> source, List<AdvertiseLog> destination = null,
                string tranName = "", CancellationToken token = default(CancellationToken))
            {
                // List mapping delegates to MapperUtilities and hands over this instance as the
                // per-item mapper, so elements are converted by this class's MapAsync.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, (short)20);
            }
            public Task<List<AdvertiseLogBusiness>> MapListAsync(String contextGuid, IEnumerable<AdvertiseLog> source, List<AdvertiseLogBusiness> destination = null,
                string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, (short)20);

            }
            /// <summary>
            /// Same copy as the entity overload, but reading from the IAdvertiseLog interface, so
            /// any implementation of it can be converted.
            /// </summary>
            public Task<AdvertiseLogBusiness> MapAsync(
            String contextGuid,
            IAdvertiseLog source, AdvertiseLogBusiness destination = null,
            string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new AdvertiseLogBusiness(contextGuid);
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



                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
                return Task.FromResult(destination);
            }
            public Task<List<AdvertiseLogBusiness>> MapListAsync(String contextGuid, IEnumerable<IAdvertiseLog> source, List<AdvertiseLogBusiness> destination = null,
                string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, (short)20);

            }
        }



        /// <summary>
        /// Set on the first Dispose call and checked at its start, so repeated calls return at
        /// once.
        /// </summary>
        public bool IsDisposed { get; private set; }
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                // Clearing Mapper makes MapFromDatabase and MapToDatabase return null from now on.
                // dbContext is cleared before base.Dispose runs, so any later query on this
                // instance finds dbContext null.
                Mapper = null;

                this.dbContext = null;

                base.Dispose();

            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
        /// <summary>
        /// Both directions come from the single Mapper instance.
        /// </summary>
        public override IItemAsyncMapper<AdvertiseLog, AdvertiseLogBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<AdvertiseLogBusiness, AdvertiseLog> MapToDatabase => Mapper;
        /// <summary>
        /// Synchronous mapping is not offered: reading this property always throws
        /// NotSupportedException.
        /// </summary>
        public override IItemMapper<AdvertiseLog, AdvertiseLogBusiness> MapFromDatabaseNoneAsync { get => throw new NotSupportedException(); }



        #endregion




        #region GetAllNotFull

        /// <summary>
        /// Runs sp_AdvertiseLog_GetAllNotFull with date1 and date2 and maps the returned
        /// AdvertiseLog rows to business objects. Unlike the other queries, a failure other than
        /// cancellation is logged and answered with null instead of an exception, so callers must
        /// check for null.
        /// </summary>
        public async Task<IEnumerable<AdvertiseLogBusiness>> GetAllNotFullAsync(DateTime date1, DateTime date2, string tranName)
        {


            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, 60000, nameof(GetAllNotFullAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs"
                   , 343);
            using JaegerMonitor m = new JaegerMonitor(nameof(GetAllNotFullAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs", 60000);
            {
                try
                {
                    SqlParameter firstDate = new SqlParameter("@date1", date1);
                    SqlParameter secondDate = new SqlParameter("@date2", date2);

                    // FromSqlRaw materializes the procedure's result set as AdvertiseLog entities,
                    // so its columns must match that entity's mapping. The dates bind by the
                    // SqlParameter names used in the command text.
                    var res = await context.AdvertiseLogs.FromSqlRaw("sp_AdvertiseLog_GetAllNotFull @date1,@date2", firstDate, secondDate).ToListAsync();


                    // Mapper is used directly here; it is the same instance MapFromDatabase
                    // returns.
                    return await Mapper.MapListAsync(this.ContextGuid, res);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    return null;
                }
                finally { if (String.IsNullOrEmpty(tranName)) await context.DisposeAsync(nameof(GetAllNotFullAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs"); }
            }
        }
        #endregion

        #region GetAllEditNeed

        /// <summary>
        /// Same shape as GetAllNotFullAsync but calls sp_AdvertiseLog_GetAllEditNeed, and errors
        /// are rethrown after logging.
        /// </summary>
        public async Task<IEnumerable<AdvertiseLogBusiness>> GetAllEditNeedAsync(DateTime date1, DateTime date2, string tranName)
        {


            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, 60000, nameof(GetAllEditNeedAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs"
                   , 366);
            using JaegerMonitor m = new JaegerMonitor(nameof(GetAllEditNeedAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs", 60000);
            {
                try
                {
                    SqlParameter firstDate = new SqlParameter("@date1", date1);
                    SqlParameter secondDate = new SqlParameter("@date2", date2);

                    var res = await context.AdvertiseLogs.FromSqlRaw("sp_AdvertiseLog_GetAllEditNeed @date1,@date2", firstDate, secondDate).ToListAsync();


                    return await Mapper.MapListAsync(this.ContextGuid, res);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
                finally { if (String.IsNullOrEmpty(tranName)) await context.DisposeAsync(nameof(GetAllEditNeedAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs"); }
            }
        }
        #endregion

        #region GetAdvCountInMount

        /// <summary>
        /// Calls sp_AdvertiseLog_GetAdvCountInMount with the date range and number and returns the
        /// resulting rows as business objects. The result is a sequence of logs, not a numeric
        /// count.
        /// </summary>
        public async Task<IEnumerable<AdvertiseLogBusiness>> GetAdvCountInMountAsync(DateTime date1, DateTime date2, long number, string tranName)
        {


            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, 60000, nameof(GetAdvCountInMountAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs"
                   , 389);
            using JaegerMonitor m = new JaegerMonitor(nameof(GetAdvCountInMountAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs", 60000);
            {
                try
                {
                    SqlParameter firstDate = new SqlParameter("@date1", date1);
                    SqlParameter secondDate = new SqlParameter("@date2", date2);
                    SqlParameter number1 = new SqlParameter("@number", number);

                    // Values bind to @date1, @date2 and @number by name, so these names must match
                    // the ones in the command text and the procedure.
                    var res = await context.AdvertiseLogs.FromSqlRaw("sp_AdvertiseLog_GetAdvCountInMount @date1,@date2,@number", firstDate, secondDate, number1).ToListAsync();


                    return await Mapper.MapListAsync(this.ContextGuid, res);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
                finally { if (String.IsNullOrEmpty(tranName)) await context.DisposeAsync(nameof(GetAdvCountInMountAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs"); }
            }
        }
        #endregion




        #region GetPublishAdvCountInMount

        /// <summary>
        /// Calls sp_AdvertiseLog_GetPublishAdvCountInMount with the same three parameters as
        /// GetAdvCountInMountAsync; which rows it yields is decided by the procedure.
        /// </summary>
        public async Task<IEnumerable<AdvertiseLogBusiness>> GetPublishAdvCountInMountAsync(DateTime date1, DateTime date2, long number, string tranName)
        {


            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, 60000, nameof(GetPublishAdvCountInMountAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs"
                   , 416);
            using JaegerMonitor m = new JaegerMonitor(nameof(GetPublishAdvCountInMountAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs", 60000);
            {
                try
                {
                    SqlParameter firstDate = new SqlParameter("@date1", date1);
                    SqlParameter secondDate = new SqlParameter("@date2", date2);
                    SqlParameter number1 = new SqlParameter("@number", number);

                    var res = await context.AdvertiseLogs.FromSqlRaw("sp_AdvertiseLog_GetPublishAdvCountInMount @date1,@date2,@number", firstDate, secondDate, number1).ToListAsync();


                    return await Mapper.MapListAsync(this.ContextGuid, res);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
                finally { if (String.IsNullOrEmpty(tranName)) await context.DisposeAsync(nameof(GetPublishAdvCountInMountAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs"); }
            }
        }
        #endregion

        #region GetAllBySpAsync

        /// <summary>
        /// Calls sp_AdvertiseLog_GetAllAdv without parameters and maps every returned entity to a
        /// business object.
        /// </summary>
        public async Task<List<AdvertiseLogBusiness>> GetAllBySpAsync(string tranName)
        {


            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, 60000, nameof(GetAllBySpAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs"
                   , 442);
            using JaegerMonitor m = new JaegerMonitor(nameof(GetAllBySpAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs", 60000);
            {
                try
                {
                    var res = await context.AdvertiseLogs.FromSqlRaw("sp_AdvertiseLog_GetAllAdv").ToListAsync();


                    return await Mapper.MapListAsync(this.ContextGuid, res);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
                finally { if (String.IsNullOrEmpty(tranName)) await context.DisposeAsync(nameof(GetAllBySpAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs"); }
            }
        }
        #endregion

        #region GetAllAdvCountReportAsync

        /// <summary>
        /// Runs sp_AdvertiseLog_AdvCountReport with the month range, DateSh and IP, all passed as
        /// strings. The AdvCountReport rows are returned as read, with no mapping step.
        /// </summary>
        public async Task<IEnumerable<AdvCountReport>> GetAllAdvCountReportAsync(string monthStart, string monthEnd, string dateSh, string ip, string tranName)
        {


            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, 60000, nameof(GetAllAdvCountReportAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs"
                   , 465);
            using JaegerMonitor m = new JaegerMonitor(nameof(GetAllAdvCountReportAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs", 60000);
            {
                try
                {
                    SqlParameter mStart = new SqlParameter("@MonthStart", monthStart);
                    SqlParameter mEnd = new SqlParameter("@MonthEnd", monthEnd);
                    SqlParameter sh = new SqlParameter("@DateSh", dateSh);
                    SqlParameter i = new SqlParameter("@Ip", ip);

                    // Set<AdvCountReport>() requires AdvCountReport to be part of the
                    // Adv_ModelContext model for FromSqlRaw to materialize it.
                    var res = await context.Set<AdvCountReport>().FromSqlRaw("sp_AdvertiseLog_AdvCountReport @MonthStart,@MonthEnd,@DateSh,@Ip", mStart, mEnd, sh, i).ToListAsync();


                    return res;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
                finally { if (String.IsNullOrEmpty(tranName)) await context.DisposeAsync(nameof(GetAllAdvCountReportAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs"); }
            }
        }
        #endregion

        #region GetLastSendAsync

        /// <summary>
        /// Queries sp_AdvertiseLog_SelectLastSend for a number and type and returns the first row,
        /// or null when the procedure yields none.
        /// </summary>
        public async Task<AdvertiseLogBusiness> GetLastSendAsync(long number, AdvertiseType type, string tranName)
        {


            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, 60000, nameof(GetLastSendAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs"
                   , 492);
            using JaegerMonitor m = new JaegerMonitor(nameof(GetLastSendAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs", 60000);
            {
                try
                {
                    SqlParameter num = new SqlParameter("@number", number);
                    // The type is sent as its numeric short value.
                    SqlParameter t = new SqlParameter("@type", (short)type);

                    // Rows are materialized straight into AdvertiseLogBusiness through the
                    // context's set for that type. No mapper runs, so this method does not set
                    // ContextGuid on the result.
                    var res = await context.Set<AdvertiseLogBusiness>().FromSqlRaw("sp_AdvertiseLog_SelectLastSend @number ,@type", num, t).FirstOrDefaultAsync();


                    return res;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
                finally { if (String.IsNullOrEmpty(tranName)) await context.DisposeAsync(nameof(GetLastSendAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs"); }
            }
        }
        #endregion

        #region GetAllByNextUseAsync

        /// <summary>
        /// Calls sp_AdvertiseLog_GetAdvLogByNextUse with a single date. Like GetLastSendAsync, it
        /// returns AdvertiseLogBusiness rows read directly from the context without mapping.
        /// </summary>
        public async Task<IEnumerable<AdvertiseLogBusiness>> GetAllByNextUseAsync(DateTime date1, string tranName)
        {


            var context = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, 60000, nameof(GetAllByNextUseAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs"
                   , 516);
            using JaegerMonitor m = new JaegerMonitor(nameof(GetAllByNextUseAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs", 60000);
            {
                try
                {
                    SqlParameter d1 = new SqlParameter("@date1", date1);


                    var res = await context.Set<AdvertiseLogBusiness>().FromSqlRaw("sp_AdvertiseLog_GetAdvLogByNextUse @date1", d1).ToListAsync();


                    return res;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
                finally { if (String.IsNullOrEmpty(tranName)) await context.DisposeAsync(nameof(GetAllByNextUseAsync), "SharedAccAdvertiseSqlServerPersistence/Advertise/AdvertiseLogPersistanceRepository.cs"); }
            }
        }
        #endregion

    }
}
