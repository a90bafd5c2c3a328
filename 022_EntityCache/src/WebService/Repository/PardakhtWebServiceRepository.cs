/*
 * Keeps locally cached payment records in step with a server connection through three subscribed
 * context events. Unless the cache source is PardakhtCl, the constructor starts a background loop
 * that resends unsent payments every minute, or sooner when ForceToSendDataToServer completes the
 * shared TaskCompletionSource; each login response starts another such loop bound to that
 * connection's token. Incoming save requests are mapped, checked against existing records,
 * adjusted, saved and answered with a delivery receipt, while save responses are passed to the
 * matching cached entities. Dispose sets a flag that stops the loops and handlers, cancels the
 * signal, unsubscribes and releases the payment repository.
 */
namespace EntityCache.WebService.Repository;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Business;
using PacketParser.EventArgs;
using PacketParser.Filters;

public class PardakhtWebServiceRepository : PacketParser.Entities.Interfaces.INpDisposable
{
    /// <summary>
    /// Once set by Dispose, the resend loops exit at their next check and the login handler stops
    /// starting new loops.
    /// </summary>
    private bool _isDisposed;
    public string ContextGuid => Cache.ContextGuid;
    public PacketParser.Entities.WebContextHolder Context => Cache.Context;
    /// <summary>
    /// ContextGuid and Context read through this field, which the constructor sets and Dispose
    /// clears to null.
    /// </summary>
    private ClsCache Cache;

    /// <summary>
    /// Signal shared with SendToServerAsync: completing it ends that loop's wait early instead of
    /// letting the 60-second delay run out.
    /// </summary>
    private TaskCompletionSource<bool> _newReceptionAvailable = new TaskCompletionSource<bool>();

    public PardakhtWebServiceRepository(ClsCache cache)
    {
        Cache = cache;
        Cache.Context.WebPardakht.OnSaveResponse += PardakhtInstance_OnSaveResponse;
        Cache.Context.WebPardakht.OnSaveRequest += WebPardakht_OnSaveRequest;
        Context.LoginExtention.OnLoginResponse += LoginExtention_OnLoginResponse;

        // With this source no loop starts here, but the event handlers stay subscribed, so a later
        // login response can still start one.
        if (cache.Source == PacketParser.Entities.ENSource.PardakhtCl)
            return;

        // Runs on the thread pool without being awaited, stopping when the cache's buffer token is
        // cancelled or the repository is disposed.
        Task.Run(() => SendToServerAsync(cache.BufferCancellationToken));
    }

    public void ForceToSendDataToServer()
    {
        // TrySetResult wakes every loop waiting on the current task, and the fresh instance makes
        // the next wait block again until the next call.
        _newReceptionAvailable?.TrySetResult(true);
        _newReceptionAvailable = new TaskCompletionSource<bool>();
    }

    private Task LoginExtention_OnLoginResponse(object? sender, LoginResponseEventArgs e)
    {
        try
        {
            if (IsDisposed)
                return Task.CompletedTask;

            // Each login starts a new loop tied to that connection's token, so it ends when that
            // connection is cancelled; several logins can leave several loops running.
            var token = e.connection.cancellationToken;

            Task.Run(() => SendToServerAsync(token));
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }

        return Task.CompletedTask;
    }


    /// <summary>
    /// Each pass asks the business layer to resend this context's unsent payments; exceptions are
    /// logged and never end the loop, only disposal or cancellation does.
    /// </summary>
    private async Task SendToServerAsync(CancellationToken token)
    {
        while (!IsDisposed && !token.IsCancellationRequested)
        {
            try
            {
                if (IsDisposed)
                    break;

                if (IsDisposed || token.IsCancellationRequested)
                    break;

                await EntityCache.Business.PardakhtBusiness.ResendNotSentsAsync(ContextGuid, token);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
            finally
            {
                // Waiting in finally pauses failed passes too, so a call that throws is retried
                // after 60000 ms, or at once if a signal arrives, rather than in a tight loop.
                if (!IsDisposed && !token.IsCancellationRequested)
                {
                    //  بتواند توسط رخداد بعدی حرکت مجدد داشته باشد
                    await Task.WhenAny(Task.Delay(60000), _newReceptionAvailable.Task);
                }
            }
        }
    }

    private async Task PardakhtInstance_OnSaveResponse(object? sender, SaveResponseEventArgs e)
    {
        using var monitor = new PacketParser.Entities.JaegerMonitor("PardakhtInstance_OnSaveResponse");
        // Records the last step reached so the error log shows where it failed, for example 4 when
        // fetching the cached entity throws.
        var line = 0;
        try
        {
            line = 1;
            EntityCache.Business.LogBusiness.CreateLog(Cache.ContextGuid,
                $"PardakhtInstance_OnSaveResponse with Count {e.SaveResponses?.Count} ",
                "", PacketParser.Entities.LogPartEnum.Pardakht);
            line = 2;
            foreach (var response in e.SaveResponses)
            {
                line = 3;
                PacketParser.Entities.WebErrorLog.Instance.Debug("Pardakht Save Response ....");
                line = 4;
                // Responses whose Guid has no cached entity are skipped, because the
                // null-conditional call below does nothing for them.
                var entityObj = await Cache.CacheRepository.IPardakht.GetAsync(response.Guid,
                    e.Connection.cancellationToken);
                line = 5;
                entityObj?.SetSaveResultAsync(response, e.Connection.cancellationToken);
                line = 6;
                PacketParser.Entities.WebErrorLog.Instance.Information($"Pardakht Save Response.");
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, $"The line Number Error Is{line} And IsDispose is{IsDisposed.ToString()??"Null"}");
        }
    }

    private async Task WebPardakht_OnSaveRequest(object? sender, ConnectionEventArgs<PacketParser.Entities.WebPardakht> e)
    {
        try
        {
            // A null argument or an empty batch ends the handler without sending any receipt.
            if (e?.ConnectionData?.Any() != true)
                return;

            foreach (var entity in e.ConnectionData)
            {
                if (entity == null)
                    continue;
                // Once the connection is missing or disposed, the remaining entities in the batch
                // are left unprocessed and get no receipt.
                if (e?.Connection?.IsDisposed != false)
                    return;

                // Builds a new business object from the incoming web entity, scoped to this
                // context.
                var obj = await EntityCache.Mapping.BusinessMappers.PardakhtMapper.Instance
                    .MapAsync(
                        Cache.ContextGuid, entity,
                        new PardakhtBusiness(Cache.ContextGuid),
                        "", e.Connection.cancellationToken);

                // If the payment already exists locally, a successful delivery receipt is sent and
                // processing moves on to the next entity in the same batch.
                var businessObject = await PardakhtBusiness.GetAsync(Cache.ContextGuid, obj.Guid, true,
                    CancellationToken.None);
                if (businessObject != null)
                {
                    var items = new List<PacketParser.Entities.WebDelivery>
                    {
                        new PacketParser.Entities.WebDelivery()
                        {
                            DeliveryDate = DateTime.Now,
                            DeliveryId = 10000,
                            DeliveryStatus = true,
                            Guid = businessObject.Guid,
                            Message = "",
                            ShortMessage = "",
                            Modified = DateTime.Now,
                            Part = PacketParser.Entities.EntityPart.Pardakht,
                            Status = true
                        }
                    };
                    Cache.SendData(PacketParser.Entities.WebDelivery.GenerateReadResponse(items, Guid.NewGuid(), false),
                        PacketParser.Entities.Priority.Normal);
                    continue;
                }

                // If the user Guid is not a known cashier, it is replaced with the first active
                // cashier's Guid, and kept as it was if none exists.
                var exists = await EntityCache.Business.Accounting.CashierBusiness.GetAsync(Cache.ContextGuid,
                    obj.UserGuid, CancellationToken.None);
                if (exists == null)
                {
                    obj.UserGuid = (await EntityCache.Business.Accounting.CashierBusiness
                        .GetAllAsync(Cache.ContextGuid, status: true, CancellationToken.None))?.FirstOrDefault()
                        ?.Guid ?? obj.UserGuid;
                }

                // Incoming payments without a description get a fixed default text.
                if (string.IsNullOrEmpty(obj.Description))
                    obj.Description = "دریافت شده از سرور";

                // اگر تاریخ نشان میدهند عدد اولیه نام گرفته کنونی باشد آنرا اصلاح می کنیم
                if (obj?.Naghd?.Any() == true)
                {
                    foreach (var item in obj.Naghd)
                    {
                        // For example, a cash item dated 30 years ago takes the payment's DateM,
                        // while one dated 5 years ago keeps its own date.
                        item.DateM = item.DateM < DateTime.Now.AddYears(-20) ? obj.DateM : item.DateM;
                    }
                }


                obj.SanadNo = 0;
                // Saved under the Cache system at low priority, waiting on the semaphore rather
                // than skipping when it is busy.
                var result = await obj.SaveAsync(PacketParser.Entities.EnSystem.Cache, false,
                    PacketParser.Entities.Priority.Low, token: e.Connection.cancellationToken, awaitOnSemaphore: true);

                // The receipt is keyed by the incoming entity's Guid and reports success as the
                // inverse of HasError, carrying the save's error message.
                var items2 = new List<PacketParser.Entities.WebDelivery>
                {
                    new PacketParser.Entities.WebDelivery()
                    {
                        DeliveryDate = DateTime.Now,
                        DeliveryId = 10000,
                        DeliveryStatus = !result.HasError,
                        Guid = entity.Guid,
                        Message = result.GetErrorMessage(),
                        ShortMessage = result.GetErrorMessage(),
                        Modified = DateTime.Now,
                        Part = PacketParser.Entities.EntityPart.Pardakht,
                        Status = true
                    }
                };
                Cache.SendData(PacketParser.Entities.WebDelivery.GenerateReadResponse(items2, Guid.NewGuid(), false),
                    PacketParser.Entities.Priority.Normal);
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Loads payments through an empty KhazaneFilter, rebuilds each as a web entity from its
    /// business record and queues one save request per payment, then waits for all sends.
    /// </summary>
    public async Task ResendAllNotSent(CancellationToken token, string tranName)
    {
        using var monitor = new PacketParser.Entities.JaegerMonitor("ResendAllNotSent");
        try
        {
            var tasks = new List<Task>();
            var notSentItemIds =
                await Cache.CacheRepository.IPardakht.GetAllAsync(new KhazaneFilter()
                {

                }, token, tranName);


            if (notSentItemIds.Any())
            {
                foreach (var guid in notSentItemIds)
                {
                    PacketParser.Entities.WebPardakht entity =
                        await EntityCache.Mapping.BusinessMappers.PardakhtMapper.Instance
                            .MapAsync(
                            Cache.Context.Guid, (await PardakhtBusiness.GetAsync(Cache.ContextGuid, guid.Guid))!,
                            new PacketParser.Entities.WebPardakht(),
                            "", token);

                    var items = new List<PacketParser.Entities.WebPardakht>() { entity };
                    var vs = PacketParser.Entities.WebPardakht.GenerateSaveRequest(items);
                    tasks.Add(Cache.SendData(vs, PacketParser.Entities.Priority.Normal));
                }
            }

            // With no payments found the task list is empty and this completes at once.
            await Task.WhenAll(tasks);
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
        }
    }


    public bool IsDisposed => _isDisposed;

    /// <summary>
    /// The flag makes repeated calls return immediately, so cleanup runs once.
    /// </summary>
    public void Dispose()
    {
        try
        {
            if (_isDisposed)
                return;

            _isDisposed = true;

            // Cancelling the signal wakes any loop waiting on it, which then sees the disposed
            // flag and exits.
            _newReceptionAvailable?.TrySetCanceled();
            _newReceptionAvailable = null;

            // Unsubscribing stops the context from calling back into this instance after disposal.
            Context.LoginExtention.OnLoginResponse -= LoginExtention_OnLoginResponse;
            if (Cache.Context.WebPardakht != null)
            {
                Cache.Context.WebPardakht.OnSaveResponse -= PardakhtInstance_OnSaveResponse;
                Cache.Context.WebPardakht.OnSaveRequest -= WebPardakht_OnSaveRequest;
            }


            // The shared payment repository is disposed and cleared on the cache repository before
            // this instance drops its own Cache reference.
            Cache?.CacheRepository?.IPardakht.Dispose();
            if (Cache?.CacheRepository != null)
                Cache.CacheRepository.IPardakht = null;

            Cache = null;
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
        }
    }
}
