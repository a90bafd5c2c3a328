/*
 * Waits for one WebDelivery record, matched by both Guid and EntityPart, to arrive through the
 * OnReadResponse event of WebContextHolder.WebDelivery. The constructor stores the match keys and
 * subscribes. The handler completes a private TaskCompletionSource with the matching record.
 * WaitForDelivery races that task against a cancellable delay and wraps the outcome in a
 * ReturnedSaveFuncInfoWithValue. Dispose removes the handler, so it belongs after the wait,
 * because once the handler is gone no record can complete it.
 */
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
    public class DeliveryWaiter : INpDisposable
    {
        private bool _isDisposed = false;

        /// <summary>
        /// There is one per instance, so a waiter yields at most one record, and TrySetResult
        /// ignores any later match.
        /// </summary>
        private TaskCompletionSource<WebDelivery> Waiter = new TaskCompletionSource<WebDelivery>();

        public DeliveryWaiter(WebContextHolder context, Guid guid, EntityPart part, CancellationToken token, int timeOutMiliSeconds = 300000)
        {
            try
            {
                this.EntityGuid = guid;
                this.EntityPart = part;
                this.Context = context;
                this.TimeOutMiliSeconds = timeOutMiliSeconds;
                this.Token = token;

                // Subscribing last means the handler always compares against keys that are already
                // set.
                context.WebDelivery.OnReadResponse += WebDelivery_OnReadResponse;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public CancellationToken Token { get; private set; }
        public int TimeOutMiliSeconds { get; private set; }
        public WebContextHolder Context { get; private set; }
        public Guid EntityGuid { get; private set; }
        public EntityPart EntityPart { get; private set; }

        private Task WebDelivery_OnReadResponse(object sender, EventArgs.ConnectionEventArgs<Entities.WebDelivery> e)
        {
            try
            {
                // Both keys must match. If two records match, SingleOrDefault throws, the error is
                // logged, and the waiter stays pending.
                var del = e.ConnectionData.SingleOrDefault(p => p.Guid == this.EntityGuid && p.Part == this.EntityPart);
                if (del != null)
                    Waiter.TrySetResult(del);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return Task.CompletedTask;
        }

        public void Dispose() => Dispose(true);

        public void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                Context.WebDelivery.OnReadResponse -= WebDelivery_OnReadResponse;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>Waits as WaitForDelivery(), for the given time.</summary>
        public Task<ReturnedSaveFuncInfoWithValue<Entities.WebDelivery>> WaitForDelivery(int timeOutMiliSeconds)
        {
            // Stored in the property, so the new timeout also applies to later parameterless
            // calls.
            TimeOutMiliSeconds = timeOutMiliSeconds;
            return WaitForDelivery();
        }

        public async Task<ReturnedSaveFuncInfoWithValue<Entities.WebDelivery>> WaitForDelivery()
        {
            ReturnedSaveFuncInfoWithValue<Entities.WebDelivery> ret
                    = new ReturnedSaveFuncInfoWithValue<Entities.WebDelivery>();
            try
            {
                /// اگر تا زمان مورد نظر پیغام مربوط به موجودیت که تحویل گرفته می شود دریافت نشود
                /// خطا بر می گردیم که پیغام تحویل گرفته نشده یا درست دریافت نشده   
                if (await Task.WhenAny(Task.Delay(this.TimeOutMiliSeconds, this.Token), this.Waiter.Task) != this.Waiter.Task)
                {
                    // Reached when the delay wins or the token is cancelled. A cancelled Delay
                    // task is returned by WhenAny, not thrown, so both cases end here with a null
                    // value. For example, with 300000 and no match, the method returns after five
                    // minutes.
                    var rStr = $"((delivery))__waiter timedOut or token Canceled after {this.TimeOutMiliSeconds}(ms)";
                    ret.AddError(EnSystem.System, rStr);
                    ret.value = null;
                }
                else
                {
                    // The task has already completed here, so awaiting it only unwraps the record.
                    ret.value = await this.Waiter.Task;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.value = null;
                // The exception is both logged and attached to the result, so callers see it in
                // ret.
                ret.AddReturnedValue(ex);
                return ret;
            }
            return ret;
        }

        public bool IsDisposed => _isDisposed;
    }
}
