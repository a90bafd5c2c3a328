using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// A marketer (bazaryab) linked to a customer in an area, as it travels between client and server.
    /// </summary>
    public class WebBazaryabCust : Serializable<WebBazaryabCust>
    {
        public Guid BazaryabGuid { get; set; }
        public Guid CustGuid { get; set; }
        public Guid Guid { get; set; }
        public string Description { get; set; }
        public Guid MantagheGuid { get; set; }
    }
}
