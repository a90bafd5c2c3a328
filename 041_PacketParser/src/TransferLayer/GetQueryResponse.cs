/*
 * Waits for the query response packet that matches one connection hash and one packet reference
 * id. The constructor subscribes a handler to the context's query-response event. The handler
 * completes a shared TaskCompletionSource when both ids match. WaitForQueryResponse races that
 * task against a delay, returns the response or null, and removes the handler in its finally
 * block.
 */
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using Serilog;
using ConnectionData = PacketParser.Entities.ConnectionData;

namespace PacketParser.TransferLayer
{
    public class GetQueryResponse
    {
        private long _hashId
        {
            get;
            set;
        }
        private Guid _refId
        {
            get;
            set;
        }
        /// <summary>
        /// Completed at most once: once a result is set, TrySetResult returns false and later
        /// matches are dropped.
        /// </summary>
        public TaskCompletionSource<ExecuteQueryResponseEventArgs> taskCompletionSource = new TaskCompletionSource<ExecuteQueryResponseEventArgs>();
        private readonly WebContextHolder _context;


        public GetQueryResponse(WebContextHolder context,long hashId,Guid refId)
        {
            _hashId = hashId;
            _refId = refId;
            _context = context;
            context.WebExecuteQuery.OnExecuteQueryResponse -= QueryInstance_OnExecuteQueryResponse;
            context.WebExecuteQuery.OnExecuteQueryResponse += QueryInstance_OnExecuteQueryResponse;
        }


        /// <summary>
        /// timeout goes straight to Task.Delay, which reads it as milliseconds, so the default of
        /// 30 waits 30 ms.
        /// </summary>
        public async Task<ExecuteQueryResponseEventArgs> WaitForQueryResponse(CancellationToken Token, int timeout = 30)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // WhenAny does not throw when Token is cancelled; it returns the cancelled
                    // delay task, so cancellation also ends in null, the same as a timeout.
                    var taskToComplete = await Task.WhenAny(taskCompletionSource.Task, Task.Delay(timeout, Token));

                    if (taskToComplete == taskCompletionSource.Task)
                    {
                        ExecuteQueryResponseEventArgs result = await taskCompletionSource.Task;
                        return result;
                    }

                    return null;
                }
                catch (TimeoutException e)
                {
                    throw e;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    return null;
                }
                finally
                {
                    _context.WebExecuteQuery.OnExecuteQueryResponse -= QueryInstance_OnExecuteQueryResponse;
                }
            }
        }

        private Task QueryInstance_OnExecuteQueryResponse(object sender, ConnectionEventArgs<ExecuteQueryResponseEventArgs> e)
        {
            try
            {
                // Both ids must match, so a response for another reference id on the same
                // connection is ignored.
                if (e.Connection.HashId == _hashId && e.PacketReferenceId == _refId)
                {
                    // Single() throws unless ConnectionData holds exactly one item; the catch logs
                    // that exception and the task stays pending until the wait times out.
                    taskCompletionSource.TrySetResult(e.ConnectionData.Single());
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }

            return Task.CompletedTask;
        }
    }
}
