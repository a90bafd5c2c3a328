using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// One log entry of a user action, with its part and message.
    /// </summary>
    public class WebLog : Serializable<WebLog>, ILog
    {
        public DateTime DateM { get; set; }
        public string Message { get; set; }
        public string UserDescription { get; set; }
        public LogPartEnum LogPart { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
    }
}
