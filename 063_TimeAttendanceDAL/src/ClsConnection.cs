using System;
using System.Data.SqlClient;
using Serilog;

namespace TimeAttendanceDAL
{
    /// <summary>
    /// The SQL Server connection of the open time-attendance year: CheckConnectionString opens a connection string
    /// once and keeps it as connectionString when it opens; GetDbName gives a connection string's database.
    /// </summary>
    public static class ClsConnection
    {
        public static string connectionString { get; set; }

        /// <summary>Set when the open database must be rebuilt before use; the year window clears it after the rebuild.</summary>
        public static bool NeedBazsazi { get; set; }

        public static bool CheckConnectionString(string connection)
        {
            try
            {
                using var cn = new SqlConnection(connection);
                cn.Open();
                connectionString = connection;
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }

        public static string GetDbName(string connection) => new SqlConnectionStringBuilder(connection).InitialCatalog;
    }
}
