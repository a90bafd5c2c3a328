/*
 * Exposes one versioned GET endpoint that runs Demo.CheckLockAsync with the caller's version,
 * package and ignoreHttpExceptions flag, then converts the result with GetWebResponseModel.
 */
using Asp.Versioning;

using Microsoft.AspNetCore.Mvc;

using FenviRel.Business;

using PacketParser.DepartmentApiModel;
using PacketParser.Entities;
using PacketParser.Utility.Extensions;

namespace FenviRel.Controllers
{
    [ApiController]
    [ApiVersion("1.0")]
    [Route("api/v{version:apiVersion}/[controller]")]
    public class DemoController : ControllerBase
    {
        [HttpGet("checklock")]
        public async Task<WebResponseModel<string>> CheckLockAsync([FromQuery] string version, [FromQuery] Package package, [FromQuery] bool ignoreHttpExceptions, CancellationToken token)
        {
            try
            {
                WebErrorLog.Instance.Information($"{nameof(CheckLockAsync)} called");
                var response = await Demo.CheckLockAsync(version, package, ignoreHttpExceptions, token).ConfigureAwait(false);
                return response.GetWebResponseModel();
            }
            catch(OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
    }
}
