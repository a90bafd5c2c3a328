/*
 * Exposes software-serial endpoints for the accounting and attendance products, each delegating to
 * SoftwareSerialManager. The read actions pass a version string and return the value field of the
 * manager's result as Message. The activation actions take the serial and activation code from the
 * route and return the package object that the manager produces. Every action logs on entry, wraps
 * its result with Status "Ok", and logs and rethrows any exception. No state is shared between
 * actions.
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
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace FenviRel.Controllers;

[ApiController]
[ApiVersion("1.0")]
[Route("api/v{version:apiVersion}/[controller]")]
public class SoftwareSerialController : ControllerBase
{
    [HttpGet("accounting")]
    public async Task<ApiWrapperResponseEntity<string>> GetSoftwareSerialAccountingAsync([FromQuery] string version, CancellationToken token)
    {

        try
        {
            WebErrorLog.Instance.Information("GetSoftwareSerialAccountingAsync called");
            // The version string comes from the query string; when it is omitted, the parameter
            // binds as null and is passed on as null.
            var res = await SoftwareSerialManager.GetSoftwareSerial_AccountingAsync(version, token).ConfigureAwait(false);
            return new ApiWrapperResponseEntity<string>
            {
                Status = "Ok",
                Message = res.value
            };
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
    }

    /// <summary>
    /// A request such as POST api/v1.0/SoftwareSerial/accounting/{serial}/{code} carries the serial
    /// and code in the path and a JSON array of PackageContainer in the body. All three reach the
    /// manager together, and the resulting AccountingPackageClass is returned.
    /// </summary>
    [HttpPost("accounting/{softwareSerial}/{activationCode}")]
    public async Task<ApiWrapperResponseEntity<AccountingPackageClass>> SetAccountingSoftwareSerialAsync([FromRoute] string softwareSerial, [FromRoute] string activationCode, [FromBody] List<PackageContainer> packages, CancellationToken token)
    {

        try
        {
            WebErrorLog.Instance.Information("SetAccountingSoftwareSerialAsync called");
            var res = await SoftwareSerialManager.SetAccountingSoftwareSerialAsync(softwareSerial, activationCode, packages, token).ConfigureAwait(false);
            return new ApiWrapperResponseEntity<AccountingPackageClass>
            {
                Status = "Ok",
                Message = res.value
            };
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
    }


    /// <summary>
    /// This is the attendance counterpart of the accounting read and calls
    /// GetSoftwareSerial_HozorAsync with the same version argument.
    /// </summary>
    [HttpGet("attendance")]
    public async Task<ApiWrapperResponseEntity<string>> GetSoftwareSerialAttendanceAsync([FromQuery] string version, CancellationToken token)
    {
        try
        {
            WebErrorLog.Instance.Information("GetSoftwareSerialAttendanceAsync called");
            var res = await SoftwareSerialManager.GetSoftwareSerial_HozorAsync(version, token).ConfigureAwait(false);
            return new ApiWrapperResponseEntity<string>
            {
                Status = "Ok",
                Message = res.value
            };
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
    }

    /// <summary>
    /// The two attendance set actions share a C# name, and routing tells them apart by segment
    /// count: attendance/X is handled here and attendance/X/Y by the next action. This one ignores
    /// any manager result and replies with a fixed text.
    /// </summary>
    [HttpGet("attendance/{softwareSerial}")]
    public async Task<ApiWrapperResponseEntity<string>> SetAttendanceSoftwareSerialAsync([FromRoute] string softwareSerial, CancellationToken token)
    {
        try
        {
            WebErrorLog.Instance.Information("SetAttendanceSoftwareSerialAsync called");
            await SoftwareSerialManager.SetSoftwareSerial_HozorAsync(softwareSerial, token).ConfigureAwait(false);
            return new ApiWrapperResponseEntity<string>
            {
                Status = "Ok",
                Message = "Attendance software serial set successfully."
            };
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
    }

    /// <summary>
    /// Unlike the accounting activation, this action takes no package list in the body, and it
    /// returns the AttendancePackageClass found in the manager result's value field.
    /// </summary>
    [HttpGet("attendance/{softwareSerial}/{activationCode}")]
    public async Task<ApiWrapperResponseEntity<AttendancePackageClass>> SetAttendanceSoftwareSerialAsync([FromRoute] string softwareSerial, [FromRoute] string activationCode, CancellationToken token)
    {
        try
        {
            WebErrorLog.Instance.Information("SetAttendanceSoftwareSerialAsync called");
            var res = await SoftwareSerialManager.SetAttendanceSoftwareSerialAsync(softwareSerial, activationCode, token).ConfigureAwait(false);
            return new ApiWrapperResponseEntity<AttendancePackageClass>
            {
                Status = "Ok",
                Message = res.value
            };
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
    }

}
