using System;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using SharedBackup;

namespace JallaLio.AssistanceClasses
{
    /// <summary>
    /// The server-level settings of the data layer: the connection string of the SQL Server that holds
    /// the fiscal-year databases (read when a fiscal year has no connection string of its own, and by the
    /// database wizards), and where a new database's files go.
    /// </summary>
    public static class Settings
    {
        private static string _serverConnectionsString;

        /// <summary>
        /// The stored server connection string. Until a program sets it, it is the one saved beside the
        /// binaries (ConnectionStringFileHelper), or empty when none was saved. Setting it saves it there.
        /// </summary>
        public static string ServerConnectionsString
        {
            get
            {
                if (string.IsNullOrEmpty(_serverConnectionsString))
                    _serverConnectionsString = ConnectionStringFileHelper.GetConnectionString() ?? "";
                return _serverConnectionsString;
            }
            set
            {
                _serverConnectionsString = value ?? "";
                try
                {
                    ConnectionStringFileHelper.SaveConnectionString(_serverConnectionsString);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        /// <summary>
        /// True when the SQL Server of this connection runs on this machine, so a new database's files
        /// may be put in a folder beside the program; false otherwise (the server then picks the file
        /// locations), also when the server cannot be asked.
        /// </summary>
        public static async Task<bool> SetDestinationFolderAsync(string connectionString)
        {
            try
            {
                if (string.IsNullOrEmpty(connectionString)) return false;
                using var cn = new SqlConnection(connectionString);
                using var cmd = new SqlCommand("SELECT CONVERT(nvarchar(128), SERVERPROPERTY('MachineName'))", cn);
                await cn.OpenAsync(new CancellationTokenSource(60000).Token).ConfigureAwait(false);
                var machineName = (await cmd.ExecuteScalarAsync().ConfigureAwait(false))?.ToString();
                return string.Equals(machineName, Environment.MachineName, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }
    }
}
