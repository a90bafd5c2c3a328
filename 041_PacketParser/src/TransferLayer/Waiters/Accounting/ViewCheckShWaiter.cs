/*
 * Waits for Instance.WebViewCheckSh to report the save response matching EntityGuid and completes
 * Waiter with it. The constructor subscribes the handler and Dispose unsubscribes it, logging any
 * exception to WebErrorLog. Base cleanup follows outside that try block.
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
    public class ViewCheckShWaiter : WaiterBase, INpDisposable, IDisposable
    {
        private bool _isDisposed;

        #region [ CTOR ]

        /// <summary>
        /// The timeout defaults to 300000 milliseconds, five minutes. If attaching the handler
        /// throws, the error is logged and the instance is created with nothing here able to set a
        /// result.
        /// </summary>
        public ViewCheckShWaiter(WebContextHolder context, Guid guid, CancellationToken token, int timeOutMiliSeconds = 300000)
            : base(context, guid, token, timeOutMiliSeconds, nameof(ViewCheckShWaiter))
        {
            try
            {
                Instance.WebViewCheckSh.OnSaveResponse += Instance_OnSaveResponse;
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
                // With no await, the method runs synchronously. A batch holding the Guid twice
                // makes SingleOrDefault throw, and the error is logged with no result set.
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
                // The flag is raised before detaching, so a second call returns here even if the
                // first detach failed.
                if (_isDisposed) return;
                _isDisposed = true;
                Instance.WebViewCheckSh.OnSaveResponse -= Instance_OnSaveResponse;
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
            // This call sits outside the try, so it runs even after a logged detach failure, and
            // any exception it throws is not caught here. A repeat call never reaches it because
            // of the early return.
            base.Dispose(disposing);
        }

        public bool IsDisposed => _isDisposed;

        #endregion
    }
}
