/*
 * Reads and writes product attribute records for a department through SQL Server stored
 * procedures, and exposes them through one shared instance. The batch save opens one connection
 * for the whole list. It sends each item through a private per-item save that stamps a server
 * status, calls the save procedure, records delivery status and retries on failure. Reads go by
 * guid, by modification date or by hash partition. Each row is turned into an object by LoadData,
 * which prefers the serialized copy stored in the row. Lookups log errors and return null instead
 * of throwing, while the batch save rethrows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PacketParser;
using PacketParser.Entities;
using Server.Core;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.EventArgs;

namespace BridaDor.bussiness
{
    public class ClsProductAttribute : IDalProductAttribute
    {
        /// <summary>
        /// Holds the single shared instance that ProductAttributeInstance returns.
        /// </summary>
        private static class NestedProductAttribute
        {
            internal static readonly ClsProductAttribute ProductAttributeInstance = new ClsProductAttribute();
        }

        /// <summary>
        /// Builds one attribute from the current reader row, or logs and returns null if a column
        /// read or cast throws. When SerializedData parses to an object with a non-empty Name, that
        /// object is returned with only Status taken from its own column. Otherwise the individual
        /// columns are copied onto a fresh object.
        /// </summary>
        private static WebProductAttribute LoadData(SqlDataReader dr)
        {
            using (var monitor = new JaegerMonitor())
            {
                WebProductAttribute ret = null;
                try
                {
                    ret = new WebProductAttribute();
                    {
                        var vObj = dr["SerializedData"];
                        if (vObj != DBNull.Value && !string.IsNullOrEmpty(vObj.ToString()))
                        {
                            var sr = WebProductAttribute.FromString(vObj.ToString());
                            if (sr != null && !string.IsNullOrEmpty(sr.Name))
                            {
                                // The Status column overrides whatever status the serialized copy
                                // carried, so a status changed only in the table is still seen.
                                if (dr["Status"] != DBNull.Value)
                                    sr.Status = (bool)dr["Status"];

                                return sr;
                            }
                        }
                    }
                    // This path is reached when SerializedData is null or empty, or does not parse
                    // to an object with a Name. Each column is copied only when it is not DBNull;
                    // otherwise the property keeps its default.
                    if (dr["Guid"] != DBNull.Value)
                        ret.Guid = (Guid)dr["GUID"];
                    if (dr["Modified"] != DBNull.Value)
                        ret.Modified = (DateTime)dr["Modified"];
                    if (dr["Name"] != DBNull.Value)
                        ret.Name = dr["Name"].ToString();
                    if (dr["Status"] != DBNull.Value)
                        ret.Status = (bool)dr["Status"];
                    if (dr["ServerStatus"] != DBNull.Value)
                        ret.ServerStatus = (ServerStatusForClient) Utilities.ParseToShort(dr["ServerStatus"].ToString());
                    if (dr["Value"] != DBNull.Value)
                        ret.Value = dr["Value"].ToString();
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
                return ret;
            }
        }
        /// <summary>
        /// Saves each non-null item in order and returns one SaveResponse per item saved. Null
        /// entries leave no response, so the result can be shorter than lst, and an empty list
        /// gives an empty result. Items are awaited one after another over the single shared
        /// connection.
        /// </summary>
        public async Task<List<SaveResponse>> SaveAsync(short DepId, long hashId, ENSource source,
            List<WebProductAttribute> lst, CancellationToken token)
        {
            using (var monitor = new JaegerMonitor())
            {
                var ret = new List<SaveResponse>();
                try
                {
                    using (var cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        cn.Open();
                        foreach (var item in lst)
                        {
                            if (item == null)
                                continue;
                            // Cancellation is checked between items. Items already saved stay
                            // saved, and the exception reaches the caller through the rethrow
                            // below.
                            token.ThrowIfCancellationRequested();
                            ret.Add(await SaveAsync(cn, item, DepId, hashId, source, token));
                        }
                        cn.Close();
                    }
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Per-item failures come back as failed responses rather than exceptions, so
                    // this catch sees errors outside the per-item save, such as opening the
                    // connection. They are logged and rethrown.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "SaveAsync(short DepId, IEnumerable<WebProductAttribute> list, CancellationToken token)");
                    throw;
                }
                return ret;
            }
        }

        /// <summary>
        /// Saves one item and reports the outcome in a response; errors other than abort and
        /// cancellation are retried rather than thrown. tryCount is the number of retries left.
        /// With the default 10, a failing item is tried with 10, 9, … 0, which is 11 attempts about
        /// one second apart. After that the error is logged and a response with SaveResultStatus
        /// false is returned.
        /// </summary>
        private async Task<SaveResponse> SaveAsync(SqlConnection cn, WebProductAttribute item, short Depid, long hashid,
            ENSource source, CancellationToken token, short tryCount = 10)
        {
            using (var monitor = new JaegerMonitor())
            {
                var ret = new SaveResponse();
                try
                {
                    // The stamped status depends on where the item came from: items from a client
                    // are marked Sending, and any other source gives Confirmed. This also changes
                    // the caller's item object.
                    if (source == ENSource.Client)
                        item.ServerStatus = ServerStatusForClient.Sending;
                    else item.ServerStatus = ServerStatusForClient.Confirmed;
                    var cmd = new SqlCommand("[sp_Web_ProductAttribute_Save]",
                        cn) { CommandType = CommandType.StoredProcedure };
                    token.ThrowIfCancellationRequested();
                    cmd.Parameters.AddWithValue("Guid", item.Guid);
                    cmd.Parameters.AddWithValue("DepID", Depid);
                    cmd.Parameters.AddWithValue("Value", item.Value ?? "");
                    cmd.Parameters.AddWithValue("Status", item.Status);
                    cmd.Parameters.AddWithValue("Name", item.Name ?? "");
                    cmd.Parameters.AddWithValue("ServerStatus", item?.ServerStatus ?? 0);
                    // The item is serialized after ServerStatus is set, so the stored serialized
                    // copy that LoadData prefers carries the new status as well.
                    cmd.Parameters.AddWithValue("SerializedData", item.ToString(false));
                    token.ThrowIfCancellationRequested();
                    cmd.ExecuteNonQuery();

                    // A client save updates the existing delivery info for this guid. Other
                    // sources create a delivery status entry that records the sender's hashid.
                    // Both run on the same open connection.
                    if (source == ENSource.Client)
                        CLSEntitiesDeliveryStatus.UpdateDeliveryInfo(Depid, cn, item.Guid, EntityPart.ProductAttribute, true);
                    else
                    {
                        var entityDeliveryStatus = new WebEntitiesDeliveryStatus()
                        {
                            Guid = item.Guid,
                            DepId = Depid,
                            SenderHashId = hashid,
                            EntityPart = EntityPart.ProductAttribute
                        };
                        CLSEntitiesDeliveryStatus.Save(entityDeliveryStatus, null, cn);
                    }
                    // HostRefrenced joins the configured host prefix with the guid; ReferencedId
                    // is always 0 on success.
                    ret.HostRefrenced = WebHesabDAL.ClsConnection.HostPrefix + item.Guid;
                    ret.ReferencedId = 0;
                    ret.Guid = item.Guid;
                    ret.Date = DateTime.Now;
                    ret.SaveResultStatus = true;
                    return ret;
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Each retry waits a fixed second, a delay not tied to the token, then calls
                    // this method again on the same connection with one fewer retry. The status
                    // stamp and the command are rebuilt on every attempt. A failure in the
                    // delivery status step also repeats the save procedure call.
                    if (tryCount > 0)
                    {
                        await Task.Delay(1000);
                        return await SaveAsync(cn, item, Depid, hashid, source, token, --tryCount);
                    }
                    WebErrorLog.ErrorLogInstance.StartLog(ex);

                    // A failed response carries the exception message in both Message and
                    // Shortmessage and leaves HostRefrenced unset.
                    ret.Guid = item.Guid;
                    ret.Date = DateTime.Now;
                    ret.Message = ex.Message;
                    ret.SaveResultStatus = false;
                    ret.Shortmessage = ex.Message;
                    return ret;
                }
            }
        }
        /// <summary>
        /// Returns the attribute for the guid and department from the first row the procedure
        /// returns. It returns null when no row comes back, when LoadData fails, or when any error
        /// occurs; errors are logged.
        /// </summary>
        public WebProductAttribute Get(Guid guid, short depId)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    WebProductAttribute ret = null;
                    using (var cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        var cmd = new SqlCommand("sp_Web_ProductAttribute_SelectByGuid", cn)
                        {
                            CommandType = CommandType.StoredProcedure
                        };
                        cmd.Parameters.AddWithValue("@DepID", depId);
                        cmd.Parameters.AddWithValue("@Guid", guid);
                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            if (dr.Read())
                                ret = LoadData(dr);
                            dr.Close();
                            cn.Close();
                        }
                    }
                    return ret;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }
        /// <summary>
        /// Returns the department's attributes modified since the given date, skipping rows that
        /// LoadData cannot read. A cancellation noticed while reading returns null instead of
        /// throwing. Errors are logged and also give null, so a caller cannot tell the two cases
        /// apart from the result.
        /// </summary>
        public List<WebProductAttribute> GetAll(short DepId, DateTime Modified, CancellationToken cancellationToken)
        {
            using (var monitor = new JaegerMonitor("GetAll_Modified"))
            {
                try
                {
                    // Dates before 1900 are raised to 1 January 1900. For example,
                    // DateTime.MinValue has year 1, which is below the lowest value the SQL
                    // datetime type accepts.
                    if (Modified.Year < 1900)
                        Modified = new DateTime(1900, 1, 1);
                    var ret = new List<WebProductAttribute>();
                    using (var cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        var cmd = new SqlCommand("sp_Web_ProductAttribute_SelectByModified", cn) { CommandType = CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("@DepID", DepId);
                        cmd.Parameters.AddWithValue("@Modified", Modified);
                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                if (cancellationToken.IsCancellationRequested)
                                { cn.Close(); return null; }
                                var temp = LoadData(dr);
                                if (temp != null)
                                    ret.Add(temp);
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                    return ret;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("DepId:{0}/Modified:{1}", DepId, Modified),
                        "GetAll(short DepId, DateTime Modified, CancellationToken cancellationToken)");
                    return null;
                }
                finally
                {

                }
            }
        }
        /// <summary>
        /// Returns the attributes of one partition for the department and hash id, skipping rows
        /// that LoadData cannot read. Cancellation is checked before the query and before each row,
        /// and returns null; any logged error also returns null.
        /// </summary>
        public List<WebProductAttribute> GetAll(short DepId, long HashId, int partitionId, CancellationToken cancellationToken)
        {
            using (var monitor = new JaegerMonitor("GetAll_HashPartition"))
            {
                // step holds the last point reached, so the log written on error shows how far the
                // method got.
                int step = 0;
                try
                {
                    step = 1;
                    var ret = new List<WebProductAttribute>();
                    step = 2;
                    using (var cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        step = 3;
                        var cmd = new SqlCommand("[sp_Web_ProductAttribute_SelectByPartition]", cn) { CommandType = CommandType.StoredProcedure };
                        step = 4;
                        if (cancellationToken.IsCancellationRequested) return null;
                        step = 5;
                        cmd.Parameters.AddWithValue("@hashId", HashId);
                        step = 6;
                        cmd.Parameters.AddWithValue("@DepId", DepId);
                        step = 7;
                        cmd.Parameters.AddWithValue("@PartitionId", partitionId);
                        step = 8;
                        cn.Open();
                        step = 9;
                        using (var dr = cmd.ExecuteReader())
                        {
                            step = 10;
                            while (!dr.IsClosed && dr.Read())
                            {

                                step = 11;
                                if (cancellationToken.IsCancellationRequested) return null;
                                step = 12;
                                var temp = LoadData(dr);
                                step = 13;
                                if (temp != null)
                                {
                                    step = 14;
                                    ret.Add(temp);
                                    step = 15;
                                }
                                step = 16;
                            }
                            step = 17;
                            dr.Close();
                            cn.Close();
                            step = 18;
                        }
                    }
                    step = 19;
                    return ret;
                }
                catch (Exception ex)
                {
                    // The log text repeats the arguments as an exec statement for the partition
                    // procedure, so the failing call can be rerun by hand with the same values.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format
                        ("Line:{0} GetAll_HashPartition hashId:{1}/DepId:{2}/PartitionId:{3} exec sp_Web_ProductAttribute_SelectByPartition {4} {5} {6}", step, HashId, DepId
                            , partitionId, HashId, DepId, partitionId));
                    return null;
                }
                finally
                {

                }
            }
        }
        /// <summary>
        /// Returns the partition ids for the department and hash id, read from the first column of
        /// each row with null values skipped. Unlike both GetAll methods, cancellation here throws
        /// OperationCanceledException to the caller. Other errors are logged and give null.
        /// </summary>
        public List<short> GetPartitions(short DepId, long hashId, CancellationToken cancellationToken)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    List<short> ret = new List<short>();
                    using (var cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        var cmd = new SqlCommand("[sp_Web_ProductAttribute_SelectPartitions]", cn) { CommandType = CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("@DepID", DepId);
                        cmd.Parameters.AddWithValue("@hashId", hashId);
                        cn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                cancellationToken.ThrowIfCancellationRequested();
                                if (dr[0] != DBNull.Value)
                                    ret.Add(Utilities.ParseToShort(dr[0].ToString()));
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
        }

        /// <summary>
        /// Every caller of this property gets the same instance, created by the nested class's
        /// static field initializer.
        /// </summary>
        public static ClsProductAttribute ProductAttributeInstance => NestedProductAttribute.ProductAttributeInstance;
    }
}
