using System;
using System.Data.SqlClient;
using System.Threading.Tasks;
using PacketParser.Entities;
using Serilog;

namespace BackUpDLL
{
    /// <summary>
    /// Database helpers of the backup library (one shared instance). Only what the callers in this
    /// assembly use.
    /// </summary>
    public class DataBaseAction
    {
        public static DataBaseAction Instance { get; } = new DataBaseAction();

        /// <summary>
        /// The sign-in mode a connection string asks for: Windows when it uses integrated security or
        /// names no user, SQL Server when it carries a user name. An unreadable string counts as Windows.
        /// </summary>
        public Task<EnSqlAuthenticationMode> GetSqlAuthenticationModeAsync(string connectionString)
        {
            var mode = EnSqlAuthenticationMode.WindowsAuthentication;
            try
            {
                var builder = new SqlConnectionStringBuilder(connectionString ?? "");
                if (!builder.IntegratedSecurity && !string.IsNullOrWhiteSpace(builder.UserID))
                    mode = EnSqlAuthenticationMode.SqlServerAuthentication;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.FromResult(mode);
        }
    }
}
