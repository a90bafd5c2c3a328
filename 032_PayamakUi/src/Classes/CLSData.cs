/*
 * Reads every row of the VPhoneBook view into a DataTable through the shared connection string. It
 * opens the connection asynchronously and then fills the table synchronously.
 */
using PayamakDAL;
using System;
using System.Data.SqlClient;
using Serilog;
using System.Data;

namespace PayamakUi.Classes {
    public class CLSData {
        public static async System.Threading.Tasks.Task<DataTable> LoadVPhoneBook(System.Threading.CancellationToken token = default) {
            var dt = new DataTable();
            try {
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString)) {
                    using (SqlCommand cmd = new SqlCommand("select * from VPhoneBook", cn)) {
                        SqlDataAdapter da = new SqlDataAdapter(cmd);
                        cmd.CommandType = CommandType.Text;
                        await cn.OpenAsync(token);
                        da.Fill(dt);
                        cn.Close();
                    }
                }
            }
            catch (Exception exception) {
                Log.Error(exception,"");
                // Any failure, including cancellation while opening, is logged and returned as
                // null rather than an empty table, so callers must check for null.
                return null;
            }

            return dt;
        }
    }
}
