using System;
using System.Collections.Generic;

namespace PacketParser.Entities.Global
{
    /// <summary>
    /// A message pushed to the clients of a source, shown until its expiry date.
    /// </summary>
    public class WebPushNotification : Serializable<WebPushNotification>
    {
        public Guid Guid { get; set; }
        public ENSource Source { get; set; }
        public EnPushNotificationType Type { get; set; }
        public DateTime Date { get; set; }
        public DateTime ExpireDate { get; set; }
        public string Message { get; set; }
        public string Title { get; set; }
        public short DisplayCount { get; set; }
        public DateTime ModifiedDate { get; set; }
        public string HelperUri { get; set; }
    }
}
