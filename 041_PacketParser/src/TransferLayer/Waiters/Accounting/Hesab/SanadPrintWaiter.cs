/*
 * Resolves a wait for one SanadPrint save response. The constructor hooks a handler onto the
 * context's SanadPrint source. Each batch the handler receives is searched for the entry carrying
 * EntityGuid, and a match becomes Waiter's result. Dispose detaches the handler via Instance and
 * disposes the base once.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.EventArgs;
using PacketParser.Entities;

namespace PacketParser.TransferLayer.Waiters.Accounting.Hesab
{
    public class SanadPrintWaiter : WaiterBase
    {
        private bool _isDisposed;
        public new bool IsDisposed
        {
            get
            {
                // Combining both flags means Dispose also skips its work when the base was
                // disposed first.
                return _isDisposed || base.IsDisposed;
            }
        }
        public SanadPrintWaiter(WebContextHolder context, Guid guid, CancellationToken token, int timeOutMiliSeconds = 300000) : base(context, guid, token, timeOutMiliSeconds, nameof(SanadPrintWaiter))
        {
            try
            {
                // A failure here is only logged, so construction completes without a subscription.
                context.SanadPrint.OnSaveResponse += Instance_OnSaveResponse;
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        /// <summary>
        /// Nothing is awaited, so the body runs synchronously and returns a finished task.
        /// </summary>
        private async Task Instance_OnSaveResponse(object sender, SaveResponseEventArgs e)
        {
            try
            {
                // Responses for other entities are ignored. With two entries sharing EntityGuid,
                // SingleOrDefault throws and the exception is logged.
                if (e.SaveResponses.Any(x => x.Guid == EntityGuid))
                {
                    Waiter.TrySetResult(e.SaveResponses.SingleOrDefault(x => x.Guid == EntityGuid));
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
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
                // Marking first makes later calls return at the IsDisposed check.
                _isDisposed = true;
                Instance.SanadPrint.OnSaveResponse -= Instance_OnSaveResponse;
                base.Dispose();
            }
            catch (Exception ex)
            {
                ex.Error();
            }
        }
    }
}
