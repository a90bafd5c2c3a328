/*
 * Reads time values from the database through stored procedures on a connection built from the
 * context's connection string, and falls back to a default date when a call fails.
 * synchronizeWithServer passes the server time straight to SetSystemDateTime.
 */
using PacketParser;
using PacketParser.Entities;
using System;
using System.Data;
using System.Data.SqlClient;
using Serilog;
using static PacketParser.Extensions;
using Exception = System.Exception;

namespace AccountingDal.Settings.ApllicationSettings
{
    public class CLSClock
    {
        public static DateTime ServerDateTime(string contextGuid)
        {
            try
            {
                using var cn = new SqlConnection(contextGuid.GetSqlConnectionString());
                var cmd = new SqlCommand("sp_ServerDate", cn);

                cmd.CommandType = CommandType.StoredProcedure;

                cn.Open();
                // The scalar is the first column of the first row. Any error here is caught below
                // and yields DateTime.MinValue.
                var d = Convert.ToDateTime(cmd.ExecuteScalar());
                cn.Close();
                return d;
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                return new DateTime();
            }
        }

        public static void synchronizeWithServer(string contextGuid)
        {
            try
            {
                SetSystemDateTime(ServerDateTime(contextGuid));
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }
        }

        public static void SetSystemDateTime(DateTime d)
        {
        }

        public static DateTime GetLastDateInDB(string contextGuid)
        {
            try
            {
                var date = DateTime.Now;
                var cn = new SqlConnection(contextGuid.GetSqlConnectionString());

                var cmd = new SqlCommand("SP_MaxDateTime", cn) { CommandType = CommandType.StoredProcedure };
                cn.Open();
                try
                {
                    // A result Convert.ToDateTime cannot handle, such as DBNull, falls back to the
                    // current local time without logging. A connection failure also returns the
                    // current time, but that failure is logged.
                    date = Convert.ToDateTime(cmd.ExecuteScalar());
                }
                catch
                {
                    date = DateTime.Now;
                }

                cn.Close();
                return date;
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                return DateTime.Now;
            }
        }
    }
}
