/*
 * Keeps one shared handler that records when each department's data last changed, filters settings
 * lists by connection type, and answers save requests for web application settings. A save request
 * is stored through the settings data layer using the sending connection's cancellation token. A
 * save response goes back to that connection once the packet manager says the request is ready to
 * answer. Instances come only from the static property.
 */
using System;

using ServerHub.Connection;

using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;

using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;

using Server.Core;
using Server.Entities;
using Server.Entities.Root;
using Server.Core.Packet;
using Server.Core.Assistance;
using Server.Core.EventArgs;
using Server.Core.Connection;

using Shared.DTO.Entity;
using Shared.DTO.Parameter;

using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Assistance;

using ServerHub.LogPacket;
using ServerHub.DAL;
namespace ServerHub.Dal
{
    public class ClsAppicationSettings : IEntity<WebApplicationSetting>
    {
        /// <summary>
        /// Maps a department id to the local time its data was last marked as modified.
        /// </summary>
        ConcurrentDictionary<short, DateTime> dic_isModifiedDepartmentData = new ConcurrentDictionary<short, DateTime>();
        private ClsAppicationSettings() { }
        public void UpdateDictionary(short DepId)
        {
            // Removing before adding makes the entry hold the newest time, because TryAdd alone
            // would keep any older value already stored.
            dic_isModifiedDepartmentData.TryRemove(DepId, out var ur);
            dic_isModifiedDepartmentData.TryAdd(DepId, DateTime.Now);
        }
        public async Task<IEnumerable<WebApplicationSetting>?> ApplyAccessAsync(IEnumerable<WebApplicationSetting> lst, IClsConnectionData connection)
        {
            // Connections outside the accounting family get null rather than an empty list, so
            // callers must handle null.
            if (!connection.IsAccountingFamily) return null;
            return lst;
        }
        internal async Task AppSettingInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebApplicationSetting> e)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor();
            try
            {
                PacketParser.LogPacket.ExpiredPacketLogger.MarkPacketAsProcced(PacketParser.Entities.PacketType.WebApplicationSetting,(short) WebApplicationSetting.Locker.MessageType.Save);

                // A null event or empty data fails this check, so nothing is saved and no response
                // is sent.
                if (e?.ConnectionData.Count > 0)
                {
                    var ret = new List<SaveResponse>();
                    bool result = true;
                    try
                    {
                        // If the connection is no longer registered, the save runs with the
                        // default token and cannot be cancelled.
                        await Initializer.Dal.Settings.SaveAsync(e.Connection.DepId, e.ConnectionData, ConnectionManager.GetConnection(e.ConnectionUniqueId)?.cancellationToken ?? default(CancellationToken));
                        ret.Add(new SaveResponse { SaveResultStatus = true });
                    }
                    catch(OperationCanceledException oce){ return; }
                    catch (System.Exception ex)
                    {
                        // A cancelled save returns without sending anything, but any other failure
                        // is logged and answered with a failed status.
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                        ret.Add(new SaveResponse { SaveResultStatus = false });
                        result = false;
                    }
                    // The response is sent only when PacketManager returns true for this part,
                    // total part count, reference id and result.
                    if(InstanceOnSyncManagement.PacketManager(e.Part,e.TotalParts,e.PacketReferenceId,result))
                    ConnectionManager.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebApplicationSetting.GenerateSaveResponse(ret));
               
                }
               
            }
            catch (OperationCanceledException oce) { }
            catch (System.Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
       
        public static ClsAppicationSettings AppicationSettingsInstance { get => NestedAppicationSettings.AppicationSettingsInstance; }
        /// <summary>
        /// The private constructor and this nested static field keep a single shared instance,
        /// reached through the property above.
        /// </summary>
        class NestedAppicationSettings { static internal readonly ClsAppicationSettings AppicationSettingsInstance = new ClsAppicationSettings(); }

    }
}
