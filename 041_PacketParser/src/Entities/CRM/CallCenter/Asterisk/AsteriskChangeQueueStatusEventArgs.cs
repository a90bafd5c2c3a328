using System;

namespace PacketParser.Entities.CRM.CallCenter.Asterisk
{

    /// <summary>
    /// Carries a queue's transition from OldState to NewState together with its limits.
    /// </summary>
    public class AsteriskChangeQueueStatusEventArgs: System.EventArgs
    {
        /// <summary>
        /// صف کال سنتر که باید در دیتابیس کیو باشد
        /// </summary>
        public string Queue { get; set; }
        public IssabelQueueState OldState { get; set; }
        public IssabelQueueState NewState { get; set; }
        /// <summary>
        /// MaxCount and MaxSeconds are short, so each is capped at 32767.
        /// </summary>
        public short MaxCount { get; set; }
        public short MaxSeconds { get; set; }

        public EnIssabelErrorType IssabelErrorType { get; set; }
    }
}
