/*
 * Pairs one attribute Guid with one product Guid and declares no key or index.
 */
using PacketParser.Entities.Interfaces.Accounting;
using System;

namespace EntityCache.Entities.Accounting
{
    public class ProductAttributeRelation : IProductAttributeRelation
    {
        public Guid AttributeGuid { get; set; }
        public Guid ProductGuid { get; set; }
    }
}
