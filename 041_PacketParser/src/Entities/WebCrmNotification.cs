using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// A phone-call notification shown by the CRM: the call's Guid, its kind, time and call id.
    /// </summary>
    public class WebCrmNotification : Serializable<WebCrmNotification>
    {
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public EnumNotification Type { get; set; }
        public DateTime EventTime { get; set; }
        public string Uuid { get; set; }
    }
}
