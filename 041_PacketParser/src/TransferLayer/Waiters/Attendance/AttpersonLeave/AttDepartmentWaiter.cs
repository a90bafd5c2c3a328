/*
 * Waits for the AttDepartment save response tagged with EntityGuid. The constructor subscribes on
 * the given instance, and the handler sets Waiter's result from the one matching entry in each
 * batch. Dispose unsubscribes through Instance and disposes the base, once.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.EventArgs;
using PacketParser.Entities;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;

namespace PacketParser.TransferLayer.Waiters.Attendance.AttpersonLeave
{
    public class AttDepartmentWaiter : WaiterBase
    {
        private bool _isDisposed;
        /// <summary>
        /// Unlike its siblings, the caller must supply both the timeout and the caller name; there
        /// are no defaults.
        /// </summary>
        public AttDepartmentWaiter(WebContextHolder instance, Guid guid, CancellationToken token, int timeOutMiliSeconds, string caller) : base(instance, guid, token, timeOutMiliSeconds, caller)
        {
            try
            {
                instance.AttDepartment.OnSaveResponse += Instance_OnSaveResponse;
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
                // For responses {A, B} with EntityGuid A, the A response is set. A batch without A
                // changes nothing. Duplicate A entries make SingleOrDefault throw, which is
                // logged.
                if (e.SaveResponses.Any(x => x.Guid == EntityGuid))
                {
                    Waiter.TrySetResult(e.SaveResponses.SingleOrDefault(x => x.Guid == EntityGuid));
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
            // The handler has no asynchronous work and returns a completed task.
            return Task.CompletedTask;
        }
        /// <summary>
        /// True if this class or the base is disposed; it is hidden with new, so it is not visible
        /// through a WaiterBase reference.
        /// </summary>
        public new bool IsDisposed
        {
            get
            {
                return _isDisposed || base.IsDisposed;
            }
        }
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                // Set before unsubscribing so re-entry returns at the guard.
                _isDisposed = true;
                Instance.AttDepartment.OnSaveResponse -= Instance_OnSaveResponse;
                base.Dispose();
            }
            catch (Exception ex)
            {
                ex.Error();
            }
        }
    }
}
