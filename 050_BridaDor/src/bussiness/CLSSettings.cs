/*
 * Reads, lists, saves and deletes name/value settings rows through stored procedures, and exposes
 * one shared CLSApplicationSetting instance that is created lazily. Each public entry point opens
 * its own SqlConnection from WebHesabDAL.ClsConnection.ConnectionString. The reader-based LoadData
 * fills Name and Val from the current row and serves both the by-name constructor and GetAll.
 * SaveAsync opens a connection and passes it to a private overload that retries. Most failures are
 * logged through WebErrorLog and become false or an unfilled object, while GetAll and the reader
 * loader rethrow.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace BridaDor.bussiness
{
    public class CLSSettings : IApplicationSetting
    {
        public CLSSettings() { }
        /// <summary>
        /// Looks up one setting by name; if no row matches or the query fails, Name and Val stay
        /// null and no exception reaches the caller.
        /// </summary>
        public CLSSettings(string name)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    LoadData(name);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                }
            }
        }
        /// <summary>
        /// Any exception from the reader loader is logged here and not rethrown, so GetAll still
        /// adds the object with whichever fields were set before the failure.
        /// </summary>
        public CLSSettings(SqlDataReader dr)
        {
            using (var monitor = new JaegerMonitor())
            {
                try { LoadData(dr); }
                catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex, ""); }
            }
        }
        public string Name{ get; set; }
        public string Val { get; set; }
        private void LoadData(string Name)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        string qry = "sp_Web_Settings_SelectRow";
                        SqlCommand cmd = new SqlCommand(qry, cn);
                        cmd.Parameters.AddWithValue("@Name", Name);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            // Only the first row is used; if the procedure returns several rows
                            // for one name, the others are ignored.
                            if (dr.Read()) LoadData(dr);
                            dr.Close();
                        }
                    }
                }catch(Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex, ""); }
            }

        }
        /// <summary>
        /// Rethrows after logging so that the caller's catch decides what happens; the reader must
        /// already be positioned on a row.
        /// </summary>
        private void LoadData(SqlDataReader dr)
        {
            using (var monitor = new JaegerMonitor())
            {
              
                try
                {
                    // ToString on a DBNull column value gives an empty string, so a NULL in the
                    // table becomes "" rather than null.
                    this.Name = dr["Name"].ToString();
                    this.Val = dr["Value"].ToString();
                }
                catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex, ""); throw; }
            }

        }
        /// <summary>
        /// Returns false without retrying if the connection cannot be opened; only the command
        /// itself is retried, on this same open connection.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> SaveAsync()
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    bool ret;
                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        cn.Open();
                        ret = await SaveAsync(cn);
                        cn.Close();
                    }
                
                    return ret;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                    return false;
                }
            }
        }
        /// <summary>
        /// Each failure waits and calls itself with one fewer try. With the default of 3, a command
        /// that keeps failing runs four times with three one-second waits, and only the last
        /// exception is logged before false is returned.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> SaveAsync(SqlConnection cn, int trycount = 3)
        {
            bool ret;
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    string qry = "sp_Web_Settings_Save";
                    SqlCommand cmd = new SqlCommand(qry, cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Name", this.Name);
                    cmd.Parameters.AddWithValue("@val", this.Val);
                    cmd.ExecuteNonQuery();
                    return true;
                }
                catch (Exception ex)
                {
                    if (trycount > 0)
                    {
                        await System.Threading.Tasks.Task.Delay(1000);
                        // The prefix decrement passes the reduced count, so the recursion reaches
                        // zero and stops.
                        ret = await SaveAsync(cn, --trycount);
                        return ret;
                    }
                    else WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                    return false;

                }
            }
          

        }


        /// <summary>
        /// Builds one CLSSettings per returned row; an empty table gives an empty list, while
        /// connection or query errors are logged and rethrown.
        /// </summary>
        public static List<CLSSettings> GetAll()
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var lst = new List<CLSSettings>();
                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        string qry = "sp_Web_Settings_SelectAll";
                        SqlCommand cmd = new SqlCommand(qry, cn);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            while (dr.Read()) lst.Add(new CLSSettings(dr));
                            dr.Close();
                        }
                    }
                    return lst;
                }
                catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex, ""); throw; }
            }
        }
        /// <summary>
        /// Returns true once the command runs without an exception, whether or not any row matched
        /// Name.
        /// </summary>
        public bool Delete()
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        string qry = "sp_Web_Settings_DeleteRow";
                        SqlCommand cmd = new SqlCommand(qry, cn);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("Name", this.Name);
                        cn.Open();
                        cmd.ExecuteNonQuery();
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                    return false;
                }
            }
        }
        /// <summary>
        /// The empty static constructor makes the runtime create SettingInstance on the first
        /// access to NestedSetting rather than at an earlier point the runtime chooses, and type
        /// initialization runs only once, so every caller shares the same object.
        /// </summary>
        class NestedSetting
        {
            static NestedSetting() { }
            public NestedSetting() { }
            internal static readonly CLSApplicationSetting SettingInstance = new CLSApplicationSetting();
        }
        public static CLSApplicationSetting SettingInstance { get => NestedSetting.SettingInstance; }

    }
}
