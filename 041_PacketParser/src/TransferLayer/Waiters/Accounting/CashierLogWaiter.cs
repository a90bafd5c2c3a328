/*
 * Completes a wait for one entity's save response raised by Instance.WebUserLog. The constructor
 * attaches a handler to OnSaveResponse, and the handler passes the response whose Guid equals
 * EntityGuid to Waiter.TrySetResult. Dispose detaches the handler before base cleanup. Exceptions
 * at each step are logged to WebErrorLog rather than thrown.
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
    public class CashierLogWaiter : WaiterBase, INpDisposable, IDisposable
    {
        private bool _isDisposed;

        #region [ CTOR ]

        /// <summary>
        /// The default of 300000 milliseconds is five minutes. If attaching the handler throws, the
        /// error is only logged and the object is still built, but nothing here can then complete
        /// Waiter.
        /// </summary>
        public CashierLogWaiter(WebContextHolder context, Guid guid, CancellationToken token, int timeOutMiliSeconds = 300000)
            : base(context, guid, token, timeOutMiliSeconds, nameof(CashierLogWaiter))
        {
            try
            {
                Instance.WebUserLog.OnSaveResponse += Instance_OnSaveResponse;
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
                // Any filters out batches without this Guid before SingleOrDefault picks the
                // match. If two responses share the Guid, SingleOrDefault throws, the error is
                // logged and Waiter is left untouched.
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
                // Repeat calls return here, so the handler is detached and base.Dispose runs at
                // most once. If detaching throws, base.Dispose is skipped.
                if (_isDisposed) return;
                _isDisposed = true;
                Instance.WebUserLog.OnSaveResponse -= Instance_OnSaveResponse;
                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        public bool IsDisposed => _isDisposed;

        #endregion
    }
}
