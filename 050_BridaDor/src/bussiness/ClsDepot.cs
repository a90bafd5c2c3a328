/*
 * Reads and writes depot rows in SQL Server through stored procedures, and sends depot data to a
 * department's live connections. Every read goes through the private reader-based LoadData, which
 * uses the row's serialized copy when it is usable and otherwise fills the entity from the
 * individual columns. Save writes each entity, including its serialized form, over one open
 * connection and sets a server status on it according to the source. SendNotification asks each
 * connection for its last depot sync time, reads the rows for that time through GetAll, and sends
 * them as a read response. A lazily created singleton exposes the class through the interface,
 * whose async members forward to the synchronous static methods.
 */
using PacketParser.Entities;
using Server.Core.Connection;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks.Dataflow;
using WebHesabDAL;

namespace BridaDor.bussiness
{
    public class ClsDepot : Server.Core.IDalDepot
    {
        /// <summary>
        /// Maps the reader's current row and never returns null. If a cast or read fails, the error
        /// is logged and the entity is returned with only the fields set before the failure.
        /// </summary>
        private static WebDepot LoadData(SqlDataReader dr)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                WebDepot entity = new WebDepot();

                try
                {
                    if (dr["SerializedData"] != DBNull.Value && !string.IsNullOrEmpty(dr["SerializedData"].ToString()))
                    {
                        WebDepot serializedEntity = Serializable<WebDepot>.FromString(dr["SerializedData"].ToString());

                        if (serializedEntity != null)
                        {
                            // A serialized copy with Id 0 or below takes the ID column, so a
                            // stored Id of 0 with ID 7 yields 7.
                            if (serializedEntity.Id <= 0) serializedEntity.Id = (short)dr["ID"];
                            // The Guid column always overrides the serialized Guid.
                            serializedEntity.Guid = (Guid)dr["Guid"];
                            // A serialized copy with an empty Name is dropped, and the entity is
                            // rebuilt from the columns below.
                            if (!String.IsNullOrEmpty(serializedEntity.Name)) return serializedEntity;
                        }
                    }

                    // The casts need exact column types: ID must be smallint, and statuse and
                    // Manfi must be bit. A DBNull in any of them throws and lands in the catch.
                    entity.Id = (short)dr["ID"];
                    entity.Name = dr["name"].ToString();
                    entity.Description = dr["description"].ToString();
                    entity.Status = (bool)dr["statuse"];
                    entity.Manfi = (bool)dr["Manfi"];
                    entity.Guid = (Guid)dr["guid"];
                }
                catch (Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return entity;
            }
        }

        /// <summary>
        /// Returns true once every entity is written, or false after logging any other error. There
        /// is no transaction here, so rows written before a failure stay written. An empty list
        /// still opens the connection and returns true.
        /// </summary>
        public static bool Save(short depId, IEnumerable<WebDepot> lstDepots, ENSource source, CancellationToken token)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                string curDepId = "";

                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_Web_Depot_SaveSerializedData]", cn) { CommandType = CommandType.StoredProcedure };
                        cn.Open();

                        foreach (var entity in lstDepots)
                        {
                            // The status is set on the caller's own objects before serialization,
                            // so it ends up both in SerializedData and in the caller's collection.
                            if (source == ENSource.Client)
                                entity.ServerStatus = ServerStatusForClient.ServerToDo;
                            else
                                entity.ServerStatus = ServerStatusForClient.ReadyForSend;

                            // Identifies the row being written, so the error log can name the
                            // entity that failed.
                            curDepId = $"Guid:{entity.Guid}/id:{entity.Id}/Name:{entity.Name}";
                            // Checked before each row: cancelling leaves the earlier rows saved
                            // and skips the rest.
                            token.ThrowIfCancellationRequested();
                            // One command is reused for every row, so the previous row's
                            // parameters must be cleared first.
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("DepID", depId);
                            cmd.Parameters.AddWithValue("ID", entity.Id);
                            cmd.Parameters.AddWithValue("name", entity.Name);
                            cmd.Parameters.AddWithValue("description", entity.Description);
                            cmd.Parameters.AddWithValue("statuse", entity.Status);
                            cmd.Parameters.AddWithValue("Manfi", entity.Manfi);
                            cmd.Parameters.AddWithValue("Guid", entity.Guid);
                            // The serialized form goes to SerializedData, the column the
                            // reader-based LoadData tries first.
                            cmd.Parameters.AddWithValue("SerializedData", entity.ToString(false));
                            cmd.ExecuteNonQuery();
                        }

                        cn.Close();


                        return true;
                    }
                }
                catch (OperationCanceledException)
                {
                    // Rethrown so that cancellation reaches the caller instead of turning into a
                    // false result.
                    throw;
                }
                catch (Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, $"DepId:{depId}/{curDepId}");
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns null when no row matches or on any error. Only the first returned row is read.
        /// </summary>
        public static WebDepot LoadData(short depId, Guid guid)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    WebDepot entity = null;

                    using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                    using (var cmd = new SqlCommand("[sp_WebDepot_SelectRowByGuid]", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@DepId", depId);
                        cmd.Parameters.AddWithValue("@Guid", guid);
                        cn.Open();

                        using (var dr = cmd.ExecuteReader())
                        {
                            if (dr.Read())
                                entity = LoadData(dr);

                            dr.Close();
                            cn.Close();

                            return entity;
                        }
                    }
                }
                catch (Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Same as the Guid lookup, but it selects by numeric Id: null for no row or an error, and
        /// only the first row is used.
        /// </summary>
        public static WebDepot LoadData(short depId, short id)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    WebDepot entity = null;

                    using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                    using (var cmd = new SqlCommand("[sp_WebDepot_SelectRow]", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@DepId", depId);
                        cmd.Parameters.AddWithValue("@Id", id);
                        cn.Open();

                        using (var dr = cmd.ExecuteReader())
                        {
                            if (dr.Read())
                                entity = LoadData(dr);

                            dr.Close();
                            cn.Close();

                            return entity;
                        }
                    }
                }
                catch (Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Callers must tell the outcomes apart: an empty list means no rows, while null means
        /// cancellation or an error. The token is checked only between rows, not while the query
        /// runs.
        /// </summary>
        public static List<WebDepot> GetAll(short depId, DateTime modified, CancellationToken cancellationToken)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                List<WebDepot> lst = new List<WebDepot>();

                using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                using (var cmd = new SqlCommand("[sp_Web_Depot_SelectByModified]", cn) { CommandType = CommandType.StoredProcedure })
                {
                    try
                    {
                        cmd.Parameters.AddWithValue("@DepId", depId);
                        cmd.Parameters.AddWithValue("@Modified", modified);
                        cn.Open();

                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // Cancellation discards the rows read so far and returns null, not
                                // a partial list.
                                if (cancellationToken.IsCancellationRequested)
                                {
                                    cn.Close();
                                    return null;
                                }

                                lst.Add(LoadData(dr));
                            }

                            dr.Close();
                            cn.Close();

                            return lst;
                        }
                    }
                    catch (Exception ex)
                    {
                        PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// The instance member that removes a department's depots in one stored-procedure call.
        /// Returns true on success, or false after logging the error.
        /// </summary>
        public bool DeleteByDepId(short depId)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo rtn = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();

            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    using (SqlCommand cmd = new SqlCommand("sp_WebDepot_DeleteDep", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("DepID", depId);

                        cn.Open();
                        cmd.ExecuteNonQuery();
                        cn.Close();

                        return true;
                    }
                }
                catch (Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return false;
                }
            }
        }

        /// <summary>
        /// Declared async void, so it cannot be awaited. Every exception is therefore caught and
        /// logged here, and a failure stops the remaining connections.
        /// </summary>
        public static async void SendNotification(short departmentId, PacketType type, PacketAction action, List<int> ids, List<Guid> guids)
        {
            using (PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor())
            {
                // Progress marker written to the log on failure. Inside the loop it stays at 4, so
                // it cannot tell which connection failed.
                int line = 1;

                try
                {
                    List<ClsConnectionData> lstConnections = ConnectionManager.Instance.GetConnectionsData(departmentId);
                    line = 2;

                    if (lstConnections == null || lstConnections.Count <= 0) return;

                    line = 3;
                    foreach (ClsConnectionData conn in lstConnections)
                    {
                        line = 4;

                        if (conn == null)
                            continue;

                        // Connections are handled one after another, each awaiting its own sync
                        // info before its query.
                        var syncInfo = await conn.GetSyncInfoAsync();

                        // A missing sync record or depot time falls back to 1900-01-01, the
                        // earliest time passed here. The default token cannot be cancelled, so
                        // GetAll returns null only on error.
                        List<WebDepot> lstRtn = GetAll(departmentId, syncInfo?.Depot ?? new DateTime(1900, 1, 1), default(CancellationToken));

                        // A connection is skipped when the query failed or returned no rows.
                        if (lstRtn == null || lstRtn.Count <= 0) continue;

                        // The send is started without awaiting it, so the loop moves on to the
                        // next connection right away.
                        conn.SendPacketAsync(WebDepot.GenerateReadResponse(lstRtn, false));
                    }
                }
                catch (Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, $"Lile:{line}");
                }
            }
        }

        /// <summary>
        /// The nested class's static constructor makes the runtime create the instance once, on
        /// first use of DepotInstance.
        /// </summary>
        public static ClsDepot DepotInstance => NestedDepot.Instance;
        class NestedDepot { static NestedDepot() {; } internal static readonly ClsDepot Instance = new ClsDepot(); }

        /// <summary>
        /// Interface members forward to the static methods. The save takes no sender hash: its rows
        /// are saved as this class saves them.
        /// </summary>
        async Task<bool> Server.Core.IDalDepot.SaveAsync(short DepId, long hashId, IEnumerable<WebDepot> lst, ENSource source, CancellationToken token) => Save(DepId, lst, source, token);
        /// <summary>
        /// These bodies contain no await, so the work runs synchronously and the task is already
        /// complete when returned. A null result (no row or an error) is passed through as a null
        /// WebDepot.
        /// </summary>
        async Task<WebDepot?> Server.Core.IDalDepot.LoadDataAsync(short depId, short id) => LoadData(depId, id);
        /// <summary>
        /// GetAll's null, from cancellation or an error, comes back as a null sequence, not an
        /// empty one.
        /// </summary>
        async Task<IEnumerable<WebDepot>> Server.Core.IDalDepot.GetAllAsync(short depId, DateTime modified, CancellationToken cancellationToken) => GetAll(depId, modified, cancellationToken);
        // The interface's members in the form it names them (async), over the class's own members above.
        Task<WebDepot?> global::Server.Core.IDalDepot.LoadDataAsync(short DepId, Guid guid) => Task.FromResult<WebDepot?>(LoadData(DepId, guid));
    }
}
