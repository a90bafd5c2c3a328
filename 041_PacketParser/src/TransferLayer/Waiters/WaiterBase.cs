/*
 * Provides a one-shot wait for the outcome of saving one entity, identified by a Guid. A
 * TaskCompletionSource shared with subclasses is completed by whichever comes first: a WebDelivery
 * read response for the Guid, handled here, or a save response handled by a subclass.
 * WaitForSaveResponse races that task against a timeout and always returns a result object,
 * turning a timeout or cancellation into an error entry. Construct the waiter before the response
 * can arrive, since earlier events are not seen, then wait, then Dispose.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.TransferLayer.Waiters;

public class WaiterBase : INpDisposable
{
    private bool _isDisposed;
    private string _caller;

    protected TaskCompletionSource<EventArgs.SaveResponse> Waiter { get; private set; }
    protected int Timeout { get; private set; }
    protected CancellationToken Token { get; private set; }
    protected WebContextHolder Instance { get; private set; }
    protected Guid EntityGuid { get; private set; } = Guid.Empty;
    /// <summary>
    /// Fields are set before subscribing so the handler sees EntityGuid; if instance is null, the
    /// subscription throws and the exception is only logged.
    /// </summary>
    public WaiterBase(WebContextHolder instance, Guid guid, CancellationToken token, int timeOutMiliSeconds, string caller)
    {
        try
        {
            _caller = caller;
            Waiter = new TaskCompletionSource<EventArgs.SaveResponse>();
            Timeout = timeOutMiliSeconds;
            Token = token;
            Instance = instance;
            EntityGuid = guid;

            Instance.WebDelivery.OnReadResponse += WebDelivery_OnReadResponse;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }
    public bool IsDisposed
    {
        get
        {
            return _isDisposed;
        }
    }
    public virtual void Dispose()
    {
        Dispose(true);
    }

    public virtual void Dispose(bool disposing)
    {
        try
        {
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;

            // This cancels a wait that is still pending; once a result is set, TrySetCanceled does
            // nothing.
            Waiter.TrySetCanceled(Token);

            Instance.WebDelivery.OnReadResponse -= WebDelivery_OnReadResponse;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }
    private Task WebDelivery_OnReadResponse(object sender, EventArgs.ConnectionEventArgs<WebDelivery> e)
    {
        try
        {
            if (e.ConnectionData.Any(x => x.Guid == EntityGuid))
            {
                WebDelivery delivery = e.ConnectionData.SingleOrDefault(x => x.Guid == EntityGuid);
                if (delivery != null)
                {
                    // A null DeliveryDate becomes DateTime.MinValue.
                    DateTime dateTime = delivery.DeliveryDate.GetValueOrDefault();
                    Waiter.TrySetResult(new EventArgs.SaveResponse(0, delivery.Guid, dateTime, delivery.DeliveryStatus, delivery.ShortMessage, delivery.Message));
                }
            }
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
        return Task.CompletedTask;
    }
    public async Task<ReturnedSaveFuncInfoWithValue<EventArgs.SaveResponse>> WaitForSaveResponse(string description)
    {
        ReturnedSaveFuncInfoWithValue<EventArgs.SaveResponse> ret = new ReturnedSaveFuncInfoWithValue<EventArgs.SaveResponse>();
        try
        {
            // Task.Delay finishing first, or being cancelled by Token, selects the timeout branch;
            // with the default 300000 ms that is five minutes. If Dispose cancelled Waiter first,
            // awaiting it throws and the catch records the exception.
            if (await Task.WhenAny(Task.Delay(Timeout, Token), Waiter.Task) == Waiter.Task)
            {
                ret.value = await Waiter.Task;
            }
            else
            {
                string message = "Caller:" + _caller + "\r\n" + $"waiter timedOut or token Canceled after {Timeout}(ms)\r\n" + "Description:" + description;
                ret.AddError(EnSystem.Form, message);
                ret.value = new EventArgs.SaveResponse(0, EntityGuid, DateTime.Now, false, message, "");
                // The log level depends on the current year and month: a timeout in January or
                // February is always logged as a warning.
                if (DateTime.Now.Year > 2021 && DateTime.Now.Month > 2)
                {
                    Serilog.Log.Error(message);
                }
                else
                {
                    Serilog.Log.Warning(message);
                }
            }
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            ret.AddReturnedValue(ex);
        }
        return ret;
    }
}
