/*
 * Keeps one shift-code provider per context key in a static dictionary and loads shift-code rows
 * from the sp_ShiftCodeing_SelectAll stored procedure. Callers get an instance through
 * GetCacheShiftCodeing, then call GetAllAsync for the full list or GetAsync for one id. Both go
 * through GetShiftCodeingAsync, which queries the database on each call and stores the result in
 * _shiftCodeing. Reset clears that stored list. LoadData maps each row field by field. Database
 * and mapping errors are logged and rethrown, while cancellation from the load is rethrown without
 * logging there.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.DALNENORShift;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using Serilog;
namespace TimeAttendanceDAL
{
    public class CacheShiftCodeing
    {
        #region Constructor
        /// <summary>
        /// Holds the list from the latest database load; it is replaced on every
        /// GetShiftCodeingAsync call and set to null by Reset.
        /// </summary>
        private List<ShiftCodeing> _shiftCodeing;
        #endregion
        /// <summary>
        /// Shared by all instances and keyed by the context string, so callers passing the same key
        /// get the instance stored under that key.
        /// </summary>
        private static readonly ConcurrentDictionary<string, CacheShiftCodeing> _dic = new ConcurrentDictionary<string, CacheShiftCodeing>();

        public CacheShiftCodeing(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// Serves both as the dictionary key and as the source of the SQL connection string for
        /// every query this instance runs.
        /// </summary>
        public string ContextGuid { get; set; }
        #region Methods

        #region Main
        /// <summary>
        /// این متد باعث میشه که برای هر کاربر یک نمونه از این کلس ایجاد بشه نباید این کلاس استاتیک بشه
        /// </summary> 
        /// <returns></returns>
        public static CacheShiftCodeing GetCacheShiftCodeing(string contextGuid)
        {
            try
            {
                // A missing key leaves tryGetValue null, which sends control to the create-and-add
                // path below.
                _dic.TryGetValue(contextGuid, out var tryGetValue);
                if (tryGetValue != null)
                {
                    return tryGetValue;
                }
                tryGetValue = new CacheShiftCodeing(contextGuid);
                _dic.TryAdd(contextGuid, tryGetValue);
                return tryGetValue;
            }
            catch (Exception exception)
            {
                // Logged with an empty message template and rethrown unchanged; a null contextGuid
                // makes the dictionary lookup throw ArgumentNullException, which lands here.
                Log.Error(exception, "");
                throw;
            }
        }
        #endregion
        private DateTime _lastTimeCaching = DateTime.Now;
        private readonly short _cachingTime = 120;
        private SemaphoreSlim _semaphore = new SemaphoreSlim(1);

        /// <summary>
        /// Loads the full list from the database on every call and keeps it in _shiftCodeing before
        /// returning it.
        /// </summary>
        private async Task<List<ShiftCodeing>> GetShiftCodeingAsync(CancellationToken token)
        {
            try
            {
                _shiftCodeing = await GetAllFromDbAsync(token);
                return _shiftCodeing;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
            finally
            {
                _semaphore.Release();
            }
        }

        /// <summary>
        /// زمانی که قرار است تغییری در کد شیفت انجام شود باید برای همه رولر ها ریست عملیات بشود
        /// </summary>
        public void Reset() => _shiftCodeing = null;

        /// <summary>
        /// Thin public entry point; the default token means the load cannot be cancelled.
        /// </summary>
        public Task<List<ShiftCodeing>> GetAllAsync(CancellationToken token = default) => GetShiftCodeingAsync(token);

        #region Db
        /// <summary>
        /// Opens a connection from the context's connection string, runs the stored procedure and
        /// maps each row through LoadData in reader order.
        /// </summary>
        private async Task<List<ShiftCodeing>> GetAllFromDbAsync(CancellationToken token)
        {
            try
            {
                var ret = new List<ShiftCodeing>();
                using (var cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                using (var cmd = new SqlCommand("[sp_ShiftCodeing_SelectAll]", cn) { CommandType = CommandType.StoredProcedure })
                {
                    await cn.OpenAsync(token);
                    using (var dr = await cmd.ExecuteReaderAsync(token))
                    {
                        while (await dr.ReadAsync(token))
                        {
                            ret.Add(LoadData(ContextGuid, dr));
                            // Checked after each mapped row, so a cancelled load stops between
                            // rows; the partly filled list is dropped because the exception
                            // escapes before the return.
                            token.ThrowIfCancellationRequested();
                        }
                        dr.Close();
                        cn.Close();
                        return ret;
                    }

                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown ahead of the general handler, so it is not written to
                // the error log.
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        private static ShiftCodeing LoadData(string contextGuid, IDataRecord dr)
        {
            try
            {
                var ret = new ShiftCodeing();
                // Each column is assigned only when its text form differs from DBNull's text form,
                // so SQL NULL leaves the property at its default. The casts unbox, so the stored
                // CLR type must match exactly: a smallint value fits (short), but an int value in
                // Id would throw InvalidCastException.
                if (dr["Id"].ToString() != DBNull.Value.ToString()) ret.Id = (short)dr["Id"];
                if (dr["H1"].ToString() != DBNull.Value.ToString()) ret.H1 = (short)dr["H1"];
                if (dr["M1"].ToString() != DBNull.Value.ToString()) ret.M1 = (short)dr["M1"];
                if (dr["H2"].ToString() != DBNull.Value.ToString()) ret.H2 = (short)dr["H2"];
                if (dr["M2"].ToString() != DBNull.Value.ToString()) ret.M2 = (short)dr["M2"];
                if (dr["Description"].ToString() != DBNull.Value.ToString()) ret.Description = dr["Description"].ToString();
                if (dr["NextDay"].ToString() != DBNull.Value.ToString()) ret.NextDay = (bool)dr["NextDay"];
                // Unboxing to an enum succeeds only when the column's CLR type is the enum's
                // underlying type; otherwise the row fails with InvalidCastException.
                if (dr["typeTaradodInShift"].ToString() != DBNull.Value.ToString()) ret.TypeTaradodInShift = (TypeTaradodInShiftEnum)dr["typeTaradodInShift"];
                if (dr["CalcEnteghalInSrcDate"].ToString() != DBNull.Value.ToString()) ret.CalcEnteghalInSrcDate = (bool)dr["CalcEnteghalInSrcDate"];
                // MaxTimeCanExit is the only numeric column here read as int rather than short, so
                // it expects an int column.
                if (dr["MaxTimeCanExit"].ToString() != DBNull.Value.ToString()) ret.MaxTimeCanExit = (int)dr["MaxTimeCanExit"];
                if (dr["TajilKh"].ToString() != DBNull.Value.ToString()) ret.TajilKh = (short)dr["TajilKh"];
                if (dr["TajilV"].ToString() != DBNull.Value.ToString()) ret.TajilV = (short)dr["TajilV"];
                if (dr["TakhirKh"].ToString() != DBNull.Value.ToString()) ret.TakhirKh = (short)dr["TakhirKh"];
                if (dr["TakhirV"].ToString() != DBNull.Value.ToString()) ret.TakhirV = (short)dr["TakhirV"];
                if (dr["JarimeV"].ToString() != DBNull.Value.ToString()) ret.JarimeV = (short)dr["JarimeV"];
                if (dr["TypeShift"].ToString() != DBNull.Value.ToString()) ret.TypeShift = (TypeShiftEnumType)dr["TypeShift"];
                if (dr["St"].ToString() != DBNull.Value.ToString()) ret.St = (bool)dr["St"];
                if (dr["ShiftColor"].ToString() != DBNull.Value.ToString()) ret.ShiftColor = dr["ShiftColor"].ToString();
                if (dr["PeakOvertime"].ToString() != DBNull.Value.ToString()) ret.PeakOvertime =(short) dr["PeakOvertime"];
                if (dr["ShiftSeparation"].ToString() != DBNull.Value.ToString()) ret.ShiftSeparation = (ShiftSeparationEnumType)dr["ShiftSeparation"];
                if (dr["HurryDelayPerform"].ToString() != DBNull.Value.ToString()) ret.HurryDelayPerform = (bool)dr["HurryDelayPerform"];
                if (dr["ChkJarime"].ToString() != DBNull.Value.ToString()) ret.ChkJarime = (bool)dr["ChkJarime"];

                if (dr["LunchTime"].ToString() != DBNull.Value.ToString()) ret.LunchTime = (short)dr["LunchTime"];
                if (dr["StartLunchTime"].ToString() != DBNull.Value.ToString()) ret.StartLunchTime = (short)dr["StartLunchTime"];
                if (dr["CalcVacationInLunch"].ToString() != DBNull.Value.ToString()) ret.CalcVacationInLunch = (bool)dr["CalcVacationInLunch"];

                return ret;
            }
            catch (Exception ex)
            {
                // A missing column or a cast mismatch ends the row here. It is logged and
                // rethrown, which aborts the whole load in GetAllFromDbAsync.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// یک کد شیفت را بر میگرداند
        /// </summary>
        /// <returns></returns>
        public async Task<ShiftCodeing> GetAsync(short shiftCodingId,CancellationToken token = default)
        {
            try
            {
                var lis = await GetShiftCodeingAsync(token);
                // Returns the first entry whose Id matches, in stored-procedure row order, or null
                // when none matches; e.g. asking for 7 when only ids 1 and 2 were read yields
                // null.
                var ret = lis?.FirstOrDefault(p => p.Id == shiftCodingId);
                return ret;
            }
            catch (Exception ex)
            {
                // Load errors were already logged inside GetShiftCodeingAsync and are logged again
                // here before the rethrow. Cancellation is also logged at this level, since there
                // is no separate catch for it.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }
        #endregion
        #endregion
    }
}
