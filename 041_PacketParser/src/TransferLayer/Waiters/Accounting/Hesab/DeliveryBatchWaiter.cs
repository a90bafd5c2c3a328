/*
 * Waits for the WebDelivery response that belongs to one packet reference id. The constructor
 * subscribes to the context's WebDelivery.OnReadResponse; the handler ignores responses for other
 * ids and, for a match, completes a TaskCompletionSource with the delivered list. WaitForDelivery
 * races that task against a delay of TimeOutMiliSeconds (300000 ms by default, i.e. five minutes)
 * tied to Token, and wraps either the list or a timeout error in a result. Dispose unsubscribes,
 * so calling it after the wait stops the waiter from handling further responses.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.TransferLayer.Waiters.Accounting.Hesab
{
    public class DeliveryBatchWaiter : INpDisposable
    {
        /// <summary>
        /// Completes at most once; TrySetResult ignores later matches, so only the first matching
        /// response counts.
        /// </summary>
        TaskCompletionSource<List<WebDelivery>> Waiter = new TaskCompletionSource<List<WebDelivery>>();
        private bool _isDisposed;
        public DeliveryBatchWaiter(WebContextHolder context, Guid packetRefrencedId, List<Guid> guids, EntityPart part, CancellationToken token, int timeOutMiliSeconds = 300000)
        {
            try
            {
                PacketRefrencedId = packetRefrencedId;
                EntityGuids = guids;
                EntityPart = part;
                Context = context;
                TimeOutMiliSeconds = timeOutMiliSeconds;
                Token = token;
                // Responses raised before this subscription are not seen, so the waiter has to
                // exist before its packet's reply can arrive.
                context.WebDelivery.OnReadResponse += WebDelivery_OnReadResponse;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public CancellationToken Token { get; private set; }
        public int TimeOutMiliSeconds { get; private set; }
        public WebContextHolder Context { get; private set; }
        public List<Guid> EntityGuids { get; private set; }
        public Guid PacketRefrencedId { get; private set; }
        public EntityPart EntityPart { get; private set; }
        public bool IsDisposed => _isDisposed;

        private Task WebDelivery_OnReadResponse(object sender, ConnectionEventArgs<WebDelivery> e)
        {
            try
            {
                if (e.PacketReferenceId != PacketRefrencedId)
                {
                    return Task.CompletedTask;
                }
                // A response whose list length differs from the guid count, e.g. 4 items for 5
                // guids, is logged and dropped; the wait then runs until timeout unless another
                // matching response arrives.
                if (e.ConnectionData.Count != EntityGuids.Count)
                {
                    throw new InvalidOperationException("count error!!");
                }
                Waiter.TrySetResult(e.ConnectionData);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return Task.CompletedTask;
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
                {
                    return;
                }
                _isDisposed = true;
                // Unsubscribing means the context no longer calls this waiter, so later responses
                // with the same id are not handled.
                Context.WebDelivery.OnReadResponse -= WebDelivery_OnReadResponse;
                Context = null;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<WebDelivery>>> WaitForDelivery()
        {
            ReturnedSaveFuncInfoWithValue<List<WebDelivery>> ret = new ReturnedSaveFuncInfoWithValue<List<WebDelivery>>();
            try
            {
                // A cancelled Token ends the delay task early in the cancelled state; WhenAny
                // still returns it without throwing, so cancellation lands in the timeout branch
                // with the same message.
                if (await Task.WhenAny(Task.Delay(TimeOutMiliSeconds, Token), Waiter.Task) == Waiter.Task)
                {
                    // The task has already completed, so this await returns at once.
                    ret.value = await Waiter.Task;
                }
                else
                {
                    string innError = $"((delivery))__waiter timedOut or token Canceled after {TimeOutMiliSeconds}(ms)";
                    ret.AddError(EnSystem.Null, innError);
                    ret.value = null;
                }
            }
            catch (Exception ex)
            {
                // Unexpected errors are added to the result instead of being thrown.
                Serilog.Log.Error(ex, "");
                ret.value = null;
                ret.AddReturnedValue(ex);
            }
            
            return ret;
        }
    }
}
