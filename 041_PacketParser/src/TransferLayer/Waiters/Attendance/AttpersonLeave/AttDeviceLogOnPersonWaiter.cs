/*
 * Waits on the DeviceLogOnPerson source for the save response matching EntityGuid. The constructor
 * subscribes the handler on the instance. The handler sets Waiter's result from the matching
 * entry. Dispose detaches the handler via Instance and then disposes the base, skipping all of it
 * once disposed.
 */
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
namespace PacketParser.TransferLayer.Waiters.Attendance.AttpersonLeave
{
    public class AttDeviceLogOnPersonWaiter : WaiterBase
    {
        private bool _isDisposed;
        public new bool IsDisposed
        {
            get
            {
                // Either this class's flag or the base's disposal stops Dispose from running
                // twice.
                return _isDisposed || base.IsDisposed;
            }
        }
        /// <summary>
        /// The timeout is fixed at 300000 ms, five minutes, and the caller name is always this
        /// class's name; neither can be passed in.
        /// </summary>
        public AttDeviceLogOnPersonWaiter(WebContextHolder instance, Guid guid, CancellationToken token) : base(instance, guid, token, 300000, nameof(AttDeviceLogOnPersonWaiter))
        {
            try
            {
                instance.DeviceLogOnPerson.OnSaveResponse += Instance_OnSaveResponse;
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }
        private Task Instance_OnSaveResponse(object sender, SaveResponseEventArgs e)
        {
            try
            {
                // Other entities' responses are ignored. If EntityGuid appears twice,
                // SingleOrDefault throws and the exception is logged.
                if (e.SaveResponses.Any(x => x.Guid == EntityGuid))
                {
                    Waiter.TrySetResult(e.SaveResponses.SingleOrDefault(x => x.Guid == EntityGuid));
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
            // Work is synchronous, so a completed task is returned.
            return Task.CompletedTask;
        }

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                // Marked before unsubscribing, so a repeat call returns early.
                _isDisposed = true;
                Instance.DeviceLogOnPerson.OnSaveResponse -= Instance_OnSaveResponse;
                base.Dispose();
            }
            catch (Exception ex)
            {
                ex.Error();
            }
        }
    }
}
