/*
 * Serves the lock information store to SignalR clients. Each method makes one EnvironmentBusiness
 * call through Business inside a JaegerMonitor scope and returns a response object instead of
 * throwing. Getters put the business result in Value. Setters return a ReturnedSaveFuncInfo that
 * carries only a caught exception. Failures are logged to WebErrorLog and added to the response.
 * Every method except GetLkInfoAsync and SetLkInfoAsync rethrows OperationCanceledException. When
 * a client leaves out the trailing token, TrailingTokenHubProtocol binds it as
 * CancellationToken.None.
 */
using PacketParser.BusinessLayer;
using PacketParser.DepartmentApiModel;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using PacketParser.Issabel;
using PacketParser.LkService;

namespace FenviRel.SignalRHub;

/// <summary>
/// /LkEnvironmentHub: the lock information store (EnvironmentBusiness), as LkEnvironmentController
/// serves it over REST.
/// </summary>
public class LkEnvironmentHub : BaseHub<BaseConnectionInfo>
{
    /// <summary>
    /// Returns true without doing any work, so a successful call shows only that the hub answered.
    /// </summary>
    public Task<bool> ShakingHandAsync() => Task.FromResult(true);

    /// <summary>
    /// The token is not passed on because GetLkInfoAsync takes none, so cancelling the call does
    /// not stop the read.
    /// </summary>
    public async Task<WebResponseModel<WebLkInfo>> GetLkInfoAsync(CancellationToken token)
    {
        using JaegerMonitor monitor = new JaegerMonitor();
        // The response is created before the try, so a response is still returned when the
        // business call throws.
        var res = new WebResponseModel<WebLkInfo>();
        try
        {
            res.Value = await Business.EnvironmentBusiness.GetLkInfoAsync().ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            // The exception is recorded in the response, and Value stays at its default, which is
            // null for WebLkInfo. Callers should check the errors before reading Value.
            res.AddReturnedValue(ex);
        }
        return res;
    }

    public async Task<ReturnedSaveFuncInfo> SetLkInfoAsync(WebLkInfo lk, CancellationToken token)
    {
        using JaegerMonitor monitor = new JaegerMonitor();
        var res = new ReturnedSaveFuncInfo();
        try
        {
            // SetLkInfo is synchronous, so it runs on the thread pool. The token only keeps it
            // from starting. A token that is already cancelled makes Task.Run's task cancelled,
            // and because this method has no OperationCanceledException clause, that is logged and
            // returned as an error.
            await Task.Run(() => Business.EnvironmentBusiness.SetLkInfo(lk), token).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            res.AddReturnedValue(ex);
        }
        return res;
    }

    public async Task<WebResponseModel<long>> GetLkSerialAsync(CancellationToken token)
    {
        using JaegerMonitor monitor = new JaegerMonitor();
        var res = new WebResponseModel<long>();
        try
        {
            // OperationCanceledException is rethrown before the general catch, so a cancellation
            // leaves the hub method as an exception instead of being logged and turned into an
            // error result.
            res.Value = await Business.EnvironmentBusiness.GetLkSerialAsync(token).ConfigureAwait(false);
        }
        catch (OperationCanceledException) { throw; }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            res.AddReturnedValue(ex);
        }
        return res;
    }

    public async Task<ReturnedSaveFuncInfo> SetLkSerialAsync(long value, CancellationToken token)
    {
        using JaegerMonitor monitor = new JaegerMonitor();
        var res = new ReturnedSaveFuncInfo();
        try
        {
            // Nothing from the business call is copied into res, so on success it comes back
            // empty.
            await Business.EnvironmentBusiness.SetLkSerialAsync(value, token).ConfigureAwait(false);
        }
        catch (OperationCanceledException) { throw; }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            res.AddReturnedValue(ex);
        }
        return res;
    }

    public async Task<WebResponseModel<LockInformation>> GetLockInformationAsync(Package package, CancellationToken token)
    {
        using JaegerMonitor monitor = new JaegerMonitor();
        var res = new WebResponseModel<LockInformation>();
        try
        {
            // The package decides which lock information is read. Value is left null when the call
            // fails.
            res.Value = await Business.EnvironmentBusiness.GetLockInformationAsync(package, token).ConfigureAwait(false);
        }
        catch (OperationCanceledException) { throw; }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            res.AddReturnedValue(ex);
        }
        return res;
    }

    public async Task<ReturnedSaveFuncInfo> SetLockInformationAsync(LockInformation lk, Package package, CancellationToken token)
    {
        using JaegerMonitor monitor = new JaegerMonitor();
        var res = new ReturnedSaveFuncInfo();
        try
        {
            // Both the lock information and the package go to the business layer as received;
            // neither is checked here.
            await Business.EnvironmentBusiness.SetLockInformationAsync(lk, package, token).ConfigureAwait(false);
        }
        catch (OperationCanceledException) { throw; }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            res.AddReturnedValue(ex);
        }
        return res;
    }

    public async Task<ReturnedSaveFuncInfo> CleanActivationCodesAsync(Package package, CancellationToken token)
    {
        using JaegerMonitor monitor = new JaegerMonitor();
        var res = new ReturnedSaveFuncInfo();
        try
        {
            await Business.EnvironmentBusiness.CleanActivationCodesAsync(package, token).ConfigureAwait(false);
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
    /// Differs from SetLkSerialAsync by passing the package to EnvironmentBusiness along with the
    /// value.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> SetSerialNumberAsync(long value, Package package, CancellationToken token)
    {
        using JaegerMonitor monitor = new JaegerMonitor();
        var res = new ReturnedSaveFuncInfo();
        try
        {
            await Business.EnvironmentBusiness.SetSerialNumberAsync(value, package, token).ConfigureAwait(false);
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
