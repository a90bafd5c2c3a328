using PacketParser.Entities;
using PacketParser.Scale.EventArguments;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Scale
{
    /// <summary>
    /// A link to one or more scales (TCP client, TCP server side or serial port): it sends text
    /// commands and raises Received for every chunk read and Disconnected when the link drops.
    /// </summary>
    public interface IScaleConnection : IDisposable
    {
        ConnectionStatus Status { get; }

        ConnectionType ConnectionType { get; }

        event Func<object, ReadEventArgs, Task> Received;

        event Func<object, DisconnectEventArgs, Task> Disconnected;

        Task SendAsync(string data, CancellationToken token = default);
    }
}
