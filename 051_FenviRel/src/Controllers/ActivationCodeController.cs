using Asp.Versioning;
using Microsoft.AspNetCore.Mvc;
using FenviRel.Business;
using PacketParser.Attendance.Entities;
using PacketParser.Entities;
using JALLEDEX;

namespace FenviRel.Controllers;

[ApiController]
[ApiVersion("1.0")]
[Route("api/v{version:apiVersion}/[controller]")]
public class ActivationCodeController : ControllerBase
{
    [HttpGet("returnactivecode")]
    public ApiWrapperResponseEntity<string> ReturnActiveCode([FromQuery] string activationCode)
    {
        try
        {
            WebErrorLog.Instance.Information("ReturnActiveCode called", "", "ReturnActiveCode");
            var response = new ApiWrapperResponseEntity<string>
            {
                Message = ActivationCodeClass.ReturnActiveCode(activationCode),
                Status = "Ok"
            };
            return response;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex, memberName: "ReturnActiveCode");
            throw;
        }
    }

    [HttpGet("accounting-sade")]
    public ApiWrapperResponseEntity<string> GetAccountingSadeActivationCode([FromQuery] string softwareSerial,
        [FromQuery] string lkSerial,
        [FromQuery] AccountingPackage accountingPack,
        [FromQuery] short days,
        [FromQuery] short clientNetNumber,
        [FromQuery] DateTime expiredDate)
    {
        try
        {
            WebErrorLog.Instance.Information("GetAccountingSadeActivationCode called", "", "GetAccountingSadeActivationCode");
            var response = new ApiWrapperResponseEntity<string>
            {
                Message = ActivationCodeClass.GetActivationAccountingSade(softwareSerial, lkSerial,
                    accountingPack, days, clientNetNumber, expiredDate),
                Status = "Ok"
            };
            return response;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex, memberName: "GetAccountingSadeActivationCode");
            throw;
        }
    }

    [HttpGet("accounting-motevaset")]
    public ApiWrapperResponseEntity<string> GetAccountingMotevasetActivationCode([FromQuery] string softwareSerial,
        [FromQuery] string lkSerial,
        [FromQuery] AccountingPackage accountingPack,
        [FromQuery] short days,
        [FromQuery] short clientNetNumber,
        [FromQuery] DateTime expiredDate)
    {
        try
        {
            WebErrorLog.Instance.Information("GetAccountingMotevasetActivationCode called", "", "GetAccountingMotevasetActivationCode");
            var response = new ApiWrapperResponseEntity<string>
            {
                Message = ActivationCodeClass.GetActivationAccountingMotevaset(softwareSerial, lkSerial,
                    accountingPack, days, clientNetNumber, expiredDate),
                Status = "Ok"
            };
            return response;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex, memberName: "GetAccountingMotevasetActivationCode");
            throw;
        }
    }

    [HttpGet("accounting-pishrafte")]
    public ApiWrapperResponseEntity<string> GetAccountingPishrafteActivationCode([FromQuery] string softwareSerial,
        [FromQuery] string lkSerial,
        [FromQuery] AccountingPackage accountingPack,
        [FromQuery] short days,
        [FromQuery] short clientNetNumber,
        [FromQuery] DateTime expiredDate)
    {
        try
        {
            WebErrorLog.Instance.Information("GetAccountingPishrafteActivationCode called", "", "GetAccountingPishrafteActivationCode");
            var response = new ApiWrapperResponseEntity<string>
            {
                Message = ActivationCodeClass.GetActivationAccountingPishrafte(softwareSerial,
                    lkSerial, expiredDate, accountingPack, days, clientNetNumber),
                Status = "Ok"
            };
            return response;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex, memberName: "GetAccountingPishrafteActivationCode");
            throw;
        }
    }

    [HttpGet("accounting-jame")]
    public ApiWrapperResponseEntity<string> GetAccountingJameActivationCode([FromQuery] string softwareSerial,
        [FromQuery] string lkSerial,
        [FromQuery] AccountingPackage accountingPack,
        [FromQuery] short days,
        [FromQuery] short clientNetNumber,
        [FromQuery] DateTime expiredDate)
    {
        try
        {
            WebErrorLog.Instance.Information("GetAccountingJameActivationCode called", "", "GetAccountingJameActivationCode");
            var response = new ApiWrapperResponseEntity<string>
            {
                Message = ActivationCodeClass.GetActivationAccountingJame(softwareSerial, lkSerial,
                    accountingPack, days, clientNetNumber, expiredDate),
                Status = "Ok"
            };
            return response;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex, memberName: "GetAccountingJameActivationCode");
            throw;
        }
    }

    [HttpGet("accounting-Educational")]
    public ApiWrapperResponseEntity<string> GetAccountingEducationalActivationCode([FromQuery] string softwareSerial,
        [FromQuery] string lkSerial,
        [FromQuery] AccountingPackage accountingPack,
        [FromQuery] short days,
        [FromQuery] short clientNetNumber,
        [FromQuery] DateTime expiredDate)
    {
        try
        {
            WebErrorLog.Instance.Information("GetAccountingEducationalActivationCode called", "", "GetAccountingEducationalActivationCode");
            var response = new ApiWrapperResponseEntity<string>
            {
                Message = ActivationCodeClass.GetActivationAccountingEducational(softwareSerial,
                    lkSerial, accountingPack, days, clientNetNumber, expiredDate),
                Status = "Ok"
            };
            return response;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex, memberName: "GetAccountingEducationalActivationCode");
            throw;
        }
    }

    [HttpGet("accounting-special")]
    public ApiWrapperResponseEntity<string> GetAccountingSpecialActivationCode([FromQuery] string softwareSerial,
        [FromQuery] string lkSerial,
        [FromQuery] AccountingPackage accountingPack,
        [FromQuery] short days,
        [FromQuery] short clientNetNumber,
        [FromQuery] DateTime expiredDate)
    {
        try
        {
            WebErrorLog.Instance.Information("GetAccountingSpecialActivationCode called", "", "GetAccountingSpecialActivationCode");
            var response = new ApiWrapperResponseEntity<string>
            {
                Message = ActivationCodeClass.GetActivationAccountingSpecial(softwareSerial,
                    lkSerial, accountingPack, days, clientNetNumber, expiredDate),
                Status = "Ok"
            };
            return response;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex, memberName: "GetAccountingSpecialActivationCode");
            throw;
        }
    }

    [HttpGet("tamdid")]
    public ApiWrapperResponseEntity<string> GetTamdidActivationCode([FromQuery] string softwareSerial,
        [FromQuery] string lkSerial,
        [FromQuery] AccountingPackage accountingPack,
        [FromQuery] short days,
        [FromQuery] short clientNetNumber,
        [FromQuery] DateTime expiredDate)
    {
        try
        {
            WebErrorLog.Instance.Information("GetTamdidActivationCode called", "", "GetTamdidActivationCode");
            var response = new ApiWrapperResponseEntity<string>
            {
                Message = ActivationCodeClass.GetActivationTamdid(softwareSerial, lkSerial,
                    accountingPack, days, clientNetNumber, expiredDate),
                Status = "Ok"
            };
            return response;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex, memberName: "GetTamdidActivationCode");
            throw;
        }
    }

    [HttpGet("attendance")]
    public ApiWrapperResponseEntity<string> GetAttendanceActivationCode([FromQuery] short level,
        [FromQuery] string softwareSerial,
        [FromQuery] short deviceCount,
        [FromQuery] string lkSerial,
        [FromQuery] HozoorPackage pack,
        [FromQuery] short days,
        [FromQuery] short clientNetNumber,
        [FromQuery] DateTime expiredDate)
    {
        try
        {
            WebErrorLog.Instance.Information("GetAttendanceActivationCode called", "", "GetAttendanceActivationCode");
            var response = new ApiWrapperResponseEntity<string>
            {
                Message = ActivationCodeClass.GetAttendanceActivationCode(level, softwareSerial,
                    deviceCount, lkSerial, pack, days, clientNetNumber, expiredDate),
                Status = "Ok"
            };
            return response;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex, memberName: "GetAttendanceActivationCode");
            throw;
        }
    }

    [HttpGet("callerid")]
    public ApiWrapperResponseEntity<string> GetCallerIdActivationCode([FromQuery] string softwareSerial,
        [FromQuery] string lkSerial,
        [FromQuery] short days,
        [FromQuery] short clientNetNumber,
        [FromQuery] DateTime expiredDate)
    {
        try
        {
            WebErrorLog.Instance.Information("GetCallerIdActivationCode called", "", "GetCallerIdActivationCode");
            var response = new ApiWrapperResponseEntity<string>
            {
                Message = ActivationCodeClass.GetActivationCallerId(softwareSerial,
                    lkSerial, expiredDate, default(AccountingPackage), days, clientNetNumber),
                Status = "Ok"
            };
            return response;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex, memberName: "GetCallerIdActivationCode");
            throw;
        }
    }

    [HttpGet("attendance-level1")]
    public ApiWrapperResponseEntity<string> GetActivationAttendanceLevel1([FromQuery] string softwareSerial,
        [FromQuery] string lkSerial,
        [FromQuery] HozoorPackage package,
        [FromQuery] short days,
        [FromQuery] short clientNetNumber,
        [FromQuery] DateTime expiredDate)
    {
        try
        {
            WebErrorLog.Instance.Information("GetActivationAttendanceLevel1 called", "", "GetActivationAttendanceLevel1");
            var response = new ApiWrapperResponseEntity<string>
            {
                Message = ActivationCodeClass.GetActivationAttendanceLevel1(
                    softwareSerial, lkSerial, package, days, clientNetNumber, expiredDate),
                Status = "Ok"
            };
            return response;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex, memberName: "GetActivationAttendanceLevel1");
            throw;
        }
    }

    [HttpGet("attendance-level2")]
    public ApiWrapperResponseEntity<string> GetActivationAttendanceLevel2([FromQuery] string softwareSerial,
        [FromQuery] string lkSerial,
        [FromQuery] HozoorPackage package,
        [FromQuery] short days,
        [FromQuery] short clientNetNumber,
        [FromQuery] DateTime expiredDate)
    {
        try
        {
            WebErrorLog.Instance.Information("GetActivationAttendanceLevel2 called", "", "GetActivationAttendanceLevel2");
            var response = new ApiWrapperResponseEntity<string>
            {
                Message = ActivationCodeClass.GetActivationAttendanceLevel2(
                    softwareSerial, lkSerial, package, days, clientNetNumber, expiredDate),
                Status = "Ok"
            };
            return response;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex, memberName: "GetActivationAttendanceLevel2");
            throw;
        }
    }

    [HttpGet("attendance-level3")]
    public ApiWrapperResponseEntity<string> GetActivationAttendanceLevel3([FromQuery] string softwareSerial,
        [FromQuery] string lkSerial,
        [FromQuery] HozoorPackage package,
        [FromQuery] short days,
        [FromQuery] short clientNetNumber,
        [FromQuery] DateTime expiredDate)
    {
        try
        {
            WebErrorLog.Instance.Information("GetActivationAttendanceLevel3 called", "", "GetActivationAttendanceLevel3");
            var response = new ApiWrapperResponseEntity<string>
            {
                Message = ActivationCodeClass.GetActivationAttendanceLevel3(
                    softwareSerial, lkSerial, package, days, clientNetNumber, expiredDate),
                Status = "Ok"
            };
            return response;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex, memberName: "GetActivationAttendanceLevel3");
            throw;
        }
    }

    [HttpGet("attendance-level4")]
    public async Task<ApiWrapperResponseEntity<string>> GetActivationAttendanceLevel4([FromQuery] string softwareSerial,
        [FromQuery] string lkSerial,
        [FromQuery] short extraDeviceCount,
        [FromQuery] HozoorPackage package,
        [FromQuery] short days,
        [FromQuery] short clientNetNumber,
        [FromQuery] DateTime expiredDate)
    {
        try
        {
            WebErrorLog.Instance.Information("GetActivationAttendanceLevel4 called", "", "GetActivationAttendanceLevel4");
            var response = new ApiWrapperResponseEntity<string>
            {
                Message = await ActivationCodeClass.GetActivationAttendanceLevel4Async(
                    softwareSerial, lkSerial, extraDeviceCount, package, days, clientNetNumber, expiredDate).ConfigureAwait(false),
                Status = "Ok"
            };
            return response;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex, memberName: "GetActivationAttendanceLevel4");
            throw;
        }
    }

    [HttpGet("attendance-level5")]
    public async Task<ApiWrapperResponseEntity<string>> GetActivationAttendanceLevel5([FromQuery] string softwareSerial,
        [FromQuery] string lkSerial,
        [FromQuery] short extraDeviceCount,
        [FromQuery] HozoorPackage package,
        [FromQuery] short days,
        [FromQuery] short clientNetNumber,
        [FromQuery] DateTime expiredDate)
    {
        try
        {
            WebErrorLog.Instance.Information("GetActivationAttendanceLevel5 called", "", "GetActivationAttendanceLevel5");
            var response = new ApiWrapperResponseEntity<string>
            {
                Message = await ActivationCodeClass.GetActivationAttendanceLevel5Async(
                    softwareSerial, lkSerial, extraDeviceCount, package, days, clientNetNumber, expiredDate).ConfigureAwait(false),
                Status = "Ok"
            };
            return response;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex, memberName: "GetActivationAttendanceLevel5");
            throw;
        }
    }
}
