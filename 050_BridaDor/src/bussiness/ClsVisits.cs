/*
 * Reads and writes visit records through stored procedures, turning each result row into a
 * WebVisit and sending each saved visit back to the caller as a SaveResponse. Every row goes
 * through the static LoadData(SqlDataReader), which starts from the row's serialized copy and then
 * overwrites it with the column values. The list Save opens one connection and passes it to the
 * per-item Save, which runs the save procedure and then records delivery status on that same
 * connection. Read methods log failures and return null but let cancellation through, and the
 * explicit interface members wrap the synchronous reads in completed tasks.
 */
using System;
using System.Collections.Generic;
using PacketParser.Entities;
using System.Threading.Tasks;
using System.Data.SqlClient;
using PacketParser;
using PacketParser.EventArgs;
using Server.Core.Connection;
using WebHesabDAL;
using Server.Core;
using System.Data;

namespace BridaDor.bussiness
{
    public class ClsVisits : IDalVisit
    {
        #region Singleton

        public ClsVisits()
        {
        }

        /// <summary>
        /// Holder for the shared instance; its explicit static constructor makes the runtime create
        /// VisitsInstance only when the holder is first touched, not earlier. The public
        /// constructor still allows other instances.
        /// </summary>
        class NestedVisits
        {
            static NestedVisits()
            {
            }

            internal static readonly ClsVisits VisitsInstance = new ClsVisits();
        }

        public static ClsVisits VisitsInstance
        {
            get
            {
                return NestedVisits.VisitsInstance;
            }
        }

        #endregion

        /// <summary>
        /// Returns the visit with the given Guid, or null when no row matches or when anything
        /// fails, since the exception is logged and swallowed here.
        /// </summary>
        public WebVisit LoadData(Guid guid)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    WebVisit item = null;

                    using (SqlConnection Sqlcn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Visit_SelectRow", Sqlcn) { CommandType = CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("Guid", guid);
                        Sqlcn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            // Only the first row is used; with no rows, item stays null.
                            if (dr.Read()) item = LoadData(dr);
                            dr.Close(); Sqlcn.Close();
                        }
                    }

                    return item;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Builds a visit from the reader's current row and never returns null. A bad column value,
        /// such as DBNull in a cast, is logged and rethrown, so the caller's own catch logs it a
        /// second time.
        /// </summary>
        static WebVisit LoadData(SqlDataReader dr)
        {
            using (var monitor = new JaegerMonitor())
            {
                WebVisit item = null;

                try
                {
                    // SerializedData restores whatever fields it carries; the assignments below
                    // then override Guid, dates, description, number and ticket list, so the
                    // columns win over the serialized copy.
                    if ((dr["SerializedData"] != DBNull.Value) && (!string.IsNullOrEmpty(dr["SerializedData"].ToString())))
                        item = WebVisit.FromString(dr["SerializedData"].ToString());

                    // An empty or null serialized value, or a null result from FromString, falls
                    // back to a blank visit.
                    if (item == null)
                        item = new WebVisit();

                    item.Guid = (Guid)dr["Guid"];
                    item.ScheduledDate = (DateTime)dr["ScheduledDate"];
                    item.CreationdDate = (DateTime)dr["CreationdDate"];
                    item.Description = dr["Description"].ToString();
                    item.VisitNo = (int)dr["VisitNo"];
                    item.TicketGuids = Json.FromJson<List<Guid>>(dr["TicketGuids"].ToString());
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }

                return item;
            }
        }
             
        /// <summary>
        /// Reads one partition of visits for the caller's department and hash. Cancellation is
        /// checked once before opening, and in that case the result is null rather than an
        /// exception; errors are logged and also yield null.
        /// </summary>
        public async Task<List<WebVisit>> GetAllAsync(IClsConnectionData connection, short partition)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    List<WebVisit> list = new List<WebVisit>();

                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    using (SqlCommand cmd = new SqlCommand("[sp_Visit_SelectByPartition]", cn)
                    { CommandType = CommandType.StoredProcedure })
                    {
                        if (connection.cancellationToken.IsCancellationRequested)
                            return null;

                        cmd.Parameters.AddWithValue("@DepId", connection.DepId);
                        cmd.Parameters.AddWithValue("@HashId", connection.HashId);
                        cmd.Parameters.AddWithValue("@PartitionId", partition);
                        await cn.OpenAsync();

                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            // The token is not checked inside this loop, so a started read runs to
                            // the end.
                            while (await dr.ReadAsync())
                            {
                                WebVisit temp = LoadData(dr);
                                if (temp != null) list.Add(temp);
                            }

                            dr.Close(); cmd.Connection.Close();

                            return list;
                        }
                    }
                }
                catch (OperationAbortedException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Saves each non-null visit in order over one shared connection and returns one response
        /// per attempted item. The token is checked before the department lookup and before each
        /// item, and OperationCanceledException is rethrown.
        /// </summary>
        public async Task<List<SaveResponse>> Save(short depId, long hashId, List<WebVisit> lst, ENSource source, System.Threading.CancellationToken token)
        {
            using (var monitor = new JaegerMonitor())
            {
                List<SaveResponse> ret = new List<SaveResponse>();

                try
                {
                    token.ThrowIfCancellationRequested();

                    // The department must exist; if it does not, the exception below is logged
                    // under the tag and the empty or partial list is returned.
                    WebDepartment dep = await ClsDepartment.DepartmentInstance.LoadDataAsync(depId);

                    if (dep == null)
                        throw new Exception($"DepId is null / Id:{depId}");

                    bool UseOldAndroid = dep.UseOldAndroid;

                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        cn.Open();

                        foreach (var item in lst)
                        {
                            if (item == null)
                                continue;

                            token.ThrowIfCancellationRequested();

                            // The per-item Save catches its own errors and returns a failed
                            // response, so one bad visit does not stop the loop.
                            ret.Add(Save(item, cn, depId, hashId, source));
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
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "11111");
                }

                return ret;
            }
        }

        /// <summary>
        /// The line counter records how far the save got; its value goes into the error log so a
        /// failure can be placed between the numbered steps.
        /// </summary>
        SaveResponse Save(WebVisit item, SqlConnection cn, short depId, long hashId, ENSource source)
        {
            using(var monitor = new JaegerMonitor())
            {
                SaveResponse res = new SaveResponse();
                int line = 0;

                try
                {
                    line = 1;

                    SqlCommand cmd = new SqlCommand("[sp_Visit_Save]", cn) { CommandType = CommandType.StoredProcedure };

                    line = 2;
                    // Set before the visit is serialized for SerializedData, so the stored copy
                    // carries this status too.
                    item.ServerStatus = source == ENSource.FromServer ? ServerStatusForClient.SendedToClient : ServerStatusForClient.FromClient;

                    line = 3;
                    // A visit without a Guid gets a new one here, and it is written back to the
                    // item and returned in the response, so the caller learns the assigned key.
                    if (item.Guid == Guid.Empty)
                        item.Guid = Guid.NewGuid();

                    line = 4;
                    cmd.Parameters.AddWithValue("@GUID", item.Guid);

                    line = 5;
                    // Dates before the fixed cutoff are replaced; for example an unset
                    // ScheduledDate equal to DateTime.MinValue is sent as DateTime.Now.
                    cmd.Parameters.AddWithValue("@ScheduledDate", item.ScheduledDate < new DateTime(2008, 1, 1) ? DateTime.Now : item.ScheduledDate);

                    cmd.Parameters.AddWithValue("@CreationdDate", item.CreationdDate);

                    cmd.Parameters.AddWithValue("@Description", item.Description ?? "");
                    cmd.Parameters.AddWithValue("@VisitNo", item.VisitNo);

                    line = 10;
                    cmd.Parameters.AddWithValue("@TicketGuids", item.GetSerializedTicketGuids());

                    cmd.Parameters.AddWithValue("DepID", depId);
                    // The full visit is stored as text alongside the columns; LoadData later reads
                    // it back first.
                    cmd.Parameters.AddWithValue("SerializedData", item.ToString(false));
                      
                    line = 15;
                    cmd.ExecuteNonQuery();
                    line = 16;

                    // Visits sent from the server are marked delivered at once on the same
                    // connection; other sources get a new delivery-status record holding the
                    // sender's hash id.
                    if (source == ENSource.FromServer)
                        CLSEntitiesDeliveryStatus.UpdateDeliveryInfo (
                            depId: depId,
                            cn: cn,
                            guid: item.Guid,
                            part: EntityPart.Visit, 
                            deliveryStatus: true,
                            deliveryId: 0,
                            message: "",
                            shortMessage: "",
                            deliveryDate: null
                            );
                     
                    //-----------------------------------------------------
                    else // من سایت به سمت سرور
                        //-----------------------------------------------------
                    {
                        line = 17;
                        var d = new WebEntitiesDeliveryStatus
                        {
                            Guid = item.Guid,
                            DepId = depId,
                            SenderHashId = hashId,
                            EntityPart = EntityPart.Visit
                        };

                        line = 20;
                        CLSEntitiesDeliveryStatus.Save(d, null, cn);
                        line = 21;
                    }

                    line = 22;
                    // The reference is the host prefix followed by the Guid text.
                    res.HostRefrenced = ClsConnection.HostPrefix + item.Guid.ToString();

                    line = 23;
                    res.Guid = item.Guid;
                    res.Date = DateTime.Now;
                    res.SaveResultStatus = true;

                    line = 30;

                    return res;
                }
                catch (Exception ex)
                {
                    // The visit's serialized form is added to the log so the failed data can be
                    // inspected; the response then reports failure with the exception message.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"2222//Line:{line}//" + item.ToString(false));

                    res.Guid = item.Guid;
                    res.Date = DateTime.Now;
                    res.Message = ex.Message;
                    res.SaveResultStatus = false;
                    res.Shortmessage = ex.Message;

                    return res;
                }
                finally
                {
                }
            }
        }

        #region GetPartitions / GetallFromClients_ListForServer

        /// <summary>
        /// Lists the partition ids that hold visits for a department. The token is checked before
        /// each row is added and the resulting exception is rethrown; other errors are logged and
        /// give null.
        /// </summary>
        public List<short> GetPartitions(short depId, System.Threading.CancellationToken cancellationToken)
        {
            using(var monitor = new JaegerMonitor())
            {
                try
                {
                    List<short> list = new List<short>();

                    using (SqlConnection Sqlcn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[sp_Visit_SelectPartitions]", Sqlcn) { CommandType = CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("@DepID", depId);
                        Sqlcn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                cancellationToken.ThrowIfCancellationRequested();

                                // The cast expects the first column to come back as a 16-bit
                                // integer; another type throws here and ends in the logged-error
                                // path.
                                list.Add((short)dr[0]);
                            }

                            dr.Close(); Sqlcn.Close();
                        }
                    }

                    return list;
                }
                catch(OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Reads the visits the procedure returns for the department. If cancellation is seen while
        /// reading, the connection is closed and null is returned instead of a partial list.
        /// </summary>
        public List<WebVisit> GetallFromClients_ListForServer(IClsConnectionData connection)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    List<WebVisit> list = new List<WebVisit>();

                    using (SqlConnection Sqlcn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Visit_SelectAll_FromClients_ListForServer", Sqlcn);
                        cmd.Parameters.AddWithValue("@DepID", connection.DepId);
                        cmd.CommandType = CommandType.StoredProcedure;
                        Sqlcn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                if (connection.cancellationToken.IsCancellationRequested)
                                {
                                    Sqlcn.Close();

                                    return null;
                                }

                                // No null check is needed because LoadData always returns a visit
                                // or throws.
                                list.Add(LoadData(dr));
                            }

                            dr.Close(); Sqlcn.Close();
                        }
                    }

                    return list;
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
                    return null;
                }
                finally
                {
                }
            }
        }

        #endregion
        // The interface's members in the form it names them (async), over the class's own members above.
        Task<List<short>> global::Server.Core.IDalVisit.GetPartitionsAsync(short depId, CancellationToken cancellationToken) => Task.FromResult<List<short>>(GetPartitions(depId, cancellationToken));
        /// <summary>
        /// Task.FromResult runs the synchronous read on the calling thread before returning an
        /// already finished task, so callers awaiting it get no asynchrony.
        /// </summary>
        Task<List<WebVisit>> global::Server.Core.IDalVisit.GetallFromClients_ListForServerAsync(IClsConnectionData connection) => Task.FromResult<List<WebVisit>>(GetallFromClients_ListForServer(connection));
        /// <summary>
        /// Same wrapping: a missing or failed load comes back as a completed task holding null.
        /// </summary>
        Task<WebVisit> global::Server.Core.IDalVisit.LoadDataAsync(Guid guid) => Task.FromResult<WebVisit>(LoadData(guid));
    }
}
