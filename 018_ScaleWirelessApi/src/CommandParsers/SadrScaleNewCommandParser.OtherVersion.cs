/*
 * Parses Sadr scale text made of a sign, digits, an optional dot, more digits and two letters from
 * w and n into weight events. It adds its own Received and Disconnected handlers alongside those
 * of the base. As a result each chunk is forwarded raw through NewMessage and also appended to
 * Buffer. Every reading found in Buffer is removed and raised as NewWeight.
 */
using PacketParser.EventArgs;
using PacketParser.Scale.EventArguments;
using PacketParser.Scale;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Serilog;

namespace ScaleWirelessApi.CommandParsers
{
    public class SadrScaleNewCommandParser : SadrScaleBaseCommandParser
    {
        private Regex readWeightRegex = new Regex(@"[+-]{1}[0-9]{0,10}[\.]{0,1}[0-9]{0,10}[wn]{2}");
        private DateTime _lastResetBufferTime = DateTime.Now.AddMonths(-1);

        public SadrScaleNewCommandParser(IScaleConnection connection, ILogger logger, MicroScaleInfo microScaleInfo) : base(connection, logger, microScaleInfo)
        {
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
            bool findMore = false;
            Buffer += e.Data;
            Lgger.Verbose("buffer: {buffer}", Buffer);
            do
            {
                // Each pass removes the match from Buffer, so the loop ends once no reading
                // remains.
                Match match = readWeightRegex.Match(Buffer);

                if (!string.IsNullOrEmpty(match.Value))
                    Buffer = Buffer.Replace(match.Value, "");

                if (match.Success)
                {
                    // For example, "+12.345wn" loses its "wn" suffix to give "+12.345" before
                    // ParseToDecimal.
                    decimal weight = PacketParser.Utilities.ParseToDecimal(match.Value.ToLower().Replace("wn", "").Replace("ww", ""), 0, 4);
                    // The parsed weight itself is passed as the event sender.
                    FireNewWeight(weight, new WeightEventArgs(Scale.WeightZarib, weight, null, null, Scale, DateTime.Now));
                    findMore = true;
                }
                else
                    findMore = false;
            } while (findMore);

            if (_lastResetBufferTime.Subtract(DateTime.Now).TotalMinutes > 10)
            {
                _lastResetBufferTime = DateTime.Now;
                Buffer = "";
            }

            return Task.CompletedTask;
        }
    }
}
