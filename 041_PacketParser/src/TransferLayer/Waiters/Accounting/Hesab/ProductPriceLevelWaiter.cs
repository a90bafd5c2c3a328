/*
 * Waits for the save response whose Guid matches EntityGuid from the ProductPriceLevel source. The
 * constructor subscribes a handler on the context, and the handler passes the single matching
 * response to Waiter. Dispose unsubscribes through Instance and then disposes the base.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.EventArgs;
using PacketParser.Entities;

namespace PacketParser.TransferLayer.Waiters.Accounting.Hesab
{
    public class ProductPriceLevelWaiter : WaiterBase
    {
        private bool _isDisposed;
        /// <summary>
        /// Hides the base property and is true if either this class or the base is disposed; a
        /// caller holding a WaiterBase reference sees only the base value.
        /// </summary>
        public new bool IsDisposed
        {
            get
            {
                return _isDisposed || base.IsDisposed;
            }
        }
        /// <summary>
        /// The timeout defaults to 300000 ms, five minutes. If subscribing throws, the exception is
        /// logged and the object is still built, just without the handler.
        /// </summary>
        public ProductPriceLevelWaiter(WebContextHolder context, Guid guid, CancellationToken token, int timeOutMiliSeconds = 300000) : base(context, guid, token, timeOutMiliSeconds, nameof(ProductPriceLevelWaiter))
        {
            try
            {
                context.ProductPriceLevel.OnSaveResponse += InstanceOnSaveResponseAsync;
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }
        private Task InstanceOnSaveResponseAsync(object sender, SaveResponseEventArgs e)
        {
            try
            {
                // Batches without this Guid leave Waiter untouched. For Guids {A, B} with
                // EntityGuid B, the B response is the result. A duplicate B makes SingleOrDefault
                // throw, and the catch logs it.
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
                // Set before the unsubscribe, so a second call stops at the guard above.
                _isDisposed = true;
                Instance.ProductPriceLevel.OnSaveResponse -= InstanceOnSaveResponseAsync;
                base.Dispose();
            }
            catch (Exception ex)
            {
                ex.Error();
            }
        }
    }
}
