/*
 * Reads, saves and deletes delivery records in SQL Server through stored procedures, each keyed by
 * a department id and a GUID, and exposes them through the IDalDelivery interface. Every read
 * passes each result row to LoadData, which prefers the row's serialized copy of the object and
 * falls back to its separate columns. Saves write both the columns and a serialized copy of each
 * item, so later loads can rebuild the whole object. Each method opens its own connection from
 * ClsConnection.ConnectionString, and the only shared state is the singleton instance. The async
 * save and remove methods retry failed work but rethrow cancellation at once.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using WebHesabDAL;
using static Server.Core.Connection.Dal.ClsDelivery;
using System.Linq;
using PacketParser.EventArgs;
using PacketParser.Entities.MetaData;
using System.Threading;
using Server.Core;

namespace BridaDor.bussiness
{
    /// <summary>
    /// Implements the delivery data-access contract; callers normally reach it through
    /// DeliveryInstance, though the public constructor also allows separate instances.
    /// </summary>
    public class ClsDelivery : IDalDelivery
    {
        public ClsDelivery()
        {

        }

        /// <summary>
        /// Builds one WebDelivery from the reader's current row. If SerializedData holds text that
        /// deserializes, that object is returned; if deserialization throws, the error is logged
        /// and the individual columns are used instead. Any failure while reading the columns, such
        /// as a missing column or a cast from DBNull, is logged and null is returned, so lists
        /// built by the callers can contain null entries.
        /// </summary>
        private static WebDelivery LoadData(SqlDataReader dr)
        {
            using var monitor = new JaegerMonitor();

            WebDelivery dlv = new ();
            try
            {
                // DBNull and empty text both skip the serialized path. A DBNull in ShortMessage or
                // Message becomes an empty string through ToString.
                if (dr["SerializedData"] != DBNull.Value && !string.IsNullOrEmpty(dr["SerializedData"].ToString()))
                {
                    var englishJson = dr["SerializedData"].ToString();
                    if (!string.IsNullOrEmpty(englishJson))
                    {
                        WebDelivery obj = null;
                        var parsed = false;
                        try
                        {
                            obj = Serializable<WebDelivery>.FromString(englishJson);
                            parsed = true;
                        }
                        catch (Exception ex)
                        {
                            WebErrorLog.ErrorLogInstance.StartLog(ex);
                        }

                        if (parsed)
                        {
                            // A serialized copy that has no Guid takes the row's GUID column, so
                            // the returned object carries the key its row was stored under.
                            if (obj.Guid == Guid.Empty)
                            {
                                obj.Guid = (Guid)dr["GUID"];
                            }
                            return obj;
                        }
                    }
                }

                dlv.Guid = (Guid)dr["GUID"];
                dlv.ShortMessage = dr["ShortMessage"].ToString();
                dlv.Message = dr["Message"].ToString();
                // Only DeliveryDate maps DBNull to null. The casts on the next lines throw on
                // DBNull or on a different column type, which lands in the catch below and makes
                // the whole row null.
                dlv.DeliveryDate = dr["DeliveryDate"] == DBNull.Value ? (DateTime?)null : (DateTime)dr["DeliveryDate"];
                dlv.DeliveryId = (int)dr["DeliveryId"];
                dlv.DeliveryStatus = (bool)dr["DeliveryStatus"];

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }

            return dlv;
        }

        /// <summary>
        /// Runs the reset procedure for one entity GUID within a department and entity part,
        /// sending the part as its short value. Errors are logged and not rethrown, and the
        /// returned result gets no entry for them.
        /// </summary>
        public static ReturnedSaveFuncInfo ResetDeleiveryStatus(Guid pGuid, short pDepID, EntityPart pPart)
        {
            using var monitor = new JaegerMonitor();

            var res = new ReturnedSaveFuncInfo();
            try
            {
                using SqlConnection cn = new(ClsConnection.ConnectionString);
                SqlCommand cmd = new("[sp_Web_EntitiesDeliveryStatus_Reset]", cn)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                };
                cmd.Parameters.AddWithValue("Guid", pGuid);
                cmd.Parameters.AddWithValue("DepId", pDepID);
                cmd.Parameters.AddWithValue("EntityPart", (short)pPart);
                cn.Open();
                cmd.ExecuteNonQuery();
                cn.Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);

            }
            return res;
        }

        /// <summary>
        /// Fetches the deliveries for many GUIDs in one call by joining them into one
        /// comma-separated string, so two GUIDs go out as "guid1,guid2" in the default hyphenated
        /// form. A null or empty list returns an empty list without touching the database.
        /// Cancellation between rows and any error both return null instead of a partial list, so
        /// callers must tell null apart from empty.
        /// </summary>
        public List<WebDelivery> GetDeliveryByGuidS(short depId, List<Guid> guids, CancellationToken? token = default)
        {
            using var monitor = new JaegerMonitor();

            try
            {
                List<WebDelivery> lst = new();
                if (guids == null || guids.Count == 0) return lst;
                var singleguids = string.Join(",", guids);
                SqlConnection cn = new(ClsConnection.ConnectionString);
                try
                {
                    SqlCommand cmd = new("[sp_Web_Delivery_SelectAll_ByGuid]", cn)
                    {
                        CommandType = System.Data.CommandType.StoredProcedure
                    };
                    cmd.Parameters.AddWithValue("@GuidS", singleguids);
                    cmd.Parameters.AddWithValue("@DepId", depId);
                    cn.Open();
                    using SqlDataReader dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        // The token is checked only between rows, so a cancellation during
                        // ExecuteReader itself is noticed at the first row.
                        if (token?.IsCancellationRequested ?? false)
                        {
                            dr.Close();
                            cn.Close();
                            return null;
                        }

                        lst.Add(LoadData(dr));

                    }
                    dr.Close();
                    cn.Close();
                    return lst;
                }
                finally
                {
                    // Disposes the connection on every path, including the early return on
                    // cancellation and any exception caught outside.
                    cn.Dispose();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        public static WebDelivery LoadByGuid(ConnectionData connection, Guid GUID)
        {
            using var monitor = new JaegerMonitor();

            try
            {
                var lst = new WebDelivery();

                using SqlConnection cn = new(ClsConnection.ConnectionString);
                SqlCommand cmd = new("[sp_Web_Delivery_SelectAll_ByGuid]", cn)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                };
                cmd.Parameters.AddWithValue("@GuidS", GUID);
                cmd.Parameters.AddWithValue("@DepId", connection.DepId);
                cn.Open();
                using SqlDataReader dr = cmd.ExecuteReader();
                if (dr.Read()) lst = LoadData(dr);
                dr.Close();
                cn.Close();
                return lst;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Returns a department's deliveries modified since the given time. Cancellation between
        /// rows and any error both return null, so the list is either complete or absent.
        /// </summary>
        public List<WebDelivery> GetAll(short depId, DateTime Modified, CancellationToken? token = default)
        {
            using var monitor = new JaegerMonitor();

            try
            {
                var lst = new List<WebDelivery>();
                using SqlConnection cn = new(ClsConnection.ConnectionString);
                {
                    SqlCommand cmd = new("[sp_Web_Delivery_SelectByModified]", cn)
                    {
                        CommandType = System.Data.CommandType.StoredProcedure
                    };
                    cmd.Parameters.AddWithValue("@DepId", depId);
                    // The start time is clamped to at most 30 days back: if now is the 40th of a
                    // period and Modified is the 1st, the 10th is sent instead, while a Modified
                    // on the 35th is sent unchanged.
                    if (DateTime.Now.AddDays(-30) > Modified)
                        Modified = DateTime.Now.AddDays(-30);
                    cmd.Parameters.AddWithValue("@Modified", Modified);
                    cn.Open();
                    
                    using SqlDataReader dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        if (token?.IsCancellationRequested ?? false)
                        {
                            cn.Close();
                            return null;
                        }

                        lst.Add(LoadData(dr));
                    }
                    dr.Close();
                    cn.Close();
                    return lst;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Saves every item of e.ConnectionData through one reused command on one open connection,
        /// clearing the parameters before each item. On a failure other than cancellation it waits
        /// one second and restarts the whole list with tryCount lowered by one, so the default of
        /// 10 allows up to 11 attempts. Rows saved before the failure are sent again on each retry.
        /// The last failure is added to the returned result and logged.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveDeliveryAsync(ConnectionEventArgs<WebDelivery> e, short tryCount = 10)
        {
            using var monitor = new JaegerMonitor();

            var res = new ReturnedSaveFuncInfo();
            try
            {
                using SqlConnection cn = new(ClsConnection.ConnectionString);
                SqlCommand cmd = new("[sp_Web_Delivery_Save]", cn)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                };
                cn.Open();
                foreach (var item in e.ConnectionData)
                {
                    // An item whose Part is 0 is only logged, with a fresh exception and the
                    // connection's source, DepId and LkSerial; it is still saved.
                    if (item.Part == 0)
                        WebErrorLog.ErrorLogInstance.StartLog(new Exception(), $" ذخیره دلیوری با پارت نامشخص{e.Connection.Source},Depid={e.Connection.DepId},lk: {e.Connection.LkSerial}");
                    // Checked before each item, so a cancellation stops the loop between rows and
                    // leaves earlier rows saved.
                    e.Connection.cancellationToken.ThrowIfCancellationRequested();
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("Guid", item.Guid);
                    cmd.Parameters.AddWithValue("DepId", e.Connection.DepId);
                    cmd.Parameters.AddWithValue("ShortMessage", item.ShortMessage ?? "");
                    cmd.Parameters.AddWithValue("Message", item.Message ?? "");
                    cmd.Parameters.AddWithValue("DeliveryDate", item.DeliveryDate);
                    cmd.Parameters.AddWithValue("DeliveryID", item.DeliveryId);
                    cmd.Parameters.AddWithValue("DeliveryStatus", item.DeliveryStatus);
                    // The serialized copy written here is the text LoadData later tries to
                    // deserialize before it falls back to the columns.
                    cmd.Parameters.AddWithValue("SerializedData", item.ToString(false));
                    cmd.ExecuteNonQuery();
                }
                cn.Close();
            }
            catch(OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (tryCount > 0)
                {
                    await Task.Delay(1000);
                    return await SaveDeliveryAsync(e, --tryCount);
                }
                res.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return res;
        }
        /// <summary>
        /// Saves any IDelivery sequence with the same procedure and parameters as
        /// SaveDeliveryAsync, taking DepId and the cancellation token from the connection.
        /// Cancellation is checked before the connection opens, before each item and again after
        /// all rows are written.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(ConnectionData connection,IEnumerable<IDelivery> lst , short tryCount = 10)
        {
            using var monitor = new JaegerMonitor();

            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (connection != null) connection.cancellationToken.ThrowIfCancellationRequested();
                using SqlConnection cn = new(ClsConnection.ConnectionString);
                SqlCommand cmd = new("[sp_Web_Delivery_Save]", cn)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                };
                cn.Open();
                foreach (var item in lst)
                {
                    if (connection != null) connection.cancellationToken.ThrowIfCancellationRequested(); 
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("Guid", item.Guid);
                    cmd.Parameters.AddWithValue("DepId", connection.DepId);
                    cmd.Parameters.AddWithValue("ShortMessage", item.ShortMessage ?? "");
                    cmd.Parameters.AddWithValue("Message", item.Message ?? "");
                    cmd.Parameters.AddWithValue("DeliveryDate", item.DeliveryDate);
                    cmd.Parameters.AddWithValue("DeliveryID", item.DeliveryId);
                    cmd.Parameters.AddWithValue("DeliveryStatus", item.DeliveryStatus);
                    // Unlike SaveDeliveryAsync, this uses the item's parameterless ToString for
                    // the serialized form. Null texts are stored as empty strings.
                    cmd.Parameters.AddWithValue("SerializedData", item.ToString());
                    cmd.ExecuteNonQuery();
                }
                cn.Close();
                // Because this check runs after every row is written, a cancellation that arrives
                // at the end still throws OperationCanceledException even though the save is
                // complete.
                if (connection != null) connection.cancellationToken.ThrowIfCancellationRequested();
            }
            catch(OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Retries restart the whole list, up to tryCount more attempts, one second apart.
                // The final failure is added to the result and logged.
                if (tryCount > 0)
                {
                    await Task.Delay(1000);
                    // The retry enumerates lst again from the start, so a lazily built sequence is
                    // evaluated once per attempt.
                    return await SaveAsync(connection, lst, --tryCount);
                }
                res.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return res;
        }

        /// <summary>
        /// Wraps the synchronous LoadByGuid. The database call runs before the task is returned,
        /// and an exception rethrown by LoadByGuid is carried by the returned task.
        /// </summary>
        async Task<WebDelivery?> IDalDelivery.LoadDataAsync(ConnectionData connection,Guid Guid) => LoadByGuid(connection, Guid);

        /// <summary>
        /// Deletes all delivery rows of one department through a single procedure call. Returns
        /// true when the call completes and false after logging any error.
        /// </summary>
        public bool DeleteByDepId(short depId)
        {
            ReturnedSaveFuncInfo res = new();
            using var monitor = new JaegerMonitor();

            try
            {
                using SqlConnection cn = new(ClsConnection.ConnectionString);
                using SqlCommand cmd = new("sp_Web_Delivery_DeleteDep", cn)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                };
                cmd.Parameters.AddWithValue("DepID", depId);
                cn.Open();
                cmd.ExecuteNonQuery();
                cn.Close();
                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Deletes one delivery row by GUID within the connection's department. Cancellation is
        /// checked after the connection opens and before the delete runs, and it is rethrown at
        /// once. Other failures are retried like the saves, up to tryCount more times one second
        /// apart, and the last failure is added to the result and logged.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(ConnectionData connection, Guid guid, short tryCount = 10)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();

            try
            {
                using SqlConnection cn = new(ClsConnection.ConnectionString);
                SqlCommand cmd = new("[sp_Web_Delivery_DeleteRow]", cn)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                };
                cn.Open();
                connection.cancellationToken.ThrowIfCancellationRequested();
                cmd.Parameters.AddWithValue("Guid", guid);
                cmd.Parameters.AddWithValue("DepId", connection.DepId);
                cmd.ExecuteNonQuery();
                cn.Close();
                
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (tryCount > 0)
                {
                    await Task.Delay(1000);
                    return await RemoveAsync(connection, guid, --tryCount);
                }
                res.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return res;
        }
        #region Singleton Pattern
        /// <summary>
        /// The shared instance lives in a static field of a nested class, so the runtime's type
        /// initialization creates it exactly once, without explicit locking.
        /// </summary>
        public static ClsDelivery DeliveryInstance => NestedDelivery.DeliveryInstance;
        private class NestedDelivery
        {
            internal static readonly ClsDelivery DeliveryInstance = new();



        }
        #endregion Singleton Pattern
        // The interface's members in the form it names them (async), over the class's own members above.
        Task<List<WebDelivery>?> global::Server.Core.IDalDelivery.GetAllAsync(short depId, DateTime Modified, CancellationToken? token = default) => Task.FromResult<List<WebDelivery>?>(GetAll(depId, Modified, token));
        /// <summary>
        /// Both wrappers run their query on the caller's thread and then return an already
        /// completed task. A null result, meaning a cancellation or an error, passes through
        /// unchanged as the task's value.
        /// </summary>
        Task<List<WebDelivery>?> global::Server.Core.IDalDelivery.GetDeliveryByGuidSAsync(short depId, List<Guid>? guids, CancellationToken? token = default) => Task.FromResult<List<WebDelivery>?>(GetDeliveryByGuidS(depId, guids, token));
    }
}
