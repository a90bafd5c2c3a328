/*
 * Records client login sessions and their disconnects in SQL Server through stored procedures, and
 * reads that history back. InsertLogAsync writes one full login row and retries after failures.
 * GettAllAsync streams rows through LoadData into entity objects. Disconnects take a separate
 * route: InsertDisconnectTime only posts a model into a static BufferBlock, and a background loop
 * started with the class's static fields pulls items one at a time and hands each to
 * InsertDisconnectTimeAsync_. Each operation opens its own connection from
 * ClsConnection.ConnectionString and wraps its work in a JaegerMonitor that is disposed in
 * finally.
 */
using PacketParser.BusinessLayer;

using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;

using System.Data.SqlClient;
using Log = Serilog.Log;

using System.Data;
using System.Threading.Tasks.Dataflow;
using Newtonsoft.Json.Linq;

using Server.Core;

using WebHesabDAL;

namespace BridaDor.bussiness
{
    public class ClsClientLoginHistory:IDalClientLoginHistory
    {
        /// <summary>
        /// Always returns the one instance created in NestedClientLoginHistory, so every caller,
        /// including the background disconnect loop, shares it.
        /// </summary>
        public static ClsClientLoginHistory ClientLoginHistoryInstance => NestedClientLoginHistory. ClientLoginHistoryInstance;

        /// <summary>
        /// Returns an empty ReturnedSaveFuncInfo on success, and also when obj is null, since
        /// nothing is written then. On any exception it waits one second and calls itself with
        /// tryCount lowered by one, returning that call's result. The default of 10 therefore
        /// allows up to 11 attempts. Only when tryCount reaches 0 is the exception added to the
        /// result and logged.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> InsertLogAsync(ClientLoginHistory obj, short tryCount= 10)
        {
            var monitor = new JaegerMonitor(nameof(InsertLogAsync));

            try
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        if (obj != null)
                        {
                            cn.Open();
                            using (SqlCommand cmd = new SqlCommand("[sp_ClientLoginHistory_Insert]", cn))
                            {
                                cmd.CommandType = CommandType.StoredProcedure;
                                cmd.Parameters.Clear();
                                // Missing optional fields are sent as fixed defaults rather than
                                // null: the current time, empty strings, -1 for ids, Guid.Empty,
                                // ENSource.Unknown and 0 for AndroidIme.
                                cmd.Parameters.AddWithValue("@LoginDateM", obj?.LoginDateM ?? DateTime.Now);
                                cmd.Parameters.AddWithValue("@LoginDateSh", obj?.LoginDateSh??"");
                                // The three disconnect fields are passed as they stand, with no
                                // default, unlike the other fields.
                                cmd.Parameters.AddWithValue("@DisconnectDateM", obj.DisconnectDateM);
                                cmd.Parameters.AddWithValue("@DisconnectDateSh", obj.DisconnectDateSh);
                                cmd.Parameters.AddWithValue("@DisconnectDescription", obj.DisconnectDescription);
                                cmd.Parameters.AddWithValue("@Ip", obj?.Ip??"");
                                cmd.Parameters.AddWithValue("@HashId", obj?.HashId ?? -1);
                                cmd.Parameters.AddWithValue("@Username", obj?.Username ?? "");
                                cmd.Parameters.AddWithValue("@Pass", obj?.Pass ?? "");
                                cmd.Parameters.AddWithValue("@DepId", obj?.DepId ?? -1);
                                cmd.Parameters.AddWithValue("@CusUserName", obj?.CusUserName ?? "");
                                cmd.Parameters.AddWithValue("@CusPass", obj?.CusPass ?? "");
                                cmd.Parameters.AddWithValue("@CusGuid", obj?.CusGuid ?? Guid.Empty);
                                cmd.Parameters.AddWithValue("@Source", obj?.Source ?? ENSource.Unknown);
                                cmd.Parameters.AddWithValue("@Version", obj?.Version ?? "");
                                cmd.Parameters.AddWithValue("@ClientVersion", obj?.ClientVersion ?? "");
                                cmd.Parameters.AddWithValue("@CpuSerial", obj?.CpuSerial ?? "");
                                cmd.Parameters.AddWithValue("@AndroidIme", obj?.AndroidIme ?? 0);
                                cmd.Parameters.AddWithValue("@DbGuid", obj?.DbGuid ?? Guid.Empty);
                                // A missing ConnectionUniqueId is sent as the text "Null", not as
                                // an empty string.
                                cmd.Parameters.AddWithValue("@ConnectionUniqueId", obj?.ConnectionUniqueId ?? "Null");

                                cmd.ExecuteNonQuery();
                                cn.Close();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (tryCount > 0)
                    {
                        // Because of the fixed one-second pause before each retry, a failure that
                        // persists delays the caller by about ten seconds at the default tryCount.
                        await Task.Delay(1000);
                        return await InsertLogAsync(obj,(short)(tryCount-1));
                    }
                    else
                    {
                        ret.AddReturnedValue(ex);
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                    }
                }
                return ret;
            }
            finally
            {
                monitor?.Dispose();
            }

        }

        public async Task<List<ClientLoginHistory>> GettAllAsync(CancellationToken? token = null, long? top = null
            , long? hashId = null,DateTime? startTime=null)
        {
            var monitor = new JaegerMonitor(nameof(GettAllAsync));

            try
            {
                List<ClientLoginHistory> list = new List<ClientLoginHistory>();
                using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("[SP_ClientLoginHistory_SelectAll]", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Top", top);
                        cmd.Parameters.AddWithValue("@HashId", hashId);
                        cmd.Parameters.AddWithValue("@StartDate", startTime);

                        await cn.OpenAsync();
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            while (await dr.ReadAsync())
                            {
                                // Cancellation is checked only between rows, so a cancelled token
                                // discards the rows already read instead of returning them.
                                if (token != null && token.Value.IsCancellationRequested)
                                {
                                    cn.Close();
                                    return null;
                                }

                                ClientLoginHistory ret = LoadData(dr);
                                // LoadData returns null for a row it cannot convert; such rows are
                                // skipped and the read goes on.
                                if (ret != null)
                                    list.Add(ret);
                            }
                            dr.Close();
                            cn.Close();
                            return list;
                        }
                    }

                }
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);

                return null;
            }
            finally
            {
                monitor?.Dispose();
            }
        }

        /// <summary>
        /// Started when the class's static fields are initialized and never completes; it is the
        /// only reader of _insertTimeBufferBlock.
        /// </summary>
        private static Task DequeDisconnectTimeTask = Task.Run(() => DequeDisconnectTimeAsync());
        /// <summary>
        /// Created without bounding options, so every post is accepted and queues until the loop
        /// drains it.
        /// </summary>
        private static BufferBlock<DisconnectTimeModel> _insertTimeBufferBlock = new BufferBlock<DisconnectTimeModel>();

        /// <summary>
        /// Returns at once without touching the database. The model is queued and written later by
        /// DequeDisconnectTimeAsync, so callers get no result or error back.
        /// </summary>
        public void InsertDisconnectTime(string ConnectionUniqueId, DateTime disconnectTime,  string reason)
        {
            DataflowBlock.Post(_insertTimeBufferBlock, new DisconnectTimeModel(ConnectionUniqueId, reason, disconnectTime));
        }

        public class DisconnectTimeModel
        {
            public string ConnectionUniqueId { get; }
            public string Reason { get; }
            /// <summary>
            /// The DateTime.Now default is always overwritten by the constructor.
            /// </summary>
            public DateTime DisconnectTime { get; } = DateTime.Now;

            public DisconnectTimeModel(string connectionUniqueId, string reason, DateTime disconnectTime)
            {
                ConnectionUniqueId = connectionUniqueId;
                DisconnectTime = disconnectTime;
                Reason = reason;
            }
        }

        /// <summary>
        /// Loops forever. Each pass waits one second and then awaits the next queued model, so
        /// writes happen at most about once per second and in posting order. Any exception reaching
        /// this loop is logged with Serilog, and the loop continues with the next item.
        /// </summary>
        private static async Task DequeDisconnectTimeAsync()
        {
            while (true)
            {
                try
                {
                    await Task.Delay(1000);

                    DisconnectTimeModel data = await DataflowBlock.ReceiveAsync(_insertTimeBufferBlock);
                    if (data == null)
                        throw new NullReferenceException("data is null!!");
                    await ClientLoginHistoryInstance.InsertDisconnectTimeAsync_(data.ConnectionUniqueId, data.DisconnectTime, data.Reason);
                }
                catch (Exception ex)
                {
                    Log.Error(ex,"");
                }
            }
            // ReSharper disable once FunctionNeverReturns
        }

        /// <summary>
        /// Writes one disconnect for the given connection id in a single attempt, unlike
        /// InsertLogAsync. Failures are stored in the returned ReturnedSaveFuncInfo and logged,
        /// never thrown.
        /// </summary>
        internal async Task<ReturnedSaveFuncInfo> InsertDisconnectTimeAsync_(string ConnectionUniqueId, DateTime DisConnectTime,  string reason)
        {
            var monitor = new JaegerMonitor(nameof(InsertDisconnectTimeAsync_));

            try
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        cn.Open();
                        using (SqlCommand cmd = new SqlCommand("[sp_ClientLoginHistory_InsertDisconnectTime]", cn))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("@connectionUniqueId", ConnectionUniqueId);
                            cmd.Parameters.AddWithValue("@DisConnectTime", DisConnectTime);
                            // The same instant is also sent in the form Calendar.MiladiToShamsi
                            // produces, matching the paired M and Sh date fields of the login
                            // record.
                            cmd.Parameters.AddWithValue("@DisConnectTimeSH", Calendar.MiladiToShamsi(DisConnectTime));
                            cmd.Parameters.AddWithValue("@reason", reason);
                            cmd.ExecuteNonQuery();
                            cn.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    ret.AddReturnedValue(ex);
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }


                return ret;
            }
            finally
            {
                monitor?.Dispose();
            }

        }

        /// <summary>
        /// Holds the single instance in a readonly static field set during the runtime's type
        /// initialization, so no lock is needed to create it.
        /// </summary>
        private class NestedClientLoginHistory
        {
            internal static readonly ClsClientLoginHistory ClientLoginHistoryInstance = new ClsClientLoginHistory();
        }

        /// <summary>
        /// Maps the current reader row to a ClientLoginHistory, skipping DBNull columns so those
        /// properties keep their defaults. Any cast failure is logged and yields null, which
        /// GettAllAsync drops.
        /// </summary>
        private ClientLoginHistory LoadData(SqlDataReader dr)
        {
            try
            {
                ClientLoginHistory ret = new ClientLoginHistory();
                if (dr["LoginDateM"] != System.DBNull.Value)
                    ret.LoginDateM = (DateTime?)dr["LoginDateM"];
                if (dr["DisconnectDateM"] != System.DBNull.Value)
                    ret.DisconnectDateM = (DateTime?)dr["DisconnectDateM"];

                if (dr["DisconnectDescription"] != DBNull.Value)
                    ret.DisconnectDescription = dr["DisconnectDescription"].ToString();
                if (dr["Ip"] != System.DBNull.Value)
                    ret.Ip = dr["Ip"].ToString();
                // The boxed value is unboxed as int and then widened, so the HashId column must
                // hold an int; any other stored type throws here.
                if (dr["HashId"] != System.DBNull.Value)
                    ret.HashId = (long)(int)dr["HashId"];
                if (dr["Username"] != System.DBNull.Value)
                    ret.Username = dr["Username"].ToString();
                if (dr["Pass"] != System.DBNull.Value)
                    ret.Pass = dr["Pass"].ToString();
                // Unboxed directly as short, so the column must hold a smallint.
                if (dr["DepId"] != System.DBNull.Value)
                    ret.DepId = (short)dr["DepId"];
                if (dr["CusUserName"] != System.DBNull.Value)
                    ret.CusUserName = dr["CusUserName"].ToString();
                if (dr["CusPass"] != System.DBNull.Value)
                    ret.CusPass = dr["CusPass"].ToString();
                if (dr["CusGuid"] != System.DBNull.Value)
                    ret.CusGuid = (Guid)dr["CusGuid"];

                // Unboxed as int, then narrowed to short in an unchecked context and widened back
                // before the enum cast. A stored value such as 70000 therefore becomes 4464.
                if (dr["Source"] != System.DBNull.Value)
                    ret.Source = (ENSource)(int)(short)(int)dr["Source"];

                if (dr["Version"] != System.DBNull.Value)
                    ret.Version = dr["Version"].ToString();
                if (dr["ClientVersion"] != System.DBNull.Value)
                    ret.ClientVersion = dr["ClientVersion"].ToString();
                if (dr["CpuSerial"] != System.DBNull.Value)
                    ret.CpuSerial = dr["CpuSerial"].ToString();
                // Reads the column through its ToString text and Utilities.ParseToLong, with 0 as
                // the second argument, instead of unboxing it.
                if (dr["AndroidIme"] != System.DBNull.Value)
                    ret.AndroidIme = Utilities.ParseToLong(dr["AndroidIme"].ToString(), 0);
                if (dr["DbGuid"] != System.DBNull.Value)
                    ret.DbGuid = (Guid)dr["DbGuid"];
                if (dr["ConnectionUniqueId"] != System.DBNull.Value)
                    ret.ConnectionUniqueId = dr["ConnectionUniqueId"].ToString();
                return ret;
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
                return null;
            }
        }
    }

}
