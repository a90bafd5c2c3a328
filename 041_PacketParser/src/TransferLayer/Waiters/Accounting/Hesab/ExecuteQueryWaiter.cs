/*
 * Waits for the execute-query response whose PacketReferenceId equals a given id, delivered
 * through the OnExecuteQueryResponse event of a WebContextHolder. The constructor subscribes a
 * handler that completes a TaskCompletionSource. WaiteForExecuteResponseAsync races that source
 * against a fixed delay and turns a timeout or an exception into a response carrying an error.
 * Dispose unsubscribes, so call it after the wait.
 */
using Nito.AsyncEx;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace PacketParser.TransferLayer.Waiters.Accounting.Hesab
{
    public class ExecuteQueryWaiter : INpDisposable
    {
        private bool _isDisposed = false;

        private WebContextHolder _context;
        private Guid _packetRefrencedId;
        private int _timeOutMiliSeconds;
        private CancellationToken _token;
        /// <summary>
        /// This completes once per instance; later matching events are ignored by TrySetResult.
        /// </summary>
        private TaskCompletionSource<ExecuteQueryResponseEventArgs> _waiter;

        public ExecuteQueryWaiter(WebContextHolder context, Guid packetRefrencedId, CancellationToken token, int timeOutMiliSeconds = 30000)
        {
            try
            {
                _context = context;
                _packetRefrencedId = packetRefrencedId;
                _timeOutMiliSeconds = timeOutMiliSeconds;
                _token = token;
                _waiter = new TaskCompletionSource<ExecuteQueryResponseEventArgs>();

                // Removing before adding keeps this instance's handler from ever being attached
                // twice.
                _context.WebExecuteQuery.OnExecuteQueryResponse -= WebExecuteQuery_OnExecuteQueryResponse;
                _context.WebExecuteQuery.OnExecuteQueryResponse += WebExecuteQuery_OnExecuteQueryResponse;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private Task WebExecuteQuery_OnExecuteQueryResponse(object sender, ConnectionEventArgs<ExecuteQueryResponseEventArgs> e)
        {
            try
            {
                // Single requires exactly one item in ConnectionData. An empty or multi-item event
                // throws, is logged, and leaves the waiter pending until the timeout.
                if (e.ConnectionData.Single().PacketReferenceId == _packetRefrencedId)
                    _waiter.TrySetResult(e.ConnectionData.Single());
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Never throws to the caller. A timeout or an exception also comes back as an
        /// ExecuteQueryResponseEventArgs whose Messages hold an error, so callers must inspect
        /// Messages rather than catch.
        /// </summary>
        public async Task<ExecuteQueryResponseEventArgs> WaiteForExecuteResponseAsync()
        {
            try
            {
                /// اگر عملیات ذخیره در زمان مشخص شده به اتمام نرسد
                /// خطا بر میگردانیم که پاسخ مورد نظر در زمان مورد نظر دریافت نشد
                Task delayTask = Task.Delay(_timeOutMiliSeconds);
                if (await Task.WhenAny(delayTask, this._waiter.Task) == delayTask)
                {
                    // Integer division gives whole seconds, so the default 30000 ms shows 30 and
                    // 1500 ms shows 1.
                    var reValue = string.Format("زمان انتظار جهت پاسخ: {0:N0}(ثانبه)", this._timeOutMiliSeconds / 1000);

                    // Keeps the requested id so the caller can still correlate the failure, tagged
                    // with the "timedOut" key.
                    return new ExecuteQueryResponseEventArgs()
                    {
                        PacketReferenceId = _packetRefrencedId,
                        Messages = new ReturnedSaveFuncInfo().AddError(EnSystem.System, "متاسفانه پاسخ در زمان مناسب دریافت نشد.\r\n" + reValue, "timedOut")
                    };
                }

                /// عملیات ذخیره با موفقیت به پایان رسید پاسخ عملیات بر گردانده می شود
                return await _waiter.Task;
            }
            catch (Exception ex)
            {
                // Logged through Serilog, and the caller receives an error tagged
                // "internalServerError" instead of the exception.
                Log.Error(ex, "");
                return new ExecuteQueryResponseEventArgs()
                {
                    PacketReferenceId = _packetRefrencedId,
                    Messages = new ReturnedSaveFuncInfo().AddError(EnSystem.System, "خطای داخلی سرور .\r\n", "internalServerError")
                };

            }
        }

        public void Dispose() => Dispose(true);

        public void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;

                // Without this removal the context would keep calling this instance after use.
                _context.WebExecuteQuery.OnExecuteQueryResponse -= WebExecuteQuery_OnExecuteQueryResponse;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public bool IsDisposed => _isDisposed;

    }
}
