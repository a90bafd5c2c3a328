/*
 * Waits for the save response of one last-price record, identified by a product and tafsil Guid
 * pair instead of a single Guid, and turns it into a returned result. The constructor creates its
 * own completion source and subscribes to Instance.WebLastPrice. The handler completes the source
 * with the response whose key matches both Guids. WaitForSaveResponse races that source against a
 * delay bound to the timeout and token. Dispose cancels the source and unsubscribes.
 */
using PacketParser.EventArgs;
using PacketParser.Entities;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using PacketParser.BusinessLayer;
using PacketParser.Entities.CompositeKeys;
using PacketParser.Entities.Interfaces;

namespace PacketParser.TransferLayer.Waiters.Accounting.Hesab
{
    public class LastPriceWaiter : INpDisposable
    {
        bool _isDisposed;

        readonly WebContextHolder _instance;
        private int _timeout { get; set; }
        private TaskCompletionSource<SaveResponse<LastPriceCompositeKey>> _waiter { get; set; }
        private CancellationToken _token { get; set; }
        private readonly LastPriceCompositeKey _key;

        public LastPriceWaiter(WebContextHolder context, LastPriceCompositeKey key, CancellationToken token, int timeOutMiliSeconds = 300000)
        {
            try
            {
                // TaskCompletionSource keeps only its first outcome, so a later matching response,
                // or a cancel from Dispose after a result, is ignored.
                _waiter = new TaskCompletionSource<SaveResponse<LastPriceCompositeKey>>();
                _instance = context;
                _key = key;
                _timeout = timeOutMiliSeconds;
                _token = token;
                _instance.WebLastPrice.OnSaveResponse += Instance_OnSaveResponse;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async Task Instance_OnSaveResponse(object sender, SaveResponseEventArgs<LastPriceCompositeKey> e)
        {
            try
            {
                // Both Guids must match; a batch with two such entries makes SingleOrDefault
                // throw, and the exception is only logged.
                if (e.SaveResponses.Any(x => x.Key.ProductGuid == _key.ProductGuid && x.Key.TafsilGuid == _key.TafsilGuid))
                    _waiter.TrySetResult(e.SaveResponses.SingleOrDefault(x => x.Key.TafsilGuid == _key.TafsilGuid && x.Key.ProductGuid == _key.ProductGuid));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        public async Task<ReturnedSaveFuncInfoWithValue<SaveResponse<LastPriceCompositeKey>>> WaitForSaveResponse()
        {
            var ret = new ReturnedSaveFuncInfoWithValue<SaveResponse<LastPriceCompositeKey>>();
            try
            {
                // With the default 300000 ms the delay ends after five minutes; a cancelled token
                // completes the delay at once, so cancellation takes the same branch as a timeout.
                if (await Task.WhenAny(Task.Delay(_timeout, _token), _waiter.Task) == _waiter.Task)
                    ret.value = await _waiter.Task;


                else
                {
                    var innerMsg = $"((LastPrice))_waiter timedOut or token Canceled after {_timeout}(ms)";
                    ret.AddError(EnSystem.Web, innerMsg);
                    // The fallback response carries a fresh key copied from _key together with the
                    // timeout message, so callers still get a value.
                    ret.value = new SaveResponse<LastPriceCompositeKey>(0,
                        new LastPriceCompositeKey
                        {
                            ProductGuid = _key.ProductGuid,
                            TafsilGuid = _key.TafsilGuid
                        }, DateTime.Now, false, innerMsg);
                }

            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); ret.AddReturnedValue(ex); }
            // ret is returned in every path, holding a value, an error, or a logged exception.
            return ret;
        }

        public void Dispose()
        {
            Dispose(true);
        }
        public void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;

                // Cancelling before unsubscribing ends any caller still awaiting
                // WaitForSaveResponse instead of leaving it until the delay.
                _waiter.TrySetCanceled(_token);
                _instance.WebLastPrice.OnSaveResponse -= Instance_OnSaveResponse;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public bool IsDisposed => _isDisposed;
    }
}
