/*
 * Serves the software serial manager to SignalR clients, with each method calling one
 * SoftwareSerialManager operation inside a JaegerMonitor scope. Results that come back with a
 * value are converted by GetWebResponseModel, so the client gets the value and each error, warning
 * and information message. The Hozor setter instead passes its result to AddReturnedValue on a
 * ReturnedSaveFuncInfo. Exceptions other than cancellation are logged and added to the response,
 * and cancellation is rethrown.
 */
using PacketParser.BusinessLayer;
using PacketParser.DepartmentApiModel;
using PacketParser.Entities;
using PacketParser.Issabel;
using PacketParser.LkService;
using PacketParser.Utility.Extensions;

namespace FenviRel.SignalRHub;

/// <summary>
/// /SoftWareSerialManagerHub: the software serials and the codes entered for them
/// (SoftwareSerialManager), as SoftwareSerialController serves them over REST.
/// </summary>
public class SoftWareSerialManagerHub : BaseHub<BaseConnectionInfo>
{
    public async Task<WebResponseModel<string>> GetSoftwareSerialAccountingAsync(string version, CancellationToken token)
    {
        using JaegerMonitor monitor = new JaegerMonitor();
        // This response is used only when the call throws; on success it is replaced by the
        // converted result.
        var res = new WebResponseModel<string>();
        try
        {
            // Worked example: a result with value "X" and one warning becomes Value "X" with one
            // Result entry whose State is Warning.
            res = (await Business.SoftwareSerialManager.GetSoftwareSerial_AccountingAsync(version, token).ConfigureAwait(false)).GetWebResponseModel();
        }
        catch (OperationCanceledException) { throw; }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            // res is reassigned only after the business call completes, so a thrown exception
            // lands on the fresh response.
            res.AddReturnedValue(ex);
        }
        return res;
    }

    /// <summary>
    /// The version is passed through without checks here, the same as in the accounting form.
    /// </summary>
    public async Task<WebResponseModel<string>> GetSoftwareSerial_HozorAsync(string version, CancellationToken token)
    {
        using JaegerMonitor monitor = new JaegerMonitor();
        var res = new WebResponseModel<string>();
        try
        {
            res = (await Business.SoftwareSerialManager.GetSoftwareSerial_HozorAsync(version, token).ConfigureAwait(false)).GetWebResponseModel();
        }
        catch (OperationCanceledException) { throw; }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            res.AddReturnedValue(ex);
        }
        return res;
    }

    public async Task<ReturnedSaveFuncInfo> SetSoftwareSerialHozorAsync(string value, CancellationToken token)
    {
        using JaegerMonitor monitor = new JaegerMonitor();
        var res = new ReturnedSaveFuncInfo();
        try
        {
            // The business result goes to AddReturnedValue, so the hub always returns its own
            // ReturnedSaveFuncInfo instead of the one it got back.
            res.AddReturnedValue(await Business.SoftwareSerialManager.SetSoftwareSerial_HozorAsync(value, token).ConfigureAwait(false));
        }
        catch (OperationCanceledException) { throw; }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            res.AddReturnedValue(ex);
        }
        return res;
    }

    /// <summary>
    /// Unlike the other methods, this one has no Async suffix. SignalR invokes hub methods by name,
    /// so clients must use exactly this name.
    /// </summary>
    public async Task<WebResponseModel<AccountingPackageClass>> SetAccountingSoftwareSerial(string softwareSerial, string activationCode, List<PackageContainer> packages, CancellationToken token)
    {
        using JaegerMonitor monitor = new JaegerMonitor();
        var res = new WebResponseModel<AccountingPackageClass>();
        try
        {
            // The package list is handed to the business layer unchanged; the
            // AccountingPackageClass the client receives comes back as the result's value.
            res = (await Business.SoftwareSerialManager.SetAccountingSoftwareSerialAsync(softwareSerial, activationCode, packages, token).ConfigureAwait(false)).GetWebResponseModel();
        }
        catch (OperationCanceledException) { throw; }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            res.AddReturnedValue(ex);
        }
        return res;
    }

    public async Task<WebResponseModel<AttendancePackageClass>> SetAttendanceSoftwareSerialAsync(string softwareSerial, string activationCode, CancellationToken token)
    {
        using JaegerMonitor monitor = new JaegerMonitor();
        var res = new WebResponseModel<AttendancePackageClass>();
        try
        {
            // The same flow as the accounting form, but with no package list.
            res = (await Business.SoftwareSerialManager.SetAttendanceSoftwareSerialAsync(softwareSerial, activationCode, token).ConfigureAwait(false)).GetWebResponseModel();
        }
        catch (OperationCanceledException) { throw; }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            res.AddReturnedValue(ex);
        }
        return res;
    }
}
