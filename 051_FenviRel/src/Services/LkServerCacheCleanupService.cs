/*
 * Runs a background loop that waits for the configured interval and then sweeps an
 * LkServerClientCache of last-seen UTC times. Each entry older than the timeout is removed, and
 * that client is taken out of every package's client list. LkServerHub adds and refreshes entries
 * in an LkServerClientCache. Host shutdown ends the loop; any other failure is logged and the loop
 * goes on.
 */
using FenviRel.Business;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;
using PacketParser.Entities;

namespace FenviRel.Services
{
    /// <summary>
    /// Frees the seats of clients that stopped calling check-valid-client: every
    /// CleanupIntervalSeconds, a client not seen for ClientTimeoutMinutes leaves the cache and the
    /// client lists of the packages.
    /// </summary>
    public class LkServerCacheCleanupService : BackgroundService
    {
        private readonly LkServerClientCache _cache;
        private readonly LkCacheOptions _options;

        public LkServerCacheCleanupService(LkServerClientCache cache, IOptions<LkCacheOptions> options)
        {
            _cache = cache;
            _options = options.Value;
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            // Math.Max keeps the wait at one second or more, so CleanupIntervalSeconds = 0 or a
            // negative value gives a 1-second interval.
            var interval = TimeSpan.FromSeconds(Math.Max(1, _options.CleanupIntervalSeconds));
            while (!stoppingToken.IsCancellationRequested)
            {
                try
                {
                    // The wait comes first, so the first sweep runs one interval after start. The
                    // token makes the wait throw OperationCanceledException when the host stops.
                    await Task.Delay(interval, stoppingToken).ConfigureAwait(false);
                    await CleanupAsync(DateTime.UtcNow, stoppingToken).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    break;
                }
                catch (Exception ex)
                {
                    // A failed sweep is logged, and the loop waits for the next interval instead
                    // of ending.
                    WebErrorLog.Instance.StartLog(ex);
                }
            }
        }

        public async Task CleanupAsync(DateTime nowUtc, CancellationToken token)
        {
            // The timeout is not clamped, so ClientTimeoutMinutes of 0 or less expires every
            // cached client on the next sweep.
            var timeout = TimeSpan.FromMinutes(_options.ClientTimeoutMinutes);
            foreach (var client in _cache.GetAll())
            {
                // Worked example with a 10-minute timeout at 12:00: a client last seen at 11:55
                // stays and one seen at 11:49 goes. Exactly 10 minutes is also removed, because
                // only an age below the timeout is kept.
                if (nowUtc - client.Value < timeout)
                    continue;
                // The client lists are cleared only when Remove reports that it took the entry
                // out.
                if (_cache.Remove(client.Key, out _))
                    await LkServerBusiness.RemoveClientFromAllAsync(client.Key, token).ConfigureAwait(false);
            }
        }
    }
}
