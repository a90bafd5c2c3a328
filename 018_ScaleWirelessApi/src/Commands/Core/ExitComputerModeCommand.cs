/*
 * Sends the frame "@S{n},I252,A0,D0,$" to one scale and waits one second, the 1000 ms passed to
 * the base, for a parser message containing "S{n},I252,D0,". It mirrors the I254 command: it
 * resets the response state, subscribes to NewMessage before sending, unsubscribes in finally, and
 * does not acquire ConnectionLock.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Scale;
using Serilog;

namespace ScaleWirelessApi.Commands.Core
{
    public class ExitComputerModeCommand : ScaleCommand
    {
        public ExitComputerModeCommand(int scaleNumber, IScalePacketParser parser, SemaphoreSlim connectionLock, ILogger logger) : base(scaleNumber, parser, connectionLock, 1000, logger)
        {
            // For scale 2 the frame sent is "@S2,I252,A0,D0,$".
            CommandBody = $"S{scaleNumber},I252,A0,D0,";
            ResponseBody = $"S{scaleNumber},I252,D0,";
        }


        public override async Task<List<string>> SendAndWaitForResponseAsync(CancellationToken token = default(CancellationToken))
        {
            Responses = new List<string>();
            ResponseCount = 0;
            CommandCompletionSource = new TaskCompletionSource<List<string>>();

            logger.Verbose("Exit computer command!");
            try
            {
                // Subscribing before sending ensures that a reply arriving during SendAsync is
                // still counted.
                Parser.NewMessage += Parser_NewMessage;

                try
                {
                    await SendAsync("ExitComputerModeCommand.SendAndWaitForResponseAsync", token);
                }
                catch
                {
                    // Every send failure surfaces as GuardTimeoutException.
                    throw new GuardTimeoutException();
                }
                
                var result = await WaitForResponse(token);
                return result;
            }
            finally
            {
                Parser.NewMessage -= Parser_NewMessage;
            }

        }

        public override async Task<List<string>> WaitForResponse(CancellationToken token)
        {
            // A cancelled token ends the delay early and also ends in the "timedout" exception.
            var somethingCompleted = await Task.WhenAny(Task.Delay(TimeoutDuration, token), CommandCompletionSource.Task);
            if (somethingCompleted != CommandCompletionSource.Task)
            {
                logger.Warning("Could not exit computer mode (timedout).");
                throw new OperationCanceledException("Scale command timedout");
            }

            var response = await CommandCompletionSource.Task;
            return response;
        }
    }
}
