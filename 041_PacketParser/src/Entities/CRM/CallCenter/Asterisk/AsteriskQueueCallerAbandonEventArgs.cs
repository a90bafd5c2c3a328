using System.Collections.Generic;

namespace PacketParser.Entities.CRM.CallCenter.Asterisk
{
    /// <summary>
    /// Raised when a caller leaves a queue before being answered. HoldTime and Position are ints
    /// here.
    /// </summary>
    public class AsteriskQueueCallerAbandonEventArgs : BaseAsteriskEventArgs
    {
        /// <summary>
        /// مدت زمان انتظار در صف
        /// </summary>
        public int HoldTime { get; set; }
        /// <summary>
        /// موقعیت مشترک در صف
        /// </summary>
        public int Position { get; set; }
        /// <summary>
        /// شماره صف
        /// </summary>
        public string Queue { get; set; }
    }
}
