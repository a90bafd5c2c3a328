/*
 * Answers GET requests on the versioned health route with the executing assembly's version and
 * Program.StartTimeUtc, and logs each call.
 */
using Asp.Versioning;

using Microsoft.AspNetCore.Mvc;

using PacketParser.Entities;
using PacketParser.Attendance.Entities;

using GSMWorkerService.Gsms.Commands;
using GSMWorkerService.DTO;
using LordaZo.DTO;

using System;
using PayamakDalCore.Business;
using PayamakDalCore.Mapper;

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
                WebErrorLog.Instance.Information("GetHealth called");
                var version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version?.ToString() ?? "0.0.0.0";
                return Ok(new { version, startedAtUtc = Program.StartTimeUtc });
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
    }
}
