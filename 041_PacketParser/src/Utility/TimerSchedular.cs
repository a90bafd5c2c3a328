using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace PacketParser.Utility.TimerSchedular
{
    /// <summary>
    /// Keyed delayed actions: TimerNewUpdate runs the action delay ms after the last call made
    /// under the same key (a newer call replaces the waiting one), on a pool thread; with repeat
    /// it keeps running every delay ms until the key is replaced or stopped.
    /// </summary>
    public class Timer
    {
        public static Timer Scheder { get; } = new Timer();

        private readonly ConcurrentDictionary<string, System.Threading.Timer> _timers =
            new ConcurrentDictionary<string, System.Threading.Timer>();

        public void TimerNewUpdate(string key, int delay, bool repeat, Action action)
        {
            if (action == null)
                return;
            key ??= "";
            System.Threading.Timer timer = null;
            timer = new System.Threading.Timer(_ =>
            {
                try
                {
                    // A call replaced by a newer one under the same key does nothing.
                    if (!_timers.TryGetValue(key, out var current) || current != timer)
                        return;
                    if (!repeat && ((ICollection<KeyValuePair<string, System.Threading.Timer>>)_timers)
                            .Remove(new KeyValuePair<string, System.Threading.Timer>(key, timer)))
                        timer.Dispose();
                    action();
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }
            }, null, Timeout.Infinite, Timeout.Infinite);
            _timers.AddOrUpdate(key, timer, (k, old) =>
            {
                old.Dispose();
                return timer;
            });
            timer.Change(Math.Max(0, delay), repeat ? Math.Max(1, delay) : Timeout.Infinite);
        }

        /// <summary>Drops the waiting (or repeating) action of the key.</summary>
        public void Stop(string key)
        {
            if (key != null && _timers.TryRemove(key, out var timer))
                timer.Dispose();
        }
    }
}
