/*
 * Puts a scale into computer mode by sending I254 and waiting up to 1000 ms for the matching D0
 * reply. ComputerModeCommand and WritePluMemoryBatchCommand call it while they hold the connection
 * guard. Its send override does not guard the lock itself. It turns any send failure into
 * GuardTimeoutException, and its wait races a delay against the completion source.
 */
using Serilog;
using PacketParser;
using PacketParser.Scale;
using PacketParser.Scale.EventArguments;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ScaleWirelessApi.Commands.Core
{
    public class EnterComputerModeCommand : ScaleCommand
    {
        public EnterComputerModeCommand(int scaleNumber, IScalePacketParser parser, SemaphoreSlim connectionLock, ILogger logger)
            : base(scaleNumber, parser, connectionLock, 1000, logger)
        {
            CommandBody = string.Format("S{0},I254,A0,D0,", scaleNumber);
            ResponseBody = string.Format("S{0},I254,D0,", scaleNumber);
        }

        /// <summary>
        /// Subscribes before sending and unsubscribes in finally, so the handler is removed even
        /// when the send or the wait throws.
        /// </summary>
        public override async Task<List<string>> SendAndWaitForResponseAsync(CancellationToken token = default(CancellationToken))
        {
            Responses = new List<string>();
            ResponseCount = 0;
            CommandCompletionSource = new TaskCompletionSource<List<string>>();
            try
            {
                Parser.NewMessage += this.Parser_NewMessage;

                try
                {
                    // Any exception from sending becomes GuardTimeoutException, whatever its type,
                    // and the original exception is not kept.
                    await SendAsync(token);
                }
                catch
                {
                    throw new GuardTimeoutException();
                }
                var ret = await WaitForResponse(token);

                return ret;
            }
            finally
            {
                Parser.NewMessage -= this.Parser_NewMessage;
            }
        }

        public override async Task<List<string>> WaitForResponse(CancellationToken token)
        {
            // A cancelled token ends the delay task early, so cancellation is also reported as the
            // timeout below.
            var delayTask = Task.Delay(TimeoutDuration, token);
            var response = await Task.WhenAny(delayTask, CommandCompletionSource.Task);
            // When the delay finishes first, a warning is logged and OperationCanceledException is
            // thrown.
            if (response != CommandCompletionSource.Task)
            {
                logger.Warning("Could not enter computer mode (timedout).");
                throw new OperationCanceledException("Scale command timedout");
            }
            return await CommandCompletionSource.Task;
        }
    }
}
