/*
 * Reads the most recent attendance logs for display, optionally limited to one device. Each
 * GetAsync runs a stored procedure, and the private constructor turns each result row into one
 * object, taking only columns that are not DBNull. Display properties such as dateCalture,
 * PersonFullName and TrafficTypeName are derived on read from the stored fields, and the two name
 * properties cache their first computed value.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities.Attendance;
using Serilog;

namespace TimeAttendanceDAL.Dal.Taradod
{
    public partial class LogOnPersonelTopLastTaradods
    {

        /// <summary>
        /// The reader must be positioned on a row, and every column named here must be present in
        /// the result set, or the lookup throws.
        /// </summary>
        private LogOnPersonelTopLastTaradods(SqlDataReader dr)
        {
            try
            {
                // A DBNull column is skipped and its property keeps its default; a null personNo
                // leaves 0.
                if (dr["personNo"].ToString() != DBNull.Value.ToString())
                    personNo = (int)dr["personNo"];
                if (dr["personId"].ToString() != DBNull.Value.ToString())
                    personId = (int)dr["personId"];
                if (dr["DeviceName"].ToString() != DBNull.Value.ToString())
                    DeviceName = dr["DeviceName"].ToString();
                if (dr["PersonFullName"].ToString() != DBNull.Value.ToString())
                    PersonFullName = dr["PersonFullName"].ToString();
                if (dr["DateTimeLogM"].ToString() != DBNull.Value.ToString())
                    DateTimeLogM = (DateTime)dr["DateTimeLogM"];
                // A null traffic type falls back to tarednadarad instead of the enum's zero value.
                TrafficType = dr["TrafficType"].ToString() != DBNull.Value.ToString()
                    ? (PacketParser.Entities.Attendance.TypeTaradodEnumType)(int)dr["TrafficType"]
                    : TypeTaradodEnumType.tarednadarad;
                if (dr["GharardadEndDate"].ToString() != DBNull.Value.ToString())
                    GharardadEndDateM = (DateTime)dr["GharardadEndDate"];
                if (dr["GharardadStatus"].ToString() != DBNull.Value.ToString())
                    GharardadStatus = (short)dr["GharardadStatus"];
                if (dr["GharardadStatusName"].ToString() != DBNull.Value.ToString())
                    GharardadStatusName = dr["GharardadStatusName"].ToString();



            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public DateTime DateTimeLogM { get; set; } = DateTime.MinValue;
        /// <summary>
        /// Calendar date followed by hour and minute, each as two digits; 9:05 gives "09:05".
        /// </summary>
        public string dateCalture => $"{PacketParser.Calendar.MiladiToCalture(DateTimeLogM)} {DateTimeLogM.TimeOfDay.Hours:D2}:{DateTimeLogM.TimeOfDay.Minutes:D2}";
        public string DeviceName { get; set; }
        public int personNo { get; set; }
        public int personId { get; set; }

        private string personFullName;
        public string PersonFullName
        {
            get
            {
                // When no name was read, the getter stores a placeholder text containing personNo,
                // so later reads return that same text even if personNo changes.
                if (String.IsNullOrEmpty(personFullName))
                    PersonFullName = $"عدم تخصیص کد ({personNo})";
                return personFullName;
            }
            set => personFullName = value;
        }
        private string trafficTypeName;
        public PacketParser.Entities.Attendance.TypeTaradodEnumType TrafficType { get; set; }
        public string TrafficTypeName
        {
            get
            {
                // The display name is computed once and cached; changing TrafficType afterwards
                // does not change the returned name.
                if (String.IsNullOrEmpty(trafficTypeName))
                {
                    trafficTypeName = Utilities.GetDisplay(TrafficType);
                    // Any display name containing either of these two words is replaced by one
                    // shared label, so all such types are shown alike.
                    if (trafficTypeName.Contains("خروج") || trafficTypeName.Contains("ورود"))
                        trafficTypeName = "تردد عادی";
                }


                return trafficTypeName;
            }
        }

        public DateTime GharardadEndDateM { get; private set; }
        public string GharardadEndDateClature => Calendar.MiladiToCalture(GharardadEndDateM);
        public short GharardadStatus { get; private set; }
        public string GharardadStatusName { get; private set; }




        public static async Task<List<LogOnPersonelTopLastTaradods>> GetAsync(string contextGuid,int countLastTaradods, CancellationToken token)
        {
            try
            {
                var ret = new List<LogOnPersonelTopLastTaradods>();
                using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (var cmd = new SqlCommand("[sp_LogonPersonel_SelectTopLastTaradods]", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                {
                    cmd.CommandTimeout = cmd.Connection.ConnectionTimeout;
                    cmd.Parameters.AddWithValue("@Count", countLastTaradods);
                    await cn.OpenAsync(token);
                    using (var dr = await cmd.ExecuteReaderAsync(token))
                    {
                        while (await dr.ReadAsync(token))
                            ret.Add(new LogOnPersonelTopLastTaradods(dr));
                        cn.Close();
                        return ret;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public static async Task<List<LogOnPersonelTopLastTaradods>> GetAsync(string contextGuid,int countLastTaradods,int deviceId, CancellationToken token)
        {
            try
            {
                var ret = new List<LogOnPersonelTopLastTaradods>();
                using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (var cmd = new SqlCommand("[sp_LogonPersonel_SelectTopLastTaradodsBydeviceId]", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                {
                    cmd.CommandTimeout = cmd.Connection.ConnectionTimeout;
                    cmd.Parameters.AddWithValue("@Count", countLastTaradods);
                    cmd.Parameters.AddWithValue("@deviceId", deviceId);
                    await cn.OpenAsync(token);
                    using (var dr = await cmd.ExecuteReaderAsync(token))
                    {
                        while (await dr.ReadAsync(token))
                            ret.Add(new LogOnPersonelTopLastTaradods(dr));
                        cn.Close();
                        return ret;
                    }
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
