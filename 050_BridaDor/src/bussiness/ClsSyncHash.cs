/*
 * Resolves a hash's byte content to an integer id kept in the database, either by inserting it
 * through one stored procedure or by looking it up through another. Both methods share a
 * process-wide dictionary, so a hash already resolved to a positive id skips the database. Both
 * retry failed database calls after a one-second pause, pass cancellation straight to the caller,
 * and log the failure once the retries run out.
 */
using PacketParser.Entities;
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using WebHesabDAL;

namespace BridaDor.bussiness
{
    public static class ClsSyncHash
    {
        /// <summary>
        /// Keyed by the hash's content (as Base64), so a new byte[] with equal content hits the cache.
        /// </summary>
        static ConcurrentDictionary<string, int> HashToId = new ConcurrentDictionary<string, int>();

        /// <summary>
        /// Returns a cached positive id at once; otherwise it runs sp_SyncHash_Insert and reads the
        /// id from the first column of the first row. With the default tryCount of 10 there can be
        /// up to 11 attempts, because each failure calls the method again with the count
        /// decremented until it reaches 0.
        /// </summary>
        public static async Task<int> InsertHashAsync(byte[] HashData, CancellationToken token, short tryCount = 10)
        {
            int ret = 0;
            using (var monitor = new JaegerMonitor("InsertHashAsync"))
            {

                try
                {
                    token.ThrowIfCancellationRequested();
                    // On a miss, TryGetValue leaves ret at 0, so only a positive cached id skips
                    // the database.
                    HashToId.TryGetValue(Convert.ToBase64String(HashData), out ret);
                    if (ret > 0)
                        return ret;
                    token.ThrowIfCancellationRequested();
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_SyncHash_Insert]", cn)
                        {
                            CommandType = System.Data.CommandType.StoredProcedure
                        };
                        cmd.Parameters.AddWithValue("@HashData", HashData);
                        token.ThrowIfCancellationRequested();
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            // The result of Read is not checked: if the procedure returns no row,
                            // reading dr[0] throws and the call takes the retry path.
                            dr.Read();
                            ret = (int)dr[0];
                            dr.Close();
                            cn.Close();
                        }
                    }
                    token.ThrowIfCancellationRequested();
                    // TryAdd keeps the first value stored for a key, so when two calls cache the
                    // same hash, the first one to store it wins.
                    HashToId.TryAdd(Convert.ToBase64String(HashData), ret);
                }
                catch (OperationCanceledException)
                {
                    // Cancellation goes to the caller and is neither retried nor logged.
                    throw;
                }
                catch (System.Exception ex)
                {
                    // Any other exception is retried after a one-second pause until tryCount
                    // reaches 0, then logged; ret is returned as it stood, 0 if no id was read.
                    if (tryCount > 0)
                    {
                        await Task.Delay(1000);
                        return await InsertHashAsync(HashData, token, --tryCount);
                    }
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// Follows the same cache-then-database path as InsertHashAsync, but queries
        /// sp_SyncHash_SelectRowByHash and never creates a row.
        /// </summary>
        public static async Task<int> GetHashIdAsync(byte[] HashData, CancellationToken token, short tryCount = 10)
        {
            int ret = 0;
            using (var monitor = new JaegerMonitor("GetHashIdAsync"))
            {

                try
                {
                    token.ThrowIfCancellationRequested();
                    HashToId.TryGetValue(Convert.ToBase64String(HashData), out ret);
                    if (ret > 0)
                        return ret;

                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_SyncHash_SelectRowByHash]", cn)
                        {
                            CommandType = System.Data.CommandType.StoredProcedure
                        };
                        cmd.Parameters.AddWithValue("@HashData", HashData);
                        token.ThrowIfCancellationRequested();
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            // No row or a NULL first column leaves ret at 0, meaning the hash is
                            // not known.
                            if (dr.Read())
                                if (!(dr[0] is System.DBNull))
                                    ret = (int)dr[0];
                            dr.Close();
                            cn.Close();
                        }
                    }
                    // A 0 is cached as well, yet later lookups still reach the database, since
                    // only positive cached values return early.
                    HashToId.TryAdd(Convert.ToBase64String(HashData), ret);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (System.Exception ex)
                {

                    if (tryCount > 0)
                    {
                        await Task.Delay(1000);
                        return await GetHashIdAsync(HashData, token, --tryCount);
                    }
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    Console.WriteLine(ex);

                }

                return ret;
            }
        }

    }
}
