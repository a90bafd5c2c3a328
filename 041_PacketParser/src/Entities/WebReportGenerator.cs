using PacketParser.Entities.Interfaces.Accounting;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace PacketParser.Entities
{
    /// <summary>
    /// A report layout made with the report designer (Rpt holds the layout), the document type it
    /// belongs to, the program versions it works with and the parameters it asks for.
    /// </summary>
    [Serializable]
    public class WebReportGenerator : Serializable<WebReportGenerator>, IReportGenerator
    {
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Rpt { get; set; }
        public int Version { get; set; }
        public DateTime LastUpdate { get; set; }
        public Document? Document { get; set; }
        public StiType? Type { get; set; }
        public string CompatibleVerStart { get; set; }
        public string ComPatibleVerEnd { get; set; }
        public List<WebReportGeneratorDet> webReportGeneratorDet { get; set; } = new List<WebReportGeneratorDet>();
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
    }
}
