/*
 * Exposes the locker API over HTTP under the route Lock. Each action passes to ILockV2Service or,
 * for client answers, ITaskServices, and what comes back is wrapped with
 * ResponseHelper.ToApiResponse. Actions whose service result reports HasError return 400 with the
 * unwrapped response instead. The caller's identity is looked up per request through
 * IHttpContextService. Every action except HelloWorld and ReceiveMessageResponse carries
 * AllowAnonymous, so only those two fall under whatever authorization the application configures.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using FenviRel.Helpers;
using FenviRel.LockV2.Services;
using PacketParser.DepartmentApiModel.LockModels;
using PacketParser.Entities.LockModels;
using static PacketParser.DepartmentApiModel.LockModels.ApiDataModels;

namespace FenviRel.LockV2.API;

/// <summary>
/// 鎖定器API
/// </summary>
/// <param name="lockV2Service"></param>
/// <param name="taskServices"></param>
[ApiController]
[Route("[controller]")]
public partial class LockController(ILockV2Service lockV2Service, ITaskServices taskServices) : ControllerBase
{
    /// <summary>
    /// Primary-constructor parameters are captured in readonly fields so every action uses the
    /// instances injected for this controller.
    /// </summary>
    private readonly ILockV2Service _lockV2Service = lockV2Service;
    private readonly ITaskServices _taskServices = taskServices;

    #region Http
    /// <summary>
    /// 取全部鎖定器
    /// </summary>
    /// <returns></returns>
    [AllowAnonymous]
    [HttpGet("LockerLinks")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    public IActionResult LockerLinks()
    {
        // Query actions like this one have no error branch: the service result is wrapped and
        // returned as 200 whatever it holds.
        var result = _lockV2Service.GetLockerLinks();
        return Ok(ResponseHelper.ToApiResponse(result));
    }

    #region 辨識
    [AllowAnonymous]
    [HttpPost("MagnetronRecognitionOrder")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    public async Task<IActionResult> MagnetronRecognitionOrder(CanRecognizeModel command)
    {
        // The command is forwarded as received, with no validation in the controller; checks and
        // refusals happen in the service.
        var response = await _lockV2Service.MagnetronRecognitionOrder(command);
        if (response.HasError)
        {
            // The 400 body is the raw service response, not passed through ToApiResponse, so
            // clients see a different shape on failure than on success.
            return BadRequest(response);
        }
        return Ok(ResponseHelper.ToApiResponse(response));
    }
    #endregion

    #region 強制解除
    [AllowAnonymous]
    [HttpPost("ForceUnLock")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    public async Task<IActionResult> ForceUnLock(ForceUnLockCommand command)
    {
        // Resolved from the request's services at call time rather than injected, so the lookup is
        // made within the current request.
        var fromServices = HttpContext.RequestServices.GetRequiredService<IHttpContextService>();
        var clientInfo = fromServices.GetUserInformation();
        var response = await _lockV2Service.ForceUnLock(command, clientInfo);
        if (response.HasError)
        {
            return BadRequest(response);
        }
        return Ok(ResponseHelper.ToApiResponse(response));
    }

    [AllowAnonymous]
    [HttpGet("GetForceUnLockCommandShowNames")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    public IActionResult GetForceUnLockCommandShowNames()
    {
        var response = _lockV2Service.GetForceUnLockCommandShowNames();
        return Ok(ResponseHelper.ToApiResponse(response));
    }

    /// <summary>
    /// The route is set explicitly, so renaming the method does not move the endpoint, while
    /// editing the route string changes the URL callers use.
    /// </summary>
    [AllowAnonymous]
    [HttpGet("GetForceUnLochStonOption")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    public IActionResult GetForceUnLochStonOption(string username, string lockerLinkName)
    {
        var result = _lockV2Service.GetForceUnLochStonOption(username, lockerLinkName);
        return Ok(ResponseHelper.ToApiResponse(result));
    }

    [AllowAnonymous]
    [HttpGet("GetForceOpenBuyfromOption")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    public IActionResult GetForceOpenBuyfromOption()
    {
        var response = _lockV2Service.GetForceOpenBuyfromOption();
        return Ok(ResponseHelper.ToApiResponse(response));
    }

    [AllowAnonymous]
    [HttpGet("GetForceOpenEnemyLockerLinkOption")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    public IActionResult GetForceOpenEnemyLockerLinkOption(string username, string buyfrom)
    {
        var result = _lockV2Service.GetForceOpenEnemyLockerLinkOption(username, buyfrom);
        return Ok(ResponseHelper.ToApiResponse(result));
    }

    /// <summary>
    /// center arrives as a request value bound to the ControlCenterType enum (Local or Remote).
    /// </summary>
    [AllowAnonymous]
    [HttpGet("GetForceOpenEnemyKeyNoOption")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    public IActionResult GetForceOpenEnemyKeyNoOption(string username, string buyfrom, string enemyLockerLinkName, ForceUnLockCommand.ControlCenterType center)
    {
        var result = _lockV2Service.GetForceOpenEnemyKeyNoOption(username, buyfrom, enemyLockerLinkName, center);
        return Ok(ResponseHelper.ToApiResponse(result));
    }
    #endregion

    /// <summary>
    /// 秘錄關閉
    /// </summary>
    /// <param name="command"></param>
    /// <returns></returns>
    [AllowAnonymous]
    [HttpPost("CabinetCloseNotify")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    public async Task<IActionResult> CabinetCloseNotify(CabinetCloseNotifyCommand command)
    {
        var response = await _lockV2Service.CabinetCloseNotify(command);
        if (response.HasError)
        {
            return BadRequest(response);
        }
        return Ok(ResponseHelper.ToApiResponse(response));
    }

    [HttpPost("HelloWorld")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    public IActionResult HelloWorld(string description)
    {
        // Returns the service's greeting; for example, description world gives Hello world, always
        // as 200.
        var result = _lockV2Service.HelloWorld(description);
        return Ok(ResponseHelper.ToApiResponse(result));
    }
    #endregion

    #region SignalR
    [HttpPost("ReceiveMessageResponse")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    public async Task<IActionResult> ReceiveMessageResponse(MessageCallbackCommand messageResponseCommand)
    {
        var fromServices = HttpContext.RequestServices.GetRequiredService<IHttpContextService>();
        var clientInfo = fromServices.GetUserInformation();
        // The answer goes to ITaskServices together with the caller's information; an answer the
        // service rejects comes back as 400.
        var response = await _taskServices.ReceiveMessageResponse(messageResponseCommand, clientInfo);
        if (response.HasError)
        {
            return BadRequest(response);
        }
        return Ok(ResponseHelper.ToApiResponse(response));
    }

    /// <summary>
    /// 通知Client-IsAlive
    /// </summary>
    /// <returns></returns>
    [AllowAnonymous]
    [HttpPost("IsAlive")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    public IActionResult IsAlive(string hello)
    {
        // Echoes hello back inside a 200 response, so a caller can check that the service is
        // reachable.
        var result = _lockV2Service.IsAlive(hello);
        return Ok(ResponseHelper.ToApiResponse(result));
    }
    #endregion
}
