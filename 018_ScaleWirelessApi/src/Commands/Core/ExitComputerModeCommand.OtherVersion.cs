/*
 * Sends the command that takes a scale out of computer mode and waits briefly for its echo. Unlike
 * the base ScaleCommand, it sends without taking the shared connection lock, and it listens on
 * NewMessage only while sending and waiting.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Scale;
using PacketParser.Scale.EventArguments;
using Serilog;

namespace ScaleWirelessApi.Commands.Core
{
	public class ExitComputerModeCommand : ScaleCommand
	{
		/// <summary>
		/// The one-second timeout is the lowest value ScaleCommand allows.
		/// </summary>
		public ExitComputerModeCommand(int scaleNumber, IScalePacketParser parser, SemaphoreSlim connectionLock, ILogger logger) :
			base(scaleNumber, parser, connectionLock, 1000, logger)
		{
			// Sent as "@S3,I252,A0,D0,$" for scale 3; a message containing "S3,I252,D0," completes
			// it.
			CommandBody = $"S{scaleNumber},I252,A0,D0,";
			ResponseBody = $"S{scaleNumber},I252,D0,";
		}

		public override async Task<List<string>> SendAndWaitForResponseAsync(CancellationToken token = default(CancellationToken))
		{
			// Initialize command
			Responses = new List<string>();
			ResponseCount = 0;
			CommandCompletionSource = new TaskCompletionSource<List<string>>();

			Parser.NewMessage += Parser_NewMessage;
			try
			{
				// Send command
				try
				{
					await SendAsync(token);
				}
				catch
				{
					throw new GuardTimeoutException();
				}

				return await WaitForResponse(token);
			}
			finally
			{
				Parser.NewMessage -= Parser_NewMessage;
			}
		}

		public override async Task<List<string>> WaitForResponse(CancellationToken token)
		{
			// Caller cancellation also ends the delay, so it is reported as the same timeout
			// exception.
			if (await Task.WhenAny(Task.Delay(TimeoutDuration, token), CommandCompletionSource.Task) !=
			    CommandCompletionSource.Task)
			{
				logger.Warning("Could not exit computer mode (timedout).");
				throw new OperationCanceledException("Scale command timedout");
			}

			return await CommandCompletionSource.Task;
		}
	}
}
