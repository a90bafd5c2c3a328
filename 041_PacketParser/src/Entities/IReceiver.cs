/*
 * Internal contract for a packet handler. DataReceived takes a packet with a connection id and its
 * data and returns a Task for callers to await. The other two methods map a short action code to
 * names.
 */
namespace PacketParser.Entities
{
    using System.Threading.Tasks;

    internal interface IReceiver
    {
        Task DataReceived(Packet pack, string ConnectionUniqueId, ConnectionData Connection);
        string GetPacketActionName(short action);
        string GetPacketActionEnumName(short action);
    }
}
