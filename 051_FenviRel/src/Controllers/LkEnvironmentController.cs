/*
 * Exposes HTTP endpoints that read and write the LK environment data held by EnvironmentBusiness:
 * the LK info record, the LK serial, per-package lock information, activation-code cleanup and a
 * per-package serial number. Every action takes the same path. It logs the call, invokes the
 * matching EnvironmentBusiness method, and wraps either the result or a fixed confirmation text in
 * an ApiWrapperResponseEntity whose Status is "Ok". The controller holds no state of its own, so
 * its actions need no call order among themselves. Failures are logged through
 * WebErrorLog.StartLog and then rethrown, which leaves the error response to the ASP.NET Core
 * pipeline.
 */
using Asp.Versioning;
using Microsoft.AspNetCore.Mvc;
using FenviRel.Business;
using FenviRel.Services;
using PacketParser;
using PacketParser.Attendance.Entities;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using PacketParser.LkService;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FenviRel.Controllers;

/// <summary>
/// With the class-level route template and version 1.0, the actions resolve to paths such as
/// api/v1.0/LkEnvironment/lk-info, because the [controller] token drops the Controller suffix from
/// the class name.
/// </summary>
[ApiController]
[ApiVersion("1.0")]
[Route("api/v{version:apiVersion}/[controller]")]
public class LkEnvironmentController : ControllerBase
{
    [HttpGet("lk-info")]
    public async Task<ApiWrapperResponseEntity<WebLkInfo>> GetLkInfoAsync()
    {
        try
        {
            WebErrorLog.Instance.Information("GetLkInfoAsync called");
            // Unlike the other actions, this one passes no cancellation token to the business
            // call, so an aborted request is not forwarded to this lookup. ConfigureAwait(false)
            // skips resuming on a captured context, as every await in this controller does.
            var lk = await EnvironmentBusiness.GetLkInfoAsync().ConfigureAwait(false);
            return new ApiWrapperResponseEntity<WebLkInfo>
            {
                Message = lk,
                Status = "Ok"

            };
        }
        catch (Exception ex)
        {
            // The bare throw rethrows the same exception with its original stack trace after
            // logging, so a failure never reaches the "Ok" wrapper; every action in this
            // controller repeats this pattern.
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
    }

    /// <summary>
    /// This action runs synchronously despite its Async suffix. The lk value is bound from the JSON
    /// body, and the [ApiController] attribute answers a body that fails model validation with a
    /// 400 before this method runs.
    /// </summary>
    [HttpPost("lk-info")]
    public ApiWrapperResponseEntity<string> SetLkInfoAsync([FromBody] WebLkInfo lk)
    {
        try
        {
            WebErrorLog.Instance.Information("SetLkInfoAsync called");
            EnvironmentBusiness.SetLkInfo(lk);
            return new ApiWrapperResponseEntity<string>
            {
                Status = "Ok",
                Message = "LK info updated successfully."
            };
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
    }

    [HttpGet("lk-serial")]
    public async Task<ApiWrapperResponseEntity<long>> GetLkSerialAsync(CancellationToken token)
    {
        try
        {
            WebErrorLog.Instance.Information("GetLkSerialAsync called");
            return new ApiWrapperResponseEntity<long>
            {
                Message = await EnvironmentBusiness.GetLkSerialAsync(token).ConfigureAwait(false),
                Status = "Ok"
            };
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
    }

    /// <summary>
    /// The value is read from the query string, so a request ending in ?value=42 passes 42 to
    /// SetLkSerialAsync; the request token lets the business call observe a client disconnect.
    /// </summary>
    [HttpPost("lk-serial")]
    public async Task<ApiWrapperResponseEntity<string>> SetLkSerialAsync([FromQuery] long value, CancellationToken token)
    {
        try
        {
            WebErrorLog.Instance.Information("SetLkSerialAsync called");
            await EnvironmentBusiness.SetLkSerialAsync(value, token).ConfigureAwait(false);

            return new ApiWrapperResponseEntity<string>
            {
                Status = "Ok",
                Message = "LK serial set successfully."
            };
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
    }

    /// <summary>
    /// The package argument is bound from the query string and passed unchanged to
    /// EnvironmentBusiness, as in the set-lock, clean and serial-number actions below.
    /// </summary>
    [HttpGet("lock-information")]
    public async Task<ApiWrapperResponseEntity<LockInformation>> GetLockInformationAsync([FromQuery] Package package, CancellationToken token)
    {
        try
        {
            WebErrorLog.Instance.Information("GetLockInformationAsync called");
            return new ApiWrapperResponseEntity<LockInformation>
            {
                Message = await EnvironmentBusiness.GetLockInformationAsync(package, token).ConfigureAwait(false),
                Status = "Ok"
            };
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
    }

    /// <summary>
    /// Combines a JSON body holding the LockInformation to store with the package taken from the
    /// query string; both go to the business layer together.
    /// </summary>
    [HttpPost("lock-information")]
    public async Task<ApiWrapperResponseEntity<string>> SetLockInformationAsync([FromBody] LockInformation lk, [FromQuery] Package package, CancellationToken token)
    {
        try
        {
            WebErrorLog.Instance.Information("SetLockInformationAsync called");
            await EnvironmentBusiness.SetLockInformationAsync(lk, package, token).ConfigureAwait(false);
            return new ApiWrapperResponseEntity<string>
            {
                Message = "Lock information saved successfully.",
                Status = "Ok"
            };
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
    }

    /// <summary>
    /// The action is a POST because it changes stored data. The reply carries only a fixed text and
    /// reports nothing about how many codes were affected.
    /// </summary>
    [HttpPost("clean-activation-codes")]
    public async Task<ApiWrapperResponseEntity<string>> CleanActivationCodesAsync([FromQuery] Package package, CancellationToken token)
    {
        try
        {
            WebErrorLog.Instance.Information("CleanActivationCodesAsync called");
            await EnvironmentBusiness.CleanActivationCodesAsync(package, token).ConfigureAwait(false);
            return new ApiWrapperResponseEntity<string>
            {
                Message = "Activation codes cleaned.",
                Status = "Ok"
            };
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
    }

    [HttpPost("serial-number")]
    public async Task<ApiWrapperResponseEntity<string>> SetSerialNumberAsync([FromQuery] long value, [FromQuery] Package package, CancellationToken token)
    {
        try
        {
            // This action logs at Debug level, whereas the other actions here log at Information.
            WebErrorLog.Instance.Debug("SetSerialNumberAsync called");
            await EnvironmentBusiness.SetSerialNumberAsync(value, package, token).ConfigureAwait(false);
            return new ApiWrapperResponseEntity<string>
            {
                Message = "Serial number set.",
                Status = "Ok"
            };
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
    }
}
