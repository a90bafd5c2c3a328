/*
 * Waits for save responses raised through the context's WebGPS OnSaveResponse event, either for
 * one guid or for a set of guids. Each wait stores the guid or guids in shared fields, creates a
 * fresh completion source, attaches a handler and races that source against a timeout delay. The
 * handler is detached in a finally block, so it is attached only for the length of that wait. The
 * single-guid wait reports a timeout or cancellation as an error on the returned info; the list
 * wait returns null on timeout.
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
    public class GpsWaiter
    {
        private int TimeOut;
        private Guid _guid;
        private IEnumerable<Guid> _guids;
        private CancellationToken token;
        private TaskCompletionSource<bool> TaskCompletion = new TaskCompletionSource<bool>();
        private TaskCompletionSource<List<Guid>> TaskCompletionlst = new TaskCompletionSource<List<Guid>>();

        public GpsWaiter(int timeOut, CancellationToken token)
        {
            // Task.Delay reads this as milliseconds, so a timeOut of 1000 gives a 60000 ms wait.
            TimeOut = timeOut * 60;
            this.token = token;
        }
        public async Task<ReturnedSaveFuncInfo> WaitForSaveResponse(Guid guid, WebContextHolder context)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                _guid = guid;
                // Removing first keeps the handler attached at most once while this wait runs.
                context.WebGPS.OnSaveResponse -= GpsInstance_OnSaveResponse;
                context.WebGPS.OnSaveResponse += GpsInstance_OnSaveResponse;
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                TaskCompletion = new TaskCompletionSource<bool>();
                // A cancelled delay is returned by WhenAny without an exception and is caught by
                // the token check below.
                var result = await Task.WhenAny(TaskCompletion.Task, Task.Delay(TimeOut, token));
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                if (result != TaskCompletion.Task)
                {
                    return ret.AddError(EnSystem.General, "result != TaskCompletion.Task", nameof(guid));
                }
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (context?.WebGPS != null)
                    context.WebGPS.OnSaveResponse -= GpsInstance_OnSaveResponse;
            }
            return ret;
        }

        public async Task<List<Guid>> WaitForSaveResponse(IEnumerable<Guid> guids, WebContextHolder context)
        {
            try
            {
                _guids = guids;
                context.WebGPS.OnSaveResponse -= GpsInstance_OnSaveListResponse;
                context.WebGPS.OnSaveResponse += GpsInstance_OnSaveListResponse;
                TaskCompletionlst = new TaskCompletionSource<List<Guid>>();
                // This delay ignores the token, so the list wait ends only on a response or on
                // timeout.
                var result = await Task.WhenAny(TaskCompletionlst.Task, Task.Delay(TimeOut));
                if (result == TaskCompletionlst.Task)
                {
                    return await TaskCompletionlst.Task;
                }
                return null;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return null;
            }
            finally
            {
                if (context?.WebGPS != null)
                    context.WebGPS.OnSaveResponse -= GpsInstance_OnSaveListResponse;
            }
        }

        private async Task GpsInstance_OnSaveResponse(object arg1, SaveResponseEventArgs e)
        {
            try
            {
                // Completes only on an entry whose status is success and whose guid is the awaited
                // one; SingleOrDefault throws if two such entries arrive, and that exception is
                // logged, so the wait then runs to its timeout.
                if ((e.SaveResponses.SingleOrDefault(w => w.SaveResultStatus && w.Guid == _guid)?.Guid ?? Guid.Empty) != Guid.Empty)
                {
                    TaskCompletion?.TrySetResult(true);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        private async Task GpsInstance_OnSaveListResponse(object arg1, SaveResponseEventArgs e)
        {
            try
            {
                // A null list sets a null result first; the indexing further down then throws and
                // is logged, and that null result stands.
                if (e.SaveResponses == null)
                {
                    TaskCompletionlst.TrySetResult(default);
                }
                if (_guids == null && _guid == Guid.Empty)
                {
                    return;
                }
                // An empty response list makes this index throw; the exception is logged and no
                // result is set, so the wait ends at its timeout.
                var a = e.SaveResponses[0].Guid.ToString();
                var jh = _guids.FirstOrDefault(w => w == e.SaveResponses[0].Guid);
                // Filters into a new List, so awaiting {A, B} with responses A ok, B failed and C
                // ok yields [A], evaluated at once.
                var res = e.SaveResponses.Where(w => w.SaveResultStatus && _guids.Any(a => a == w.Guid)).Select(s => s.Guid).ToList();
                TaskCompletionlst.TrySetResult(res);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
    }
}
