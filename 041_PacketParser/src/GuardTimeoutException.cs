using System;

namespace PacketParser
{
    /// <summary>
    /// A scale command (018 ScaleWirelessApi's ScaleCommand) that could not be sent, or got no answer, within its time.
    /// </summary>
    public class GuardTimeoutException : TimeoutException
    {
    }
}
