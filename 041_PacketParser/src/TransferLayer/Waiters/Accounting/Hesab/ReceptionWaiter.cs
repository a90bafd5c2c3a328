/*
 * Waits for the save response of one entity, chosen by Guid, from the OnSaveResponse event of
 * Instance.WebReception. The constructor subscribes, the handler hands the matching response to
 * the inherited Waiter, and Dispose unsubscribes once before calling the base Dispose.
 */
using PacketParser.EventArgs;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.TransferLayer.Waiters.Accounting.Hesab
{
    public class ReceptionWaiter : WaiterBase
    {
        private bool _isDisposed = false;
        public ReceptionWaiter(Entities.WebContextHolder context, Guid guid, CancellationToken token, int timeOutMiliSeconds = 300000) : base(context, guid, token, timeOutMiliSeconds, nameof(ReceptionWaiter))
        {
            try
            {
                // If subscribing fails, it is only logged, and the waiter can then receive
                // nothing.
                Instance.WebReception.OnSaveResponse += Instance_OnSaveResponse;
            }
            catch (Exception ex)
            {
                Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        private Task Instance_OnSaveResponse(object sender, SaveResponseEventArgs e)
        {
            try
            {
                // Other entities' responses are skipped. A duplicate Guid makes SingleOrDefault
                // throw, which is logged.
                if (e.SaveResponses.Any(x => x.Guid == this.EntityGuid))
                    Waiter.TrySetResult(e.SaveResponses.SingleOrDefault(x => x.Guid == this.EntityGuid));
            }
            catch (Exception ex)
            {
                Entities.WebErrorLog.Instance.StartLog(ex);
            }
            // The handler finishes synchronously, so it returns an already completed task.
            return Task.CompletedTask;
        }

        public new void Dispose() => Dispose(true);
        /// <summary>
        /// True when either this class or the base class has been disposed.
        /// </summary>
        public new bool IsDisposed => _isDisposed || base.IsDisposed;

        public override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                Instance.WebReception.OnSaveResponse -= Instance_OnSaveResponse;
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
