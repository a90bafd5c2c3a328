/*
 * Retries an asynchronous operation a bounded number of times inside a JaegerMonitor scope,
 * pausing 100 ms between failed attempts. The plain overload logs the final failure and returns
 * default(T), while the token overload stops early on cancellation and rethrows.
 */
using Serilog;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ClientHub
{
    public static class AsyncHelpers
    {
        /// <summary>
        /// Example with maxTries 3: attempts run at i = 0, 1, 2; the third failure reaches the
        /// outer catch, which logs it and returns default(T). A maxTries of zero or less skips the
        /// loop and returns default(T).
        /// </summary>
        public static async Task<T> RetryOnFault<T>(Func<Task<T>> function, int maxTries)
        {
            using(new JaegerMonitor())
            try
            {
                for (int i = 0; i < maxTries; i++)
                {
                    try
                    {
                        return await function();
                    }
                    catch
                    {
                        if (i == maxTries - 1)
                            throw;
                        else
                            await Task.Delay(100);
                    }
                }
                return default(T);
            }
            catch(Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return default(T);
            }
        }
        public static async Task<T> RetryOnFault<T>(Func<Task<T>> function, int maxTries, CancellationToken token)
        {
            using (new JaegerMonitor())
            try
            {
                for (int i = 0; i < maxTries; i++)
                {
                    // Cancellation before an attempt returns default(T) without throwing, but
                    // cancellation during the pause throws from Task.Delay and is rethrown.
                    if (token.IsCancellationRequested)
                        return default(T);
                    try
                    {
                        return await function();
                    }
                    catch
                    {
                        if (i == maxTries - 1)
                            throw;
                        else
                            await Task.Delay(100, token);
                    }
                }
                return default(T);
            }
            catch(Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
