/*
 * Serves versioned HTTP endpoints for reading and writing activation data: activation codes, the
 * LK serial, active date, day counts, scale number, and application and attendance levels. Each
 * action is a thin pass-through to a static method of CLSActivation, or of ChechLkWithWebService
 * in one case. Every action logs its own name, forwards its query values (and the request token
 * where it takes one), and wraps the business result in an ApiWrapperResponseEntity whose Status
 * is always "Ok". The controller holds no state of its own. Any exception is written to
 * WebErrorLog and rethrown unchanged, so no action builds an error body itself.
 */
using Asp.Versioning;

using Microsoft.AspNetCore.Mvc;

using FenviRel.Business;

using PacketParser.Attendance.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Utility.Extensions;

namespace FenviRel.Controllers
{
    /// <summary>
    /// With the [controller] token and version 1.0, the actions below resolve under
    /// api/v1.0/CheckActivation/; for example, a POST to api/v1.0/CheckActivation/activation-code
    /// reaches SetActivationCodeAsync.
    /// </summary>
    [ApiController]
    [ApiVersion("1.0")]
    [Route("api/v{version:apiVersion}/[controller]")]
    public class CheckActivationController : ControllerBase
    {
        [HttpPost("activation-code")]
        public async Task<ApiWrapperResponseEntity<string>> SetActivationCodeAsync([FromQuery] string? value, [FromQuery] Package package, CancellationToken token)
        {
            try
            {
                WebErrorLog.Instance.Information($"{nameof(SetActivationCodeAsync)} called");
                // The token is the request's abort token supplied by ASP.NET Core and is passed on
                // so the business call can observe a disconnected client; a resulting cancellation
                // exception is logged by the catch block below like any other failure.
                ReturnedSaveFuncInfo r=await CLSActivation.SetActivationCodeAsync(value, package, token).ConfigureAwait(false);
                // Message takes the business layer's error text first, then its information text,
                // then "OK"; with ErrorMessage null and InformationMessage "x" it carries "x".
                // Status stays "Ok" in every case, so a failed save shows only through Message.
                return new ApiWrapperResponseEntity<string>() { Message = r.ErrorMessage ?? r.InformationMessage ?? "OK", Status = "Ok" };
            }
            catch (Exception ex)
            {
                // StartLog records the exception, and the bare throw rethrows it with its original
                // stack trace, leaving the HTTP error response to the framework's exception
                // handling.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        [HttpGet("activation-code")]
        public async Task<ApiWrapperResponseEntity<string>> GetActivationCodeAsync([FromQuery] Package package, CancellationToken token)
        {
            try
            {
                WebErrorLog.Instance.Information($"{nameof(GetActivationCodeAsync)} called");
                // Only r.value is returned; no other field of r is copied into the response.
                ReturnedSaveFuncInfoWithValue<string> r = await CLSActivation.GetActivationCodeAsync(package, token).ConfigureAwait(false);
                return new ApiWrapperResponseEntity<string>() { Message = r.value, Status = "Ok" };
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        [HttpGet("remove-scale-no-and-days")]
        public ApiWrapperResponseEntity<string> RemoveScaleNoAndDays([FromQuery] string activationCode)
        {
            try
            {
                WebErrorLog.Instance.Information($"{nameof(RemoveScaleNoAndDays)} called");
                // Runs synchronously with no Package or token, unlike the async actions, and
                // returns only the value of the result.
                var response=CLSActivation.RemoveScaleNoAndDays(activationCode);
                return new ApiWrapperResponseEntity<string>() { Message = response.value, Status = "Ok" };
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        [HttpPost("remove-days")]
        public async Task<ApiWrapperResponseEntity<string>> SetRemoveDaysAsync([FromQuery] string activationCode, [FromQuery] Package package, CancellationToken token)
        {
            try
            {
                WebErrorLog.Instance.Information($"{nameof(SetRemoveDaysAsync)} called");
                // RemoveDaysAsync receives a fixed null and false for its third and fourth
                // parameters, so callers cannot set them through this endpoint; the resulting
                // string comes back in Message.
                ReturnedSaveFuncInfoWithValue<string> r = await CLSActivation.RemoveDaysAsync(activationCode, package, null, false, token).ConfigureAwait(false);
                return new ApiWrapperResponseEntity<string> { Message = r.value, Status = "Ok" };
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        [HttpPost("lk-serial")]
        public async Task<ApiWrapperResponseEntity<string>> SetLkSerialAsync([FromQuery] string? version, [FromQuery] Package package, [FromQuery] long value, [FromQuery] bool isDemo, CancellationToken token)
        {
            try
            {
                WebErrorLog.Instance.Information($"{nameof(SetLkSerialAsync)} called");
                // value is a long bound from the query string; a query value that does not parse
                // as a long fails model binding, which [ApiController] turns into a validation
                // response before this method runs.
                ReturnedSaveFuncInfo r = await CLSActivation.SetLKSerialAsync(version, package, value, isDemo, token).ConfigureAwait(false);
                return new ApiWrapperResponseEntity<string>() { Message = r.ErrorMessage ?? r.InformationMessage ?? "OK", Status = "Ok" };
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        [HttpPost("hoghoogh-activation-code")]
        public async Task<ApiWrapperResponseEntity<string>> SetHoghoghActivationCodeAsync([FromQuery] Package package, [FromQuery] string? value, CancellationToken token)
        {
            try
            {
                WebErrorLog.Instance.Information($"{nameof(SetHoghoghActivationCodeAsync)} called");
                // Passes value before package, the reverse of this action's own parameter order;
                // the reported messages fold into Message as in SetActivationCodeAsync.
                ReturnedSaveFuncInfo r = await CLSActivation.SetHoghoghActivationCodeAsync(value, package, token).ConfigureAwait(false);
                return new ApiWrapperResponseEntity<string>() { Message = r.ErrorMessage ?? r.InformationMessage ?? "OK", Status = "Ok" };
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        [HttpPost("active-date")]
        public async Task<ApiWrapperResponseEntity<string>> SetActiveDateAsync([FromQuery] DateTime value, [FromQuery] Package package, CancellationToken token)
        {
            try
            {
                WebErrorLog.Instance.Information($"{nameof(SetActiveDateAsync)} called");
                ReturnedSaveFuncInfo r = await CLSActivation.SetActiveDateAsync(value, package, token).ConfigureAwait(false);
                return new ApiWrapperResponseEntity<string>() { Message = r.ErrorMessage ?? r.InformationMessage ?? "OK", Status = "Ok" };
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        [HttpGet("active-date")]
        public async Task<ApiWrapperResponseEntity<DateTime>> GetActiveDateAsync([FromQuery] Package package, CancellationToken token)
        {
            try
            {
                WebErrorLog.Instance.Information($"{nameof(GetActiveDateAsync)} called");
                // Message here is typed DateTime, so the response body carries the date itself
                // rather than text.
                ReturnedSaveFuncInfoWithValue<DateTime> r = await CLSActivation.GetActiveDateAsync(package, token).ConfigureAwait(false);
                return new ApiWrapperResponseEntity<DateTime>() { Message = r.value, Status = "Ok" };
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        [HttpGet("application-type")]
        public async Task<ApiWrapperResponseEntity<Level_Accounting>> GetApplicationTypeAsync([FromQuery] string? softwareSerial, [FromQuery] string? hardwareSerial, [FromQuery] string? activationCode)
        {
            try
            {
                WebErrorLog.Instance.Information($"{nameof(GetApplicationTypeAsync)} called");
                // No CancellationToken is taken or passed, so this lookup runs to completion even
                // if the client disconnects; all three serials may be null and are forwarded as
                // given.
                ReturnedSaveFuncInfoWithValue<Level_Accounting> r = await CLSActivation.ApplicationTypeAsync(softwareSerial, hardwareSerial, activationCode).ConfigureAwait(false);
                return new ApiWrapperResponseEntity<Level_Accounting>() { Message = r.value, Status = "Ok" };
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        [HttpPost("check-lk-with-webservice")]
        public ApiWrapperResponseEntity<string> CheckLKWithWebService([FromQuery] Package package)
        {
            try
            {
                WebErrorLog.Instance.Information($"{nameof(CheckLKWithWebService)} called");
                // Any return value of CheckLKWithWebService is discarded; reaching the next line
                // only means no exception was thrown.
                ChechLkWithWebService.CheckLKWithWebService(package);
                // The fixed text is returned whatever the check found.
                return new ApiWrapperResponseEntity<string>() { Message = "Operation completed.", Status = "Ok" };
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        [HttpGet("hozoor-type")]
        public async Task<ApiWrapperResponseEntity<LevelHozor>> GetHozorTypeAsync([FromQuery] string? softwareSerial, [FromQuery] string? hardwareSerial, [FromQuery] string? activationCode, [FromQuery] bool isDemo)
        {
            try
            {
                WebErrorLog.Instance.Information($"{nameof(GetHozorTypeAsync)} called");
                // Works like GetApplicationTypeAsync but forwards isDemo and returns a LevelHozor
                // result; it also runs without a cancellation token.
                ReturnedSaveFuncInfoWithValue<LevelHozor> r = await CLSActivation.ApplicationHozorTypeAsync(softwareSerial, hardwareSerial, activationCode, isDemo).ConfigureAwait(false);
                return new ApiWrapperResponseEntity<LevelHozor>() { Message = r.value, Status = "Ok" };
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        [HttpGet("client-set")]
        public async Task<ApiWrapperResponseEntity<string>> GetClientSetAsync([FromQuery] Package package, CancellationToken token)
        {
            try
            {
                WebErrorLog.Instance.Information($"{nameof(GetClientSetAsync)} called");
                ReturnedSaveFuncInfoWithValue<string> r = await CLSActivation.GetClientSetAsync(package, token).ConfigureAwait(false);
                return new ApiWrapperResponseEntity<string>() { Message = r.value, Status = "Ok" };
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        [HttpGet("number-of-days")]
        public async Task<ApiWrapperResponseEntity<short>> GetNumberOfDaysAsync([FromQuery] Package package, CancellationToken token)
        {
            try
            {
                WebErrorLog.Instance.Information($"{nameof(GetNumberOfDaysAsync)} called");
                ReturnedSaveFuncInfoWithValue<short> r = await CLSActivation.GetNumberOfDaysAsync(package, token).ConfigureAwait(false);
                return new ApiWrapperResponseEntity<short>() { Message = r.value, Status = "Ok" };
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        [HttpGet("scale-no")]
        public ApiWrapperResponseEntity<string> GetScaleNo()
        {
            try
            {
                WebErrorLog.Instance.Information($"{nameof(GetScaleNo)} called");
                // GetScaleNo and SetScaleNo take no Package, unlike most other actions, and run
                // synchronously.
                var response=CLSActivation.GetScaleNo();
                return new ApiWrapperResponseEntity<string>() { Message = response.value, Status = "Ok" };
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        [HttpPost("scale-no")]
        public ApiWrapperResponseEntity<string> SetScaleNo([FromQuery] string? value)
        {
            try
            {
                WebErrorLog.Instance.Information($"{nameof(SetScaleNo)} called");
                // The nullable value is forwarded unchanged, null included; the result's messages
                // fold into Message in the same error, then information, then "OK" order as the
                // other setters.
                var response=CLSActivation.SetScaleNo(value);
                return new ApiWrapperResponseEntity<string>() { Message = response.ErrorMessage ?? response.InformationMessage ?? "OK", Status = "Ok" };
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

    }
}
