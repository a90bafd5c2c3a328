/*
 * Runs a scale command inside a computer-mode session. The session guards the connection lock,
 * sends EnterComputerModeCommand, subscribes to parser messages, sends its own body and waits,
 * then unsubscribes and sends ExitComputerModeCommand. Parser_NewMessage collects replies,
 * matching ResponseBody either as a substring or as a regex, and completes CommandCompletionSource
 * once IntendedResponseCount matches have arrived. The bypass flag skips the enter/exit pair and
 * is passed negated to the lock guard. Callers already inside a session, such as the batch PLU
 * writer, set it.
 */
using Serilog;
using PacketParser;
using PacketParser.Scale;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Scale.EventArguments;

namespace ScaleWirelessApi.Commands.Core
{
    public abstract class ComputerModeCommand : ScaleCommand
    {
        /// <summary>
        /// When true, no enter or exit command is sent around this command.
        /// </summary>
        private readonly bool bypass;

        public ComputerModeCommand(int scaleNumber, IScalePacketParser parser, SemaphoreSlim connectionLock, int timeoutDuration, bool bypassComputerMode, ILogger logger)
            : base(scaleNumber, parser, connectionLock, timeoutDuration, logger)
        {
            bypass = bypassComputerMode;
        }

        public virtual async Task<List<string>> SendAndWaitForResponseAsync(CancellationToken token = default(CancellationToken))
        {
            // Reset on every call, so one instance can be sent again without carrying old replies.
            Responses = new List<string>();
            ResponseCount = 0;

            bool connectionRelease = false;
            CommandCompletionSource = new TaskCompletionSource<List<string>>();
            // The guard timeout is TimeoutDuration + 1000; a barcode write with 5000 gets 6000.
            using (var alock = await ConnectionLock.GaurdAsync(!bypass, "ComputerModeCommand.SendAndWaitForResponseAsync", TimeoutDuration + 1000))
            {
                // Linking the guard token with the caller's token lets either one cancel the send
                // and the wait.
                var aggregateToken = CancellationTokenSource.CreateLinkedTokenSource(alock.Token, token);
                try
                {
                    if (!bypass)
                    {
                        // Enter and exit use only the guard token, so cancelling the caller's
                        // token does not stop the exit in finally.
                        await new EnterComputerModeCommand(this.ScaleNumber, this.Parser, ConnectionLock, logger).SendAndWaitForResponseAsync(alock.Token);
                        // Set only after enter succeeds, so a failed enter sends no exit.
                        connectionRelease = true;
                    }

                    // Subscribed before sending so that a quick reply is not lost.
                    Parser.NewMessage += Parser_NewMessage;

                    await SendAsync(nameof(ComputerModeCommand), aggregateToken.Token);

                    List<string> ret = await WaitForResponse(aggregateToken.Token);

                    return ret;
                }
                finally
                {
                    // Runs on success, timeout and cancel alike, so this instance stops receiving
                    // messages after the call.
                    Parser.NewMessage -= Parser_NewMessage;

                    if (connectionRelease)
                        await new ExitComputerModeCommand(this.ScaleNumber, this.Parser, ConnectionLock, logger).SendAndWaitForResponseAsync(alock.Token);
                }
            }
        }

        /// <summary>
        /// Completion needs the count to equal IntendedResponseCount exactly, and TrySetResult
        /// ignores any later attempt to complete again.
        /// </summary>
        protected override async Task Parser_NewMessage(object sender, PacketEventArgs e)
        {
            if (!ResponseBodyIsRegex)
            {
                if (e.MessageBody.Contains(ResponseBody))
                {
                    ++ResponseCount;
                    Responses.Add(e.MessageBody);
                    if (IntendedResponseCount == ResponseCount)
                        CommandCompletionSource.TrySetResult(Responses);
                }
            }
            else
            {
                // In regex mode only the matched text is stored, not the whole message.
                var match = Regex.Match(e.MessageBody, ResponseBody);
                if (match.Success)
                {
                    ++ResponseCount;
                    Responses.Add(match.Value);
                }
                if (IntendedResponseCount == ResponseCount)
                    CommandCompletionSource.TrySetResult(Responses);
            }
        }
    }
}
