/*
 * Reads and writes WebAghsatShakhsi rows in SQL Server for one department. Every reader opens its
 * own connection, runs a text query or stored procedure, and turns each row into an entity through
 * LoadData. The batch save opens one connection and hands it to the per-item save, which stores
 * the row and then records delivery status on that same connection. The source of the data decides
 * both the ServerStatus that gets written and which delivery-status call is made. One shared
 * instance is exposed, and the interface's async members wrap the synchronous readers.
 */
using PacketParser;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.EventArgs;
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
    /// <summary>
    /// Readers report cancellation in different ways: most return null, and GetPartitions throws.
    /// Readers also differ on errors: some log and rethrow, others log and return null. Callers
    /// must check for null before using a result.
    /// </summary>
    public class CLSAghsatShakhsi:Server.Core.IDalAghsatShakhsi
    {
        public CLSAghsatShakhsi() { }
        /// <summary>
        /// Builds a new entity from the reader's current row and copies only the columns that are
        /// not DBNull, so null columns keep the entity's defaults. A cast failure or a missing
        /// column is logged and rethrown, so a successful call never returns null.
        /// </summary>
        static WebAghsatShakhsi LoadData(SqlDataReader dr)
        {
            try
            {
                WebAghsatShakhsi e = new WebAghsatShakhsi();

                if (dr["Guid"] != DBNull.Value) e.Guid = ((Guid)dr["Guid"]);
                if (dr["DateM"] != DBNull.Value) e.DateM = (DateTime)dr["DateM"];

                if (dr["PardakhtGuid"] != DBNull.Value) e.PardakhtGuid = ((Guid)dr["PardakhtGuid"]);
                if (dr["PRICE"] != DBNull.Value) e.Price = (decimal)dr["PRICE"];

                if (dr["MoeinGuid"] != DBNull.Value) e.MoeinGuid = (Guid)dr["MoeinGuid"];
                // Covers both a null MoeinGuid column and a stored Guid.Empty, so the entity never
                // leaves here with an empty MoeinGuid.
                if (e.MoeinGuid == Guid.Empty) e.MoeinGuid = ParentDefaults.MoeinCoding.CLSMoein9;

                if (dr["Modified"] != DBNull.Value) e.Modified = (DateTime)dr["Modified"];
                if (dr["ID2"] != DBNull.Value) e.ID2 =(int) dr["ID2"];
                // The column is read as text, parsed with 0 as the fallback, narrowed to short and
                // cast to the enum. For example, a stored 3 becomes (HesabType)3.
                if (dr["HTYPE"] != DBNull.Value) e.HType =(HesabType)(short)Utilities.ParseToInt(dr["HTYPE"].ToString(),0);
                if (dr["DateSarresid"] != DBNull.Value) e.DateSarResid = (DateTime)dr["DateSarresid"];
                if (dr["Description"] != DBNull.Value) e.Description = dr["Description"].ToString();
                if (dr["TafsilGuid"] != DBNull.Value) e.TafsilGuid = (Guid)dr["TafsilGuid"];

                if (dr["UserGuid"] != DBNull.Value) e.UserGuid =(Guid) dr["UserGuid"];

                // Follows the same text, parse, short path as HTYPE, then widens to int before
                // casting to ServerStatusForClient.
                if (dr["ServerStatus"] != DBNull.Value) e.ServerStatus = (ServerStatusForClient)(int)(short)Utilities.ParseToInt(dr["ServerStatus"].ToString(), 0);

                if (dr["ResetTime"] != DBNull.Value) e.ResetTime = (DateTime)dr["ResetTime"];
                return e;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }
        
        /// <summary>
        /// Saves one item on a connection the caller has already opened. Any exception, including
        /// one from the delivery-status step, triggers a recursive retry after one second with
        /// tryCount reduced by one. With the default of 10 that allows up to 11 attempts and about
        /// 10 seconds of waiting. After the last attempt it logs the error and returns a failed
        /// SaveResponse instead of throwing.
        /// </summary>
        static async Task<SaveResponse> SaveAsync(WebAghsatShakhsi item,SqlConnection cn,short DepId,long hashId,ENSource source,int tryCount=10)
        {
            using var monitor = new JaegerMonitor("Save_itemCn");
            var ret = new SaveResponse();

            try
            {

                try
                {

                    // Changes the caller's item in place. Data from the server is marked NoNeed,
                    // and data from any other source is marked NewData. This is the value that the
                    // stored procedure receives as @ServerStatus.
                    if (source == ENSource.Server) item.ServerStatus = ServerStatusForClient.NoNeed;
                    else item.ServerStatus = ServerStatusForClient.NewData;

                    // The connection is not opened or closed here, so it has to stay open across
                    // every retry.
                    SqlCommand cmd =new SqlCommand("[sp_Web_AghsatShakhsi_Save]", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Guid", item.Guid);
                    cmd.Parameters.AddWithValue("@DepID", DepId);
                    cmd.Parameters.AddWithValue("@DateM", item.DateM);
                    cmd.Parameters.AddWithValue("@Description", item.Description);
                    cmd.Parameters.AddWithValue("@DateSarResid", item.DateSarResid);
                    cmd.Parameters.AddWithValue("@HType", item.HType);
                    cmd.Parameters.AddWithValue("@ID2", item.ID2);
                    cmd.Parameters.AddWithValue("@MoeinGuid", item.MoeinGuid);
                    cmd.Parameters.AddWithValue("@PRICE", item.Price);
                    cmd.Parameters.AddWithValue("@PardakhtGuid", item?.PardakhtGuid ?? Guid.Empty);
                    cmd.Parameters.AddWithValue("@TafsilGuid", item.TafsilGuid);
                    cmd.Parameters.AddWithValue("@UserGuid", item.UserGuid);
                    cmd.Parameters.AddWithValue("@ServerStatus", item.ServerStatus);
                    cmd.ExecuteNonQuery();
                    // Runs only after the stored procedure succeeds. Server data updates the
                    // existing delivery info, while other data saves a new delivery-status entry
                    // that carries the sender's hashId. If this step fails, the retry runs the
                    // stored procedure again for the same Guid.
                    if (source == ENSource.Server)
                        CLSEntitiesDeliveryStatus.UpdateDeliveryInfo(DepId,cn, item.Guid, EntityPart.AghsatShakhsi);
                    else
                    {
                        WebEntitiesDeliveryStatus entityPartStatus = new WebEntitiesDeliveryStatus()
                        {
                            Guid = item.Guid,
                            DepId = DepId,
                            SenderHashId = hashId,
                            EntityPart = EntityPart.AghsatShakhsi
                        };
                        CLSEntitiesDeliveryStatus.Save(entityPartStatus, null, cn);
                    }
                    // The host reference is HostPrefix followed by the item's Guid as text, and
                    // ReferencedId is always 0 on success.
                    ret.HostRefrenced = ClsConnection.HostPrefix + item.Guid.ToString();
                    ret.ReferencedId = 0;
                    ret.Guid = item.Guid;
                    ret.Date = DateTime.Now;
                    ret.SaveResultStatus = true;
                    return ret;
                }
                catch (Exception ex)
                {
                    // Because each retry passes tryCount - 1, the branch is skipped once a call
                    // arrives with 0. That failure is the one that gets logged.
                    if (tryCount > 0)
                    {
                        await Task.Delay(1000);
                        return await SaveAsync(item, cn, DepId, hashId, source, tryCount - 1);
                    } 
                    // Only the final failure is logged, together with item.ToString(false).
                    // Earlier failed attempts leave no log entry.
                    WebErrorLog.ErrorLogInstance.StartLog(ex,item.ToString(false));
                    ret.Guid = item.Guid;
                    ret.Date = DateTime.Now;
                    ret.Message = ex.Message;
                    ret.SaveResultStatus = false;
                    ret.Shortmessage = ex.Message;
                    return ret;
                }
            }
            finally
            {
            }
        }
        /// <summary>
        /// Saves the items one after another on a single shared connection and collects one
        /// SaveResponse per non-null item, in input order. Null entries are skipped, so the result
        /// can be shorter than lst and its positions may not match. Per-item failures show up as
        /// SaveResultStatus false rather than as exceptions.
        /// </summary>
        public async Task<List<SaveResponse>> SaveAsync(short DepId,long hashId,List<WebAghsatShakhsi> lst, ENSource Source, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            var ret=new List<SaveResponse>();
            try
            {
                using (SqlConnection cn =
                    new SqlConnection(ClsConnection.ConnectionString))
                {
                    cn.Open();
                    foreach (var item in lst)
                    {
                        if (item == null) continue;
                        // Checked before each item, so items saved before cancellation stay saved
                        // and the OperationCanceledException reaches the caller.
                        token.ThrowIfCancellationRequested();
                        ret.Add(await SaveAsync(item, cn,DepId,hashId,Source));
                    }

                    cn.Close();
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // Reached only for errors outside the per-item save, such as opening the
                // connection. These are logged and rethrown.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }

            return ret;
        }



        /// <summary>
        /// Returns up to top rows of the department from a plain text query. Cancellation during
        /// the read returns null. Rows whose Guid is empty are dropped at the end, so fewer than
        /// top rows can come back.
        /// </summary>
        public List<WebAghsatShakhsi> GetAll(int top, int DepartmentID,bool JustActive,CancellationToken cancellationToken)
        {
            using var monitor = new JaegerMonitor();
            {
                try
                {
                    List<WebAghsatShakhsi> lstAll = new List<WebAghsatShakhsi>();

                    using (SqlConnection cn =new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("", cn)
                        {
                            CommandType = CommandType.Text,
                            CommandText = $"select top {top.ToString()} * from [Web_AghsatShakhsi]"
                        };
                        cmd.Parameters.AddWithValue("@DepID", DepartmentID);

                        // The clause is appended after the parameter is added. This works because
                        // parameters are only bound when the command executes.
                        cmd.CommandText += $" where DepID=@DepID ";

                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // Cancellation closes the connection and returns null rather than
                                // a partial list or an exception.
                                if (cancellationToken.IsCancellationRequested) { cn.Close(); return null; }
                                lstAll.Add(LoadData(dr));
                            }
                            dr.Close();
                        }
                        cn.Close();
                    }
                    // A null Guid column leaves Guid.Empty in LoadData, and this filter removes
                    // those rows. For example, with top 100 and three such rows, 97 items are
                    // returned.
                    return lstAll.Where(e => e.Guid != Guid.Empty).ToList();
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }
        /// <summary>
        /// Returns the department's rows selected by the stored procedure for the given Modified
        /// value. Unlike the top-based overload, rows with an empty Guid are not filtered out.
        /// Cancellation mid-read returns null, and errors are logged and rethrown.
        /// </summary>
        public List<WebAghsatShakhsi> GetAll(short DepId ,DateTime Modified,CancellationToken cancellationToken)
        {
            using var monitor = new JaegerMonitor();
            {
                try
                {
                    List<WebAghsatShakhsi> lstAll = new List<WebAghsatShakhsi>();


                    using (SqlConnection cn =
                        new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Web_AghsatShakhsi_SelectByModified", cn);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@DepID", DepId);
                        cmd.Parameters.AddWithValue("@Modified", Modified);

                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                if (cancellationToken.IsCancellationRequested) { cn.Close();return null; }
                                lstAll.Add(LoadData(dr));
                            }
                            dr.Close();
                        }

                        cn.Close();
                    }

                    return lstAll;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }
        /// <summary>
        /// Returns every row of the department from the stored procedure. Cancellation is checked
        /// only once, before the connection opens, and the read loop does not check it. Any
        /// exception except OperationAbortedException is logged and turned into null, so null can
        /// mean either cancellation or failure.
        /// </summary>
        public List<WebAghsatShakhsi> GetAll(short DepId,CancellationToken cancellationToken)
        {
            using var monitor = new JaegerMonitor("GetAll(DepId,cancellationToken)");
            {
                try
                {
                    List<WebAghsatShakhsi> lstAll = new List<WebAghsatShakhsi>();
                    using (SqlConnection cn =
                        new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand(@"[sp_Web_AghsatShakhsi_SelectByDepartment]", cn);
                        cmd.CommandType = CommandType.StoredProcedure;
                        // Returning here leaves the using block, which disposes the connection
                        // before it was ever opened.
                        if (cancellationToken.IsCancellationRequested) return null;

                        cmd.Parameters.AddWithValue("@DepId", DepId);

                        cn.Open();
                        // The reader is declared with a using statement, so it is disposed when
                        // the enclosing connection block ends, after the explicit closes below.
                        using var dr = cmd.ExecuteReader();
                        while (dr.Read())
                        {
                            var el=LoadData(dr);
                            if (el != null) lstAll.Add(el);
                        }
                        dr.Close();
                        cn.Close();
                        return lstAll;
                    }
                }
                catch (OperationAbortedException) { throw; }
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
        /// Returns the rows of one partition for the given department and hashId. Cancellation is
        /// checked only before the query runs and returns null. Cancellation exceptions are
        /// rethrown, and other errors are logged with the department id and return null.
        /// </summary>
        public List<WebAghsatShakhsi> GetAll(short DepId,long HashId, short Partition, CancellationToken cancellationToken)
        {
            using var monitor = new JaegerMonitor("GetAll(DepId,HashId,partitionId,cancellationToken)");
            {
                try
                {
                    List<WebAghsatShakhsi> lstAll = new List<WebAghsatShakhsi>();
                    using (SqlConnection cn =
                        new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand(@"[sp_WebAghsatShakhsi_SelectByPartition]", cn);
                        cmd.CommandType = CommandType.StoredProcedure;
                        if (cancellationToken.IsCancellationRequested) return null;

                        cmd.Parameters.AddWithValue("@hashId", HashId);
                        cmd.Parameters.AddWithValue("@DepId", DepId);
                        cmd.Parameters.AddWithValue("@PartitionId", Partition);

                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                var el=LoadData(dr);
                                if (el != null) lstAll.Add(el);
                            }
                            dr.Close();
                        }

                        cn.Close();
                    }

                    return lstAll;
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex,$"depId:{DepId}");
                    return null;
                }
                finally
                {
                }
            }
        }
        /// <summary>
        /// Lists the partition numbers that the stored procedure reports for a department and
        /// hashId. These can be passed to the partition overload of GetAll. Here cancellation
        /// throws on each row, and the catch rethrows it, instead of returning null.
        /// </summary>
        public List<short> GetPartitions(short DepId,long hashId,CancellationToken cancellationToken)
        {
            using var monitor = new JaegerMonitor();
            {
                try
                {
                    List<short> lstAll = new List<short>();
                    using (SqlConnection cn =
                        new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand(@"[sp_WebAghsatShakhsi_SelectPartitions]", cn);
                        cmd.CommandType = CommandType.StoredProcedure;

                        cmd.Parameters.AddWithValue("@DepID", DepId);
                        cmd.Parameters.AddWithValue("@hashId", hashId);
                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                cancellationToken.ThrowIfCancellationRequested();
                                // Null values in the first column are skipped. Other values are
                                // parsed from text with 0 as the fallback, so an unparsable value
                                // becomes partition 0.
                                if (dr[0] != DBNull.Value)
                                    lstAll.Add(Utilities.ParseToShort(dr[0].ToString(),0));
                            }
                            dr.Close();
                        }

                        cn.Close();
                    }

                    return lstAll;
                }
                catch (OperationCanceledException) { throw; }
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
        /// Returns the rows that this stored procedure selects for the department. Cancellation
        /// during the read returns null. OperationCanceledException and ThreadAbortException are
        /// rethrown, and all other errors are logged and return null.
        /// </summary>
        public List<WebAghsatShakhsi> GetallFromClients_ListForServer(short DepId, CancellationToken cancellationToken)
        {
            using var monitor = new JaegerMonitor();
            {
                try
                {
                    List<WebAghsatShakhsi> lstAll = new List<WebAghsatShakhsi>();
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Web_AghsatShakhsi_SelectAll_FromClients_ListForServer", cn);
                        cmd.Parameters.AddWithValue("@DepID", DepId);
                        cmd.CommandType = CommandType.StoredProcedure;

                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                if (cancellationToken.IsCancellationRequested) { cn.Close();return null; }
                                lstAll.Add(LoadData(dr));
                            }
                            dr.Close();
                        }
                        cn.Close();
                    }
                    return lstAll;
                }
                catch (OperationCanceledException) { throw; }
                catch (ThreadAbortException) { throw; }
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
        /// Looks up one row by Guid within a department. Only the first row read is used, and null
        /// is returned when nothing matches. Errors are logged and rethrown.
        /// </summary>
        public WebAghsatShakhsi Get(Guid guid,short depId)
        {
            using var monitor = new JaegerMonitor();
            {
                try
                {
                    WebAghsatShakhsi e = null;
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("Select * from  Web_AghsatShakhsi where Guid= @Guid And Depid=@DepId", cn);
                        cmd.CommandType = CommandType.Text;
                        cmd.Parameters.AddWithValue("@Guid", guid);
                        cmd.Parameters.AddWithValue("@Depid", depId);
                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            if (dr.Read()) e = LoadData(dr);
                            dr.Close();
                        }
                        cn.Close();
                    }
                    return e;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// The shared instance lives in a nested static class, so the runtime's type initialization
        /// creates it once on first use. The public constructor still allows separate instances.
        /// </summary>
        static private class NestedAghsatShakhsi { internal static readonly CLSAghsatShakhsi AghsatShakhsiInstance = new CLSAghsatShakhsi(); }
        static public CLSAghsatShakhsi AghsatShakhsiInstance { get { return NestedAghsatShakhsi.AghsatShakhsiInstance; } }
        // The interface's members in the form it names them (async), over the class's own members above.
        Task<List<WebAghsatShakhsi>> global::Server.Core.IDalAghsatShakhsi.GetAllAsync(short DepId, CancellationToken cancellationToken) => Task.FromResult<List<WebAghsatShakhsi>>(GetAll(DepId, cancellationToken));
        /// <summary>
        /// Each wrapper runs the synchronous reader on the calling thread and returns an already
        /// completed task. A null result from the reader, from cancellation or a logged error,
        /// becomes the task's result rather than a faulted task.
        /// </summary>
        Task<List<WebAghsatShakhsi>> global::Server.Core.IDalAghsatShakhsi.GetAllAsync(short DepId, DateTime Modified, CancellationToken cancellationToken) => Task.FromResult<List<WebAghsatShakhsi>>(GetAll(DepId, Modified, cancellationToken));
        Task<List<WebAghsatShakhsi>> global::Server.Core.IDalAghsatShakhsi.GetAllAsync(short DepId, long HashId, short Partition, CancellationToken cancellationToken) => Task.FromResult<List<WebAghsatShakhsi>>(GetAll(DepId, HashId, Partition, cancellationToken));
        Task<WebAghsatShakhsi?> global::Server.Core.IDalAghsatShakhsi.GetAsync(Guid guid, short depId) => Task.FromResult<WebAghsatShakhsi?>(Get(guid, depId));
        /// <summary>
        /// An OperationCanceledException from GetPartitions is thrown directly by this call, before
        /// any Task object exists.
        /// </summary>
        Task<List<short>> global::Server.Core.IDalAghsatShakhsi.GetPartitionsAsync(short DepId, long hashId, CancellationToken cancellationToken) => Task.FromResult<List<short>>(GetPartitions(DepId, hashId, cancellationToken));
        Task<List<WebAghsatShakhsi>> global::Server.Core.IDalAghsatShakhsi.GetallFromClients_ListForServerAsync(short DepId, CancellationToken cancellationToken) => Task.FromResult<List<WebAghsatShakhsi>>(GetallFromClients_ListForServer(DepId, cancellationToken));
    }
}
