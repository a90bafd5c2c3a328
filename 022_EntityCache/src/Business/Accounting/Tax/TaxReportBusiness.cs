/*
 * A plain tax record used for report lists, exposing only the ITax fields: guid, status, modified
 * time, name and slug.
 */
using System;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Tax;
using PacketParser;

namespace EntityCache.Business.Accounting.Tax
{
    public class TaxReportBusiness : ITax
    {
        public Guid Guid { get; set; }
        public bool Status { get; set; }
        public DateTime Modified { get; set; }
        public string Name { get; set; }
        public string Slug { get; set; }
    }
}
