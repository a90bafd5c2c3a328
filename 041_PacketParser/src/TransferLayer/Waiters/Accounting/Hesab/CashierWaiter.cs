/*
 * Derives a WaiterBase for one entity Guid and keeps its own once-only dispose flag on top of the
 * base class.
 */
using PacketParser.EventArgs;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.TransferLayer.Waiters.Accounting.Hesab
{
    public class CashierWaiter : WaiterBase
    {
        /// <summary>
        /// Set by the first Dispose call, so any later call returns at once.
        /// </summary>
        private bool _isDisposed = false;
        public CashierWaiter(Entities.WebContextHolder context, Guid guid, CancellationToken token, int timeOutMiliSeconds = 300000) : base(context, guid, token, timeOutMiliSeconds, nameof(CashierWaiter))
        {
        }

        private async Task Instance_OnSaveResponse(object sender, SaveResponseEventArgs e)
        {
            try
            {
                if (e.SaveResponses.Any(x => x.Guid == this.EntityGuid))
                    Waiter.TrySetResult(e.SaveResponses.SingleOrDefault());
            }
            catch (Exception ex)
            {
                Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Because this is declared new rather than override, it runs only when the reference is
        /// typed as CashierWaiter. Through a WaiterBase reference the base Dispose runs instead.
        /// </summary>
        public new void Dispose() => Dispose(true);

        public override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;

                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Hides the base property and reports only this class's own flag.
        /// </summary>
        public new bool IsDisposed => _isDisposed;
    }
}
