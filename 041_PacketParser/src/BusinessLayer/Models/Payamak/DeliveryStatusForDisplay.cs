/*
 * Wraps a DeliveryStatus so it can be shown as translated display text.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Payamak
{
    public class DeliveryStatusForDisplay
    {
        public DeliveryStatusForDisplay(DeliveryStatus deliveryStatus)
        {
            DeliverySt = deliveryStatus;
        }

        public DeliveryStatus DeliverySt { get; set; }

        public string ResultForDisplay
        {
            // Recomputed on each read, first GetDisplay and then GetTranslate, so a changed
            // DeliverySt shows at once.
            get { return Utilities.GetTranslate(Utilities.GetDisplay(DeliverySt)); }
        }
    }
}
