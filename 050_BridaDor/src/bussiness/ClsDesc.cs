/*
 * Reads and writes WebDesc records in SQL Server through stored procedures. It can fetch one
 * record by Guid, fetch every record in one partition, list partition ids, delete a record, and
 * save a batch. Each public method opens its own connection from ClsConnection.ConnectionString,
 * except the batch save, which opens one connection and hands it to the private per-item Save for
 * every item. The private reader-based LoadData turns the current row into a WebDesc and is shared
 * by LoadData(Guid) and GetAll. Failures are logged through WebErrorLog: most methods rethrow,
 * while per-item save and GetPartitions return a failure value instead.
 */
using Microsoft.Win32;
using PacketParser;
using PacketParser.EventArgs;
using PacketParser.Entities;
using Server.Core;
using Server.Core.Connection;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using WebHesabDAL;

namespace BridaDor.bussiness
{
    public class ClsDesc : IDalDesc
    {
        /// <summary>
        /// Maps the row the reader is already positioned on, so the caller must have called Read()
        /// and had it return true. Guid, ServerStatus, Section and the two type columns are unboxed
        /// directly, so a DBNull or a different stored type there throws. The text columns go
        /// through ToString, which turns DBNull into an empty string. The line marker goes into the
        /// log text to show how far mapping got: for example, a failure on Description is logged as
        /// "dr/line:10", and one on Guid or ServerStatus as "dr/line:0".
        /// </summary>
        private WebDesc LoadData(SqlDataReader dr)
        {
            int line = 0;
            using var l = new JaegerMonitor();
            WebDesc webDesc = new WebDesc();
            try
            {
                webDesc.Guid = (Guid)dr["Guid"];
                // The column must hold a short before the enum cast; Section is read the same way,
                // and Save writes ServerStatus back as a short.
                webDesc.ServerStatus = (ServerStatusForClient)((short)dr["ServerStatus"]);
                line = 7;
                webDesc.SourceType = (TicketTargetEnum)dr["SourceType"];
                line = 8;
                webDesc.Source = (dr["Source"]).ToString();
                line = 9;
                webDesc.Section = (DescSection)((short)dr["Section"]);
                line = 10;
                webDesc.Description = (dr["Description"]).ToString();
                line = 11;
                webDesc.DestinationType = (TicketTargetEnum)dr["DestinationType"];
                line = 12;
                webDesc.Destination = (dr["Destination"]).ToString();
                line = 15;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"dr/line:{line}");
                throw ex;
            }
            return webDesc;
        }
        /// <summary>
        /// Returns null when the procedure yields no row. Only the first row is mapped if more come
        /// back. Errors are logged with the requested Guid and rethrown.
        /// </summary>
        public WebDesc LoadData(Guid guid)
        {
            using var l = new JaegerMonitor();
            try
            {
                WebDesc webDesc = null;
                using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("sp_Desc_SelectRow", cn) { CommandType = CommandType.StoredProcedure };
                    cmd.Parameters.AddWithValue("@Guid", guid);
                    cn.Open();
                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        if (dr.Read())
                        {
                            webDesc = LoadData(dr);
                        }
                        dr.Close();
                        cn.Close();
                    }
                }
                return webDesc;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Guid:{guid}");
                throw ex;
            }
        }

        /// <summary>
        /// Saves a batch on one shared connection and returns one SaveResponse per non-null item,
        /// so the result can be shorter than the input. A failing item does not stop the batch; it
        /// comes back with SaveResultStatus false. Cancellation is checked before each item, and a
        /// cancel mid-batch throws away the collected responses, though rows already saved are not
        /// undone here.
        /// </summary>
        public async Task<IEnumerable<SaveResponse>> Save(short depId, long hashId, IEnumerable<WebDesc> lst, ENSource source, CancellationToken token)
        {
            using var l = new JaegerMonitor();
            var ret = new List<SaveResponse>();
            try
            {
                token.ThrowIfCancellationRequested();
                var dep = await ClsDepartment.DepartmentInstance.LoadDataAsync(depId);
                // The department is loaded before any connection is opened, so an unknown depId
                // fails the whole call without touching a row.
                if (dep == null)
                    throw new Exception("DepId is null / Id:" + depId);
                bool useOldAndroid = dep.UseOldAndroid;

                using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    await cn.OpenAsync(token);

                    foreach (var item in lst)
                    {
                        if (item == null)
                            continue;

                        token.ThrowIfCancellationRequested();

                        ret.Add(Save(cn, depId, hashId, item, source));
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
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }

            return ret;
        }
        /// <summary>
        /// Saves one item and records its delivery on the caller's open connection. It overwrites
        /// item.ServerStatus on the caller's object: Receive when the source is Server, Send
        /// otherwise. After the row is saved, a Server source calls UpdateDeliveryInfo for the
        /// Guid, and any other source saves a new delivery-status entry tagged with the sender's
        /// hashId.
        /// </summary>
        private SaveResponse Save(SqlConnection cn, short depid, long hashId, WebDesc item, ENSource source)
        {
            using var l = new JaegerMonitor();
            SaveResponse saveResponse = new SaveResponse();
            try
            {
                using (SqlCommand cmd = new SqlCommand("[sp_Web_Desc_Save]", cn) { CommandType = CommandType.StoredProcedure })
                {
                    item.ServerStatus = (source == ENSource.Server) ? ServerStatusForClient.Receive : ServerStatusForClient.Send;
                    cmd.Parameters.AddWithValue("Guid", item.Guid);
                    // The ?? fallbacks send an empty string or 0 when a text or type field is
                    // null.
                    cmd.Parameters.AddWithValue("SourceType", item?.SourceType ?? 0);
                    cmd.Parameters.AddWithValue("Source", item?.Source ?? "");
                    cmd.Parameters.AddWithValue("Section", item.Section);
                    cmd.Parameters.AddWithValue("Description", item?.Description ?? "");
                    cmd.Parameters.AddWithValue("DestinationType", item?.DestinationType ?? 0);
                    cmd.Parameters.AddWithValue("Destination", item?.Destination ?? "");
                    cmd.Parameters.AddWithValue("DepID", depid);
                    cmd.Parameters.AddWithValue("ServerStatus", (short)item.ServerStatus);
                    cmd.ExecuteNonQuery();
                    if (source == ENSource.Server)
                        CLSEntitiesDeliveryStatus.UpdateDeliveryInfo(depid, cn, item.Guid, EntityPart.Desc, true, 0, "", "", null);
                    else
                    {
                        var info = new WebEntitiesDeliveryStatus()
                        {
                            Guid = item.Guid,
                            DepId = depid,
                            SenderHashId = hashId,
                            EntityPart = EntityPart.Desc
                        };
                        CLSEntitiesDeliveryStatus.Save(info, null, cn);
                    }
                    // HostRefrenced is HostPrefix followed by the Guid in its default string form.
                    saveResponse.HostRefrenced = ClsConnection.HostPrefix + item.Guid.ToString();
                    saveResponse.RequestRefrencedId = item.Guid;
                    saveResponse.Guid = item.Guid;
                    saveResponse.Date = DateTime.Now;
                    saveResponse.SaveResultStatus = true;
                    return saveResponse;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, item.ToString(false));
                saveResponse.Guid = item.Guid;
                saveResponse.Date = DateTime.Now;
                saveResponse.Message = ex.Message;
                saveResponse.SaveResultStatus = false;
                saveResponse.Shortmessage = ex.Message;
                return saveResponse;
            }
        }

        /// <summary>
        /// Reads every row for the connection's HashId and DepId in the given partition.
        /// Cancellation here does not throw: it returns null instead of a partial list, so callers
        /// must tell null apart from an empty list. Other errors are logged with the line marker
        /// and rethrown.
        /// </summary>
        public IEnumerable<WebDesc> GetAll(IClsConnectionData connection, short partition)
        {
            using var l = new JaegerMonitor();
            int line = 0;
            try
            {
                line = 1;
                List<WebDesc> ret = new List<WebDesc>();
                line = 2;
                using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    line = 3;
                    using (SqlCommand cmd = new SqlCommand("[sp_Desc_SelectByPartition]", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        line = 4;
                        cmd.Parameters.AddWithValue("@HashId", connection.HashId);
                        cmd.Parameters.AddWithValue("@DepID", connection.DepId);
                        cmd.Parameters.AddWithValue("@PartitionId", partition);
                        line = 10;
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            line = 15;
                            while (dr.Read())
                            {
                                line = 16;
                                // The token is checked after each Read and before mapping, so the
                                // row just read is dropped on cancel.
                                if (connection.cancellationToken.IsCancellationRequested)
                                {
                                    line = 17;
                                    cn.Close();
                                    return null;
                                }
                                line = 18;
                                ret.Add(LoadData(dr));
                            }
                            line = 19;
                            dr.Close();
                            cn.Close();
                            return ret;
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                throw;
            }
            
        }

        /// <summary>
        /// Returns true whenever the procedure runs without an exception, whether or not a row
        /// matched the Guid. Errors are rethrown, so this never returns false.
        /// </summary>
        public bool Delete(Guid guid)
        {
            using var l = new JaegerMonitor();
            try
            {
                using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("sp_Desc_DeleteRow", cn) { CommandType = CommandType.StoredProcedure };
                    cmd.Parameters.AddWithValue("@Guid", guid);
                    cn.Open();
                    cmd.ExecuteNonQuery();
                    cn.Close();
                    return true;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Collects the first column of each row, skipping DBNull and parsing the text through
        /// Utilities.ParseToShort with 0 as the fallback argument. Cancellation throws. Any other
        /// error is logged and gives null rather than an exception, whereas an empty list means the
        /// query returned no usable rows.
        /// </summary>
        public IEnumerable<short> GetPartitions(short depId, long hashId, CancellationToken cancellationToken)
        {
            using var l = new JaegerMonitor();
            try
            {
                var ret = new List<short>();
                using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("[sp_Desc_SelectPartitions]", cn) { CommandType = CommandType.StoredProcedure };
                    cmd.Parameters.AddWithValue("@DepID", depId);
                    cmd.Parameters.AddWithValue("@hashId", hashId);
                    cn.Open();
                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                            if (dr[0] != DBNull.Value)
                                ret.Add(Utilities.ParseToShort(dr[0].ToString(), (short)0));
                        }
                        dr.Close();
                        cn.Close();
                    }
                }
                return ret;
            }
            catch (OperationCanceledException)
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

        /// <summary>
        /// Holds the shared instance. It is created the first time ClsDesc.DescInstance is read,
        /// and the runtime runs a type initializer only once, so concurrent first readers all get
        /// the same object.
        /// </summary>
        private class NestedDesc
        {
            // Explicit static constructor to tell C# compiler
            // not to mark type as beforefieldinit
            static NestedDesc()
            {
            }

            internal static readonly ClsDesc DescInstance = new ClsDesc();
        }

        public static ClsDesc DescInstance => NestedDesc.DescInstance;
        // The interface's members in the form it names them (async), over the class's own members above.
        Task<IEnumerable<WebDesc>> global::Server.Core.IDalDesc.GetAllAsync(IClsConnectionData connection, short partition = 0) => Task.FromResult<IEnumerable<WebDesc>>(GetAll(connection, partition));
        /// <summary>
        /// These three run the synchronous methods before wrapping the result, so the returned task
        /// is already complete. An exception from GetPartitions, GetAll or LoadData is thrown by
        /// the call itself, not stored in the task.
        /// </summary>
        Task<IEnumerable<short>> global::Server.Core.IDalDesc.GetPartitionsAsync(short depId, long hashId, CancellationToken cancellationToken) => Task.FromResult<IEnumerable<short>>(GetPartitions(depId, hashId, cancellationToken));
        Task<PacketParser.Entities.WebDesc> global::Server.Core.IDalDesc.LoadDataAsync(Guid guid) => Task.FromResult<PacketParser.Entities.WebDesc>(LoadData(guid));
        /// <summary>
        /// Being async, this one places any exception from the batch Save inside the returned task.
        /// </summary>
        async Task<IEnumerable<PacketParser.EventArgs.SaveResponse>> global::Server.Core.IDalDesc.SaveAsync(short depId, long hashId, IEnumerable<WebDesc> lst, ENSource source, CancellationToken token) => await Save(depId, hashId, lst, source, token);
    }
}
