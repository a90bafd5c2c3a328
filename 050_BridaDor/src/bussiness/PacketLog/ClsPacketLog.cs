/*
 * Queues packet log records and writes them to SQL Server from a background loop. Insert wraps a
 * packet and its direction flag in a logPacket, posts it to a static BufferBlock, and starts
 * Save2DatabaseAsync on its first call. The loop waits for queued items, opens one connection per
 * batch and hands items one by one to InsertAsync, which runs the insert procedure and reports
 * errors through ReturnedSaveFuncInfo. A failed insert ends the batch and pauses the loop for five
 * seconds. The item that failed has already been taken from the queue and is not posted back.
 */
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.LogPacket;
using Serilog;
using Serilog.Context;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using WebHesabDAL;

namespace BridaDor.bussiness.PacketLog
{
    public class ClsPacketLog:Server.Core.Log.IDalPacketLog
    {
        /// <summary>
        /// Handle of the background write loop; it is null until the first Insert starts the loop.
        /// </summary>
        Task _save2Database;

        /// <summary>
        /// Returns as soon as the item is queued, so the database write happens later and a write
        /// failure is never reported to the caller.
        /// </summary>
        public void Insert(WebLogPacket webLogPacket,bool isSentPacket , short tryCount = 10)
        {
            try
            {
                if (_save2Database is null)
                    _save2Database = Task.Run(Save2DatabaseAsync);
                _databaseSaveQueue.Post(new logPacket(webLogPacket, isSentPacket));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Static, so all ClsPacketLog instances share one queue; an unbounded BufferBlock accepts
        /// every Post.
        /// </summary>
        private static System.Threading.Tasks.Dataflow.BufferBlock<logPacket> _databaseSaveQueue = new System.Threading.Tasks.Dataflow.BufferBlock<logPacket>();
        /// <summary>
        /// Pairs a packet with whether it was sent or received until the loop writes it.
        /// </summary>
        class logPacket
        {
            public bool IsSentPacket { get; private set; }
            public WebLogPacket packet { get; private set; }
            public logPacket(WebLogPacket packet,bool isSentPacket)
            {
                try
                {
                    using var monitor = new JaegerMonitor();
                    {
                        this.packet = packet;
                        this.IsSentPacket = isSentPacket;
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
            }
        }
        private async Task Save2DatabaseAsync()
        {

            while (true)
            {
                bool failed = false;
                try
                {
                   
                    // Polls once a second, so a connection is opened only when at least one item
                    // is waiting.
                    while (_databaseSaveQueue.Count <= 0)
                    {
                        await Task.Delay(1000);
                    }
                    int i = 0;
                    using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        await cn.OpenAsync();
                        // i runs from 0 through 500, so one connection writes at most 501 items
                        // before it is closed and a new batch starts.
                        while (i++ <= 500)
                        {
                            logPacket pckt;
                            pckt = await _databaseSaveQueue.ReceiveAsync();
                            var res = await InsertAsync(pckt.packet, pckt.IsSentPacket, cn);
                            // Ends the batch; the finally block below then waits five seconds
                            // before the next attempt.
                            if (res.HasError)
                            {
                                failed = true;
                                break;
                            }
                            pckt = null;
                            res = null;
                            // Stops the batch once the queue is empty, so the connection is not
                            // held open while the loop goes back to polling.
                            if (_databaseSaveQueue.Count <= 0)
                                break;
                        }
                        cn.Close();
                    }
                }
                catch (Exception ex)
                {
                    failed = true;
                    WebErrorLog.Instance.StartLog(ex);
                }
                finally
                {
                    // Pauses only after a failed batch, so a database outage produces
                    // at most one attempt every five seconds.
                    if (failed)
                        await Task.Delay(5000);
                }
            }
        }

        /// <summary>
        /// Uses the caller's open connection and leaves it open. Errors are logged and stored in
        /// the result instead of being thrown, so the loop can tell a failed write from a
        /// successful one.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> InsertAsync(WebLogPacket webLogPacket, bool isSentPacket, SqlConnection cn)
        {
            int line = 0;
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                var cmd = new SqlCommand("[SP_Log_Packet_Insert]", cn);
                line = 2;
                cmd.CommandType = CommandType.StoredProcedure;
                line = 3;
                cmd.Parameters.AddWithValue("@Date", webLogPacket.Date);
                cmd.Parameters.AddWithValue("@ServerId", webLogPacket.Context.Guid);
                cmd.Parameters.AddWithValue("@ConnectionUniqueId", webLogPacket.ConnectionUniqueId);
                cmd.Parameters.AddWithValue("@DepId", webLogPacket.DepId);
                cmd.Parameters.AddWithValue("@HashId", webLogPacket.HashId);
                cmd.Parameters.AddWithValue("@PacketLengh", webLogPacket.PacketLengh);
                cmd.Parameters.AddWithValue("@PacketType", webLogPacket.PacketType);
                cmd.Parameters.AddWithValue("@PacketAction", webLogPacket.PacketAction);
                cmd.Parameters.AddWithValue("@PacketRefrenced", webLogPacket.PacketRefrenced);
                cmd.Parameters.AddWithValue("@IsProcess", webLogPacket.IsProcess);
                cmd.Parameters.AddWithValue("@isSentPacket", isSentPacket);
                line = 4;
                await cmd.ExecuteNonQueryAsync();
                line = 5;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"line={line}");
                ret.AddReturnedValue(ex, "");
            }
            return ret;
        }


        /// <summary>
        /// Shared instance, created on first access through the nested class. The constructor is
        /// also public, and each instance starts its own loop on the shared queue.
        /// </summary>
        public static ClsPacketLog PacketLogsInstance => NestedPacketLogs.PacketLogsInstance;

        public ClsPacketLog() { }

        class NestedPacketLogs
        {
            static NestedPacketLogs()
            {
            }

            internal static readonly ClsPacketLog PacketLogsInstance = new ClsPacketLog();
        }
    }
}
