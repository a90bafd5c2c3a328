using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Assistance
{
    /// <summary>
    /// One semaphore per key (a record Guid, a file name, a voucher number), so work on the same
    /// key runs one at a time while different keys run side by side. Each semaphore admits one
    /// holder. A key not asked for during the expiry time, and not held, is dropped on a later
    /// request, so the map does not grow without end.
    /// </summary>
    public class BaseLocks
    {
        public class LockItem
        {
            internal LockItem(string key, string description)
            {
                Key = key;
                Description = description;
            }

            public string Key { get; }
            public string Description { get; internal set; }
            public SemaphoreSlim Semaphore { get; } = new SemaphoreSlim(1, 1);
            public DateTime LastAccess { get; internal set; } = DateTime.Now;
        }

        private readonly ConcurrentDictionary<string, LockItem> _items = new ConcurrentDictionary<string, LockItem>();
        private DateTime _lastCleanUp = DateTime.Now;

        /// <param name="expireSeconds">How long an unused key is kept.</param>
        public BaseLocks(int expireSeconds)
        {
            ExpireSeconds = expireSeconds;
        }

        public int ExpireSeconds { get; }

        /// <summary>
        /// The lock item of the key, created on first use, whatever the tokens: they stop the callers'
        /// waits on its semaphore, not the lookup (the voucher save passes the cache's buffer token,
        /// cancelled while the cashier's exchanges are off, and saves locally all the same).
        /// </summary>
        public Task<LockItem> GetItemAsync(string key, string description = "", CancellationToken token = default, params CancellationToken[] tokens)
        {
            CleanUp();
            var item = _items.GetOrAdd(key ?? "", k => new LockItem(k, description));
            item.LastAccess = DateTime.Now;
            if (!string.IsNullOrEmpty(description))
                item.Description = description;
            return Task.FromResult(item);
        }

        public async Task<SemaphoreSlim> GetSemaphoreAsync(string key, CancellationToken token = default)
        {
            return (await GetItemAsync(key, "", token).ConfigureAwait(false)).Semaphore;
        }

        private void CleanUp()
        {
            var now = DateTime.Now;
            if ((now - _lastCleanUp).TotalSeconds < ExpireSeconds)
                return;
            _lastCleanUp = now;
            foreach (var item in _items.Values.Where(i => (now - i.LastAccess).TotalSeconds > ExpireSeconds && i.Semaphore.CurrentCount == 1).ToList())
                _items.TryRemove(item.Key, out _);
        }
    }
}
