using PacketParser.Entities;
using System.Collections.Generic;

namespace PacketParser.EventArgs
{
    /// <summary>
    /// A request for the delivery state of some records: Requests names them (by Guid) and the
    /// answer comes back as WebDelivery read responses.
    /// </summary>
    public class DeliveryReadEventArgs : BaseEventArgs
    {
        public List<WebDelivery> Requests { get; set; } = new List<WebDelivery>();
        public PacketType PacketType { get; set; }

        public override string ToString()
        {
            return Json.ToStringJson(this);
        }
    }
}
