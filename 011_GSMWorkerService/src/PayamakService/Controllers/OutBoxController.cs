/*
 * Exposes the SMS outbox over HTTP by forwarding each request to the static SmsOutBox business
 * methods with the connection string captured at construction. Every action follows the same path:
 * open a JaegerMonitor scope, log an Information entry, await the business call, then wrap the
 * result in an ApiWrapperResponseEntity. Exceptions are caught inside each action and logged
 * through WebErrorLog, so failures come back as a wrapper whose Status is "Error" rather than
 * escaping to the framework. Callers must read Status, because the error payload is null, 0 or the
 * exception text, depending on the action.
 */
using Asp.Versioning;
using Microsoft.AspNetCore.Mvc;
using PacketParser.Attendance.Entities;
using PacketParser.Entities;
using PacketParser.Payamak.Entities;
using PayamakDalCore.Business;

namespace PayamakService.Controllers;

/// <summary>
/// The route's version segment is matched against the ApiVersion declared here, so every action
/// below sits under the versioned outbox path.
/// </summary>
[ApiVersion("1.0")]
[ApiController]
[Route("api/v{version:apiVersion}/outbox")]
public class OutBoxController : ControllerBase
{
    /// <summary>
    /// Read once from ConnectionStringOptions.Default and passed unchanged to every SmsOutBox call.
    /// </summary>
    private readonly string connectionString;

    public OutBoxController(ConnectionStringOptions conProvider)
    {
        connectionString = conProvider.Default;
    }

    [HttpGet("next/{senderNumber}")]
    public async Task<ApiWrapperResponseEntity<BaseSmsOutBox>> NextMessageGsmAsync(string senderNumber, [FromQuery] EnSmsSenderType type)
    {
        // The using declaration disposes the monitor when the method exits, on both the success
        // and the catch paths.
        using var monitor = new JaegerMonitor();

        try
        {
            WebErrorLog.Instance.Information("NextMessageGsmAsync called");
            // No cancellation token is passed here, so an aborted request does not stop this
            // lookup.
            BaseSmsOutBox items = await SmsOutBox.NextMessageAsync(connectionString, senderNumber, type).ConfigureAwait(false);
            return new ApiWrapperResponseEntity<BaseSmsOutBox> { Status = "Success", Message = items };
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            // A null Message also appears on failure, so Status is what separates an error from an
            // empty result.
            return new ApiWrapperResponseEntity<BaseSmsOutBox> { Status = "Error", Message = null };
        }
    }

    [HttpPost]
    public async Task<ApiWrapperResponseEntity<List<int>>> SaveAsync([FromBody] BaseSmsOutBox item, CancellationToken token)
    {
        using var monitor = new JaegerMonitor();
        try
        {
            WebErrorLog.Instance.Information("SaveAsync called");
            var items = await SmsOutBox.SaveAsync(connectionString, item, token).ConfigureAwait(false);
            // Status is derived from the business layer's ErrorMessage: null or "" gives
            // "Success", and any text gives "Error". Message carries the returned value list in
            // both cases.
            return new ApiWrapperResponseEntity<List<int>> { Status = string.IsNullOrEmpty(items.ErrorMessage) ? "Success" : "Error", Message = items.value };
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            return new ApiWrapperResponseEntity<List<int>> { Status = "Error", Message = null };
        }
    }

    [HttpPost("list")]
    public async Task<ApiWrapperResponseEntity<string>> SaveRangeAsync([FromBody] List<BaseSmsOutBox> items, CancellationToken token)
    {
        using var monitor = new JaegerMonitor();
        try
        {
            WebErrorLog.Instance.Information("SaveRangeAsync called");
            // A null body or an empty list returns "Success" without touching the database.
            if (items?.Any() != true)
            {
                return new ApiWrapperResponseEntity<string> { Status = "Success", Message = "No items to save" };
            }

            var retItems = await SmsOutBox.SaveRangeAsync(connectionString, items, token).ConfigureAwait(false);
            // Message carries ErrorMessage from the business layer, and any error text makes the
            // status "Error".
            return new ApiWrapperResponseEntity<string> { Status = string.IsNullOrEmpty(retItems.ErrorMessage) ? "Success" : "Error", Message = retItems.ErrorMessage };
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            // Unlike the single-item save, the exception message is returned to the caller here.
            return new ApiWrapperResponseEntity<string> { Status = "Error", Message = ex.Message };
        }
    }

    [HttpGet("count")]
    public async Task<ApiWrapperResponseEntity<int>> CountAsync(CancellationToken token)
    {
        using var monitor = new JaegerMonitor();
        try
        {
            WebErrorLog.Instance.Information("CountAsync called");
            var retValue = await SmsOutBox.CountAsync(connectionString, token).ConfigureAwait(false);
            return new ApiWrapperResponseEntity<int> { Status = "Success", Message = retValue };
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            // A failure yields 0, which looks the same as an empty outbox unless Status is
            // checked.
            return new ApiWrapperResponseEntity<int> { Status = "Error", Message = 0 };
        }
    }

    /// <summary>
    /// The ids arrive in the request body of a DELETE, and the list goes to the business layer
    /// without an emptiness check.
    /// </summary>
    [HttpDelete("list")]

    public async Task<ApiWrapperResponseEntity<string>> DeleteListAsync([FromBody] List<int> list, CancellationToken token)
    {
        using var monitor = new JaegerMonitor();
        try
        {
            WebErrorLog.Instance.Information("DeleteListAsync called");
            var items = await SmsOutBox.DeleteListAsync(connectionString, list, token).ConfigureAwait(false);
            // Message is the business layer's error text, which is null or empty on success.
            return new ApiWrapperResponseEntity<string> { Status = string.IsNullOrEmpty(items.ErrorMessage) ? "Success" : "Error", Message = items.ErrorMessage };
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            return new ApiWrapperResponseEntity<string> { Status = "Error", Message = ex.Message };
        }
    }

    /// <summary>
    /// Both values are bound from the query string, and referencedId is a long while deliverySt is
    /// an int.
    /// </summary>
    [HttpPut("delivery-status")]
    public async Task<ApiWrapperResponseEntity<string>> UpdateDeliveryStatusAsync([FromQuery] int deliverySt, [FromQuery] long referencedId, CancellationToken token)
    {
        using var monitor = new JaegerMonitor();
        try
        {
            WebErrorLog.Instance.Information("UpdateDeliveryStatusAsync called");
            var items = await SmsOutBox.UpdateDeliveryStatusAsync(connectionString, deliverySt, referencedId, token).ConfigureAwait(false);
            return new ApiWrapperResponseEntity<string> { Status = string.IsNullOrEmpty(items.ErrorMessage) ? "Success" : "Error", Message = items.ErrorMessage };
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            return new ApiWrapperResponseEntity<string> { Status = "Error", Message = ex.Message };
        }
    }

    [HttpGet("list")]
    public async Task<ApiWrapperResponseEntity<List<BaseSmsOutBox>>> GetAllAsync(CancellationToken token, [FromQuery] DateTime? date1, [FromQuery] DateTime? date2,[FromQuery] bool st = true)
    {
        using var monitor = new JaegerMonitor();
        try
        {
            WebErrorLog.Instance.Information("GetAllAsync called");
            // Both dates may be null and st defaults to true, and all three are forwarded
            // unchanged, so any date or status filtering happens in SmsOutBox.GetAllAsync.
            var lst = await SmsOutBox.GetAllAsync(connectionString, token, date1, date2, st).ConfigureAwait(false);
            return new ApiWrapperResponseEntity<List<BaseSmsOutBox>> { Status = "Success", Message = lst };
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            return new ApiWrapperResponseEntity<List<BaseSmsOutBox>> { Status = "Error", Message = null };
        }
    }

    [HttpGet("scheduling-dates")]
    public async Task<ApiWrapperResponseEntity<List<string>>> GetAllSchedulingDateShAsync()
    {
        using var monitor = new JaegerMonitor();
        try
        {
            WebErrorLog.Instance.Information("GetAllSchedulingDateShAsync called");
            // The list of scheduling dates comes from LoadDataAsync, which receives no
            // cancellation token.
            var lst = await SmsOutBox.LoadDataAsync(connectionString).ConfigureAwait(false);
            return new ApiWrapperResponseEntity<List<string>> { Status = "Success", Message = lst };
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            return new ApiWrapperResponseEntity<List<string>> { Status = "Error", Message = null };
        }
    }

    [HttpGet("select-account")]
    public async Task<ApiWrapperResponseEntity<int>> SelectAccountIdAsync(CancellationToken token)
    {
        using var monitor = new JaegerMonitor();
        try
        {
            WebErrorLog.Instance.Information("SelectAccountIdAsync called");
            var lst = await SmsOutBox.SelectAccountIdAsync(connectionString, token).ConfigureAwait(false);
            return new ApiWrapperResponseEntity<int> { Status = "Success", Message = lst };
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            // As with CountAsync, 0 is the error value, so Status must be checked to tell it from
            // a real result.
            return new ApiWrapperResponseEntity<int> { Status = "Error", Message = 0 };
        }
    }
}
