/*
 * Serves GPS records to client connections through a singleton that is created on first use.
 * ApplyAccessAsync filters records before they reach a connection: it returns null for
 * non-accounting connections, and only confirmed geo data for sources other than MapSpeedUp.
 * GpsInstance_OnSaveRequest handles a save event. It finds the sending connection, saves the data
 * under that connection's user and department identity, and sends the save response back when the
 * packet manager accepts the part. A static dictionary records when each department was last
 * marked as changed.
 */
using Microsoft.Extensions.Logging;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.Models;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Server.Core.Connection.Dal
{
    public class ClsGps : IEntity<WebGPS>
    {
        #region "Variables"
        /// <summary>
        /// Keyed by department id; the value is the local time of the latest UpdateDictionary call
        /// for that department.
        /// </summary>
        private static ConcurrentDictionary<short, DateTime> dic_isModifiedDepartmentData;
        #endregion

        #region "Class code"
        private ClsGps()
        {
        }//constructor

        static ClsGps()
        {
            dic_isModifiedDepartmentData = new ConcurrentDictionary<short, DateTime>();
        }//Static

        /// <summary>
        /// If dep changed, need to update his cretirion data.
        /// </summary>
        /// <param name="DepId"></param>
        public static void UpdateDictionary(short DepId)
        {
            // TryAdd does not overwrite an existing key, so removing first lets the new time
            // replace an older one.
            dic_isModifiedDepartmentData.TryRemove(DepId, out _);
            dic_isModifiedDepartmentData.TryAdd(DepId, DateTime.Now);
        }

        public Task<List<WebGPS>> ApplyAccessAsync(IEnumerable<WebGPS> lst, IClsConnectionData connection)
        {
            // Returns a completed task whose result is null, not an empty list.
            if (!connection.IsAccountingFamily)
                return Task.FromResult<List<WebGPS>>(null);

            if (connection.Source != ENSource.MapSpeedUp)
            {
                if (lst != null)
                {
                    int count = lst.Count();
                }
                // For example, a record with any other server status is dropped here, while
                // MapSpeedUp connections get every record.
                lst = lst?.Where(p => p.ServerStatus == ServerStatusForClient.GeoDataConfirmed || p.ServerStatus == ServerStatusForClient.GeoDataConfirmedAndSend);
            }

            // A null input list gives a null result.
            return Task.FromResult(lst?.ToList());
        }
        #endregion
        public static ClsGps GpsInstance
        {
            get
            {
                // The nested class's static field is set when NestedGps is first touched, so the
                // one ClsGps is built on the first read of this property.
                return NestedGps.GpsInstance;
            }
        }

        public void SendLog(string msg)
        {
        }

        private class NestedGps
        {
            static NestedGps()
            {
            }

            public NestedGps()
            {
            }

            //Explicit static constructor to tell to C# compiler not to mark type as beforefieldInit
            internal static readonly ClsGps GpsInstance = new ClsGps();

        }//NestedGps

        #region "Events"
        internal async Task GpsInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebGPS> e)
        {
            // Holds the last step reached, and the catch block writes it into the error log.
            int line = 0;
            using var monitor = new JaegerMonitor();
            try
            {
                // Runs before any early return, so the packet is marked as processed even when the
                // event carries no data or no connection.
                PacketParser.LogPacket.ExpiredPacketLogger.MarkPacketAsProcced(PacketType.WEBGPSOBJECT_SAVE, 5, true);
                line = 1;
                if (e.ConnectionData == null)
                {
                    return;
                }

                line = 2;
                var c = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);

                SendLog($"#OnSaveRequestFired. #DataCount {e.ConnectionData.Count}");

                line = 3;
                if (c == null)
                {
                    SendLog("#OnSaveRequestFired. #ConnectionIsNullReturned");
                    return;
                }
                else
                {
                    ReturnedSaveFuncInfoWithValue<List<SaveResponse>> p = await global::Server.Core.Assistance.Initializer.Dal.Gps.SaveAsync(
                        e.ConnectionData,
                        c.UserId, c.DepId, c.HashId, c.AndroidIme, c.UserAccGuid, c.UserDepGuid);

                    line = 4;
                    if (p.HasError)
                    {
                        SendLog($"#OnSaveRequestFired. #DataSevedResponseError :{p.GetErrorMessage()}");
                        return;
                    }

                    // The response is sent only when PacketManager returns true for this part of
                    // the packet.
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
                    {
                        line = 5;
                        // The connection is looked up again after the awaited save, and the null
                        // check skips the send if it is gone by then.
                        ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebGPS.GenerateSaveResponse(p.value, false));
                        SendLog($"#OnSaveRequestFired. #SaveResponseSended");
                    }

                    line = 6;
                    return;
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation ends the handler without writing to the error log.
                return;
            }
            catch (Exception ex)
            {
                // The new Guid makes each logged message distinct.
                WebErrorLog.Instance.StartLog(ex, $"Line:{line} /// just for send every time:{Guid.NewGuid()}");
            }
        }//GpsInstance_OnSaveRequest
        #endregion
    }
}
