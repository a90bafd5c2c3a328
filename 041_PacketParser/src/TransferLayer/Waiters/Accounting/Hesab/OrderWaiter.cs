using PacketParser.EventArgs;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.TransferLayer.Waiters.Accounting.Hesab
{
    /// <summary>
    /// Waits for the save response of the given Guid on the WebOrder save event. Written from its caller (the main
    /// server's shop sync, WooPendingRequests.SaveFactorAsync, sends an order to the accounting program and waits
    /// for its answer), as ReceptionWaiter waits on WebReception.
    /// </summary>
    public class OrderWaiter : WaiterBase
    {
        private bool _isDisposed = false;
        public OrderWaiter(Entities.WebContextHolder context, Guid guid, CancellationToken token, int timeOutMiliSeconds = 300000) : base(context, guid, token, timeOutMiliSeconds, nameof(OrderWaiter))
        {
            try
            {
                Instance.WebOrder.OnSaveResponse += Instance_OnSaveResponse;
            }
            catch (Exception ex)
            {
                Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        private Task Instance_OnSaveResponse(object sender, SaveResponseEventArgs e)
        {
            try
            {
                if (e.SaveResponses.Any(x => x.Guid == this.EntityGuid))
                    Waiter.TrySetResult(e.SaveResponses.SingleOrDefault(x => x.Guid == this.EntityGuid));
            }
            catch (Exception ex)
            {
                Entities.WebErrorLog.Instance.StartLog(ex);
            }
            return Task.CompletedTask;
        }

        public new void Dispose() => Dispose(true);

        public new bool IsDisposed => _isDisposed || base.IsDisposed;

        public override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                Instance.WebOrder.OnSaveResponse -= Instance_OnSaveResponse;
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
