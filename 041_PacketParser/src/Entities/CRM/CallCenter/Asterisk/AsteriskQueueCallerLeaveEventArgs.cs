/*
 * Queue-leave event data with the join event's members; Position is again a string.
 */
using System.Collections.Generic;

namespace PacketParser.Entities.CRM.CallCenter.Asterisk
{
    public class AsteriskQueueCallerLeaveEventArgs : BaseAsteriskEventArgs
    {
        public string Queue { get; set; }
        public string Position { get; set; }
        public int Count { get; set; }
    }
}
