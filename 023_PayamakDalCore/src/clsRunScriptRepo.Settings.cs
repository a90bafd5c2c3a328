/*
 * Reads and writes named string settings through two stored procedures. Each call opens a
 * connection of its own from the given string and closes it on return.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace PayamakDalCore
{
    /// <summary>
    /// The settings the script runner keeps (the CRC of each script it ran), in the SMS database's application
    /// settings, through the procedures the SMS data layer reads and writes them with.
    /// </summary>
    public partial class clsRunScriptRepo
    {
        /// <summary>
        /// Returns Val from the first row, or null when the procedure returns no row. A database
        /// NULL in Val comes back as an empty string, since DBNull.ToString returns one. Errors and
        /// cancellation propagate to the caller.
        /// </summary>
        public async Task<string> GetValueAsync(string connectionString, string key, CancellationToken token)
        {
            using (var cn = new SqlConnection(connectionString))
            using (var cmd = new SqlCommand("[sp_SMS_ApplicationSetting_SelectRow]", cn) { CommandType = CommandType.StoredProcedure })
            {
                cmd.Parameters.AddWithValue("@Name", key);
                await cn.OpenAsync(token).ConfigureAwait(false);
                using var dr = await cmd.ExecuteReaderAsync(token).ConfigureAwait(false);
                return await dr.ReadAsync(token).ConfigureAwait(false) ? dr["Val"]?.ToString() : null;
            }
        }

        public async Task<ReturnedSaveFuncInfo> SaveSettingAsync(string connectionString, string key, string value, CancellationToken token)
        {
            // Failures, cancellation included, are caught and recorded in the returned info rather
            // than thrown, so callers must inspect it.
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                using (var cn = new SqlConnection(connectionString))
                using (var cmd = new SqlCommand("[sp_SMS_ApplicationSetting_SaveValue]", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("@Name", key);
                    // A null value is stored as an empty string, so a later GetValueAsync returns
                    // "" for it, not null.
                    cmd.Parameters.AddWithValue("@Val", value ?? "");
                    cmd.Parameters.AddWithValue("@UserID", 0);
                    await cn.OpenAsync(token).ConfigureAwait(false);
                    await cmd.ExecuteNonQueryAsync(token).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
