using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Scale;
using PacketParser.Scale.EventArguments;
using Serilog;

namespace ScaleWirelessApi.Commands.Core
{
    /// <summary>
    /// Base for one request/reply exchange: send text, collect matching replies from the parser
    /// until IntendedResponseCount is reached, or time out.
    /// </summary>
    public abstract class ScaleCommand : IDisposable
    {
        /// <summary>
        /// Minimum timeout duration for a command.
        /// </summary>
        public const int MinimumTimeout = 1000;

        /// <summary>
        /// Maximum timeout duration for a command.
        /// </summary>
        public const int MaximumTimeout = 120000;


        /// <summary>
        /// Scale packet parser that responses for the command are sent.
        /// </summary>
        protected IScalePacketParser Parser;

        /// <summary>
        /// Connection lock to prevent multiple commands sent at the same time.
        /// </summary>
        protected readonly SemaphoreSlim ConnectionLock;

        /// <summary>
        /// Task source used to notify observers of when a commands timesout or returns responses.
        /// </summary>
        protected TaskCompletionSource<List<string>> CommandCompletionSource;

        /// <summary>
        /// Logger to use for this command.
        /// </summary>
        protected readonly ILogger logger;

        /// <summary>
        /// Track how many responses are expected.
        /// </summary>
        protected int ResponseCount;

        /// <summary>
        /// Responses sent back from the scale that match our command.
        /// </summary>
        protected List<string> Responses;

        /// <summary>
        /// Scale number. If correct command/response packets still don't come in, then double check that this matches your
        /// actual scale number.
        /// </summary>
        protected int ScaleNumber;

        /// <summary>
        /// Body of the packet that we need to send to the scale.
        /// </summary>
        public string CommandBody { get; set; }

        /// <summary>
        /// Start delimiter. Make sure that it matches the scale packet parser's properties that parse packets.
        /// </summary>
        public string StartDelimiter { get; } = "@";

        /// <summary>
        /// End delimiter. Make sure that it matches the scale packet parser's properties that parse packets.
        /// </summary>
        public string EndDelimiter { get; } = "$";

        /// <summary>
        /// Matched with Contains when ResponseBodyIsRegex is false, so any message that contains
        /// this text counts as a reply.
        /// </summary>
        private string responseBody;

        /// <summary>
        /// Response body that we need from the scale to call it a valid response to our command. Depending on the command
        /// and whether it is a regex or not, this could actually be more than just the packet for a response. The additional
        /// stuff could be empty/no meaning whatsoever.
        /// </summary>
        public string ResponseBody
        {
            get => responseBody;
            set => responseBody = value;
        }

        /// <summary>
        /// Whether the response body is a regex.
        /// </summary>
        public bool ResponseBodyIsRegex { get; protected set; }

        /// <summary>
        /// Timeout duration. Default is 20 seconds (20000ms).
        /// </summary>
        protected readonly int TimeoutDuration = 20000;

        /// <summary>
        /// Number of responses that are expected. This is used to determine whether the command is complete or not.
        /// </summary>
        protected int IntendedResponseCount = 1;

        /// <summary>
        /// Initializes a Scale Command.
        /// </summary>
        /// <param name="scaleNumber">Scale Number that this command is destined for.</param>
        /// <param name="parser">The scale packet parser instance that this command uses to send and receive packets.</param>
        /// <param name="connectionLock">Connection lock to ensure only a single command is sent at a given time.</param>
        /// <param name="timeoutDuration">Timeout duration.</param>
        /// <param name="logger">Logger instance. This is used to log by step command and also command related information.</param>
        public ScaleCommand(int scaleNumber, IScalePacketParser parser, SemaphoreSlim connectionLock, int timeoutDuration, ILogger logger)
        {
            Parser = parser ?? throw new ArgumentNullException(nameof(parser));

            // Range is inclusive: 1000 and 120000 are accepted, 999 or 120001 throw.
            if (timeoutDuration < MinimumTimeout || timeoutDuration > MaximumTimeout)
            {
                throw new ArgumentException($"Provided {nameof(timeoutDuration)} parameter must be between {MinimumTimeout}ms and {MaximumTimeout}ms");
            }

            this.TimeoutDuration = timeoutDuration;
            this.logger = logger;
            ConnectionLock = connectionLock;
            this.ScaleNumber = scaleNumber;
        }

        /// <summary>
        /// Send the command and wait for a response (or a timeout).
        /// </summary>
        /// <returns>List&lt;string&gt;.</returns>
        /// <exception cref="T:PacketParser.GuardTimeoutException"></exception>
        public virtual async Task<List<string>> SendAndWaitForResponseAsync(CancellationToken token = default(CancellationToken))
        {
            // Initialize command
            Responses = new List<string>();
            ResponseCount = 0;
            CommandCompletionSource = new TaskCompletionSource<List<string>>();

            // The lock wait allows TimeoutDuration plus one second, so a holder that runs to its
            // own full timeout can still release the lock in time for this wait.
            using (var gaurd = await Utilities.GaurdAsync(ConnectionLock, true,
                $"{nameof(ScaleCommand)}.{nameof(this.SendAndWaitForResponseAsync)}", TimeoutDuration + 1000, token))
            {
                // Subscribed only after the lock is held, so replies meant for another command's
                // exchange are not counted here.
                Parser.NewMessage += Parser_NewMessage;
                try
                {
                    // Send command
                    try
                    {
                        // The guard's token is passed on, so cancelling the guard cancels both the
                        // send and the wait.
                        await SendAsync(gaurd.Token);
                    }
                    catch
                    {
                        // Every send failure is turned into GuardTimeoutException, which replaces
                        // the original exception.
                        throw new GuardTimeoutException();
                    }

                    return await WaitForResponse(gaurd.Token);
                }
                finally
                {
                    // Always unsubscribed, even on timeout or failure, so a finished command never
                    // sees later packets.
                    Parser.NewMessage -= Parser_NewMessage;
                }
            }
        }

        /// <summary>
        /// New message packets. If the packet that we receive matches the expected response body, then increment report count.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">e.</param>
        protected virtual async Task Parser_NewMessage(object sender, PacketEventArgs e)
        {
            // Only a matching message can reach IntendedResponseCount, so completion happens at
            // most once per matching reply.
            if (!ResponseBodyIsRegex)
            {
                if (e.MessageBody.Contains(ResponseBody))
                {
                    ResponseCount++;
                    Responses.Add(e.MessageBody);

                    // Equality rather than >= means completion fires only on the exact count;
                    // TrySetResult also ignores any second attempt.
                    if (IntendedResponseCount == ResponseCount)
                    {
                        CommandCompletionSource.TrySetResult(Responses);
                    }
                }
            }
            else
            {
                // With a regex, only the matched part is stored, not the whole message.
                var match = Regex.Match(e.MessageBody, ResponseBody);
                if (match.Success)
                {
                    ResponseCount++;
                    Responses.Add(match.Value);
                }

                // Checked even when nothing matches; with IntendedResponseCount 0, the first
                // message of any kind completes the command with an empty list.
                if (IntendedResponseCount == ResponseCount)
                {
                    CommandCompletionSource.TrySetResult(Responses);
                }
            }
        }

        /// <summary>
        /// Sends the command to the scale. This creates the command text itself (via GetCommandText) and then sends the actual command to the Scale (via
        /// SendAsync).
        /// </summary>
        public virtual Task SendAsync(CancellationToken token = default(CancellationToken))
        {
            return SendAsync(GetCommandText(), token);
        }

        /// <summary>
        /// Sends the specified text to the Scale.
        /// </summary>
        /// <param name="text">Text to send</param>
        /// <exception cref="System.InvalidOperationException">Connection is not connected</exception>
        protected Task SendAsync(string text, CancellationToken token = new CancellationToken())
        {
            // Checked before every send, so a dropped link fails at once instead of waiting for
            // the timeout.
            if (Parser.Connection.Status != ConnectionStatus.Connected)
            {
                throw new InvalidOperationException("Connection is not connected");
            }

            return Parser.Connection.SendAsync(text, token);
        }

        /// <summary>
        /// Gets the command text that is sent to the scale when the command is sent.
        /// </summary>
        /// <returns>System.String.</returns>
        public virtual string GetCommandText()
        {
            // A lone "*" is sent bare with CRLF and no delimiters; anything else becomes e.g.
            // "@S1,I252,A0,D0,$".
            if (this.CommandBody == "*")
            {
                return "*\r\n";
            }
            return StartDelimiter + this.CommandBody + EndDelimiter;
        }

        /// <summary>
        /// Waits for response is also timeout duration is exceed.
        /// </summary>
        public virtual async Task<List<string>> WaitForResponse(CancellationToken token)
        {
            // The delay uses the same token, so cancelling throws OperationCanceledException from
            // the delay as well.
            if (await Task.WhenAny(Task.Delay(TimeoutDuration, token), CommandCompletionSource.Task) !=
                CommandCompletionSource.Task)
            {
                logger.Warning("A scale command timedout. {@command}", CommandBody);
                throw new OperationCanceledException("Scale command timedout");
            }

            return await CommandCompletionSource.Task;
        }

        /// <summary>
        /// Dispose and cleanup task source.
        /// </summary>
        public void Dispose()
        {
            // Cancelling a completion source that is still pending releases anything awaiting it;
            // one that has already finished is left as it is.
            if (CommandCompletionSource != null &&
                CommandCompletionSource.Task.Status != TaskStatus.RanToCompletion)
            {
                CommandCompletionSource.TrySetCanceled();
            }
        }
    }
}
