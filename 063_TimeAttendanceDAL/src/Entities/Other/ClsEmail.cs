/*
 * Reads and records the open year's email queue through two stored procedures on ClsConnection's
 * connection string. SelectAll turns each row of sp_Email_SelectAll into a ClsEmail, and SaveEmail
 * passes one send's values to sp_Email_Save. Both log any exception through Serilog and report
 * failure by their return value instead of throwing, so callers must check that value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Serilog;

namespace TimeAttendanceDAL.Entities.Other
{
    /// <summary>
    /// An email in the open year's send queue (PayamakWeb's EmailSender sends each one and records it):
    /// SelectAll reads the queue through sp_Email_SelectAll, SaveEmail records the send through sp_Email_Save.
    /// </summary>
    [Serializable]
    public class ClsEmail
    {
        public int Id { get; set; }
        public int PersonId { get; set; }
        public int LogonId { get; set; }
        public string EmailSender { get; set; } = "";
        public string EmailPass { get; set; } = "";
        public string EmailPerson { get; set; } = "";
        public string TitrMessage { get; set; } = "";
        public string BodyMessage { get; set; } = "";

        /// <summary>
        /// Returns an empty list when the procedure gives no rows, but null when anything fails
        /// (connecting, reading or a cast), so a caller has to tell the two apart before looping.
        /// </summary>
        public static List<ClsEmail> SelectAll()
        {
            try
            {
                var ret = new List<ClsEmail>();
                using (var cn = new SqlConnection(ClsConnection.connectionString))
                using (var cmd = new SqlCommand("[dbo].[sp_Email_SelectAll]", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cn.Open();
                    using (var dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // The int casts throw on a DBNull or non-int column, which lands in
                            // the catch and discards every row already read; the string columns
                            // turn DBNull into "" through ToString instead.
                            ret.Add(new ClsEmail
                            {
                                Id = (int)dr["Id"],
                                PersonId = (int)dr["PersonId"],
                                LogonId = (int)dr["LogonId"],
                                EmailSender = dr["EmailSender"].ToString(),
                                EmailPass = dr["EmailPass"].ToString(),
                                EmailPerson = dr["EmailPerson"].ToString(),
                                TitrMessage = dr["TitrMessage"].ToString(),
                                BodyMessage = dr["BodyMessage"].ToString()
                            });
                        }
                    }
                }
                return ret;
            }
            catch (Exception ex)
            {
                // The empty message template still records the exception with its type, message
                // and stack trace.
                Log.Error(ex, "");
                return null;
            }
        }

        /// <summary>
        /// Each argument becomes a parameter of the same name, its SQL type inferred by
        /// AddWithValue from the .NET value, so sendDate goes as a datetime and the strings as
        /// nvarchar.
        /// </summary>
        public static bool SaveEmail(int id, int personId, int logonId, DateTime sendDate, string emailSender, string emailPass, string emailPerson, string titrMessage, string bodyMessage)
        {
            try
            {
                using (var cn = new SqlConnection(ClsConnection.connectionString))
                using (var cmd = new SqlCommand("[dbo].[sp_Email_Save]", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("Id", id);
                    cmd.Parameters.AddWithValue("PersonId", personId);
                    cmd.Parameters.AddWithValue("LogonId", logonId);
                    cmd.Parameters.AddWithValue("SendDate", sendDate);
                    cmd.Parameters.AddWithValue("EmailSender", emailSender);
                    cmd.Parameters.AddWithValue("EmailPass", emailPass);
                    cmd.Parameters.AddWithValue("EmailPerson", emailPerson);
                    cmd.Parameters.AddWithValue("TitrMessage", titrMessage);
                    cmd.Parameters.AddWithValue("BodyMessage", bodyMessage);
                    cn.Open();
                    cmd.ExecuteNonQuery();
                }
                // True means only that no exception was raised; the number of affected rows is not
                // checked.
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }
    }
}
