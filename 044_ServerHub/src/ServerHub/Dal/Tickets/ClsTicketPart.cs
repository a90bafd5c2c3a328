/*
 * Handles ticket parts for departments through one shared instance. OnSaveRequest saves the parts
 * a client sends and stamps each save result with the packet's partition id. It sends the save
 * response to the sender once the multi-part packet manager reports completion, then pushes the
 * same parts to the department's other live connections that pass the access filter.
 * SendNotDeliveredAsync resends stored parts whose delivery is still pending, one save request per
 * part. Two static dictionaries keyed by department id are shared across connections: one holds a
 * last-modified time, the other a flag for pending client parts.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DAL.Base;
using PacketParser.DAL.DalEntities;
using PacketParser.DataLayer.Context;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;
using ServerHub.Connection;
using ServerHub.Entities;
using ServerHub.Services;
using ServerHub.Services.Dal;
using ServerHub.Services.Dal.Cart;
using ServerHub.Services.Dal.Hiring;
using Common.Interface;
using Server.Core;
using Server.Core.Connection;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ServerHubStandard.Services.Dal.JsonFields.Entities;

namespace ServerHub.Dal.Tickets
{
    public class ClsTicketPart : IEntity<WebTicketPart>
    {
        /// <summary>
        /// Department id mapped to the time its ticket-part data was last marked modified by
        /// UpdateDictionary.
        /// </summary>
        private static ConcurrentDictionary<short, DateTime> dic_isModifiedDepartmentData =new ConcurrentDictionary<short, DateTime>();
        /// <summary>
        /// Department id mapped to a flag that SendNotDeliveredAsync sets to false once nothing is
        /// left undelivered for that department.
        /// </summary>
        private static ConcurrentDictionary<short, bool> _dicIsNewTicketPartExistsFromClient = new ConcurrentDictionary<short, bool>();
        #region MyRegion

        /// <summary>
        /// The constructor is private, so the only instance is the one exposed by
        /// TicketPartInstance.
        /// </summary>
        private ClsTicketPart()
        {
        }

        /// <summary>
        /// Stores the current local time for depId and replaces any earlier entry, so the
        /// dictionary keeps only the latest mark per department.
        /// </summary>
        public static void UpdateDictionary(short depId)
        {
            dic_isModifiedDepartmentData.TryRemove(depId, out _);
            dic_isModifiedDepartmentData.TryAdd(depId, DateTime.Now);
        }

               public async Task SendLog(string data)
        {
           
        }

        #region Receive
        /// <summary>
        /// Acts as a per-connection filter. Non-accounting connections get null, which the
        /// broadcast loop in OnSaveRequest treats as nothing to send. Accounting connections get
        /// the list unchanged, and any exception also yields null.
        /// </summary>
        public async Task<IEnumerable<WebTicketPart>> ApplyAccessAsync(IEnumerable<WebTicketPart> lst, IClsConnectionData connection)
        {
            using PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor("ApplyAccessAsync");
            try
            {
                if (connection.IsAccountingFamily == false) return null;
                return lst;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                return null;
            }
        }
        #endregion


        #region Sync

        /// <summary>
        /// Returns an empty result on success. In the finally block the sync-done response goes to
        /// the connection on every path, using a default token when the connection is null.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId, bool runInLoopOnce = true)
        {
            using PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor("Sync2Client");
            ReturnedSaveFuncInfo cls = new ReturnedSaveFuncInfo();
            try
            {
                if (DateTime.Now.Year > 2021 && DateTime.Now.Month > 2)
                    Log.Error("یادت باشه پیاده کنی.");

                return cls;
            }
            catch (OperationCanceledException ex)
            {
                // Here cancellation is recorded in the result and not rethrown, unlike the other
                // methods in this class.
                cls.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                await SendLog(string.Format("🦞 #TicketPart{0} \r\n Sync2Client.#DepId_{1}.Source:{2}.Exception:{3}.🦞",
                   connection.DepId, connection.DepId, PacketParser.Utilities.GetDisplay(connection.Source), ex.Message));

                cls.AddReturnedValue(ex);
            }
            finally
            {
                ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? new CancellationToken(), connection);
            }
            return cls;
        }
        /// <summary>
        /// The nested class holds the instance in a static readonly field, so the runtime creates
        /// it once on first access.
        /// </summary>
        public static ClsTicketPart TicketPartInstance
        => NestedTicketPart.TicketPartInstance;

        /// <summary>
        /// this section is for ClsTicketPart SingleTon
        /// </summary>
        private class NestedTicketPart
        {
            /// <summary>
            /// this is for apply SingleTon.
            /// </summary>
            internal static readonly ClsTicketPart TicketPartInstance = new ClsTicketPart();
        }
      
        
        /// <summary>
        /// Seeds a department with two default ticket parts through the same SaveAsync path that
        /// client saves use. Cancellation propagates to the caller, while other errors are only
        /// logged.
        /// </summary>
        async Task InsertDefaultParts(ClsConnectionData connection)
        {
            using PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor("InsertDefaultParts");
            try
            {
                List<WebTicketPart> tpSell = new List<WebTicketPart>
                {
                    new WebTicketPart() { Name = "فروش",  Desc = "تیکت فروش" },
                    new WebTicketPart() { Name = "پشتیبانی", Desc = "تیکت پشتیبانی" }
                };

                await Initializer.Dal.TicketPart.SaveAsync(connection.DepId, connection.HashId, tpSell, connection.Source,
                connection.cancellationToken);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// When SaveRequest raised...
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        internal async Task TicketPartInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebTicketPart> e)
        {
            using PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor("TicketPartInstance_OnSaveRequest");
            // This progress marker is raised step by step and written to the error log as "Line:"
            // plus its value, which shows how far the handler got before an exception.
            int line = 0;
            try
            {
                line = 1;
                // The packet is marked processed before any validation, so an invalid request that
                // returns early is still marked.
                PacketParser.LogPacket.ExpiredPacketLogger.MarkPacketAsProcced(
                    PacketType.PartitionSaveRes, (short)9, true);

                // Returns without sending any response when there is no data, no connection or a
                // non-positive department id.
                if (e?.ConnectionData == null || e.ConnectionData.Count <= 0 || e?.Connection == null || e?.Connection?.DepId <= 0) return;

                ClsConnectionData connection = ConnectionManager.GetConnection(e.ConnectionUniqueId);



                line = 5;
                List<SaveResponse> ret = new List<SaveResponse>();
                await SendLog(string.Format("🦨 #TicketPart{0} \r\n OnSaveRequest.#DepId_{1}.Source:{2}.Data Count:{3} 🦨",
                    e.Connection.DepId, e.Connection.DepId, PacketParser.Utilities.GetDisplay(e.Connection.Source), e.ConnectionData.Count));

                line = 10;


                // The save uses the sender's department, hash id and source, together with the
                // cancellation token of the connection looked up by its unique id.
                ret = await Initializer.Dal.TicketPart.SaveAsync(e.Connection.DepId,
                    e.Connection.HashId, e.ConnectionData,
                    e.Connection.Source, ConnectionManager.GetConnection(e.ConnectionUniqueId).cancellationToken);




                // Each save result carries the request's partition id, so the client can match
                // results to the partition it sent.
                foreach (SaveResponse saveResponse in ret)
                    saveResponse.PartitionId = e.PartitionId;


                line = 15;
                // The parts may arrive as several packets. The response is sent only when the
                // packet manager returns true for this part, total and reference id; otherwise the
                // results of this part are not sent.
                if (Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
                {
                    line = 16;

                    ConnectionManager.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebTicketPart.GenerateSaveResponse(ret), Priority.High);
                    await SendLog(string.Format("🐿 #TicketPart{0} \r\n OnSaveRequest .#DepId_{1}.Source:{2}.Delivery Sent to sender 🐿",
                        e.Connection.DepId, e.Connection.DepId, PacketParser.Utilities.GetDisplay(e.Connection.Source)));
                }

                line = 20;
                if (e.ConnectionData?.Count > 0)
                {
                    line = 21;
                    // Candidate receivers are the department's connections with a different hash
                    // id, excluding import-data sources.
                    var connections = ConnectionManager.GetConnectionsData(e.Connection.DepId)?.Where(p => p?.HashId != e.Connection.HashId && p.Source != ENSource.ImportData)?.ToList();

                    line = 230;
                    if (connections != null)
                    {
                        foreach (var conn in connections)
                        {
                            // Disposed connections and the sending connection itself, matched by
                            // Guid, are skipped as well.
                            if (conn != null && !conn.IsDisposed && e.ConnectionUniqueId != conn.Guid)
                            {
                                line = 232;
                                var dataForSend = await ApplyAccessAsync(e?.ConnectionData, conn);

                                // A null or empty filter result, as for non-accounting
                                // connections, means this connection gets no broadcast.
                                if (dataForSend?.Any() != true)
                                {
                                    continue;
                                }
                                line = 233;
                                // Other clients receive a read response with the raw submitted
                                // parts, not the saved results.
                                conn.SendPacketAsync(WebTicketPart.GenerateReadResponse(dataForSend, 0));

                            }
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, "Line:" + line);
                // On failure the sender gets a single save response with SaveResultStatus false,
                // and the packet manager is told this part failed.
                var ret = new List<SaveResponse>() { new SaveResponse() { SaveResultStatus = false } };




                await SendLog(string.Format("🐙 #TicketPart{0} \r\n OnSaveRequest Exception.#DepId_{1}.message:{2} 🐙",
                  e.Connection.DepId, e.Connection.DepId, ex.Message));

                Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, false);

                ConnectionManager.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebTicketPart.GenerateSaveResponse(ret), Priority.High);
            }
        }
        #endregion
        /// <summary>
        /// Loads the department's pending delivery ids for ticket parts and resends each stored
        /// part as its own save request, awaiting each send before the next. Cancellation is
        /// checked before the loop and on every item and rethrown, while other errors are only
        /// logged.
        /// </summary>
        public async Task SendNotDeliveredAsync(ClsConnectionData connection, string ConnectionUniqueId)
        {
            using PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor("SendNotDeliveredAsync");
            try
            {
                List<Guid> lst;
                lst = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId,
                    EntityPart.WebTicketPart, connection.cancellationToken);

                connection.cancellationToken.ThrowIfCancellationRequested();

                // With nothing pending, the department's pending flag is reset to false and the
                // method returns.
                if (lst == null || lst?.Count <= 0)
                {
                    _dicIsNewTicketPartExistsFromClient.TryRemove(connection.DepId, out _);
                    _dicIsNewTicketPartExistsFromClient.TryAdd(connection.DepId, false);
                    return;
                }
                foreach (Guid item in lst)
                {
                    connection.cancellationToken.ThrowIfCancellationRequested();
                    WebTicketPart ls = Initializer.Dal.TicketPart.LoadData(item);
                    
                    // Ids whose part no longer loads are skipped and not resent.
                    if (ls == null) continue;
                    await connection.SendPacketAsync(WebTicketPart.GenerateSaveRequest(new List<WebTicketPart>() { ls }));
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        #endregion
    }
}
