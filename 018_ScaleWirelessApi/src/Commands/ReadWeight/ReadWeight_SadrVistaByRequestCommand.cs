/*
 * Describes a read-weight request whose command body is "*" and whose response is matched as the
 * regular expression [0-9]{0,100}. The scale number, parser, connection lock, logger and 2000 are
 * passed to the ScaleCommand base.
 */
using PacketParser.Scale;
using ScaleWirelessApi.Commands.Core;
using System.Threading;
using Serilog;

namespace ScaleWirelessApi.Commands.ReadWeight
{
    public class ReadWeight_SadrVistaByRequestCommand : ScaleCommand
    {
        /// <summary>
        /// Never assigned here, so both delimiters are null.
        /// </summary>
        public override string StartDelimiter { get; }

        public override string EndDelimiter { get; }
        public ReadWeight_SadrVistaByRequestCommand(int scaleNumber, IScalePacketParser parser, SemaphoreSlim connectionLock, ILogger logger)
            : base(scaleNumber, parser, connectionLock, 2000, logger)
        {
            CommandBody = "*";
            ResponseBodyIsRegex = true;
            ResponseBody = @"[0-9]{0,100}";
        }
    }
}
