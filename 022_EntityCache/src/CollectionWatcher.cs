using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache
{
    /// <summary>
    /// Collects items by key and hands them on in batches: every tick, when items are waiting,
    /// it waits a little more for late arrivals and then raises DataReady with all of them. An
    /// item added again under the same key before the batch goes replaces the earlier one. Each
    /// item is stored as a copy made by the mapper, so later changes to the caller's object do
    /// not reach the batch.
    /// </summary>
    public class CollectionWatcher<TKey, T> : IDisposable where T : class, IHasContext
    {
        private readonly ConcurrentDictionary<TKey, T> _items = new ConcurrentDictionary<TKey, T>();
        private readonly IItemAsyncMapper<T, T> _mapper;
        private readonly CancellationTokenSource _tokenSource = new CancellationTokenSource();

        public event Func<object, List<T>, Task> DataReady;

        /// <param name="tickTime">Milliseconds between two checks for waiting items.</param>
        /// <param name="waitInTickToCallDataReady">Milliseconds waited, once items are found, before they are handed on.</param>
        public CollectionWatcher(int tickTime, int waitInTickToCallDataReady, IItemAsyncMapper<T, T> mapper = null)
        {
            TickTime = tickTime;
            WaitInTickToCallDataReady = waitInTickToCallDataReady;
            _mapper = mapper;
            _ = Task.Run(() => RunAsync(_tokenSource.Token));
        }

        public int TickTime { get; }
        public int WaitInTickToCallDataReady { get; }
        public bool IsDisposed { get; private set; }
        public int Count => _items.Count;

        public async Task Add(TKey key, T item)
        {
            if (IsDisposed || item == null)
                return;
            var copy = _mapper == null ? item : await _mapper.MapAsync(item.ContextGuid, item).ConfigureAwait(false) ?? item;
            _items[key] = copy;
        }

        private async Task RunAsync(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    await Task.Delay(TickTime, token).ConfigureAwait(false);
                    if (_items.IsEmpty)
                        continue;
                    await Task.Delay(WaitInTickToCallDataReady, token).ConfigureAwait(false);
                    await FlushAsync().ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    return;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        public async Task FlushAsync()
        {
            var batch = new List<T>();
            foreach (var key in _items.Keys.ToList())
                if (_items.TryRemove(key, out var item))
                    batch.Add(item);
            if (batch.Count > 0 && DataReady != null)
                await DataReady(this, batch).ConfigureAwait(false);
        }

        public void Dispose()
        {
            if (IsDisposed)
                return;
            IsDisposed = true;
            _tokenSource.Cancel();
            _tokenSource.Dispose();
        }
    }
}
