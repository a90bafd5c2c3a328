/*
 * Reads, saves and deletes the days on which no SMS goes to a person group, each through a stored
 * procedure on a new connection built from the context guid. SelectAllAsync fills instances from
 * the list procedure's rows. SaveAsync sends one day back and takes the id the procedure returns,
 * and DeleteAsync removes a day by its Id. Every method logs a failure with Serilog and rethrows
 * it, so the caller still sees the exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using Serilog;

namespace TimeAttendanceDAL.Dal.Sms
{
    /// <summary>
    /// A day on which no SMS is sent to a person group, with the reason (the SMS calendar list, 049 FrmSmsCalendarList).
    /// </summary>
    public class SmsCalendar
    {
        /// <summary>
        /// Picks the database: each method turns it into a connection string, so an instance works
        /// against the context it was created with.
        /// </summary>
        public string ContextGuid { get; set; }
        /// <summary>
        /// Stays 0 until the row is read from the list or saved; the private setter leaves
        /// SelectAllAsync and SaveAsync as the only places in the class that set it.
        /// </summary>
        public int Id { get; private set; }
        public short GroupId { get; set; }
        /// <summary>The group's name, as the list procedure joins it.</summary>
        public string GroupName { get; set; } = "";
        /// <summary>
        /// Defaults to today's date with no time part, and SaveAsync also strips the time before
        /// sending it.
        /// </summary>
        public DateTime DateM { get; set; } = DateTime.Now.Date;
        /// <summary>
        /// Worked out from DateM on each read and never saved.
        /// </summary>
        public string DateCalture => Calendar.MiladiToCalture(DateM);
        public string Description { get; set; } = "";

        public SmsCalendar(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public static async Task<List<SmsCalendar>> SelectAllAsync(string contextGuid, CancellationToken token = default)
        {
            try
            {
                var ret = new List<SmsCalendar>();
                // The command is built before the connection opens, and the connection and reader
                // are closed when their using blocks end, on error as well.
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("[sp_SmsCalendar_SelectAll]", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        await cn.OpenAsync(token);
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                        {
                            // GroupName and Description become empty strings when their column is
                            // NULL, keeping the never-null rule of the property defaults; Id,
                            // GroupId and DateM are converted with no NULL check.
                            while (await dr.ReadAsync(token))
                                ret.Add(new SmsCalendar(contextGuid)
                                {
                                    Id = Convert.ToInt32(dr["Id"]),
                                    GroupId = Convert.ToInt16(dr["GroupId"]),
                                    GroupName = dr["GroupName"] is DBNull ? "" : dr["GroupName"].ToString(),
                                    DateM = Convert.ToDateTime(dr["DateM"]),
                                    Description = dr["Description"] is DBNull ? "" : dr["Description"].ToString()
                                });
                        }
                    }
                }
                return ret;
            }
            catch (Exception ex)
            {
                // The error is logged with an empty message, and the bare throw rethrows it with
                // its stack trace intact.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>Inserts (Id 0) or updates the day; the new id is read back.</summary>
        public async Task<bool> SaveAsync(CancellationToken token = default)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("[sp_SmsCalendar_Save]", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        // Id goes to the procedure as it is; per the summary, 0 asks for a new
                        // row.
                        cmd.Parameters.AddWithValue("Id", Id);
                        cmd.Parameters.AddWithValue("GroupId", GroupId);
                        // Only the date part is sent, so two saves of the same day at different
                        // times send the same value.
                        cmd.Parameters.AddWithValue("DateM", DateM.Date);
                        // A null result from FixString is replaced by an empty string, so the
                        // parameter always carries a value.
                        cmd.Parameters.AddWithValue("Description", Description.FixString() ?? "");
                        await cn.OpenAsync(token);
                        object reval = await cmd.ExecuteScalarAsync(token);
                        // The scalar result becomes the Id only when it is present and non-empty;
                        // otherwise Id keeps its old value and the method still returns true.
                        if (reval != null && reval.ToString() != "") Id = Convert.ToInt32(reval.ToString());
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

        public async Task<bool> DeleteAsync(CancellationToken token = default)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("[sp_SmsCalendar_Delete]", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        // Only Id picks the row, so an instance that was never saved or read sends
                        // 0.
                        cmd.Parameters.AddWithValue("Id", Id);
                        await cn.OpenAsync(token);
                        await cmd.ExecuteNonQueryAsync(token);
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
    }
}
