using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.LkService
{
    /// <summary>
    /// Generic periodic license activator.
    /// Only one instance allowed per contextGuid (concurrency blocker).
    /// </summary>
    /// <typeparam name="T">Result type</typeparam>
    public sealed class LkPeriodicActivator<T> where T : class
    {
        // ─── Instance registry: one per contextGuid ───
        private static readonly ConcurrentDictionary<string, LkPeriodicActivator<T>> _instances = new();

        // ─── Configuration ───
        private readonly string _contextGuid;
        /// <summary>
        /// Used only when this call creates the instance. Later RunAsync calls for the same context
        /// keep the first callback and interval.
        /// </summary>
        private readonly Func<CancellationToken, Task<T>> _periodicCallback;
        private readonly TimeSpan _interval;

        // ─── State ───
        private CancellationTokenSource _internalCts;
        private Task _periodicTask;
        /// <summary>
        /// Shared between the loop thread and callers without a lock. Callers may see the previous
        /// value for a short time.
        /// </summary>
        private T _cachedResult;
        private bool _disposed;

        public T CachedResult => _cachedResult;

        private LkPeriodicActivator(
            string contextGuid,
            TimeSpan interval,
            Func<CancellationToken, Task<T>> periodicCallback)
        {
            _contextGuid = contextGuid ?? throw new ArgumentNullException(nameof(contextGuid));
            _interval = interval;
            _periodicCallback = periodicCallback ?? throw new ArgumentNullException(nameof(periodicCallback));
        }

        /// <summary>
        /// Runs the periodic loop. Cancels any existing loop for the same contextGuid (concurrency blocker).
        /// </summary>
        /// <param name="contextGuid">Unique context identifier</param>
        /// <param name="interval">Delay between periodic callback invocations</param>
        /// <param name="periodicCallback">Async callback invoked each interval - a non-null result becomes CachedResult</param>
        /// <param name="externalToken">External cancellation token</param>
        /// <returns>CachedResult at the time the loop is started (default if cancelled early)</returns>
        public static async Task<T> RunAsync(
            string contextGuid,
            TimeSpan interval,
            Func<CancellationToken, Task<T>> periodicCallback,
            CancellationToken externalToken)
        {
            if (string.IsNullOrEmpty(contextGuid))
            {
                throw new ArgumentNullException(nameof(contextGuid));
            }

            if (periodicCallback == null)
            {
                throw new ArgumentNullException(nameof(periodicCallback));
            }

            // Get or create the singleton instance for this contextGuid
            var activator = _instances.GetOrAdd(contextGuid, _ =>
                new LkPeriodicActivator<T>(contextGuid, interval, periodicCallback));

            // Cancel any previous loop for this contextGuid (concurrency blocker)
            await activator.CancelExistingLoopAsync().ConfigureAwait(false);

            // If external token is already cancelled, clean up and return
            if (externalToken.IsCancellationRequested)
            {
                // Removes and disposes the instance, so the next RunAsync builds a new one.
                Clear(contextGuid);
                return default;
            }

            // Link external token with internal CTS
            var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(externalToken);
            
            // When external token is cancelled, clean up the stale instance
            linkedCts.Token.Register(() =>
            {
                if (externalToken.IsCancellationRequested)
                {
                    OnExternalTokenCancelled(contextGuid);
                }
            });
            
            activator._internalCts = linkedCts;

            // Start the periodic loop
            activator._periodicTask = Task.Run(async () => await activator.RunPeriodicLoopAsync(linkedCts.Token));

            // Read before the loop can finish a callback, so in practice this is default.
            return activator._cachedResult;
        }

        /// <summary>
        /// Called when external token is cancelled - removes stale instance from registry.
        /// </summary>
        private static void OnExternalTokenCancelled(string contextGuid)
        {
            Clear(contextGuid);
            Serilog.Log.Information("LkPeriodicActivator[{ContextGuid}] external token cancelled, cleared state", contextGuid);
        }

        private async Task RunPeriodicLoopAsync(CancellationToken token)
        {
            // A null result keeps the last value. Callback exceptions other than cancellation are
            // logged and the loop goes on at the next interval.
            while (token.IsCancellationRequested == false)
            {
                try
                {
                    T newResult = await _periodicCallback(token).ConfigureAwait(false);
                    if (newResult != null)
                    {
                        _cachedResult = newResult;
                    }
                }
                catch (OperationCanceledException) when (token.IsCancellationRequested)
                {
                    break;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.Error(ex, "LkPeriodicActivator[{ContextGuid}] error in periodic callback", _contextGuid);
                }

                try
                {
                    // The interval is measured from the end of each callback, so the real period
                    // is the callback time plus the interval.
                    await Task.Delay(_interval, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException) when (token.IsCancellationRequested)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// This only signals the old loop to stop and does not wait for it. An old callback still
        /// running may write _cachedResult after the reset.
        /// </summary>
        private Task CancelExistingLoopAsync()
        {
            if (_internalCts != null && _internalCts.IsCancellationRequested == false)
            {
                try
                {
                    _internalCts.Cancel();
                }
                catch (ObjectDisposedException)
                {
                    // Already disposed, ignore
                }
            }

            _internalCts?.Dispose();
            _internalCts = null;
            _cachedResult = default;
            _periodicTask = null;

            return Task.CompletedTask;
        }

        /// <summary>
        /// Clears the cached state (call when token dies or timeout expires).
        /// </summary>
        public static void Clear(string contextGuid)
        {
            if (string.IsNullOrEmpty(contextGuid))
            {
                return;
            }

            if (_instances.TryRemove(contextGuid, out var activator))
            {
                activator.Dispose();
            }
        }

        /// <summary>
        /// Clears all states.
        /// </summary>
        public static void ClearAll()
        {
            // Keys is a snapshot, so removing entries while looping is allowed.
            foreach (var key in _instances.Keys)
            {
                Clear(key);
            }
        }

        public void Dispose()
        {
            // Guards against a second Dispose, which happens when Clear and the token callback
            // both reach it.
            if (_disposed)
            {
                return;
            }

            _disposed = true;

            try
            {
                _internalCts?.Cancel();
            }
            catch (ObjectDisposedException)
            {
                // Already disposed, continue cleanup
            }

            _internalCts?.Dispose();
            _internalCts = null;
            _cachedResult = default;
            _periodicTask = null;

            // Removes by key, which could also remove a newer instance registered under the same
            // context guid.
            _instances.TryRemove(_contextGuid, out LkPeriodicActivator<T> _);
        }
    }
}
