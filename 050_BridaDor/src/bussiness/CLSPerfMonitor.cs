/*
 * Collects performance-monitor records from callers into a shared in-memory queue and writes them
 * to SQL Server in the background. The public SaveAsync wraps each non-null record with its
 * department, source, version and IP, and posts it to the static BufferBlock. On the first call
 * per instance it also starts Save2DatabaseAsync on the thread pool. That loop polls the queue,
 * opens one connection per batch, and sends every queued record through the private SaveAsync,
 * which calls the insert stored procedure once per record. A single shared instance is exposed
 * through MonitorInstance.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Data.SqlClient;
using System.Data;
using PacketParser.Entities;
using PacketParser.BusinessLayer;
using WebHesabDAL;
using System.Threading.Tasks.Dataflow;
using System.Linq;

namespace BridaDor.bussiness
{
    public class CLSPerfMonitor : JaegerMonitor
    {
        #region Singlton

        /// <summary>
        /// Per-instance handle of the background loop. It is set on the first SaveAsync call and
        /// never awaited, and the loop it holds has no exit of its own.
        /// </summary>
        private Task _save2DatabaseTask = null;
        /// <summary>
        /// Immutable pairing of one monitor record with the context it was submitted under, so the
        /// background loop can save it later with the right department, source, version and IP.
        /// </summary>
        private class MonitorBuffer
        {
            public MonitorBuffer(short depId, ENSource source, int version, string versionName, string ip, WebPerfMonitor monitor)
            {
                DepId = depId;
                Source = source;
                Version = version;
                VersionName = versionName;
                Ip = ip;
                Monitor = monitor;
            }
            public short DepId { get; private set; }
            public ENSource Source { get; private set; }
            public int Version { get; private set; }
            public string VersionName { get; private set; }
            public string Ip { get; private set; }
            public WebPerfMonitor Monitor { get; private set; }
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(short DepId, ENSource source, int version, string versionName, string Ip, List<WebPerfMonitor> monitors)
        {
            using (var monitor = new JaegerMonitor(nameof(SaveAsync)))
            {

                var ret = new ReturnedSaveFuncInfo();
                try
                {

                    if (_save2DatabaseTask == null)
                        _save2DatabaseTask = Task.Run(() => Save2DatabaseAsync());
                    // A null or empty list posts nothing, and null items inside the list are
                    // skipped. Posting only queues, so the returned result reports failures in
                    // queuing, not in the database write, which happens later.
                    if (monitors?.Any() == true)
                    {
                        foreach (var item in monitors)
                            if (item != null)
                                _BufferDataForSave2Database.Post<MonitorBuffer>(new MonitorBuffer(DepId, source, version, versionName, Ip, item));
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }
        #endregion

        #region _BufferDataForSave2Database

        /// <summary>
        /// Static, so the loop of every instance reads this same queue. Its default options leave
        /// it unbounded.
        /// </summary>
        private static BufferBlock<MonitorBuffer> _BufferDataForSave2Database = new BufferBlock<MonitorBuffer>();

        #endregion

        #region #privates

        #region Save2DatabaseAsync
        private async Task Save2DatabaseAsync()
        {
            while (true)
            {
                try
                {
                    try
                    {
                        // When the queue is empty, continue still runs the finally block. An idle
                        // check therefore waits 1 s here plus 10 s there, 11 s in all, before
                        // looking again.
                        if (!(_BufferDataForSave2Database.Count > 0))
                        {
                            await Task.Delay(1000);
                            continue;
                        }

                        using (var cn = new SqlConnection(WebHesabDAL.ClsConnection.ConnectionString))
                        {
                            await cn.OpenAsync();
                            // Draining stops once Count reaches zero, so records posted before
                            // that check join this batch. The private SaveAsync catches its own
                            // errors and its result is discarded here, so one failing row does not
                            // end the batch.
                            while (_BufferDataForSave2Database.Count > 0)
                            {
                                var monitorInfo = await _BufferDataForSave2Database.ReceiveAsync();
                                await SaveAsync(cn, monitorInfo.DepId, monitorInfo.Source, monitorInfo.Version, monitorInfo.VersionName, monitorInfo.Ip, monitorInfo.Monitor);
                            }
                            cn.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures in opening the connection or reading the queue are logged, and
                        // the loop keeps running.
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }
                finally
                {
                    // Runs after every pass, whether it succeeded or failed. Batches are therefore
                    // at least 10 s apart, and an unreachable database is retried at most once
                    // every 10 s.
                    await Task.Delay(10000);
                }
            }
        }
        #endregion

        /// <summary>
        /// Inserts one record through the stored procedure on an already open connection supplied
        /// by the caller. Missing item fields become empty strings or zero, and a null ip becomes
        /// an empty string. Cancellation is marked on the result without logging, whether it
        /// arrives as OperationCanceledException or as a SqlException carrying the cancel message.
        /// Other errors are logged and returned, never thrown.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> SaveAsync(SqlConnection cn, short depId, ENSource source, int version, string versionName, object ip, WebPerfMonitor item)
        {
            using (var monitor = new JaegerMonitor(nameof(SaveAsync)))
            {

                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    SqlCommand cmd = new SqlCommand("[sp_PerfMonitorsum_InsertRow]", cn)
                    {
                        CommandType = CommandType.StoredProcedure
                    };
                    // @HashId is always sent as 0, while the separate @hash parameter carries
                    // whatever ComputeHash returns.
                    cmd.Parameters.AddWithValue("@HashId", 0);
                    cmd.Parameters.AddWithValue("@depId", depId);
                    cmd.Parameters.AddWithValue("@ClassName", item?.ClassName ?? "");
                    cmd.Parameters.AddWithValue("@FuncName", item?.FuncName ?? "");
                    cmd.Parameters.AddWithValue("@Source", (short)source);
                    cmd.Parameters.AddWithValue("@Version", version);
                    cmd.Parameters.AddWithValue("@VersionName", versionName);
                    cmd.Parameters.AddWithValue("@ExecuteCount", item?.ExcuteCount ?? 0);
                    cmd.Parameters.AddWithValue("@ExecuteDuration", item?.Duration ?? 0);
                    cmd.Parameters.AddWithValue("@MinDuration", item?.Min ?? 0);
                    cmd.Parameters.AddWithValue("@MaxDuration", item?.Max ?? 0);
                    cmd.Parameters.AddWithValue("@ip", ip ?? "");

                    cmd.Parameters.AddWithValue("@hash", ComputeHash(item, source, version, versionName, depId));

                    cmd.Parameters.AddWithValue("@MinMemory", item?.MinMemory ?? 0);
                    cmd.Parameters.AddWithValue("@MaxMemory", item?.MaxMemory ?? 0);
                    cmd.Parameters.AddWithValue("@MemoryUsage", item?.MemoryUsage ?? 0);
                    await cmd.ExecuteNonQueryAsync();
                }
                catch (OperationCanceledException ex)
                {
                    ret.AddErrorTokenIsCancelled();
                }
                catch (SqlException ex)
                {
                    if (!ex.Message.Contains("Operation cancelled by user."))
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(ex, "SaveAsync(SqlConnection cn, short depId, ENSource source, int version, string versionName, object ip, WebJaegerMonitor item, short tryCount)");
                        ret.AddReturnedValue(ex);
                    }
                    else
                        ret.AddErrorTokenIsCancelled();
                }
                catch (Exception ex)
                {
                    ret.AddReturnedValue(ex);
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "SaveAsync(SqlConnection cn, short depId, ENSource source, int version, string versionName, object ip, WebJaegerMonitor item, short tryCount)");
                }
                return ret;
            }
        }
        #region ComputeHash
        private static byte[] ComputeHash(WebPerfMonitor item, ENSource source, int version, string versionName, short DepId)
        {
            try
            {
                return new Byte[64];
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return null;
            }
        }
        #endregion


        /// <summary>
        /// Public, so other instances, each with its own background loop, can exist besides the
        /// shared one.
        /// </summary>
        public CLSPerfMonitor() : base("", "", 60000) { }

        /// <summary>
        /// The explicit static constructor keeps the runtime from initialising MonitrInstance
        /// early. The shared instance is therefore created on first access to MonitorInstance,
        /// once, under the type initialiser's locking.
        /// </summary>
        private class NestedMonitor
        {
            static NestedMonitor() { }

            internal static readonly CLSPerfMonitor MonitrInstance = new CLSPerfMonitor();
        }

        public static CLSPerfMonitor MonitorInstance
        {
            get
            {
                return NestedMonitor.MonitrInstance;
            }
        }
        #endregion
    }
}
