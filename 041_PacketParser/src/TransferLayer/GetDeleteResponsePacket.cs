/*
 * Waits until a delete response that matches this object's hash id, partition id and entity part
 * is raised on the shared SyncInstance, or until the timeout passes. The wait attaches a handler
 * to the static OnDeleteResponse event and races a completion source against a delay that observes
 * the token. The handler stays attached after the wait ends, so Dispose must be called to detach
 * it.
 */
using System.Threading.Tasks;
using System;
using PacketParser.EventArgs;
using PacketParser.Entities;
using static PacketParser.Entities.Sync;
using System.Threading;

namespace PacketParser.TransferLayer
{
    public class GetDeleteResponsePacket : IDisposable
    {
        private long HashId { get; set; }
        private int PartitionId { get; set; }
        private int TimeOut { get; set; }
        private CancellationToken Token { get; set; }
        private EntityPart EntityPart { get; set; }
        private TaskCompletionSource<bool> TaskCompletion = new TaskCompletionSource<bool>();
        /// <summary>The same wait, for a connection of the given context.</summary>
        public GetDeleteResponsePacket(long hashId, int partitionId, int timeOut, CancellationToken token, EntityPart entityPart, string contextGuid)
            : this(hashId, partitionId, timeOut, token, entityPart)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Set only by the constructor that takes a context guid; otherwise it stays null.
        /// </summary>
        public string ContextGuid { get; private set; }

        public GetDeleteResponsePacket(long hashId, int partitionId, int timeOut, CancellationToken token, EntityPart entityPart)
        {
            HashId = hashId;
            PartitionId = partitionId;
            TimeOut = timeOut;
            Token = token;
            EntityPart = entityPart;
        }
        public async Task<bool> WaitForDeleteDonePacket()
        {
            try
            {
                // Attached here rather than in a constructor, so responses raised before the wait
                // starts are not seen.
                SyncInstance.OnDeleteResponse += SyncInstance_OnDeleteResponse;
                TaskCompletion = new TaskCompletionSource<bool>();
                // A cancelled token ends the delay task, and WhenAny returns it without throwing,
                // so cancellation yields false, the same as a timeout.
                if (await Task.WhenAny(TaskCompletion.Task, Task.Run(async () => { await Task.Delay(TimeOut, Token); })) == TaskCompletion.Task)
                {
                    return true;
                }
                return false;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return false;
            }
        }
        private Task SyncInstance_OnDeleteResponse(object sender, DeleteResponseEventArgs e)
        {
            // Ignores responses with no connection source and responses for another part,
            // partition or hash id; only an exact match completes the wait.
            if (e?.Connection?.Source == null || e.SyncPart != EntityPart || e?.PartitionId != PartitionId || e?.Connection?.HashId != HashId)
            {
                return Task.CompletedTask;
            }
            try
            {
                TaskCompletion?.TrySetResult(true);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return Task.CompletedTask;
        }
        public void Dispose()
        {
            using(new JaegerMonitor())
            try
            {
                // After this, a late event finds a null source and the ?. call skips it.
                TaskCompletion = null;
                SyncInstance.OnDeleteResponse -= SyncInstance_OnDeleteResponse;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }
    }
}
