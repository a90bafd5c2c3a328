/*
 * Reads a weight from each chunk the connection delivers, keeping no text from one chunk to the
 * next. The first run of one to ten digits is parsed, divided by 1000 and raised through NewWeight
 * with the scale info. The constructor also starts the minute-by-minute loop that clears the
 * buffer field. Dispose drops the event subscribers and detaches from the connection.
 */
using PacketParser;
using PacketParser.EventArgs;
using PacketParser.Entities.Interfaces;
using PacketParser.Scale;
using PacketParser.Scale.EventArguments;
using Serilog;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace ScaleWirelessApi.CommandParsers
{
    public class RadinScaleCommandParser : IScalePacketParser
    {
        private bool _isdDisposed=false;
        private string buffer = "";
        public IScaleConnection Connection { get; private set; }
        /// <summary>
        /// Only the first run of digits counts; in "W 012345678901" the match is the first ten
        /// digits, "0123456789".
        /// </summary>
        private Regex readWeightRegex =new Regex("[0-9]{1,10}");
        private readonly ILogger logger;
        private MicroScaleInfo _scale;
        public event Func<object, FactorEventArgs, Task> NewFactor;
        public event Func<object, PacketEventArgs, Task> NewMessage;
        public event Func<object, WeightEventArgs, Task> NewWeight;
        public event Func<object, ShowMessageEventArgs, Task> MessageForUser;
        private DateTime _lastResetBufferTime = DateTime.Now.AddMonths(-1);
        public RadinScaleCommandParser(IScaleConnection connection, ILogger logger, MicroScaleInfo microScaleInfo)
        {
            Connection = connection;
            this.logger = logger;
            _scale = microScaleInfo;
            Connection.Received += Connection_Received;
            Connection.Disconnected += Connection_Disconnected;
            // Started without awaiting, so the clearing loop runs alongside incoming chunks.
            Task.Run(ResetBufferAsync);
        }
        public bool IsDisposed => _isdDisposed;
        private async Task ResetBufferAsync()
        {
            while (!IsDisposed)
            {
                try
                {
                    // Clears the field at once and then every 60 seconds until disposal is seen
                    // after a delay.
                    if ( !string.IsNullOrEmpty(buffer))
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
        /// <summary>
        /// There is nothing to clear here, because Connection_Received works only on the current
        /// chunk.
        /// </summary>
        private Task Connection_Disconnected(object sender, DisconnectEventArgs e)
        {
            return Task.CompletedTask;
        }
        private Task Connection_Received(object sender, ReadEventArgs e)
        {
            // Each call starts from this chunk alone, so nothing carries over between calls.
            string tempBuffer = e.Data;
            logger.Verbose("buffer: {buffer}", tempBuffer);
            var match = readWeightRegex.Match(tempBuffer);
            if (!string.IsNullOrEmpty(match.Value))
            {
                tempBuffer = tempBuffer.Replace(match.Value, "");
            }
            if (match.Success && NewWeight != null)
            {
                var temp = Text.SplitString(match.Value, " ").Where(p=>!string.IsNullOrEmpty(p?.Trim())).LastOrDefault();
                // An empty piece raises nothing; otherwise the parsed value is divided by 1000, so
                // a parsed 12345 becomes 12.345.
                if (!string.IsNullOrEmpty(temp))
                    NewWeight(this, new WeightEventArgs(_scale.WeightZarib, temp.ParseToDecimal(0, 0)/1000, scale:_scale, DateTime.Now));
            }
            if (this._lastResetBufferTime.Subtract(DateTime.Now).TotalMinutes > 10) 
            {
                _lastResetBufferTime = DateTime.Now;
                tempBuffer = "";
            }
            return Task.CompletedTask;
        }
        public void Dispose()
        {
            try
            {
                // A repeat call returns here, so the cleanup runs once.
                if (_isdDisposed)
                    return;
                _isdDisposed = true;
                // Subscribers are dropped before detaching, so no event is raised once disposal
                // has started.
                NewFactor = null;
                NewMessage = null;
                NewWeight = null;
                if (Connection != null)
                {
                    Connection.Received -= Connection_Received;
                    Connection.Disconnected -= Connection_Disconnected;

                }
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }
    }
}
