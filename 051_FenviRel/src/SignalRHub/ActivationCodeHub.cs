/*
 * Serves activation-code requests over a hub. Each public method forwards its arguments to one
 * static ActivationCodeClass generator and wraps the resulting string in a WebResponseModel. Every
 * method has the same shape: open a JaegerMonitor scope, create an empty response, call the
 * generator inside try, and on an exception log it with StartLog. All but ReturnActiveCodeAsync
 * also attach the exception to the response through AddReturnedValue, so a failure reaches the
 * caller as a returned response rather than a thrown hub error. Most methods run synchronously and
 * return an already completed task, while the level 4 and 5 attendance methods await an
 * asynchronous generator.
 */
using FenviRel.Business;
using PacketParser.DepartmentApiModel;
using PacketParser.Entities;
using JALLEDEX;
using PacketParser.Issabel;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FenviRel.SignalRHub;

/// <summary>
/// Derives from BaseHub with BaseConnectionInfo as its connection type and declares no fields, so
/// calls share no state through this class.
/// </summary>
public class ActivationCodeHub : BaseHub<BaseConnectionInfo>
{
    #region Activation
    /// <summary>
    /// سریالهای فعالسازی آفلاین را برمی گرداند
    /// </summary>
    public Task<WebResponseModel<string>> ReturnActiveCodeAsync(string activationCode, CancellationToken token)
    {
        // Declared with using var, so the monitor is disposed only when the method returns, after
        // the generator call and any catch handling have run.
        using var v = new PacketParser.Entities.JaegerMonitor();

        // Created before the try block so there is always a response to return, even when the
        // generator throws.
        var r = new WebResponseModel<string>();

        try
        {
            // If the generator throws, Value is never assigned and the catch below only logs. The
            // caller then gets a response with no value and, unlike every other method here, no
            // error entry.
            r.Value = ActivationCodeClass.ReturnActiveCode(activationCode);
        }
        catch (Exception ex)
        {
            ex.StartLog();
        }

        // Task.FromResult wraps the response that has already been computed, so nothing runs
        // asynchronously.
        return Task.FromResult(r);
    }
    #endregion

    #region Aacounting
    /// <summary>
    /// کد فعالسازی حسابدار
    /// </summary>
    public Task<WebResponseModel<string>> GetAccountingSadeActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
    {
        using var v = new PacketParser.Entities.JaegerMonitor();

        var r = new WebResponseModel<string>();

        try
        {
            // Each accounting variant below takes the same six business arguments and differs only
            // in which generator it calls.
            r.Value = ActivationCodeClass.GetActivationAccountingSade(softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate);
        }
        catch (Exception ex)
        {
            ex.StartLog();

            // Puts the exception on the response so the client can see the failure, while the
            // method itself still returns normally.
            r.AddReturnedValue(ex);
        }

        return Task.FromResult(r);
    }

    /// <summary>
    /// کد فعالسازی حسابدار
    /// </summary>
    public Task<WebResponseModel<string>> GetAccountingMotevasetActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
    {
        using var v = new PacketParser.Entities.JaegerMonitor();

        var r = new WebResponseModel<string>();

        try
        {
            r.Value = ActivationCodeClass.GetActivationAccountingMotevaset(softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate);
        }
        catch (Exception ex)
        {
            ex.StartLog();

            r.AddReturnedValue(ex);
        }

        return Task.FromResult(r);
    }

    /// <summary>
    /// کد فعالسازی حسابدار
    /// </summary>
    public Task<WebResponseModel<string>> GetAccountingPishrafteActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
    {
        using var v = new PacketParser.Entities.JaegerMonitor();

        var r = new WebResponseModel<string>();

        try
        {
            // The argument order differs from the sibling accounting generators: expiredDate comes
            // third here, before accountingPack, days and clientNetNumber.
            r.Value = ActivationCodeClass.GetActivationAccountingPishrafte(softwareSerial, lkSerial, expiredDate, accountingPack, days, clientNetNumber);
        }
        catch (Exception ex)
        {
            ex.StartLog();

            r.AddReturnedValue(ex);
        }

        return Task.FromResult(r);
    }

    /// <summary>
    /// کد فعالسازی حسابدار
    /// </summary>
    public Task<WebResponseModel<string>> GetAccountingJameActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
    {
        using var v = new PacketParser.Entities.JaegerMonitor();

        var r = new WebResponseModel<string>();

        try
        {
            r.Value = ActivationCodeClass.GetActivationAccountingJame(softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate);
        }
        catch (Exception ex)
        {
            ex.StartLog();

            r.AddReturnedValue(ex);
        }

        return Task.FromResult(r);
    }

    /// <summary>
    /// کد فعالسازی حسابدار
    /// </summary>
    public Task<WebResponseModel<string>> GetAccountingSpecialActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
    {
        using var v = new PacketParser.Entities.JaegerMonitor();

        var r = new WebResponseModel<string>();

        try
        {
            r.Value = ActivationCodeClass.GetActivationAccountingSpecial(softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate);
        }
        catch (Exception ex)
        {
            ex.StartLog();

            r.AddReturnedValue(ex);
        }

        return Task.FromResult(r);
    }
    #endregion 

    #region Tamdid
    /// <summary>
    /// کد فعالسازی حسابدار
    /// </summary>
    public Task<WebResponseModel<string>> GetTamdidActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
    {
        using var v = new PacketParser.Entities.JaegerMonitor();

        var r = new WebResponseModel<string>();

        try
        {
            // Uses the same parameter list as the accounting methods, but calls the Tamdid
            // generator.
            r.Value = ActivationCodeClass.GetActivationTamdid(softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate);
        }
        catch (Exception ex)
        {
            ex.StartLog();

            r.AddReturnedValue(ex);
        }

        return Task.FromResult(r);
    }
    #endregion

    #region Attendance
    /// <summary>
    /// کد فعالسازی حضور و غیاب
    /// </summary>
    public Task<WebResponseModel<string>> GetAttendanceActivationCodeAsync(short level, string softwareSerial, short devaiceCount, string lkSerial, HozoorPackage pack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
    {
        using var v = new PacketParser.Entities.JaegerMonitor();

        var r = new WebResponseModel<string>();

        try
        {
            // level and devaiceCount are forwarded without any validation here, so any range rules
            // for them are enforced only inside the generator.
            r.Value = ActivationCodeClass.GetAttendanceActivationCode(level, softwareSerial, devaiceCount, lkSerial, pack, days, clientNetNumber, expiredDate);
        }
        catch (Exception ex)
        {
            ex.StartLog();

            r.AddReturnedValue(ex);
        }

        return Task.FromResult(r);
    }

    /// <summary>
    /// سریالهای فعالسازی شناسه گیری و کارت پانچ را برمی گرداند
    /// </summary>
    public Task<WebResponseModel<string>> GetCallerIdActivationCodeAsync(string softwareSerial, string lkSerial, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
    {
        using var v = new PacketParser.Entities.JaegerMonitor();

        var r = new WebResponseModel<string>();

        try
        {
            // This method always passes AccountingPackage.General, so clients cannot pick a
            // package for caller-id codes. As in the Pishrafte call, expiredDate comes before the
            // package argument.
            r.Value = ActivationCodeClass.GetActivationCallerId(softwareSerial, lkSerial, expiredDate, AccountingPackage.General, days, clientNetNumber);
        }
        catch (Exception ex)
        {
            ex.StartLog();

            r.AddReturnedValue(ex);
        }

        return Task.FromResult(r);
    }
    #endregion

    #region Attendanc
    /// <summary>
    /// Levels 1 to 3 share one signature and differ only in which generator they call. Levels 4 and
    /// 5 add extraDeviceCount and run asynchronously.
    /// </summary>
    public Task<WebResponseModel<string>> GetActivationAttendanceLevel1(string softwareSerial, string lkSerial, HozoorPackage package, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
    {
        using var v = new PacketParser.Entities.JaegerMonitor();

        var r = new WebResponseModel<string>();

        try
        {
            r.Value = ActivationCodeClass.GetActivationAttendanceLevel1(softwareSerial, lkSerial, package, days, clientNetNumber, expiredDate);
        }
        catch (Exception ex)
        {
            ex.StartLog();

            r.AddReturnedValue(ex);
        }

        return Task.FromResult(r);
    }

    public Task<WebResponseModel<string>> GetActivationAttendanceLevel2(string softwareSerial, string lkSerial, HozoorPackage package, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
    {
        using var v = new PacketParser.Entities.JaegerMonitor();

        var r = new WebResponseModel<string>();

        try
        {
            r.Value = ActivationCodeClass.GetActivationAttendanceLevel2(softwareSerial, lkSerial, package, days, clientNetNumber, expiredDate);
        }
        catch (Exception ex)
        {
            ex.StartLog();

            r.AddReturnedValue(ex);
        }

        return Task.FromResult(r);
    }

    public Task<WebResponseModel<string>> GetActivationAttendanceLevel3(string softwareSerial, string lkSerial, HozoorPackage package, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
    {
        using var v = new PacketParser.Entities.JaegerMonitor();

        var r = new WebResponseModel<string>();

        try
        {
            r.Value = ActivationCodeClass.GetActivationAttendanceLevel3(softwareSerial, lkSerial, package, days, clientNetNumber, expiredDate);
        }
        catch (Exception ex)
        {
            ex.StartLog();

            r.AddReturnedValue(ex);
        }

        return Task.FromResult(r);
    }

    /// <summary>
    /// Because the generator is awaited, the JaegerMonitor scope stays open until the asynchronous
    /// work completes. The catch block also receives exceptions raised by the awaited task.
    /// </summary>
    public async Task<WebResponseModel<string>> GetActivationAttendanceLevel4(string softwareSerial, string lkSerial, short extraDeviceCount, HozoorPackage package, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
    {
        using var v = new PacketParser.Entities.JaegerMonitor();

        var res = new WebResponseModel<string>();

        try
        {
            // ConfigureAwait(false) lets the continuation that assigns Value run without the
            // captured synchronization context.
            res.Value = await ActivationCodeClass.GetActivationAttendanceLevel4Async(softwareSerial, lkSerial, extraDeviceCount, package, days, clientNetNumber, expiredDate).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            ex.StartLog();

            res.AddReturnedValue(ex);
        }

        // Generator exceptions are caught above, so the returned task completes with this response
        // instead of faulting.
        return res;
    }

    /// <summary>
    /// Identical to level 4 apart from calling the level 5 generator.
    /// </summary>
    public async Task<WebResponseModel<string>> GetActivationAttendanceLevel5(string softwareSerial, string lkSerial, short extraDeviceCount, HozoorPackage package, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
    {
        using var v = new PacketParser.Entities.JaegerMonitor();

        var res = new WebResponseModel<string>();

        try
        {
            res.Value = await ActivationCodeClass.GetActivationAttendanceLevel5Async(softwareSerial, lkSerial, extraDeviceCount, package, days, clientNetNumber, expiredDate).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            ex.StartLog();

            res.AddReturnedValue(ex);
        }

        return res;
    } 
    #endregion
}
