/*
 * Moves tafsil group records between WebTafsilGroup objects and the Web_TafsilLevel table in SQL
 * Server, keyed by a department id (DepId) and a Guid. Reads go through stored procedures into
 * LoadData, which maps one reader row to an object: GetAll returns the rows selected by a Modified
 * value, and Get returns a single row. Saving handles one item at a time on a connection that the
 * list overload opens once. Each save calls a save stored procedure, records delivery status
 * through CLSEntitiesDeliveryStatus, and retries failures by calling itself. One shared instance
 * is exposed through TafsilLevelInstance, and the interface's async members return
 * already-completed tasks over the synchronous reads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using PacketParser;
using PacketParser.Entities;
using Server.Core.Connection.Dal;
using BridaDor.bussiness;
using WebHesabDAL;

namespace BridaDor.bussiness
{
    public class CLSTafsilGroup:Server.Core.IDalTafsilGroup
    {
        public CLSTafsilGroup()
        {
        }

        /// <summary>
        /// Maps the reader's current row, so the caller must already have called Read and got true.
        /// Each column is copied only when it is not DBNull, so a null column leaves that property
        /// at its WebTafsilGroup default. A column missing from the result set throws, as does a
        /// value whose type doesn't match the direct cast. The exception is logged and rethrown.
        /// </summary>
        public static WebTafsilGroup LoadData(SqlDataReader dr)
        {
            using (new JaegerMonitor())
            {
                WebTafsilGroup item=new WebTafsilGroup();
                try
                {
                    if (dr["Guid"] != DBNull.Value)
                        item.Guid = (Guid)dr["Guid"];
                    if (dr["Name"] != DBNull.Value)
                        item.Name = dr["Name"].ToString();
                    if (dr["TBL"] != DBNull.Value)
                        item.Tbl = dr["TBL"].ToString();
                    if (dr["Description"] != DBNull.Value)
                        item.Description = dr["Description"].ToString();
                    // These are unboxing casts, so the columns must come back as exactly bigint
                    // (CodeMin, CodeMax), bit (Status), uniqueidentifier (the Moein columns) and a
                    // datetime type (Modified). For example, an int column cast to Int64 throws
                    // InvalidCastException.
                    if (dr["CodeMin"] != DBNull.Value)
                        item.CodeMin = (Int64)(dr["CodeMin"]);
                    if (dr["CodeMax"] != DBNull.Value)
                        item.CodeMax = (Int64)(dr["CodeMax"]);
                    if (dr["Status"] != DBNull.Value)
                        item.Status = (bool)(dr["Status"]);
                    if (dr["MoeinGuid"] != DBNull.Value)
                        item.MoeinGuid = (Guid)(dr["MoeinGuid"]);
                    if (dr["MoeinSellGuid"] != DBNull.Value)
                        item.MoeinSellGuid = (Guid)(dr["MoeinSellGuid"]);
                    if (dr["MoeinBuyGuid"] != DBNull.Value)
                        item.MoeinBuyGuid = (Guid)(dr["MoeinBuyGuid"]);
                    if (dr["MoeinBackSellGuid"] != DBNull.Value)
                        item.MoeinBackSellGuid = (Guid)(dr["MoeinBackSellGuid"]);
                    if (dr["MoeinBackBuyGuid"] != DBNull.Value)
                        item.MoeinBackBuyGuid = (Guid)(dr["MoeinBackBuyGuid"]);
                    if (dr["MoeinReceptionGuid"] != DBNull.Value)
                        item.MoeinReceptionGuid = (Guid)(dr["MoeinReceptionGuid"]);
                    if (dr["MoeinPardakhtGuid"] != DBNull.Value)
                        item.MoeinPardakhtGuid = (Guid)(dr["MoeinPardakhtGuid"]);
                    if (dr["MoeinAmaniMaNazdDigaranGuid"] != DBNull.Value)
                        item.MoeinAmaniMaNazdDigaranGuid = (Guid)(dr["MoeinAmaniMaNazdDigaranGuid"]);
                    if (dr["MoeinAmaniDigaranNazdMaGuid"] != DBNull.Value)
                        item.MoeinAmaniDigaranNazdMaGuid = (Guid)(dr["MoeinAmaniDigaranNazdMaGuid"]);
                    if (dr["Modified"] != DBNull.Value)
                        item.Modified = (DateTime)(dr["Modified"]);
                    // The column is read as text, parsed to a short and cast to the enum; the
                    // finally block below may still overwrite the result.
                    if (dr["ServerStatus"] != DBNull.Value)
                        item.ServerStatus = (ServerStatusForClient)PacketParser.Utilities.ParseToShort(dr["ServerStatus"].ToString());

                    return item;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // This runs before the value reaches the caller, and item is the very object
                    // being returned, so the caller sees the change. Any status other than Saved
                    // or Registered becomes Saved, whether it was read from the row or left unset
                    // because the column was DBNull. item is assigned before the try, so the null
                    // check always passes.
                    if (item != null)
                    {
                        if (item.ServerStatus != ServerStatusForClient.Saved && item.ServerStatus != ServerStatusForClient.Registered)
                            item.ServerStatus = ServerStatusForClient.Saved;

                    }
                }
            }
        }
        
        /// <summary>
        /// Saves one item on cn, which must already be open; this overload never opens or closes
        /// it. tryCount is the number of retries left after this attempt. With the default 10, a
        /// persistent failure makes 11 attempts, one second apart, and then returns a response with
        /// SaveResultStatus false instead of throwing.
        /// </summary>
        public async System.Threading.Tasks.Task<PacketParser.EventArgs.SaveResponse> SaveAsync(System.Data.SqlClient.SqlConnection cn, Int16 DepId,long hashid, ENSource source, WebTafsilGroup item, System.Threading.CancellationToken token, int tryCount = 10)
        {
            using (var monitor = new JaegerMonitor())
            {
                PacketParser.EventArgs.SaveResponse ret = new PacketParser.EventArgs.SaveResponse();
                int Error = 0;
                // Every path through the body returns or throws, so the loop body runs once per
                // call; repeats come from the recursive call in the catch.
                do
                {
                    try
                    {
                        token.ThrowIfCancellationRequested();
                        // The status written depends on the sender: a Client source saves as
                        // Registered, any other source as Saved. It is set on the caller's own
                        // object, so the caller sees it afterwards.
                        if (source == ENSource.Client)
                            item.ServerStatus = ServerStatusForClient.Registered;
                        else
                            item.ServerStatus = ServerStatusForClient.Saved;

                        token.ThrowIfCancellationRequested();

                        SqlCommand _cmd = new SqlCommand("[sp_Web_TafsilLevel_Save]", cn);
                        _cmd.CommandType = CommandType.StoredProcedure;
                        _cmd.Parameters.AddWithValue("DepId", DepId);

                        _cmd.Parameters.AddWithValue("Guid", item.Guid);
                        // A null Name, TBL or Description is sent as an empty string rather than a
                        // missing value.
                        _cmd.Parameters.AddWithValue("Name", item.Name ?? "");
                        _cmd.Parameters.AddWithValue("TBL", item.Tbl ?? "");
                        _cmd.Parameters.AddWithValue("CodeMin", item.CodeMin);
                        _cmd.Parameters.AddWithValue("CodeMax", item.CodeMax);
                        _cmd.Parameters.AddWithValue("Status", item.Status);
                        _cmd.Parameters.AddWithValue("MoeinGuid", item.MoeinGuid);
                        _cmd.Parameters.AddWithValue("MoeinSellGuid", item.MoeinSellGuid);
                        _cmd.Parameters.AddWithValue("MoeinBuyGuid", item.MoeinBuyGuid);
                        _cmd.Parameters.AddWithValue("MoeinBackSellGuid", item.MoeinBackSellGuid);
                        _cmd.Parameters.AddWithValue("MoeinBackBuyGuid", item.MoeinBackBuyGuid);
                        _cmd.Parameters.AddWithValue("MoeinReceptionGuid", item.MoeinReceptionGuid);
                        _cmd.Parameters.AddWithValue("MoeinPardakhtGuid", item.MoeinPardakhtGuid);
                        _cmd.Parameters.AddWithValue("MoeinAmaniMaNazdDigaranGuid", item.MoeinAmaniMaNazdDigaranGuid);
                        _cmd.Parameters.AddWithValue("MoeinAmaniDigaranNazdMaGuid", item.MoeinAmaniDigaranNazdMaGuid);

                        _cmd.Parameters.AddWithValue("Description", item.Description ?? "");

                        _cmd.Parameters.AddWithValue("@ServerStatus", (item?.ServerStatus ?? 0));

                        // Delivery status is recorded only after the stored procedure succeeds. A
                        // Client save updates the delivery info for this Guid, while any other
                        // source saves a new record carrying the sender's hashid. A failure here
                        // also falls into the catch below and retries the whole save, stored
                        // procedure included.
                        await _cmd.ExecuteNonQueryAsync(token);
                        if (source == ENSource.Client)
                            CLSEntitiesDeliveryStatus.UpdateDeliveryInfo(DepId, cn, item.Guid, PacketParser.Entities.EntityPart.TafsilLevel, true, 0, "", "", null);
                        else
                        {
                            WebEntitiesDeliveryStatus _WebEntitiesDeliveryStatus = new WebEntitiesDeliveryStatus
                            {
                                Guid = item.Guid,
                                DepId = DepId,
                                SenderHashId = hashid,
                                 EntityPart = EntityPart.TafsilLevel
                            };
                            CLSEntitiesDeliveryStatus.Save(_WebEntitiesDeliveryStatus, null, cn);
                            _WebEntitiesDeliveryStatus = null;
                        }

                        // The host reference is ClsConnection.HostPrefix followed by the Guid's
                        // text; ReferencedId is always 0 on success.
                        ret.HostRefrenced = WebHesabDAL.ClsConnection.HostPrefix + item.Guid.ToString();
                        ret.ReferencedId = 0;
                        ret.Guid = item.Guid;
                        ret.Date = DateTime.Now;
                        ret.SaveResultStatus = true;
                        return ret;

                    }
                    catch (OperationCanceledException)
                    {
                        // Cancellation, from the token checks or from ExecuteNonQueryAsync, is
                        // rethrown at once and is never retried or turned into a failed response.
                        throw;
                    }
                    catch (Exception ex)
                    {
                        Error = 1;
                        // Trace with the default: the attempt with 10 fails, waits and recurses
                        // with 9, and so on. When the call made with 0 fails, it skips this
                        // branch, logs and returns the failure, which each outer call then returns
                        // unchanged.
                        if (tryCount > 0)
                        {
                            // The wait does not watch the token, so cancellation is next noticed
                            // at the first token check of the following attempt.
                            await System.Threading.Tasks.Task.Delay(1000);
                            return await SaveAsync(cn, DepId, hashid,source, item, token, --tryCount);
                        }

                        WebErrorLog.ErrorLogInstance.StartLog(ex, "33333");
                        ret.Guid = item.Guid;
                        ret.Date = DateTime.Now;
                        ret.Message = ex.Message;
                        ret.SaveResultStatus = false;
                        ret.Shortmessage = ex.Message;
                        return ret;
                    }

                } while (Error != 0);
            }
        }
        /// <summary>
        /// Deletes every Web_TafsilLevel row for depId on its own connection. It returns true once
        /// the statement completes, whatever the row count, zero included. Any error is logged and
        /// rethrown, so it never returns false.
        /// </summary>
        public bool DeleteByDepId(Int16 depId)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand _cmd = new SqlCommand(@"DELETE FROM [dbo].[Web_TafsilLevel] WHERE  DepId=@DepId", cn);
                        _cmd.CommandType = System.Data.CommandType.Text;
                        _cmd.Parameters.AddWithValue("@DepId", depId);
                        cn.Open();
                        _cmd.ExecuteNonQuery();
                        cn.Close();
                    }
                    return true;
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
        /// Saves the items in order over one connection opened here, awaiting each before starting
        /// the next, so the result list lines up one to one with lst. A failing item doesn't stop
        /// the batch; it appears as a response with SaveResultStatus false. Each item gets a fixed
        /// retry budget of 10, and this overload's own tryCount is not passed on. Cancellation, or
        /// an error opening the connection, throws and drops the responses gathered so far.
        /// </summary>
        public async System.Threading.Tasks.Task<List<PacketParser.EventArgs.SaveResponse>> SaveAsync(Int16 DepId,long hashid, ENSource source, IEnumerable<WebTafsilGroup> lst,System.Threading.CancellationToken token, int tryCount = 10)
        {
            using (var monitor = new JaegerMonitor ())
            {
                List<PacketParser.EventArgs.SaveResponse> ret;
                ret = new List<PacketParser.EventArgs.SaveResponse>();
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        cn.Open();

                        foreach (var item in lst)
                        {
                            token.ThrowIfCancellationRequested();
                            ret.Add(await SaveAsync(cn, DepId, hashid,source, item, token, 10));
                        }
                        cn.Close();
                    }

                }catch (OperationCanceledException)
                { 
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "111111");

                    throw;
                }
                return ret;
            }
        }
        /// <summary>
        /// Returns null, not a partial list, when cancellation is seen between rows, while an empty
        /// list means no rows came back. The token is checked only after each successful Read, so
        /// running the query itself is not cancelled.
        /// </summary>
        public List<WebTafsilGroup> GetAll(Int16 DepId, DateTime Modified,System.Threading.CancellationToken cancellationToken)
        {
            using (new JaegerMonitor())
            {
                try
                {

                    List<WebTafsilGroup> ret = new List<WebTafsilGroup>();

                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand _cmd = new SqlCommand(@"[sp_Web_TafsilLevel_SelectByModified]", cn);
                        _cmd.CommandType = CommandType.StoredProcedure;
                        _cmd.Parameters.AddWithValue("@DepID", DepId);
                        _cmd.Parameters.AddWithValue("@Modified", Modified);
                        cn.Open();
                        using (SqlDataReader dr = _cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                if (cancellationToken.IsCancellationRequested)
                                {
                                    cn.Close();
                                    return null;
                                }
                                ret.Add(LoadData(dr));
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }

                    return ret;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);

                    throw;
                }
            }
        }
        /// <summary>
        /// Same DELETE and the same true-or-throw result as the instance DeleteByDepId, but
        /// callable without an instance.
        /// </summary>
        public static bool DeleteByDepID(Int16 DepID)
        {
            using (new JaegerMonitor())
            {
                try
                {

                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand _cmd = new SqlCommand(@"delete from Web_TafsilLevel where DepID=@DepID", cn);
                        _cmd.CommandType = CommandType.Text;
                        _cmd.Parameters.AddWithValue("@DepID", DepID);
                        cn.Open();
                        _cmd.ExecuteNonQuery();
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
        /// Returns null when no row comes back for depId and guid. If several rows come back, only
        /// the first is loaded.
        /// </summary>
        public WebTafsilGroup Get(Int16 depId, Guid guid)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    WebTafsilGroup item = null;
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand _cmd = new SqlCommand(@"sp_Web_TafsilLevel_SelectRowByGuid", cn);
                        _cmd.CommandType = CommandType.StoredProcedure;
                        _cmd.Parameters.AddWithValue("@DepID", depId);
                        _cmd.Parameters.AddWithValue("@guid", guid);
                        cn.Open();
                        using (SqlDataReader dr = _cmd.ExecuteReader())
                        {
                            if ( dr.Read())
                                item = LoadData(dr);

                            dr.Close();
                            cn.Close();
                            return item;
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

        #region Singleton

        /// <summary>
        /// The one shared instance is built on the first read of this property: the nested class's
        /// explicit static constructor stops the runtime from initialising the field any earlier.
        /// </summary>
        public static CLSTafsilGroup TafsilLevelInstance => NestedTafsilLevel.TafsilLevelInstance;

        private class NestedTafsilLevel
        {
            static NestedTafsilLevel()
            {
            }

            internal static readonly CLSTafsilGroup TafsilLevelInstance = new CLSTafsilGroup();
        }
        #endregion
        // The interface's members in the form it names them (async), over the class's own members above.
        Task<List<WebTafsilGroup>> global::Server.Core.IDalTafsilGroup.GetAllAsync(short depId, DateTime modified, CancellationToken cancellationToken) => Task.FromResult<List<WebTafsilGroup>>(GetAll(depId, modified, cancellationToken));
        /// <summary>
        /// Both interface members run the synchronous query on the calling thread before returning
        /// an already-completed task. Errors from Get or GetAll are therefore thrown by the call
        /// itself rather than stored in the task. GetAll's null on cancellation becomes the task's
        /// result.
        /// </summary>
        Task<WebTafsilGroup> global::Server.Core.IDalTafsilGroup.GetAsync(short depId, Guid guid) => Task.FromResult<WebTafsilGroup>(Get(depId, guid));
    }
}
