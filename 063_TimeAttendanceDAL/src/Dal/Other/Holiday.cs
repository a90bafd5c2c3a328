/*
 * Loads, caches, saves and deletes holiday rows, one row per date, in the database chosen by a
 * context GUID, and counts the rows whose STRasmi flag is 0. GetAsync makes an instance and fills
 * it through LoadDataAsync, which uses the static date-keyed cache when the cached entry has the
 * same context and otherwise reads the row with sp_Holiday_SelectRow. GetAllAsync clears that
 * cache and reads a date range; each row goes through the reader constructor, and its LoadData
 * call puts a copy back into the cache. SaveAsync and DeleteAsync run their procedures and then
 * evict their date. The two count methods run inline SQL instead of procedures.
 */
using PacketParser;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace TimeAttendanceDAL.Dal.Other
{

    [Serializable]
    [SmartAssembly.Attributes.DoNotPruneType]
    public class Holiday
    {
        /// <summary>
        /// Picks the database through the GetSqlConnectionString extension, and tags each cached
        /// copy so that LoadDataAsync only reuses entries from the same context.
        /// </summary>
        public string ContextGuid { get; set; }

        /// <summary>
        /// Shared by all instances and all context GUIDs; an entry cached for another context is
        /// not used. Save and delete evict their own date. GetAllAsync clears the whole cache.
        /// </summary>
        private static ConcurrentDictionary<DateTime, Holiday> _buffer = new ConcurrentDictionary<DateTime, Holiday>();
        /// <summary>
        /// Computed from DateM on each read through the shared calendar instance, so it follows any
        /// change to DateM.
        /// </summary>
        public string Day
        {
            get
            {
                return PacketParser.LanguageAndCalendar.Instance.CaltureCalender.GetDayNameOfWeek(DateM);
            }
        }
        /// <summary>
        /// DateM converted on each read by Calendar.MiladiToCalture; read only.
        /// </summary>
        public string DateCalture
        {
            get
            {
                return Calendar.MiladiToCalture(DateM);
            }
        }

        /// <summary>
        /// Defaults to the construction time, time of day included. It is the cache key and the
        /// only value sent to the delete procedure.
        /// </summary>
        public DateTime DateM { get; set; } = DateTime.Now;
        public string Monasebat { get; set; } = "";
        public string Description { get; set; } = "";
        /// <summary>
        /// Defaults to true. The count methods count only rows where STRasmi is 0.
        /// </summary>
        public bool StRasmi { get; set; } = true;

        public Holiday(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        /// <summary>
        /// When no row matches dateM, the returned instance keeps its property defaults, since
        /// LoadData never runs.
        /// </summary>
        public static async Task<Holiday> GetAsync(string contextGuid, DateTime dateM, CancellationToken token = default)
        {
            try
            {
                Holiday ret = new Holiday(contextGuid);
                ret.ContextGuid = contextGuid;
                await ret.LoadDataAsync(dateM, token);
                return ret;
            }
            catch (Exception ex )
            {
                // Logs the exception and rethrows it unchanged, so the caller still sees the
                // failure.
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Reads the reader's current row, so the caller must already have advanced it. Building an
        /// instance this way also refreshes the cache for that date.
        /// </summary>
        public Holiday(string contextGuid, SqlDataReader dr)
        {
            this.ContextGuid = contextGuid;
            LoadData(dr);
        }

        /// <summary>
        /// Passes Monasebat and Description through FixString before they are sent. It returns true
        /// on success and throws on failure, so it never returns false.
        /// </summary>
        public async Task<bool> SaveAsync(CancellationToken token)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand("dbo.sp_Holiday_Save", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("DateM", DateM);
                    cmd.Parameters.AddWithValue("Monasebat", PacketParser.Text.FixString(Monasebat));
                    cmd.Parameters.AddWithValue("Description", PacketParser.Text.FixString(Description));
                    cmd.Parameters.AddWithValue("STRasmi", StRasmi);
                    await cn.OpenAsync(token);
                    await cmd.ExecuteNonQueryAsync(token);
                    cn.Close();
                    // Eviction comes after the write succeeds, so the next GetAsync for this date
                    // reads the new values from the database instead of an older cached copy.
                    _buffer.TryRemove(DateM, out _);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Sends only DateM, so the row to remove is chosen by its date alone.
        /// </summary>
        public async Task<bool> DeleteAsync(CancellationToken token)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand("[dbo].[sp_Holiday_DeleteRow]", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("DateM", DateM);
                    await cn.OpenAsync(token);
                    await cmd.ExecuteNonQueryAsync(token);
                    cn.Close();
                    _buffer.TryRemove(DateM, out _);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// A null bound falls back to a window around the current calendar year. isHolidayOnly is
        /// passed to the procedure unchanged.
        /// </summary>
        public static async Task<List<Holiday>> GetAllAsync(string contextGuid, DateTime? startDateM = null, DateTime? endDateM = null, bool isHolidayOnly = false, CancellationToken token = default)
        {
            try
            {
                List<Holiday> ret = new List<Holiday>();
                try
                {
                    // The cache is cleared before the query, and each row read re-adds itself
                    // through LoadData, so dates outside the range are no longer cached after this
                    // call.
                    _buffer.Clear();
                    using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                    using (SqlCommand cmd = new SqlCommand("[sp_Holiday_SelectAll]", cn))
                    {
                        // Takes the year from the first four characters of today's
                        // culture-calendar date, builds that year's first day, and converts it
                        // back to a DateTime. If that first day is S, fromDate is S minus two
                        // years plus one day, and toDate on the next line is S plus two years.
                        DateTime fromDate = ((DateTime)PacketParser.Utilities.CalendarToMiladi(Calendar.MiladiToCalture(DateTime.Now).Substring(0, 4) + "/" + "01" + "/" + "01")).AddYears(-2).AddDays(1);
                        DateTime toDate = ((DateTime)PacketParser.Utilities.CalendarToMiladi(Calendar.MiladiToCalture(DateTime.Now).Substring(0, 4) + "/" + "01" + "/" + "01")).AddYears(2);
                        // Each bound falls back on its own, so a caller can fix one end and leave
                        // the other at its default.
                        cmd.Parameters.AddWithValue("startDateM", startDateM ?? fromDate);
                        cmd.Parameters.AddWithValue("endDateM", endDateM ?? toDate);
                        cmd.Parameters.AddWithValue("isHolidayOnly", isHolidayOnly);
                        cmd.CommandType = CommandType.StoredProcedure;
                        await cn.OpenAsync(token);
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                        {
                            while (await dr.ReadAsync(token))
                            {
                                ret.Add(new Holiday(contextGuid, dr));
                            }
                            cn.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return ret;
            }
            catch (Exception ex)
            {
                // The inner handler has already logged this exception before rethrowing it, so a
                // query failure is logged a second time here.
                Log.Error(ex, "");
                throw;
            }

        }

        /// <summary>
        /// Returns true both when a row was loaded and when none matched. Failures are logged and
        /// rethrown.
        /// </summary>
        private async Task<bool> LoadDataAsync(DateTime dateM, CancellationToken token)
        {
            try
            {
                // An entry cached under another context is skipped. The database read that follows
                // then replaces it, through LoadData, with this context's copy.
                if (_buffer.TryGetValue(dateM, out Holiday holiday))
                    if (holiday != null && holiday.ContextGuid == ContextGuid)
                    {
                        DateM = holiday.DateM;
                        Monasebat = holiday.Monasebat;
                        Description = holiday.Description;
                        StRasmi = holiday.StRasmi;
                        return true;
                    }
                using (SqlConnection cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand("sp_Holiday_SelectRow", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("@DateM", dateM);
                    await cn.OpenAsync(token);
                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                    {
                        // Reads at most one row. When none comes back, this instance keeps its
                        // current values.
                        if (await dr.ReadAsync(token))
                            LoadData(dr);
                        cn.Close();
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Returns false for a null reader or an empty DateM. Columns whose text is empty, as NULL
        /// values are, leave the current property values in place. Exceptions go to WebErrorLog and
        /// come back as false instead of being thrown, so the reader constructor does not surface
        /// them.
        /// </summary>
        private bool LoadData(SqlDataReader dr)
        {
            try
            {
                if (dr == null)
                    return false;
                if (dr["DateM"].ToString() == "")
                    return false;
                DateM = (DateTime)dr["DateM"];
                if (dr["Monasebat"].ToString() != "")
                    Monasebat = dr["Monasebat"].ToString();
                if (dr["Description"].ToString() != "")
                    Description = dr["Description"].ToString();
                if (dr["STRasmi"].ToString() != "")
                    StRasmi = (bool)dr["STRasmi"];
                // Remove then add replaces any stale entry with a copy of this instance. These are two
                // separate calls, not one atomic step.
                _buffer.TryRemove(DateM, out _);
                // Caches a separate instance, so later edits to this object do not change what
                // other callers get from the cache.
                _buffer.TryAdd(DateM, new Holiday(ContextGuid) { DateM = DateM, Monasebat = Monasebat, Description = Description, StRasmi = StRasmi });
                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", nameof(this.LoadData));
                return false;
            }
        }
        /// <summary>
        /// Counts rows with STRasmi = 0 whose dateM, taken as text, begins with the year given. For
        /// example, curYear 1402 is compared as the string "1402".
        /// </summary>
        public static async Task<int> CountNotHolidayOnYearAsync(string contextGuid, int curYear, CancellationToken token)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand(@"select count(*) from [Holiday] " +
                    @" where [STRasmi] = 0 and left(dateM,4) = @curYear", cn))
                {
                    cmd.Parameters.AddWithValue("@curYear", curYear.ToString());
                    await cn.OpenAsync(token);
                    object ret = await cmd.ExecuteScalarAsync(token);
                    int res= 0;
                    // The scalar's text is parsed as a short and widened to int. A null scalar
                    // leaves the result at 0.
                    if (ret != null)
                        res=(short.Parse(ret.ToString()));
                    cn.Close();
                    return res;
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// BETWEEN includes both endpoints, so rows dated exactly at startDate or endDate are
        /// counted.
        /// </summary>
        public static async Task<int> CountNotHolidayOnGharardadAsync(string contextGuid, DateTime startDate, DateTime endDate, CancellationToken token)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand(@"select count(*) from [Holiday] " +
                    @" where [STRasmi] = 0 and dateM between @startDate and @endDate", cn))
                {
                    cmd.Parameters.AddWithValue("@startDate", startDate);
                    cmd.Parameters.AddWithValue("@endDate", endDate);
                    await cn.OpenAsync(token);
                    object ret = await cmd.ExecuteScalarAsync(token);
                    int res = 0;
                    if (ret != null)
                        res = (short.Parse(ret.ToString()));
                    cn.Close();
                    return res;
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

    }
}
