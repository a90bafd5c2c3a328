using System;
using System.Linq;
using System.Threading;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.TransferLayer.Waiters.Setting;
using System.Threading.Tasks;
using PacketParser.EventArgs;

namespace PacketParser.TransferLayer.Waiters.Accounting.Hesab;

public class CustomerWaiter : WaiterBase
{
    private bool _isDisposed;

    /// <summary>
    /// Subscribes to save responses from WebCus (customers); a failed subscription is only logged.
    /// </summary>
    public CustomerWaiter(WebContextHolder instance, Guid guid, CancellationToken token,
        int timeOutMiliSeconds = (int)WaiterTimer.Minutely * 5) :
        base(instance, guid, token, timeOutMiliSeconds, nameof(CustomerWaiter))
    {
        try
        {
            Instance.WebCus.OnSaveResponse += Instance_OnSaveResponse;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    private async Task Instance_OnSaveResponse(object sender, SaveResponseEventArgs e)
    {
        try
        {
            // Completes only for the response whose Guid matches this waiter's entity;
            // TrySetResult ignores any later match once the waiter is done.
            if (e.SaveResponses.Any(x => x.Guid == EntityGuid))
                Waiter.TrySetResult(e.SaveResponses.SingleOrDefault(x => x.Guid == EntityGuid));
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    /// <summary>
    /// Hides the base member, so a caller holding a WaiterBase reference sees only the base flag.
    /// </summary>
    public new bool IsDisposed => _isDisposed || base.IsDisposed;

    public new void Dispose()
    {
        try
        {
            // Checks the combined flag, so this returns early without unsubscribing if only the
            // base was disposed first.
            if (IsDisposed)
                return;
            _isDisposed = true;
            Instance.WebCus.OnSaveResponse -= Instance_OnSaveResponse;

            base.Dispose();
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.Error(ex);
        }
    }
}
