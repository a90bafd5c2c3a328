/*
 * Writes sync log rows for a hash id and reads them back through stored procedures. SyncInfo is
 * turned into text on write and parsed with SyncInformation.FromString on read. Save works on a
 * connection the caller supplies and swallows errors after logging them. GetAllAsync opens its own
 * connection, retries the whole query on failure, and hands each row to LoadDataAsync.
 * Cancellation is checked between steps and is passed upward rather than retried or logged.
 */
using System;
using System.Collections.Generic;
using PacketParser.Entities;
using PacketParser.Entities.Synchronization;
using System.Data.SqlClient;
using System.Data;
using System.Threading.Tasks;
using System.Threading;
using WebHesabDAL;

namespace BridaDor.bussiness
{
    public class ClsSyncLog
    {
        /// <summary>
        /// The connection is used as given and never opened here, so the caller must open it first.
        /// Any failure, including a closed connection, is logged and not rethrown, so the caller
        /// gets no sign that the row was not written.
        /// </summary>
        public static void Save(SyncLog item, int HashId, SqlConnection cn)
        {
            using (JaegerMonitor jaeger = new JaegerMonitor())
            {
                try
                {

                    SqlCommand cmd = new SqlCommand("sp_SyncLog_Insert", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("HashId", HashId);
                    cmd.Parameters.AddWithValue("date", item.Date);
                    // SyncInfo is stored as text, and LoadDataAsync rebuilds it with
                    // SyncInformation.FromString, so these two conversions must stay compatible.
                    cmd.Parameters.AddWithValue("SyncInfo", item.SyncInfo.ToString());
                    cmd.Parameters.AddWithValue("SyncSt", (short)item.SyncStatus);
                    cmd.Parameters.AddWithValue("Ip", item.Ip);
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
        }
        /// <summary>
        /// Returns an empty list when no rows match, but null when every attempt fails. Each
        /// failure waits one second and recurses with tryCount decremented, so the default of 10
        /// gives up to 11 attempts, and only the last failure is logged.
        /// </summary>
        public static async Task<List<SyncLog>> GetAllAsync(long HashId, CancellationToken token, short tryCount = 10)
        {
            using (JaegerMonitor jaeger = new JaegerMonitor())
            {
                List<SyncLog> result = null;
                try
                {
                    token.ThrowIfCancellationRequested();
                    var lst = new List<SyncLog>();
                    using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        var cmd = new SqlCommand("sp_SyncLog_SelectRows", cn);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@HashId", HashId);
                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            token.ThrowIfCancellationRequested();
                            while (dr.Read())
                            {
                                // A row that fails to convert makes LoadDataAsync log and rethrow.
                                // That exception reaches the retry path below, which restarts the
                                // whole query rather than skipping the row.
                                var item = await LoadDataAsync(dr, token);
                                lst.Add(item);
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                    result = lst;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (tryCount > 0)
                    {
                        await Task.Delay(1000);
                        result = await GetAllAsync(HashId, token, --tryCount);
                    }
                    else
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return result;
            }
        }
        private static async Task<SyncLog> LoadDataAsync(SqlDataReader dr, CancellationToken token) 
        {
            try
            {
                var item = new SyncLog();
                token.ThrowIfCancellationRequested();
                item.Date = (DateTime)dr["Date"];
                item.SyncInfo = PacketParser.Entities.SyncInformation.FromString(dr["SyncInfo"].ToString());
                token.ThrowIfCancellationRequested();
                item.SyncStatus = (SyncStatus)(short)dr["SyncSt"];
                token.ThrowIfCancellationRequested();
                return item;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }
    }
}
