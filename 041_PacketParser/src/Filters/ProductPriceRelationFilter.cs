using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace PacketParser.Filters
{
    /// <summary>
    /// Price relations of products; a null or empty member leaves its criterion unset.
    /// </summary>
    public class ProductPriceRelationFilter
    {
        public Guid? ProductGuid { get; set; }
        public Guid? PriceLevelGuid { get; set; }
        public List<Guid> ProductGroupGuidList { get; set; }
        public EnPriceLevelType? Type { get; set; }
    }
}
