/*
 * Waits for save responses raised through a WebCallingLog's OnSaveResponse event, either for one
 * guid or for a set of guids, by racing a TaskCompletionSource against a timeout delay. A wait
 * attaches a private handler to the context's log, records that log in _hooked and awaits
 * whichever finishes first: the handler completing the source, or the delay. The handlers read the
 * shared fields _guid, _guids and the current completion sources, so each wait sets these before
 * it awaits, and a later wait replaces them. Handlers stay attached after a wait ends until
 * Dispose removes them from every hooked instance.
 */
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.TransferLayer
{
    public class CallingLogWaiter : IDisposable
    {
        private Guid _guid;
        private int TimeOut;
        private CancellationToken token;
        private IEnumerable<Guid> _guids;
        private TaskCompletionSource<bool> TaskCompletion = new TaskCompletionSource<bool>();
        private TaskCompletionSource<IEnumerable<Guid>> TaskCompletionlst = new TaskCompletionSource<IEnumerable<Guid>>();
        /// <summary>
        /// Every log a handler was attached to, one entry per attachment, so that Dispose can
        /// detach them all.
        /// </summary>
        private readonly List<WebCallingLog> _hooked = new List<WebCallingLog>();

        public CallingLogWaiter(int timeOut, CancellationToken token)
        {
            // The stored value goes to Task.Delay as milliseconds, so a timeOut of 1000 gives a
            // wait of 60000 ms.
            TimeOut = timeOut * 60;
            this.token = token;
        }
        /// <summary>
        /// Attaches the list handler at construction, so a response on this instance can complete
        /// the list wait before WaitForSaveResponse is called; the default timeout is 300000 ms.
        /// </summary>
        public CallingLogWaiter(PacketParser.Entities.WebCallingLog instance, CancellationToken token, int timeOutMiliSeconds = 60000 * 5)
        {
            try
            {
                TimeOut = timeOutMiliSeconds;
                this.token = token;
                instance.OnSaveResponse += WebCallingLogInstance_OnSaveResponse1;
                _hooked.Add(instance);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        public async Task<ReturnedSaveFuncInfo> WaitForSaveResponse(Guid guid, WebContextHolder context)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                _guid = guid;
                // Removing before adding keeps this handler attached at most once to this log,
                // even when the same waiter waits again.
                context.WebCallingLog.OnSaveResponse -= CallingLogInstance_OnSaveResponse;
                context.WebCallingLog.OnSaveResponse += CallingLogInstance_OnSaveResponse;
                _hooked.Add(context.WebCallingLog);
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                // A fresh source for each wait; the handler completes whichever source the field
                // holds when the event fires.
                TaskCompletion = new TaskCompletionSource<bool>();
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                // WhenAny does not throw when the delay is cancelled, so cancellation is detected
                // by the token check that follows.
                var result = await Task.WhenAny(TaskCompletion.Task, Task.Delay(TimeOut, token));
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                if (result != TaskCompletion.Task)
                {
                    // The timeout is recorded as an error on ret, which is still returned below.
                    ret.AddError(EnSystem.General, "result != TaskCompletion.Task", nameof(guid));
                }
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                ret.AddReturnedValue(e);
            }
            return ret;
        }
        /// <returns>equal or lower than guids that got response</returns>
        public async Task<IEnumerable<Guid>> WaitForSaveResponse(IEnumerable<Guid> guids, WebContextHolder context)
        {
            try
            {
                _guids = guids;
                // Each call adds another attachment and another _hooked entry; Dispose removes one
                // attachment per entry, so the two stay balanced.
                context.WebCallingLog.OnSaveResponse += WebCallingLogInstance_OnSaveResponse1;
                _hooked.Add(context.WebCallingLog);
                TaskCompletionlst = new TaskCompletionSource<IEnumerable<Guid>>();
                // This delay does not observe the token, so only a response or the timeout ends
                // the wait.
                var result = await Task.WhenAny(TaskCompletionlst.Task, Task.Delay(TimeOut));
                if (result == TaskCompletionlst.Task)
                {
                    return await TaskCompletionlst.Task;
                }

                return null;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        private Task WebCallingLogInstance_OnSaveResponse1(object arg1, SaveResponseEventArgs e)
        {
            using (new JaegerMonitor())
            {
                // Holds the last checkpoint reached, which is written into the logged message if
                // an exception is thrown.
                var line = 0;
                try
                {
                    line = 1;
                    // A null response list completes the wait with null, and the assignment below
                    // then has no effect.
                    if (e.SaveResponses == null)
                    {
                        TaskCompletionlst.TrySetResult(default);
                    }
                    line = 50;
                    // Keeps only successful entries whose guid is in _guids, so awaiting {A, B}
                    // with responses A ok, B failed and C ok yields {A}. The query is deferred and
                    // is only evaluated when the caller enumerates it.
                    var res = e?.SaveResponses
                        ?.Where(w => (w?.SaveResultStatus ?? false) && (_guids?.Any(a => a == w.Guid) ?? false))
                        ?.Select(s => s.Guid);
                    line = 6;
                    TaskCompletionlst.TrySetResult(res);
                }
                catch (Exception e1)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e1, $"Line:{line}");
                }
                return Task.CompletedTask;
            }
        }

        private async Task CallingLogInstance_OnSaveResponse(object sender, SaveResponseEventArgs e)
        {
            try
            {
                // Any entry carrying the awaited guid completes the wait, whatever its
                // SaveResultStatus.
                if (e.SaveResponses?.Select(p => p.Guid).Contains(_guid) ?? false)
                {
                    TaskCompletion?.TrySetResult(true);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Unhooks the handlers this waiter put on the call-log instances.
        /// </summary>
        public void Dispose()
        {
            // Detaching a handler that is not attached has no effect on the event, so both
            // handlers can be removed from every entry.
            foreach (var instance in _hooked)
            {
                instance.OnSaveResponse -= CallingLogInstance_OnSaveResponse;
                instance.OnSaveResponse -= WebCallingLogInstance_OnSaveResponse1;
            }
            _hooked.Clear();
        }
    }
}
