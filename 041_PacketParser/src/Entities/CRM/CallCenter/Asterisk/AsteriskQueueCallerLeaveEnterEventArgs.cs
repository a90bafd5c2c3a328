using System.Collections.Generic;

namespace PacketParser.Entities.CRM.CallCenter.Asterisk
{
    public class AsteriskQueueCallerLeaveEnterEventArgs: BaseAsteriskEventArgs
    {
        public string Queue { get; set; }
        /// <summary>
        /// Displays the position of the caller in the queue before leaving.
        /// </summary>
        public string Position { get; set; }
        /// <summary>
        /// Displays the total number of calls left in the queue.
        /// </summary>
        public int Count { get; set; }
    }
}
