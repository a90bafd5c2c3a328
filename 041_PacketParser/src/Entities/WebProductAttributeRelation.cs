using PacketParser.Entities.Interfaces.Accounting;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// An attribute value given to a product, with the attribute's title and value for display.
    /// </summary>
    public class WebProductAttributeRelation : Serializable<WebProductAttributeRelation>, IProductAttributeRelation
    {
        public Guid AttributeGuid { get; set; }
        public Guid ProductGuid { get; set; }
        public Guid AttributeValueGuid { get; set; }
        public string AttributeTitle { get; set; }
        public string AttributeValue { get; set; }
    }
}
