/*
 * Wraps one acquisition of a shared SemaphoreSlim with a time limit. The constructor links an
 * internal cancellation source with the caller's tokens into Token. Start waits on the semaphore
 * with that token, marks it taken and starts a timer whose interval is timeout milliseconds. If
 * the timer fires while the semaphore is still held, the handler releases it, cancels Token and
 * logs the caller name. Dispose releases it if still held, under the same lock as the handler.
 * Callers run Start before the guarded work and Dispose after it.
 */
using PacketParser.Entities;

using Serilog;

using System;
using System.Buffers;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

namespace PacketParser
{
    public class SemaphoreUtil : IDisposable
    {
        private bool _isDisposed;
        private readonly TaskCompletionSource<bool> _disposedTask = new TaskCompletionSource<bool>();
        private System.Guid guid = System.Guid.NewGuid();
        private SemaphoreSlim _sem;
        /// <summary>
        /// True only between a successful wait in Start and the release in Timer_Elapsed or
        /// Dispose; this flag stops a second release.
        /// </summary>
        public bool SemaphoreHasBeenTaken { get; private set; }
        private CancellationTokenSource source;
        private readonly bool _awaitOnSemaphore;
        /// <summary>
        /// Shared by Timer_Elapsed and Dispose(bool), so a timeout and a dispose on different
        /// threads cannot both release the semaphore.
        /// </summary>
        private object _dispose = new object();
        private readonly int timeout;
        private readonly string callerName;
        private readonly System.Timers.Timer timer;
        private CancellationTokenSource _internalSource;
        /// <summary>
        /// Cancelled when the timer fires or when any caller token is cancelled.
        /// </summary>
        public CancellationToken Token { get => source.Token; }
        private short _disposingCount = 0;
        public SemaphoreUtil(SemaphoreSlim sem, bool awaitOnSemaphore, int timeout, string callerName, params CancellationToken[] tokens)
        {
            if (string.IsNullOrEmpty(callerName))
            {
                throw new NullReferenceException("Please fill callerName with ClassName.FunctionName");
            }
            try
            {
                timer = new System.Timers.Timer(timeout);
                _awaitOnSemaphore = awaitOnSemaphore;
                _sem = sem ?? throw new ArgumentNullException(nameof(sem));
                CancellationTokenSource tokenSource = new CancellationTokenSource();
                _internalSource = tokenSource;
                // Holds the internal token first, then each caller token, so cancelling any one of
                // them cancels Token.
                var l = new List<CancellationToken>()
                {
                    tokenSource.Token
                };
                foreach (var t in tokens)
                {
                    l.Add(t);
                }
                source = CancellationTokenSource.CreateLinkedTokenSource(l.ToArray());

            }
            catch (OperationCanceledException)
            {
                Dispose(true);

            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "");
                Dispose(true);
            }
            // These are set after the try block, so they hold even if setup failed.
            this.timeout = timeout;
            this.callerName = callerName;
        }
        internal async Task Start()
        {
            // When awaitOnSemaphore is false, no wait happens and the timer never starts, so
            // Dispose has nothing to release.
            if (!_awaitOnSemaphore)
            {
                return;
            }
            // If Token is cancelled during the wait, WaitAsync throws to the caller and the flag
            // stays false.
            await _sem.WaitAsync(source.Token);
            SemaphoreHasBeenTaken = true;
            // The timer starts only after the semaphore is acquired, so a timeout of 5000 gives
            // the holder five seconds from acquisition.
            this.timer.Elapsed += Timer_Elapsed;
            this.timer.Start();
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                lock (_dispose)
                if (SemaphoreHasBeenTaken)
                {
                    // The flag is cleared before the release, so a later Dispose does not release
                    // again.
                    SemaphoreHasBeenTaken = false;
                    _sem.Release();
                    source.Cancel();
                    this.timer.Stop();
                    this.timer.Elapsed -= Timer_Elapsed;
                    // The catch below logs this with the caller and timeout, then disposes.
                    throw new System.Exception($"Caller:{callerName}\r\n" + $"timeOut:{timeout}");
                }
                else if (source.IsCancellationRequested)
                {
                    // Reached when a caller token cancelled Token before the timeout.
                    Dispose(true);
                }
                else if (_isDisposed)
                {
                    return;
                }
                else
                {
                    throw new System.Exception("semaphore has not been taken!");
                }

            }
            catch (System.Exception ex)
            {
                Log.Error(ex, "");
                Dispose(true);
            }
        }

        /// <summary>
        /// Only this path disposes the two cancellation sources; the finalizer does not.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            source?.Dispose();
            _internalSource?.Dispose();
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                lock (_dispose)
                if (!_isDisposed)
                {
                    _disposingCount++;
                    _isDisposed = true;
                    // TrySetResult returns false instead of throwing if the task is already
                    // complete.
                    _disposedTask.TrySetResult(true);
                    // Closing the timer stops further Elapsed events.
                    timer.Close();
                    if (SemaphoreHasBeenTaken)
                    {
                        _sem.Release();
                        SemaphoreHasBeenTaken = false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, $"DisposingCount:{_disposingCount}");
            }
            finally
            {
                if (_disposingCount > 1)
                {
                    throw new System.Exception($"disposed Count is :{_disposingCount}");
                }
            }


        }
        ~SemaphoreUtil()
        {
            // The finalizer path does the same work as Dispose(true), releasing the semaphore if
            // it is still held.
            this.Dispose(false);
        }
    }
}
