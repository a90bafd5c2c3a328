/*
 * Keeps invoices in step with the server through resend loops that call
 * OrderBusiness.ResendNotSentsAsync and then wait on whichever comes first, 60 seconds or the
 * shared completion source. The constructor starts one loop on the cache's buffer token, and each
 * login response starts another on that connection's token, so several loops may run at once, all
 * waiting on the same source. Save answers are written back through the order repository. Dispose
 * wakes and ends the loops and detaches both handlers.
 */
namespace EntityCache.WebService.Repository;

using System;
using System.Threading;
using System.Threading.Tasks;
using Business;
using PacketParser.EventArgs;

/// <summary>
/// The invoices' side of the web service: stores the server's save answers on the invoices and
/// resends what has not reached the server, once a minute, after each login, and at once when
/// ForceToSendDataToServer is called (as after each invoice save).
/// </summary>
public class OrderWebServiceRepository : PacketParser.Entities.Interfaces.INpDisposable
{
    private bool _isDisposed;
    private ClsCache Cache;
    public string ContextGuid => Cache.ContextGuid;
    public PacketParser.Entities.WebContextHolder Context => Cache.Context;

    /// <summary>
    /// Shared wake-up signal: completing it releases every loop currently waiting on it, after
    /// which it is replaced with a fresh one.
    /// </summary>
    private TaskCompletionSource<bool> _newOrderAvailable = new TaskCompletionSource<bool>();

    public OrderWebServiceRepository(ClsCache cache)
    {
        Cache = cache;
        Cache.Context.WebOrder.OnSaveResponse += OrderInstance_OnSaveResponse;
        Context.LoginExtention.OnLoginResponse += LoginExtention_OnLoginResponse;
        Task.Run(() => SendToServerAsync(cache.BufferCancellationToken));
    }

    public bool IsDisposed => _isDisposed;

    /// <summary>
    /// Releases the waiting resend loops at once; a fresh source makes later waits block again.
    /// </summary>
    public void ForceToSendDataToServer()
    {
        // Completes before replacing, so loops that read the old source wake now, while loops that
        // read the field afterwards wait on the new one.
        _newOrderAvailable?.TrySetResult(true);
        _newOrderAvailable = new TaskCompletionSource<bool>();
    }

    private Task LoginExtention_OnLoginResponse(object? sender, LoginResponseEventArgs e)
    {
        try
        {
            // The new loop runs until that connection's token is cancelled or the repository is
            // disposed, alongside any loops already running.
            if (!IsDisposed)
                Task.Run(() => SendToServerAsync(e.connection.cancellationToken));
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
        return Task.CompletedTask;
    }

    private async Task SendToServerAsync(CancellationToken token)
    {
        while (!IsDisposed && !token.IsCancellationRequested)
        {
            try
            {
                await OrderBusiness.ResendNotSentsAsync(ContextGuid, token);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
            finally
            {
                // The field is copied first because Dispose sets it to null. With no forced send,
                // each loop reruns ResendNotSentsAsync about every 60000 ms plus the resend's own
                // run time.
                var wait = _newOrderAvailable;
                if (!IsDisposed && !token.IsCancellationRequested && wait != null)
                    await Task.WhenAny(Task.Delay(60000), wait.Task);
            }
        }
    }

    private async Task OrderInstance_OnSaveResponse(object? sender, SaveResponseEventArgs e)
    {
        try
        {
            foreach (var response in e.SaveResponses)
            {
                // Responses are applied one after another in the order they arrived.
                await ((EntityCache.Core.IEntityRepository<OrderBusiness, OrderReportBusiness>)Cache.CacheRepository.IOrder)
                    .SetSaveResultAsync(response, e.Connection.cancellationToken, 10);
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    public void Dispose()
    {
        try
        {
            if (_isDisposed)
                return;
            _isDisposed = true;
            // Cancelling wakes the waiting loops at once; they then see the disposed flag and exit
            // instead of waiting up to a minute.
            _newOrderAvailable?.TrySetCanceled();
            _newOrderAvailable = null;
            Context.LoginExtention.OnLoginResponse -= LoginExtention_OnLoginResponse;
            if (Cache.Context.WebOrder != null)
                Cache.Context.WebOrder.OnSaveResponse -= OrderInstance_OnSaveResponse;
            Cache = null;
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
        }
    }
}
