/*
 * Waits for the temp-commit response for one customer and wraps its status. The constructor
 * subscribes to the context's customer temp-commit event and converts the timeout from seconds to
 * milliseconds. The handler completes a shared TaskCompletionSource when the customer Guid
 * matches, and SendTempCommitRequst races that task against the delay, unsubscribing in finally.
 * The handler never unsubscribes itself, so the subscription lasts until SendTempCommitRequst
 * finishes.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.TransferLayer
{
    public class RegisterCommitCusWaiter
    {
        private CancellationToken _token;
        private int _timeOut;
        private WebCus _cus;
        private WebContextHolder _context;
        public Task<ReturnedSaveFuncInfoWithValue<CusTmpCmtRsp>> GetTempSaveResponseAsync { get { return this._cusTmpCmtRsp.Task; } }
        TaskCompletionSource<ReturnedSaveFuncInfoWithValue<CusTmpCmtRsp>> _cusTmpCmtRsp = new TaskCompletionSource<ReturnedSaveFuncInfoWithValue<CusTmpCmtRsp>>();
        public RegisterCommitCusWaiter(WebCus cus, WebContextHolder context
            , CancellationToken token = default(CancellationToken), int timeout = 30)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    _cus = cus;
                    // _context is assigned only after the subscription succeeds. With a null
                    // context the exception is logged, _context stays null, and the finally block
                    // below skips unsubscribing.
                    context.WebCus.OnTempCommitResponse += CustomerInstance_OnTempCommitResponse;
                    _context = context;
                    _token = token;
                    // Converts seconds to milliseconds: the default 30 becomes 30000.
                    _timeOut = timeout * 1000;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<CusTmpCmtRsp>> SendTempCommitRequst()
        {
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfoWithValue<CusTmpCmtRsp>();

                try
                {
                    var taskToComplete =
                        await Task.WhenAny(_cusTmpCmtRsp.Task, Task.Delay(_timeOut, _token));

                    // On timeout, or with a cancelled token, the delay task wins and ret comes
                    // back with nothing added; only the response path fills it.
                    if (taskToComplete == _cusTmpCmtRsp.Task)
                    {
                    

                        ret.AddReturnedValue(await _cusTmpCmtRsp.Task);

                    }
                }
                catch (TimeoutException e)
                {

                    ret.AddReturnedValue(e);
                }
                catch (OperationCanceledException e)
                {
                    ret.AddReturnedValue(e);

                }
                finally
                {
                    if (_context != null)
                        _context.WebCus.OnTempCommitResponse -= CustomerInstance_OnTempCommitResponse;
                }

                return ret;
            }
        }

        private Task CustomerInstance_OnTempCommitResponse(object arg1, CustomerTempResponseEventArgs e)
        {
            if (e.RequestedCustomerGuid == _cus.Guid)
            {
                // Only the Status of the response is kept, and TrySetResult drops any later match.
                _cusTmpCmtRsp.TrySetResult(new ReturnedSaveFuncInfoWithValue<CusTmpCmtRsp>()
                {
                    value = e.CustomerSaveResponse.Status
                });
            }
            return Task.CompletedTask;
        }
    }
}
