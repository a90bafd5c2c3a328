// Stand-in for the span senders of the Jaeger/OpenTracing client, which is not served here.
// The stand-in sends nothing over the network: a sender only counts the spans it is given.
using System.Threading;

namespace Jaeger.Senders
{
    public interface ISender
    {
        void Append(Span span);
    }
}

namespace Jaeger.Senders.Thrift
{
    /// <summary>Keeps the agent address it is given; spans handed to it are counted, not sent.</summary>
    public class UdpSender : Jaeger.Senders.ISender
    {
        private long _appendedCount;

        public UdpSender(string host, int port, int maxPacketSize)
        {
            Host = host;
            Port = port;
            MaxPacketSize = maxPacketSize;
        }

        public string Host { get; }

        public int Port { get; }

        public int MaxPacketSize { get; }

        public long AppendedCount => Interlocked.Read(ref _appendedCount);

        public void Append(Span span)
        {
            Interlocked.Increment(ref _appendedCount);
        }
    }
}
