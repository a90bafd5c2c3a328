/*
 * Stores per-department name/value application settings in the Web_ApplicationSetting table and
 * serves them through one shared instance reached by ApplicationSettingInstance. Single names are
 * read through the select stored procedure, and changes are read with a query filtered on
 * Modified. Batches are written through the save stored procedure inside one transaction per
 * batch. The AccGlobalSettings text is kept per department in a static cache, and saving drops
 * that entry so the next read reloads it. SendNotificationAsync pushes to each connection of a
 * department the rows changed since that connection's recorded setting sync time.
 */
using Nito.AsyncEx;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Server.Core.Connection;
using Server.Core.Connection.Dal;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WebHesabDAL;

namespace BridaDor.bussiness
{
    public class CLSApplicationSetting : Server.Core.IDalApplicationSettings
    {
        /// <summary>
        /// Callers share the one instance built by NestedApplicationSetting.
        /// </summary>
        public static CLSApplicationSetting ApplicationSettingInstance { get { return NestedApplicationSetting.ApplicationSettingInstance; } }

        /// <summary>
        /// Returns the row for one name in one department, or null when no row matches or any step
        /// throws. Errors are logged with the last step reached and the arguments rather than
        /// rethrown. Only the first row the procedure returns is read.
        /// </summary>
        public async Task<WebApplicationSetting> LoadDataAsync(short depId, string name)
        {
            using var monitor = new JaegerMonitor();
            WebApplicationSetting ret = null;
            // Step marker written into the error log so a failure can be placed; for example, a
            // failure inside OpenAsync is logged as Line:6 followed by the department and name.
            int line = 0;
            try
            {

                line = 1;
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    line = 2;
                    using (SqlCommand cmd = new SqlCommand("sp_Web_ApplicationSetting_SelectRow", cn))
                    {
                        line = 3;
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        line = 4;
                        cmd.Parameters.AddWithValue("Name", name);
                        line = 5;
                        cmd.Parameters.AddWithValue("DepID", depId);
                        line = 6;
                        await cn.OpenAsync();
                        line = 7;
                        using (var dr = await cmd.ExecuteReaderAsync())
                        {
                            line = 8;
                            if (dr.Read())
                            {
                                line = 9;
                                ret = LoadData(dr);
                                line = 10;
                            }
                            line = 11;
                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}//depId:{depId}//name:{name}");
                return null;
            }

            return ret;
        }

        /// <summary>
        /// Maps the Name and val columns of the current reader row. On a failure it logs the step
        /// reached and returns null instead of throwing, so the caller receives null for that row.
        /// </summary>
        private WebApplicationSetting LoadData(SqlDataReader dr)
        {
            WebApplicationSetting item = new WebApplicationSetting();
            int line = 0;
            try
            {
                line = 1;
                item.Name = dr["Name"].ToString();
                line = 2;
                item.Val = dr["val"].ToString();


            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                return null;
            }
            return item;
        }

        /// <summary>
        /// Cache of the raw AccGlobalSettings text per department; a null value is not cached, so a
        /// department without the row is queried again on the next read.
        /// </summary>
        private static ConcurrentDictionary<short, string> _dicAccGlobalSettings = new ConcurrentDictionary<short, string>();

        /// <summary>
        /// Time of the most recent per-row save for each department, set by the private SaveAsync
        /// to DateTime.Now, which is local time.
        /// </summary>
        private static ConcurrentDictionary<short, DateTime> _dicIsModifiedDepartmentData = new ConcurrentDictionary<short, DateTime>();

        /// <summary>
        /// Writes one setting through the save procedure on the transaction's own connection. The
        /// caller must pass a transaction on an open connection and does the commit or rollback
        /// itself.
        /// </summary>
        private async Task<bool> SaveAsync(IApplicationSetting item, short depId, SqlTransaction tr)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var cmd = new SqlCommand("sp_Web_ApplicationSetting_Save", tr.Connection, tr);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@Name", item.Name);
                cmd.Parameters.AddWithValue("@val", item.Val);
                cmd.Parameters.AddWithValue("@DepID", depId);

                await cmd.ExecuteNonQueryAsync();
                DateTime temp;
                // Remove and then add replaces any earlier timestamp with the latest save time;
                // TryAdd alone would leave an existing entry unchanged.
                _dicIsModifiedDepartmentData.TryRemove(depId, out temp);
                _dicIsModifiedDepartmentData.TryAdd(depId, DateTime.Now);
                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Returns the department's rows whose Modified is at or after lastModified, so a row
        /// stamped exactly at that time comes back again. Cancellation does not throw: before the
        /// connection opens it yields null, and once reading has begun it yields the rows read so
        /// far.
        /// </summary>
        public async Task<List<WebApplicationSetting>> GetAllAsync(short departmentId,DateTime lastModified, CancellationToken cancellationToken)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var list = new List<WebApplicationSetting>();
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    var cmd = new SqlCommand(string.Empty, cn);
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.CommandText = @"select Name,val,Modified from [Web_ApplicationSetting] where DepID=@DepID and Modified>=@Modified";
                    cmd.Parameters.AddWithValue("@DepID", departmentId);
                    cmd.Parameters.AddWithValue("@Modified", lastModified);
                    if (cancellationToken.IsCancellationRequested)
                        return null;
                    await cn.OpenAsync();
                    using (var dr = await cmd.ExecuteReaderAsync())
                    {

                        while (dr.Read())
                        {
                            if (cancellationToken.IsCancellationRequested)
                            {
                                cn.Close();
                                return list;
                            }
                            list.Add(LoadData(dr));
                        }
                        cmd.Connection.Close();
                        return list;
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Removes every setting row of the department in one statement. The AccGlobalSettings
        /// cache is not touched here, so a cached value stays until a save drops it.
        /// </summary>
        public async Task<bool> DeleteByDepIDAsync(short depId)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    var cmd = new SqlCommand("delete from Web_ApplicationSetting where DepID=@DepId", cn);
                    cmd.CommandType = System.Data.CommandType.Text;
                    cmd.Parameters.AddWithValue("DepId", depId);
                    await cn.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                    cn.Close();
                    return true;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// On a cache hit the stored text is parsed again on each call, so each caller gets its own
        /// AccGlobalSettings object. On a miss, the row named AccGlobalSettings is loaded through
        /// LoadDataAsync and then parsed.
        /// </summary>
        public async Task<AccGlobalSettings> GetAccGlobalSettingsAsync(short depId)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                string temp;
                if (_dicAccGlobalSettings.TryGetValue(depId, out temp))
                {
                    var ret = AccGlobalSettings.FromString(temp);
                    return ret;
                }
                var res = await LoadDataAsync(depId, "AccGlobalSettings");
                temp = res?.Val;
                if (res != null)
                    _dicAccGlobalSettings.TryAdd(depId, temp);
                return AccGlobalSettings.FromString(temp);
            }
            catch (Exception ex)
            {
                // Any failure, including one inside FromString, is logged and the caller gets
                // null.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Holds the single instance. The explicit static constructor, though empty, keeps the
        /// runtime from initializing the field early, so the instance is built when
        /// ApplicationSettingInstance is first read.
        /// </summary>
        private class NestedApplicationSetting
        {
            static NestedApplicationSetting()
            {

            }

            internal static readonly CLSApplicationSetting ApplicationSettingInstance = new CLSApplicationSetting();

        }
        /// <summary>
        /// For each connection of the department, reads its sync info and queries the settings
        /// modified since its Setting time. A read response is sent only when that query returns
        /// rows. The token passed is never cancelled, so each query returns its full result.
        /// Exceptions are logged and not rethrown, so a failure on one connection ends the loop for
        /// the rest.
        /// </summary>
        public async Task SendNotificationAsync(short departmentId, PacketType type, PacketAction action, List<int> ids, List<Guid> guids)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var list = ConnectionManager.Instance.GetConnectionsData(departmentId);
                if (list?.Count <= 0)
                    return;
                foreach (var item in list)
                {
                    var info = await item.GetSyncInfoAsync();
                    var syncInfo = info;
                    var res = await GetAllAsync(departmentId,syncInfo.Setting, new CancellationToken());
                    if (res == null || res.Count <= 0)
                        continue;
                    await item.SendPacketAsync(WebApplicationSetting.GenerateReadResponse(res));
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Saves the batch in one transaction: each row goes through the private SaveAsync,
        /// cancellation is checked before each row, and the commit happens only after every row
        /// succeeds. A null list returns false without touching the database.
        /// </summary>
        public async Task<bool> SaveAsync(short DepId, List<WebApplicationSetting> lst, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            SqlTransaction tr = null;
            try
            {
                if (lst == null)
                    return false;
                string temp;
                // The cache entry is dropped before writing and again after commit, so a value
                // cached by a read during the save is not kept.
                _dicAccGlobalSettings.TryRemove(DepId, out temp);
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    await cn.OpenAsync(token);
                    tr = cn.BeginTransaction();

                    foreach (var item in lst)
                    {
                        token.ThrowIfCancellationRequested();
                        await SaveAsync(item, DepId, tr);
                    }
                    tr.Commit();
                    _dicAccGlobalSettings.TryRemove(DepId, out temp);
                    cn.Close();

                    return true;
                }
            }
            catch (OperationCanceledException)
            {
                // A failure during rollback is ignored so that the cancellation itself is what
                // propagates.
                try
                {
                    tr?.Rollback();
                }
                catch
                {
                }
                throw;
            }
            catch (Exception ex)
            {
                // A failure during rollback is ignored so that the original error is what gets
                // logged and rethrown.
                try
                {
                    tr?.Rollback();
                }
                catch
                {
                }
                WebErrorLog.ErrorLogInstance.StartLog(ex);

                throw;
            }
        }

    }
}
