using PacketParser.Entities.Interfaces.Accounting.TozieList;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// A distribution list: the documents handed to one driver and car on a date.
    /// </summary>
    public class WebTozieList : Serializable<WebTozieList>, ITozieList
    {
        public int Number { get; set; }
        public DateTime DateM { get; set; }
        public string DriverName { get; set; }
        public string DriverMobile1 { get; set; }
        public string DriverMobile2 { get; set; }
        public string CarNumber { get; set; }
        public string Description { get; set; }
        public Guid CashierGuid { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
    }
}
