/*
 * Maps each punch kind code a device model sends to the kind it means and the kind the program
 * files it under. Reads go through ReadAsync, which runs a procedure, lets a caller's delegate add
 * parameters, and fills each row through LoadData. GetAsync always returns an object, falling back
 * to one with default kinds when no row exists. SaveAsync writes back only ConvertedTypeTaradod,
 * keyed by TraficId and Model. Errors other than cancellation are logged through Serilog and
 * rethrown, while cancellation passes through unlogged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities.Attendance;

namespace TimeAttendanceDAL.Dal.Device
{
    /// <summary>
    /// نوع تردد دستگاه: a punch kind code (TraficId) as one device model sends it, the kind it means
    /// (TypeTaradod) and the kind the program files it under (ConvertedTypeTaradod, which the user
    /// changes). A row is keyed by TraficId and Model; its procedures are sp_LogonTypeTaradod_&lt;Action&gt;.
    /// </summary>
    [Serializable]
    [SmartAssembly.Attributes.DoNotPruneType]
    public class LogonTypeTaradod
    {
        /// <summary>
        /// Chooses the connection string that SaveAsync uses.
        /// </summary>
        public string ContextGuid { get; set; }

        public LogonTypeTaradod(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Outside code cannot set the key and the meant kind; only LoadData and GetAsync's
        /// fallback set them, and only ConvertedTypeTaradod is public to change, matching what
        /// SaveAsync sends.
        /// </summary>
        public short TraficId { get; private set; }
        public DeviceModelEnumType enDeviceModel { get; private set; }
        public TypeTaradodEnumType TypeTaradod { get; private set; }
        public TypeTaradodEnumType ConvertedTypeTaradod { get; set; }

        /// <summary>
        /// Display names for lists, read from each enum value through GetDisplay.
        /// </summary>
        public string DeviceModelName => enDeviceModel.GetDisplay();
        public string TypeTaradodName => TypeTaradod.GetDisplay();
        public string ConvertedTypeTaradodName => ConvertedTypeTaradod.GetDisplay();

        /// <summary>
        /// Each column passes through Convert.ToInt16 and is then cast to the enum, so a number
        /// with no named member is still kept as-is, while a DBNull column throws.
        /// </summary>
        private void LoadData(SqlDataReader dr)
        {
            TraficId = Convert.ToInt16(dr["TraficId"]);
            enDeviceModel = (DeviceModelEnumType)Convert.ToInt16(dr["Model"]);
            TypeTaradod = (TypeTaradodEnumType)Convert.ToInt16(dr["TypeTaradod"]);
            ConvertedTypeTaradod = (TypeTaradodEnumType)Convert.ToInt16(dr["ConvertedTypeTaradod"]);
        }

        /// <summary>
        /// The parameters delegate may be null, as GetAllAsync passes; it runs before the
        /// connection opens.
        /// </summary>
        private static async Task<List<LogonTypeTaradod>> ReadAsync(string contextGuid, string procedure,
            Action<SqlCommand> parameters, CancellationToken token)
        {
            var ret = new List<LogonTypeTaradod>();
            try
            {
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand(procedure, cn) { CommandType = CommandType.StoredProcedure })
                {
                    parameters?.Invoke(cmd);
                    await cn.OpenAsync(token);
                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync(token))
                    {
                        while (await dr.ReadAsync(token))
                        {
                            var row = new LogonTypeTaradod(contextGuid);
                            row.LoadData(dr);
                            ret.Add(row);
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is caught first so the general handler below does not log it as an
                // error.
                throw;
            }
            catch (Exception ex)
            {
                // Logged with an empty message template, then rethrown with throw so the caller
                // sees the original stack.
                Serilog.Log.Error(ex, "");
                throw;
            }
            return ret;
        }

        /// <summary>
        /// The row of one code on one device model; with none stored, an object that keeps the code and model
        /// with both kinds at their defaults.
        /// </summary>
        public static async Task<LogonTypeTaradod> GetAsync(string contextGuid, short traficId,
            DeviceModelEnumType device, CancellationToken token = default(CancellationToken))
        {
            // The model is sent as its short value, the same numeric form LoadData reads back from
            // the Model column.
            var rows = await ReadAsync(contextGuid, "dbo.sp_LogonTypeTaradod_SelectRow", cmd =>
            {
                cmd.Parameters.AddWithValue("TraficId", traficId);
                cmd.Parameters.AddWithValue("Model", (short)device);
            }, token);
            // Only the first row is used; for example, code 5 on NP261 with no stored row yields
            // TraficId 5, model NP261 and both kinds at the enum's zero value.
            return rows.Count > 0
                ? rows[0]
                : new LogonTypeTaradod(contextGuid) { TraficId = traficId, enDeviceModel = device };
        }

        /// <summary>
        /// Passes no parameter delegate, so the select-all procedure runs bare.
        /// </summary>
        public static Task<List<LogonTypeTaradod>> GetAllAsync(string contextGuid,
            CancellationToken token = default(CancellationToken))
            => ReadAsync(contextGuid, "dbo.sp_LogonTypeTaradod_SelectAll", null, token);

        /// <summary>
        /// Stores the converted kind of this code on this model.
        /// </summary>
        public async Task<bool> SaveAsync(CancellationToken token = default(CancellationToken))
        {
            // Returns true whenever the update runs without throwing; the affected-row count is
            // not read, so a key with no row still gives true.
            try
            {
                using (SqlConnection cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                using (SqlCommand cmd = new SqlCommand("dbo.sp_LogonTypeTaradod_Update", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("TraficId", TraficId);
                    cmd.Parameters.AddWithValue("Model", (short)enDeviceModel);
                    // Stored as a short, the same numeric form LoadData reads back.
                    cmd.Parameters.AddWithValue("ConvertedTypeTaradod", (short)ConvertedTypeTaradod);
                    await cn.OpenAsync(token);
                    await cmd.ExecuteNonQueryAsync(token);
                    return true;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }
    }
}
