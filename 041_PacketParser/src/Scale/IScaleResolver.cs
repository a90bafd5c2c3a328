using PacketParser.Scale.Entities;
using System.Net;
using System.Threading.Tasks;

namespace PacketParser.Scale
{
    /// <summary>
    /// Finds the stored scale behind a connection, by the remote address of a TCP client or by
    /// the name of a serial port.
    /// </summary>
    public interface IScaleResolver
    {
        Task<ScaleResolutionResult> ResolveIp(IPAddress remoteAddress);
        Task<ScaleResolutionResult> ResolveIp(string serialPortName);
    }
}
