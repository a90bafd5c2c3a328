/*
 * Copies depot rows from the SQL Server table Products_anbar into the business layer, and offers
 * lookups between a depot's short id and its Guid. SaveOnAccountingV5 gets rows from
 * list_Server_DepotAsync, which builds each WebDepot with LoadData. It then forces Manfi on, makes
 * the names unique, records each Guid in the caller's list, and maps and saves the batch. The step
 * reports through the shared TransferSqquestAggregator and completes the Depot task source in its
 * finally block, so steps waiting on that task go on after success, failure or skip. GetGuidDepot
 * keeps a static cache shared across calls and threads, while the other lookups query each time.
 */
using JallaLio.AssistanceClasses;
using EntityCache;
using EntityCache.Business;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SolraTix
{

    public class clsDepot
    {
        /// <summary>
        /// Process-wide map from depot id to Guid, filled by GetGuidDepot. Only non-empty Guids are
        /// stored, and no code here clears it, so a cached Guid lasts for the life of the process.
        /// </summary>
        static ConcurrentDictionary<short, Guid> dic_depot = new ConcurrentDictionary<short, Guid>();

        /// <summary>
        /// Runs the depot step. If sett.Depot is already true, the step is skipped and reported as
        /// a success. Errors are caught, placed in the returned info and reported to transferwaiter
        /// rather than thrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid,
                                                                           EnSystem system,
                                                                           string connectionString,
                                                                           TransferSqquestAggregator transferwaiter,
                                                                           List<Guid> depotStatusList,
                                                                           TransferSettings sett)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                using JaegerMonitor monitor = new JaegerMonitor();
                // On the skip path ret is new and has no error, so the Depot task completes with
                // true. The finally block still runs after this return, and its TrySetResult then
                // does nothing because the task is already set.
                if (sett.Depot)
                {
                    transferwaiter.Depot.TaskStatus.TrySetResult(!ret.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(ret);
                    return ret;
                }
                transferwaiter.AddProductInformation("شروع عملیات انتقال انبارها");

                // A cutoff twenty years back makes the Modified filter take in practically every
                // row. The default token means the read can't be cancelled. A missing table yields
                // null here.
                List<WebDepot> d = await list_Server_DepotAsync(DateTime.Now.AddYears(-20), default, connectionString);

                if (d != null && d.Any())
                {
                    foreach (var item in d)
                    {
                        if (!item.Manfi)
                        {
                            // Every imported depot ends with Manfi true, whatever the source
                            // column held.
                            item.Manfi = true;
                        }
                        int a = 0;
                        string name = item.Name;
                        // Each loop appends _1, _2, and so on to the item's original name until no
                        // row with a different Guid has that name. Example with three rows named
                        // A: the first becomes A_1, the second tries A_1, which is taken, then
                        // becomes A_2, and the third keeps A because no other row is still named
                        // A.
                        while (d.Any(p => p.Name == item.Name && p.Guid != item.Guid))
                        {
                            item.Name = $"{name}_{++a}";
                        }
                        // Guids are added to the caller's list before the save, so they are listed
                        // even if the save later fails.
                        depotStatusList.Add(item.Guid);
                    }
                }
                var cusBusiness = await DepotMapper.Instance.MapListAsync(contextGuid, d);
                ret.AddReturnedValue(await DepotBusiness.SaveRangeAsync(system, cusBusiness, false));

                // On a save error this returns at once; the finally block still records the
                // failure and completes the task.
                if (ret.HasError)
                {
                    transferwaiter.AddProductError("خطا در ذخیره انبارها " + ret.GetErrorMessage());
                    return ret;
                }
                // cusBusiness may be null, for example when no rows were read, and then the count
                // reported is 0.
                transferwaiter.AddProductSuccess($"پایان عملیات انتقال انبارها با انتقال {cusBusiness?.Count ?? 0} انبار");
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
                transferwaiter.AddProductError("خطا در انتقال انبارها " + ex.Message);
            }
            finally
            {
                // Storing success in sett makes a later run with the same settings skip this step.
                // The task is then completed so that dependent steps awaiting it are released.
                sett.Depot = !ret.HasError;
                transferwaiter.Depot.TaskStatus.TrySetResult(!ret.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(ret);
            }
            return ret;
        }


        #region Helper

        /// <summary>
        /// Returns null when the table is missing or on thread abort. Any other error is logged and
        /// rethrown. Cancellation is rethrown.
        /// </summary>
        public static async Task<List<WebDepot>> list_Server_DepotAsync(DateTime date, CancellationToken token, string connectionString)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                // An empty result from the schema lookup is taken to mean the table doesn't exist,
                // and the method returns null instead of running the query.
                var ss = await SqlServerTableInformation.GetAllAsync(connectionString, "Products_anbar");

                if (ss == null || !ss.Any())
                {
                    return null;
                }
                List<WebDepot> lst = new List<WebDepot>();

                // The connection is not in a using block. It is closed explicitly after the rows
                // are read.
                SqlConnection con = new SqlConnection(connectionString);
                using (SqlCommand cmd = new SqlCommand("SELECT * FROM Products_anbar where Modified>=@Date", con))
                {
                    cmd.Parameters.AddWithValue("@Date", date);
                    con.Open();
                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // Cancellation is checked once per row. The resulting
                            // OperationCanceledException reaches the first catch below and is
                            // rethrown without being logged.
                            token.ThrowIfCancellationRequested();
                            lst.Add(LoadData(dr));
                        }
                        dr.Close();
                        con.Close();
                        return lst;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (ThreadAbortException)
            {
                return null;
            }
            catch (Exception ex)
            {
                Exception exc = ex;
                Log.Error(exc, "");
                throw;
            }
        }
        /// <summary>
        /// A failed column cast is logged and rethrown, so the step reports it.
        /// </summary>
        static WebDepot LoadData(SqlDataReader dr)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            // The casts need exact SQL types: ID smallint, Manfi and statuse bit, Guid
            // uniqueidentifier. A NULL in any of these fails the cast. For description and name,
            // DBNull.ToString gives an empty string.
            WebDepot tmp = null;
            try
            {
                tmp = new WebDepot
                {
                    Id = (short)dr["ID"],
                    Description = dr["description"].ToString(),
                    Manfi = (bool)dr["Manfi"],
                    Name = dr["name"].ToString(),
                    Status = (bool)dr["statuse"],
                    Guid = (Guid)dr["Guid"],
                };

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return tmp;
        }

        /// <summary>
        /// Returns the depot's Guid, or Guid.Empty if no row matches, the column is NULL, or any
        /// error occurs. Errors are logged, not thrown. A cached value is served first, without a
        /// database query.
        /// </summary>
        public static Guid GetGuidDepot(short id, string connectionString)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            Guid result = Guid.Empty;
            try
            {
                // Only a non-empty cached value is returned, so an id never seen before goes to
                // the database.
                if (dic_depot.TryGetValue(id, out var g) && g != Guid.Empty)
                {
                    return g;
                }
                using (SqlConnection conn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("Select [Guid] from Products_anbar where id=@id", conn))
                    {
                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.Parameters.AddWithValue("@id", id);
                        conn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            if (dr.Read())
                            {
                                if (dr["Guid"] != DBNull.Value)
                                {
                                    result = (Guid)dr["Guid"];
                                }

                            }
                            dr.Close();
                            conn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Exception exc = ex;
                Log.Error(exc, "");
            }
            // Only successful lookups are cached. Removing before adding replaces any entry
            // already held for this id.
            if (result != Guid.Empty)
            {
                dic_depot.TryRemove(id, out Guid _);
                dic_depot.TryAdd(id, result);
            }
            return result;
        }

        /// <summary>
        /// Returns the depot's short id for a Guid, or 0 when there is no match, the column is
        /// NULL, or an error occurs (logged, not thrown). The Id column has to be smallint for the
        /// cast to work. Results are not cached.
        /// </summary>
        public static short GetDepotIdFromDepotGuid(Guid depotGuid, string connectionString)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            short res = 0;
            try
            {
                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("Select [Id] from Products_anbar where [Guid]=@Guid", con) { CommandType = System.Data.CommandType.Text })
                    {
                        cmd.Parameters.AddWithValue("@Guid", depotGuid);
                        con.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            if (dr.Read())
                            {
                                if (dr["Id"] != DBNull.Value)
                                {
                                    res = (short)dr["Id"];
                                }

                            }
                            dr.Close();
                            con.Close();
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Exception exc = ex;
                Log.Error(exc, "");
            }
            return res;
        }

        /// <summary>
        /// Runs on the caller's transaction and its connection, while the table-existence check
        /// uses sqlConnectionString on its own. With no ORDER BY, SQL Server decides which row
        /// top(1) returns. Any failure is logged and turns into Guid.Empty.
        /// </summary>
        public static async Task<Guid> GetTopDepotGuidAsync(string sqlConnectionString, SqlTransaction tr)
        {
            try
            {
                var ss = await SqlServerTableInformation.GetAllAsync(sqlConnectionString, "Products_anbar");

                if (ss == null || !ss.Any())
                {
                    return Guid.Empty;
                }

                object r = new SqlCommand("Select top(1) [Guid] from Products_anbar", tr.Connection, tr)
                {
                    CommandType = System.Data.CommandType.Text,
                }.ExecuteScalar();
                // An empty table makes ExecuteScalar return null. r.ToString() then throws, and
                // the catch below turns that into Guid.Empty.
                if (string.IsNullOrEmpty(r.ToString()))
                {
                    return Guid.Empty;
                }
                // A value that won't parse leaves ret as Guid.Empty.
                Guid.TryParse(r.ToString(), out Guid ret);
                return ret;
            }
            catch (Exception ex)
            {
                Exception exc = ex;
                Log.Error(exc, "");
            }
            return Guid.Empty;
        }
        /// <summary>
        /// Opens a connection and transaction of its own only to run the overload above. The query
        /// only reads, so rolling back afterwards changes nothing in the data.
        /// </summary>
        public static async Task<Guid> GetTopDepotGuidAsync(string connectionString)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    cn.Open();
                    using (var tr = cn.BeginTransaction())
                    {
                        Guid gu = await GetTopDepotGuidAsync(connectionString, tr);
                        tr.Rollback();
                        cn.Close();
                        return gu;
                    }

                }
            }
            catch (Exception ex)
            {
                Exception exc = ex;
                Log.Error(exc, "");
            }
            return Guid.Empty;
        }


        #endregion
    }
}
