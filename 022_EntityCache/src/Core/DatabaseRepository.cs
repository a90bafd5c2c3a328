/*
 * Keeps the rows in memory in a thread-safe dictionary. SaveAsync and SaveRangeAsync write through
 * the subclass's Mapper. GetAsync, Get and both GetAllAsync overloads read through Mapper as well,
 * with an optional status filter. RemoveAsync, KeepRangeAsync and DeleteRangeAsync drop keys, and
 * Dispose ends use of the store.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core
{
    /// <summary>
    /// Store of the scale-side rows that needs no connection of its own: every row is held, keyed by
    /// Guid, as a copy made through Mapper, and every read hands out a fresh copy, so callers never
    /// share an instance with the store. Context is set by the host that owns the rows.
    /// CachingTime and CachingEnable are the host's caching settings, kept for the cache layer that
    /// wraps this store.
    /// </summary>
    public abstract class DatabaseRepository<T> : IRepository<T>, IDisposable where T : class, IHasJustGuid, IHasContext
    {
        /// <summary>
        /// Saves, reads and removals can run on separate threads without a lock; each value is the
        /// Mapper copy stored by SaveAsync, not the caller's instance.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, T> _rows = new ConcurrentDictionary<Guid, T>();

        /// <summary>
        /// Supplied by the subclass and called on every save and every read, so its cost is paid
        /// per row per access.
        /// </summary>
        public abstract IItemAsyncMapper<T, T> Mapper { get; }
        public WebContextHolder Context { get; set; }
        /// <summary>
        /// Null while Context is unset; it is passed unchanged into every Mapper call.
        /// </summary>
        public string ContextGuid => Context?.Guid;
        protected int CachingTime { get; set; }
        protected bool CachingEnable { get; set; }
        /// <summary>
        /// Only Dispose sets this, and it is never cleared.
        /// </summary>
        public bool IsDisposed { get; private set; }

        protected DatabaseRepository(int cachingTime, bool cachingEnable = true)
        {
            CachingTime = cachingTime;
            CachingEnable = cachingEnable;
        }

        /// <summary>
        /// Checked first by each entry that touches the rows, so calls after Dispose throw instead
        /// of seeing an empty store.
        /// </summary>
        private void ThrowIfDisposed()
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
        }

        private Task<T> CopyAsync(T item, CancellationToken token, string tranName)
        {
            // A null item returns a completed null task without calling Mapper; a null transaction
            // name is passed on as an empty string.
            return item == null ? Task.FromResult<T>(null) : Mapper.MapAsync(ContextGuid, item, null, tranName ?? "", token);
        }

        private async Task<IEnumerable<T>> CopyAllAsync(IEnumerable<T> items, CancellationToken token, string tranName)
        {
            // Awaiting one copy at a time keeps the input order and never runs Mapper calls in
            // parallel.
            var list = new List<T>();
            foreach (var item in items)
                list.Add(await CopyAsync(item, token, tranName));
            return list;
        }

        private static bool Matches(T item, bool? status)
        {
            // A null status matches every row, and rows without IHasStatus always match; with
            // status true, a row whose Status is false is left out.
            return status == null || !(item is IHasStatus s) || s.Status == status.Value;
        }

        public Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName = null)
        {
            ThrowIfDisposed();
            // Counts the stored rows directly, with no copies made.
            return Task.FromResult(_rows.Values.Count(q => Matches(q, status)));
        }

        public Task<T> GetAsync(Guid guid, CancellationToken token, string tranName = null)
        {
            ThrowIfDisposed();
            // A Guid that is not stored gives null rather than an error.
            return _rows.TryGetValue(guid, out var row) ? CopyAsync(row, token, tranName) : Task.FromResult<T>(null);
        }

        public T Get(Guid guid, CancellationToken token, string tranName = null)
        {
            // Blocks the calling thread until the Mapper copy completes.
            return GetAsync(guid, token, tranName).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        public Task<T> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName = null)
        {
            // There is no separate database source, so this reads the same dictionary as GetAsync.
            return GetAsync(guid, token, tranName);
        }

        public Task<IEnumerable<T>> GetAllAsync(bool? status, CancellationToken token, string tranName = null)
        {
            ThrowIfDisposed();
            // ToList takes a snapshot before any await, so saves or removals during copying do not
            // change which rows are returned.
            return CopyAllAsync(_rows.Values.Where(q => Matches(q, status)).ToList(), token, tranName);
        }

        public Task<IEnumerable<T>> GetAllAsync(CancellationToken token, string tranName = null)
        {
            return GetAllAsync(null, token, tranName);
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(T item, short tryCount, CancellationToken token, string tranName = null)
        {
            ThrowIfDisposed();
            var ret = new ReturnedSaveFuncInfo();
            // Checks run in order: null row, empty Guid, then cancellation; each failure returns
            // an error and leaves the store untouched.
            if (item == null)
                return ret.AddError("ردیف خالی قابل ثبت نمیباشد.");
            if (item.Guid == Guid.Empty)
                return ret.AddError("ردیف با Guid خالی قابل ثبت نمیباشد.", "Guid");
            if (token.IsCancellationRequested)
                return ret.AddErrorTokenIsCancelled();
            try
            {
                // An existing row with the same Guid is replaced. If Mapper throws, the old row
                // stays and the exception is added to the result.
                _rows[item.Guid] = await CopyAsync(item, token, tranName);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<T> items, short tryCount, CancellationToken token, string tranName = null)
        {
            var ret = new ReturnedSaveFuncInfo();
            // Null input gives an empty result. Each item's outcome is merged, so one failing row
            // does not stop the rest.
            foreach (var item in items ?? Enumerable.Empty<T>())
                ret.AddReturnedValue(await SaveAsync(item, tryCount, token, tranName));
            return ret;
        }

        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount, CancellationToken token, string tranName = null)
        {
            ThrowIfDisposed();
            // Removing an unknown Guid is not an error; the result is always empty.
            _rows.TryRemove(guid, out _);
            return Task.FromResult(new ReturnedSaveFuncInfo());
        }

        /// <summary>
        /// Removes every row whose Guid is not in the list.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName = null)
        {
            ThrowIfDisposed();
            // A null list makes the keep set empty and removes every row; with rows A, B, C and
            // the list [B], rows A and C go.
            var keep = new HashSet<Guid>(items ?? Enumerable.Empty<Guid>());
            // Keys are copied to a list before removal begins.
            foreach (var guid in _rows.Keys.Where(q => !keep.Contains(q)).ToList())
                _rows.TryRemove(guid, out _);
            return Task.FromResult(new ReturnedSaveFuncInfo());
        }

        public Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName = null)
        {
            ThrowIfDisposed();
            // Guids that are not stored are skipped silently.
            foreach (var guid in items ?? Enumerable.Empty<Guid>())
                _rows.TryRemove(guid, out _);
            return Task.FromResult(new ReturnedSaveFuncInfo());
        }

        public virtual void Dispose()
        {
            // A second call does nothing.
            if (IsDisposed) return;
            IsDisposed = true;
            _rows.Clear();
        }
    }
}
