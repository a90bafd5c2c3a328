/*
 * Wraps a PayamakSendStatus. Status has a public setter and StatusForDisplay is recomputed on each
 * read, so the text follows any later change.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Settings
{
    public class PayamakSendStatusForDisplay
    {
        public PayamakSendStatus Status { get; set; }
        public string StatusForDisplay { get { return Utilities.GetTranslate(Utilities.GetDisplay(Status)); } }
        public PayamakSendStatusForDisplay(PayamakSendStatus status)
        {
            Status = status;
        }
    }
}
