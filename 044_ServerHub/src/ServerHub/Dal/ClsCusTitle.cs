/*
 * Keeps customer title records in step across a department's connections. A single shared instance
 * handles incoming save requests: it saves the titles through the data layer and replies to the
 * sender once the packet group allows. It then forwards the titles that saved, to the department's
 * accounting connection or to other accounting-family connections. Sync2Client pushes stored
 * titles to one connection, waits for the client's sync-done packet, then records the sync time.
 * SendNotDeliveredAsync resends titles not yet delivered to an accounting connection, with a
 * bounded number of send-and-wait tasks running at once.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LogPacket;
using PacketParser.TransferLayer;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Server.Core;
using Server.Core.Connection;
using ServerHub.Connection;

namespace ServerHub.Dal
{
    /// <summary>
    /// The constructor is private, so the only instance is the one exposed by CusTitleInstance.
    /// </summary>
    public class ClsCusTitle : IEntity<WebCusTitle>
    {
        #region instance

        /// <summary>
        /// The explicit static constructor keeps this holder type from being marked
        /// beforefieldinit, so the instance is created when CusTitleInstance is first read.
        /// </summary>
        private class NestedCusTitle
        {
            static NestedCusTitle()
            {
            }

            internal static readonly ClsCusTitle CusTitleInstance = new ClsCusTitle();
        }

        /// <summary>
        /// Replaces the department's entry with the current time by removing and then adding it. If
        /// another thread adds an entry between the two calls, TryAdd fails and that thread's time
        /// is kept.
        /// </summary>
        public static void UpdateDictionary(short DepId)
        {
            dic_isModifiedDepartmentData.TryRemove(DepId, out _);
            dic_isModifiedDepartmentData.TryAdd(DepId, DateTime.Now);
        }

        /// <summary>
        /// Shared by all callers and keyed by department id, with the time of the last recorded
        /// modification as the value.
        /// </summary>
        static ConcurrentDictionary<short, DateTime> dic_isModifiedDepartmentData = new ConcurrentDictionary<short, DateTime>();

        /// <summary>
        /// Returns the list unchanged for accounting-family connections and null for any other, so
        /// callers treat null as nothing to send. Nothing is awaited, so the task completes
        /// synchronously.
        /// </summary>
        public async Task<IEnumerable<WebCusTitle>> ApplyAccessAsync(IEnumerable<WebCusTitle> lst, IClsConnectionData connection)
        {
            if (!connection.IsAccountingFamily)
                return null;

            return lst;
        }

        ClsCusTitle()
        {
        }

        public static ClsCusTitle CusTitleInstance { get => NestedCusTitle.CusTitleInstance; }

        internal async Task CusTitleInstance_OnSaveRequest(object sender, ConnectionEventArgs<WebCusTitle> e)
        {

            using var monitor = new PacketParser.Entities.JaegerMonitor();
            try
            {

                // Starts empty so that, when no data arrives, the forwarding block below is
                // skipped.
                var dataForSave = new HashSet<Guid>();


                ExpiredPacketLogger.MarkPacketAsProcced(PacketType.WebCusTitle, 1, true);

                IEnumerable<SaveResponse> ret = null;
                // When e is null the lifted comparison is false, so nothing is saved or forwarded.
                if (e?.ConnectionData.Count > 0)
                {
                    ret = new List<SaveResponse>();
                    bool sendaccess = true;

                    try
                    {
                        // Each response is stamped with the request's partition id so the reply
                        // carries it back to the sender.
                        ret = await Initializer.Dal.CusTitle.SaveAsync(e.Connection.DepId,
                            e.Connection.HashId,
                            e.Connection.Source, e.ConnectionData,
                            ConnectionManager.GetConnection(e.ConnectionUniqueId).cancellationToken);
                        foreach (var item in ret)
                            item.PartitionId = e.PartitionId;
                    }
                    catch (OperationCanceledException) { throw; }
                    catch (Exception ex)
                    {
                        // If SaveAsync throws, ret is still the empty list from above, so the
                        // reply holds one failed response. sendaccess is set to false and passed
                        // to PacketManager.
                        ret = ret.Append(new SaveResponse { SaveResultStatus = false });
                        sendaccess = false;
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                    }

                    // The reply is sent only when PacketManager returns true for this part of the
                    // packet group. The connection is looked up again because it may have closed
                    // during the save.
                    if (Assistance.InstanceOnSyncManagement.PacketManager(e.Part, e.TotalParts, e.PacketReferenceId, sendaccess))
                    {

                        var connection = ConnectionManager.GetConnection(e.ConnectionUniqueId);
                        if (connection != null)
                        {
                            await connection.SendPacketAsync(
                            WebCusTitle.GenerateSaveResponse(ret), Priority.High);
                        }
                    }
                    // Keeps the guids whose save succeeded. For example, three titles sent and two
                    // saved gives a set of two guids, and only those two titles are forwarded
                    // below.
                    dataForSave = new HashSet<Guid>(ret?.Where(p => ((BaseSaveResponse)p).SaveResultStatus).Select(p => p.Guid));
                }
                if (dataForSave?.Any() == true)
                {
                    IEnumerable<WebCusTitle> truSavedInRet =
                        e.ConnectionData.Where(p => dataForSave.Contains(p.Guid));
                    if (truSavedInRet?.Any() == true)
                    {
                        // Titles saved from a non-accounting source go to the department's
                        // accounting connection, but only when its ClientVersion is above 8. The
                        // send runs through Task.Run, so this handler does not wait for it.
                        if (e?.Connection.Source != ENSource.AccountingFamily)
                        {
                            var accconnection =
                                ConnectionManager.GetAccountingConnection(e.Connection.DepId);
                            if (accconnection?.ClientVersion > 8)
                            {
                                Task.Run(() => accconnection?.SendPacketAsync(
                                    WebCusTitle.GenerateSaveRequest(truSavedInRet)));
                            }
                        }

                        if (e.Connection.Source == ENSource.AccountingFamily)
                        {
                            // Titles saved from the accounting source are fanned out to the
                            // department's live accounting-family connections whose source is not
                            // accounting and whose ClientVersion is above 8.
                            var all = ConnectionManager.GetConnectionsData(e.Connection.DepId)?
                                .Where(p => p != null && !p.IsDisposed && p.IsAccountingFamily && p.Source!=ENSource.AccountingFamily && p.ClientVersion > 8)?
                                .ToList();

                            if (all?.Any() == true)
                            {
                                foreach (var Connection in all)
                                {
                                    // Filtered per connection; a null or empty result skips that
                                    // connection.
                                    var dataForSend = await ApplyAccessAsync(truSavedInRet, Connection);
                                    if (dataForSend?.Any() != true)
                                        continue;
                                    Task.Run(() => Connection.SendPacketAsync(
                                        WebCusTitle.GenerateReadResponse(dataForSend,false)));
                                }
                            }
                        }
                    }
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        #endregion


        public async Task<ReturnedSaveFuncInfo> Sync2Client(ClsConnectionData connection, string ConnectionUniqueId
            , System.Text.StringBuilder sb)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // Because this return comes before the try block, WebService connections get no
            // sync-done packet and add no line to sb.
            if (connection.Source == ENSource.WebService)
                return ret;

            using var monitor = new PacketParser.Entities.JaegerMonitor();
            try
            {
                if (connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                if (connection.Source == ENSource.WebService)
                    return ret;
                // connection?.IsDisposed != false is true both for a null connection and a
                // disposed one. The check is repeated after each await because the connection can
                // close while waiting.
                if (connection?.IsDisposed != false)
                {
                    ret.AddReturnedValue(ReturnedState.Error, "connection is disposed");
                    return ret;
                }

                var syncInfo = await connection.GetSyncInfoAsync();


                // This time, taken before the read, is what SaveSyncedAsync stores as the customer
                // title sync time.
                DateTime customerTitleSyncing = DateTime.Now;

                var lst = await Initializer.Dal.CusTitle.GetAll(connection.DepId, syncInfo.CustomerTitle, connection.cancellationToken);
                if (connection?.IsDisposed != false)
                {
                    ret.AddReturnedValue(ReturnedState.Error, "connection is disposed");
                    return ret;
                }
                // An empty read still saves the sync time, so the next sync starts from this
                // point.
                if (lst == null || lst?.Count() <= 0)
                {
                    if (connection == null || connection.IsDisposed)
                        throw new OperationCanceledException();
                    if (connection?.IsDisposed != false)
                    {
                        ret.AddReturnedValue(ReturnedState.Error, "connection is disposed");
                        return ret;
                    }
                    return await Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.customertitle, customerTitleSyncing, connection);
                }

                if (connection?.IsDisposed != false)
                {
                    ret.AddReturnedValue(ReturnedState.Error, "connection is disposed");
                    return ret;
                }
                lst = await ApplyAccessAsync(lst, connection);
                if (!(lst?.Any() == true))
                {
                    return await Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.customertitle,
                        customerTitleSyncing, connection);
                }

                if (connection?.IsDisposed != false)
                {
                    ret.AddReturnedValue(ReturnedState.Error, "connection is disposed");
                    return ret;
                }
                // The waiter is created before the packet is sent, so a quick sync-done reply has
                // a listener. 300000 is the timeout argument.
                SyncDoneWaiter waiter = new SyncDoneWaiter(connection.HashId, 0, 
                    EntityPart.customertitle, 300000, connection.cancellationToken);

                // The send is not awaited; the waiter decides success. If the wait fails, the sync
                // time is not saved, so the same titles are sent again on the next sync.
                connection.SendPacketAsync(WebCusTitle.GenerateReadResponse(lst));
                if (!await waiter.WaitForSyncDonePacket())
                {
                    ret.AddReturnedValue(ReturnedState.Error, "GenerateReadResponse waiter.WaitForSyncDonePacket");
                    return ret;

                }


                if (connection?.IsDisposed != false)
                {
                    ret.AddReturnedValue(ReturnedState.Error, "connection is disposed");
                    return ret;

                }
                ret.AddReturnedValue(await Initializer.Dal.Sync.SaveSyncedAsync(0, EntityPart.customertitle,
                    customerTitleSyncing, connection));

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Runs on every path inside the try, errors included. The client is always told
                // the sync is done, and the outcome is appended to sb as true or false.
                ClsSync.SendSyncDoneResponseAsync(connection.cancellationToken,connection);
                sb.AppendLine($"CusTitleSyncResult:{!ret.HasError}");
            }

            return ret;
        }



        /// <summary>
        /// Sends one title as a save request and waits for the matching save response, which the
        /// waiter finds by the title's guid. Exceptions, including cancellation, are recorded in
        /// the result instead of thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendTitleAsync(WebCusTitle title, ClsConnectionData connection)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor();
            ReturnedSaveFuncInfo ret;
            ret = new ReturnedSaveFuncInfo();
            try
            {
                var waiter = new CusTitleWaiter(connection.Context, title.Guid, connection.cancellationToken);

                connection.SendPacketAsync(WebCusTitle.GenerateSaveRequest(new List<WebCusTitle>() { title }, 0));

                ret.AddReturnedValue(await waiter.WaitForSaveResponse("ClsCusTitle.SendTitleAsync"));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
        /// <summary>
        /// Only for accounting connections. It reads the guids not yet delivered for the department
        /// and sends each title with SendTitleAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendNotDeliveredAsync(ClsConnectionData connection, string connectionUniqueId, short maxParalelTasks = 5)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using var monitor = new PacketParser.Entities.JaegerMonitor();
            try
            {
                if (connection.Source != ENSource.AccountingFamily)
                    return ret.AddInformation($"Source({connection.Source})!=accounting");
                var lst = await Initializer.Dal.DalEntitiesDeliveryStatus.GetAllNotSentAsync(connection.DepId, EntityPart.customertitle, connection.cancellationToken);

                connection.cancellationToken.ThrowIfCancellationRequested();

                List<Task<ReturnedSaveFuncInfo>> tasks = new List<Task<ReturnedSaveFuncInfo>>();
                foreach (Guid guid in lst)
                {
                    ret.AddInformation($"sending CusTitle({guid}) to accounting connecion");
                    connection.cancellationToken.ThrowIfCancellationRequested();
                    WebCusTitle cus = await Initializer.Dal.CusTitle.GetAsync(connection.DepId, guid);
                    // Titles that can no longer be read are skipped.
                    if (cus == null)
                        continue;
                    tasks.Add(SendTitleAsync(cus, connection));
                    // Limits how many sends run at once. With the default of 5, adding a fifth
                    // task waits for any one to finish and removes it, so at most four stay
                    // pending. Whatever is still pending after the loop is awaited by WhenAll.
                    if (tasks.Count >= maxParalelTasks)
                    {
                        Task<ReturnedSaveFuncInfo> t = await Task.WhenAny(tasks);
                        tasks.Remove(t);
                        ret.AddReturnedValue(await t);
                    }
                }

                ret.AddReturnedValue(await Task.WhenAll(tasks));
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is recorded and then rethrown, so the caller sees it and ret is not
                // returned.
                ret.AddReturnedValue(ex);
                throw;
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return ret;
        }

    }
}
