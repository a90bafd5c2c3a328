/*
 * Waits for the Instance.WebPrdGroup save response whose Guid matches EntityGuid. It subscribes to
 * OnSaveResponse on construction, forwards the match to Waiter.TrySetResult and unsubscribes on
 * Dispose. Every step catches and logs exceptions to WebErrorLog.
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
    public class PrdGroupWaiter : WaiterBase, INpDisposable, IDisposable
    {
        private bool _isDisposed;

        #region [ CTOR ]

        /// <summary>
        /// The timeout defaults to 300000 milliseconds (five minutes). A failed subscription is
        /// only logged, leaving the instance built with no handler attached.
        /// </summary>
        public PrdGroupWaiter(WebContextHolder context, Guid guid, CancellationToken token, int timeOutMiliSeconds = 300000)
            : base(context, guid, token, timeOutMiliSeconds, nameof(PrdGroupWaiter))
        {
            try
            {
                Instance.WebPrdGroup.OnSaveResponse += Instance_OnSaveResponse;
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
                // The handler only sets a result when the batch holds the Guid. Duplicate Guids
                // make SingleOrDefault throw, and the exception is logged, not rethrown.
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

        /// <summary>
        /// This override-free private version only detaches the handler and makes no base.Dispose
        /// call. The flag makes later calls return at once, and because it is set first, a detach
        /// that throws is never retried.
        /// </summary>
        private void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                Instance.WebPrdGroup.OnSaveResponse -= Instance_OnSaveResponse;
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        /// <summary>
        /// The flag turns true once Dispose has begun, whether or not the handler was removed.
        /// </summary>
        public bool IsDisposed => _isDisposed;

        #endregion
    }
}
