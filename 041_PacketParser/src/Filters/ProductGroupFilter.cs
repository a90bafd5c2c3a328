using System;
using PacketParser.Entities;

namespace PacketParser.Filters
{
    /// <summary>
    /// Product groups asked for by one system. Type narrows to one product type when set;
    /// LoadJustParents keeps only the groups that have children; LoadParentWithGuidEmpty also
    /// returns the groups at the top of the tree (no parent).
    /// </summary>
    public class ProductGroupFilter
    {
        public EnSystem System { get; set; }
        public EnProductType? Type { get; set; }
        public bool LoadJustParents { get; set; }
        public bool LoadParentWithGuidEmpty { get; set; } = true;
        public bool? Status { get; set; } = true;
        public System.Collections.Generic.List<EnProductType> TypeList { get; set; }
        /// <summary>Also fill each group's FullGroupParentName (its parents' names, then its own).</summary>
        public bool FillFullGroupName { get; set; }
    }
}
