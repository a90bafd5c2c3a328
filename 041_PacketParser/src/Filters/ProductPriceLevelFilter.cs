using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace PacketParser.Filters
{
    /// <summary>
    /// Price levels; a null member leaves its criterion unset, IsLoadDefault and IsLoadSystem add the default and system levels.
    /// </summary>
    public class ProductPriceLevelFilter
    {
        public bool? Status { get; set; }
        public EnPriceLevelType? Type { get; set; }
        public bool? IsLoadDefault { get; set; }
        public bool IsLoadSystem { get; set; }
    }
}
