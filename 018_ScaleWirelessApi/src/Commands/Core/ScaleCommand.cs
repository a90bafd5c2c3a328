/*
 * Base for request and response exchanges with a scale through a shared IScalePacketParser. A
 * command frames CommandBody between '@' and '$', sends it on the parser's connection, and
 * completes once NewMessage delivers IntendedResponseCount messages matching ResponseBody. Each
 * send resets Responses, ResponseCount and the completion source, subscribes the handler before
 * sending and unsubscribes in finally. The default send holds ConnectionLock through
 * Utilities.GaurdAsync for the whole send and wait, while WaitForResponse races the completion
 * source against TimeoutDuration. Subclasses set CommandBody and ResponseBody in their
 * constructors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Scale;
using PacketParser.Scale.EventArguments;
using Serilog;

namespace ScaleWirelessApi.Commands.Core
{
    public abstract class ScaleCommand : IDisposable
    {
        public const int MinimumTimeout = 1000;
        /// <summary>
        /// The constructor rejects timeouts outside 1000 to 120000 ms inclusive.
        /// </summary>
        public const int MaximumTimeout = 120000;

        protected IScalePacketParser Parser;

        protected readonly SemaphoreSlim ConnectionLock;
        protected TaskCompletionSource<List<string>> CommandCompletionSource;

        public string CommandBody { get; set; }

        private string responseBody;
        public string ResponseBody
        {
            get => this.responseBody;
            set => this.responseBody = value;
        }

        /// <summary>
        /// When true, ResponseBody is used as a regex pattern and the matched substring is stored;
        /// when false, it is a substring test and the whole message is stored.
        /// </summary>
        public bool ResponseBodyIsRegex { get; protected set; }

        protected readonly ILogger logger;

        /// <summary>
        /// These match the '@' and '$' delimiters the parser's packet pattern cuts on.
        /// </summary>
        public virtual string StartDelimiter { get; } = "@";
        public virtual string EndDelimiter { get; } = "$";

        /// <summary>
        /// The 20000 default is always overwritten by the validated constructor argument.
        /// </summary>
        protected readonly int TimeoutDuration = 20000;

        protected int ResponseCount = 0;
        /// <summary>
        /// Completion fires only when the count equals this value exactly, so with the default of 1
        /// the first matching message completes the command.
        /// </summary>
        protected int IntendedResponseCount = 1;
        protected List<string> Responses;

        protected int ScaleNumber;
        public ScaleCommand(int scaleNumber, IScalePacketParser parser, SemaphoreSlim connectionLock, int timeoutDuration, ILogger logger)
        {
            Parser = parser ?? throw new ArgumentNullException(nameof(parser));

            if (timeoutDuration < MinimumTimeout || timeoutDuration > MaximumTimeout)
            {
                throw new ArgumentException($"Provided {nameof(timeoutDuration)} parameter must be between {MinimumTimeout}ms and {MaximumTimeout}ms");
            }

            TimeoutDuration = timeoutDuration;
            this.logger = logger;
            ConnectionLock = connectionLock;
            ScaleNumber = scaleNumber;
        }

        public virtual async Task<List<string>> SendAndWaitForResponseAsync(CancellationToken token = default(CancellationToken))
        {
            Responses = new List<string>();
            ResponseCount = 0;
            CommandCompletionSource = new TaskCompletionSource<List<string>>();

            logger.Verbose("SendAndWaitForResponseAsync waiting for gard...");
            // The guard wait allows one second more than the response timeout: with 20000 ms it
            // waits up to 21000 ms, and guard.Token is used for both the send and the wait.
            using (var guard = await Utilities.GaurdAsync(ConnectionLock, true, $"{nameof(ScaleCommand)}.{nameof(SendAndWaitForResponseAsync)}", TimeoutDuration + MinimumTimeout, token))
            {
                logger.Verbose("SendAndWaitForResponseAsync entered to gard ok!");
                try
                {
                    Parser.NewMessage += Parser_NewMessage;
                    try
                    {
                        logger.Verbose($"SendAndWaitForResponseAsync sending message:{this.GetCommandText()}");
                        await this.SendAsync(nameof(ScaleCommand) + "." + nameof(SendAndWaitForResponseAsync), guard.Token);
                        logger.Verbose("SendAndWaitForResponseAsync message has been sent!");
                    }
                    catch
                    {
                        logger.Verbose($"SendAndWaitForResponseAsync Exception!");
                        // Send failures, such as a not-connected status, are reported as
                        // GuardTimeoutException.
                        throw new GuardTimeoutException();
                    }

                    logger.Verbose("SendAndWaitForResponseAsync waiting for response...");
                    var responseReceived = await WaitForResponse(guard.Token);
                    logger.Verbose($"SendAndWaitForResponseAsync responseReceived=> count=>{responseReceived.Count} / first:{responseReceived?.FirstOrDefault() ?? "Empty!!"} ");
                    return responseReceived;
                }
                finally
                {
                    Parser.NewMessage -= Parser_NewMessage;
                }

            }
            
        }

        protected virtual async Task Parser_NewMessage(object sender, PacketEventArgs e)
        {
            // This log line calls Contains(ResponseBody), so ResponseBody must be non-null before
            // any message arrives, even in regex mode.
            logger.Verbose($"newMessage has been recieved! {e.MessageBody} / ResponseBodyIsRegex:{ResponseBodyIsRegex} / ResponseBody:{ResponseBody} / e.MessageBody.Contains(ResponseBody):{e.MessageBody.Contains(ResponseBody)}");

            if (!ResponseBodyIsRegex)
            {
                if (e.MessageBody.Contains(ResponseBody))
                {
                    logger.Verbose($"newMessage has been recieved! step1");
                    ResponseCount++;
                    Responses.Add(e.MessageBody);
                    logger.Verbose($"newMessage has been recieved! step2");
                    if (IntendedResponseCount == ResponseCount)
                    {
                        logger.Verbose($"newMessage has been recieved! step3");
                        // TrySetResult keeps the first completion; later matches are still added
                        // to the same list but cannot complete it again.
                        CommandCompletionSource.TrySetResult(Responses);
                    }

                }
            }
            else
            {
                logger.Verbose($"newMessage has been recieved! step4");
                var match = System.Text.RegularExpressions.Regex.Match(e.MessageBody, this.ResponseBody);
                if (match.Success)
                {
                    logger.Verbose($"newMessage has been recieved! step5");
                    ResponseCount++;
                    Responses.Add(match.Value);
                }

                // The count check runs for every message, but without a new match the count cannot
                // reach the target.
                if (IntendedResponseCount == ResponseCount)
                {
                    logger.Verbose($"newMessage has been recieved! step6");
                    CommandCompletionSource.TrySetResult(Responses);
                }
            }
        }

        public virtual Task SendAsync(string caller, CancellationToken token = default(CancellationToken))
        {
            return this.SendAsync(caller + ".SendAsync1", GetCommandText(), token);
        }

        protected async Task SendAsync(string caller, string text, CancellationToken token = default(CancellationToken))
        {
            
            logger.Verbose("Sending message from(" + caller + ").... " + text);
            // Throws InvalidOperationException unless the status is exactly Connected.
            if (Parser.Connection.Status != PacketParser.Scale.ConnectionStatus.Connected)
            {
                throw new InvalidOperationException("Connection is not connected");
            }
            await Parser.Connection.SendAsync(text, token);
            logger.Verbose("message from(" + caller + ") - (" + text + ") has been sent!");

        }

        public virtual string GetCommandText()
        {
            return $"{this.StartDelimiter}{this.CommandBody}{this.EndDelimiter}";
        }

        public virtual async Task<List<string>> WaitForResponse(CancellationToken token)
        {
            // Task.Delay with the token ends early on cancellation, so cancellation and timeout
            // both log a warning and throw the same OperationCanceledException.
            var somethingCompleted = await Task.WhenAny(Task.Delay(TimeoutDuration, token), CommandCompletionSource.Task);
            if (somethingCompleted != CommandCompletionSource.Task)
            {
                logger.Warning("A scale command timedout. {@command}",CommandBody);
                throw new OperationCanceledException("Scale command timedout");
            }

            var response = await CommandCompletionSource.Task;
            return response;
        }

        /// <summary>
        /// Cancels an unfinished exchange, so a pending WaitForResponse sees its completion task
        /// and throws TaskCanceledException; a completed or already cancelled source is left as it
        /// is.
        /// </summary>
        public void Dispose()
        {
            if (this.CommandCompletionSource != null)
            {
                if (this.CommandCompletionSource.Task.Status != TaskStatus.RanToCompletion) {
                    this.CommandCompletionSource.TrySetCanceled();
                }
            }
        }
    }
}
