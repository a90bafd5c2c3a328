/*
 * Stores ticket parts in SQL Server through stored procedures and rebuilds them from result rows.
 * Every read path sends each row through the private LoadData(SqlDataReader), which starts from
 * the object stored in the SerializedData column and then overwrites it with the separate columns.
 * Saves run item by item over one shared connection and write both the row and a delivery-status
 * record, whose kind depends on whether the data came from the desktop source. Failures are
 * logged; some methods then rethrow, while others return null, an empty or partial list, or a
 * failed SaveResponse. Callers must check which contract applies.
 */
using PacketParser.Entities;
using PacketParser.EventArgs;
using Server.Core.Connection;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using WebHesabDAL;

namespace BridaDor.Tickets
{
    public class ClsTicketPart : Server.Core.Ticket.IDalTicketPart
    {
        /// <summary>
        /// Builds one WebTicketPart from the reader's current row, so the caller must already have
        /// called Read. The deserialized SerializedData supplies every field the row lacks. Guid,
        /// Name, Desc, Status and a non-null ParentGuid from the columns win over it. An empty or
        /// NULL SerializedData gives a fresh object instead.
        /// </summary>
        private static WebTicketPart LoadData(SqlDataReader dr)
        {
            WebTicketPart retData = null;
            try
            {
                if (dr["SerializedData"] != DBNull.Value && !string.IsNullOrEmpty(dr["SerializedData"].ToString()))
                    retData = Serializable<WebTicketPart>.FromString(dr["SerializedData"].ToString());
                if (retData == null)
                    retData = new WebTicketPart();
                retData.Guid = (Guid)dr["Guid"];

                retData.Name = dr["Name"].ToString();
                // DBNull.Value.ToString() is the empty string, so a NULL ParentGuid is skipped and
                // the value from the serialized data is kept.
                if (dr["ParentGuid"].ToString() != DBNull.Value.ToString())
                    retData.ParentGuid = (Guid)dr["ParentGuid"];
                retData.Desc = dr["Desc"].ToString();
                // The direct cast throws on a NULL Status; the catch below logs and rethrows,
                // which ends the caller's read.
                retData.Status = (bool)dr["Status"];

                // Rows read back are always marked Updated, whatever status was serialized with
                // them.
                retData.ServerStatus = ServerStatusForClient.Updated;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
            return retData;
        }
        /// <summary>
        /// Shared instance, created lazily by the nested holder class the first time this getter
        /// runs.
        /// </summary>
        public static ClsTicketPart TicketPartInstance
        {
            get
            {
                return NestedTicketPart.TicketPartInstance;
            }
        }
        /// <summary>
        /// Reads a single ticket part by Guid. It returns null when no row matches and rethrows any
        /// failure after logging it.
        /// </summary>
        public WebTicketPart LoadData(Guid guid)
        {
            using var instance = new JaegerMonitor();
            try
            {
                WebTicketPart retData = null;
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("sp_TicketPart_SelectRow", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Guid", guid);
                    cn.Open();
                    using var dr = cmd.ExecuteReader();
                    // Only the first row is used, even if the procedure returns more.
                    if (dr.Read())
                        retData = LoadData(dr);
                    dr.Close();
                    cn.Close();
                    return retData;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Saves each non-null item over one open connection and returns one SaveResponse per saved
        /// or failed item, in input order; input [a, null, b] yields two responses. A missing
        /// department or a connection failure is logged, not thrown, so the caller gets an empty or
        /// partial list. Only cancellation escapes.
        /// </summary>
        public async Task<List<SaveResponse>> SaveAsync(short depId, long hashId, List<WebTicketPart> lst, ENSource source, CancellationToken token)
        {
            using var instance = new JaegerMonitor();
            var ret = new List<SaveResponse>();
            try
            {
                token.ThrowIfCancellationRequested();
                var dep = await bussiness.ClsDepartment.DepartmentInstance.LoadDataAsync(depId);
                // This throw lands in the general catch below, so an unknown depId returns an
                // empty list.
                if (dep == null)
                    throw new Exception("DepId is null / Id:" + depId);
                var useOldAndroid = dep.UseOldAndroid;

                using var cn = new SqlConnection(ClsConnection.ConnectionString);
                cn.Open();
                foreach (var item in lst)
                {
                    // Null entries get no response, so the result can be shorter than lst.
                    if (item == null)
                        continue;
                    // Checked before each item, so items already written stay written when
                    // cancellation stops the loop.
                    token.ThrowIfCancellationRequested();
                    ret.Add(await SaveAsync(cn, depId, hashId, item, source));
                }
                cn.Close();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return ret;
        }

        /// <summary>
        /// Writes one item and its delivery record on the caller's open connection. Errors never
        /// escape: they are logged with the item's serialized form and returned as a SaveResponse
        /// with SaveResultStatus false, so the outer loop carries on with the next item.
        /// </summary>
        private async Task<SaveResponse> SaveAsync(SqlConnection cn, Int16 depid, long hashId, WebTicketPart item, ENSource source)
        {
            using var instance = new JaegerMonitor();
            var ret = new SaveResponse();
            try
            {
                var cmd = new SqlCommand("[sp_TicketPart_SaveSerializedData]", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                // Set before serializing, so the stored SerializedData carries this status:
                // GetuidChanged for desktop items, Updated for every other source. LoadData resets
                // it to Updated on reading.
                item.ServerStatus = source == ENSource.Desktop ? ServerStatusForClient.GetuidChanged : ServerStatusForClient.Updated;
                cmd.Parameters.AddWithValue("@Guid", item.Guid);
                cmd.Parameters.AddWithValue("@Name", item?.Name ?? "");
                cmd.Parameters.AddWithValue("@ParentGuid", item.ParentGuid);
                cmd.Parameters.AddWithValue("@Desc", item?.Desc ?? "");
                cmd.Parameters.AddWithValue("@Status", item.Status);
                cmd.Parameters.AddWithValue("@DepID", depid);
                cmd.Parameters.AddWithValue("@SerializedData", item?.ToString(false) ?? "");
                cmd.ExecuteNonQuery();
                // Desktop saves update the delivery info for this Guid directly. Other sources
                // record a delivery status that includes the sender's hashId.
                if (source == ENSource.Desktop)
                    bussiness.CLSEntitiesDeliveryStatus.UpdateDeliveryInfo(depid, cn, item.Guid, EntityPart.TickCts, true, 0, "", "", null);
                else
                {
                    var entityDeliveryStatus = new WebEntitiesDeliveryStatus()
                    {
                        Guid = item.Guid,
                        DepId = depid,
                        SenderHashId = hashId,
                        EntityPart = EntityPart.TickCts
                    };
                    bussiness.CLSEntitiesDeliveryStatus.Save(entityDeliveryStatus, null, cn);
                }

                // The host reference is the connection's host prefix followed by the Guid's string
                // form.
                ret.HostRefrenced = ClsConnection.HostPrefix + item.Guid.ToString();
                ret.RequestRefrencedId = item.Guid;

                ret.Guid = item.Guid;
                ret.Date = DateTime.Now;
                ret.SaveResultStatus = true;
                return ret;
            }
            catch (Exception ex)
            {
                // Relies on item being non-null, which the public SaveAsync ensures by skipping
                // null entries.
                WebErrorLog.ErrorLogInstance.StartLog(ex, item.ToString(false));
                ret.Guid = item.Guid;
                ret.Date = DateTime.Now;
                ret.Message = ex.Message;
                ret.SaveResultStatus = false;
                ret.Shortmessage = ex.Message;
                return ret;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Returns every ticket part in one partition for the connection's HashId and DepId. It
        /// returns null, not an empty list, when the connection's token is cancelled mid-read and
        /// when any error occurs, so callers must treat null as an incomplete result.
        /// </summary>
        public IEnumerable<WebTicketPart> GetAll(Server.Core.Connection.IClsConnectionData connection, short partition)
        {
            using var instance = new JaegerMonitor();
            try
            {
                List<WebTicketPart> lst = new List<WebTicketPart>();
                using var cn = new SqlConnection(ClsConnection.ConnectionString);
                var cmd = new SqlCommand("[sp_TicketPart_SelectByPartition]", cn)
                {
                    CommandType = CommandType.StoredProcedure
                };
                cmd.Parameters.AddWithValue("@HashId", connection.HashId);
                cmd.Parameters.AddWithValue("@DepID", connection.DepId);
                cmd.Parameters.AddWithValue("@PartitionId", partition);
                cn.Open();
                using var dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // Cancellation is checked once per row, and any rows already read are
                    // discarded.
                    if (connection.cancellationToken.IsCancellationRequested)
                    {
                        dr.Close();
                        cn.Close();
                        return null;
                    }
                    lst.Add(LoadData(dr));
                }
                dr.Close();
                cmd.Connection.Close();
                return lst;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }
        /// <summary>
        /// Deletes a row by Guid. It returns true on success and otherwise logs and rethrows, so it
        /// never returns false.
        /// </summary>
        public static bool Delete(Guid guid)
        {
            using var instance = new JaegerMonitor();
            try
            {
                using SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString);
                SqlCommand cmd = new SqlCommand("sp_TicketPart_DeleteRow", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Guid", guid);
                cn.Open();
                cmd.ExecuteNonQuery();
                cn.Close();
                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Lists the partition numbers stored for a department. Cancellation is rethrown; any other
        /// error is logged and the partitions read so far are returned.
        /// </summary>
        public async Task<List<short>> GetPartitionsAsync(Int16 depId, CancellationToken cancellationToken)
        {
            using var instance = new JaegerMonitor();
            var lst = new List<short>();
            try
            {
                using SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString);
                var cmd = new SqlCommand("[sp_TicketPart_SelectPartitions]", cn)
                {
                    CommandType = CommandType.StoredProcedure
                };
                cmd.Parameters.AddWithValue("@DepID", depId);
                await cn.OpenAsync(cancellationToken);
                using var dr = await cmd.ExecuteReaderAsync(cancellationToken);
                while (await dr.ReadAsync(cancellationToken))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    // The direct cast needs the first column to arrive as a 16-bit integer. Any
                    // other type throws and ends the read with a partial list.
                    lst.Add((Int16)dr[0]);
                }
                dr.Close();
                cn.Close();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return lst;
        }
        /// <summary>
        /// Loads the ticket parts the procedure returns for the connection's DepId. Opening and
        /// executing take the connection's token, and a cancellation raised there is rethrown. Once
        /// reading begins, cancellation is checked per row and returns null instead. Other errors
        /// are logged and the rows read so far are returned.
        /// </summary>
        public async Task<List<WebTicketPart>> GetallFromClients_ListForServerAsync(Server.Core.Connection.IClsConnectionData connection)
        {
            using var instance = new JaegerMonitor();
            var lst = new List<WebTicketPart>();
            try
            {
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    var cmd = new SqlCommand("sp_TicketPart_SelectAll_FromClients_ListForServer", cn);
                    cmd.Parameters.AddWithValue("@DepID", connection.DepId);
                    cmd.CommandType = CommandType.StoredProcedure;
                    await cn.OpenAsync(connection.cancellationToken);
                    using var dr = await cmd.ExecuteReaderAsync(connection.cancellationToken);
                    // ReadAsync gets no token, so cancellation during reading is seen only by the
                    // check below.
                    while (await dr.ReadAsync(CancellationToken.None))
                    {
                        if (connection.cancellationToken.IsCancellationRequested)
                        {
                            dr.Close();
                            cn.Close();
                            return null;
                        }
                        lst.Add(LoadData(dr));
                    }
                    dr.Close();
                    cn.Close();
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return lst;
        }

        /// <summary>
        /// Holder for the lazy singleton. Its explicit static constructor keeps the runtime from
        /// initializing the field before the class is first used.
        /// </summary>
        private class NestedTicketPart
        {
            static NestedTicketPart() { }
            internal static readonly ClsTicketPart TicketPartInstance = new ClsTicketPart();

        }
        // The interface's members in the form it names them (async), over the class's own members above.
        Task<IEnumerable<WebTicketPart>> global::Server.Core.Ticket.IDalTicketPart.GetAllAsync(IClsConnectionData connection, short partition) => Task.FromResult<IEnumerable<WebTicketPart>>(GetAll(connection, partition));
        /// <summary>
        /// Both wrappers run the synchronous method before the task exists, so exceptions that
        /// LoadData rethrows surface from this call itself, not from the returned task.
        /// </summary>
        Task<WebTicketPart> global::Server.Core.Ticket.IDalTicketPart.LoadDataAsync(System.Guid guid) => Task.FromResult<WebTicketPart>(LoadData(guid));
    }
}
