/*
 * Saves tax order log entries arriving over a connection and answers with per-entry save results.
 * The handler marks the packet as processed and passes the entries, with the connection's
 * department, source and cancellation token, to the data layer. It then stamps each result with
 * the request's partition. The sync manager decides from the part numbers and the success flag
 * whether a response is sent.
 */
using Newtonsoft.Json;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Server.Core.Connection.Dal
{
    public class clsTaxOrderLog
    {
        #region Properties

        public static clsTaxOrderLog Instance => NestedTaxOrderLog.Instance;

        #endregion

        #region SaveRequest

        /// <summary>
        /// Exceptions never reach the caller: cancellation is swallowed and any other failure is
        /// logged.
        /// </summary>
        internal async Task InstanceOnSaveRequestAsync(object sender, ConnectionEventArgs<WebTaxOrderLog> e)
        {
            using var _ = new JaegerMonitor(60_000);
            try
            {
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.WebTaxOrderLog, 1, true);
                // A null event, null data or an empty batch does nothing, and no response is sent.
                if (e?.ConnectionData?.Any() == true)
                {
                    var searchResponse = new List<PacketParser.EventArgs.SaveResponse>();
                    //Położenie struktury tablicy na try catch wprowadzono z powodu próby zapisywania innego
                    //i przerwania zapisu dla pozostałych elementów tablicy 
                    bool isSuccess = true;

                    try
                    {
                        // If the connection lookup returns null, reading its token throws, and the
                        // catch below treats that as a failed save.
                        searchResponse = await Server.Core.Assistance.Initializer.Dal.TaxOrderLog.SaveAsync(e.Connection.DepId, e.Connection.Source,
                                                                                     e.ConnectionData,
                                                                                     ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId).cancellationToken)
                                                                                                                                                  .ConfigureAwait(false);
                        foreach (SaveResponse item in searchResponse)
                        {
                            item.PartitionId = e.PartitionId;
                        }
                    }
                    catch (OperationCanceledException)
                    { }
                    catch (Exception exc)
                    {
                        WebErrorLog.Instance.StartLog(exc);
                        // On failure the sender gets a single response with status false instead
                        // of per-entry results.
                        searchResponse.Add(new SaveResponse() { SaveResultStatus = false });
                        isSuccess = false;
                    }

                    // A cancelled save leaves isSuccess true and the list empty, so a completed
                    // packet is answered with no results.
                    if (PacketParser.Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, isSuccess))
                    {
                        var connection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                        // A missing connection counts as disposed, so the response is dropped.
                        if ((connection?.IsDisposed ?? true) == false)
                        {
                            await connection.SendPacketAsync(WebTaxOrderLog.GenerateSaveResponse(searchResponse),
                                                                                    Priority.Medium)
                                                                                                    .ConfigureAwait(false);
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            { }
            catch (Exception exc)
            {
                WebErrorLog.Instance.StartLog(exc);
            }
        }
        private class NestedTaxOrderLog
        {
            /// <summary>
            /// The explicit static constructor delays creating the instance until NestedTaxOrderLog
            /// is first touched, that is, on the first read of Instance.
            /// </summary>
            static NestedTaxOrderLog()
            {
            }

            internal static readonly clsTaxOrderLog Instance = new clsTaxOrderLog();
        }

        #endregion
    }
}
