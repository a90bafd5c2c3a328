/*
 * Reads signed readings that end in two w/n letters from one scale connection's text stream and
 * raises each one through NewWeight with the scale info and WeightZarib. Chunks build up in a
 * string buffer. Each matched reading is removed from the buffer before it is parsed, and leftover
 * text waits for the next chunk. The constructor starts a loop that clears the buffer every
 * minute, and a disconnect clears it at once. Dispose detaches both handlers and drops all event
 * subscribers.
 */
using PacketParser;
using PacketParser.EventArgs;
using PacketParser.Entities.Interfaces;
using PacketParser.Scale;
using PacketParser.Scale.EventArguments;
using Serilog;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace ScaleWirelessApi.CommandParsers
{
    public class PandScaleCommandParser : IScalePacketParser
    {
        private bool _isDisposed=false;
        private string buffer;
        public IScaleConnection Connection { get; private set; }
        /// <summary>
        /// A match needs a sign and two trailing w/n letters; "-0.75ww" matches, while "12.5wn" has
        /// no sign and does not.
        /// </summary>
        private Regex readWeightRegex = new Regex("[+-]{1}[0-9]{0,10}[\\.]{0,1}[0-9]{0,10}[wn]{2}");
        private readonly ILogger logger;
        private MicroScaleInfo _scale;
        public event Func<object, FactorEventArgs, Task> NewFactor;
        public event Func<object, PacketEventArgs, Task> NewMessage;
        public event Func<object, WeightEventArgs, Task> NewWeight;
        public event Func<object, ShowMessageEventArgs, Task> MessageForUser;
        private DateTime _lastResetBufferTime = DateTime.Now.AddMonths(-1);
        public PandScaleCommandParser(IScaleConnection connection, ILogger logger, MicroScaleInfo microScaleInfo)
        {
            Connection = connection;
            this.logger = logger;
            _scale = microScaleInfo;
            Connection.Received += Connection_Received;
            Connection.Disconnected += Connection_Disconnected;
            // Started without awaiting, so the buffer-clearing loop runs on the thread pool while
            // chunks keep arriving.
            Task.Run(ResetBufferAsync);
        }
        public bool IsDisposed => _isDisposed;
        private async Task ResetBufferAsync()
        {
            while (!IsDisposed)
            {
                try
                {
                    // The first pass runs before any delay, and each later pass comes 60 seconds
                    // after the one before; pending partial text is dropped either way.
                    if (!string.IsNullOrEmpty(buffer))
                    {
                        buffer = "";
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
                finally
                {
                    await Task.Delay(60000);
                }
            }
        }
        private Task Connection_Disconnected(object sender, DisconnectEventArgs e)
        {
            buffer = "";
            return Task.CompletedTask;
        }
        private Task Connection_Received(object sender, ReadEventArgs e)
        {
            bool finished = false;
            // Appending to a null buffer yields just the chunk, so no initial value is needed.
            buffer += e.Data;
            logger.Verbose("buffer: {buffer}", buffer);
            do
            {
                var match = readWeightRegex.Match(buffer);
                if (!string.IsNullOrEmpty(match.Value))
                {
                    // Every occurrence of the matched text is removed, not only the first one.
                    buffer = buffer.Replace(match.Value, "");
                }
                // With no subscriber the match is still removed from the buffer, but the loop
                // stops and no event is raised.
                if (match.Success && NewWeight != null)
                {
                    // For "-0.75ww" the stripped text is "-0.75"; the returned handler task is not
                    // awaited.
                    NewWeight(this, new WeightEventArgs(_scale.WeightZarib, match.Value.ToLower()
                        .Replace("wn", "")
                        .Replace("ww", "")
                        .ParseToDecimal(),scale:_scale, DateTime.Now));
                    finished = true;
                }
                else
                {
                    // The loop repeats only after a successful match, so it stops once no reading
                    // is left in the buffer.
                    finished = false;
                }
            }
            while (finished);
            if (this._lastResetBufferTime.Subtract(DateTime.Now).TotalMinutes > 10) 
            {
                _lastResetBufferTime = DateTime.Now;
                buffer = "";
            }
            return Task.CompletedTask;
        }
        public void Dispose()
        {
            try
            {
                // A repeat call returns here.
                if (_isDisposed)
                    return;
                _isDisposed = true;
                if (Connection != null)
                {
                    Connection.Received -= Connection_Received;
                    Connection.Disconnected -= Connection_Disconnected;

                }
                // Dropping the subscribers releases the references this parser holds to their
                // handlers.
                NewFactor = null;
                NewMessage = null;
                NewWeight = null;
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }
    }
}
