/*
 * Adds weight parsing on top of the base. A second Received handler appends each chunk to the
 * protected Buffer, cuts every match out of it and raises it through FireNewWeight, while the base
 * handler still forwards the same chunk as NewMessage. A second disconnect handler also empties
 * Buffer, and the constructor starts one more reset loop besides the base one.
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
    /// <summary>
    /// Reads the same signed "wn" format as the Calbevan parser, collected in the shared Buffer.
    /// </summary>
    public class SadrScaleNewCommandParser : SadrScaleBaseCommandParser
    {
        /// <summary>
        /// "-3.2ww" matches and becomes "-3.2" after the suffix is stripped.
        /// </summary>
        private Regex readWeightRegex = new Regex("[+-]{1}[0-9]{0,10}[\\.]{0,1}[0-9]{0,10}[wn]{2}");
        private DateTime _lastResetBufferTime = DateTime.Now.AddMonths(-1);
        public SadrScaleNewCommandParser(IScaleConnection connection, ILogger logger, MicroScaleInfo microScaleInfo) : base(connection, logger, microScaleInfo)
        {
            // The base constructor has already subscribed its handlers, so each chunk reaches both
            // the base handler and this one.
            Connection.Received += Connection_Received1;
            Connection.Disconnected += Connection_Disconnected1;
            Task.Run(ResetBufferAsync);
        }
        private Task Connection_Disconnected1(object arg1, DisconnectEventArgs arg2)
        {
            Buffer = "";
            return Task.CompletedTask;
        }
        private Task Connection_Received1(object sender, ReadEventArgs e)
        {
            Log.Verbose("SadrScaleNewCommandParser_ConnectionReceived1");

            bool finished = false;
            Buffer += e.Data;
            Lgger.Verbose("buffer: {buffer}", Buffer);
            do
            {
                var match = readWeightRegex.Match(Buffer);
                if (!string.IsNullOrEmpty(match.Value))
                {
                    // Every occurrence of the matched text leaves the buffer, so duplicate
                    // readings are removed together.
                    Buffer = Buffer.Replace(match.Value, "");
                }
                // No subscriber check is needed here because FireNewWeight invokes NewWeight only
                // when it is set.
                if (match.Success)
                {
                    decimal factor = default;
                    factor = match.Value.ToLower()
                        .Replace("wn", "")
                        .Replace("ww", "")
                        .ParseToDecimal();
                    // The parsed decimal is passed as the sender, so subscribers get that value as
                    // the sender argument, and WeightEventArgs carries it too.
                    FireNewWeight(factor,new WeightEventArgs(Scale.WeightZarib, factor, scale:Scale, DateTime.Now));
                    finished = true;
                }
                else
                {
                    // The loop ends at the first failed match and leaves any partial text for the
                    // next chunk.
                    finished = false;
                }
            }
            while (finished);
            if (this._lastResetBufferTime.Subtract(DateTime.Now).TotalMinutes > 10)
            {
                _lastResetBufferTime = DateTime.Now;
                Buffer = "";
            }
            return Task.CompletedTask;
        }

    }
}
