/*
 * Handles a department save request arriving on a client connection. It saves the received
 * departments through the data layer, tags each result with the request's partition, and replies
 * with the save results once the packet manager reports the multi-part request as ready to answer.
 * The class is reached through a single shared instance created on first access.
 */
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using PacketParser.EventArgs;
using Server.Core.Assistance;
using Server.Core.Connection;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SharedServer.Core.Connection.Dal.AttPersonLeave
{
    public class ClsAttDepartment
    {
        public static ClsAttDepartment Instance => NestedAttPersonLeave.Instance;

        /// <summary>
        /// Nested holder whose static constructor keeps the shared instance from being created
        /// before Instance is first read.
        /// </summary>
        class NestedAttPersonLeave
        {
            static NestedAttPersonLeave() { }
            internal static readonly ClsAttDepartment Instance = new ClsAttDepartment();
        }

        internal async Task Instance_OnSaveRequest(object sender, ConnectionEventArgs<WebAttDepartment> e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // An empty batch gets no reply at all.
                if (e?.ConnectionData.Count <= 0)
                    return;

                List<SaveResponse> ret = new List<SaveResponse>();
                bool result = true;
                try
                {
                    ret = await Initializer.Dal.AttDepartment.SaveAsync
                    (
                        e.Connection.DepId,
                        e.ConnectionData,
                        ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId).cancellationToken
                    );

                    foreach (var item in ret)
                        item.PartitionId = e.PartitionId;
                }
                catch (OperationCanceledException) { return; }
                catch (Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);

                    // A failure still yields a reply: one failed SaveResponse, and false is passed
                    // to the packet manager for this part.
                    ret.Add(new SaveResponse { SaveResultStatus = false });
                    result = false;
                }
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, result))
                {
                    // The connection is fetched again because it may have closed during the save;
                    // a null or disposed one gets no reply.
                    var connection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                    if (connection?.IsDisposed ?? true)
                        return;

                    await connection.SendPacketAsync(WebAttDepartment.GenerateSaveResponse(ret),
                         Priority.Hight);
                }
                return;
            }
            catch (OperationCanceledException)
            { return; }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                return;
            }
        }
    }
}
