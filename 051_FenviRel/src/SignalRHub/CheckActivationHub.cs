/*
 * Exposes activation and licence operations to SignalR clients as hub methods, each forwarding to
 * Business.CLSActivation or Business.ChechLkWithWebService and converting the outcome into a
 * ReturnedSaveFuncInfo or WebResponseModel. Every method opens a JaegerMonitor in a using
 * declaration, so it is disposed when the method returns. Two failure policies coexist: most
 * methods log through WebErrorLog and rethrow, so the hub invocation itself fails.
 * SetLkSerialAsync, GetApplicationTypeAsync, CheckLKWithWebServiceAsync, GetHozorTypeAsync,
 * GetScaleNoAsync and SetScaleNoAsync instead log and record the exception in the returned result,
 * so the client still gets a normal reply. Where an OperationCanceledException clause exists,
 * cancellation is rethrown without logging.
 */
using System;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.SignalR;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.DepartmentApiModel;
using PacketParser.Entities;
using PacketParser.Issabel;
using PacketParser.Utility.Extensions;


namespace FenviRel.SignalRHub;

public class CheckActivationHub:BaseHub<BaseConnectionInfo>
{

    public async Task<ReturnedSaveFuncInfo> SetActivationCodeAsync(string value, Package package, CancellationToken token)
    {
        using JaegerMonitor monitor = new JaegerMonitor();
        var res = new ReturnedSaveFuncInfo();
        try
        {
            // The business result is added to a fresh ReturnedSaveFuncInfo rather than returned
            // directly, so every setter in this hub replies with the same result type.
            var r = await Business.CLSActivation.SetActivationCodeAsync(value, package, token).ConfigureAwait(false);
            res.AddReturnedValue(r);
        }
        catch (OperationCanceledException) { throw; }
        catch (Exception ex)
        {
            // Logging before the bare throw keeps a server-side record while preserving the
            // original stack trace for the SignalR caller.
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
        return res;
    }

    public async Task<WebResponseModel<string?>> GetActivationCodeAsync(Package package, CancellationToken token)
    {
        using JaegerMonitor monitor = new JaegerMonitor();
        WebResponseModel<string?> r = new ();
        try
        {
            // ConfigureAwait(false) lets the continuation run on any thread, since nothing after
            // the await depends on a captured context.
            var result = await Business.CLSActivation.GetActivationCodeAsync(package, token).ConfigureAwait(false); 
           r= result.GetWebResponseModel();
        }
        catch (OperationCanceledException) { throw; }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
        return r;
    }

    /// <summary>
    /// Runs synchronously behind a Task signature and never uses the token. Because the method is
    /// not async, an exception rethrown here escapes the call itself instead of faulting the
    /// returned task.
    /// </summary>
    public Task<WebResponseModel<string?>> RemoveScaleNoAndDaysAsync(string? activationCode, CancellationToken token)
    {
        using JaegerMonitor monitor = new JaegerMonitor();

        var r = new WebResponseModel<string?>();
        try
        {
            r = Business.CLSActivation.RemoveScaleNoAndDays(activationCode).GetWebResponseModel();
        }
        catch (OperationCanceledException) { throw; }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
        return Task.FromResult(r);
    }

    public async Task<WebResponseModel<string?>> SetRemoveDaysAsync(string activationCode, Package package, CancellationToken token)
    {
        using JaegerMonitor monitor = new JaegerMonitor();
        WebResponseModel<string?> r = new();
        try
        {
            // The hub method is named SetRemoveDaysAsync but forwards to RemoveDaysAsync, with the
            // token passed by name.
            var result = await Business.CLSActivation.RemoveDaysAsync(activationCode, package, token: token).ConfigureAwait(false);
            r = result.GetWebResponseModel();
        }
        catch (OperationCanceledException) { throw; }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
        return r;
    }

    /// <summary>
    /// Unlike SetActivationCodeAsync, non-cancellation failures here do not propagate. They end up
    /// inside the returned result.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> SetLkSerialAsync(string? version, Package package, long value, bool isDemo,
        CancellationToken token)
    {
        using JaegerMonitor monitor = new JaegerMonitor();
        var res = new ReturnedSaveFuncInfo();
        try
        {
            var r = await Business.CLSActivation.SetLKSerialAsync(version, package, value, isDemo, token).ConfigureAwait(false);
            res.AddReturnedValue(r);
        }
            catch (OperationCanceledException) { throw; }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            // The exception goes into the same ReturnedSaveFuncInfo that would have held the
            // business result, so callers must inspect the result to tell success from failure.
            res.AddReturnedValue(ex);
        }
        return res;
    }

    public async Task<ReturnedSaveFuncInfo> SetHoghoghActivationCodeAsync(Package package,string value,CancellationToken token)
    { 
        using JaegerMonitor monitor = new JaegerMonitor();
        var res = new ReturnedSaveFuncInfo();
        try
        {
            // Argument order differs between the two layers: the hub takes package then value,
            // while the business method takes value then package.
            var r = await Business.CLSActivation.SetHoghoghActivationCodeAsync(value,package, token).ConfigureAwait(false);
            res.AddReturnedValue(r);
        }
        catch (OperationCanceledException) { throw; }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
        return res;
    }

    public async Task<ReturnedSaveFuncInfo> SetActivaDateAsync(DateTime value, Package package,CancellationToken token)
    {
        using JaegerMonitor monitor = new JaegerMonitor();
        var res = new ReturnedSaveFuncInfo();
        try
        {
            var r = await Business.CLSActivation.SetActiveDateAsync(value, package, token).ConfigureAwait(false);
            res.AddReturnedValue(r);
        }
        catch (OperationCanceledException) { throw; }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
        return res;
    }

    /// <summary>
    /// The result is returned from inside the try, so there is no fallback response; every
    /// non-cancellation failure reaches the caller as an exception.
    /// </summary>
    public async Task<WebResponseModel<DateTime>> GetActiveDateAsync(Package package ,CancellationToken token)
    {
        using JaegerMonitor monitor = new JaegerMonitor();
        try
        {
            var r = new WebResponseModel<DateTime>();
            var result = await Business.CLSActivation.GetActiveDateAsync(package, token).ConfigureAwait(false);
            r = result.GetWebResponseModel();
            return r;
        }
        catch (OperationCanceledException) { throw; }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
    }

    /// <summary>
    /// The single catch-all clause has no cancellation branch, so any exception,
    /// OperationCanceledException included, is folded into the response. The token is not forwarded
    /// to the business call.
    /// </summary>
    public async Task<WebResponseModel<Level_Accounting>> GetApplicationTypeAsync(string? softwareSerial,string? hardwareSerial,string? activationCode,
        CancellationToken token)
    {
        using JaegerMonitor monitor = new JaegerMonitor();
        var res = new WebResponseModel<Level_Accounting>();
        try
        {
            var r = await Business.CLSActivation.ApplicationTypeAsync(softwareSerial,hardwareSerial,activationCode).ConfigureAwait(false);
            res = r.GetWebResponseModel();
            // Value is assigned from the business result's value after conversion, so the response
            // carries it whatever GetWebResponseModel fills in.
            res.Value =r.value;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            res.AddReturnedValue(ex);
        }
        return res;
    }

    /// <summary>
    /// Runs the licence check synchronously and reports only failure. On success the reply is an
    /// empty ReturnedSaveFuncInfo; on error it holds the logged exception.
    /// </summary>
    public Task<ReturnedSaveFuncInfo> CheckLKWithWebServiceAsync(Package package, CancellationToken token = default)
    {
        using JaegerMonitor monitor = new JaegerMonitor();
        var r = new ReturnedSaveFuncInfo();
        try
        {
            Business.ChechLkWithWebService.CheckLKWithWebService(package);
        }
        catch(Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            r.AddReturnedValue(ex);
        }
        return Task.FromResult(r);
    }

    public async Task<WebResponseModel<LevelHozor>> GetHozorTypeAsync(string? softwareSerial, string? hardwareSerial, string? activationCode,bool isDemo,
        CancellationToken token)
    {
        using JaegerMonitor monitor = new JaegerMonitor();
        var res = new WebResponseModel<LevelHozor>();
        try
        {
            // Follows the same fold-all error policy as GetApplicationTypeAsync, with isDemo
            // forwarded as well. The token is not passed on.
            var r = await Business.CLSActivation.ApplicationHozorTypeAsync(softwareSerial, hardwareSerial, activationCode,isDemo).ConfigureAwait(false);
            res = r.GetWebResponseModel();
            res.Value = r.value;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            res.AddReturnedValue(ex);
        }
        return res;
    }

    public async Task<WebResponseModel<string>> GetClientSetAsync(Package package, CancellationToken token)
    {
        using JaegerMonitor monitor = new JaegerMonitor();
        var r = new WebResponseModel<string>();
        try
        {
            var result = await Business.CLSActivation.GetClientSetAsync(package,token).ConfigureAwait(false);
            r = result.GetWebResponseModel();
            // As in the other getters, Value is copied explicitly from the business result onto
            // the converted response.
            r.Value = result.value;
        }
        catch (OperationCanceledException) { throw; }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
        return r;
    }

    public async Task<WebResponseModel<short>> GetNumberOfDaysAsync(Package package,CancellationToken token)
    {
        using JaegerMonitor monitor = new JaegerMonitor();
        var r = new WebResponseModel<short>();
        try
        {
            // The day count comes back as a short, so the response is typed
            // WebResponseModel<short>.
            var result = await Business.CLSActivation.GetNumberOfDaysAsync(package,token).ConfigureAwait(false);
            r = result.GetWebResponseModel();
            r.Value = result.value;
        }
        catch (OperationCanceledException) { throw; }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
        return r;
    }


    /// <summary>
    /// Synchronous read wrapped in Task.FromResult. The token is unused, and errors are folded into
    /// the response rather than thrown.
    /// </summary>
    public Task<WebResponseModel<string>> GetScaleNoAsync(CancellationToken token)
    {
        using JaegerMonitor monitor = new JaegerMonitor();
        var r = new WebResponseModel<string>();
        try
        {
            var res = Business.CLSActivation.GetScaleNo();
            r = res.GetWebResponseModel();
        }
        catch(Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            r.AddReturnedValue(ex);
        }
        return Task.FromResult(r);
    }

    public Task<ReturnedSaveFuncInfo> SetScaleNoAsync(string? value,CancellationToken token)
    {
        using JaegerMonitor monitor = new JaegerMonitor();
        var r = new ReturnedSaveFuncInfo();
        try
        {
            // A null value is passed straight to SetScaleNo, and its outcome is recorded in the
            // result the same way as an exception would be.
            var res = Business.CLSActivation.SetScaleNo(value);
            r.AddReturnedValue(res);
        }
        catch(Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            r.AddReturnedValue(ex);
        }
        return Task.FromResult(r);
    }
}
