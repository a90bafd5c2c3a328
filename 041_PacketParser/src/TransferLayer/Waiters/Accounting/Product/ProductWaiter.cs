/*
 * Waits for the save response raised by Instance.WebProduct whose Guid equals EntityGuid. The
 * constructor subscribes to OnSaveResponse, the handler forwards the single match to Waiter, and
 * Dispose unsubscribes before calling base.Dispose. Exceptions are logged to WebErrorLog rather
 * than propagated.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;

namespace PacketParser.TransferLayer.Waiters.Accounting.Product
{
    public class ProductWaiter : WaiterBase, INpDisposable, IDisposable
    {
        private bool _isDisposed;

        #region [ CTOR ]

        /// <summary>
        /// The default of 300000 milliseconds is five minutes. If subscribing throws, the error is
        /// logged and the waiter exists with no handler attached.
        /// </summary>
        public ProductWaiter(WebContextHolder context, Guid guid, CancellationToken token, int timeOutMiliSeconds = 300000)
            : base(context, guid, token, timeOutMiliSeconds, nameof(ProductWaiter))
        {
            try
            {
                Instance.WebProduct.OnSaveResponse += Instance_OnSaveResponse;
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        #endregion

        #region [ Events ]

        private Task Instance_OnSaveResponse(object sender, EventArgs.SaveResponseEventArgs e)
        {
            try
            {
                // A single SingleOrDefault pass replaces an Any check. A null result means the
                // batch is for other entities. Two entries with the same Guid throw, and the error
                // is logged in the catch block.
                var msg = e.SaveResponses.SingleOrDefault(x => x.Guid == EntityGuid);
                if (msg != null)
                    Waiter.TrySetResult(msg);
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }

            // The handler returns a completed task on every path, including after a logged
            // exception, so the event raiser never receives a faulted task from here.
            return Task.CompletedTask;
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
                // Later calls stop here. Setting the flag before detaching means a failed detach
                // is not retried, and the throw also skips base.Dispose.
                if (_isDisposed) return;
                _isDisposed = true;
                Instance.WebProduct.OnSaveResponse -= Instance_OnSaveResponse;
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
