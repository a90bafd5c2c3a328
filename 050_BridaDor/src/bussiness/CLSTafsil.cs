/*
 * Reads, saves and deletes Tafsil account rows in the Web_Tafsil table of the SQL Server database
 * named by WebHesabDAL.ClsConnection, and turns the rows into WebTafsil objects. Every read passes
 * each row through LoadData, which prefers the JSON in SerializedData and falls back to the
 * separate columns. Saving runs one stored-procedure call per item over a single shared
 * connection, then writes delivery status for that item on the same connection, retrying a failed
 * item after a one-second pause. Read methods log unexpected errors and return null instead of
 * throwing, so callers must tell null (failure) apart from an empty list.
 */
using PacketParser;
using PacketParser.EventArgs;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Data;
using Server.Core;

namespace BridaDor.bussiness
{
    public class ClsTafsil : IDalTafsil
    {
        /// <summary>
        /// The nested class's empty static constructor stops the runtime from building the instance
        /// early, so the single ClsTafsil is created on first access of this property, under the
        /// type initializer's thread-safe rules.
        /// </summary>
        public static ClsTafsil TafsilInstance => NestedTafsil.TafsilInstance;

        class NestedTafsil
        {
            static NestedTafsil()
            {
            }
            internal static readonly ClsTafsil TafsilInstance = new ClsTafsil();
        }

        /// <summary>
        /// Builds one WebTafsil from the reader's current row. It either returns the object
        /// deserialized from SerializedData or a new object filled column by column, and returns
        /// null if any read or cast fails. loadGardeshHesab decides whether the binary GardeshHesab
        /// column is read at all.
        /// </summary>
        private static WebTafsil LoadData(System.Data.SqlClient.SqlDataReader dr, bool loadGardeshHesab)
        {
            WebTafsil ret = null;
            using (var monitor = new JaegerMonitor())
            {
                try
                {

                    ret = new WebTafsil();
                    // The JSON copy wins whenever it holds text, so the separate columns below are
                    // only a fallback for rows without usable JSON.
                    if (dr["SerializedData"] != DBNull.Value && !string.IsNullOrEmpty(dr["SerializedData"].ToString()))
                    {
                        var tmp = WebTafsil.FromString(dr["SerializedData"].ToString());
                        // A deserialized object with an empty Name is treated as unusable, and
                        // control falls through to the column path, which uses the fresh ret made
                        // above.
                        if (tmp != null && !string.IsNullOrEmpty(tmp.Name))
                        {
                            // The save path clears GardeshHesab before it serializes, so the JSON
                            // normally lacks it. The bytes are then taken from their own column,
                            // but only when the caller asked for them.
                            if (tmp.GardeshHesab == null && loadGardeshHesab && dr["GardeshHesab"] != DBNull.Value) tmp.GardeshHesab = (byte[])dr["GardeshHesab"];
                            return tmp;
                        }
                    }
                    // From here each column is copied only when it is not NULL, so a NULL column
                    // leaves the property at the WebTafsil default.
                    if (dr["Guid"] != DBNull.Value) ret.Guid = (Guid)dr["GUID"];
                    if (dr["Account"] != DBNull.Value)
                        ret.Account = dr["Account"].ToString().ParseToDecimal(0.0000001M);
                    if (dr["Code"] != DBNull.Value)
                        ret.Code = (long)dr["Code"].ToString().ParseToInt(0);
                    if (dr["DateM"] != DBNull.Value)
                        ret.DateM = (DateTime)dr["DateM"];

                    if (dr["Description"] != DBNull.Value)
                        ret.Description = (string)dr["Description"].ToString();
                    if (dr["Modified"] != DBNull.Value)
                        ret.Modified = (DateTime)dr["Modified"];
                    if (dr["Name"] != DBNull.Value)
                        ret.Name = (string)dr["Name"].ToString();
                    if (dr["Status"] != DBNull.Value)
                        ret.Status = (bool)dr["Status"];
                    if (dr["System"] != DBNull.Value)
                        ret.System = (bool)dr["System"];
                    if (dr["HType"] != DBNull.Value)
                        ret.HType = (HesabType)dr["HType"].ToString().ParseToShort(0);
                    if (dr["TafsilLevelGuid"] != DBNull.Value)
                        ret.TafsilGroupGuid = (Guid)dr["TafsilLevelGuid"];
                    if (dr["ServerStatus"] != DBNull.Value)
                        ret.ServerStatus = (ServerStatusForClient)dr["ServerStatus"].ToString().ParseToShort(0);
                    // This binary column is read only on request, which keeps list reads lighter
                    // when callers pass false.
                    if (loadGardeshHesab)
                        if (dr["GardeshHesab"] != DBNull.Value) ret.GardeshHesab = (byte[])dr["GardeshHesab"];
                    if (dr["HID"] != DBNull.Value) ret.HID = (int)dr["HID"];
                    if (dr["HTreeID"] != DBNull.Value) ret.HTreeID = (int)dr["HTreeID"];
                    if (dr["DeliveryDate"] != DBNull.Value) ret.DeliveryDate = (DateTime?)dr["DeliveryDate"];
                    if (dr["DeliveryId"] != DBNull.Value) ret.DeliveryId = (int)dr["DeliveryId"];
                    if (dr["DeliveryMessage"] != DBNull.Value) ret.DeliveryMessage = dr["DeliveryMessage"].ToString();
                    if (dr["DeliveryShortMessage"] != DBNull.Value) ret.DeliveryShortMessage = dr["DeliveryShortMessage"].ToString();

                }
                catch (System.Exception x)
                {
                    // A failure on any column drops the whole row: it is logged, null is returned,
                    // and every caller in this class skips null rows.
                    WebErrorLog.ErrorLogInstance.StartLog(x, "LoadData(datareader) ");
                    return null;
                }
                return ret;
            }
        }

        /// <summary>
        /// Saves every item over one connection opened once for the batch and returns one
        /// SaveResponse per saved item. A failing item becomes a response with SaveResultStatus
        /// false instead of stopping the batch.
        /// </summary>
        public async Task<List<SaveResponse>> SaveAsync(short DepId, long hashId, ENSource source, IEnumerable<WebTafsil> lst, CancellationToken token)
        {
            using (var monitor = new JaegerMonitor())
            {
                List<SaveResponse> ret = new List<SaveResponse>();
                try
                {
                    using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        await cn.OpenAsync(token);
                        foreach (WebTafsil item in lst)
                        {
                            // Null items are skipped without a response, so the result list can be
                            // shorter than lst and its positions need not line up with the input.
                            if (item == null) continue;
                            // Cancellation is checked before each item, so items already written
                            // stay written when the token fires partway through.
                            token.ThrowIfCancellationRequested();
                            // The value 10 is the retry budget passed to the per-item save,
                            // allowing up to 11 attempts for each item.
                            ret.Add(await SaveAsync(
                                        cn,
                                        item,
                                        DepId,
                                        hashId,
                                        source,
                                        token,
                                        10
                                        ));
                        }
                        cn.Close();
                    }
                }
                catch (System.Threading.ThreadAbortException)
                {
                    // Thread aborts and cancellations pass through without logging. Any other
                    // error, such as a failed open, is logged and rethrown, so the caller never
                    // gets a partial list from a failed batch.
                    throw;
                }
                catch (System.OperationCanceledException)
                {
                    throw;
                }
                catch (System.Exception x)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(x, "SaveAsync(short DepId, IEnumerable<WebTafsil> list, CancellationToken token)");
                    throw;
                }
                return ret;
            }
        }


        /// <summary>
        /// Removes every Web_Tafsil row of the department. It returns true even when no row
        /// matched, and false only after an exception has been logged.
        /// </summary>
        public bool DeleteByDepId(short depId)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("DELETE FROM [dbo].[Web_Tafsil] WHERE  DepId=@DepId", cn);
                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.Parameters.AddWithValue("@DepId", depId);
                        cn.Open();
                        cmd.ExecuteNonQuery();
                        cn.Close();
                    }
                    return true;
                }
                catch (System.Exception x)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(x, string.Empty);
                    return false;
                }
            }
        }


        /// <summary>
        /// Writes one item through sp_Web_Tafsil_Save on the caller's open connection, then records
        /// delivery status on that same connection. Any error other than cancellation or abort
        /// restarts the whole attempt, stored-procedure call included, until tryCount runs out.
        /// </summary>
        private async Task<SaveResponse> SaveAsync(SqlConnection cn, WebTafsil item, short Depid, long hashid, ENSource source, CancellationToken token, short tryCount)
        {
            using (var monitor = new JaegerMonitor())
            {
                SaveResponse ret = new SaveResponse();
                try
                {
                    // This sets ServerStatus on the caller's own object, so the change is still
                    // there after the call returns.
                    if (source == ENSource.AddHesabClient) item.ServerStatus = ServerStatusForClient.AddHesabClientModify;
                    else item.ServerStatus = ServerStatusForClient.WebHesabClientModify;

                    System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("[sp_Web_Tafsil_Save]", cn);
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    // A DateM with a year below 2000 is treated as unset and replaced with the
                    // current time, also on the caller's object.
                    if (item.DateM.Year < 2000) item.DateM = DateTime.Now;
                    token.ThrowIfCancellationRequested();
                    cmd.Parameters.AddWithValue("Guid", item.Guid);
                    cmd.Parameters.AddWithValue("DepID", Depid);
                    cmd.Parameters.AddWithValue("Description", item.Description ?? "");
                    cmd.Parameters.AddWithValue("TafsilLevelGuid", item.TafsilGroupGuid);
                    cmd.Parameters.AddWithValue("Code", item.Code);
                    cmd.Parameters.AddWithValue("Status", item.Status);
                    cmd.Parameters.AddWithValue("System", item.System);
                    cmd.Parameters.AddWithValue("Account", item.Account);
                    cmd.Parameters.AddWithValue("DateM", item.DateM);
                    cmd.Parameters.AddWithValue("Name", item.Name);
                    cmd.Parameters.AddWithValue("HType", item.HType);
                    cmd.Parameters.AddWithValue("ServerStatus", item?.ServerStatus ?? ServerStatusForClient.Neutral);

                    // GardeshHesab is removed only while the JSON is built, so SerializedData
                    // never carries the bytes, and it is restored right after. LoadData depends on
                    // this when it reads the bytes from their own column.
                    var gardesh = item.GardeshHesab;
                    item.GardeshHesab = null;
                    cmd.Parameters.AddWithValue("SerializedData", item?.ToStringJson() ?? "");
                    item.GardeshHesab = gardesh;
                    cmd.Parameters.AddWithValue("HID", item?.HID ?? 0);
                    cmd.Parameters.AddWithValue("HTreeID", item?.HTreeID ?? 0);
                    cmd.Parameters.AddWithValue("DeliveryId", item?.DeliveryId ?? 0);
                    cmd.Parameters.AddWithValue("DeliveryDate", item?.DeliveryDate ?? DateTime.Now);
                    cmd.Parameters.AddWithValue("DeliveryMessage", item?.DeliveryMessage ?? "");
                    cmd.Parameters.AddWithValue("DeliveryShortMessage", item?.DeliveryShortMessage ?? "");
                    // The GardeshHesab parameter is added only for a non-empty array, so an empty
                    // or null one is never sent.
                    if (gardesh?.Any() == true) cmd.Parameters.AddWithValue("GardeshHesab", gardesh?.ToArray());
                    token.ThrowIfCancellationRequested();
                    await cmd.ExecuteNonQueryAsync(token);

                    // Saves that come from AddHesabClient update the existing delivery info as
                    // delivered. Saves from any other source write a new delivery-status record
                    // that carries the sender's hashid.
                    if (source == ENSource.AddHesabClient)
                        CLSEntitiesDeliveryStatus.UpdateDeliveryInfo(
                                       Depid,
                                       cn,
                                       item.Guid,
                                       EntityPart.Tafsil,
                                       true,
                                       0,
                                       "",
                                       "",
                                       null);
                    else
                    {
                        WebEntitiesDeliveryStatus entityDeliveryStatus = new WebEntitiesDeliveryStatus()
                        {
                            Guid = item.Guid,
                            DepId = Depid,
                            SenderHashId = hashid,
                            EntityPart = EntityPart.Tafsil,
                        };
                        CLSEntitiesDeliveryStatus.Save(entityDeliveryStatus, null, cn);
                    }
                    // The host reference is HostPrefix followed by the item's Guid text, and
                    // ReferencedId is always 0 on success.
                    ret.HostRefrenced = WebHesabDAL.ClsConnection.HostPrefix + item.Guid.ToString();
                    ret.ReferencedId = 0;
                    ret.Guid = item.Guid;
                    ret.Date = DateTime.Now;
                    ret.SaveResultStatus = true;
                    return ret;
                }
                catch (System.Threading.ThreadAbortException)
                {
                    throw;
                }
                catch (System.OperationCanceledException)
                {
                    throw;
                }
                catch (System.Exception x)
                {
                    // With the starting budget of 10, a save that keeps failing runs 11 times with
                    // ten one-second waits between attempts. Only the last error is logged and
                    // reported in Message and Shortmessage.
                    if (tryCount > 0)
                    {
                        await System.Threading.Tasks.Task.Delay(1000);
                        return await SaveAsync(cn, item, Depid, hashid, source, token, tryCount: (short)(tryCount - 1));
                    }
                    WebErrorLog.ErrorLogInstance.StartLog(x, "Item:" + item.ToString(false) + "//SaveAsync(SqlConnection cn, WebTafsil item, short Depid, int hashid, ENSource source, CancellationToken token, short tryCount)");
                    ret.Guid = item.Guid;
                    ret.Date = DateTime.Now;
                    ret.Message = x.Message;
                    ret.SaveResultStatus = false;
                    ret.Shortmessage = x.Message;
                    return ret;
                }
            }
        }


        /// <summary>
        /// Returns only the first row the procedure yields. It gives null when there is no row,
        /// when LoadData rejects the row, or on any error. No cancellation token reaches this
        /// method, so the interface form's token has no effect.
        /// </summary>
        public async Task<WebTafsil> GetAsync(Guid guid, short depId, bool loadGardeshHesab)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    WebTafsil ret = null;
                    using (var cn =
                    new System.Data.SqlClient.SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    using (var cmd = new System.Data.SqlClient.SqlCommand("sp_Web_Tafsil_SelectByGuid", cn)
                    { CommandType = System.Data.CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@DepID", depId);
                        cmd.Parameters.AddWithValue("@Guid", guid);
                        await cn.OpenAsync();
                        using (var dr = await cmd.ExecuteReaderAsync())
                        {
                            if (await dr.ReadAsync()) ret = LoadData(dr, loadGardeshHesab);
                            cn.Close();
                            return ret;
                        }
                    }

                }
                catch (System.Exception x)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(x, "");
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns the department's rows that the procedure selects for the Modified value. A
        /// cancellation gives null, not a partial list.
        /// </summary>
        public async Task<List<WebTafsil>> GetAllAsync(short DepId, DateTime Modified, CancellationToken cancellationToken, bool loadGardeshHesab)
        {
            using (var monitor = new JaegerMonitor("GetAll_Modified"))
            {
                try
                {
                    // A Modified value with a year below 1900 is raised to the start of 1900
                    // before it is sent as the parameter.
                    if (Modified.Year < 1900) Modified = new DateTime(1900, 1, 1);
                    List<WebTafsil> list = new List<WebTafsil>();
                    using (var cn =
                    new System.Data.SqlClient.SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    using (var cmd =
                    new System.Data.SqlClient.SqlCommand("sp_Web_Tafsil_SelectByModified", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@DepID", DepId);
                        cmd.Parameters.AddWithValue("@Modified", Modified);
                        await cn.OpenAsync(cancellationToken);
                        using (var dr = await cmd.ExecuteReaderAsync(cancellationToken))
                        {
                            while (await dr.ReadAsync(cancellationToken))
                            {
                                // This check catches a cancellation that arrives between rows. A
                                // cancellation thrown by OpenAsync, ExecuteReaderAsync or
                                // ReadAsync lands in the general catch below, is logged, and also
                                // yields null.
                                if (cancellationToken.IsCancellationRequested)
                                {
                                    cn.Close();
                                    return null;
                                }
                                var item = LoadData(dr, loadGardeshHesab);
                                if (item != null) list.Add(item);
                            }
                            cn.Close();
                            return list;
                        }
                    }
                }
                catch (System.Exception x)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(x, $"DepId:{DepId}/Modified:{Modified}", "GetAll(short DepId, DateTime Modified, CancellationToken cancellationToken)");
                    return null;
                }
            }
        }


        /// <summary>
        /// Returns one partition of the department's rows for the given hashId. The body uses only
        /// blocking ADO.NET calls and has no await, so the returned task is already complete when
        /// the method returns.
        /// </summary>
        public async Task<List<WebTafsil>> GetAllAsync(short DepId, long HashId, int partitionId, CancellationToken cancellationToken, bool loadGardeshHesab)
        {
            using (var monitor = new JaegerMonitor("GetAll_HashPartition"))
            {
                // The line counter records the last step reached, so the error log shows where a
                // failure happened.
                int line = 0;
                try
                {
                    line = 1;
                    List<WebTafsil> list = new List<WebTafsil>();
                    line = 2;
                    using (var cn =
                    new System.Data.SqlClient.SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        line = 3;
                        System.Data.SqlClient.SqlCommand cmd =
                            new System.Data.SqlClient.SqlCommand("[sp_Web_Tafsil_SelectByPartition]", cn);
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        line = 4;
                        // A cancellation before the query, or between rows, returns null. The
                        // using blocks still close the reader and connection on that early return.
                        if (cancellationToken.IsCancellationRequested) return null;
                        line = 5;
                        cmd.Parameters.AddWithValue("@hashId", HashId);
                        line = 6;
                        cmd.Parameters.AddWithValue("@DepId", DepId);
                        line = 7;
                        cmd.Parameters.AddWithValue("@PartitionId", partitionId);
                        line = 8;
                        cn.Open();
                        line = 9;
                        using (var dr = cmd.ExecuteReader())
                        {
                            line = 10;
                            while (!dr.IsClosed && dr.Read())
                            {
                                line = 11;
                                if (cancellationToken.IsCancellationRequested) return null;
                                line = 12;
                                var temp = LoadData(dr, loadGardeshHesab);
                                line = 13;
                                if (temp != null)
                                {
                                    line = 14;
                                    list.Add(temp);
                                    line = 15;
                                }
                                line = 16;
                            }
                            line = 17;
                            dr.Close();
                            cn.Close();
                            line = 18;
                        }
                    }
                    line = 19;
                    return list;
                }
                catch (System.Exception x)
                {
                    // The log includes a ready-made exec statement with the same three arguments,
                    // so the failing call can be replayed by hand.
                    WebErrorLog.ErrorLogInstance.StartLog(x, $"Line:{line} GetAll_HashPartition hashId:{HashId}/DepId:{DepId}/PartitionId:{partitionId} exec sp_Web_Tafsil_SelectByPartition {HashId} {DepId} {partitionId}");
                    return null;
                }
            }
        }

        /// <summary>
        /// Lists the partition numbers for the department and hashId, one per row, taken from the
        /// first column.
        /// </summary>
        public List<short> GetPartitions(short DepId, long hashId, CancellationToken cancellationToken)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    List<short> ret = new List<short>();
                    using (var cn =
                    new System.Data.SqlClient.SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        System.Data.SqlClient.SqlCommand cmd =
                            new System.Data.SqlClient.SqlCommand("[sp_Web_Tafsil_SelectPartitions]", cn);
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@DepID", DepId);
                        cmd.Parameters.AddWithValue("@hashId", hashId);
                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {

                            while (dr.Read())
                            {
                                // Unlike the list readers, cancellation here throws. The catch
                                // below rethrows it instead of turning it into null.
                                cancellationToken.ThrowIfCancellationRequested();
                                // NULL values are skipped, and text that does not parse becomes
                                // partition 0.
                                if (dr[0] != DBNull.Value) ret.Add(dr[0].ToString().ParseToShort(0));
                            }
                            dr.Close();
                            cn.Close();
                            return ret;
                        }
                    }
                }
                catch (System.OperationCanceledException)
                {
                    throw;
                }
                catch (System.Exception x)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(x, "");
                    return null;
                }
            }
        }
        // The interface's members in the form it names them (async), over the class's own members above.
        async Task<WebTafsil> global::Server.Core.IDalTafsil.GetAsync(Guid guid, short depId, bool loadGardeshHesab, CancellationToken token) => await GetAsync(guid, depId, loadGardeshHesab);
        /// <summary>
        /// GetPartitions runs to completion before the task is created. Its exceptions, including a
        /// cancellation, are therefore thrown straight from this call and are not carried inside
        /// the returned task.
        /// </summary>
        Task<List<short>> global::Server.Core.IDalTafsil.GetPartitionsAsync(short depId, long hashId, CancellationToken cancellationToken) => Task.FromResult<List<short>>(GetPartitions(depId, hashId, cancellationToken));

        /// <summary>
        /// The account of this guid in every department that holds it, read like GetAsync above but from the
        /// table itself, with no department filter. The result is null on cancellation or on error.
        /// </summary>
        public async Task<List<WebTafsil>> GetTafsilFromAllDepartments(Guid guid, CancellationToken token)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // Rows that LoadData rejects are left out, so the list can be shorter than the
                    // number of matching rows.
                    List<WebTafsil> list = new List<WebTafsil>();
                    using (var cn =
                    new System.Data.SqlClient.SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    using (var cmd = new System.Data.SqlClient.SqlCommand("SELECT * FROM [dbo].[Web_Tafsil] WHERE Guid=@Guid", cn))
                    {
                        cmd.Parameters.AddWithValue("@Guid", guid);
                        await cn.OpenAsync(token);
                        using (var dr = await cmd.ExecuteReaderAsync(token))
                        {
                            while (await dr.ReadAsync(token))
                            {
                                // Passing false means the GardeshHesab column is never read here,
                                // and JSON written by this class's save has no GardeshHesab, so
                                // those rows come back without it.
                                var temp = LoadData(dr, false);
                                if (temp != null) list.Add(temp);
                            }
                            // Cancellation or a query error never reaches this point. The catch
                            // logs it and returns null, so an empty list means only that no row
                            // matched.
                            cn.Close();
                            return list;
                        }
                    }
                }
                catch (System.Exception x)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(x, $"GetTafsilFromAllDepartments guid:{guid}");
                    return null;
                }
            }
        }
    }
}
