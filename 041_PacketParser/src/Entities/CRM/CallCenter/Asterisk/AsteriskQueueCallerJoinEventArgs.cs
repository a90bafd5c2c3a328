/*
 * Queue-join event data; unlike the abandon event, Position is a string here while Count is an
 * int.
 */
using System.Collections.Generic;

namespace PacketParser.Entities.CRM.CallCenter.Asterisk
{
    public class AsteriskQueueCallerJoinEventArgs : BaseAsteriskEventArgs
    {
        public int Count { get; set; }
        public string Queue { get; set; }
        public string Position { get; set; }
    }
}
