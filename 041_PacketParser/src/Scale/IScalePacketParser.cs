using PacketParser.EventArgs;
using PacketParser.Scale.EventArguments;
using System;
using System.Threading.Tasks;

namespace PacketParser.Scale
{
    /// <summary>
    /// Turns the text read from a scale connection into receipts, weights, raw packets and
    /// messages for the user.
    /// </summary>
    public interface IScalePacketParser
    {
        IScaleConnection Connection { get; }

        event Func<object, FactorEventArgs, Task> NewFactor;

        event Func<object, PacketEventArgs, Task> NewMessage;

        event Func<object, WeightEventArgs, Task> NewWeight;

        event Func<object, ShowMessageEventArgs, Task> MessageForUser;
    }
}
