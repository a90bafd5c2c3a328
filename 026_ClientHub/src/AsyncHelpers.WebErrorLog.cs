/*
 * Runs an async operation repeatedly until it succeeds, pausing 100 ms after each failure, inside
 * one JaegerMonitor scope that spans the whole retry sequence. The two overloads differ in
 * cancellation and in what happens after the last failure: the first logs and returns default, the
 * second logs and rethrows.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;

namespace ClientHub
{
    public static class AsyncHelpers
    {
        public static async Task<T> RetryOnFault<T>(Func<Task<T>> function, int maxTries)
        {
            using JaegerMonitor oper = new(groupName: "RetryOnFault", timeoutMS: 60000);
            try
            {
                for (int i = 0; i < maxTries; ++i)
                {
                    try
                    {
                        return await function().ConfigureAwait(continueOnCapturedContext: false);
                    }
                    catch
                    {
                        // With maxTries 3 and three failures, two 100 ms pauses run, and the third
                        // exception is rethrown here to the outer catch.
                        if (i == maxTries - 1)
                            throw;
                        await Task.Delay(millisecondsDelay: 100)
                            .ConfigureAwait(continueOnCapturedContext: false);
                    }
                }

                // Reached only when maxTries is zero or negative, in which case function is never
                // called.
                return default(T);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(exception: ex);
                return default(T);
            }
        }

        public static async Task<T> RetryOnFault<T>(Func<Task<T>> function, int maxTries, CancellationToken token)
        {
            using JaegerMonitor oper = new(groupName: "RetryOnFault", timeoutMS: 60000);
            try
            {
                for (int i = 0; i < maxTries; ++i)
                {
                    // Cancellation is checked before each attempt, so a cancelled token returns
                    // default without calling function again.
                    if (token.IsCancellationRequested)
                        return default(T);
                    try
                    {
                        return await function().ConfigureAwait(continueOnCapturedContext: false);
                    }
                    catch
                    {
                        if (i == maxTries - 1)
                            throw;

                        // If the token is cancelled during this pause, the delay throws, and that
                        // exception goes to the outer catch to be logged and rethrown.
                        await Task.Delay(millisecondsDelay: 100, token)
                            .ConfigureAwait(continueOnCapturedContext: false);
                    }
                }

                return default(T);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(exception: ex);
                throw;
            }
        }
    }
}
