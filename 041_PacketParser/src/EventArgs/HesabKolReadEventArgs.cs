using PacketParser.Entities;

namespace PacketParser.EventArgs
{
    /// <summary>
    /// Read request raised for leave records; the receiver fills in the connection after parsing Args[1].
    /// </summary>
    public class HesabKolReadEventArgs : BaseEventArgs
    {
        public override string ToString()
        {
            return Json.ToStringJson(this);
        }
    }
}
