using PacketParser.Entities;

namespace PacketParser.Payamak.Models
{
    /// <summary>
    /// Delivery state of one sent message, by the reference id its send returned.
    /// </summary>
    public class PayamakStatusResponse
    {
        public long RefrenceId { get; set; }
        public DeliveryStatus DeliverySt { get; set; }
    }
}
