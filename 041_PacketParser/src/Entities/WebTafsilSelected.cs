using PacketParser.Entities.Interfaces.Accounting;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// A named list of detail accounts chosen by a user, with its rows in DetList.
    /// </summary>
    public class WebTafsilSelected : Serializable<WebTafsilSelected>, ITafsilSelected
    {
        public string Code { get; set; }
        public string Title { get; set; }
        public short? Type { get; set; }
        public Guid UGuid { get; set; }
        public string Description { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
        public List<WebTafsilSelectedDetList> DetList { get; set; }
    }
}
