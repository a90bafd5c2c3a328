/*
 * Wraps a DeliveryStatus value so it can be shown through the shared EnumForDisplay text lookup.
 */
using PacketParser.Entities;

namespace PacketParser
{
    public class DeliveryStatusForDisplay : EnumForDisplay<DeliveryStatus>
    {
        public DeliveryStatusForDisplay(DeliveryStatus enumItem) : base(enumItem)
        {

        }
    }
}
