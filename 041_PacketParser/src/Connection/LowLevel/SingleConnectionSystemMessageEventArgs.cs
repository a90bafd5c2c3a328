using PacketParser.Entities;
using System.Threading;

namespace PacketParser.Connection.LowLevel
{
    /// <summary>
    /// A system instruction received on one connection, with its text and the connection it came
    /// from.
    /// </summary>
    public class SingleConnectionSystemMessageEventArgs : System.EventArgs
    {
        public EnServerMessageInstruction Instruction { get; set; }
        public string Data { get; set; }
        public string Url { get; set; }
        public string ConnectionId { get; set; }
        public CancellationToken cancellationToken { get; set; }
    }
}
