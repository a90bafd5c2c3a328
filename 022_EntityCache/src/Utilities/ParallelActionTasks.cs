using PacketParser.BusinessLayer;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Utilities
{
    /// <summary>
    /// Runs an action on queued items, at most maxParallel at a time. Each action gets the item
    /// and a token that Dispose cancels. WhenAll waits for every queued action and gathers their
    /// errors; an action that throws is logged and counted as an error, it never stops the others.
    /// </summary>
    public sealed class ParallelActionTasks<T> : IDisposable
    {
        private readonly string _name;
        private readonly SemaphoreSlim _slots;
        private readonly CancellationTokenSource _cancel = new CancellationTokenSource();
        private readonly List<Task<ReturnedSaveFuncInfo>> _tasks = new List<Task<ReturnedSaveFuncInfo>>();
        private readonly object _lock = new object();
        private bool _disposed;

        public ParallelActionTasks(string name, int maxParallel)
        {
            _name = name ?? "";
            _slots = new SemaphoreSlim(Math.Max(1, maxParallel));
        }

        /// <summary>
        /// Queues the action for the item; it starts as soon as a slot is free.
        /// </summary>
        public void Enqueue(T item, Func<T, CancellationToken, Task> action)
        {
            if (_disposed) throw new ObjectDisposedException(nameof(ParallelActionTasks<T>));
            var task = RunAsync(item, action);
            lock (_lock)
                _tasks.Add(task);
        }

        private async Task<ReturnedSaveFuncInfo> RunAsync(T item, Func<T, CancellationToken, Task> action)
        {
            var ret = new ReturnedSaveFuncInfo();
            var token = _cancel.Token;
            try
            {
                await _slots.WaitAsync(token);
            }
            catch (OperationCanceledException)
            {
                return ret.AddErrorTokenIsCancelled("", "", _name);
            }
            try
            {
                await action(item, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, _name);
                ret.AddReturnedValue(ex, _name);
            }
            finally
            {
                _slots.Release();
            }
            return ret;
        }

        /// <summary>
        /// Waits for every queued action. With collectErrors the actions' errors are returned,
        /// otherwise only a failure of the wait itself is.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> WhenAll(bool collectErrors)
        {
            Task<ReturnedSaveFuncInfo>[] tasks;
            lock (_lock)
                tasks = _tasks.ToArray();
            var ret = new ReturnedSaveFuncInfo();
            var results = await Task.WhenAll(tasks);
            if (collectErrors)
                ret.AddReturnedValue(results);
            return ret;
        }

        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            _cancel.Cancel();
            _cancel.Dispose();
        }
    }
}
