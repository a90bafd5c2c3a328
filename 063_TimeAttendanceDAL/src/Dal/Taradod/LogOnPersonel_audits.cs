/*
 * Loads the audit history of one logged-on personnel record through a stored procedure, turning
 * each returned row into an object with a time string and an update date. GetAllAsync opens the
 * connection, runs the reader and builds one instance per row through the private constructor,
 * which copies column values. Errors other than cancellation are logged and rethrown; cancellation
 * passes through unlogged.
 */
using PacketParser;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
namespace TimeAttendanceDAL.Dal.Taradod
{
    public class LogOnPersonel_audits
    {
        /// <summary>
        /// Recomputed through the shared calendar converter on every read.
        /// </summary>
        public string updated_atSh => PacketParser.LanguageAndCalendar.Instance.CaltureCalender.MiladiToCalendar(updated_at);
        public string Time
        {
            get; private set;
        } = "";
        public DateTime updated_at
        {
            get; private set;
        } = DateTime.Now.Date;
        /// <summary>
        /// Private, so instances come only from GetAllAsync; a null reader leaves the defaults of
        /// an empty Time and today's date.
        /// </summary>
        LogOnPersonel_audits(SqlDataReader dr)
        {
            if (dr != null)
                LoadData_audits(dr);
        }
        public static async Task<List<LogOnPersonel_audits>> GetAllAsync(string contextGuid, int logonPersonId, CancellationToken token = default)
        {
            var ret = new List<LogOnPersonel_audits>();

            try
            {
                using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (var cmd = new SqlCommand("[sp_LogonPersonel_audits_GetAll]", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("@LogonPersonelId", logonPersonId);
                    await cn.OpenAsync(token);
                    using (var dr = await cmd.ExecuteReaderAsync(token))
                    {
                        // Builds one object per row in reader order, so the list follows the
                        // procedure's row order.
                        while (await dr.ReadAsync(token))
                            ret.Add(new LogOnPersonel_audits(dr));
                        cn.Close();

                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, "");
                throw;
            }
            return ret;
        }

        private void LoadData_audits(SqlDataReader dr)
        {
            try
            {
                if (dr["Changeid"].ToString() != DBNull.Value.ToString()) { }
                if (dr["LogonPersonelId"].ToString() != DBNull.Value.ToString()) { }
                if (dr["Time"].ToString() != DBNull.Value.ToString()) Time = dr["Time"].ToString();
                // A non-null value that is not a DateTime makes this cast throw, which is logged
                // and rethrown.
                if (dr["updated_at"].ToString() != DBNull.Value.ToString()) updated_at = (DateTime)dr["updated_at"];

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, "");

                throw;
            }
        }
    }
}
