/*
 * Stores and reads person punches in the LogonPersonel table through stored procedures, and each
 * call opens its own connection from the context guid. LoadData turns a reader row into an
 * instance and is shared by the readers of this class. SaveAsync inserts or updates a punch and
 * keeps the returned Id. DeleteAsync removes a punch by Id, DeleteAllAsync removes them by person
 * and range, and GetAllByPersonIdAsync reads a person's punches for one day or between two
 * moments.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities.Attendance;
using Serilog;

namespace TimeAttendanceDAL.Dal.Taradod
{
    /// <summary>
    /// One punch of a person (table LogonPersonel): read from a device, typed in by hand, or a
    /// leave or mission stored as a punch with its Duration in minutes.
    /// </summary>
    public partial class LogOnPersonel
    {
        public LogOnPersonel(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Sets the punch time up front, as the real-time save does before it hands the punches on.
        /// </summary>
        public LogOnPersonel(string contextGuid, DateTime dateTimeLogM) : this(contextGuid) => DateTimeLogM = dateTimeLogM;

        /// <summary>
        /// The calendar day of the punch, which GetSessionNo uses to group a person's sessions.
        /// </summary>
        public DateTime DateLogM => DateTimeLogM.Date;
        /// <summary>The span the punch stands for: from its time (entry) to Duration minutes later (exit).</summary>
        public TimeSpan VTime => DateTimeLogM.TimeOfDay;
        /// <summary>
        /// The time of day Duration minutes after the punch. Past midnight it wraps: a punch at
        /// 23:30 with Duration 60 gives 00:30, which is earlier than VTime.
        /// </summary>
        public TimeSpan KTime => DateTimeLogM.AddMinutes(Duration).TimeOfDay;

        public string ContextGuid { get; set; }
        public int Id { get; set; }
        public int PersonId { get; set; }
        public int PersonNo { get; set; }
        public DateTime DateTimeLogM { get; set; }
        public int Duration { get; set; }
        /// <summary>
        /// Maps to the DeviceId column in LoadData and SaveAsync, as DeviceSerial_ maps to
        /// DeviceSerial.
        /// </summary>
        public int DeviceId_ { get; set; }
        public int DeviceNo { get; set; }
        public string DeviceSerial_ { get; set; }
        public long TrafficId { get; set; }
        public string SmsRefrenceIDs { get; set; }
        /// <summary>
        /// These enums are stored as int columns (IsVirtual, TrafficType,
        /// TrafficTypeVacationOrMission). LoadData and SaveAsync cast between enum and int, so the
        /// enum numbers must match the stored values.
        /// </summary>
        public SavedTaradodEnumType IsVirtual { get; set; }
        public TypeTaradodEnumType TypeTaradod { get; set; }
        public TypeTaradodEnumType TypeTaradodVacationOrMission { get; set; }

        private static LogOnPersonel LoadData(string contextGuid, SqlDataReader dr)
        {
            // The cast unboxes, so T must match the column's SQL type exactly, and an int column
            // read as long throws InvalidCastException. NULL gives the default, so a NULL
            // DeviceSerial stays null and a NULL Duration becomes 0.
            T Get<T>(string name) => dr[name] is DBNull ? default : (T)dr[name];
            return new LogOnPersonel(contextGuid)
            {
                Id = Get<int>("Id"),
                PersonId = Get<int>("PersonId"),
                PersonNo = Get<int>("PersonNo"),
                DateTimeLogM = Get<DateTime>("DateTimeLogM"),
                Duration = Get<int>("Duration"),
                DeviceId_ = Get<int>("DeviceId"),
                DeviceNo = Get<int>("DeviceNo"),
                DeviceSerial_ = Get<string>("DeviceSerial"),
                TrafficId = Get<long>("TrafficId"),
                SmsRefrenceIDs = Get<string>("SmsRefrenceIDs"),
                IsVirtual = (SavedTaradodEnumType)Get<int>("IsVirtual"),
                TypeTaradod = (TypeTaradodEnumType)Get<int>("TrafficType"),
                TypeTaradodVacationOrMission = (TypeTaradodEnumType)Get<int>("TrafficTypeVacationOrMission")
            };
        }

        /// <summary>
        /// Inserts the punch (Id 0) or updates it, and returns its Id; the Id is kept on the punch.
        /// </summary>
        public async Task<int> SaveAsync(string tranName, CancellationToken token = default)
        {
            try
            {
                using var cn = new SqlConnection(ContextGuid.GetSqlConnectionString());
                using var cmd = new SqlCommand("[sp_LogonPersonel_Save]", cn) { CommandType = CommandType.StoredProcedure };
                // Per the summary, 0 asks the procedure for a new row.
                cmd.Parameters.AddWithValue("@Id", Id);
                cmd.Parameters.AddWithValue("@PersonId", PersonId);
                cmd.Parameters.AddWithValue("@PersonNo", PersonNo);
                cmd.Parameters.AddWithValue("@DateTimeLogM", DateTimeLogM);
                cmd.Parameters.AddWithValue("@Duration", Duration);
                cmd.Parameters.AddWithValue("@DeviceId", DeviceId_);
                cmd.Parameters.AddWithValue("@DeviceNo", DeviceNo);
                // Null strings are sent as DBNull so that the parameter is supplied with NULL and
                // not left without a value.
                cmd.Parameters.AddWithValue("@DeviceSerial", (object)DeviceSerial_ ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@TrafficId", TrafficId);
                cmd.Parameters.AddWithValue("@SmsRefrenceIDs", (object)SmsRefrenceIDs ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@IsVirtual", (int)IsVirtual);
                cmd.Parameters.AddWithValue("@TrafficType", (int)TypeTaradod);
                cmd.Parameters.AddWithValue("@TrafficTypeVacationOrMission", (int)TypeTaradodVacationOrMission);
                await cn.OpenAsync(token);
                // The procedure's scalar becomes the Id, which is how a new punch learns its key;
                // Convert.ToInt32 turns a null result into 0.
                Id = Convert.ToInt32(await cmd.ExecuteScalarAsync(token));
                return Id;
            }
            catch (Exception ex)
            {
                // tranName serves here only as the log message.
                Log.Error(ex, tranName);
                throw;
            }
        }

        public async Task DeleteAsync(CancellationToken token = default)
        {
            try
            {
                using var cn = new SqlConnection(ContextGuid.GetSqlConnectionString());
                using var cmd = new SqlCommand("[dbo].[sp_LogonPersonel_DeleteRow]", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@Id", Id);
                await cn.OpenAsync(token);
                await cmd.ExecuteNonQueryAsync(token);
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so the returned task completes normally
                // either way.
                Log.Error(ex, "");
            }
        }

        /// <summary>Deletes a person's punches of one saved kind between two moments.</summary>
        public static async Task DeleteAllAsync(string contextGuid, int personId, DateTime dateFrom, DateTime dateTo,
            SavedTaradodEnumType isVirtual, CancellationToken token)
        {
            // Unlike the single delete, this has no try/catch, so errors reach the caller
            // unlogged. The bounds go to the procedure as given, with no widening to whole days.
            using var cn = new SqlConnection(contextGuid.GetSqlConnectionString());
            using var cmd = new SqlCommand("[dbo].[sp_LogonPersonel_DeleteByPersonId]", cn) { CommandType = CommandType.StoredProcedure };
            cmd.Parameters.AddWithValue("@PersonId", personId);
            cmd.Parameters.AddWithValue("@DateFrom", dateFrom);
            cmd.Parameters.AddWithValue("@DateTo", dateTo);
            cmd.Parameters.AddWithValue("@IsVirtual", (int)isVirtual);
            await cn.OpenAsync(token);
            await cmd.ExecuteNonQueryAsync(token);
        }

        /// <summary>A person's punches of one day, in time order.</summary>
        public static Task<List<LogOnPersonel>> GetAllByPersonIdAsync(string contextGuid, int personId, DateTime date,
            CancellationToken token) =>
            GetAllByPersonIdAsync(contextGuid, personId, date.Date, date.Date.AddDays(1).AddSeconds(-1), token);

        /// <summary>A person's punches between two moments, in time order.</summary>
        public static async Task<List<LogOnPersonel>> GetAllByPersonIdAsync(string contextGuid, int personId,
            DateTime dateFrom, DateTime dateTo, CancellationToken token)
        {
            // Rows are built by LoadData in the order the procedure returns them.
            var ret = new List<LogOnPersonel>();
            using var cn = new SqlConnection(contextGuid.GetSqlConnectionString());
            using var cmd = new SqlCommand("[sp_LogonPersonel_SelectByPersonId]", cn) { CommandType = CommandType.StoredProcedure };
            cmd.Parameters.AddWithValue("@PersonId", personId);
            // The bounds are sent as given. The one-day overload passes the day's midnight and
            // 23:59:59, so a date at 14:20 becomes 00:00:00 to 23:59:59 of that day.
            cmd.Parameters.AddWithValue("@DateFrom", dateFrom);
            cmd.Parameters.AddWithValue("@DateTo", dateTo);
            await cn.OpenAsync(token);
            using var dr = await cmd.ExecuteReaderAsync(token);
            while (await dr.ReadAsync(token))
                ret.Add(LoadData(contextGuid, dr));
            return ret;
        }
    }
}
