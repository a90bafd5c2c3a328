using System;

namespace PacketParser.Entities.CRM.CallCenter.Asterisk
{
    /// <summary>
    /// Unlike the other queue event types here, this class derives from neither EventArgs nor
    /// BaseAsteriskEventArgs.
    /// </summary>
    public class AsteriskAgentConnectEventArgs
    {
        public string Channel { get; set; }
        public DateTime DateReceived { get; set; }
        public string Privilege { get; set; }
        public string Server { get; set; }
        /// <summary>
        /// Timestamp is kept as a double, separately from DateReceived.
        /// </summary>
        public double Timestamp { get; set; }
        public string UniqueId { get; set; }
        public string LinkedId { get; set; }

        /// <summary>
        /// The name of the queue that answered/transferred the incoming call. Only available when the variable __REALTIME_DATA has been created. Must only be used by the web interface for statistical purpose.
        /// </summary>
        public string Queue { get; set; }

        /// <summary>
        /// The extensin that answered this incoming call, only available when the variable __REALTIME_DATA has been created. Must only be uesd'by the web interface for statistical purpose.
        /// </summary>
        public string Member { get; set; }

        public string MemberName { get; set; }

        /// <summary>
        /// Dialed Number
        /// </summary>
        public string DialedNumber { get; set; }

        /// <summary>
        /// Used to hold incoming number
        /// </summary>
        public string CallerIdNumber { get; set; }
    }
}
