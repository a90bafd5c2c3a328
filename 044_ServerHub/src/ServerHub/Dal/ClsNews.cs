/*
 * Serves news data to connected clients through a lazily created singleton. Read requests load
 * news for the connection's department changed since a given time and send it back. Save requests
 * store each item separately and reply with per-item results. Sync2Client reads the last news sync
 * time, sends the pending list, waits for the client's done packet and then records the new sync
 * time; a sync-done response is attempted whether or not that succeeds. A static dictionary keeps,
 * per department, the time it was last flagged as modified.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Circular;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.Processing.Handler;
using PacketParser.TransferLayer;
using Server.Core;
using ServerHub.Addresses;
using ServerHub.Connection;

namespace ServerHub.Dal
{
    public class ClsNews : IEntity<WebNews>
    {
        private ClsNews()
        {
        }

        /// <summary>
        /// Keyed by department id; each value is the local time of the latest UpdateDictionary call
        /// for that department.
        /// </summary>
        private static ConcurrentDictionary<short, DateTime> dic_isModifiedDepartmentData =
            new ConcurrentDictionary<short, DateTime>();

        public static async Task UpdateDictionary(short DepId)
        {
            // TryAdd does nothing when the key already exists, so the old entry is removed first
            // to let the new timestamp replace it.
            dic_isModifiedDepartmentData.TryRemove(DepId, out var temp);
            dic_isModifiedDepartmentData.TryAdd(DepId, DateTime.Now);
        }

        /// <summary>
        /// The explicit static constructor stops the runtime from marking the type beforefieldinit,
        /// so the instance is built on first access to NewsInstance.
        /// </summary>
        private class NestedNews
        {
            static NestedNews()
            {
            }

            internal static readonly ClsNews NewsInstance = new ClsNews();
        }


        /// <summary>
        /// Accounting-family connections get the list unchanged and every other connection gets
        /// null; Sync2Client treats null like an empty list and sends nothing.
        /// </summary>
        public async Task<IEnumerable<WebNews>> ApplyAccessAsync(IEnumerable<WebNews> lst,
            Server.Core.Connection.IClsConnectionData connection)
        {
            if (!connection.IsAccountingFamily)
                return null;
            return lst;
        }

        public static ClsNews NewsInstance => NestedNews.NewsInstance;

        /// <summary>
        /// Loads news for the sender's department modified since e.Modified and sends it to the
        /// connection found by unique id, with the flag false. If that connection is no longer
        /// registered, nothing is sent. Errors are logged and not rethrown.
        /// </summary>
        internal async Task NewsInstance_OnReadRequest(object sender, NewsReadEventArgs e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.News, 5);
                var lst = await Initializer.Dal.News.GetAllAsync(e.Connection.DepId, e.Modified, e.Connection.cancellationToken);
                ConnectionManager.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebNews.GenerateReadResponse(lst, false));

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);

            }
        }

        internal async Task NewsInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebNews> e)
        {
            using var monitor = new JaegerMonitor();

            var responses = new List<SaveResponse>();
            var requests = new List<WebNews>();
            try
            {
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.News, 1);
                if (e.ConnectionData != null)
                {
                    // The cast yields a nullable int, so a null Connection gives null, and null <=
                    // 0 is false. The check passes, and the later e.Connection.DepId throws inside
                    // the per-item try, so each item is reported as failed.
                    var depId = (int?)e.Connection?.DepId;
                    if (depId <= 0)
                        throw new Exception("DepId is not valid" + e.ToString());
                    foreach (var item in e.ConnectionData)
                    {
                        try
                        {
                            // Saving items one at a time lets a single failure be reported without
                            // stopping the rest. Success carries the item's Id, and failure
                            // carries ReferencedId 0 with the exception message. Both keep the
                            // item's Guid so the client can match results to items.
                            await Initializer.Dal.News.SaveAsync(e.Connection.DepId, new List<WebNews> { item });
                            requests.Add(item);
                            var response = new SaveResponse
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
                            responses.Add(new SaveResponse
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

                    // Responses go out only when PacketManager returns true for this part, total
                    // and reference id; otherwise this call's local results are not sent.
                    if (Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                        ConnectionManager.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebNews.GenerateSaveResponse(responses));
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);

            }
        }

        /// <summary>
        /// OperationCanceledException propagates to the caller, while other exceptions are logged
        /// and folded into the returned result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId)
        {
            var returnedValue = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor($"Sync2Client_{connection.Source}");
            // Progress marker written after each step and included in the error log, to show how
            // far the method got.
            int numberOfline = 0;
            try
            {
                if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                {
                    return returnedValue.AddErrorTokenIsCancelled();
                }

                if (connection == null || connection?.DepId <= 0)
                {
                    return returnedValue.AddError("connection or syncInfo or depId is null or empty");
                }

                var syncInfo = await connection?.GetSyncInfoAsync();

                var lastsync = syncInfo.News;
                numberOfline = 2;
                // Taken before the query and saved as the new sync time, so news changed while
                // this sync runs is newer than the recorded time and is picked up next sync.
                var lastDate = DateTime.Now;
                numberOfline = 3;
                IEnumerable<WebNews> lstSend = await Initializer.Dal.News.GetAllAsync(connection.DepId, lastsync, connection.cancellationToken);
                numberOfline = 5;
                connection.cancellationToken.ThrowIfCancellationRequested();
                numberOfline = 6;
                if ((lstSend == null || lstSend?.Count() <= 0))
                {
                    // An empty result still advances the stored sync time, so the same range is
                    // not queried again.
                    returnedValue.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.News, lastDate, connection));
                    return returnedValue;
                }
                numberOfline = 8;
                lstSend = await this.ApplyAccessAsync(lstSend, connection);
                numberOfline = 9;
                if ((lstSend == null || lstSend?.Count() <= 0))
                {
                    returnedValue = await Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.News, lastDate, connection);
                    return returnedValue;
                }
                numberOfline = 11;
                connection.cancellationToken.ThrowIfCancellationRequested();
                numberOfline = 12;
                // If the wait returns false, SaveSyncedAsync is skipped and the stored time stays
                // at lastsync, so the same items are sent again on the next sync.
                var doneListener = new SyncDoneWaiter(connection.HashId, 0, EntityPart.News, 300000, connection.cancellationToken);
                numberOfline = 13;

                // The send is not awaited, and the flag true distinguishes this sync push from the
                // read-request reply.
                connection.SendPacketAsync(WebNews.GenerateReadResponse(lstSend, true));
                if (!await doneListener.WaitForSyncDonePacket())
                {
                    returnedValue.AddReturnedValue(ReturnedState.HasError, "GetSyncDonePacket waiter timedOut");
                    return returnedValue;
                }

                numberOfline = 15;
                returnedValue.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.News, lastDate, connection));
                numberOfline = 16;
                syncInfo = null;
                lstSend = null;
                doneListener = null;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{numberOfline}");
                returnedValue.AddReturnedValue(ex);
            }
            finally
            {
                try
                {
                    // Runs on success, error and cancellation alike; the task is not awaited, and
                    // the empty catch keeps a failure here from replacing the result or the
                    // exception in flight.
                    var res = ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken, connection);
                }
                catch
                {

                }
            }

            return returnedValue;
        }
    }
}
