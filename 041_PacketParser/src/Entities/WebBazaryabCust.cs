using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// A marketer (bazaryab) linked to a customer in an area, as it travels between client and server.
    /// </summary>
    public class WebBazaryabCust : Serializable<WebBazaryabCust>
    {
        public int ID { get; set; }
        public int BazaryabID { get; set; }
        public int CustID { get; set; }
        public int MantagheID { get; set; }
        public Guid BazaryabGuid { get; set; }
        public Guid CustGuid { get; set; }
        public Guid Guid { get; set; }
        public string Description { get; set; }
        public Guid MantagheGuid { get; set; }
    }
}
