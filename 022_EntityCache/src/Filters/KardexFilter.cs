/*
 * Criteria holder of nullable Guid keys, paired date and unit-price bounds, and a nullable
 * Document value; Description and Serial start as empty strings rather than null.
 */
using PacketParser.Entities;
using System;

namespace EntityCache.Filters
{
  public  class KardexFilter
    {
        public Guid? MoeinGuid { get; set; }
        public Guid? TafsilGuid { get; set; }
        public Guid? PrdGuid { get; set; }
        public Guid? DepotGuid { get; set; }
        public Document? FactorType { get; set; }
        public Guid? PrdGroupGuid { get; set; }
        public Guid? UserGuid { get; set; }

        public DateTime? Date1 { get; set; }
        public DateTime? Date2 { get; set; }
        public decimal? UnitPrice1 { get; set; }
        public decimal? UnitPrice2 { get; set; }
        public string Description { get; set; } = "";
        public string Serial { get; set; } = "";
        /// <summary>
        /// Nullable short, so an unset value stays distinct from zero.
        /// </summary>
        public short? CountForDisplay { get; set; } 

    }
}
