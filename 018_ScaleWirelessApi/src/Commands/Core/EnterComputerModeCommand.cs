/*
 * Sends the frame "@S{n},I254,A0,D0,$" to one scale and waits for a parser message containing
 * "S{n},I254,D0,", returning the matching messages. The base constructor receives a 1000 ms
 * timeout, so the wait lasts one second. Its send override subscribes to NewMessage before sending
 * and unsubscribes in finally, and it does not acquire ConnectionLock.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Scale;
using PacketParser;
using Serilog;

namespace ScaleWirelessApi.Commands.Core
{
    public class EnterComputerModeCommand : ScaleCommand
    {
       

        public EnterComputerModeCommand(int scaleNumber, IScalePacketParser parser, SemaphoreSlim connectionLock, ILogger logger) : base(scaleNumber, parser, connectionLock, 1000, logger)
        {
            // For scale 3 the body is "S3,I254,A0,D0,", framed by GetCommandText as
            // "@S3,I254,A0,D0,$".
            CommandBody = $"S{scaleNumber},I254,A0,D0,";
            ResponseBody = $"S{scaleNumber},I254,D0,";
        }


        public override async Task<List<string>> SendAndWaitForResponseAsync(CancellationToken token = default(CancellationToken))
        {
            Responses = new List<string>();
            ResponseCount = 0;
            // A fresh completion source is created per call, so a response from an earlier
            // exchange cannot complete this one.
            CommandCompletionSource = new TaskCompletionSource<List<string>>();

            logger.Verbose("Enter computer Command!");
            try
            {
                Parser.NewMessage += Parser_NewMessage;

                try
                {
                    await SendAsync("EnterComputerModeCommand.SendAndWaitForResponseAsync", token);
                }
                catch
                {
                    // Any send failure, including a disconnected connection, is replaced by
                    // GuardTimeoutException and the original exception is dropped.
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
            // If the token is cancelled, the delay task finishes first and the same timeout
            // exception is thrown.
            var somethingCompleted = await Task.WhenAny(Task.Delay(TimeoutDuration, token), CommandCompletionSource.Task);
            if (somethingCompleted != CommandCompletionSource.Task)
            {
                logger.Warning("Could not enter computer mode (timedout).");
                throw new OperationCanceledException("Scale command timedout");
            }

            var response = await CommandCompletionSource.Task;
            return response;
        }
    }
}
