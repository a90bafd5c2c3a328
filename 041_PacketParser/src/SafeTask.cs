/*
 * Starts delegates on the thread pool without giving the caller a Task, so callers can't await
 * them or see them finish. Exceptions are caught inside the pooled work and sent to WebErrorLog.
 * The caller's member name and file path are filled in by the compiler attributes and added to the
 * log text.
 */
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace PacketParser
{
    public static class SafeTask
    {
        public static void Run(Func<Task> action, CancellationToken? token = null, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "")
        {
            Task.Run(async () =>
            {
                try
                {
                    // Checking inside Task.Run means a null action is logged like any other
                    // failure instead of throwing at the caller.
                    if (action == null)
                    {
                        throw new NullReferenceException("action is null!!");
                    }

                    if (token == null)
                    {
                        await action().ConfigureAwait(false);
                        return;
                    }

                    // When the token fires, the cancelled delay wins WhenAny, and awaiting it
                    // throws an OperationCanceledException, which is swallowed. The action itself
                    // is not stopped, and its later outcome is not observed here. Without
                    // cancellation, the delay ends normally after int.MaxValue ms, about 24.8
                    // days.
                    await (await Task.WhenAny(action(), Task.Delay(int.MaxValue, token.Value)).ConfigureAwait(false)).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {

                }
                catch (Exception ex)
                {
                    // If writing the log throws, that second exception is logged with an empty
                    // message. A failure there escapes into the unobserved task.
                    try
                    {
                        WebErrorLog.Instance.StartLog(ex, $"_________________________\r\nSafeTaskError => \r\nTask Source: {sourceFilePath}\r\nTaskMember: {memberName}\r\nStack: {ex.StackTrace}\r\n_________________________\r\n");
                    }
                    catch (Exception exx)
                    {
                        WebErrorLog.Instance.StartLog(exx, "");
                    }
                }
            });
        }

        /// <summary>
        /// The token is accepted but never used, and OperationCanceledException gets no special
        /// catch, so cancellations are logged as errors.
        /// </summary>
        public static void Run(Action action, CancellationToken? token = null, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "")
        {
            Task.Run(() =>
            {
                try
                {
                    if (action == null)
                    {
                        throw new NullReferenceException("action is null!!");
                    }

                    action();
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, $"Task Source: {sourceFilePath} => {memberName}");
                }
                return;
            });
        }

    }
}
