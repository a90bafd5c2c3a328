/*
 * Wraps a StatusLock from the constructor. StatusLkForDisplay translates its Utilities.GetDisplay
 * text on each read.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.LkService
{
    public class StatusLockForDisplay
    {
        public StatusLock StatusLock { get; set; }
        public string StatusLkForDisplay => Utilities.GetTranslate(Utilities.GetDisplay(StatusLock));

        public StatusLockForDisplay(StatusLock statusLock)
        {
            StatusLock = statusLock;
        }
    }
}
