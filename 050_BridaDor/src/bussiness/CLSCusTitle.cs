/*
 * Stores and reads customer-title records (WebCusTitle) per department in SQL Server, and pushes
 * changed titles to a department's live connections. Reads go through stored procedures, and each
 * returned row is turned into an entity by LoadDataAsync, which prefers the row's serialized text
 * over its plain columns. Batch writes open one connection and pass each item to the private
 * SaveAsync, which retries on failure and records delivery status. SendNotification joins both
 * sides: it asks each connection for its last sync time and sends it the titles that GetAll
 * returns. One shared instance is exposed through CusTitleInstance.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Server.Core.Connection;
using Server.Core.Connection.Dal;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using WebHesabDAL;

namespace BridaDor.bussiness
{
    public class CLSCusTitle : Server.Core.IDalCusTitle
    {
        /// <summary>
        /// Builds one WebCusTitle from the reader's current row, so the caller must already have
        /// advanced the reader with Read or ReadAsync. If SerializedData deserializes to an entity
        /// with a non-empty Name, that entity is returned. Otherwise the ID, name and Guid columns
        /// are written onto the deserialized or new entity.
        /// </summary>
        private async Task<WebCusTitle> LoadDataAsync(SqlDataReader dr)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                WebCusTitle ret = new WebCusTitle();
                try
                {
                    if (dr["SerializedData"] != DBNull.Value && !string.IsNullOrEmpty(dr["SerializedData"].ToString()))
                    {
                        ret = WebCusTitle.FromString(dr["SerializedData"].ToString()) ?? new WebCusTitle();
                        if (ret != null)
                        {
                            // The serialized Id is kept unless it is zero or negative. For
                            // example, serialized Id 0 with column ID 7 gives 7, while serialized
                            // Id 5 stays 5 whatever the column holds.
                            if (ret.Id <= 0)
                                ret.Id = (short)dr["ID"];

                            // Returning here still runs the finally block, so a deserialized
                            // entity also has its ServerStatus normalized.
                            if (!string.IsNullOrEmpty(ret.Name))
                                return ret;
                        }
                    }

                    // Unboxing with (short) and (Guid) needs the columns to hold exactly those
                    // types; any other type, or DBNull, throws InvalidCastException, which is
                    // logged and rethrown below.
                    ret.Id = (short)dr["ID"];
                    ret.Name = dr["name"].ToString();

                    ret.Guid = (Guid)dr["Guid"];
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // Any status other than the three listed becomes ConfirmedByServer, so every
                    // entity leaves this method in one of those three states.
                    if (ret != null && ret.ServerStatus != ServerStatusForClient.ConfirmedByServer && ret.ServerStatus != ServerStatusForClient.ConfirmedByReceiver
                                                                                              && ret.ServerStatus != ServerStatusForClient.ModifiedFromClient)
                        ret.ServerStatus = ServerStatusForClient.ConfirmedByServer;
                }
                return ret;
            }
        }

        public async Task<bool> SaveAsync(short DepId, IEnumerable<ICusTitle> lst, CancellationToken token)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // With a null list the lifted comparison is false, so null and empty lists
                    // both return true without opening a connection.
                    if (lst?.Count() > 0)
                    {
                        using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                        {
                            cn.Open();
                            foreach (var e in lst)
                            {
                                WebCusTitle item = (WebCusTitle)e;
                                token.ThrowIfCancellationRequested();
                            }
                            cn.Close();

                        }
                    }

                    return true;
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is rethrown without logging, so only other failures reach the
                    // error log.
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "SaveAsync(short DepId, IEnumerable<ICusTitle> lst, CancellationToken token)");
                    throw;
                }   
            }
        }


        /// <summary>
        /// Saves one title over a connection that the caller has already opened and still owns;
        /// this method never opens or closes cn. Once its retries run out it does not throw, and
        /// instead returns a SaveResponse with SaveResultStatus false and the exception message.
        /// </summary>
        private async static Task<SaveResponse> SaveAsync(SqlConnection cn, short depid, long hashid, ENSource source, WebCusTitle item
                                                                  , short tryCount = 10)
        {
            using (var monitor = new JaegerMonitor())
            {
                SaveResponse ret = new SaveResponse();

                try
                {

                    // The status is set before serialization, so the stored serialized text
                    // carries it. Both values pass through LoadDataAsync's normalization
                    // unchanged.
                    if (source == ENSource.Server)
                        item.ServerStatus = ServerStatusForClient.ConfirmedByReceiver;
                    else
                        item.ServerStatus = ServerStatusForClient.ConfirmedByServer;

                    SqlCommand cmd = new SqlCommand("[sp_Web_CusTitle_SaveSerializedData]", cn);
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.AddWithValue("@ID", item.Id);

                    cmd.Parameters.AddWithValue("@DepID", depid);
                    cmd.Parameters.AddWithValue("@Name", item.Name);

                    cmd.Parameters.AddWithValue("@ST", item.Status);

                    cmd.Parameters.AddWithValue("@Guid", item.Guid);
                    // This serialized text is what LoadDataAsync later parses with FromString, and
                    // it takes precedence there over the name and ID columns.
                    cmd.Parameters.AddWithValue("SerializedData", item.ToString(false));

                    await cmd.ExecuteNonQueryAsync();

                    // Server-sourced items update the existing delivery info for this Guid. Other
                    // sources save a new delivery-status record that carries the sender's hash id.
                    // Both paths use EntityPart.UserGroup.
                    if (source == ENSource.Server)
                        CLSEntitiesDeliveryStatus.UpdateDeliveryInfo(depid, cn, item.Guid, EntityPart.UserGroup, true);
                    else
                    {
                        WebEntitiesDeliveryStatus test = new WebEntitiesDeliveryStatus()
                        {
                            Guid = item.Guid,
                            DepId = depid,
                            SenderHashId = hashid,
                            EntityPart = EntityPart.UserGroup
                        };

                        CLSEntitiesDeliveryStatus.Save(test, null, cn);

                        test = null;
                    }

                    // This yields HostPrefix, a space and then the Guid. ReferencedId is always 0
                    // on success.
                    ret.HostRefrenced = $"{ClsConnection.HostPrefix} {item.Guid}";
                    ret.ReferencedId = 0;
                    ret.Guid = item.Guid;
                    ret.Date = DateTime.Now;
                    ret.SaveResultStatus = true;
                }
                catch (Exception ex)
                {
                    // Each failure waits one second and recurses with tryCount minus 1. With the
                    // default of 10, the whole body (stored procedure plus delivery write) runs up
                    // to 11 times, with about 10 seconds of waiting, before the failure branch is
                    // reached.
                    if (tryCount > 0)
                    {
                        await Task.Delay(1000);
                        return await SaveAsync(cn, depid, hashid, source, item, (short)(tryCount - 1));
                    }
                    // Only the final failure is logged; earlier failed attempts leave no log
                    // entry.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"SaveAsync(SqlConnection cn, short depid={depid}, int hashid, ENSource source, WebCusTitle item={Json.ToStringJson(item, false)}, short tryCount = 10)");
                    ret.Guid = item.Guid;
                    ret.Date = DateTime.Now;
                    ret.Message = ex.Message;
                    ret.SaveResultStatus = false;
                    ret.Shortmessage = ex.Message;
                }

                return ret;
            }

        }

        /// <summary>
        /// Returns one entity per row that the stored procedure yields for the department and
        /// Modified value, each built by LoadDataAsync. Cancellation is polled before each row and
        /// returns null rather than throwing, so callers must check for null as well as for an
        /// empty list.
        /// </summary>
        public async Task<List<WebCusTitle>> GetAll(short DepId, DateTime Modified, CancellationToken cancellationToken)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    List<WebCusTitle> list = new List<WebCusTitle>();
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Web_CusTitle_SelectByModified", cn) { CommandType = CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("@DepID", DepId);
                        cmd.Parameters.AddWithValue("@Modified", Modified);
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // On cancellation the rows read so far are discarded along with
                                // the list.
                                if (cancellationToken.IsCancellationRequested)
                                {
                                    cn.Close();
                                    return null;
                                }

                                // The row is built only after the cancellation check, so a row
                                // that has been read but not yet loaded is dropped when
                                // cancellation arrives.
                                list.Add(await LoadDataAsync(dr));
                            }
                            dr.Close();
                            cn.Close();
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
        }

        /// <summary>
        /// Returns null when no row matches. Only the first row is read, even if the procedure
        /// returns more.
        /// </summary>
        public async Task<WebCusTitle> GetAsync(short DepId, short Id)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    WebCusTitle ret = null;
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        using (SqlCommand cmd = new SqlCommand("sp_Web_CusTitle_SelectRow", cn) { CommandType = CommandType.StoredProcedure })
                        {
                            cmd.Parameters.AddWithValue("@DepID", DepId);
                            cmd.Parameters.AddWithValue("@Id", Id);
                            await cn.OpenAsync();
                            using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                            {
                                if (await dr.ReadAsync())
                                    ret = await LoadDataAsync(dr);
                                cn.Close();
                                return ret;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Works the same as the Id overload but looks the row up by Guid, through its own stored
        /// procedure.
        /// </summary>
        public async Task<WebCusTitle> GetAsync(short DepId, Guid guid)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    WebCusTitle ret = null;
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        using (SqlCommand cmd = new SqlCommand("sp_Web_CusTitle_SelectRowByGuid", cn) { CommandType = CommandType.StoredProcedure })
                        {
                            cmd.Parameters.AddWithValue("@DepID", DepId);
                            cmd.Parameters.AddWithValue("@guid", guid);
                            await cn.OpenAsync();
                            using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                            {
                                if (await dr.ReadAsync())
                                    ret = await LoadDataAsync(dr);
                                cn.Close();
                                return ret;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Unlike the other methods, failures are logged and reported as false instead of rethrown.
        /// A true result means the delete ran, whatever the number of rows removed.
        /// </summary>
        public bool DeleteByDepID(short DepID)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("delete from Web_CusTitle where DepID=@DepId", cn);
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.AddWithValue("@DepId", DepID);
                        cn.Open();
                        cmd.ExecuteNonQuery();
                        cn.Close();
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return false;
                }
            }
        }


        /// <summary>
        /// Sends changed titles to every live connection of the department. Each connection gets
        /// the titles selected with its own CustomerTitle sync time, so different connections may
        /// receive different lists. With no connections it returns an error result. An exception
        /// logs, marks the result as InnerException and stops the loop, so any remaining
        /// connections are not notified.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendNotification(short DepartmentId, PacketType Type, PacketAction action, List<int> ids, List<Guid> guids)
        {
            using (var monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo retunedData = new ReturnedSaveFuncInfo();
                try
                {

                    var lstConnection = ConnectionManager.Instance.GetConnectionsData(DepartmentId);

                    if (lstConnection == null || lstConnection?.Count <= 0)
                    {
                        // The result carries the error; nothing is thrown to the caller.
                        return retunedData.AddError("Error In DataBase");
                    }

                    foreach (var connection in lstConnection)
                    {
                        // Null entries in the connection list are skipped, not treated as errors.
                        if (connection != null)
                        {
                            // Get Latest Sync Information
                            SyncInformation data = await connection.GetSyncInfoAsync();

                            // Get modified customer titles
                            List<WebCusTitle> newItems = await GetAll(DepartmentId, data.CustomerTitle, new CancellationToken());
                            // A null or empty change list skips this connection, so the
                            // remaining connections still receive their changes.
                            if (newItems == null || newItems?.Count <= 0)
                            {
                                continue;
                            }

                            // The token passed to GetAll above is never cancelled, so newItems is
                            // null only if GetAll returns null for another reason. This send uses
                            // the highest priority.
                            await connection?.SendPacketAsync(WebCusTitle.GenerateReadResponse(newItems, false), Priority.Highest);
                        }
                    }
                    return retunedData;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);

                    // The exception is logged above, and the caller sees only the InnerException
                    // state.
                    retunedData.AddReturnedValue(retunedData, ReturnedState.InnerException);
                    return retunedData;
                }
            }
        }


        /// <summary>
        /// Saves a batch over one shared connection and returns one SaveResponse per non-null item,
        /// in list order. The per-item save catches its own errors, so a failing item shows up as
        /// SaveResultStatus false and does not stop the batch. Exceptions reaching the catches here
        /// come from opening the connection, from a null list in the foreach, or from cancellation.
        /// </summary>
        public async Task<List<SaveResponse>> SaveAsync(short DepId, long hashId, ENSource source, List<WebCusTitle> lst, CancellationToken token)
        {
            using (var monitor = new JaegerMonitor())
            {
                List<SaveResponse> ret = new List<SaveResponse>();

                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        await cn.OpenAsync(token);

                        foreach (var item in lst)
                        {
                            if (item == null)
                                continue;

                            // Cancellation is checked between items. Items already saved stay in
                            // the database, but the partial response list is lost because the
                            // exception propagates.
                            token.ThrowIfCancellationRequested();

                            ret.Add(await SaveAsync(cn, DepId, hashId, source, item));
                        }


                        cn.Close();
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Logged and rethrown; callers get no partial responses in this case either.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "SaveAsync(short DepId, int hashId, ENSource source, List<WebCusTitle> lst, CancellationToken token)");
                    throw;
                }

                return ret;
            }
        }

        /// <summary>
        /// Holds the singleton. The empty static constructor stops the type from being marked
        /// beforefieldinit, so the instance is created on the first read of CusTitleInstance. The
        /// CLR's type initialization guarantees that this creation happens once, even under
        /// concurrent access.
        /// </summary>
        private class NestedCusTitle
        {
            static NestedCusTitle()
            {
            }

            internal static readonly CLSCusTitle CusTitleInstance = new CLSCusTitle();
        }

        /// <summary>
        /// The class has no fields, so the shared instance keeps no per-call state between callers.
        /// </summary>
        public static CLSCusTitle CusTitleInstance
        {
            get
            {
                return NestedCusTitle.CusTitleInstance;
            }
        }
    }
}
