/*
 * Loads user records (Guid, short Id, Name) through SQL Server stored procedures and keeps them in
 * a static in-memory cache keyed by Id, stamped with the local time each was read. The two
 * single-user lookups return a cached entry while it is younger than cachingSeconds and otherwise
 * query the database, while the list lookup always queries. Every row read goes through LoadData,
 * which refreshes the cache. One static semaphore lets only one of these calls run at a time,
 * cache hits included, and failures are logged and yield null or the rows read so far.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using Serilog;

namespace SolraTix
{
    public class UserAccHelper
    {
        public Guid Guid { get; set; }
        public short Id { get; set; }
        public string Name { get; set; }

        public static async Task<UserAccHelper> GetAsync(string connectionString, Guid guid, int cachingSeconds = 60, bool status = true)
        {
            using (var monitor = new JaegerMonitor())
            {
                UserAccHelper ret = null;
                try
                {
                    // The wait sits inside the try, so the finally releases it both on the early
                    // cache-hit return and after errors; callers queue here even for cached data.
                    await _readSemaphore.WaitAsync();

                    //Search in cache first
                    var dic = _dic.Values.FirstOrDefault(x => x.Item1.Guid == guid);
                    // Because the cache is keyed by Id, finding a Guid scans every cached entry.
                    // An entry counts only while strictly younger than cachingSeconds: with 60,
                    // one read at time T is returned at T+59s, but at T+60s the database is
                    // queried again.
                    if (dic?.Item1 != null)
                        if (DateTime.Now < dic.Item2.AddSeconds(cachingSeconds))
                            return dic.Item1;

                    // On a miss or a stale entry, the procedure runs with the status flag as @st;
                    // only the first returned row is read, and reading it re-caches the user.
                    using (var cn = new SqlConnection(connectionString))
                    {
                        var cmd = new SqlCommand("sp_Users_SelectRowByGuid", cn) { CommandType = CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("@Guid", guid);
                        cmd.Parameters.AddWithValue("@st", status);
                        await cn.OpenAsync();
                        var dr = cmd.ExecuteReader();
                        if (await dr.ReadAsync())
                            ret = LoadData(dr);
                        cn.Close();
                    }
                }
                catch (Exception e)
                {
                    // Database and cast errors are logged and swallowed, so the caller gets null
                    // just as when no row matches.
                    Serilog.Log.Error(e, "");
                }
                finally
                {
                    _readSemaphore.Release();
                }
                return ret;
            }
        }

        /// <summary>
        /// Copies the reader's current row into a new instance and caches it under its Id with the
        /// current time; the casts expect uniqueidentifier and smallint columns.
        /// </summary>
        private static UserAccHelper LoadData(SqlDataReader dr, int cachingSeconds = 60)
        {
            using (var monitor = new JaegerMonitor())
            {

                var ret = new UserAccHelper();
                try
                {
                    ret.Guid = (Guid)dr["Guid"];
                    ret.Id = (short)dr["Id"];
                    ret.Name = dr["Name"].ToString();

                    // Removing before adding replaces any older entry, so its timestamp restarts.
                    // If a cast above throws, caching is skipped and the partly filled object is
                    // still returned.
                    _dic.TryRemove(ret.Id, out _);
                    _dic.TryAdd(ret.Id, new Tuple<UserAccHelper, DateTime>(ret, DateTime.Now));
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
                return ret;
            }
        }


        /// <summary>
        /// Same flow as the Guid overload, except the cache is probed directly by Id.
        /// </summary>
        public static async Task<UserAccHelper> GetAsync(string connectionString, short Id, int cachingSeconds = 60, bool status = true)
        {
            using (var monitor = new JaegerMonitor())
            {
                UserAccHelper ret = null;
                try
                {
                    await _readSemaphore.WaitAsync();

                    //Search in cache first
                    if (_dic.TryGetValue(Id, out var dic))
                        if (dic?.Item1 != null)
                            if (DateTime.Now < dic.Item2.AddSeconds(cachingSeconds))
                                return dic.Item1;

                    using (var cn = new SqlConnection(connectionString))
                    {
                        var cmd = new SqlCommand("sp_Users_SelectRowById", cn) { CommandType = CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("@Id", Id);
                        cmd.Parameters.AddWithValue("@st", status);
                        await cn.OpenAsync();
                        var dr = cmd.ExecuteReader();
                        if (await dr.ReadAsync())
                            ret = LoadData(dr);
                        cn.Close();
                    }
                }
                catch (Exception e)
                {
                    Serilog.Log.Error(e, "");
                }
                finally
                {
                    _readSemaphore.Release();
                }

                return ret;
            }

        }
        /// <summary>
        /// The result always comes from the database rather than the cache, but each row it loads
        /// refreshes that user's cache entry.
        /// </summary>
        public static async Task<List<UserAccHelper>> GetAllAsync(string connectionString, bool status = true)
        {
            using (var monitor = new JaegerMonitor())
            {
                var ret = new List<UserAccHelper>();
                try
                {
                    await _readSemaphore.WaitAsync();

                    using (var cn = new SqlConnection(connectionString))
                    {
                        var cmd = new SqlCommand("sp_Users_SelectAll", cn) { CommandType = CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("@st", status);
                        await cn.OpenAsync();
                        var dr = cmd.ExecuteReader();
                        // If an error occurs partway through, it is logged and the list keeps the
                        // rows added before it.
                        while (await dr.ReadAsync())
                            ret.Add(LoadData(dr));
                        cn.Close();
                    }
                }
                catch (Exception e)
                {
                    Serilog.Log.Error(e, "");
                }
                finally
                {
                    _readSemaphore.Release();
                }
                return ret;
            }
        }

        /// <summary>
        /// Shared process-wide; entries are only ever replaced by LoadData, so stale ones remain
        /// until reloaded.
        /// </summary>
        private static ConcurrentDictionary<short, Tuple<UserAccHelper, DateTime>> _dic = new ConcurrentDictionary<short, Tuple<UserAccHelper, DateTime>>();
        /// <summary>
        /// An initial and maximum count of one makes this a lock across all three lookups.
        /// </summary>
        private static SemaphoreSlim _readSemaphore = new SemaphoreSlim(1, 1);
    }
}
