/*
 * Admits network clients of a package against the seat count in the lock info. A client's first
 * check takes a seat if the package's client list is shorter than Net_Accounting, and is refused
 * otherwise. Later checks only refresh the client's last-seen time in the cache, whose stale
 * entries LkServerCacheCleanupService removes.
 */
using FenviRel.Business;
using FenviRel.Services;
using PacketParser.BusinessLayer.Models.LkService;
using PacketParser.DepartmentApiModel;
using PacketParser.Entities;
using PacketParser.Issabel;

namespace FenviRel.SignalRHub;

/// <summary>
/// /LkServerHub: the network seats of a package, as LkServerController's check-valid-client
/// admits them (the same cache and client lists).
/// </summary>
public class LkServerHub : BaseHub<BaseConnectionInfo>
{
    private readonly LkServerClientCache _cache;

    public LkServerHub(LkServerClientCache cache)
    {
        _cache = cache;
    }

    public async Task<WebResponseModel<clsLkError>> CheckValidLkClientAsync(string clientUniqueId, Package package, CancellationToken token)
    {
        using JaegerMonitor monitor = new JaegerMonitor();
        var res = new WebResponseModel<clsLkError>();
        // The answer starts as HasError true with error None. It is returned unchanged when
        // GetLkInfoAsync gives null, and also for a client already in the cache.
        res.Value = new clsLkError(true, LkClientServerErrors.None);
        try
        {
            var lk = await EnvironmentBusiness.GetLockInformationAsync(package, token).ConfigureAwait(false);
            var acc = await EnvironmentBusiness.GetLkInfoAsync().ConfigureAwait(false);
            if (acc is null)
                return res;

            // TryAdd succeeds only for a client not already cached, so only a new client is
            // counted against the seats.
            if (_cache.TryAdd(clientUniqueId, DateTime.UtcNow))
            {
                // Worked example with Net_Accounting 5: with 4 clients listed the client is added
                // as the fifth; with 5 listed it is refused.
                if (lk.ListOfClient.Count < acc.Net_Accounting)
                {
                    res.Value.HasError = false;
                    res.Value.Error = LkClientServerErrors.None;
                    await LkServerBusiness.AddClientAsync(clientUniqueId, package, token).ConfigureAwait(false);
                }
                else
                {
                    // The entry added just above is taken back out, so a refused client is checked
                    // again as new on its next call.
                    _cache.Remove(clientUniqueId, out _);
                    res.Value.HasError = true;
                    res.Value.Error = LkClientServerErrors.ClientListIsFull;
                    await LkServerBusiness.RemoveClientAsync(clientUniqueId, package, token).ConfigureAwait(false);
                }
            }
            else
            {
                // A known client only has its last-seen time moved forward, which keeps the
                // cleanup sweep from expiring it.
                _cache.Update(clientUniqueId, DateTime.UtcNow);
            }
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
