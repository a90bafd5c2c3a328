/*
 * Lets a caller await the save response for one entity from the Sanad status report channel. The
 * constructor subscribes to the context's OnSaveResponse event. The handler completes the base
 * class's Waiter when a response carrying the waiter's EntityGuid arrives. Dispose unsubscribes
 * only once, so the handler stops receiving later batches once waiting is over.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.TransferLayer.Waiters.Accounting.Hesab
{
    public class SanadStatusReportWaiter : WaiterBase, INpDisposable
    {
        private bool _isDisposed;
        /// <summary>
        /// This hides the base property, so code holding a WaiterBase reference reads only
        /// base.IsDisposed.
        /// </summary>
        public new bool IsDisposed => _isDisposed || base.IsDisposed;


        /// <summary>
        /// timeOutMiliSeconds defaults to 300000, five minutes; if subscribing fails, the failure
        /// is only logged, and the waiter is left in a state no response can complete.
        /// </summary>
        public SanadStatusReportWaiter(WebContextHolder context, Guid guid, CancellationToken token, int timeOutMiliSeconds = 300000)
            : base(context, guid, token, timeOutMiliSeconds, "ProductPriceLevelWaiter")
        {
            try
            {
                context.SanadStatusReport.OnSaveResponse += InstanceOnSaveResponseAsync;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private Task InstanceOnSaveResponseAsync(object sender, SaveResponseEventArgs e)
        {
            try
            {
                // Only the response whose Guid matches this waiter's entity completes the awaitable;
                // any exception ends in the catch and is only logged.
                if (e.SaveResponses.Any(x => x.Guid == EntityGuid))
                {
                    // SingleOrDefault throws if two responses share the Guid, so a duplicate
                    // leaves the waiter uncompleted.
                    Waiter.TrySetResult(e.SaveResponses.SingleOrDefault(x => x.Guid == EntityGuid));
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

            // The work is synchronous, so returning a completed task satisfies the async event
            // signature.
            return Task.CompletedTask;
        }

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                // The flag is set before unsubscribing, so a repeat call returns early even if the
                // unsubscribe throws.
                _isDisposed = true;
                Instance.SanadStatusReport.OnSaveResponse -= InstanceOnSaveResponseAsync;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.Error(ex);
            }
        }
    }
}
