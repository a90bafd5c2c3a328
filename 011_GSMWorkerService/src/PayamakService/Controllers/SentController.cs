/*
 * Exposes sent-SMS records over HTTP by handing each request to the static SmsSent business
 * methods and wrapping what they return in an ApiWrapperResponseEntity. Every action follows the
 * same path: create a JaegerMonitor, log the call name through Instance.Information, await SmsSent
 * with the connection string taken at construction, then build a "Success" wrapper. Any exception
 * is passed to Instance.StartLog and becomes an "Error" wrapper, so failures still arrive as a
 * normal 200 response rather than an HTTP error status. The monitor is disposed in finally on both
 * paths.
 */
using Asp.Versioning;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using PacketParser.Entities;
using static PacketParser.Entities.WebErrorLog;
using PayamakDalCore.Business;
using System.Net.Http;
using PacketParser.Payamak.Entities;



namespace PayamakService.Controllers;

[ApiController]
[ApiVersion("1.0")]
[Route("api/v{version:apiVersion}/sent")]
public class SentController : ControllerBase
{

    /// <summary>
    /// Read once per controller instance. Every SmsSent call receives it, so all actions query the
    /// same database.
    /// </summary>
    private readonly string connectionString;
    /// <summary>
    /// ConnectionStringOptions must be resolvable from dependency injection, or the controller
    /// cannot be constructed.
    /// </summary>
    public SentController(ConnectionStringOptions conProvider)
    {
        connectionString = conProvider.Default;
    }


    /// <summary>
    /// "{id}" has no route constraint, but literal segments such as "list", "search" and "count"
    /// take precedence, so those paths never reach this action. A non-integer id such as "abc"
    /// fails model binding, and ApiController answers with an automatic 400.
    /// </summary>
    [HttpGet("{id}")]
    public async Task<PacketParser.Attendance.Entities.ApiWrapperResponseEntity<BaseSmsSent>> GetAsync(int id)
    {

        JaegerMonitor jaegerMonitor = new JaegerMonitor();
        // No cancellation token reaches SmsSent here, so a client disconnect does not stop the
        // lookup.
        try
        {
            Instance.Information("GetAsync called");
            var result = await SmsSent.GetAsync(connectionString, id).ConfigureAwait(false);
            return new PacketParser.Attendance.Entities.ApiWrapperResponseEntity<BaseSmsSent> { Status = "Success", Message = result };
        }
        catch (Exception ex)
        {
            Instance.StartLog(ex);
            // Error and a not-found result may both carry a null Message, so callers should check
            // Status to tell them apart.
            return new PacketParser.Attendance.Entities.ApiWrapperResponseEntity<BaseSmsSent> { Status = "Error", Message = null };
        }
        finally
        {
            // Runs after either return path, so the monitor is disposed whether the call succeeded
            // or failed.
            jaegerMonitor.Dispose();
        }
    }

    [HttpGet("list")]
    public async Task<PacketParser.Attendance.Entities.ApiWrapperResponseEntity<List<BaseSmsSent>>> GetAllAsync()
    {

        JaegerMonitor jaegerMonitor = new JaegerMonitor();
        try
        {
            Instance.Information("GetAllAsync called");
            var result = await SmsSent.GetAllAsync(connectionString).ConfigureAwait(false);
            return new PacketParser.Attendance.Entities.ApiWrapperResponseEntity<List<BaseSmsSent>> { Status = "Success", Message = result };
        }
        catch (Exception ex)
        {
            Instance.StartLog(ex);
            return new PacketParser.Attendance.Entities.ApiWrapperResponseEntity<List<BaseSmsSent>> { Status = "Error", Message = null };
        }
        finally
        {
            jaegerMonitor.Dispose();
        }
    }

    /// <summary>
    /// The keys are short values and the counts are long values, exactly as
    /// SmsSent.GetAllCountDeliverStatus returns them. The controller does not reshape them.
    /// </summary>
    [HttpGet("delivery-stats")]
    public async Task<PacketParser.Attendance.Entities.ApiWrapperResponseEntity<Dictionary<short, long>>> GetAllCountDeliverStatus(CancellationToken token)
{
    JaegerMonitor jaegerMonitor = new JaegerMonitor();
    try
    {
        Instance.Information("GetAllCountDeliverStatus called");
        // The request's cancellation token is forwarded. If the client aborts, the resulting
        // OperationCanceledException is caught below and turned into an Error wrapper.
        var result = await SmsSent.GetAllCountDeliverStatus(connectionString, token).ConfigureAwait(false);
        return new PacketParser.Attendance.Entities.ApiWrapperResponseEntity<Dictionary<short, long>> { Status = "Success", Message = result };
    }
    catch (Exception ex)
    {
        Instance.StartLog(ex);
        return new PacketParser.Attendance.Entities.ApiWrapperResponseEntity<Dictionary<short, long>> { Status = "Error", Message = null };
    }
    finally
    {
        jaegerMonitor.Dispose();
    }
}

    /// <summary>
    /// deliverySt, date1 and date2 are nullable, so the query string may leave them out. Every
    /// filter is passed through unchanged to the matching SmsSent.GetAllAsync overload.
    /// </summary>
    [HttpGet("search")]
    public async Task<PacketParser.Attendance.Entities.ApiWrapperResponseEntity<List<BaseSmsSent>>> GetAllAsyncWithNumber([FromQuery] string number, [FromQuery] PacketParser.Entities.DeliveryStatus? deliverySt, [FromQuery] string message, [FromQuery] string senderNumber, [FromQuery] DateTime? date1, [FromQuery] DateTime? date2, CancellationToken token)
    {

        JaegerMonitor jaegerMonitor = new JaegerMonitor();
        try
        {
            Instance.Information("GetAllAsyncWithNumber called");
            var result = await SmsSent.GetAllAsync(connectionString, number, deliverySt, message, senderNumber, date1, date2, token).ConfigureAwait(false);
            return new PacketParser.Attendance.Entities.ApiWrapperResponseEntity<List<BaseSmsSent>> { Status = "Success", Message = result };
        }
        catch (Exception ex)
        {
            Instance.StartLog(ex);
            return new PacketParser.Attendance.Entities.ApiWrapperResponseEntity<List<BaseSmsSent>> { Status = "Error", Message = null };
        }
        finally
        {
            jaegerMonitor.Dispose();
        }
    }

    /// <summary>
    /// Status "Success" here means SmsSent.SaveAsync reported no error; Message carries whatever
    /// ErrorMessage the result holds.
    /// </summary>
    [HttpPost]
    public async Task<PacketParser.Attendance.Entities.ApiWrapperResponseEntity<string>> SaveAsync([FromBody] BaseSmsSent item, CancellationToken token)
    {

        JaegerMonitor jaegerMonitor = new JaegerMonitor();
        try
        {
            Instance.Information("SaveAsync called");
            var result = await SmsSent.SaveAsync(connectionString, item, token).ConfigureAwait(false);
            // For example, a null or empty ErrorMessage yields Status "Success" with that same
            // empty Message. Any text yields "Error" with the text.
            return new PacketParser.Attendance.Entities.ApiWrapperResponseEntity<string> { Status = string.IsNullOrEmpty(result.ErrorMessage) ? "Success" : "Error", Message = result.ErrorMessage };
        }
        catch (Exception ex)
        {
            Instance.StartLog(ex);
            // Unlike the read actions, the exception text itself is sent back in Message.
            return new PacketParser.Attendance.Entities.ApiWrapperResponseEntity<string> { Status = "Error", Message = ex.Message };
        }
        finally
        {
            jaegerMonitor.Dispose();
        }
    }


    /// <summary>
    /// DELETE with a JSON body of int ids; as with SaveAsync, "Success" means no error and
    /// Message carries the result's ErrorMessage.
    /// </summary>
    [HttpDelete("list")]
    public async Task<PacketParser.Attendance.Entities.ApiWrapperResponseEntity<string>> DeleteListAsync([FromBody] List<int> list, CancellationToken token)
    {
        JaegerMonitor jaegerMonitor = new JaegerMonitor();
        try
        {
            Instance.Information("DeleteListAsync called");
            var result = await SmsSent.DeleteListAsync(connectionString, list, token).ConfigureAwait(false);
            return new PacketParser.Attendance.Entities.ApiWrapperResponseEntity<string> { Status = string.IsNullOrEmpty(result.ErrorMessage) ? "Success" : "Error", Message = result.ErrorMessage };
        }
        catch (Exception ex)
        {
            Instance.StartLog(ex);
            return new PacketParser.Attendance.Entities.ApiWrapperResponseEntity<string> { Status = "Error", Message = ex.Message };
        }
        finally
        {
            jaegerMonitor.Dispose();
        }
    }

    [HttpGet("count")]
    public async Task<PacketParser.Attendance.Entities.ApiWrapperResponseEntity<int>> CountAsync()
    {
        JaegerMonitor jaegerMonitor = new JaegerMonitor();
        try
        {
            Instance.Information("CountAsync called");
            var result = await SmsSent.CountAsync(connectionString).ConfigureAwait(false);
            // The error path also returns Message 0, so a genuine zero count is distinguishable
            // only by Status.
            return new PacketParser.Attendance.Entities.ApiWrapperResponseEntity<int> { Status = "Success", Message = result };
        }
        catch (Exception ex)
        {
            Instance.StartLog(ex);
            return new PacketParser.Attendance.Entities.ApiWrapperResponseEntity<int> { Status = "Error", Message = 0 };
        }
        finally
        {
            jaegerMonitor.Dispose();
        }
    }

    /// <summary>
    /// "count/{senderNumber}" has two segments, so it never collides with the single-segment
    /// "count" route.
    /// </summary>
    [HttpGet("count/{senderNumber}")]
    public async Task<PacketParser.Attendance.Entities.ApiWrapperResponseEntity<int>> CountSentTodayMessagesAsync(string senderNumber, CancellationToken token)
    {
        JaegerMonitor jaegerMonitor = new JaegerMonitor();
        try
        {
            Instance.Information("CountSentTodayMessagesAsync called");
            // Only the sender number and token are passed. Which day counts as "today" is decided
            // inside SmsSent.CountSentTodayMessagesAsync.
            var result = await SmsSent.CountSentTodayMessagesAsync(connectionString, senderNumber, token).ConfigureAwait(false);
            return new PacketParser.Attendance.Entities.ApiWrapperResponseEntity<int> { Status = "Success", Message = result };
        }
        catch (Exception ex)
        {
            Instance.StartLog(ex);
            return new PacketParser.Attendance.Entities.ApiWrapperResponseEntity<int> { Status = "Error", Message = 0 };
        }
        finally
        {
            jaegerMonitor.Dispose();
        }
    }

    [HttpGet("referenced-ids/{accid}/{count}")]
    public async Task<PacketParser.Attendance.Entities.ApiWrapperResponseEntity<List<long>>> GetReferencedIdsAsync(int accid, int count)
    {
        JaegerMonitor jaegerMonitor = new JaegerMonitor();
        try
        {
            Instance.Information("GetReferencedIdsAsync called");
                
            // HttpContext.RequestAborted is the same token that a bound CancellationToken
            // parameter would receive. Cancellation still stops the query and ends in the Error
            // branch.
            var result = await SmsSent.GetRefrensedIdsAsync(connectionString, accid, count, HttpContext.RequestAborted).ConfigureAwait(false);
            return new PacketParser.Attendance.Entities.ApiWrapperResponseEntity<List<long>> { Status = "Success", Message = result };
        }
        catch (Exception ex)
        {
            Instance.StartLog(ex);
            return new PacketParser.Attendance.Entities.ApiWrapperResponseEntity<List<long>> { Status = "Error", Message = null };
        }
        finally
        {
            jaegerMonitor.Dispose();
        }
    }

    /// <summary>
    /// The guid constraint means a segment that is not a GUID, such as "list/abc", matches no route
    /// and returns 404 instead of reaching this action.
    /// </summary>
    [HttpGet("list/{refrenceGuid:guid}")]
    public async Task<PacketParser.Attendance.Entities.ApiWrapperResponseEntity<List<BaseSmsSent>>> GetAllByRefrenceGuidAsync(Guid refrenceGuid)
    {
        JaegerMonitor jaegerMonitor = new JaegerMonitor();
        try
        {
            Instance.Information("GetAllByRefrenceGuidAsync called");
            // No cancellation token is forwarded, so an aborted request does not interrupt this
            // lookup.
            var result = await SmsSent.GetAllByRefrenceGuidAsync(connectionString, refrenceGuid).ConfigureAwait(false);
            return new PacketParser.Attendance.Entities.ApiWrapperResponseEntity<List<BaseSmsSent>> { Status = "Success", Message = result };
        }
        catch (Exception ex)
        {
            Instance.StartLog(ex);
            // Logging goes through the same Instance.StartLog call as every other action. The
            // wrapper again carries a null Message, so only Status signals the failure.
            return new PacketParser.Attendance.Entities.ApiWrapperResponseEntity<List<BaseSmsSent>> { Status = "Error", Message = null };
        }
        finally
        {
            jaegerMonitor.Dispose();
        }
    }
}
