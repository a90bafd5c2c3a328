/*
 * Waits for the save response of one entity from the WebDesc source. The constructor subscribes to
 * its OnSaveResponse event, the handler hands the response whose Guid equals EntityGuid to the
 * inherited Waiter, and Dispose detaches the handler before calling the base Dispose. Dispose has
 * to run for the handler to leave Instance.WebDesc.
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
    public class DescWaiter : WaiterBase, INpDisposable
    {
        bool _isDisposed;

        public DescWaiter(WebContextHolder context, Guid guid, CancellationToken token, int timeOutMiliSeconds = 300000) :
            base(context, guid, token, timeOutMiliSeconds, nameof(DescWaiter))
        {
            try
            {
                // Instance is already set by the base constructor at this point; a failure is only
                // logged, which leaves the waiter without this subscription.
                Instance.WebDesc.OnSaveResponse += Instance_OnSaveResponse;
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
                // Batches that lack this Guid are ignored; if two responses share it,
                // SingleOrDefault throws and the exception is only logged, so no result is set.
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
                // The flag is set before unsubscribing, so a repeat call returns early even when
                // the unsubscribe or the base Dispose throws.
                _isDisposed = true;

                Instance.WebDesc.OnSaveResponse -= Instance_OnSaveResponse;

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
