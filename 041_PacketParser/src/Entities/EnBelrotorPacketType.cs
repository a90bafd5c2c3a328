// ReSharper disable once CheckNamespace

namespace PacketParser.Entities
{
    /// <summary>
    /// The first five members carry the codes of the ASCII control characters STX, ETX, EOT, ACK
    /// and NAK.
    /// </summary>
    public enum EnBelrotorPacketType : int
    {
        //http://efung.ir/general/fa/3/productcat/2/product/1823/serial-protocol-fa
        Stx = 2,
        Etx = 3,
        Eot = 4,
        Ack = 6,
        Nack = 21,
        Request = 25,
        Response = 26,
        Unknown = 27,
        Inm = 241,
    }
}
