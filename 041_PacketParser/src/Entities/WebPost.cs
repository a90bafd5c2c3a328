using PacketParser.Entities.Interfaces.Global;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// A post of the dashboard slider (image, link, title) shown between its start and end dates.
    /// </summary>
    public class WebPost : Serializable<WebPost>, IPost
    {
        public byte[] Image { get; set; }
        public string Link { get; set; }
        public DateTime Startdate { get; set; }
        public DateTime EndDate { get; set; }
        public string Title { get; set; }
        public EnTypePost Type { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
    }
}
