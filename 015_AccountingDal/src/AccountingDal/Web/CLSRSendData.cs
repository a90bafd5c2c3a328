/*
 * Each method runs one parameterless SQL Server stored procedure, whose name ends in
 * _ResentToHost, against the database named by the given connection string. Every method follows
 * the same steps: open a new connection asynchronously, execute the procedure as a non-query,
 * close the connection, and dispose it. Any exception, from a malformed connection string to an
 * error raised by the procedure, is logged with Serilog and not rethrown, so the returned Task
 * completes normally either way. The methods share no state and each uses its own connection, so
 * they can be called in any order or at the same time.
 */
using System;
using System.Threading.Tasks;
using System.Data.SqlClient;
using System.Data;
using System.Data.SqlTypes;

namespace AccountingDal.Web
{
    public class CLSRSendData
    {
        /// <summary>
        /// Runs SP_Customers_ResentToHost. Like every method here, its Task completes normally
        /// whether the procedure ran or threw, because the catch only logs.
        /// </summary>
        public static async Task ReSendCustomersAsync(string connectionString)
        {
            try
            {
                // The using block disposes the connection on every path, including when OpenAsync
                // or the command throws, before control reaches the catch.
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    // The command needs an open connection. With a null or empty connection
                    // string, OpenAsync throws InvalidOperationException, which is logged.
                    await cn.OpenAsync();
                    using (SqlCommand cmd = new SqlCommand("SP_Customers_ResentToHost", cn))
                    {
                        // The StoredProcedure type sends the text as a procedure name with no
                        // parameters. The row count from ExecuteNonQueryAsync is discarded, and
                        // the default 30-second command timeout applies.
                        cmd.CommandType = CommandType.StoredProcedure; await cmd.ExecuteNonQueryAsync();
                        // Closing here and then disposing at the end of the using is allowed. Both
                        // return the connection to the pool.
                        cn.Close();
                    }

                }
            }
            catch(Exception ex) {            Serilog.Log.Error(ex,"");
 }
        }
        /// <summary>
        /// Runs SP_CustomersGroup_ResentToHost. It shares nothing with ReSendCustomersAsync, so
        /// nothing here fixes whether groups go before or after customers.
        /// </summary>
        public static async Task ReSendCustomerGroupsAsync(string connectionString)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync();
                    using (SqlCommand cmd = new SqlCommand("SP_CustomersGroup_ResentToHost", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure; await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }

                    }
            }
            catch (Exception ex) {            Serilog.Log.Error(ex,"");
 }
        }
        /// <summary>
        /// Runs SP_CustomersTitle_ResentToHost on its own new connection, so running it alongside
        /// other methods here never shares a connection.
        /// </summary>
        public static async Task ReSendCustomerTitlesAsync(string connectionString)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync();
                    using (SqlCommand cmd = new SqlCommand("SP_CustomersTitle_ResentToHost", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure; await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                       
                }
            }
            catch (Exception ex) {            Serilog.Log.Error(ex,"");
 }
        }

        /// <summary>
        /// Runs SP_ProductAnbar_ResentToHost. If the procedure does not exist, ExecuteNonQueryAsync
        /// raises SqlException, which is logged and not passed to the caller.
        /// </summary>
        public static async Task ReSendProductAnbarAsync(string connectionString)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync();
                    using (SqlCommand cmd = new SqlCommand("SP_ProductAnbar_ResentToHost", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure; await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }

                }
            }
            catch (Exception ex) {            Serilog.Log.Error(ex,"");
 }
        }
        /// <summary>
        /// Runs SP_Products_ResentToHost. No CancellationToken is passed, so once started the call
        /// runs until the procedure finishes, times out or fails.
        /// </summary>
        public static async Task ReSendProductsAsync(string connectionString)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync();
                    using (SqlCommand cmd = new SqlCommand("SP_Products_ResentToHost", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure; await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }

            }
            catch (Exception ex) {            Serilog.Log.Error(ex,"");
 }
        }
        /// <summary>
        /// Runs SP_ProductVahed_ResentToHost. This is a different procedure from
        /// SP_PrdVahed_ResentToHost, which ReSendPrdVahedAsync runs.
        /// </summary>
        public static async Task ReSendProductVahedAsync(string connectionString)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync();
                    using (SqlCommand cmd = new SqlCommand("SP_ProductVahed_ResentToHost", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure; await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }

            }
            catch (Exception ex) {            Serilog.Log.Error(ex,"");
 }
        }
        /// <summary>
        /// Runs SP_ProductGroup_ResentToHost. The awaits have no ConfigureAwait(false), so in a
        /// Windows Forms caller each continuation resumes on the captured synchronization context.
        /// </summary>
        public static async Task ReSendProductGroupAsync(string connectionString)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync();
                    using (SqlCommand cmd = new SqlCommand("SP_ProductGroup_ResentToHost", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure; await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }

            }
            catch (Exception ex) {            Serilog.Log.Error(ex,"");
 }
        }
        /// <summary>
        /// Runs SP_PrdVahed_ResentToHost. Which of this and ReSendProductVahedAsync a caller needs
        /// depends on the procedures, not on anything in this code.
        /// </summary>
        public static async Task ReSendPrdVahedAsync(string connectionString)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync();
                    using (SqlCommand cmd = new SqlCommand("SP_PrdVahed_ResentToHost", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure; await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }

            }
            catch (Exception ex) {            Serilog.Log.Error(ex,"");
 }
        }
        /// <summary>
        /// Runs SP_PrdAnbarRelation_ResentToHost. If the connection cannot open within the
        /// connection string's timeout, the SqlException is logged and the Task still completes.
        /// </summary>
        public static async Task ReSendPrdAnbarRelationAsync(string connectionString)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync();
                    using (SqlCommand cmd = new SqlCommand("SP_PrdAnbarRelation_ResentToHost", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure; await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }

            }
            catch (Exception ex) {            Serilog.Log.Error(ex,"");
 }
        }
        /// <summary>
        /// Runs SP_Users_ResentToHost. No parameters are added to the command, so any choice of
        /// rows happens inside the procedure.
        /// </summary>
        public static async Task ReSendUsersAsync(string connectionString)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync();
                    using (SqlCommand cmd = new SqlCommand("SP_Users_ResentToHost", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure; await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }

            }
            catch (Exception ex) {            Serilog.Log.Error(ex,"");
 }
        }
        /// <summary>
        /// Runs SP_LastPrice_ResentToHost. Awaiting it cannot reveal a failure; only the Serilog
        /// output shows whether the procedure ran.
        /// </summary>
        public static async Task ReSendLastPriceAsync(string connectionString)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync();
                    using (SqlCommand cmd = new SqlCommand("SP_LastPrice_ResentToHost", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure; await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }

            }
            catch (Exception ex) {            Serilog.Log.Error(ex,"");
 }
        }
        /// <summary>
        /// Runs SP_CallingLog_ResentToHost. Awaiting several of these methods one after another
        /// runs the procedures in sequence, while starting them together and awaiting Task.WhenAll
        /// runs them in parallel.
        /// </summary>
        public static async Task ReSendCallingLogAsync(string connectionString)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync();
                    using (SqlCommand cmd = new SqlCommand("SP_CallingLog_ResentToHost", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure; await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }

            }
            catch (Exception ex) {            Serilog.Log.Error(ex,"");
 }
        }
        /// <summary>
        /// Runs SP_TafsilGroup_ResentToHost. It is independent of ReSendTafsilAsync, and nothing
        /// here orders groups before their entries.
        /// </summary>
        public static async Task ReSendTafsilGroupAsync(string connectionString)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync();
                    using (SqlCommand cmd = new SqlCommand("SP_TafsilGroup_ResentToHost", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure; await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }

            }
            catch (Exception ex) {            Serilog.Log.Error(ex,"");
 }
        }
        /// <summary>
        /// Runs SP_Tafsil_ResentToHost. Failures are logged under an empty message template, so the
        /// logged exception carries all the detail.
        /// </summary>
        public static async Task ReSendTafsilAsync(string connectionString)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync();
                    using (SqlCommand cmd = new SqlCommand("SP_Tafsil_ResentToHost", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure; await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }

            }
            catch (Exception ex) {            Serilog.Log.Error(ex,"");
 }
        }
        /// <summary>
        /// Runs SP_Moein_ResentToHost, using the connection string exactly as given, with no
        /// MultipleActiveResultSets or other options added.
        /// </summary>
        public static async Task ReSendMoeinAsync(string connectionString)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync();
                    using (SqlCommand cmd = new SqlCommand("SP_Moein_ResentToHost", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure; await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }

            }
            catch (Exception ex) {            Serilog.Log.Error(ex,"");
 }
        }
        /// <summary>
        /// Runs SP_Kol_ResentToHost. The Task has no result, so no row count or status reaches the
        /// caller.
        /// </summary>
        public static async Task ReSendKolAsync(string connectionString)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync();
                    using (SqlCommand cmd = new SqlCommand("SP_Kol_ResentToHost", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure; await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }

            }
            catch (Exception ex) {            Serilog.Log.Error(ex,"");
 }
        }
        /// <summary>
        /// Runs SP_ChequeM_ResentToHost. ReSendChequeShAsync runs its counterpart
        /// SP_ChequeSh_ResentToHost, and neither method calls the other.
        /// </summary>
        public static async Task ReSendChequeMAsync(string connectionString)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync();
                    using (SqlCommand cmd = new SqlCommand("SP_ChequeM_ResentToHost", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure; await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }

            }
            catch (Exception ex) {            Serilog.Log.Error(ex,"");
 }
        }
        /// <summary>
        /// Runs SP_ChequeSh_ResentToHost, the counterpart of ReSendChequeMAsync, with its own
        /// connection and error handling.
        /// </summary>
        public static async Task ReSendChequeShAsync(string connectionString)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync();
                    using (SqlCommand cmd = new SqlCommand("SP_ChequeSh_ResentToHost", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure; await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }

            }
            catch (Exception ex) {            Serilog.Log.Error(ex,"");
 }
        }
        /// <summary>
        /// Runs SP_AghsatM_ResentToHost. Like the cheque methods, the M and Sh variants are
        /// separate calls, each with its own procedure.
        /// </summary>
        public static async Task ReSendAghsatMAsync(string connectionString)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync();
                    using (SqlCommand cmd = new SqlCommand("SP_AghsatM_ResentToHost", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure; await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }

            }
            catch (Exception ex) {            Serilog.Log.Error(ex,"");
 }
        }
        /// <summary>
        /// Runs SP_AghsatSh_ResentToHost, the counterpart of ReSendAghsatMAsync, on a separate
        /// connection.
        /// </summary>
        public static async Task ReSendAghsatShAsync(string connectionString)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync();
                    using (SqlCommand cmd = new SqlCommand("SP_AghsatSh_ResentToHost", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure; await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }

            }
            catch (Exception ex) {            Serilog.Log.Error(ex,"");
 }
        }
        /// <summary>
        /// Runs SP_Accounts_ResentToHost. The SqlConnection constructor is inside the try too, so
        /// an ArgumentException from a malformed connection string is only logged.
        /// </summary>
        public static async Task ReSendAccountsAsync(string connectionString)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync();
                    using (SqlCommand cmd = new SqlCommand("SP_Accounts_ResentToHost", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure; await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }

            }
            catch (Exception ex) {            Serilog.Log.Error(ex,"");
 }
        }

        /// <summary>
        /// Queues product attributes through SP_Attributes_ResentToHost. Failures are only logged,
        /// like ReSendAccountsAsync.
        /// </summary>
        public static async Task ReSendAttributesAsync(string connectionString)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync();
                    using (SqlCommand cmd = new SqlCommand("SP_Attributes_ResentToHost", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure; await cmd.ExecuteNonQueryAsync();
                        // The explicit Close runs only after the await completes. If
                        // ExecuteNonQueryAsync throws, disposal at the end of the using closes the
                        // connection instead.
                        cn.Close();
                    }
                }

            }
            catch (Exception ex) {            Serilog.Log.Error(ex,"");
 }
        }

    }
}
