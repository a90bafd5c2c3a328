/*
 * Serves web hyperlink packets for a department: read requests return that department's links,
 * save requests store each link and answer with one status per item, and Sync2Client pushes
 * changed links to a client and then waits for the client to confirm. The single ClsHyperLink
 * instance is created lazily through a nested holder class. Both request handlers log their
 * exceptions instead of rethrowing them, and their replies are sent without being awaited.
 */
using Initializer.Dal;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;
using Server.Core;
using Server.Core.Connection;
using ServerHub.Connection;
using Nito.AsyncEx;
using ServerOfServers;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
namespace ServerHub.Dal
{
    public class ClsHyperLink : IEntity<WebHyperLink>
    {
        ClsHyperLink()
        {
        }
        /// <summary>
        /// Maps a department id to the time UpdateDictionary was last called for it.
        /// </summary>
        static ConcurrentDictionary<short, DateTime> dic_isModifiedDepartmentData = new ConcurrentDictionary<short, DateTime>();
        /// <summary>
        /// Removing before adding means the entry ends up holding the time of this call, because
        /// TryAdd alone would keep an existing older value.
        /// </summary>
        public static void UpdateDictionary(short DepId)
        {
            dic_isModifiedDepartmentData.TryRemove(DepId, out _);
            dic_isModifiedDepartmentData.TryAdd(DepId, DateTime.Now);
        }

        /// <summary>
        /// Returns null rather than an empty list for connections outside the accounting family;
        /// Sync2Client treats that null as nothing to send.
        /// </summary>
        public async Task<IEnumerable<WebHyperLink>> ApplyAccessAsync(IEnumerable<WebHyperLink> lst, IClsConnectionData connection)
        {
            if (!connection.IsAccountingFamily) return null;
            return lst;
        }
        /// <summary>
        /// Its explicit static constructor stops the runtime from initialising the instance early,
        /// so the instance is built on the first read of HyperLinkInstance.
        /// </summary>
        class NestedHyperLink
        {
            static NestedHyperLink() { }
            internal static readonly ClsHyperLink HyperLinkInstance = new ClsHyperLink();
        }
        public static ClsHyperLink HyperLinkInstance
        {
            get
            {
                return NestedHyperLink.HyperLinkInstance;
            }
        }

        internal async Task HyperLinkInstance_OnReadRequest(object sender, HyperLinkReadEventArgs e)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.WebHyperLink, 5, true);
                    // Fetches the department's links using the Modified value from the request.
                    var lst = HyperLink.GetAll(e.Connection.DepId, e.Modified);

                
                    // If the connection is no longer registered, the reply is skipped.
                    ConnectionManager.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebHyperLink.GenerateReadResponse(lst));
                }
                catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); }
            }
        }
        internal async Task HyperLinkInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebHyperLink> e)
        {
            using (var monitor = new JaegerMonitor())
            {
                List<SaveResponse> responses = new List<SaveResponse>();
                List<WebHyperLink> requests = new List<WebHyperLink>();
                try
                {
                    ExpiredPacketLogger.MarkPacketAsProcced(PacketType.WebHyperLink, 1, true);
                    if (e.ConnectionData == null) return;
                    // If Connection is null, DepId is null and the comparison below is false.
                    var DepId = e.Connection?.DepId;
                    // Throwing here is caught by the outer catch, so the client gets no save
                    // response at all.
                    if (DepId <= 0)
                        throw new Exception("DepId is not valid" + e.ToString());
                    foreach (var item in e.ConnectionData)
                    {
                        // Each item is saved in its own call and try, so one failing link does not
                        // stop the others, and responses keep the order of the items.
                        try
                        {
                            HyperLink.Save(e.Connection.DepId, new List<WebHyperLink> { item });

                            requests.Add(item);
                            SaveResponse response = new SaveResponse()
                            {
                                Date = DateTime.Now,
                                ReferencedId = item.Id,
                                Guid = item.Guid,
                                Message = "",
                                SaveResultStatus = true,
                                Shortmessage = ""
                            };
                            responses.Add(response);
                        }
                        catch (Exception ex)
                        {
                            WebErrorLog.ErrorLogInstance.StartLog(ex);
                            // A failed item is reported with ReferencedId 0 and the exception
                            // message, matched to the client by its Guid.
                            responses.Add(new SaveResponse()
                            {
                                Date = DateTime.Now,
                                ReferencedId = 0,
                                Guid = item.Guid,
                                Message = ex.Message,
                                Shortmessage = ex.Message,
                                SaveResultStatus = false
                            });

                        }


                    }
                    ConnectionManager.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebHyperLink.GenerateSaveResponse(responses));
                }
                catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); }
            }
        }

        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId)
        {
            using (var monitor = new JaegerMonitor($"sync2client_{connection.Source}"))
            {
                var returnInfo = new ReturnedSaveFuncInfo();
                // Records how far the method got, so the error log can show the last step reached.
                int LastTimePoint = 0;
                try
                {
                    // `connection?.IsDisposed != false` is true both when connection is null and
                    // when it is disposed.
                    if (connection?.IsDisposed != false || connection.cancellationToken.IsCancellationRequested)
                        return returnInfo.AddErrorTokenIsCancelled();
                    if (connection?.IsDisposed != false)
                        return returnInfo.AddReturnedValue(ReturnedState.ERROR, "connection is disposed");
                    LastTimePoint = 1;

                    var dtStart = DateTime.Now;
                    LastTimePoint = 200;
                    if (connection?.IsDisposed != false)
                        return returnInfo.AddErrorTokenIsCancelled();
                    LastTimePoint = 201;
                    var res0 = await connection.GetSyncInfoAsync();
                    SyncInformation syncInfo = res0;
                    
                    // If there is no sync info, the query covers changes from the last ten years,
                    // counted back from now.
                    IEnumerable<WebHyperLink> queryFromDB = HyperLink.GetAll(connection?.DepId ?? -1, syncInfo?.HyperLink ?? DateTime.Now.AddYears(-10), connection?.cancellationToken ?? new CancellationToken(true));
                    LastTimePoint = 3;
                    if (connection?.IsDisposed != false)
                        return returnInfo.AddReturnedValue(ReturnedState.ERROR, "connection is disposed");
                   
                    LastTimePoint = 4;
             
                    // An empty result still records a sync with count 0, using the start time
                    // taken before the query.
                    if (queryFromDB == null || queryFromDB?.Count() <= 0)
                    {
                        LastTimePoint = 5;
                        return returnInfo = await Sync.SaveSyncedAsync(0, EntityPart.HyperLink, dtStart, connection);
                    }
                    LastTimePoint = 6;
                    // Access filtering runs after the empty check, so its null result leads to the
                    // second empty branch below.
                    var listContacts = await this.ApplyAccessAsync(queryFromDB, connection);
                    queryFromDB = listContacts;
                    LastTimePoint = 7;
                    if (queryFromDB == null || queryFromDB?.Count() <= 0)
                    {
                        LastTimePoint = 8;
                        return returnInfo = await Sync.SaveSyncedAsync(0, EntityPart.HyperLink, dtStart, connection);
                    }
                    

                    LastTimePoint = 9;
                    // The timeout argument is 5 * 60 * 1000 = 300000, and the waiter uses the
                    // connection's token.
                    SyncDoneWaiter tokenSource = new SyncDoneWaiter(connection.HashId,0, EntityPart.HyperLink,5 * 60 * 1000, connection.cancellationToken);




                    // The true flag marks this read response as part of a sync, unlike the plain
                    // reply in HyperLinkInstance_OnReadRequest.
                    ConnectionManager.GetConnection(ConnectionUniqueId)?.SendPacketAsync(WebHyperLink.GenerateReadResponse(queryFromDB, true));
                    LastTimePoint = 11;
                    bool res = await tokenSource.WaitForSyncDonePacket();
                  
                    
                    // If no confirmation arrives, an error is returned and SaveSyncedAsync is not
                    // called.
                    if (!res)
                    {
                        returnInfo.AddReturnedValue(ReturnedState.ERROR, "!await waiter.WaitForSyncDonePacket()");
                        return returnInfo;
                    }
                        
                    LastTimePoint = 12;
                    // The sync is recorded only after the client has confirmed receipt.
                    returnInfo.AddReturnedValue(await Sync.SaveSyncedAsync(0, EntityPart.HyperLink, dtStart, connection) , ReturnedState.SUCCESSFULL);
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is rethrown rather than turned into an error result, and the
                    // finally block still runs.
                    throw;
                }
                catch (Exception ex)
                {
                    // The log entry carries the last LastTimePoint reached, for example 11 if the
                    // wait for confirmation threw.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "Line:" + LastTimePoint);
                    returnInfo.AddReturnedValue(ex);
                }
                finally
                {
                    try
                    {
                        // Runs on every exit path, including the early returns. The call is not
                        // awaited, and the empty catch also swallows a NullReferenceException when
                        // connection is null.
                        ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection);
                    }
                    catch { }
                }
                return returnInfo;
            }
        }


    }
}
