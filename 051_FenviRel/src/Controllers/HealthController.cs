/*
 * Reports the running assembly's version and Program.StartTimeUtc as a small JSON object on a
 * versioned GET endpoint, so callers can check that the service responds.
 */
using Asp.Versioning;

using Microsoft.AspNetCore.Mvc;

using FenviRel.Business;

using PacketParser.Entities;

namespace FenviRel.Controllers
{
    [ApiController]
    [ApiVersion("1.0")]
    [Route("api/v{version:apiVersion}/[controller]")]
    public class HealthController : ControllerBase
    {
        [HttpGet]
        public IActionResult GetHealth()
        {
            try
            {
                WebErrorLog.Instance.Information($"{nameof(GetHealth)} called");
                var version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version?.ToString() ?? "0.0.0.0";

                // The anonymous type serializes with the property names version and startUpTime.
                return Ok(new { version, startUpTime = Program.StartTimeUtc });
            }
            catch (OperationCanceledException)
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
