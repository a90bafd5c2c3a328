/*
 * Captures the TaxOrderLog save response meant for EntityGuid. The constructor attaches a handler
 * to the context's TaxOrderLog source. The handler scans each batch and passes the matching entry
 * to Waiter. Dispose, guarded against repeats, detaches the handler via Instance and then disposes
 * the base.
 */
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.TransferLayer.Waiters.Accounting.TaxService
{
    public class TaxOrderLogWaiter : WaiterBase
    {
        private bool _isDisposed;
        public new bool IsDisposed
        {
            get
            {
                // Reports disposal by this class or the base. Because it hides rather than
                // overrides, WaiterBase callers read only the base flag.
                return _isDisposed || base.IsDisposed;
            }
        }
        /// <summary>
        /// 300000 ms is five minutes. If subscribing throws, the error is logged and construction
        /// continues without a handler.
        /// </summary>
        public TaxOrderLogWaiter(WebContextHolder context, Guid guid, CancellationToken token, int timeOutMiliSeconds = 300000) : base(context, guid, token, timeOutMiliSeconds, nameof(TaxOrderLogWaiter))
        {
            try
            {
                context.TaxOrderLog.OnSaveResponse += InstanceOnSaveResponseAsync;
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }
        /// <summary>
        /// Synchronous handler; it returns an already-completed task so the event's Task signature
        /// is met.
        /// </summary>
        private Task InstanceOnSaveResponseAsync(object sender, SaveResponseEventArgs e)
        {
            try
            {
                // An empty batch or one with only other Guids leaves Waiter as is. A repeated
                // EntityGuid makes SingleOrDefault throw, and the catch logs it.
                if (e.SaveResponses.Any(x => x.Guid == EntityGuid))
                {
                    Waiter.TrySetResult(e.SaveResponses.SingleOrDefault(x => x.Guid == EntityGuid));
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
            return Task.CompletedTask;
        }

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                // The flag is set first, so any later call stops at the IsDisposed check.
                _isDisposed = true;
                Instance.TaxOrderLog.OnSaveResponse -= InstanceOnSaveResponseAsync;
                base.Dispose();
            }
            catch (Exception ex)
            {
                ex.Error();
            }
        }
    }
}
