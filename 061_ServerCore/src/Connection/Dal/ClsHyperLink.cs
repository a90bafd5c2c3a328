/*
 * Serves hyperlink records to client connections, per department. It answers read requests, saves
 * incoming records one at a time and replies with a status for each, and pushes changed records
 * during a sync. One shared instance is exposed through a nested holder class. Sync2Client reads
 * the last hyperlink sync time and fetches records changed since then. It passes them through
 * ApplyAccessAsync, sends them at low priority, and waits for the client's sync-done packet before
 * saving the new sync time.
 */
using Server.Core.Assistance;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.TransferLayer;
namespace Server.Core.Connection.Dal
{
    public class ClsHyperLink : IEntity<WebHyperLink>
    {
        private ClsHyperLink() { }
        /// <summary>
        /// Maps a department id to the time UpdateDictionary last ran for it; the concurrent type
        /// lets handlers on different threads touch it.
        /// </summary>
        static ConcurrentDictionary<Int16, DateTime> dic_isModifiedDepartmentData = new ConcurrentDictionary<short, DateTime>();
        public static void UpdateDictionary(Int16 DepId)
        {
            // Removing first lets TryAdd store the current time instead of failing on an existing
            // key and keeping the older value.
            dic_isModifiedDepartmentData.TryRemove(DepId, out DateTime dt);
            dic_isModifiedDepartmentData.TryAdd(DepId, DateTime.Now);
        }
        public Task<List<WebHyperLink>> ApplyAccessAsync(IEnumerable<WebHyperLink> lst, IClsConnectionData connection)
        {
            // Non-accounting connections get null, which Sync2Client treats as nothing to send;
            // others get the same items as a new list, and a null input gives null.
            if (!connection.IsAccountingFamily) return Task.FromResult<List<WebHyperLink>>(null);

            return Task.FromResult(lst?.ToList());
        }
        /// <summary>
        /// The explicit static constructor makes the instance get built on first access to this
        /// holder, not earlier.
        /// </summary>
        private class NestedHyperLink
        {
            static NestedHyperLink() { }
            public NestedHyperLink() { }
            internal static readonly ClsHyperLink HyperLinkInstance = new ClsHyperLink();
        }

        public static ClsHyperLink HyperLinkInstance
        {
            get
            {
                return NestedHyperLink.HyperLinkInstance;
            }

        }
        /// <summary>
        /// Sends back a non-sync read response with the department's records modified since
        /// e.Modified; on failure the error is logged and the client gets no reply.
        /// </summary>
        internal async Task HyperLinkInstance_OnReadRequest(object sender, HyperLinkReadEventArgs e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.HyperLink, 5);
                IEnumerable<WebHyperLink> lst;
                lst = await Initializer.Dal.HyperLink
                    .GetAllAsync(e.Connection.DepId, e.Modified);
                // The null-conditional skips the send if the connection is gone; the send is not
                // awaited.
                ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)?.
                    SendPacketAsync(WebHyperLink.GenerateReadResponse(lst, false));
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
            }

        }

        internal async Task HyperLinkInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebHyperLink> e)
        {
            using var monitor = new JaegerMonitor();
            List<SaveResponse> generateResponse = new List<SaveResponse>();
            List<WebHyperLink> savedClients = new List<WebHyperLink>();
            try
            {
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.HyperLink, 1);
                if (e.ConnectionData != null)
                {
                    // A department id of zero or less aborts the whole batch before any save, and
                    // the outer catch logs it without replying.
                    if (e.Connection?.DepId <= 0) throw new Exception("DepId is not valid" + e?.ToString());
                    foreach (var item in e.ConnectionData)
                    {
                        try
                        {
                            // Each item is saved alone so one failure does not stop the rest; a
                            // failed item is answered with ReferencedId 0 and the exception
                            // message.
                            Initializer.Dal.HyperLink.Save(e.Connection.DepId, new List<WebHyperLink>() { item });
                            savedClients.Add(item);
                            SaveResponse rt = new SaveResponse()
                            {
                                Date = DateTime.Now,
                                ReferencedId = item.Id,
                                Guid = item.Guid,
                                Message = "",
                                SaveResultStatus = true,
                                Shortmessage = ""
                            };
                            generateResponse.Add(rt);

                        }
                        catch (Exception exp)
                        {

                            WebErrorLog.Instance.StartLog(exp);
                            generateResponse.Add(new SaveResponse()
                            {
                                Date = DateTime.Now,
                                ReferencedId = 0,
                                Guid = item.Guid,
                                Message = exp.Message,
                                Shortmessage = exp.Message,
                                SaveResultStatus = false
                            }); ;
                        }


                    }
                    // One response carries every item's status, in input order.
                    ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(
                        WebHyperLink.GenerateSaveResponse(generateResponse));
                }

            }
            catch (Exception exp)
            {

                WebErrorLog.Instance.StartLog(exp);
            }

        }
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId)
        {
            using var monitor = new JaegerMonitor($"sync2client_{connection?.Source}");
            ReturnedSaveFuncInfo returnedValue = new ReturnedSaveFuncInfo();
            // Records the last step reached, so a logged exception shows how far the sync got.
            int tmp = 0;
            try
            {
                if (connection == null || connection.IsDisposed
                    || connection.cancellationToken.IsCancellationRequested)
                    return returnedValue.AddErrorTokenIsCancelled();
                if (connection?.IsDisposed ?? true) { returnedValue.AddReturnedValue(ReturnedState.failed, "connection is disposed"); return returnedValue; }
                tmp = 1;
                // Taken before the fetch, so records changed while the sync runs fall after the
                // saved time and are sent again next sync.
                var Dt = DateTime.Now;
                tmp = 200;
                if (connection?.IsDisposed ?? true) return returnedValue.AddErrorTokenIsCancelled();
                tmp = 201;
                var syncInfo = await connection.GetSyncInfoAsync();
                // Without sync info it looks back ten years; a null connection gives department -1
                // and an already-cancelled token.
                var lst = await Initializer.Dal.HyperLink.GetAllAsync(connection?.DepId ?? -1,
                    syncInfo?.HyperLink ?? DateTime.Now.AddYears(-10),
                    connection?.cancellationToken ?? new CancellationToken(true));
                tmp = 3;
                if (connection?.IsDisposed ?? true) { returnedValue.AddReturnedValue(ReturnedState.failed, "connection is disposed"); return returnedValue; }
                tmp = 4;
                tmp = 6;
                var tmp2 = await ApplyAccessAsync(lst, connection);
                lst = tmp2;
                tmp = 7;
                // A null or empty list sends nothing and saves no sync time, though the finally
                // block still sends the sync-done response.
                if (lst?.Any() == true)
                {
                    tmp = 9;
                    // The waiter is set up before the send starts, so the client's sync-done
                    // packet can be matched by context, hash and entity part.
                    using var waiter = new SyncDoneWaiter(connection.ContextGuid,
                         connection.HashId,
                       default(short), EntityPart.HyperLink, 300000, connection.cancellationToken);
                    _ = Task.Run(() => ConnectionManager.Instance.GetConnection(ConnectionUniqueId)?.
                       SendPacketAsync(WebHyperLink.GenerateReadResponse(lst, true), Priority.Low));
                    tmp = 11;
                    // If the sync-done packet never comes, the sync time stays unsaved and the
                    // same records are sent on the next sync.
                    if (!await waiter.WaitForSyncDonePacket()) { returnedValue.AddReturnedValue(ReturnedState.failed, "!await waiter.WaitForSyncDonePacket()"); return returnedValue; }
                    tmp = 12;
                    returnedValue.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.HyperLink, Dt, connection));
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is reported as a token error rather than logged as a fault.
                returnedValue.AddErrorTokenIsCancelled();
            }
            catch (Exception Ex)
            {
                WebErrorLog.Instance.StartLog(Ex,
                                $"Line:{tmp}");

                returnedValue.AddReturnedValue(Ex);
            }
            finally
            {
                // Runs on every path, early returns included, and fires the sync-done response
                // without awaiting it.
                _ = Task.Run(() => ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? default, connection));
            }
            return returnedValue;



        }

    }
}
