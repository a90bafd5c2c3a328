/*
 * Stores and reads WebPrdVahed records in the Web_Prdvahed table, one department at a time,
 * through one shared instance. Writes go through a stored procedure that saves the plain columns
 * and a serialized copy of the object. Each write then records a delivery status for the unit's
 * Guid, and the source of the write decides which delivery-status call is made. Reads rebuild
 * objects from the serialized copy when it holds a name, and from the columns otherwise. Deleting
 * by Guid only clears Status through the same save path, clearing a department removes its rows,
 * and SendNotification pushes recent rows to open connections.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PacketParser;
using PacketParser.EventArgs;
using PacketParser.Entities;
using System.Data.SqlClient;
using Server.Core.Connection.Dal;
using WebHesabDAL;
using Server.Core;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;

namespace BridaDor.bussiness
{
    /// <summary>
    /// Every method opens its own SqlConnection from ClsConnection.ConnectionString, except the
    /// SaveAsync overload that takes one. The class has no instance fields, so any instance behaves
    /// the same as the shared one. Some interface members are mapped explicitly further down onto
    /// the public methods.
    /// </summary>
    public class CLSPrdVahed : IDalProductVahed
    {
        #region constractor part class data
        /// <summary>
        /// Holds the single instance, built on first use of PrdVahedInstance; the runtime's type
        /// initialization makes that construction happen once, even when the first accesses are
        /// concurrent.
        /// </summary>
        private class NestedPrdVahed
        {
            /// <summary>
            /// An explicit static constructor stops C# from marking the type beforefieldinit, so
            /// the instance is not created before the first access.
            /// </summary>
            static NestedPrdVahed() { }
            internal static readonly CLSPrdVahed PrdVahedInstance = new CLSPrdVahed();
        }

        public static CLSPrdVahed PrdVahedInstance
        {
            get
            {
                return NestedPrdVahed.PrdVahedInstance;
            }
        }
        #endregion
        #region Add/Update/Delete
        /// <summary>
        /// Deletion keeps the row. The stored unit is loaded by Guid, Status is set to false, and it
        /// is saved again with sender hash 0. An unknown Guid returns a failed response and writes
        /// nothing.
        /// </summary>
        public async Task<SaveResponse> DeleteAsync(short DepId, Guid groupGuid, ENSource source, CancellationToken cancellationToken, short tryCount = 10)
        {
            using (var monitor = new JaegerMonitor("DeleteAsync"))
            {
                var ret = new SaveResponse();
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        // Only the save uses this connection; LoadData below reads through a
                        // connection of its own.
                        await cn.OpenAsync(cancellationToken);

                        // This picks the Guid overload from the argument types, so DepId comes
                        // first here.
                        WebPrdVahed existsItem = LoadData(DepId, groupGuid);
                        if (existsItem != null)
                        {
                            existsItem.Status = false;
                            // This uses the overload that takes an open connection, so a failing
                            // save is retried up to ten more times with one-second pauses before a
                            // failed response comes back. The sender hash 0 is stored only when
                            // source is not ENSource.me.
                            ret = await SaveAsync(cn, DepId, 0, source, existsItem, cancellationToken);
                        }
                        else
                            ret = new SaveResponse { Message = "Not Exist Data", SaveResultStatus = false };

                        cn.Close();
                    }
                }
                catch (Exception ex)
                {
                    // Any failure ends up here and becomes a failed response, not an exception.
                    // That includes cancellation while opening and OperationCanceledException
                    // rethrown by the save.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                    ret = new SaveResponse { SaveResultStatus = false, Message = ex.Message };
                }

                return ret;
            }
        }
        #endregion

        #region Select part load data
        /// <summary>
        /// Looks up a unit by numeric ID within a department. Both parameters are short, so the
        /// compiler does not check that ID comes before DepID. Only the first row is used, and the
        /// result is null when the procedure returns no row.
        /// </summary>
        public WebPrdVahed LoadData(short ID, short DepID)
        {
            using (var monitor = new JaegerMonitor("LoadData"))
            {
                try
                {
                    WebPrdVahed retData = null;
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_Web_Prdvahed_SelectRow]", cn);
                        cmd.CommandType = CommandType.StoredProcedure;

                        cmd.Parameters.AddWithValue("ID", ID);
                        cmd.Parameters.AddWithValue("DepID", DepID);
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            if (dr.Read()) retData = LoadData(dr);
                            dr.Close();
                            cn.Close();
                        }
                    }
                    return retData;
                }
                catch (Exception ex)
                {
                    // The error is logged and rethrown, so callers still see the original
                    // exception.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                    throw;
                }
            }
        }

        /// <summary>
        /// Same lookup by Guid. DeleteAsync and Get reach the store through this overload; null
        /// means no matching row.
        /// </summary>
        public WebPrdVahed LoadData(short DepId, Guid Guid)
        {
            using (var monitor = new JaegerMonitor("LoadData"))
            {
                try
                {
                    WebPrdVahed retData = null;
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    using (SqlCommand cmd = new SqlCommand("[sp_Web_Prdvahed_SelectRowByGuid]", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;

                        cmd.Parameters.AddWithValue("guid", Guid);
                        cmd.Parameters.AddWithValue("DepID", DepId);
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            if (dr.Read()) retData = LoadData(dr);
                            dr.Close();
                            cn.Close();
                            return retData;
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                    throw;
                }
            }
        }

        /// <summary>
        /// Builds one object from the reader's current row. The reader must already be positioned
        /// on a row, and the caller advances and closes it.
        /// </summary>
        public WebPrdVahed LoadData(SqlDataReader dr)

        {
            WebPrdVahed item = new WebPrdVahed();
            try
            {
                // The serialized copy is used when it is present, non-empty, deserializes to an
                // object and that object has a name. Example: SerializedData holding Name "kg" and
                // Id 0 returns that object, with Id taken from the ID column. If the deserialized
                // Name were empty, the columns would be copied over that object, and its other
                // properties would stay.
                if (dr["SerializedData"] != DBNull.Value && !string.IsNullOrEmpty(dr["SerializedData"].ToString()))
                {
                    item = Serializable<WebPrdVahed>.FromString(dr["SerializedData"].ToString());
                    if (item != null)
                    {
                        // The unboxing cast needs the ID column to hold a 16-bit integer; any
                        // other stored type throws InvalidCastException, which is logged and
                        // rethrown.
                        if (item.Id <= 0) item.Id = (short)dr["ID"];
                        if (!string.IsNullOrEmpty(item.Name)) return item;
                    }
                }

                // Reached when SerializedData is null or empty, when deserialization returns null,
                // or when the deserialized name is empty.
                if (item == null) item = new WebPrdVahed();
                item.Id = (short)dr["ID"];
                item.Name = dr["name"].ToString();
                item.Description = dr["description"].ToString();
                // Column values are unboxed directly, so a NULL in statuse or guid throws here.
                item.Status = (bool)dr["statuse"];
                item.Guid = (Guid)dr["guid"];

                return item;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
            finally
            {
                // This runs on every exit, including the early return of the serialized object.
                // Any ServerStatus other than UnChanged or Edited is reset to UnChanged on the
                // returned object, and Edited survives a reload.
                if (item != null)
                    if (item.ServerStatus != ServerStatusForClient.UnChanged
                        && item.ServerStatus != ServerStatusForClient.Edited)
                        item.ServerStatus = ServerStatusForClient.UnChanged;
            }
        }
        #endregion
        #region Add/Update

        /// <summary>
        /// Saves one unit on a connection of its own. Unlike the overload that takes a connection,
        /// a failure here is logged and returned at once as a failed response, with no retry.
        /// </summary>
        public async Task<SaveResponse> SaveAsync(short DepId, long hashid, ENSource source, WebPrdVahed item, CancellationToken token, short tryCount = 10)
        {
            using (var monitor = new JaegerMonitor("SaveAsync"))
            {
                var ret = new SaveResponse();
                try
                {
                    // Cancellation before any work throws OperationCanceledException, and the
                    // catch below passes it through; it does not become a failed response.
                    token.ThrowIfCancellationRequested();

                    // The status is written onto the caller's object, so that object is changed
                    // even if the save later fails.
                    if (source == ENSource.me) item.ServerStatus = ServerStatusForClient.Edited;
                    else item.ServerStatus = ServerStatusForClient.UnChanged;

                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        await cn.OpenAsync(token);

                        SqlCommand cmd = new SqlCommand("[sp_Web_Prdvahed_SaveSerializedData]", cn);
                        cmd.CommandType = CommandType.StoredProcedure;

                        cmd.Parameters.AddWithValue("@ID", item.Id);
                        cmd.Parameters.AddWithValue("@DepID", DepId);
                        cmd.Parameters.AddWithValue("@name", item.Name);
                        cmd.Parameters.AddWithValue("@Description", item.Description);
                        cmd.Parameters.AddWithValue("@statuse", item.Status);

                        cmd.Parameters.AddWithValue("@Guid", item.Guid);
                        // The whole object is serialized next to the plain columns; LoadData
                        // prefers this copy when reading back.
                        cmd.Parameters.AddWithValue("@SerializedData", item.ToString(false));
                        await cmd.ExecuteNonQueryAsync(token);
                        // A write from ENSource.me updates the delivery information for the Guid.
                        // A write from any other source records a new delivery status carrying the
                        // sender's hash id. Both use EntityPart.part3 and the same open
                        // connection.
                        if (source == ENSource.me)
                            CLSEntitiesDeliveryStatus.UpdateDeliveryInfo(DepId, cn, item.Guid, EntityPart.part3);

                        else
                        {
                            WebEntitiesDeliveryStatus entityDeliveryStatus = new WebEntitiesDeliveryStatus()
                            {
                                Guid = item.Guid,
                                DepId = DepId,
                                SenderHashId = hashid,
                                EntityPart = EntityPart.part3
                            };

                            CLSEntitiesDeliveryStatus.Save(entityDeliveryStatus, null, cn);
                        }
                        cn.Close();

                        // HostRefrenced is the configured host prefix followed by the Guid text;
                        // ReferencedId is 0 on success.
                        ret.HostRefrenced = ClsConnection.HostPrefix + item.Guid.ToString();
                        ret.ReferencedId = 0;
                        ret.Guid = item.Guid;
                        ret.Date = DateTime.Now;
                        ret.SaveResultStatus = true;
                    }
                    return ret;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // The log entry carries DepId and the item as JSON, so it shows which record
                    // failed.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, String.Format("SaveAsync(short DepId:{0}, int hashid, ENSource source, WebPrdVahed item:{1}, CancellationToken token, short tryCount = 10)",
                        DepId, item.ToStringJson(false)));
                    ret.SaveResultStatus = false;
                    ret.Message = ex.Message;
                }
                return ret;
            }
        }

        /// <summary>
        /// Saves one unit on a connection the caller has opened and still owns. The connection is
        /// not closed here, which lets DeleteAsync and the list overload reuse one connection for
        /// several saves.
        /// </summary>
        public async Task<SaveResponse> SaveAsync(SqlConnection cn, short DepId, long hashId, ENSource source, WebPrdVahed item, CancellationToken token, short tryCount = 10)
        {
            using (var monitor = new JaegerMonitor("SaveAsync"))
            {
                var ret = new SaveResponse();
                try
                {
                    // A cancelled token throws before the command runs, and the catch below
                    // rethrows it without retrying.
                    token.ThrowIfCancellationRequested();

                    if (source == ENSource.me) item.ServerStatus = ServerStatusForClient.Edited;
                    else item.ServerStatus = ServerStatusForClient.UnChanged;


                    SqlCommand cmd = new SqlCommand("[sp_Web_Prdvahed_SaveSerializedData]", cn);
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.AddWithValue("@ID", item.Id);
                    cmd.Parameters.AddWithValue("@DepID", DepId);
                    cmd.Parameters.AddWithValue("@name", item.Name);
                    cmd.Parameters.AddWithValue("@Description", item.Description);
                    cmd.Parameters.AddWithValue("@statuse", item.Status);

                    cmd.Parameters.AddWithValue("@Guid", item.Guid);
                    cmd.Parameters.AddWithValue("@SerializedData", item.ToString(false));
                    await cmd.ExecuteNonQueryAsync(token);
                    // Same delivery-status branch as the other overload; it runs inside the try,
                    // so its failures are retried too.
                    if (source == ENSource.me)
                        CLSEntitiesDeliveryStatus.UpdateDeliveryInfo(DepId, cn, item.Guid, EntityPart.part3);

                    else
                    {
                        WebEntitiesDeliveryStatus entityDeliveryStatus = new WebEntitiesDeliveryStatus()
                        {
                            Guid = item.Guid,
                            DepId = DepId,
                            SenderHashId = hashId,
                            EntityPart = EntityPart.part3
                        };

                        CLSEntitiesDeliveryStatus.Save(entityDeliveryStatus, null, cn);
                    }
                    ret.HostRefrenced = ClsConnection.HostPrefix + item.Guid.ToString();
                    ret.ReferencedId = 0;
                    ret.Guid = item.Guid;
                    ret.Date = DateTime.Now;
                    ret.SaveResultStatus = true;

                    return ret;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Any other failure is retried after a one-second pause by calling this method
                    // again with tryCount lowered by one. With the default of 10 that gives up to
                    // 11 attempts and about 10 seconds of pauses. If the procedure succeeded but
                    // the delivery-status step failed, the retry runs the procedure again.
                    if (tryCount > 0)
                    {
                        await Task.Delay(1000);
                        return await SaveAsync(cn, DepId, hashId, source, item, token, --tryCount);
                    }
                    else
                    {
                        // Only the last failure is logged; the retries drop the earlier ones.
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                        ret.Guid = item.Guid;
                        ret.Date = DateTime.Now;
                        ret.Message = ex.Message;
                        ret.SaveResultStatus = false;
                        ret.Shortmessage = ex.Message;
                    }
                }
                return ret;
            }
        }
        #endregion

        #region GetAllParts
        /// <summary>
        /// Reads up to top rows of the department straight from the table, without a stored
        /// procedure.
        /// </summary>
        public async Task<List<WebPrdVahed>> GetAllAsync(int top, int DepartmentID, bool JustActive, CancellationToken cancellationToken)
        {
            using (var monitor = new JaegerMonitor("GetAllAsync"))
            {
                try
                {
                    List<WebPrdVahed> lst = new List<WebPrdVahed>();
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("", cn);
                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.Parameters.AddWithValue("@DepID", DepartmentID);

                        // top is written into the SQL text, so top = 50 gives "select top 50 *
                        // from [Web_Prdvahed] where DepID=@DepID". A negative value makes the
                        // statement fail.
                        cmd.CommandText = "select top " + top.ToString() + " * from [Web_Prdvahed]";
                        cmd.CommandText += " where DepID=@DepID ";

                        // JustActive keeps only rows whose statuse is true, so units cleared by
                        // DeleteAsync are left out.
                        if (JustActive)
                            cmd.CommandText += " and statuse='true' ";

                        await cn.OpenAsync(cancellationToken);
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync(cancellationToken))
                        {
                            while (await dr.ReadAsync(cancellationToken))
                            {
                                // A cancellation noticed between rows returns null, not a partial
                                // list.
                                if (cancellationToken.IsCancellationRequested)
                                {
                                    cn.Close();
                                    return null;
                                }
                                lst.Add(LoadData(dr));
                            }
                            dr.Close();
                            cn.Close();
                            // Rows whose Id ends up 0 or negative are dropped. Id comes from the
                            // ID column unless the serialized copy already held a positive value.
                            return lst.Where(e => e.Id > 0).ToList();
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
        /// Returns, synchronously, the department's rows chosen by the stored procedure for the
        /// given Modified time. The token is only checked between rows, cancellation returns null,
        /// and no Id filter is applied here.
        /// </summary>
        public List<WebPrdVahed> GetAll(short DepId, DateTime Modified, CancellationToken cancellationToken)
        {
            using (var monitor = new JaegerMonitor("GetAll"))
            {
                try
                {
                    List<WebPrdVahed> lst = new List<WebPrdVahed>();
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Web_Prdvahed_SelectByModified", cn);
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@DepID", DepId);
                        cmd.Parameters.AddWithValue("@Modified", Modified);
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                if (cancellationToken.IsCancellationRequested)
                                {
                                    cn.Close();
                                    return null;
                                }
                                lst.Add(LoadData(dr));
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                    return lst;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }
        public async Task<List<WebPrdVahed>> SearchAsync(short depId, CancellationToken token, Dictionary<string, string> filters, Dictionary<string, string> orderBy)
        {
            return GetAll(depId, DateTime.Now.AddYears(-20), default);
        }
        #endregion

        /// <summary>
        /// Removes every row of the department, unlike DeleteAsync, which only clears Status. It
        /// writes no delivery status and either returns true or throws, never false.
        /// </summary>
        public bool DeleteByDepID(short DepID)
        {
            using (var monitor = new JaegerMonitor("DeleteByDepID"))
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("delete from Web_Prdvahed where DepID=@DepID", cn);
                        cmd.CommandType = CommandType.Text;

                        cmd.Parameters.AddWithValue("@DepID", DepID);
                        cn.Open();
                        cmd.ExecuteNonQuery();
                        cn.Close();

                    }
                    return true;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// For each open connection of the department, reads that connection's sync info and loads
        /// rows through GetAll from syncInfo.ProductVahed. If there are any, it sends them as one
        /// read response.
        /// </summary>
        public async void SendNotification(short DepartmentId, PacketType Type, PacketAction action, List<int> ids, List<Guid> guids)
        {
            // As an async void method it gives the caller nothing to await. The catch below is the
            // only place its errors are handled, and an exception for one connection ends the loop
            // for the rest.
            using (var monitor = new JaegerMonitor("SendNotification"))
                try
                {
                    var lstConnections = Server.Core.Connection.ConnectionManager.Instance.GetConnectionsData(DepartmentId);
                    if (lstConnections != null && lstConnections.Count > 0)
                        foreach (var item in lstConnections)
                            if (item != null)
                            {
                                var syncInfo = await item.GetSyncInfoAsync();
                                // Each connection gets rows based on its own sync time, so two
                                // connections can receive different lists.
                                var lstItems = GetAll(DepartmentId, syncInfo.ProductVahed, default);
                                if (lstItems != null && lstItems.Count > 0)
                                {
                                    // The send is not awaited, so the loop moves to the next
                                    // connection while it runs.
                                    item.SendPacketAsync(WebPrdVahed.GenerateReadResponse(lstItems, false));
                                }
                                syncInfo = null;
                                lstItems = null;
                            }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
        }

        /// <summary>
        /// GetAll runs synchronously inside this async wrapper, so the returned task is already
        /// complete when it comes back.
        /// </summary>
        async Task<List<WebPrdVahed>> Server.Core.IDalProductVahed.GetAllAsync(short DepId, DateTime Modified, CancellationToken cancellationToken) => GetAll(DepId, Modified, cancellationToken);
        /// <summary>
        /// Overload resolution picks LoadData(short, Guid) from the argument types; the result is
        /// null when no row matches.
        /// </summary>
        public WebPrdVahed Get(short depId, Guid guid)
            => LoadData(depId, guid);



        /// <summary>
        /// Saves a list over one connection, one item at a time in list order. Each item goes
        /// through the retrying overload, so a failed item shows up as a response with
        /// SaveResultStatus false and the loop goes on. Example: three items where the second keeps
        /// failing give three responses with the middle one failed, after about ten seconds of
        /// retries.
        /// </summary>
        public async Task<List<SaveResponse>> SaveAsync(short DepId, long hashid, ENSource source, List<WebPrdVahed> lst, CancellationToken token)
        {
            using (var monitor = new JaegerMonitor("SaveAsync"))
            {
                var ret = new List<SaveResponse>();
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        await cn.OpenAsync(token);
                        foreach(var item in lst)
                        {
                            // Cancellation between items throws, and the responses gathered so far
                            // are not returned.
                            token.ThrowIfCancellationRequested();
                            ret.Add(await SaveAsync(cn, DepId, hashid, source, item, token));
                        }
                        cn.Close();
                    }
                    return ret;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Other errors are logged and rethrown, so in that case the caller gets no
                    // responses.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "SaveAsync(short DepId, int hashid, ENSource source, List<WebPrdVahed> lst, CancellationToken token)");
                    throw;
                }
            }
        }
        // The interface's members in the form it names them (async), over the class's own members above.
        Task<WebPrdVahed> global::Server.Core.IDalProductVahed.GetAsync(short depId, Guid guid) => Task.FromResult<WebPrdVahed>(Get(depId, guid));

        /// <summary>
        /// The department's unit whose name is the given (second unit) name, read like GetAllAsync above;
        /// null when no unit has it.
        /// </summary>
        public async Task<WebPrdVahed> GetAsync(short depId, string vahed2Name)
        {
            using (var monitor = new JaegerMonitor("GetAsync"))
            {
                try
                {
                    WebPrdVahed retData = null;
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    using (SqlCommand cmd = new SqlCommand("select top 1 * from [Web_Prdvahed] where DepID=@DepID and name=@Name", cn))
                    {
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.AddWithValue("@DepID", depId);
                        // A null name is searched as the empty string, which matches only rows
                        // with an empty name.
                        cmd.Parameters.AddWithValue("@Name", vahed2Name ?? "");
                        // No cancellation token is passed, so this lookup runs to completion once
                        // started.
                        await cn.OpenAsync();
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            if (await dr.ReadAsync()) retData = LoadData(dr);
                            dr.Close();
                            cn.Close();
                            return retData;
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
    }

}
