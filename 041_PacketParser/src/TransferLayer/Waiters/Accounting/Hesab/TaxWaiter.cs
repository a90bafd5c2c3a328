/*
 * Waits for the tax channel's save response for one entity: the constructor hooks the context's
 * Tax.OnSaveResponse event, the handler hands the response matching EntityGuid to the base Waiter,
 * and Dispose detaches the handler only once.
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
    public class TaxWaiter : WaiterBase, INpDisposable
    {
        private bool _isDisposed;
        public new bool IsDisposed => _isDisposed || base.IsDisposed;
        /// <summary>
        /// The default timeout is 300000 ms, five minutes; a failed subscription is only logged,
        /// and no response can then complete the waiter.
        /// </summary>
        public TaxWaiter(WebContextHolder context, Guid guid, CancellationToken token, int timeOutMiliSeconds = 300000)
            : base(context, guid, token, timeOutMiliSeconds, "TaxWaiter")
        {
            try
            {
                context.Tax.OnSaveResponse += Instance_OnSaveResponse;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Marked async but never awaits, so it runs to completion synchronously and returns a
        /// finished task.
        /// </summary>
        private async Task Instance_OnSaveResponse(object sender, SaveResponseEventArgs e)
        {
            try
            {
                // Responses for other entities in the batch are ignored and the waiter keeps waiting.
                if (e.SaveResponses.Any(x => x.Guid == EntityGuid))
                {
                    // If the batch holds the Guid twice, SingleOrDefault throws and the catch only
                    // logs it.
                    Waiter.TrySetResult(e.SaveResponses.SingleOrDefault(x => x.Guid == EntityGuid));
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                // Setting the flag first makes later calls return early, even when unsubscribing
                // throws.
                _isDisposed = true;
                Instance.Tax.OnSaveResponse -= Instance_OnSaveResponse;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.Error(ex);
            }
        }


    }
}
