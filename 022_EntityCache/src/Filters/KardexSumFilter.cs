/*
 * Criteria holder: ProductGroupGuids stays null until assigned, the two Has flags are plain bools
 * defaulting to false, and among the flags only the two status ones are nullable.
 */
using System;
using System.Collections.Generic;

namespace EntityCache.Filters
{
   public  class KardexSumFilter
    {
        public List<Guid> ProductGroupGuids { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public bool HasGardeshManfi { get; set; } = false;
        public bool HasOrderPoint { get; set; } = false;
        public bool? ProductStatus { get; set; }
        public bool? DepotStatus { get; set; }
        public string SearchString { get; set; } = "";
    }
}
