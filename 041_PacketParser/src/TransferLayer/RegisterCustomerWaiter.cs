/*
 * Waits for the temp response for one customer on the context's customer temp-commit event and
 * turns it into a result object. The constructor subscribes and converts the timeout from seconds
 * to milliseconds. SendTempRequst races the shared TaskCompletionSource against the delay. Both
 * the matching handler and the wait's finally call Unsubscribe, so the handler is removed by
 * whichever happens first.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;


namespace PacketParser.TransferLayer
{
    public class RegisterCustomerWaiter
    {

        private CancellationToken _token;
        private int _timeOut;
        private WebCus _cus;
        private WebContextHolder _context;
        public Task<CustomerSaveResponse> GetTempSaveResponse { get { return this._cusTmpCmtRsp.Task; } }
        TaskCompletionSource<CustomerSaveResponse> _cusTmpCmtRsp = new TaskCompletionSource<CustomerSaveResponse>();
        public RegisterCustomerWaiter(WebCus cus, WebContextHolder context
            , CancellationToken Token = default(CancellationToken)
            , int timeout = 30)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    _cus = cus;
                    _context = context;
                    context.WebCus.OnTempCommitResponse += CustomerInstance_OnTempSaveResponse;
                    _token = Token;
                    // Converts seconds to milliseconds, so the default 30 waits 30000 ms.
                    _timeOut = timeout * 1000;
                }
                catch (Exception e)
                {

                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<CustomerSaveResponse>> SendTempRequst()
        {
            ReturnedSaveFuncInfoWithValue<CustomerSaveResponse> ret = new ReturnedSaveFuncInfoWithValue<CustomerSaveResponse>();
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var taskToComplete =
                        await Task.WhenAny(_cusTmpCmtRsp.Task, Task.Delay(_timeOut, _token));

                    // A cancelled token also lands in the else branch, because WhenAny returns the
                    // cancelled delay task without throwing.
                    if (taskToComplete == _cusTmpCmtRsp.Task)
                    {
                        ret.value = await _cusTmpCmtRsp.Task;
                    }
                    else
                    {
                        // A timeout yields a value with Status ErrorInServer plus a ws "timeOut"
                        // error, so callers still get a value to read.
                        ret.value = new CustomerSaveResponse() { Status = CusTmpCmtRsp.ErrorInServer };
                        ret.AddError(EnSystem.ws, "timeOut");
                    }
                }
                catch (TimeoutException e)
                {
                    ret.AddReturnedValue(e);
                    //note that this field value is used in hesabdari to show "شرح قبلی" message
                    ret.value = new CustomerSaveResponse() { Status = CusTmpCmtRsp.ErrorInServer };
                }
                catch (OperationCanceledException e)
                {
                    ret.AddReturnedValue(e);
                    ret.value = new CustomerSaveResponse() { Status = CusTmpCmtRsp.ErrorInServer };
                }
                finally
                {
                    Unsubscribe();
                }


                return ret;
            }
        }

        private async Task CustomerInstance_OnTempSaveResponse(object sender, CustomerTempResponseEventArgs e)
        {
            // Matches on the requested customer Guid only. The first match sets the result and
            // unsubscribes, so later responses are not seen.
            if (e.RequestedCustomerGuid == _cus.Guid)
            {
                _cusTmpCmtRsp.TrySetResult(e.CustomerSaveResponse);
                Unsubscribe();
            }
        }

        private void Unsubscribe()
        {
            // _context is null only when a null context was passed; the constructor then logged
            // the exception and subscribed nothing.
            if (_context != null)
                _context.WebCus.OnTempCommitResponse -= CustomerInstance_OnTempSaveResponse;
        }
    }
}
