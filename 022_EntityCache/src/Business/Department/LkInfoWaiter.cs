using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.TransferLayer.Waiters;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Department
{
    /// <summary>
    /// Waits for the server's save response to one licence-info row sent through
    /// WebContextHolder.WebLkInfo. The row has no Guid of its own, so the response is matched by its
    /// ReferencedId against the row's LKSerial; the base class holds the timeout and the caller name.
    /// </summary>
    public class LkInfoWaiter : WaiterBase
    {
        private bool _isDisposed;
        private readonly long _lkSerial;

        public LkInfoWaiter(WebContextHolder instance, long lkSerial, CancellationToken token, int timeOut = 300000)
            : base(instance, Guid.Empty, token, timeOut, nameof(LkInfoWaiter))
        {
            _lkSerial = lkSerial;
            try
            {
                instance.WebLkInfo.OnSaveResponse += Instance_OnSaveResponse;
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
                // Responses for other rows share the event and are ignored.
                var response = e?.SaveResponses?.FirstOrDefault(x => x.ReferencedId == _lkSerial);
                if (response != null)
                    Waiter.TrySetResult(response);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return Task.CompletedTask;
        }

        public Task<ReturnedSaveFuncInfoWithValue<SaveResponse>> WaitForSaveResponse()
        {
            return WaitForSaveResponse(nameof(LkInfoWaiter) + " " + _lkSerial);
        }

        public override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                Instance.WebLkInfo.OnSaveResponse -= Instance_OnSaveResponse;
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
