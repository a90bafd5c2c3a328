/*
 * Reads and writes delivery-status rows for entities that use the delivery guarantee protocol,
 * each row keyed by department id, entity part and Guid, through SQL Server stored procedures.
 * Save, UpdateDeliveryInfo and the second DeleteAsync work on a connection or transaction the
 * caller supplies and must already have opened. GetAllNotSentAsync, GetAll, Get, GetAllAsync,
 * GetAllPartitionsAsync and the first DeleteAsync open and dispose their own connection from
 * ClsConnection.ConnectionString. GetAll, Get and GetAllAsync turn rows into WebDelivery objects
 * through LoadWebDelivery. Failures are logged through WebErrorLog and become either a null result
 * or an exception recorded in ReturnedSaveFuncInfo. Save instead rethrows after logging, and
 * GetAll throws for a non-positive hash id.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Server.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using WebHesabDAL;
using static PacketParser.Json;
using static PacketParser.Utilities;
using static WebHesabDAL.ClsConnection;

namespace BridaDor.bussiness
{
    /// <summary>
    /// Handle All Process For Any Entity that has a delivery guarantee protocol
    /// مدیریت ذخیره سازی رکوردهای ارسالی همه موجودیت هایی که از پروتکل تضمین تحویل استفاده می کنند
    /// </summary>
    public class CLSEntitiesDeliveryStatus : IDalEntitiesDeliveryStatus
    {
        /// <summary>
        /// Holder for the shared instance: its static constructor runs on first access of
        /// EntitiesDeliveryStatusInstance, so the instance is created lazily, and the runtime's
        /// type initialization ensures that creation happens only once.
        /// </summary>
        private class NestedClsEntitiesDeliveryStatus
        {
            internal static readonly CLSEntitiesDeliveryStatus EntitiesDeliveryStatusInstance;

            static NestedClsEntitiesDeliveryStatus() => EntitiesDeliveryStatusInstance = new CLSEntitiesDeliveryStatus();
        }
        /// <summary>
        /// Shared instance for the instance methods below; the static Save and UpdateDeliveryInfo
        /// methods do not need it.
        /// </summary>
        public static CLSEntitiesDeliveryStatus EntitiesDeliveryStatusInstance => NestedClsEntitiesDeliveryStatus.EntitiesDeliveryStatusInstance;

        // Start For Client:

        /// <summary>
        /// مدیریت ذخیره رسائل وضعیت ارسال مقصد ویژه موجودیت هایی که از پروتکل تضمین تحویل استفاده می کنند
        /// </summary>
        /// <param name="entitiesDeliveryStatus"></param>
        /// <param name="tr"></param>
        /// <param name="cn"></param>
        /// <returns></returns>
        public static ReturnedSaveFuncInfo Save(WebEntitiesDeliveryStatus entitiesDeliveryStatus, SqlTransaction tr = null, SqlConnection cn = null)
        {
            using (new JaegerMonitor())
            {
                // line records the last step reached so the error log shows where a failure
                // happened; for example, Line:8 means the stored procedure call itself threw.
                int line = 0;
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    line = 1;
                    if (entitiesDeliveryStatus == null) throw new ArgumentNullException();

                    line = 2;
                    // With both null there is no connection to run on.
                    if (tr == null && cn == null) throw new ArgumentNullException();

                    line = 3;
                    // When tr is given, tr.Connection takes precedence over cn and the command is
                    // enlisted in tr; with tr null the command runs on cn without a transaction.
                    // Nothing here opens the connection, so the caller must open it first.
                    var cmd = new SqlCommand("[sp_EntitiesDeliveryStatus_Save]", tr?.Connection ?? cn, tr);
                    cmd.CommandType = CommandType.StoredProcedure;

                    line = 4;
                    cmd.Parameters.AddWithValue("Guid", entitiesDeliveryStatus.Guid);

                    line = 5;
                    cmd.Parameters.AddWithValue("DepId", entitiesDeliveryStatus.DepId);

                    line = 6;
                    cmd.Parameters.AddWithValue("EntityPart", entitiesDeliveryStatus.EntityPart);

                    line = 7;
                    cmd.Parameters.AddWithValue("SenderHashId", entitiesDeliveryStatus.SenderHashId);

                    line = 8;
                    cmd.ExecuteNonQuery();

                    line = 9;
                }
                catch (OperationCanceledException ex)
                {
                    // Cancellation is recorded in the result and returned without logging or
                    // rethrowing.
                    ret.AddReturnedValue(ex);
                }
                catch (Exception ex)
                {
                    // Any other failure, including the two argument checks above, is recorded and
                    // logged with the step marker and the entity as JSON, then rethrown, so the
                    // caller receives the exception instead of ret.
                    ret.AddReturnedValue(ex);
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}//data:{entitiesDeliveryStatus.ToStringJson()}");
                    throw;
                }
                // Reached only on success or on cancellation.
                return ret;
            }
        }

        /// <summary>
        /// مدیریت به روز رسانی رسائل وضعیت ارسال مقصد ویژه موجودیت هایی که از پروتکل تضمین تحویل استفاده می کنند
        /// </summary>
        /// <param name="depId"></param>
        /// <param name="cn"></param>
        /// <param name="guid"></param>
        /// <param name="deliveryStatus"></param>
        /// <param name="deliveryId"></param>
        /// <param name="message"></param>
        /// <param name="shortMessage"></param>
        /// <param name="deliveryDate"></param>
        /// <param name="part"></param>
        /// <returns></returns>
        public static ReturnedSaveFuncInfo UpdateDeliveryInfo(short depId, SqlConnection cn, Guid guid, EntityPart part, bool deliveryStatus = true,
            int deliveryId = 0, string message = "", string shortMessage = "", DateTime? deliveryDate = null)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (new JaegerMonitor())
            {
                try
                {
                    // Runs on the caller's connection with no transaction, so cn must already be
                    // open.
                    var cmd = new SqlCommand("[sp_EntitiesDeliveryStatus_SaveDelivery]", cn);
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.AddWithValue("Guid", guid);

                    cmd.Parameters.AddWithValue("DepId", depId);

                    // The part is sent as its short value.
                    cmd.Parameters.AddWithValue("entityPart", (short)part);

                    // A null text is sent as an empty string rather than as DBNull.
                    cmd.Parameters.AddWithValue("ShortMessage", shortMessage ?? "");

                    cmd.Parameters.AddWithValue("Message", message ?? "");

                    // When no delivery date is given, the DeliveryDate parameter is not added at
                    // all, so the procedure receives no DeliveryDate argument.
                    if (deliveryDate != null)
                        cmd.Parameters.AddWithValue("DeliveryDate", deliveryDate ?? DateTime.Now);

                    // With the defaults, a call that passes only the required arguments reports a
                    // successful delivery (DeliveryStatus true) with DeliveryID 0 and empty
                    // messages.
                    cmd.Parameters.AddWithValue("DeliveryID", deliveryId);

                    cmd.Parameters.AddWithValue("DeliveryStatus", deliveryStatus);

                    cmd.ExecuteNonQuery();
                }
                catch (OperationCanceledException ex)
                {
                    ret.AddReturnedValue(ex);
                }
                catch (Exception ex)
                {
                    // Failures are recorded and logged but not rethrown, so callers must inspect
                    // ret to detect them.
                    ret.AddReturnedValue(ex);
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// مدیریت به روز رسانی رسائل وضعیت ارسال مقصد ویژه موجودیت هایی که از پروتکل تضمین تحویل استفاده می کنند
        /// </summary>
        /// <param name="item"></param>
        /// <param name="cn"></param>
        /// <param name="depId"></param>
        /// <returns></returns>
        public static ReturnedSaveFuncInfo UpdateDeliveryInfo(short depId, SqlConnection cn, WebDelivery item) =>
            UpdateDeliveryInfo(depId, cn, item.Guid, item.Part, item.DeliveryStatus,
                item.DeliveryId, item.Message, item.ShortMessage, item.DeliveryDate);

        /// <summary>
        /// مدیریت واکشی رسائل کنسل شده تمامی موجودیت هایی که از پروتکل تضمین تحویل استفاده می کنند
        /// </summary>
        /// <param name="depId"></param>
        /// <param name="part"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public async Task<List<Guid>> GetAllNotSentAsync(short depId, EntityPart part, CancellationToken token)
        {
            using (new JaegerMonitor())
            {
                var ret = new List<Guid>();
                // Context for the error log. Together with line, a log entry with line=4 shows the
                // failure came from ExecuteReaderAsync for the department and part named in msg.
                var msg = $"depid={depId}, part={part},";
                int line = 0;
                try
                {
                    using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        line = 1;
                        using (var cmd = new SqlCommand("[sp_GetAllNotSent_Entities]", cn) { CommandType = CommandType.StoredProcedure })
                        {
                            line = 2;
                            await cn.OpenAsync(token);

                            line = 3;
                            cmd.Parameters.AddWithValue("DepID", depId);
                            // The EntityPart enum is passed here as is, whereas the other calls
                            // cast it to short or int first.
                            cmd.Parameters.AddWithValue("EntityPart", part);

                            line = 4;
                            using (var dr = await cmd.ExecuteReaderAsync(token))
                            {
                                line = 5;
                                while (await dr.ReadAsync(token))
                                {
                                    // A cancellation noticed between rows returns null rather than
                                    // a partial list. ReadAsync may also throw
                                    // OperationCanceledException, which gives null through the
                                    // catch below.
                                    if (token.IsCancellationRequested)
                                    {
                                        cn.Close();
                                        return null;
                                    }

                                    line = 6;
                                    // The first column is cast to Guid, so a NULL in it throws,
                                    // and the method logs the error and returns null.
                                    var guid = (Guid)dr[0];

                                    // Empty Guids are dropped. An empty list means nothing is
                                    // pending, while null means an error or a cancellation.
                                    if (guid != Guid.Empty)
                                        ret.Add(guid);
                                }
                                line = 7;
                                cn.Close();
                                return ret;
                            }
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is not logged.
                    return null;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog($@"msg={msg},line={line} , ex={ex}", "");
                    return null;
                }
            }
        }

        // end for client---------------------------------------
        /// <summary>
        /// displatcher واکشی رسائل وضعیت ارسال مقصد ویژه موجودیت هایی که از پروتکل تضمین تحویل استفاده می کنند و برای مرکزیت163چند است
        /// متد
        /// </summary>
        /// <param name="connectionDepId"></param>
        /// <param name="connectionHashId"></param>
        /// <param name="syncInfoDelivery"></param>
        /// <param name="connectionCancellationToken"></param>
        /// <returns></returns>
        public List<WebDelivery> GetAll(short connectionDepId, long connectionHashId,
            DateTime syncInfoDelivery, CancellationToken connectionCancellationToken)
        {
            // This check sits before the monitor scope and outside the try, so a hash id of 0 or
            // less reaches the caller as an ArgumentException instead of being logged.
            if (connectionHashId <= 0)
                throw new ArgumentException($"value ({connectionHashId}) is not valid for ({nameof(connectionHashId)})");

            using (new JaegerMonitor())
            {
                try
                {
                    List<WebDelivery> webDeliveriesUnused = new List<WebDelivery>();

                    using (var cn = new SqlConnection(ConnectionString))
                    {
                        var cmd = new SqlCommand("[sp_Web_EntitiesDeliveryStatus_SelectByModified]", cn) { CommandType = CommandType.StoredProcedure };
                        cmd.Parameters.AddWithValue("@DepId", connectionDepId);
                        cmd.Parameters.AddWithValue("@HashId", connectionHashId);

                        // The sync date is limited to at most 30 days back. A date 45 days old is
                        // replaced by the moment 30 days before now, while a date 10 days old is
                        // used as is.
                        if (DateTime.Now.AddDays(-30) > syncInfoDelivery)
                            syncInfoDelivery = DateTime.Now.AddDays(-30);

                        cmd.Parameters.AddWithValue("@Modified", syncInfoDelivery);

                        cn.Open();

                        using (var dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // The token is not passed to the database calls, so it is checked
                                // only here, between rows; a cancellation discards the rows read
                                // so far and returns null.
                                if (connectionCancellationToken.IsCancellationRequested)
                                {
                                    cn.Close();
                                    return null;
                                }
                                webDeliveriesUnused.Add(LoadWebDelivery(dr));
                            }
                            dr.Close();
                            cn.Close();
                            return webDeliveriesUnused;
                        }
                    }

                }
                catch (Exception ex)
                {
                    // Any database or mapping error is logged and gives null, the same result as a
                    // cancellation.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// متد نمونه سازی برای پاسخ دیسپچر مرکزی از رسائل وضعیت ارسال مقصد ویژه موجودیت هایی که از پروتکل تضمین تحویل استفاده می کنند برای
        /// متد
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        private static WebDelivery LoadWebDelivery(SqlDataReader dr)
        {
            using (new JaegerMonitor())
            {
                var ret = new WebDelivery();
                try
                {
                    // Each column is copied only when it is not DBNull, so a NULL column leaves
                    // that member at its WebDelivery default.
                    if (dr["Guid"] != DBNull.Value)
                        ret.Guid = (Guid)dr["Guid"];

                    if (dr["ShortMessage"] != DBNull.Value)
                        ret.ShortMessage = dr["ShortMessage"].ToString();

                    if (dr["Message"] != DBNull.Value)
                        ret.Message = dr["Message"].ToString();

                    if (dr["DeliveryDate"] != DBNull.Value)
                        ret.DeliveryDate = (DateTime?)dr["DeliveryDate"];

                    // These direct casts need the column types to match exactly (int, bool,
                    // datetime); a mismatch throws and the whole row maps to null.
                    if (dr["DeliveryId"] != DBNull.Value)
                        ret.DeliveryId = (int)dr["DeliveryId"];

                    if (dr["DeliveryStatus"] != DBNull.Value)
                        ret.DeliveryStatus = (bool)dr["DeliveryStatus"];

                    // EntityPart is read as text and passed through ParseToShort before the cast
                    // to EntityPart, rather than cast directly like the other columns.
                    if (dr["EntityPart"] != DBNull.Value)
                        ret.Part = (EntityPart)ParseToShort(dr["EntityPart"].ToString());
                }
                catch (Exception ex)
                {
                    // Any mapping failure is logged and yields null instead of a partly filled
                    // object.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
                return ret;
            }
        }

        // End For Dispatchers ---------------------------------------------
        public async Task<WebDelivery> Get(short depId, EntityPart entityPart, Guid guid)
        {
            try
            {
                using (var cn = new SqlConnection(ConnectionString))
                {
                    var cmd = new SqlCommand("[sp_Web_EntitiesDeliveryStatus_SelectByGuid]", cn) { CommandType = CommandType.StoredProcedure };
                    cmd.Parameters.AddWithValue("@DepId", depId);
                    cmd.Parameters.AddWithValue("@EntityPart", (int)entityPart);
                    cmd.Parameters.AddWithValue("@Guid", guid);

                    await cn.OpenAsync();

                    using (var dr = cmd.ExecuteReader())
                    {
                        // If no row matches, an empty WebDelivery is returned, not null. Null
                        // comes from an exception, or from a row that LoadWebDelivery could not
                        // map. Only the first row is read.
                        var ret = new WebDelivery();
                        if (dr.Read())
                            ret = LoadWebDelivery(dr);
                        dr.Close();
                        cn.Close();
                        return ret;
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        public async Task<ReturnedSaveFuncInfo> DeleteAsync(short depId, EntityPart part, Guid guid)
        {
            using (new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    // Opens its own connection and delegates to the overload below, folding that
                    // call's result into ret. The overload logs its own failures, so this catch
                    // mostly sees errors from opening the connection.
                    using (var cn = new SqlConnection(ConnectionString))
                    {
                        await cn.OpenAsync();
                        ret.AddReturnedValue(await DeleteAsync(depId, part, guid, cn));
                        cn.Close();
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// Uses the caller's connection, which must already be open, with no transaction. Failures
        /// are logged and returned in ret rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DeleteAsync(short depId, EntityPart part, Guid guid, SqlConnection cn)
        {
            using (new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    using (var cmd = new SqlCommand("[sp_Web_EntitiesDeliveryStatus_DeleteAsync]", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@DepId", depId);
                        cmd.Parameters.AddWithValue("@EntityPart", (short)part);
                        cmd.Parameters.AddWithValue("@Guid", guid);

                        await cmd.ExecuteNonQueryAsync();
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// The client's delivery rows of one partition, read and mapped like GetAll above; null on error
        /// or cancellation.
        /// </summary>
        public async Task<List<WebDelivery>?> GetAllAsync(short depId, long hashId, int partitionId, CancellationToken token)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    var ret = new List<WebDelivery>();
                    using (var cn = new SqlConnection(ConnectionString))
                    using (var cmd = new SqlCommand("[sp_Web_EntitiesDeliveryStatus_SelectByPartition]", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@DepId", depId);
                        cmd.Parameters.AddWithValue("@HashId", hashId);
                        cmd.Parameters.AddWithValue("@PartitionId", partitionId);
                        // The token is passed to open, execute and each read, so a cancellation
                        // surfaces as OperationCanceledException and ends in null below.
                        await cn.OpenAsync(token);
                        using (var dr = await cmd.ExecuteReaderAsync(token))
                        {
                            while (await dr.ReadAsync(token))
                            {
                                // LoadWebDelivery gives null for a row it cannot map; such rows are skipped.
                                var item = LoadWebDelivery(dr);
                                if (item != null) ret.Add(item);
                            }
                            cn.Close();
                            return ret;
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    return null;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"depid={depId}, hashId={hashId}, partitionId={partitionId}");
                    return null;
                }
            }
        }

        /// <summary>
        /// The partition numbers of the client's delivery rows, from the first column; NULL values are skipped.
        /// Null on error or cancellation.
        /// </summary>
        public async Task<List<int>> GetAllPartitionsAsync(short depId, int hashId, CancellationToken token)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    var ret = new List<int>();
                    using (var cn = new SqlConnection(ConnectionString))
                    using (var cmd = new SqlCommand("[sp_Web_EntitiesDeliveryStatus_SelectPartitions]", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@DepId", depId);
                        cmd.Parameters.AddWithValue("@HashId", hashId);
                        await cn.OpenAsync(token);
                        using (var dr = await cmd.ExecuteReaderAsync(token))
                        {
                            // Unlike GetAll, there is no separate per-row token check; only the
                            // database calls observe cancellation.
                            while (await dr.ReadAsync(token))
                                if (dr[0] != DBNull.Value)
                                    ret.Add(ParseToInt(dr[0].ToString()));
                            cn.Close();
                            return ret;
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    return null;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"depid={depId}, hashId={hashId}");
                    return null;
                }
            }
        }
    }
}
