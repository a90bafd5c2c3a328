/*
 * Serves web application setting entities to connections and handles their save requests. A single
 * lazily created instance filters setting lists by the caller's connection family and source. Its
 * save handler stores a batch of settings for the sender's department, then asks the sync manager
 * whether to reply with one save result. Timings and outcomes are collected into a tag string
 * inside a monitoring span that covers the whole request.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using Serilog;
using ClientHub;

namespace Server.Core.Connection.Dal
{
    /// <summary>
    /// Holds no per-instance state, so the one shared instance can serve every connection.
    /// </summary>
    public class ClsAppicationSettings : IEntity<WebApplicationSetting>
    {
        #region Singleton

        private ClsAppicationSettings()
        {

        }

        public static ClsAppicationSettings AppicationSettingsInstance  
        { 
            get { return NestedAppicationSettings.AppicationSettingsInstance; }
        }
        /// <summary>
        /// The empty static constructor stops the runtime from creating the instance before the
        /// property is first read, so creation is lazy and thread safe through type initialization.
        /// </summary>
        private class NestedAppicationSettings
        {
            static NestedAppicationSettings(){ }
            internal static readonly ClsAppicationSettings AppicationSettingsInstance = new ClsAppicationSettings();
        }
        
        #endregion Singleton

        #region implement IEntity Interface

        /// <summary>
        /// Returns null when the connection is not in the accounting family or when lst is null.
        /// Accounting-source connections get the full list, and every other source sees only
        /// settings whose server status is Green or Yellow. For example, of three settings marked
        /// Green, Yellow and Red, a non-accounting source receives the first two.
        /// </summary>
        public async Task<List<WebApplicationSetting>> ApplyAccessAsync(IEnumerable<WebApplicationSetting> lst,
            IClsConnectionData connection)
        {
            if (!connection.IsAccountingFamily)
                return null;

            if (connection.Source != ENSource.Accounting)
            {
                lst?.Count();
                lst = lst?.Where(p => p.ServerStatus == ServerStatusForClient.Green || p.ServerStatus == ServerStatusForClient.Yellow);
            }

            return lst?.ToList();
        }
        #endregion implement IEntity Interface


        /// <summary>
        /// Handles one part of a possibly multi-part save request; errors are logged and swallowed,
        /// so the caller never sees an exception.
        /// </summary>
        internal async Task AppSettingInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebApplicationSetting> e)
        {
            var swTotalRequestTime = Stopwatch.StartNew();
            var swStepDuration = Stopwatch.StartNew();
            StringBuilder jaegerTags = new StringBuilder();
            using (var jaegerSpan = new JaegerMonitor())
            {

                try
                {
                    jaegerTags.Append($"AppSettingInstance_OnSaveRequest depId:{e.Connection.DepId}// count:{e.ConnectionData.Count} //e.part:{e.Part} //e.TotalParts:{e.TotalParts} // keys:{string.Join(",", e.ConnectionData.Select(p => p.Name))}");
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.WebApplicationSetting, 1);
                    // An empty batch skips saving and sends no response.
                    if (e?.ConnectionData.Count > 0)
                    {
                        var lstResponse = new List<SaveResponse>();
                        bool resultStatus = true;
                        try
                        {
                            // Uses the sender connection's cancellation token while that
                            // connection is still registered, otherwise a default token that never
                            // cancels.
                            await Server.Core.Assistance.Initializer.Dal.Settings.SaveAsync(e.Connection.DepId, e.ConnectionData,
                                ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)?.cancellationToken ??
                                default(CancellationToken));

                            jaegerTags.AppendLine($"SaveTime:{swStepDuration.ElapsedMilliseconds}(ms)");
                            // Restarts the step timer so that any later step is measured from
                            // here.
                            swStepDuration = Stopwatch.StartNew();
                            
                            lstResponse.Add(new SaveResponse { SaveResultStatus = true });
                            
                        }
                        catch (OperationCanceledException)
                        {
                            jaegerTags.AppendLine($"OperationCanceledException");
                            // A cancelled save ends the handler without a response, and the sync
                            // manager is not told about this part.
                            return;
                        }
                        catch (Exception ex)
                        {
                            jaegerTags.AppendLine($"exception:{ex.Message}");
                            WebErrorLog.Instance.StartLog(ex);

                            // A failed save still produces a response, with a false status so the
                            // client learns the outcome.
                            lstResponse.Add(new SaveResponse { SaveResultStatus = false });
                            resultStatus = false;
                        }

                        // The reply is sent only when the sync manager returns true for this part,
                        // given its index, the part total, the reference id and the save result. A
                        // connection that has gone away receives nothing.
                        if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, resultStatus))
                            ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(
                                WebApplicationSetting.GenerateSaveResponse(lstResponse), PacketParser.Entities.Priority.Normal);
                    }

                }
                catch (OperationCanceledException)
                {
                    jaegerTags.AppendLine($"OperationCanceledException");
                }
                catch (Exception ex)
                {
                    // Reached by failures outside the inner save block, such as building the tags
                    // or sending the reply.
                    jaegerTags.AppendLine($"exception2:{ex.Message}");
                    WebErrorLog.Instance.StartLog(ex);
                }
                finally
                {
                    // Runs on every path, including the early return after cancellation, so the
                    // total time is always recorded.
                    jaegerTags.AppendLine($"totalTme:{swTotalRequestTime.ElapsedMilliseconds}(ms)");
                    jaegerTags.ToString();
                }
            }
        }
    }
}
