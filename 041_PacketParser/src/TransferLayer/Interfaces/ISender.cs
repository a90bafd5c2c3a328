using System.Threading.Tasks;

namespace PacketParser.TransferLayer.Interfaces
{
    /// <summary>
    /// Something that can put a packet on the wire to one connection; PacketDeliveryManager uses it
    /// for each delivery attempt.
    /// </summary>
    public interface ISender
    {
        Task SendData(Packet packet, string connectionUniqueId);
    }
}
