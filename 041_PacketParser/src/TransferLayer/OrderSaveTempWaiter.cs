/*
 * Completes the base waiter with the save-temp response whose Guid equals EntityGuid. The
 * constructor subscribes to the order save-temp event, and the handler resolves Waiter on a match.
 * Dispose removes the handler once, then hands off to the base dispose.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.TransferLayer.Waiters;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Serilog;

namespace PacketParser.TransferLayer
{
    public class OrderSaveTempWaiter : WaiterBase, INpDisposable
    {
        private bool _isDisposed;

        public OrderSaveTempWaiter(WebContextHolder context, Guid guid, CancellationToken token, int timeOut) 
            : base(context, guid, token, timeOut, nameof(OrderSaveTempWaiter))
        {
            Instance.WebOrder.OnSaveTempResponse += Instance_OnSaveTempResponse;
        }

        private async Task Instance_OnSaveTempResponse(object arg1, SaveResponseEventArgs e)
        {
            try
            {
                // Any() filters first. SingleOrDefault then throws if two responses share the
                // Guid; the general catch logs that and Waiter stays unresolved.
                if (e.SaveResponses.Any(x => x.Guid == EntityGuid))
                {
                    Waiter.TrySetResult(e.SaveResponses.SingleOrDefault(x => x.Guid == EntityGuid));
                }
            }
            catch (OperationCanceledException)
            {
                //task canceled after Dispose was called usually
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        /// <summary>
        /// Hides the base Dispose rather than overriding it, so this version runs only through an
        /// OrderSaveTempWaiter reference.
        /// </summary>
        public new void Dispose()
        {
            Dispose(true);
        }

        public override void Dispose(bool disposing)
        {
            try
            {
                // The flag turns repeat calls into no-ops, so the handler is removed and the base
                // is disposed only once.
                if (_isDisposed)
                {
                    return;
                }

                _isDisposed = true;
                Instance.WebOrder.OnSaveTempResponse -= Instance_OnSaveTempResponse;
                base.Dispose(disposing);

            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        public bool IsDisposed => _isDisposed;
    }
}
