/*
 * Saves cashier log records (WebCashierLog) to SQL Server through stored procedures and reads them
 * back by department. The list overload of SaveAsync opens one connection and hands it to the
 * per-item SaveAsync, which runs the save procedure, records delivery status on the same
 * connection and retries failed attempts. GetAllAsync and GetAsync read rows, and LoadData maps
 * each row into a WebCashierLog. Each SaveAsync, GetAllAsync and GetAsync call creates a
 * JaegerMonitor and disposes it in a finally block, whatever the outcome.
 */
using PacketParser.EventArgs;
using PacketParser.Entities;
using Server.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace BridaDor.bussiness
{
    public class ClsUserLog : IDalUserLog
    {
        /// <summary>
        /// Saves items in list order over one shared connection and returns one response per item,
        /// in the same order. A failed item, after its retries, comes back as a response with
        /// SaveResultStatus false and the batch continues. Only cancellation and errors outside the
        /// per-item save, such as opening the connection, end the batch. An empty list still opens
        /// the connection and returns an empty list.
        /// </summary>
        public async Task<List<SaveResponse>> SaveAsync(short depId, long hashId, ENSource source, List<WebCashierLog> lst, CancellationToken token)
        {
            var monitor = new JaegerMonitor();
            try
            {

                List<SaveResponse> ret = new List<SaveResponse>();

                try
                {
                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        await cn.OpenAsync(token);

                        foreach (WebCashierLog item in lst)
                        {
                            // Cancellation is checked before each item, so items saved before the
                            // request stay saved.
                            token.ThrowIfCancellationRequested();
                            ret.Add(await SaveAsync(cn, depId, hashId, source, item, token));
                        }

                        cn.Close();
                    }

                }
                catch (OperationCanceledException)
                {
                    // Cancellation is rethrown before the general catch, so it is not logged as an
                    // error.
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "SaveAsync(short DepId, int hashid, ENSource source, List<WebPrdVahed> lst, CancellationToken token)", "SaveAsync");
                    throw;
                }
                return ret;
            }
            finally
            {
                monitor?.Dispose();
            }
        }

        /// <summary>
        /// Returns a result instead of throwing for any failure except cancellation. With the
        /// default tryCount of 10, the recursion runs with 10, 9, …, 0, which makes 11 attempts in
        /// total. Every retry reuses the caller's connection.
        /// </summary>
        public async Task<SaveResponse> SaveAsync(SqlConnection cn, short DepId, long hashId, ENSource source, WebCashierLog item, CancellationToken token, short tryCount = 10)
        {
            var monitor = new JaegerMonitor();
            try
            {

                SaveResponse ret = new SaveResponse();
                try
                {
                    token.ThrowIfCancellationRequested();

                    // Sets the item's ServerStatus from the source before saving. Server gives
                    // NotReceivedby_Client and any other source gives ReceivedByClient. This value
                    // is not among the procedure parameters.
                    item.ServerStatus = source == ENSource.Server ? ServerStatusForClient.NotReceivedby_Client : ServerStatusForClient.ReceivedByClient;
                    SqlCommand cmd = new SqlCommand("[sp_Web_UserLog_SaveSerializedData]", cn)
                    {
                        CommandType = CommandType.StoredProcedure
                    };

                    // CashierGuid is sent as @userGuid. The enum fields are cast to short before
                    // they are sent.
                    cmd.Parameters.AddWithValue("@Guid"         , item.Guid                      );
                    cmd.Parameters.AddWithValue("@DepID"        , DepId                          );
                    cmd.Parameters.AddWithValue("@dateM"        , item.DateM                     );
                    cmd.Parameters.AddWithValue("@sanadGuid"    , item.SanadGuid                 );
                    cmd.Parameters.AddWithValue("@title"        , item.Title                     );
                    cmd.Parameters.AddWithValue("@sanadType"    , (short)item.SanadType          );
                    cmd.Parameters.AddWithValue("@userGuid"     , item.CashierGuid               );
                    cmd.Parameters.AddWithValue("@serOld"       , item.Ser_OLD                   );
                    cmd.Parameters.AddWithValue("@serNew"       , item.Ser_New                   );
                    cmd.Parameters.AddWithValue("@action"       , (short)item.Action             );
                    cmd.Parameters.AddWithValue("@logType"      , (short)item.LogType            );

                    await cmd.ExecuteNonQueryAsync(token);

                    // A server-sourced save updates the existing delivery info for this Guid. Any
                    // other source saves a new delivery-status entry that records the sender's
                    // hashId.
                    if (source == ENSource.Server)
                        CLSEntitiesDeliveryStatus.UpdateDeliveryInfo(DepId, cn, item.Guid, EntityPart.UserLog, true);
                    else
                    {
                        WebEntitiesDeliveryStatus entityDeliveryStatus = new WebEntitiesDeliveryStatus()
                        {
                            Guid = item.Guid,
                            DepId = DepId,
                            SenderHashId = hashId,
                            EntityPart = EntityPart.UserLog
                        };
                        CLSEntitiesDeliveryStatus.Save(entityDeliveryStatus, cn: cn);
                    }
                    // The host reference is HostPrefix with the Guid text appended. ReferencedId
                    // is always 0 on success.
                    ret.HostRefrenced = WebHesabDAL.ClsConnection.HostPrefix + item.Guid.ToString();
                    ret.ReferencedId = 0;
                    ret.Guid = item.Guid;
                    ret.Date = DateTime.Now;
                    ret.SaveResultStatus = true;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (tryCount > 0)
                    {
                        // The one-second wait does not take the token, so cancellation is only
                        // seen when the retry starts.
                        await Task.Delay(1000);
                        // The prefix decrement passes the reduced count into the retry. Once a
                        // retry returns, the failure fields below are never set for this attempt.
                        return await SaveAsync(cn, DepId, hashId, source, item, token, --tryCount);
                    }
                    else
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.Guid = item.Guid;
                    ret.Date = DateTime.Now;
                    ret.Message = ex.Message;
                    ret.SaveResultStatus = false;
                    // Message and Shortmessage both carry the same exception text.
                    ret.Shortmessage = ex.Message;

                }
                return ret;
            }
            finally
            {
                monitor?.Dispose();
            }
        }

        /// <summary>
        /// The procedure returns every row for depId, and filtering by date happens here. A row is
        /// kept when Modified &gt;= modified, so the bound is inclusive: with modified at 10:00, a
        /// row modified at exactly 10:00 is returned.
        /// </summary>
        public async Task<List<WebCashierLog>> GetAllAsync(short depId, DateTime modified, CancellationToken cancellationToken)
        {
            var monitor = new JaegerMonitor();
            try
            {

                try
                {
                    List<WebCashierLog> list = new List<WebCashierLog>();
                    using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("sp_Web_UserLog_SelectAll", cn)
                        {
                            CommandType = CommandType.StoredProcedure
                        };
                        cmd.Parameters.AddWithValue("@DepID", depId);
                        await cn.OpenAsync(cancellationToken);
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync(cancellationToken))
                        {
                            while (await dr.ReadAsync(cancellationToken))
                            {
                                // If cancellation is seen at this point, the method returns null
                                // rather than a partial list, so callers must handle null. When
                                // ReadAsync itself throws OperationCanceledException, the catch
                                // below logs it and rethrows it.
                                if (cancellationToken.IsCancellationRequested)
                                {
                                    cn.Close();
                                    return null;
                                }
                                WebCashierLog row = LoadData(dr);
                                // A row is built by LoadData before the date check, so rows that
                                // fail the check still go through the same casts.
                                if (row.Modified >= modified)
                                    list.Add(row);
                            }

                            dr.Close();
                            cn.Close();

                            return list;
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
            finally
            {
                monitor?.Dispose();
            }
        }

        /// <summary>
        /// Opens the connection and reads synchronously, with no cancellation token. It returns
        /// null when no row matches and maps only the first row otherwise.
        /// </summary>
        public async Task<WebCashierLog> GetAsync(Guid guid, short depId)
        {
            var monitor = new JaegerMonitor();
            try
            {

                WebCashierLog ret = null;
                using (SqlConnection cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                {
                    SqlCommand cmd = new SqlCommand("[sp_Web_UserLog_SelectRow]", cn)
                    {
                        CommandType = CommandType.StoredProcedure
                    };

                    cmd.Parameters.AddWithValue("guid", guid);
                    cmd.Parameters.AddWithValue("DepID", depId);
                    cn.Open();
                    using (SqlDataReader dr = cmd.ExecuteReader())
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
                throw;
            }
            finally
            {
                monitor?.Dispose();
            }
        }
        /// <summary>
        /// Lazily created singleton. The static constructor makes the nested type's initializer run
        /// on first access to NestedTafsil.Instance, not earlier.
        /// </summary>
        public static ClsUserLog Instance => NestedTafsil.Instance;

        class NestedTafsil
        {
            static NestedTafsil() { }

            internal static readonly ClsUserLog Instance = new ClsUserLog();
        }

        

        /// <summary>
        /// Maps the reader's current row, so the caller must already have called Read. The Guid,
        /// DateTime and enum columns are unboxed directly and throw on DBNull or on a stored type
        /// that doesn't match. Text columns use ToString, which turns DBNull into an empty string.
        /// </summary>
        public WebCashierLog LoadData(SqlDataReader dr)
        {
            var ret = new WebCashierLog();
            try
            {
                ret.Guid = (Guid)dr["Guid"];
                ret.Modified = (DateTime)dr["Modified"];
                ret.DateM = (DateTime)dr["DateM"];
                ret.SanadGuid = (Guid)dr["SanadGuid"];
                ret.Title = dr["Title"].ToString();
                ret.SanadType = (EnLog)dr["SanadType"];
                ret.CashierGuid = (Guid)dr["CashierGuid"];
                ret.Ser_OLD = dr["Ser_OLD"].ToString();
                ret.Ser_New = dr["Ser_NEW"].ToString();
                ret.Action = (ENAction)dr["Action"];
                ret.LogType = (WebEntityLog)dr["LogType"];

                return ret;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
            finally
            {
                // This block runs on both the success and the failure path. ServerStatus is not
                // read from the row, so any value other than the two client states is set to
                // ReceivedByClient.
                if (ret != null && ret.ServerStatus != ServerStatusForClient.ReceivedByClient && ret.ServerStatus != ServerStatusForClient.NotReceivedby_Client)
                    ret.ServerStatus = ServerStatusForClient.ReceivedByClient;
            }
        }
    }
}
