/*
 * Waits for a sync-done or sync-reset-done notification for one connection hash and entity part.
 * The constructor subscribes both handlers to the SyncInstance events, and either handler
 * completes a shared TaskCompletionSource<bool> on a match. WaitForSyncDonePacket races that task
 * against a delay. Dispose cancels and clears the completion source and removes both handlers;
 * nothing else unsubscribes them.
 */
using PacketParser.EventArgs;
using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using static PacketParser.Entities.Sync;
namespace PacketParser.TransferLayer
{
    public class SyncDoneWaiter : IDisposable
    {

        public long HashId { get; private set; }
        public int PartitionId { get; private set; }
        public EntityPart EntityPart { get; private set; }

        public int TimeOut { get; private set; }
        public CancellationToken Token { get; private set; }
        TaskCompletionSource<bool> TaskCompletion = new TaskCompletionSource<bool>();
        /// <summary>
        /// timeOut is in milliseconds, so the default 60000 is one minute.
        /// </summary>
        public SyncDoneWaiter(long hashId, int partitionId
            , EntityPart entityPart, int timeOut = 60000,
            CancellationToken token = default(CancellationToken))
        {
            try
            {
                HashId = hashId;
                PartitionId = partitionId;
                TimeOut = timeOut;
                Token = token;

                EntityPart = entityPart;

                SyncInstance.OnSyncDone += SyncInstance_OnSyncDone;

                SyncInstance.OnSyncResetDone += SyncInstance_OnSyncResetDone;
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }

        /// <summary>The same wait, for a connection of the given context.</summary>
        public SyncDoneWaiter(string contextGuid, long hashId, int partitionId, EntityPart entityPart, int timeOut = 60000,
            CancellationToken cancellationToken = default(CancellationToken)) : this(hashId, partitionId, entityPart, timeOut, cancellationToken)
        {
            ContextGuid = contextGuid;
        }

        public string ContextGuid { get; private set; }

        private Task SyncInstance_OnSyncDone(object sender, SyncDoneEventArgs e)
        {
            // Sync-done needs the part, partition and connection hash all to match, plus a
            // non-null connection Source; a null e fails the first test. Example: a waiter for
            // hash 42 and partition 3 ignores an event for partition 4 on hash 42.
            if (e?.Connection?.Source == null
                || e?.SyncPart != EntityPart
                || e?.PartitionId != PartitionId
                || e?.Connection?.HashId != HashId)
            {
                return Task.CompletedTask;
            }

            try
            {
                if (e.SyncPart == EntityPart && e.PartitionId == PartitionId)
                {
                    // Null-conditional because Dispose sets TaskCompletion to null, so an event
                    // that arrives after Dispose does nothing.
                    TaskCompletion?.TrySetResult(true);


                }
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);

            }

            return Task.CompletedTask;


        }
        public void Dispose()
        {
            try
            {
                // Cancelling before clearing completes any pending task, so a wait in progress
                // stops waiting. A second Dispose skips the cancel because the field is already
                // null.
                TaskCompletion?.TrySetCanceled();
                TaskCompletion = null;
                SyncInstance.OnSyncDone -= SyncInstance_OnSyncDone;
                SyncInstance.OnSyncResetDone -= SyncInstance_OnSyncResetDone;
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }


        }

        public async Task<bool> WaitForSyncDonePacket()
        {
            try
            {


                // A cancelled Token ends the delay task as cancelled, and WhenAny returns it
                // without throwing, which gives false. After Dispose, TaskCompletion is null, so
                // the exception is logged and the method returns false.
                var taskToComplete = await Task.WhenAny(TaskCompletion.Task, Task.Delay(TimeOut, Token));

                if (taskToComplete == TaskCompletion.Task)
                {
                    // we got a syncdone packet
                    return true;
                }



                return false;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);

                return false;
            }



        }

        private Task SyncInstance_OnSyncResetDone(object sender, SyncResetDoneEventArgs e)
        {
            try
            {
                // Reset-done ignores the partition and matches on part and connection hash only. A
                // waiter for partition 3 therefore completes on a reset-done for any partition of
                // that hash and part.
                if (e?.Connection?.Source == null
                    || e?.SyncPart != EntityPart
                    || e?.Connection?.HashId != HashId)
                    return Task.CompletedTask;

                if (e.SyncPart == EntityPart && e.Connection.HashId == HashId)
                {
                    TaskCompletion.TrySetResult(true);
                }

            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }

            return Task.CompletedTask;
        }
    }
}
