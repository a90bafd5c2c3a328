/*
 * Reads and writes named setting values, each kept per user, in the SettingAttendance table
 * through stored procedures. GetAsync is the one read path: GetValueAsync forwards to it,
 * GetBoolValueAsync turns its text into a bool with a fallback, and GetSoftVersionFromDBAsync
 * first checks that the table exists and then reads the "Version" value for user 0. SetValueAsync
 * cleans and trims the text before saving. The methods used here are static, and each one opens
 * its own connection from the context GUID.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PacketParser;
using Serilog;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace TimeAttendanceDAL.Dal.Other
{
    public class SettingAttendance
    {
        /// <summary>
        /// Newtonsoft.Json leaves this property out when it serializes an instance.
        /// </summary>
        [JsonIgnore]
        public string ContextGuid { get; set; }
        /// <summary>
        /// An empty or null name throws before the try block, so that case is not logged. A missing
        /// row returns an empty string.
        /// </summary>
        public static async Task<string> GetAsync(string contextGuid, string name, short userId, CancellationToken token)
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("settingKey is null or empty!!!");
            try
            {
                string ret = "";
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    await cn.OpenAsync(token);
                    using (SqlCommand cmd = new SqlCommand("sp_SettingAttendance_SelectRow", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("Name", name);
                        cmd.Parameters.AddWithValue("UserID", userId);
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                        {
                            if (await dr.ReadAsync(token))
                                if (dr["Val"].ToString() != DBNull.Value.ToString())
                                    ret = dr["Val"].ToString();
                            dr.Close();
                            cn.Close();
                            return ret;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }


        /// <summary>
        /// The value goes through FixString and is then trimmed, and the name is trimmed too. A
        /// null name throws on Trim inside the try block, so it is logged and rethrown.
        /// </summary>
        public static async Task<bool> SetValueAsync(string contextGuid, string name, string value, short userId, CancellationToken token= default)
        {
            try
            {
                value = PacketParser.Text.FixString(value);
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("sp_SettingAttendance_SaveValue", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add("@Name", SqlDbType.NVarChar).Value = name.Trim();
                        cmd.Parameters.Add("@UserID", SqlDbType.Int).Value = userId;
                        cmd.Parameters.Add("@Val", SqlDbType.NVarChar).Value = value.Trim();
                        await cn.OpenAsync(token);
                        await cmd.ExecuteNonQueryAsync(token);
                        cn.Close();
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Empties every connection pool in the process before logging and rethrowing, so
                // the next call opens a new connection instead of reusing a pooled one.
                SqlConnection.ClearAllPools();
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Forwards unchanged to GetAsync, so the same empty-name check and empty-string results
        /// apply.
        /// </summary>
        public static Task<string> GetValueAsync(string contextGuid, string propertyName, short userId, CancellationToken token = default)
        {
            return GetAsync(contextGuid, propertyName, userId, token);
        }
        public static async Task<string> GetSoftVersionFromDBAsync(string contextGuid, CancellationToken token = default)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    await cn.OpenAsync(token);
                    // Yields 0 when no user table named dbo.SettingAttendance exists, so a
                    // database without that table returns an empty version instead of failing in
                    // the procedure call.
                    using (SqlCommand cmd = new SqlCommand(@"IF NOT EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[SettingAttendance]') AND type in (N'U')) select 0 else select 1", cn))
                    {
                        cmd.CommandType = CommandType.Text;
                        object res = await cmd.ExecuteScalarAsync(token);
                        cn.Close();
                        if ((int)res == 0)
                            return "";
                        // The version is stored under user 0.
                        return await GetAsync(contextGuid, "Version", 0, token);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        private string Val { get; set; } = "";

        public SettingAttendance()
        {
        }

        /// <summary>
        /// def is returned only when the stored text is missing, empty or whitespace. Any other
        /// text that does not parse as a bool, such as "1", returns false and not def.
        /// </summary>
        public static async Task<bool> GetBoolValueAsync(string contextGuid, string propertyName, bool def, short userId, CancellationToken token)
        {
            try
            {
                string ret = await GetValueAsync(contextGuid, propertyName, userId, token);
                if (string.IsNullOrEmpty (ret))
                    return def;
                if (ret.Trim()=="")
                    return def;
                bool.TryParse(ret, out bool b);
                return b;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
