/*
 * Waits for the save response of one entity from Instance.WebPardakht. The constructor subscribes
 * a handler, and the handler passes the response whose Guid equals EntityGuid to the inherited
 * Waiter. Dispose unsubscribes once and then calls the base Dispose. Without Dispose the event
 * source keeps the handler and the waiter it belongs to.
 */
using PacketParser.EventArgs;
using PacketParser.Entities;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using PacketParser.Entities.Interfaces;

namespace PacketParser.TransferLayer.Waiters.Accounting.Hesab
{
    public class PardakhtWaiter : WaiterBase, INpDisposable
    {
        bool _isDisposed;

        public PardakhtWaiter(WebContextHolder context, Guid guid, CancellationToken token, int timeOutMiliSeconds = 300000) :
            base(context, guid, token, timeOutMiliSeconds, nameof(PardakhtWaiter))
        {
            try
            {
                // A subscription error is logged and swallowed, so the object is still built
                // without a handler.
                Instance.WebPardakht.OnSaveResponse += Instance_OnSaveResponse;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async Task Instance_OnSaveResponse(object sender, SaveResponseEventArgs e)
        {
            try
            {
                // Non-matching batches are skipped; a batch holding the Guid twice makes
                // SingleOrDefault throw, and the catch only logs it.
                if (e.SaveResponses.Any(x => x.Guid == EntityGuid))
                    Waiter.TrySetResult(e.SaveResponses.SingleOrDefault(x => x.Guid == EntityGuid));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public new void Dispose()
        {
            Dispose(true);
        }
        public override void  Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                // The flag goes up first, so a second Dispose returns immediately even if an
                // earlier one threw partway.
                _isDisposed = true;

                Instance.WebPardakht.OnSaveResponse -= Instance_OnSaveResponse;

                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public bool IsDisposed => _isDisposed;
    }
}
