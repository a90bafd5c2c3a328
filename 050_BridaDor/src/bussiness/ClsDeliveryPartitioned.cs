/*
 * Reads and writes delivery records in SQL Server through stored procedures, keyed by department,
 * hash id and partition. Each method opens its own connection, and every read turns rows into
 * WebDelivery objects through LoadData, which prefers a serialized copy stored in the row and
 * otherwise builds the object from plain columns. Saves and deletes retry after a one-second pause
 * by calling themselves with a smaller tryCount, and report the final error in a
 * ReturnedSaveFuncInfo rather than throwing it. Most reads log failures and return null, so
 * callers must tell null apart from an empty list. One shared instance is exposed through a nested
 * holder class, and the interface's async lookups wrap the synchronous reads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Authentication;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Server.Core;
using WebHesabDAL;
using Utilities = PacketParser.Utilities;

namespace BridaDor.bussiness
{
    public class ClsDeliveryPartitioned : IDalDeliveryPartitioned
    {
        public ClsDeliveryPartitioned()
        {

        }

        /// <summary>
        /// Builds one WebDelivery from the reader's current row. A non-empty SerializedData that
        /// deserializes wins and is returned as is, taking the GUID column only when its own Guid
        /// is empty. If deserializing fails, the error is logged and the plain columns are used
        /// instead. Any failure while reading those columns is logged and yields null, so callers
        /// must handle a null result for each row.
        /// </summary>
        private static WebDelivery LoadData(SqlDataReader dr)
        {
            using var monitor = new JaegerMonitor();
            WebDelivery deliver = new WebDelivery();
            try
            {

                if (dr["SerializedData"] != DBNull.Value &&
                    !String.IsNullOrEmpty(dr["SerializedData"].ToString()))
                {
                    WebDelivery temp = null;
                    bool parsed = false;
                    String serialize = dr["SerializedData"].ToString();
                    if (!string.IsNullOrEmpty(serialize))
                    {
                        try
                        {
                            temp = Serializable<WebDelivery>.FromString(serialize);
                            parsed = true;
                        }
                        catch (Exception ex)
                        {
                            WebErrorLog.ErrorLogInstance.StartLog(ex);
                        }
                    }

                    if (parsed)
                    {
                        if (temp.Guid == Guid.Empty)
                        {
                            temp.Guid = (Guid)dr["GUID"];
                        }
                        return temp;
                    }
                }

                // Fallback path: the direct casts throw if a column holds DBNull or another type,
                // and that lands in the catch below, which returns null for the row.
                deliver.Guid = (Guid)dr["GUID"];
                deliver.ShortMessage = dr["ShortMessage"].ToString();
                deliver.Message = dr["Message"].ToString();
                // A DBNull DeliveryDate is read as null.
                deliver.DeliveryDate = dr["DeliveryDate"] == DBNull.Value ? (DateTime?)null : (DateTime)dr["DeliveryDate"];
                deliver.DeliveryId = (int)dr["DeliveryId"];
                deliver.DeliveryStatus = (bool)dr["DeliveryStatus"];
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }

            return deliver;
        }


        /// <summary>
        /// Returns every delivery for one department, hash id and partition, skipping rows that
        /// LoadData could not read. It returns null, not an empty list, when cancellation is seen
        /// before the query and when any error other than OperationCanceledException occurs.
        /// </summary>
        public async Task<List<WebDelivery>> GetAllAsync(short DepId,long HashId,short Partition , CancellationToken cancellationToken)
        {
            using var monitor = new JaegerMonitor("GetAll(short DepId, int HashId, int partitionId, CancellationToken cancellationToken = new CancellationToken())");

            int count=0;
            // The line and count values record how far the method got and go into the error log.
            // For example, a failure inside LoadData on the third row logs Line:11 and Count:3.
            int line = 0;
            try
            {
                List<WebDelivery> ret = new List<WebDelivery>();
                line = 1;
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    line = 2;
                    SqlCommand cmd = new SqlCommand("[sp_WebDelivery_SelectByPartitionAndHashId]", cn)
                    { CommandType = CommandType.StoredProcedure };
                    line = 3;
                    // Cancellation is checked only here, before the connection opens. It ends the
                    // method with null instead of throwing.
                    if (cancellationToken.IsCancellationRequested) return null;
                    cmd.Parameters.AddWithValue("@hashId", HashId);
                    cmd.Parameters.AddWithValue("@DepId", DepId);
                    cmd.Parameters.AddWithValue("@PartitionId", Partition);

                    line = 7;
                    await cn.OpenAsync();
                    line = 8;
                    using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                    {
                        line = 9;
                        while (await dr.ReadAsync())
                        {
                            line = 10;
                            count++;
                            line = 11;
                            var temp = LoadData(dr);
                            line = 12;
                            // Unreadable rows are dropped here, so the list can be shorter than
                            // count.
                            if (temp != null)
                                ret.Add(temp);
                            line = 12;
                        }

                        dr.Close();
                        cn.Close();
                        return ret;
                    }
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"depId:{DepId}//Line:{line}//Count:{count}//Partition:{Partition}//HashId:{HashId}");
                return null;
            }
        }
      
        /// <summary>
        /// Loads the deliveries whose GUIDs are listed, for one department. A null or empty list
        /// returns an empty list without touching the database. Cancellation noticed between rows
        /// returns null. Unlike GetAllAsync, a row that LoadData cannot read is added as a null
        /// entry.
        /// </summary>
        public List<WebDelivery> GetDeliveryByGuidS(short DepID,List<Guid> GUIDS, CancellationToken cancellationToken)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                List<WebDelivery> smsList = new List<WebDelivery>();
                if (GUIDS == null || GUIDS.Count == 0) return smsList;
                // The GUIDs go to the procedure as one comma-separated string in Guid's default
                // hyphenated format, for example two ids become "id1,id2".
                string strGuids = string.Join(",", GUIDS);
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("[sp_Web_Delivery_SelectAll_ByGuid]", cn) { CommandType = CommandType.StoredProcedure };
                    cmd.Parameters.AddWithValue("@GuidS", strGuids);
                    cmd.Parameters.AddWithValue("@DepId", DepID);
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
                            smsList.Add(LoadData(dr));
                        }
                        dr.Close();
                        cn.Close();
                    }
                }
                return smsList;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

   

        public WebDelivery LoadByGuid(Guid GUID, short DepID)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                WebDelivery Ret = new WebDelivery();

                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("[sp_Web_Delivery_SelectAll_ByGuid]", cn) { CommandType = CommandType.StoredProcedure };
                    cmd.Parameters.AddWithValue("@GuidS", GUID);
                    cmd.Parameters.AddWithValue("@DepId", DepID);
                    cn.Open();
                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        if (dr.Read())
                            Ret = LoadData(dr);
                        dr.Close();
                        cn.Close();
                        return Ret;
                    }
                }

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Updates each delivery in e.ConnectionData over one shared connection, under
        /// e.Connection.DepId. On failure it waits one second and starts over with tryCount - 1, so
        /// the default of 10 allows up to 11 attempts. Each retry goes through the whole list
        /// again, including deliveries already updated before the failure.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveDeliveryAsync(ConnectionEventArgs<WebDelivery> e,
            CancellationToken token, short tryCount = 10)
        {
            using var monitor = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
               using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        cn.Open();
                        foreach (WebDelivery Delivery in e.ConnectionData)
                        {
                            CLSEntitiesDeliveryStatus.UpdateDeliveryInfo(e.Connection.DepId, cn, Delivery);
                        }

                        cn.Close();
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // At tryCount 0 the last error is recorded in ret and logged, and ret is returned
                // without throwing.
                if (tryCount > 0)
                {
                    await Task.Delay(1000);
                    return await SaveDeliveryAsync(e, token, (short)(tryCount - 1));
                }
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return ret;
        }

        
        /// <summary>
        /// Deletion is retried the same way as saves, up to tryCount + 1 attempts one second apart.
        /// After the last failure the error is logged and reported in the returned object.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(ConnectionData connection, Guid guid, CancellationToken token, short tryCount = 10)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();
            try
            {
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("[sp_Web_Delivery_DeleteRow]", cn)
                    { CommandType = CommandType.StoredProcedure };
                    cn.Open();
                    // Cancellation is read from connection.cancellationToken, not from the token
                    // parameter. The check comes after the connection opens. Its exception is
                    // rethrown below without a retry.
                    connection.cancellationToken.ThrowIfCancellationRequested();
                    cmd.Parameters.AddWithValue("Guid", guid);
                    cmd.Parameters.AddWithValue("DepId", connection.DepId);
                    cmd.ExecuteNonQuery();
                    cn.Close();
                }
            }
            catch (OperationCanceledException) {
                throw;
            }
            catch (Exception ex)
            {
                if (tryCount > 0)
                {
                    await Task.Delay(1000);
                    return await RemoveAsync(connection, guid, token,(short)(tryCount-1));
                }
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);

            }

            return ret;
        }




        /// <summary>
        /// Lists the partition ids stored for one department and hash id, taken from the first
        /// column of each row. DBNull values are skipped, and the others go through
        /// Utilities.ParseToShort. Cancellation here throws, unlike GetAllAsync, while other errors
        /// are logged and give null.
        /// </summary>
        public List<short> GetPartitions(short DepId,long hashId, CancellationToken cancellationToken)
        {
            using var monitor = new JaegerMonitor();
          
            try
            {
                List<short> list = new List<short>();
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("[sp_WebDelivery_SelectPartitions]", cn) { CommandType = CommandType.StoredProcedure };
                    cmd.Parameters.AddWithValue("@DepID", DepId);
                    cmd.Parameters.AddWithValue("@hashId", hashId);
                    cn.Open();
                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                            if (dr[0] != DBNull.Value)
                                list.Add(Utilities.ParseToShort(dr[0].ToString()));
                        }
                        dr.Close();
                        cn.Close();
                    }
                }
                return list;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// A single shared instance, held in a nested class's static readonly field so the runtime
        /// creates it once, thread-safely, during that class's type initialization.
        /// </summary>
        public static ClsDeliveryPartitioned DeliveryInstance => NestedClsDeliveryPartitioned.DeliveryInstance;
        private class NestedClsDeliveryPartitioned
        {
            internal static readonly ClsDeliveryPartitioned DeliveryInstance = new ClsDeliveryPartitioned();
        }
        // The interface's members in the form it names them (async), over the class's own members above.
        Task<List<WebDelivery>> global::Server.Core.IDalDeliveryPartitioned.GetDeliveryByGuidSAsync(short DepId, List<Guid> list, CancellationToken cancellationToken) => Task.FromResult<List<WebDelivery>>(GetDeliveryByGuidS(DepId, list, cancellationToken));
        /// <summary>
        /// Like the member above, the query runs synchronously on the caller's thread. Its result,
        /// null included, comes back wrapped in an already completed task.
        /// </summary>
        Task<List<short>> global::Server.Core.IDalDeliveryPartitioned.GetPartitionsAsync(short DepId, long hashId, CancellationToken cancellationToken) => Task.FromResult<List<short>>(GetPartitions(DepId, hashId, cancellationToken));
    }
}
