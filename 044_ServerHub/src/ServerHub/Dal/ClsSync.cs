/*
 * Queues "sync done" requests per connection and sends the response through one background loop
 * per connection. The public method filters out null, disposed or cancelled connections. The
 * private worker then posts a timestamp to the connection's buffer and starts a loop for its
 * HashId if none is registered. The loop reads timestamps, skips those less than five seconds
 * after its last send, loads sync data, sends the response unless the source is Instrument, and
 * then pauses for a minute. When the loop ends it removes its own entry, so a later request can
 * start a new one.
 */
using Initializer.Dal;
using PacketParser.Entities;
using ServerHub.Connection;
using System;
using System.Collections.Concurrent;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace ServerHub.Dal
{
    public class ClsSync
    {
        /// <summary>
        /// Keyed by connection HashId, so each id has at most one running loop task.
        /// </summary>
        private static ConcurrentDictionary<long, Task> _bufferLoops = new ConcurrentDictionary<long, Task>();
        /// <summary>
        /// With a count of one, only one caller at a time posts and checks the registry, so two
        /// concurrent requests cannot both see no loop and each start one.
        /// </summary>
        private static SemaphoreSlim _sendSyncSemaphore = new SemaphoreSlim(1, 1);
        public static async Task SendSyncDoneResponseAsync(CancellationToken token
            , ClsConnectionData connection = null
            , StringBuilder sb = null
            )
        {
            var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                // Unusable connections return quietly, with nothing logged and nothing appended to
                // sb.
                if (connection == null || connection.IsDisposed || connection.cancellationToken.IsCancellationRequested)
                    return;
                var returnValue = await SendSyncDoneResponseAsync_(token, connection);
                ret.AddReturnedValue(returnValue);
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);

                // This sits only in the general catch, so sb gets a line only after an unexpected
                // exception.
                sb?.AppendLine($"SyncDoneResponseResult:{!ret.HasError}");
            }
        }

        private static async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SendSyncDoneResponseAsync_(CancellationToken token
            , ClsConnectionData connection)
        {
            var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            var line = 0;
            try
            {
                await _sendSyncSemaphore.WaitAsync();

                line = 100;
                if (connection?.IsDisposed ?? true)
                    return ret.AddError("connection is null or disposed!");

                line = 101;
                // Posting before the loop check means a newly started loop finds this first
                // request already buffered.
                connection.SyncDoneBuffer.Post(DateTime.Now);


                line = 2;
                if (!_bufferLoops.TryGetValue(connection.HashId, out var senderTask))
                {
                    line = 3;
                    _bufferLoops.TryAdd(connection.HashId, Task.Run(() => SendSyncDoneResponseAsync_(connection.SyncDoneBuffer, connection)));
                }
            }
            catch (OperationCanceledException ex)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"1111/Line:{line}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                _sendSyncSemaphore.Release();
            }

            return ret;
        }

        private static async Task SendSyncDoneResponseAsync_(BufferBlock<DateTime> buffer, ClsConnectionData connection)
        {
            // The id is captured up front, with -1 when there is no connection, so the finally
            // block can still remove the entry.
            var hashId = connection?.HashId ?? -1;
            var line = 0;
            try
            {
                line = 1;
                while (!(connection?.IsDisposed ?? true))
                {
                    line = 2;
                    var data = await buffer.ReceiveAsync(connection.cancellationToken);

                    line = 3;
                    if (connection?.IsDisposed ?? true)
                        break;

                    line = 4;
                    // SyncDoneTime holds the last processing time. A timestamp read 3 seconds
                    // after it is dropped, and one read at 6 seconds is processed.
                    if ((DateTime.Now - connection.SyncDoneTime).TotalSeconds < 5)
                        continue;

                    line = 5;
                    connection.SyncDoneTime = DateTime.Now;

                    line = 6;
                    var SyncInfo = (await Initializer.Dal.Sync.LoadDataAsync(connection.HashId, connection.cancellationToken))?.value;

                    line = 7;
                    if (connection?.IsDisposed ?? true)
                        break;

                    line = 8;
                    if (SyncInfo != null && connection.Source != ENSource.Instrument)
                    {
                        line = 9;
                        connection.SendPacketAsync(PacketParser.Entities.Sync.GenerateSyncDoneResponse(SyncInfo.SyncInfo), Priority.Normal);
                        line = 10;
                    }


                    // This minute-long delay takes no token. Requests posted meanwhile wait in the
                    // buffer. Afterwards the first one is more than 5 seconds past SyncDoneTime
                    // and is processed, while the rest that follow within 5 seconds are skipped.
                    await Task.Delay(60000);
                }
            }
            catch (OperationCanceledException ex)
            {
            }
            catch (InvalidOperationException ex)
            {
            }
            catch (Exception ex)
            {
                // Cancellation and InvalidOperationException end the loop silently. Other errors
                // are logged with the last line marker reached.
                Serilog.Log.Error(ex, $"xxx=>Line:{line}");
            }
            finally
            {
                // Clearing the entry lets the next request start a fresh loop for this id.
                _bufferLoops.TryRemove(hashId, out var task);
            }
        }
    }
}
