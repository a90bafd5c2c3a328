/*
 * A plain tax record for reports, carrying only its guid, status, modified time, name and slug
 * through ITax.
 */
using System;
using PacketParser.Entities.Interfaces.Accounting.Tax;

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
