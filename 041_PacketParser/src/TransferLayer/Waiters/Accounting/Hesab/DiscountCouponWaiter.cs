using PacketParser.EventArgs;
using PacketParser.Entities;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;

namespace PacketParser.TransferLayer.Waiters.Accounting.Hesab
{
    /// <summary>
    /// Completes with the server's save response for one discount coupon Guid; the timeout and
    /// the delivery reports come from WaiterBase.
    /// </summary>
    public class DiscountCouponWaiter : WaiterBase
    {
        bool _isDisposed;

        public DiscountCouponWaiter(WebContextHolder context, Guid guid, CancellationToken token, int timeOutMiliSeconds = 300000) :
            base(context, guid, token, timeOutMiliSeconds, nameof(DiscountCouponWaiter))
        {
            try
            {
                Instance.DiscoupntCoupon.OnSaveResponse += Instance_OnSaveResponse;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private Task Instance_OnSaveResponse(object sender, SaveResponseEventArgs e)
        {
            try
            {
                // Responses for other coupons leave the waiter pending; only the first match is
                // kept by TrySetResult.
                if (e.SaveResponses.Any(x => x.Guid == EntityGuid))
                    Waiter.TrySetResult(e.SaveResponses.SingleOrDefault(x => x.Guid == EntityGuid));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Unsubscribes once, then lets the base cancel the wait and drop its delivery handler.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                Instance.DiscoupntCoupon.OnSaveResponse -= Instance_OnSaveResponse;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            base.Dispose(disposing);
        }
    }
}
