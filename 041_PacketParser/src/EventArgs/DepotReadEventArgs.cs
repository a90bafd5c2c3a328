using PacketParser.Entities;

namespace PacketParser.EventArgs
{
    /// <summary>
    /// Read request for depots; the receiver fills in the connection after parsing Args[1].
    /// </summary>
    public class DepotReadEventArgs : BaseEventArgs
    {
        public override string ToString()
        {
            return Json.ToStringJson(this);
        }
    }
}
