/*
 * Completes a wait when Instance.WebViewCheckM reports a save response with this waiter's
 * EntityGuid. The handler is attached in the constructor and detached in Dispose, and exceptions
 * from either are logged to WebErrorLog. Dispose then runs base cleanup outside that try block.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;

namespace PacketParser.TransferLayer.Waiters.Accounting
{
    public class ViewCheckMWaiter : WaiterBase, INpDisposable, IDisposable
    {
        private bool _isDisposed;

        #region [ CTOR ]

        /// <summary>
        /// The timeout defaults to 300000 milliseconds, five minutes. If subscribing fails, only a
        /// log entry records it, and this waiter then gets no save responses.
        /// </summary>
        public ViewCheckMWaiter(WebContextHolder context, Guid guid, CancellationToken token, int timeOutMiliSeconds = 300000)
            : base(context, guid, token, timeOutMiliSeconds, nameof(ViewCheckMWaiter))
        {
            try
            {
                Instance.WebViewCheckM.OnSaveResponse += Instance_OnSaveResponse;
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        #endregion

        #region [ Events ]

        private async Task Instance_OnSaveResponse(object sender, EventArgs.SaveResponseEventArgs e)
        {
            try
            {
                // This runs synchronously despite async. When the Guid appears twice,
                // SingleOrDefault throws and the error is logged, so Waiter gets no result from
                // that batch.
                if (e.SaveResponses.Any(x => x.Guid == EntityGuid))
                    Waiter.TrySetResult(e.SaveResponses.SingleOrDefault(x => x.Guid == EntityGuid));
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        #endregion

        #region [ Dispose ]

        public void Dispose()
        {
            Dispose(true);
        }

        public override void Dispose(bool disposing)
        {
            try
            {
                // Only the first call passes. Setting the flag before detaching stops a failing
                // detach from being attempted again.
                if (_isDisposed) return;
                _isDisposed = true;
                Instance.WebViewCheckM.OnSaveResponse -= Instance_OnSaveResponse;
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
            // Because this call is outside the try, it still runs when detaching threw, but its
            // own exceptions reach the caller. The early return above skips it on repeat calls.
            base.Dispose(disposing);
        }

        public bool IsDisposed => _isDisposed;

        #endregion
    }
}
