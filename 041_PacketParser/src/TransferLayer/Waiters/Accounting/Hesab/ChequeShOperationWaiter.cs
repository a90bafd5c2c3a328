using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.TransferLayer.Waiters.Accounting.Hesab;

/// <summary>
/// Waits for the save reply of one own-cheque operation. A delivery report for the same
/// identifier, handled in the base class, also completes the wait.
/// </summary>
public class ChequeShOperationWaiter : WaiterBase, INpDisposable
{
    private bool _isDisposed;
    public ChequeShOperationWaiter(WebContextHolder context, Guid guid, CancellationToken token, int timeOutMiliSeconds = 300000) : base(context, guid, token, timeOutMiliSeconds, "ChequeShOperationWaiter")
    {
        try
        {
            Instance.WebChequeShOperation.OnSaveResponse += Instance_OnSaveResponse;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }
    private async Task Instance_OnSaveResponse(object sender, EventArgs.SaveResponseEventArgs e)
    {
        try
        {
            if (e.SaveResponses.Any(x => x.Guid == EntityGuid))
            {
                Waiter.TrySetResult(e.SaveResponses.SingleOrDefault(x => x.Guid == EntityGuid));
            }
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }
    public void Dispose()
    {
        Dispose(true);
    }

    public override void Dispose(bool disposing)
    {
        try
        {
            if (_isDisposed)
            {
                return;
            }

            // The flag is set before unsubscribing, so a failed unsubscribe is logged and never
            // retried.
            _isDisposed = true;

            Instance.WebChequeShOperation.OnSaveResponse -= Instance_OnSaveResponse;
            base.Dispose(disposing);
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
}
