/*
 * Holds criteria for a summed kardex query. SearchString starts empty, KardexAffective starts true
 * and ProductGroupGuids starts null; ProductStatus and DepotStatus are nullable, so they can stay
 * unset.
 */
using System;
using System.Collections.Generic;

namespace PacketParser.Filters
{
    public class KardexSumFilter
    {
        public List<Guid> ProductGroupGuids { get; set; }
        public string SearchString { get; set; } = "";
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public bool HasGardeshManfi { get; set; }
        public bool HasOrderPoint { get; set; }
        public bool KardexAffective { get; set; } = true;
        public bool? ProductStatus { get; set; }
        public bool? DepotStatus { get; set; }
    }
}
