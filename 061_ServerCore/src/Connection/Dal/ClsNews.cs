/*
 * Serves news records to connected clients through the packet layer. A read request loads the news
 * for the connection's department from a given modification time, filters it through
 * ApplyAccessAsync and sends a high-priority read response. A save request stores each received
 * item on its own and builds one success or failure response per item. The response set is sent
 * only when the packet manager accepts the part. Sync2Client pushes news to a client, waits for
 * the client's sync-done packet, stores the sync time, and in every case finishes by sending a
 * sync-done response.
 */
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Entities;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;
using Server.Core.Assistance;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Server.Core.Connection.Dal
{
    public class ClsNews : IEntity<WebNews>
    {
        /// <summary>
        /// Private so that the only instance is the one NestedNews creates.
        /// </summary>
        private ClsNews()
        {

        }

        /// <summary>
        /// Loads news changed since e.Modified and replies to the connection looked up by its
        /// unique id; if that connection is gone, nothing is sent. A null result from
        /// ApplyAccessAsync, as for a non-accounting connection, goes out as an empty list.
        /// Exceptions are logged and not rethrown.
        /// </summary>
        internal async Task NewsInstance_OnReadRequest(object sender, PacketParser.EventArgs.NewsReadEventArgs e)
        {
            try
            {
                using var monitor = new JaegerMonitor();

                // Marks the packet as processed before the data load, which may throw.
                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Second_News, (short)5, true);

                var news = await Initializer.Dal.News.GetAllAsync(e.Connection.DepId, e.Modified, e.Connection.cancellationToken);

                var connection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);
                if (connection != null)
                    connection.SendPacketAsync(WebNews.GenerateReadResponse(await ApplyAccessAsync(news, connection) ?? new List<WebNews>(), false), Priority.High);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// Each item is saved in its own SaveAsync call, so a failing item does not stop the rest.
        /// A failure entry keeps the item's Guid, uses ReferencedId 0 and carries the exception
        /// message.
        /// </summary>
        internal async Task NewsInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebNews> e)
        {
            try
            {
                using var monitor = new JaegerMonitor();

                var responseLst = new List<SaveResponse>();

                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.Second_News, (short)1, true);

                List<WebNews> lSaved = new List<WebNews>();

                if (e.ConnectionData != null)
                {
                    {
                        // A non-positive department id aborts the whole batch; the throw reaches
                        // the outer catch, so no response is sent.
                        if (e.Connection?.DepId <= 0)
                            throw new Exception("DepId is not valid" + e.ToString());

                        foreach (var o in e.ConnectionData)
                        {
                            try
                            {
                                await Initializer.Dal.News.SaveAsync(e.Connection.DepId, new List<WebNews> { o });

                                lSaved.Add(o);

                                var res = new SaveResponse()
                                {
                                    Date = DateTime.Now,
                                    ReferencedId = o.Id,
                                    Guid = o.Guid,
                                    Message = "",
                                    SaveResultStatus = true,
                                    Shortmessage = ""
                                };

                                responseLst.Add(res);
                            }
                            catch (Exception ee)
                            {
                                WebErrorLog.Instance.StartLog(ee, "");

                                responseLst.Add(new SaveResponse()
                                {
                                    Date = DateTime.Now,
                                    ReferencedId = 0,
                                    Guid = o.Guid,
                                    Message = ee.Message,
                                    Shortmessage = ee.Message,
                                    SaveResultStatus = false
                                });
                            }
                        }
                    }
                }

                // The collected responses are sent only when PacketManager returns true for this
                // request's part number, total parts and reference id.
                if (InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId))
                    ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId)?.SendPacketAsync(WebNews.GenerateSaveResponse(responseLst), Priority.High);

            }
            catch (Exception ee)
            {
                WebErrorLog.Instance.StartLog(ee, "");
            }
        }



        /// <summary>
        /// This static class has been added because of the below problem
        ///      https://stackoverflow.com/questions/33097332/thread-safe-singleton-with-parameters
        /// </summary>
        private class NestedNews
        {
            /// <summary>
            /// An explicit static constructor makes the runtime initialise NestedNews on its first
            /// use rather than at an earlier point it chooses.
            /// </summary>
            static NestedNews()
            {

            }

            /// <summary>
            /// The runtime runs type initialisation once, so concurrent callers of NewsInstance all
            /// get this one object.
            /// </summary>
            internal static readonly ClsNews NewsInstance = new ClsNews();
        }

        public static ClsNews NewsInstance
        {
            get
            {
                return NestedNews.NewsInstance;
            }
        }


        /// <summary>
        /// Returns null for any connection outside the accounting family, whatever the list holds.
        /// For sources other than ShadVip2, only items whose ServerStatus is ServerLive or
        /// ServerStartDate are kept; ShadVip2 receives every item. A null list yields null.
        /// </summary>
        public async Task<List<WebNews>> ApplyAccessAsync(IEnumerable<WebNews> lst, IClsConnectionData connection)
        {
            if (!connection.IsAccountingFamily)
                return null;

            if (connection.Source != ENSource.ShadVip2)
            {
                lst?.Count();

                lst = lst?.Where(p => p.ServerStatus == ServerStatusForClient.ServerLive || p.ServerStatus == ServerStatusForClient.ServerStartDate);
            }


            return lst?.ToList();
        }



        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId)
        {
            var retVal = new ReturnedSaveFuncInfo();

            // Records progress so a logged exception shows how far the sync got, as in "Line:12".
            int stepNumber = 0;

            try
            {
                using var monitor = new JaegerMonitor($"Sync2Client_{connection.Source}");

                if (connection is null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                    return retVal.AddErrorTokenIsCancelled();

                if (connection is null || connection?.DepId <= 0)
                    return retVal.AddError("connection or syncInfo or depId is null or empty");


                var syncInfo = await connection.GetSyncInfoAsync();


                stepNumber = 2;
                // Taken before the news is loaded and later stored through SaveSyncedAsync as the
                // sync time.
                var date = DateTime.Now;

                stepNumber = 3;


                // Loads news from the News value of the connection's sync info onward.
                var res = await Initializer.Dal.News.GetAllAsync(connection.DepId , syncInfo.News, connection.cancellationToken);

                stepNumber = 5;

                if (connection.cancellationToken.IsCancellationRequested)
                    return retVal.AddErrorTokenIsCancelled();





                stepNumber = 6;

                IEnumerable<WebNews> lstNews = null;


                stepNumber = 8;
                lstNews = await ApplyAccessAsync(res, connection);


                stepNumber = 9;

                stepNumber = 11;

                // An empty or null result returns without error and without storing a sync time;
                // the finally block still sends sync-done.
                if (lstNews is null || !lstNews.Any())
                    return retVal;


                if (connection.cancellationToken.IsCancellationRequested)
                    return retVal.AddErrorTokenIsCancelled();



                stepNumber = 12;
                // Set up before the read response goes out, for the News part of this connection's
                // context and hash, with 300000 as its limit argument.
                using var syncDoneWaiter = new SyncDoneWaiter(connection.ContextGuid, connection.HashId, 0, EntityPart.News, 300000, connection.cancellationToken);


                stepNumber = 13;
                connection.SendPacketAsync(WebNews.GenerateReadResponse(lstNews, true));



                // If the waiter returns false, an error is returned and the sync time is not
                // stored.
                if (!await syncDoneWaiter.WaitForSyncDonePacket())
                {

                    retVal.AddReturnedValue(ReturnedState.Error, "GetSyncDonePacket waiter timedOut");
                    return retVal;
                }

                stepNumber = 15;
                // Any error already in retVal throws here, so it reaches the general catch and is
                // logged.
                retVal.throwExceptionIfError();

                var SaveResult = await Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.News, date, connection);

                retVal.AddReturnedValue(SaveResult);


            }
            catch (OperationCanceledException oex)
            {
                // Cancellation raised by any awaited call is reported as a cancelled result
                // without being logged.
                retVal.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, $"Line:{stepNumber}");
                retVal.AddReturnedValue(ex);
            }
            finally
            {
                // Runs on every exit, early returns included. It falls back to a default token
                // when the connection is null and is not awaited.
                ClsSync.SendSyncDoneResponseAsync(connection?.cancellationToken ?? default, connection);
            }

            return retVal;
        }

    }
}
