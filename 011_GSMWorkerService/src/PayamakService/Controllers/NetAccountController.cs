/*
 * Exposes versioned net-account REST endpoints that read, list, save and delete sender accounts
 * and fetch an account's credit. Each one delegates to a static SMSNet_Account call with the
 * connection string from the injected options. Every action follows one pattern: open a
 * JaegerMonitor, log an information line, await the data call, and wrap the outcome in
 * ApiWrapperResponseEntity with Status "Success" or "Error". Exceptions raised inside each try
 * block are logged through WebErrorLog and turned into an "Error" wrapper, so HTTP callers must
 * read Status rather than the response code.
 */
using Asp.Versioning;

using Microsoft.AspNetCore.Mvc;

using PacketParser.Attendance.Entities;
using PacketParser.Entities;
using PacketParser.Payamak.Entities;

using PayamakDalCore.Business;

namespace PayamakService.Controllers;

[ApiController]
[ApiVersion("1.0")]
[Route("api/v{version:apiVersion}/net-account")]
public class NetAccountController(
    ConnectionStringOptions conProvider)
    : ControllerBase
{
    /// <summary>
    /// Read once per controller instance from the options' Default value, and every action uses
    /// this same connection string.
    /// </summary>
    private readonly string connectionString = conProvider.Default;

    [HttpGet("{id}")]
    public async Task<ApiWrapperResponseEntity<BaseSmsNetAccount>> GetByIdAsync(
        int id)
    {
        // Declared with using var, so the monitor is disposed when the method returns, after
        // either wrapper is built. It sits outside the try, so a failure while constructing it is
        // not caught here.
        using var monitor = new JaegerMonitor();
        try
        {
            WebErrorLog.Instance.Information("GetByIdAsync called");
            // No cancellation token is passed to this lookup, unlike the batch, save, delete and
            // credit actions.
            var result = await SMSNet_Account.GetAsync(connectionString, id).ConfigureAwait(false);
            return new ApiWrapperResponseEntity<BaseSmsNetAccount>
            {
                Status = "Success",
                Message = result
            };
        }
        catch (Exception ex)
        {
            // Read failures carry no detail: Message is null and the exception text stays only in
            // the log.
            WebErrorLog.Instance.StartLog(ex);
            return new ApiWrapperResponseEntity<BaseSmsNetAccount>
            {
                Status = "Error",
                Message = null
            };
        }
    }

    [HttpGet("by-number/{senderNumber}")]
    public async Task<ApiWrapperResponseEntity<BaseSmsNetAccount>> GetByNumberAsync(
        string senderNumber)
    {
        using var monitor = new JaegerMonitor();
        try
        {
            WebErrorLog.Instance.Information("GetByNumberAsync called");
            // Same lookup as GetByIdAsync, but keyed by the sender number string taken from the
            // route segment.
            var result = await SMSNet_Account.GetAsync(connectionString, senderNumber).ConfigureAwait(false);
            return new ApiWrapperResponseEntity<BaseSmsNetAccount>
            {
                Status = "Success",
                Message = result
            };
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            return new ApiWrapperResponseEntity<BaseSmsNetAccount>
            {
                Status = "Error",
                Message = null
            };
        }
    }

    [HttpGet("batch")]
    public async Task<ApiWrapperResponseEntity<List<BaseSmsNetAccount>>> GetAllAsync(
        CancellationToken token)
    {
        using var monitor = new JaegerMonitor();
        try
        {
            WebErrorLog.Instance.Information("GetAllAsync called");
            // The data call returns a result whose value member holds the list, and only that
            // member is forwarded to the client.
            var result = await SMSNet_Account.GetAllAsync(connectionString, token).ConfigureAwait(false);
            return new ApiWrapperResponseEntity<List<BaseSmsNetAccount>>
            {
                Status = "Success",
                Message = result.value
            };
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            return new ApiWrapperResponseEntity<List<BaseSmsNetAccount>>
            {
                Status = "Error",
                Message = null
            };
        }
    }

    [HttpPost]
    public async Task<ApiWrapperResponseEntity<string>> SaveAsync(
        [FromBody] BaseSmsNetAccount item, 
        CancellationToken token)
    {
        using var monitor = new JaegerMonitor();
        try
        {
            WebErrorLog.Instance.Information("SaveAsync called");
            var result = await SMSNet_Account.SaveAsync(connectionString, item, token).ConfigureAwait(false);
            // Status is derived from ErrorMessage. Null or "" gives "Success" with that same empty
            // Message, while an ErrorMessage of "duplicate" gives Status "Error" and Message
            // "duplicate".
            return new ApiWrapperResponseEntity<string>
            {
                Status = string.IsNullOrEmpty(result.ErrorMessage) ? "Success" : "Error",
                Message = result.ErrorMessage
            };
        }
        catch (Exception ex)
        {
            // Unlike the read actions, the write actions put ex.Message in the response, so the
            // client receives the exception text.
            WebErrorLog.Instance.StartLog(ex);
            return new ApiWrapperResponseEntity<string>
            {
                Status = "Error",
                Message = ex.Message
            };
        }
    }

    [HttpDelete("{id}")]
    public async Task<ApiWrapperResponseEntity<string>> DeleteAsync(
        int id, 
        CancellationToken token)
    {
        using var monitor = new JaegerMonitor();
        try
        {
            WebErrorLog.Instance.Information("DeleteAsync called");
            var result = await SMSNet_Account.DeleteAsync(connectionString, id, token).ConfigureAwait(false);
            return new ApiWrapperResponseEntity<string>
            {
                Status = string.IsNullOrEmpty(result.ErrorMessage) ? "Success" : "Error",
                Message = result.ErrorMessage
            };
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            return new ApiWrapperResponseEntity<string>
            {
                Status = "Error",
                Message = ex.Message
            };
        }
    }

    [HttpGet("credit/{accountId}")]
    public async Task<ApiWrapperResponseEntity<decimal>> CheckAccountCreditAsync(
        int accountId, 
        CancellationToken token)
    {
        using var monitor = new JaegerMonitor();
        try
        {
            WebErrorLog.Instance.Information("CheckAccountCreditAsync called");
            var result = await SMSNet_Account.GetCreditAsync(connectionString, accountId, token).ConfigureAwait(false);
            return new ApiWrapperResponseEntity<decimal>
            {
                Status = "Success",
                Message = result.value
            };
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            // On failure Message is decimal.Zero, the same as a genuine zero balance, so only
            // Status tells an account with no credit apart from a failed lookup.
            return new ApiWrapperResponseEntity<decimal> 
            {
                Status = "Error",
                Message = decimal.Zero
            };
        }
    }
}
