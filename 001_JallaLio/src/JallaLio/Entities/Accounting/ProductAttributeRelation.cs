/*
 * Joins a product to an attribute and to one of that attribute's values, storing all three Guids
 * in Acc_ProductAttributeRelation with a virtual navigation property for each.
 */
namespace JallaLio.Entities.Accounting
{
    using System;
    using System.ComponentModel.DataAnnotations.Schema;
    using PacketParser.Entities.Interfaces.Accounting;
    using SharedAccEntityFramworkPersistence.Entities.Accounting.ProductAttributes;

    [Table("Acc_ProductAttributeRelation")]
    public class ProductAttributeRelation : IProductAttributeRelation
    {
        public Guid ProductGuid { get; set; }

        public Guid AttributeValueGuid { get; set; }

        /// <summary>
        /// AttributeGuid is stored beside AttributeValueGuid, and nothing in this class ties the
        /// value to its attribute, so writers have to keep the two consistent.
        /// </summary>
        public Guid AttributeGuid { get; set; }

        public string MetaData { get; set; }

        public virtual Product Product { get; set; }
        public virtual ProductAttribute ProductAttribute { get; set; }
        public virtual ProductAttributeValue ProductAttributeValue { get; set; }
    }
}
