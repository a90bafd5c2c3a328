using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;

namespace PacketParser.TransferLayer.Waiters.Accounting.Product
{
    public class PrdAttributeWaiter : WaiterBase, INpDisposable, IDisposable
    {
        private bool _isDisposed;

        #region [ CTOR ]

        /// <summary>
        /// The timeout defaults to 300000 milliseconds, which is five minutes. If subscribing
        /// fails, construction still succeeds after logging, and no save response can reach this
        /// waiter.
        /// </summary>
        public PrdAttributeWaiter(WebContextHolder context, Guid guid, CancellationToken token, int timeOutMiliSeconds = 300000)
            : base(context, guid, token, timeOutMiliSeconds, nameof(PrdAttributeWaiter))
        {
            try
            {
                Instance.WebProductAttribute.OnSaveResponse += Instance_OnSaveResponse;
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
                // The handler is async with no await, so it runs synchronously and returns a
                // finished task. A batch holding the Guid twice makes SingleOrDefault throw, and
                // that exception is logged instead of setting a result.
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
                // The flag is set before detaching, so a second Dispose is a no-op even if the
                // first one failed part way. In that case base.Dispose was not reached.
                if (_isDisposed) return;
                _isDisposed = true;
                Instance.WebProductAttribute.OnSaveResponse -= Instance_OnSaveResponse;
                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        /// <summary>
        /// This turns true as soon as Dispose starts, even if detaching then failed.
        /// </summary>
        public bool IsDisposed => _isDisposed;

        #endregion
    }
}
