/*
 * Waits for the first login response raised on the context's LoginExtention, up to a timeout in
 * milliseconds. The handler is attached for the wait and then detached, and it passes the event
 * arguments through a completion source. The caller gets those arguments, a TimeOut status if the
 * delay finishes first, or an Unknown status if an exception is thrown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.EventArgs;
using PacketParser.Entities;

namespace PacketParser.TransferLayer
{
    public class LoggedInWaiter
    {
        private int TimeOut { get; set; }
        private CancellationToken Token { get; set; }
        /// <summary>
        /// Null until a wait starts; the handler assumes a wait is in progress when the event
        /// fires.
        /// </summary>
        private TaskCompletionSource<EventArgs.LoginResponseEventArgs> TaskCompletion = null;

        public LoggedInWaiter(int timeOut, CancellationToken token)
        {
            TimeOut = timeOut;
            Token = token;
        }
        public async Task<EventArgs.LoginResponseEventArgs> WaitForResponse(WebContextHolder context)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                context.LoginExtention.OnLoginResponse += Instance_OnLoginResponse;
                TaskCompletion = new TaskCompletionSource<EventArgs.LoginResponseEventArgs>();
                // TimeOut is used unscaled as milliseconds, and the delay does not observe Token.
                var result = await Task.WhenAny(TaskCompletion.Task, Task.Delay(TimeOut));
                // Detached whether the response or the timeout won, so later login responses do
                // not reach this waiter.
                context.LoginExtention.OnLoginResponse -= Instance_OnLoginResponse;
                if (result == TaskCompletion?.Task)
                {
                    return await TaskCompletion.Task;
                }
                return new EventArgs.LoginResponseEventArgs() { Status = EnLoginResult.TimeOut };
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return new EventArgs.LoginResponseEventArgs() { Status = EnLoginResult.Unknown };
            }
        }
        private async Task Instance_OnLoginResponse(object sender, LoginResponseEventArgs e)
        {
            // Accepts any login response without filtering, and TrySetResult keeps only the first
            // one.
            TaskCompletion.TrySetResult(e);
        }
    }

    /// <summary>
    /// Internal class holding one completion source for a login result, created with each instance.
    /// </summary>
    class DepartmentUserLogin
    {
        private TaskCompletionSource<EnLoginResult> TaskCompletionTmpSave = new TaskCompletionSource<EnLoginResult>();

    }
}
