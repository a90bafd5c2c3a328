/*
 * Wraps an EnTargetType. TicketTargetEnumForDisplay translates its GetDisplay text through
 * GetTranslate and is recomputed on every read.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Ticket
{
    public class TicketTargetForDisplay
    {
        public EnTargetType TicketTarget { get; set; }
        public string TicketTargetEnumForDisplay
        {
            get { return Utilities.GetTranslate(Utilities.GetDisplay(TicketTarget)); }
        }

        public TicketTargetForDisplay(EnTargetType ticketTarget)
        {
            TicketTarget = ticketTarget;
        }
    }
}
