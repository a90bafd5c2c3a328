/*
 * Follows the same pattern for a second procedure: one connection, one prepared command and one
 * insert per list entry. Exceptions are logged and turned into a false result.
 */
using System.Threading;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace WebSmsStandard
{
    public class Phone_TelegramOut
    {
        /// <summary>
        /// Entries go through PacketParser.Text.RemoveNoNumbers before binding. The loop is not in
        /// a transaction, so a failure partway leaves earlier rows in place. A null list throws in
        /// foreach, is logged, and returns false.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> SaveAsync(List<string> List)
        {
            using (PacketParser.Entities.JaegerMonitor ___jm = new PacketParser.Entities.JaegerMonitor())
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        using (SqlCommand cmd = new SqlCommand("sp_Phone_TelegramOut_Insert", cn))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;

                            cmd.Parameters.Add("@Phone", SqlDbType.Char);
                            // The token source cancels the open after 60000 ms; the per-row calls
                            // run synchronously.
                            await cn.OpenAsync(new CancellationTokenSource(60000).Token);

                            foreach (string item in List)
                            {
                                cmd.Parameters["@Phone"].Value = PacketParser.Text.RemoveNoNumbers(item, "");
                                cmd.ExecuteNonQuery();
                            }

                            cn.Close();
                            return true;
                        }
                    }
                }
                catch (System.Exception Ex)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(Ex);
                }
                return false;
            }
        }
    }
}
