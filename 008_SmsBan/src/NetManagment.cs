using System.Windows.Forms;
using Serilog;
using System;

namespace Sms_Ban
{
    /// <summary>
    /// One row of the message grid. The grid columns bind to Number, Message, SenderNumber and
    /// SentTime by property name, so renaming any of these breaks the binding.
    /// </summary>
    public class ClsMessages
    {
        /// <summary>
        /// Set once when the object is created and has no setter, so each row keeps its own id.
        /// </summary>
        public Guid MessGuid { get; } = Guid.NewGuid();
        public string Message { get; set; }
        public string Number { get; set; }
        public string SenderNumber { get; set; }
        public string RefrenceNumber { get; set; }
        /// <summary>
        /// Nullable, so a row can exist with no time set.
        /// </summary>
        public DateTime? SentTime { get; set; }
    }
    public class NetAccountMetaData
    {
        public string DevertTo { get; set; }

        public DateTime DivertDate { get; set; }
    }
}
