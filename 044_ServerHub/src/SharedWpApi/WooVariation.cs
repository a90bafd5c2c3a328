using System;
using System.Collections.Generic;
using PacketParser.Entities;
using WooCommerceNET.WooCommerce.v3;

namespace SharedWpApi
{
    /// <summary>
    /// A variation the sync sends to the shop for one unit (or attribute option) of an accounting product, with the
    /// accounting guids it stands for. Written from its callers (WooProduct): it takes its place after the product's
    /// variations already in the shop.
    /// </summary>
    public class WooVariation : Variation
    {
        public WooVariation(List<Variation> siblings)
        {
            menu_order = siblings?.Count ?? 0;
        }

        public WooEntityType WooEntityType { get; set; }

        public Guid? VahedGuid { get; set; }

        public Guid ProductGuid { get; set; }
    }
}
