/*
 * Writes a four-digit access password to a scale with I102 A2, with a 1000 ms timeout. The
 * constructor rejects bad input before any body exists.
 */
using Serilog;
using PacketParser;
using PacketParser.Scale;
using System;
using System.Threading;
using ScaleWirelessApi.Commands.Core;

namespace ScaleWirelessApi.Commands
{
    public class WriteAccessPasswordCommand : ScaleCommand
    {
        public const int PasswordLength = 4;

        public WriteAccessPasswordCommand(int scaleNumber, string password, IScalePacketParser parser, SemaphoreSlim connectionLock, ILogger logger)
            : base(scaleNumber, parser, connectionLock, 1000, logger)
        {
            // Null, empty, and any length other than 4 all throw the same ArgumentException.
            if (string.IsNullOrEmpty(password) || password.Length != PasswordLength)
            {
                throw new ArgumentException(string.Format("Password length must be equal to {0}", PasswordLength));
            }

            // Char.IsDigit also accepts non-ASCII decimal digits, and these pass this check.
            foreach (var item in password)
            {
                if (!Char.IsDigit(item))
                {
                    throw new ArgumentException("Password characters must be digits");
                }
            }

            // The password "1234" on scale 5 gives "S5,I102,A2,D1234,".
            CommandBody = string.Format("S{0},I102,A2,D{1},", scaleNumber, password);
            // Only a reply carrying D0 matches.
            ResponseBody = string.Format("S{0},I102,A2,D0,", scaleNumber);
        }
    }
}
