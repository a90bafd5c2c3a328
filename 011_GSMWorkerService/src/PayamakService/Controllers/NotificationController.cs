/*
 * Accepts a posted BaseSmsNotification on the versioned notification route and, whatever the body
 * holds, answers with a wrapper whose Status is "Error" and whose Message is null.
 */
using Asp.Versioning;

using Microsoft.AspNetCore.Mvc;

using PacketParser.Attendance.Entities;
using PacketParser.Entities;
using PacketParser.Payamak.Entities;

namespace PayamakService.Controllers;

[ApiController]
[ApiVersion("1.0")]
[Route("api/v{version:apiVersion}/notification")]
public class NotificationController : ControllerBase
{
    [HttpPost]
    //Api Notify متد برای دریافت نوتیف ها از سمت 
    public ApiWrapperResponseEntity<BaseSmsNotification> GetNotif(
        [FromBody] BaseSmsNotification notification)
    {
        using var monitor = new JaegerMonitor();
        return new ApiWrapperResponseEntity<BaseSmsNotification>
        {
            Status = "Error",
            Message = null
        };
    }
}
