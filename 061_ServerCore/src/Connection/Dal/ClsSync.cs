/*
 * Coalesces repeated "sync done" requests for each connection into one delayed, throttled
 * high-priority sync-done packet. The public entry checks the connection and calls a
 * semaphore-guarded step. That step posts a timestamp into the connection's SyncDoneBuffer and, if
 * no loop is registered for its HashId, starts one with Task.Run. The loop waits for an item,
 * drains the rest and waits five seconds. It then loads the connection's sync record and sends,
 * unless SyncDoneTime is under five seconds old. When the loop exits it removes its registration,
 * so the next post starts a new loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System.Collections.Concurrent;

namespace Server.Core.Connection.Dal
{
    public class ClsSync
    {
        /// <summary>
        /// Holds at most one running loop task per HashId; the loop's finally removes its entry.
        /// </summary>
        private static ConcurrentDictionary<long, Task> _bufferLoops = new ConcurrentDictionary<long, Task>();
        /// <summary>
        /// Single permit, so the check-then-add on the dictionary runs for only one caller at a
        /// time and two calls for one HashId cannot both start a loop.
        /// </summary>
        private static SemaphoreSlim _sendSyncSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Does nothing when the connection is null, disposed or already cancelled; errors are
        /// logged and never rethrown to the caller.
        /// </summary>
        public static async Task SendSyncDoneResponseAsync(CancellationToken token, ClsConnectionData connection = null, StringBuilder sb = null)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (connection != null && !connection.IsDisposed)
                {
                    CancellationToken t = connection.cancellationToken;
                    if (!t.IsCancellationRequested)
                    {
                        ret.AddReturnedValue(await SendSyncDoneResponseAsync_(token, connection));
                    }
                }
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
                // The StringBuilder gets a result line only on this path; success and cancellation
                // write nothing to it.
                sb?.AppendLine($"SyncDoneResponseResult:{!ret.HasError}");
            }
        }
        private static async Task<ReturnedSaveFuncInfo> SendSyncDoneResponseAsync_(CancellationToken token, ClsConnectionData connection)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            int line = 0;
            bool tokenHasBeenTaken = false;
            try
            {
                await _sendSyncSemaphore.WaitAsync();
                // Set only after the permit is held, so the finally block releases only a permit
                // that was actually taken.
                tokenHasBeenTaken = true;
                line = 100;
                if (connection == null || connection.IsDisposed)
                    return ret.AddError($"connection is null or disposed!");
                line = 101;
                // Posting alone is enough when a loop already exists; it wakes that loop or lands
                // in its buffer for the next round.
                connection.SyncDoneBuffer.Post(DateTime.Now);

                line = 2;
                if (!_bufferLoops.TryGetValue(connection.HashId, out var buffer))
                {
                    line = 3;
                    // Started on the thread pool and not awaited, so the caller returns as soon as
                    // the timestamp is posted.
                    _bufferLoops.TryAdd(connection.HashId, Task.Run(() => SendSyncDoneResponseAsync_(connection.SyncDoneBuffer, connection)));
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {

                // The line value records the last step reached, for the log entry.
                WebErrorLog.Instance.StartLog(ex, $"1111/Line:{line}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (tokenHasBeenTaken)
                    _sendSyncSemaphore?.Release();
            }

            return ret;
        }
        private static async Task SendSyncDoneResponseAsync_(BufferBlock<DateTime> buffer, ClsConnectionData connection)
        {
            // Captured before the loop so the finally block can remove the entry even if the
            // connection is null; -1 stands for a null connection.
            long hashId = connection?.HashId ?? -1;
            int line = 0;
            try
            {
                line = 1;
                while (!(connection?.IsDisposed ?? true))
                {
                    line = 2;
                    // Waits for the first request and observes the connection's token;
                    // cancellation or a completed buffer raises an exception that ends the loop
                    // quietly.
                    await buffer.ReceiveAsync(connection.cancellationToken);
                    // Drains everything queued so far, so a burst becomes one send: three quick
                    // posts give one receive, two drained items and a single packet.
                    buffer.TryReceiveAll(out var leftItems);
                    // Posts that arrive during this wait stay in the buffer and trigger one more
                    // round.
                    await Task.Delay(5000);
                    line = 3;
                    if (connection?.IsDisposed ?? true)
                        return;
                    line = 4;
                    // Throttle: if the last send was 3 seconds ago, nothing is sent and the loop
                    // waits for the next post.
                    if ((DateTime.Now - connection.SyncDoneTime).TotalSeconds >= 5)
                    {
                        line = 5;
                        // Stamped before the load, so a failed or empty load still counts as a
                        // send for the throttle.
                        connection.SyncDoneTime = DateTime.Now;
                        line = 6;
                        var result = await Server.Core.Assistance.Initializer.Dal.Sync.LoadDataAsync(connection.HashId, connection.cancellationToken);
                        Sync c = result?.value;
                        line = 7;
                        if (connection?.IsDisposed ?? true)
                            return;
                        line = 8;
                        // CallCenter connections never receive the packet; the send is not
                        // awaited.
                        if (c != null && connection.Source != ENSource.CallCenter)
                        {
                            line = 9;
                            connection.SendPacketAsync(Sync.GenerateSyncDoneResponse(c.SyncInfo), Priority.High);
                            line = 10;
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {

            }
            catch (InvalidOperationException ex)
            {
                /*ByPass*/
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, $"xxx=>Line:{line}");
            }
            finally
            {
                // Freeing the slot lets the next post start a new loop for this HashId.
                _bufferLoops?.TryRemove(hashId, out var task);
            }

        }
        /// <summary>
        /// Stores the earliest of the per-table sync times. Five base tables are always included.
        /// Web-like sources add seven more, Android adds four and iOS adds five. Any other source
        /// uses the base five only.
        /// </summary>
        private static void SetLastSync(Sync syncInfo, int hashId, ENSource source)
        {
            using (JaegerMonitor jm = new JaegerMonitor())
                try
                {
                    if (syncInfo == null) return;

                    List<DateTime> minList = new List<DateTime>();


                    minList.Add(syncInfo.SyncInfo.Customer);
                    minList.Add(syncInfo.SyncInfo.CustomerGroup);
                    minList.Add(syncInfo.SyncInfo.CustomerTitle);
                    minList.Add(syncInfo.SyncInfo.ProductGroup);
                    minList.Add(syncInfo.SyncInfo.ProductVahed);

                    switch (source)
                    {
                        case ENSource.Web:
                        case ENSource.AdminPanel:
                        case ENSource.WebMapMereshak:
                        case ENSource.PosWeb:
                        case ENSource.WebApp:

                            minList.Add(syncInfo.SyncInfo.AghsatAshkhas);
                            minList.Add(syncInfo.SyncInfo.AghsatShakhsi);
                            minList.Add(syncInfo.SyncInfo.CallingLog);
                            minList.Add(syncInfo.SyncInfo.Depot);
                            minList.Add(syncInfo.SyncInfo.HesabTree);
                            minList.Add(syncInfo.SyncInfo.LastPrice);
                            minList.Add(syncInfo.SyncInfo.Delivery);

                            break;
                        case ENSource.Android:
                            minList.Add(syncInfo.SyncInfo.Product);
                            minList.Add(syncInfo.SyncInfo.News);
                            minList.Add(syncInfo.SyncInfo.HyperLink);
                            minList.Add(syncInfo.SyncInfo.Delivery);
                            break;
                        case ENSource.Ios:
                            minList.Add(syncInfo.SyncInfo.Product);
                            minList.Add(syncInfo.SyncInfo.News);
                            minList.Add(syncInfo.SyncInfo.HyperLink);
                            minList.Add(syncInfo.SyncInfo.Delivery);
                            minList.Add(syncInfo.SyncInfo.ContactUs);
                            break;
                    }

                    // Never empty because the five base entries are always added, so Min cannot
                    // throw here.
                    DateTime min = minList.Min();

                    // The update is started but not awaited, so its failures are not caught by
                    // this try block.
                    Server.Core.Assistance.Initializer.Dal.Sync.UpdateLastSyncAsync(hashId, min, syncInfo.GetToken());
                }
                catch (Exception x)
                {
                    WebErrorLog.Instance.StartLog(x);
                }
        }
    }
}
