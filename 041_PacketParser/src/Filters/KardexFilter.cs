/*
 * Holds kardex query criteria: optional ids, a date range, a unit-price range, text fields and an
 * ordering. Description and Serial start as empty strings rather than null, while Order and
 * ProductGroupList start null.
 */
using System;
using PacketParser.Entities;

namespace PacketParser.Filters
{
    public class KardexFilter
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
        /// Unlike the other nullable members, this flag starts true, so a new filter has it set
        /// until the caller changes it.
        /// </summary>
        public bool? KardexAffective { get; set; } = true;
        public short? CountForDisplay { get; set; }
        public IOrder Order { get; set; }
        /// <summary>
        /// Product groups whose rows are kept; null or empty keeps every group.
        /// </summary>
        public System.Collections.Generic.List<Guid> ProductGroupList { get; set; }
    }
}
