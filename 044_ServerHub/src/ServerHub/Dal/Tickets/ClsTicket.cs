/*
 * Handles ticket packets for the server hub through one shared instance reached via
 * TicketInstance. An incoming save request has each ticket stamped with source and second-side
 * fields taken from the sender's connection. The batch is then saved for the sender's department
 * and acknowledged to the sender when the packet manager allows it. Finally it is forwarded as
 * read responses to the department's other connections, filtered by each connection's source.
 * SendNotDeliveredAsync resends tickets that the delivery-status store reports as not sent. Two
 * static dictionaries keyed by department id hold state shared by every caller.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PacketParser;
using PacketParser.Attributes;
using PacketParser.BusinessLayer;
using PacketParser.DataBase;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.Models;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Threading.Tasks;

namespace ServerHub.Dal.Tickets
{
    public class ClsTicket : Server.Core.IEntity<WebTicket>
    {
        #region Private Members
        /// <summary>
        /// Private so the only instance is the one built by NestedTicket and exposed through
        /// TicketInstance.
        /// </summary>
        private ClsTicket()
        {
        }
        /// <summary>
        /// The static field is created by the runtime's type initialization of this nested class,
        /// which runs once and is thread-safe, so concurrent first callers share one instance.
        /// </summary>
        private class NestedTicket
        {
            internal static readonly ClsTicket TicketInstance = new();
        }
        /// <summary>
        /// Per department, the local time of the last UpdateDictionary call for that department.
        /// </summary>
        private static ConcurrentDictionary<short, DateTime> _dicIsModifiedDepartmentData = [];
        /// <summary>
        /// Per department flag; SendNotDeliveredAsync sets it to false when nothing is pending for
        /// that department.
        /// </summary>
        private static ConcurrentDictionary<short, bool> _dicIsNewTicketExistsFromClient = [];
        public static void UpdateDictionary(short depId)
        {
            // TryAdd alone would keep an existing older time, so the entry is removed first and
            // then added with the current time.
            _ = _dicIsModifiedDepartmentData.TryRemove(depId, out _);
            _ = _dicIsModifiedDepartmentData.TryAdd(depId, System.DateTime.Now);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Returns an empty result on success; either way the finally block tells the connection
        /// that syncing is done.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ServerHub.Connection.ClsConnectionData connection, string ConnectionUniqueId)
        {
            ReturnedSaveFuncInfo ret = new();

            using JaegerMonitor monitor = new("Sync2Client");
            try
            {
                if (DateTime.Now.Year > 2021 && DateTime.Now.Month > 2)
                    Serilog.Log.Error("یادت باشه پیاده کنی.");

                return ret;
            }
            catch (Exception ex)
            {
                _ = WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                try
                {
                    // Not awaited, and the returned task is discarded, so the catch below only
                    // sees exceptions thrown before that task is returned.
                    _ = ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection);
                }
                catch
                {

                }


            }
            return ret;
        }

        /// <summary>
        /// Returns the list unchanged for accounting-family connections, and null for any other
        /// connection or on error; the caller passes the result straight to GenerateReadResponse.
        /// </summary>
        public async Task<System.Collections.Generic.IEnumerable<WebTicket>> ApplyAccessAsync(System.Collections.Generic.IEnumerable<WebTicket> lst, Server.Core.Connection.IClsConnectionData connection)
        {
            using JaegerMonitor monitor = new("ApplyAccessAsync");
            try
            {
                if (!connection.IsAccountingFamily)
                    return null;

                return lst;
            }
            catch (Exception ex)
            {
                _ = WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Processes one part of a ticket save packet: stamp, check, save, acknowledge, then
        /// forward.
        /// </summary>
        internal async Task TicketInstance_OnSaveRequest(object sender, PacketParser.EventArgs.ConnectionEventArgs<WebTicket> e)
        {
            using JaegerMonitor monitor = new("TicketInstance_OnSaveRequest");
            try
            {
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Ticket, 11, true);

                // Returns without any response when there is no data, no connection, or a
                // department id of zero or less.
                if (e?.ConnectionData == null || e.ConnectionData.Count <= 0 ||
                    e.Connection == null || (e?.Connection?.DepId ?? 0) <= 0)
                    return;

                var connection = ServerHub.Connection.ConnectionManager.GetConnection(e.ConnectionUniqueId);
                foreach (WebTicket ticket in e.ConnectionData)
                {
                    // A customer tafsil guid takes precedence. Otherwise, only for sources other
                    // than the three listed below, the ticket is attributed to the user account of
                    // the connection found by unique id, or to Guid.Empty when none is found.
                    // Tickets from those three sources without a tafsil guid keep their incoming
                    // Source.
                    if (e.Connection.CustomerTafsilGuid != Guid.Empty)
                    {
                        ticket.SourceType = TicketTargetEnum.Tafsil;
                        ticket.Source = e.Connection.CustomerTafsilGuid.ToString();
                    }
                    else if (e.Connection.Source != ENSource.BranchOperator &&
                        e.Connection.Source != ENSource.Backoffice &&
                        e.Connection.Source != ENSource.BackOfficeSuppotWebConsole)
                    {
                        ticket.SourceType = TicketTargetEnum.BranchOperator;
                        ticket.Source = (connection?.UserAccGuid ?? default).ToString();
                    }
                    // Both second-side fields are copies of Destination.
                    ticket.SecondSide = ticket.Destination;
                    ticket.DescSecondSide = ticket.Destination;
                }

                // Throwing here lands in the general catch below. That catch logs the error, marks
                // the packet part as failed and sends the sender a single failed SaveResponse.
                // The save and the forwarding to other connections are then skipped.
                if (e.ConnectionData.Where(prd => prd.Guid == Guid.Empty)?.Count() > 0)
                    throw new Exception("تیکت دریافتی حاوی شناسه صفر یا منفی میباشد");

                // The whole batch is saved in one call, keyed by the sender's department and hash
                // id.
                var payload_ret = await Initializer.Dal.Ticket.Save(e.Connection.DepId, e.Connection.HashId, e.ConnectionData, e.Connection.Source,
                    ServerHub.Connection.ConnectionManager.GetConnection(e.ConnectionUniqueId).cancellationToken);

                var ret = payload_ret;

                foreach (SaveResponse saveResponse in ret)
                {
                    // Each response carries the request's partition id so the sender can match it
                    // to the part it sent.
                    saveResponse.PartitionId = e.PartitionId;
                }
                // The acknowledgement is sent only when PacketManager returns true for this part
                // number, total parts and reference id. It is queued with Task.Run so the handler
                // does not wait for the send.
                if (PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
                {
                    _ = Task.Run(() => ServerHub.Connection.ConnectionManager.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebTicket.GenerateSaveResponse(ret), Priority.High));
                }

                if (e.ConnectionData?.Count > 0)
                {
                    // Forwarding goes to the department's connections, skipping any whose HashId
                    // equals the sender's.
                    IEnumerable<ServerHub.Connection.ClsConnectionData> connections = ServerHub.Connection.ConnectionManager.GetConnectionsData(e.Connection.DepId);
                    if (connections is not null)
                        foreach (ServerHub.Connection.ClsConnectionData conn in connections.Where(p => p?.HashId != e.Connection.HashId))
                            if (connections is not null)
                                if (!connection.IsDisposed && e.ConnectionUniqueId != e.Connection.Guid)
                                    switch (conn.Source)
                                    {
                                        // These three sources receive the whole batch in one read
                                        // response.
                                        case ENSource.Backoffice:
                                        case ENSource.BranchOperator:
                                        case ENSource.Api:
                                            {
                                                conn.SendPacketAsync(WebTicket.GenerateReadResponse(await ApplyAccessAsync(e.ConnectionData, conn), 0, false));
                                            }
                                            break;
                                        // Taskdar gets one read response per ticket with a
                                        // non-blank Destination; a batch of three tickets with one
                                        // blank destination sends two packets.
                                        case ENSource.Taskdar:
                                            foreach (WebTicket ticket in e.ConnectionData)
                                            {
                                                if (!string.IsNullOrWhiteSpace(ticket.Destination))
                                                    conn.SendPacketAsync(WebTicket.GenerateReadResponse(await ApplyAccessAsync(new List<WebTicket>() { ticket }, conn), 0, false));
                                            }
                                            break;
                                        // Only tickets whose Destination equals this connection's
                                        // CustomerTafsilGuid text are sent, so the list may be
                                        // empty; sources not listed receive nothing.
                                        case ENSource.BranchRepresentativeUser:
                                            conn.SendPacketAsync(WebTicket.GenerateReadResponse(await ApplyAccessAsync(e.ConnectionData.Where(q => q.Destination == conn.CustomerTafsilGuid.ToString()).ToList(), conn), 0, false));
                                            break;
                                    }


                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown rather than reported to the sender as a failed save.
                throw;
            }
            catch (Exception ex)
            {
                _ = WebErrorLog.ErrorLogInstance.StartLog(ex);
                // The sender gets one SaveResponse with status false for the whole part, whatever
                // its ticket count, and PacketManager is told the part failed.
                var ret = new List<SaveResponse>() { new SaveResponse() { SaveResultStatus = false } };
                _ = PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, false);
                _ = ServerHub.Connection.ConnectionManager.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebTicket.GenerateSaveResponse(ret), Priority.High);
            }
        }
        #endregion

        #region Public Members
        /// <summary>
        /// Single shared instance; see NestedTicket.
        /// </summary>
        public static ClsTicket TicketInstance => NestedTicket.TicketInstance;
        #endregion

        #region Public Methods

        /// <summary>
        /// Resends a department's pending tickets to one connection, one save request per ticket,
        /// in the order the store returns their ids.
        /// </summary>
        public async Task SendNotDeliveredAsync(ServerHub.Connection.ClsConnectionData connection, string ConnectionUniqueId)
        {
            using JaegerMonitor monitor = new("SendNotDeliveredAsync");

            try
            {
                List<Guid> deliveredIdList = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.Ticket, connection.cancellationToken);

                connection.cancellationToken.ThrowIfCancellationRequested();
                // With nothing pending, the department's flag is replaced with false using the
                // same remove-then-add pattern as UpdateDictionary.
                if (deliveredIdList == null || deliveredIdList?.Count <= 0)
                {
                    _ = _dicIsNewTicketExistsFromClient.TryRemove(connection.DepId, out _);
                    _ = _dicIsNewTicketExistsFromClient.TryAdd(connection.DepId, false);
                    return;
                }

                foreach (Guid idToBeSend in deliveredIdList)
                {
                    // Checked before each ticket, so a cancelled connection stops between sends
                    // rather than partway through one.
                    connection.cancellationToken.ThrowIfCancellationRequested();

                    // Ids whose ticket no longer loads are skipped, not treated as errors.
                    var ticket = Initializer.Dal.Ticket.LoadData(idToBeSend);
                    if (ticket == null)
                        continue;

                    // Sends are awaited in turn, so packets go out in list order.
                    await connection.SendPacketAsync(WebTicket.GenerateSaveRequest(new List<WebTicket>() { ticket }));
                }

            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // Other errors are logged and swallowed; tickets sent before the failure stay
                // sent.
                _ = WebErrorLog.ErrorLogInstance.StartLog(ex);


            }
        }

        #endregion
    }
}
