/*
 * Reads each row returned by sp_LogonPersonel_GetLastTaradods into a LogOnPersonelLasTaradod
 * object holding a device number, a person id and a last record date.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using static PacketParser.Entities.WebErrorLog;
using Serilog;

namespace TimeAttendanceDAL.Dal.Taradod
{
    public class LogOnPersonelLasTaradod
    {
        public LogOnPersonelLasTaradod()
        {
        }
        /// <summary>
        /// Maps one reader row; NULL columns keep their defaults (0, or DateTime.MinValue for the
        /// date). Errors are logged but swallowed, so a row with a bad cast is still added with
        /// whatever properties were set before the failure.
        /// </summary>
        private LogOnPersonelLasTaradod(SqlDataReader dr)
        {
            try
            {
                if (dr["DeviceNO"].ToString() != DBNull.Value.ToString()) DeviceNo = (int)dr["DeviceNO"];
                if (dr["PersonID"].ToString() != DBNull.Value.ToString()) PersonId = (int)dr["PersonID"];
                if (dr["LastTaradodDate"].ToString() != DBNull.Value.ToString()) LastTaradodDate = (DateTime)dr["LastTaradodDate"];
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
            }
        }

        public static async Task<List<LogOnPersonelLasTaradod>> GetAllAsync(string contextGuid, CancellationToken token)
        {
            try
            {
                var ret = new List<LogOnPersonelLasTaradod>();

                using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (var cmd = new SqlCommand("[sp_LogonPersonel_GetLastTaradods]", cn) { CommandType = CommandType.StoredProcedure })
                {
                    await cn.OpenAsync(token);
                    // The reader is opened synchronously, and rows are then read with ReadAsync
                    // using the token.
                    var dr = cmd.ExecuteReader();

                    while (await dr.ReadAsync(token)) ret.Add(new LogOnPersonelLasTaradod(dr));

                    cn.Close();
                    return ret;

                }
            }
            catch (Exception ex)
            {
                // Any failure, including cancellation, is logged through Serilog and rethrown.
                Log.Error(ex, "");
                throw;
            }
        }
        public int PersonId { get; set; }
        public int DeviceNo { get; set; }
        public DateTime LastTaradodDate { get; set; }=DateTime.MinValue;
    }
}
