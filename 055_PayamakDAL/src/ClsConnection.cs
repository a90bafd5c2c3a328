/*
 * Resolves, caches and tests the SQL Server connection string the data layer uses. The
 * ConnectionString getter returns the cached static value if it has one. Otherwise it reads a
 * per-user registry value, and if that is empty it seeds the registry from the application
 * settings default. Both test methods open a connection that is cancelled after 60 seconds, and
 * they also require the string to name an initial catalog. SetConnectionStringAsync tests a new
 * string, caches it, calls CLSBazsazi.BazsaziAsync, and stores it in the registry.
 */
using Microsoft.Win32;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PayamakDAL.Database;
using PayamakDAL.Properties;
using System;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace PayamakDAL
{
    public class ClsConnection
    {
        /// <summary>
        /// Static cache shared by every caller in the process. While it is empty, the getter reads
        /// the registry again on each access.
        /// </summary>
        static string _connectionString = "";
        public static string ConnectionString
        {
            get
            {
                try
                {
                    if (!string.IsNullOrEmpty(_connectionString))
                        return _connectionString;

                    // GetValue yields null when the key is missing and "" when only the value is
                    // missing; the ?. keeps the null case from throwing.
                    _connectionString = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Telvebex\Payamak", "SQLCN", "")?.ToString();
                    if (string.IsNullOrEmpty(_connectionString))
                    {
                        // Writes the settings default into the registry so that later reads find
                        // it there.
                        Registry.SetValue(@"HKEY_CURRENT_USER\Software\Telvebex\Payamak", "SQLCN", Settings.Default.CN);
                        _connectionString = Settings.Default.CN;
                    }

                    return _connectionString;
                }
                catch (Exception ex)
                {
                    // A registry failure is logged and gives "", which
                    // TestConnecttionStringAsync() then reports as false.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                    return "";
                }
            }
            set
            {
                try
                {
                    // Changes only the in-process cache, not the registry.
                    _connectionString = value;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                }
            }
        }

        public ClsConnection()
        {
        }

        public static async Task<bool> TestConnecttionStringAsync()
        {
            try
            {
                // Reading the property here can trigger the registry lookup and seeding.
                if (string.IsNullOrEmpty(ConnectionString))
                    return false;
                using (SqlConnection cn = new SqlConnection(ConnectionString))
                {
                    // Any exception from the open, including the 60-second cancellation, ends in
                    // the false return below.
                    await cn.OpenAsync(new CancellationTokenSource(60000).Token).ConfigureAwait(false);
                    cn.Close();
                    SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(ConnectionString);
                    // A reachable server with no Initial Catalog in the string, for example
                    // "Server=x;Integrated Security=true", still yields false.
                    return !string.IsNullOrEmpty(builder.InitialCatalog);
                }
            }
            catch (SqlException)
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }

            return false;
        }

        /// <summary>
        /// Tests a caller-supplied string without reading or changing the cache.
        /// </summary>
        public static async Task<bool> TestConnecttionStringAsync(string connectionstr)
        {
            try
            {
                if (string.IsNullOrEmpty(connectionstr))
                    return false;
                using (SqlConnection cn = new SqlConnection(connectionstr))
                {
                    await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                    cn.Close();
                }
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionstr);
                return !string.IsNullOrEmpty(builder.InitialCatalog);
            }
            catch (SqlException)
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }

            return false;
        }

        public static async Task<ReturnedSaveFuncInfo> SetConnectionStringAsync(string contextGuid, string sqlConnection)
        {
            JaegerMonitor monitor = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // A failing string is neither cached nor written to the registry; the failure is
                // returned to the caller.
                var isconn = await TestConnecttionStringAsync(sqlConnection);
                if (!isconn)
                    return ret.AddError("The connection string could not be verified.");
                _connectionString = sqlConnection;
                // The upgrade runs against the cached string, which is the new one once the
                // test has passed.
                ret.AddReturnedValue(await CLSBazsazi.BazsaziAsync(contextGuid, true), ReturnedState.Success);
                // This runs only after the first BazsaziAsync call returns. If that call throws,
                // the cache holds the new string while the registry keeps the old one, and the
                // exception is logged and added to ret.
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\Telvebex\Payamak", "SQLCN", sqlConnection);
                ret.AddReturnedValue(await CLSBazsazi.BazsaziAsync(contextGuid, true), ReturnedState.Success);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                ret.AddReturnedValue(ex, "");
            }
            finally
            {
                // Runs on every exit path, including the early AddError return.
                monitor.Dispose();
            }
            return ret;
        }
    }
}
