/*
 * Keeps one shared GPS packet handler. It withholds GPS lists from connections that are not
 * accounting ones and records when each department's data was last marked modified. On a save
 * request it looks up the live connection and saves the data under that connection's user and
 * department fields. It replies only when InstanceOnSyncManagement.PacketManager returns true.
 * Failures are logged with the last step reached, and cancellation is rethrown.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Entities;
using Server.Core;
using Server.Core.Connection;
using ServerHub.Network;
using ServerHub.Connection;
using PacketParser.Assistance;
using PacketParser.LogPacket;

namespace ServerHub.Dal
{
    public class ClsGps : IEntity<WebGPS>
    {
        /// <summary>
        /// Private so the nested holder class creates the only instance.
        /// </summary>
        private ClsGps()
        { }



        /// <summary>
        /// Maps a department id to the local time its data was last marked modified.
        /// </summary>
        static ConcurrentDictionary<short, DateTime> dic_isModifiedDepartmentData = new ConcurrentDictionary<short, DateTime>();
        public static void UpdateDictionary(short DepId)
        {
            // Remove-then-add replaces any earlier time. If another thread adds the same id
            // between the two calls, TryAdd fails and that thread's time stays.
            dic_isModifiedDepartmentData.TryRemove(DepId, out _);
            dic_isModifiedDepartmentData.TryAdd(DepId, DateTime.Now);
        }
        /// <summary>
        /// stop send if connection is not account
        /// </summary>
        /// <returns></returns>
        public async Task<IEnumerable<WebGPS>> ApplyAccessAsync(IEnumerable<WebGPS> lst, IClsConnectionData connection)
        {
            // Non-accounting connections get null, not an empty list. The method awaits nothing,
            // so it completes synchronously.
            if (!connection.IsAccountingFamily)
                return null;
            else
                return lst;
        }


        #region Singleton


        public static ClsGps GpsInstance
        {
            get { return NestedGps.GpsInstance; }
        }

        /// <summary>
        /// The explicit static constructor keeps the instance from being created until GpsInstance
        /// is first read.
        /// </summary>
        class NestedGps
        {
            static NestedGps()
            { }

            internal static readonly ClsGps GpsInstance = new ClsGps();
        }


        #endregion

        #region Event_Handler
        public void SendLog(string msg)
        {
        }


        #region Save
        internal async Task GpsInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebGPS> e)
        {
            // line records the last step reached. For example, an exception thrown inside
            // SaveAsync is logged as Line:3.
            int line = 0; using var monitor = new JaegerMonitor(nameof(GpsInstance_OnSaveRequest));
            try
            {

                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Gps, 5);
                line = 1;
                if (e.ConnectionData != null)
                {
                    line = 2;
                    var cnData = ConnectionManager.GetConnection(e.ConnectionUniqueId);
                    SendLog(string.Format("#OnSaveRequestFired. #DataCount {0}", e.ConnectionData.Count));
                    line = 3;
                    // A missing connection means the user and department fields for the save are
                    // unavailable, so nothing is saved.
                    if (cnData == null)
                    {
                        SendLog("#OnSaveRequestFired. #ConnectionIsNullReturned");
                        return;
                    }
                    var responses = await Initializer.Dal.Gps.SaveAsync(e.ConnectionData, cnData.UserId, cnData.DepId, cnData.HashId, cnData.AndroidIme, cnData.UserAccGuid, cnData.UserDepGuid, 10);
                    line = 4;
                    if (responses.HasError)
                    {
                        SendLog("#OnSaveRequestFired. #DataSevedResponseError :" + responses.ErrorMessage);
                        return;
                    }
                    if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, true))
                    {
                        line = 5;
                        // The connection is looked up again, and ?. skips the reply if it closed
                        // during the save.
                        ConnectionManager.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebGPS.GenerateSaveResponse(responses.value), Priority.Immediately);
                        SendLog("#OnSaveRequestFired. #SaveResponseSended");
                    }
                    line = 6;
                }

            }
            catch (OperationCanceledException)
            {
                // Cancellation propagates instead of being logged as an error.
                throw;
            }
            catch (Exception ex)
            {
                // The new Guid makes every logged message text different.
                WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("Line:{0} /// just for send every time:{1}", line, Guid.NewGuid()));
            }
        }


        #endregion


        #endregion
    }
}
