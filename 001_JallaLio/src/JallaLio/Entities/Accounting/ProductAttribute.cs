/*
 * Defines a named product attribute in Acc_ProductAttribute, with a short Slug and an Ordinal for
 * ordering. Its values are held in ProductAttributeValues and its links to products in
 * ProductAttributeRelations.
 */
namespace JallaLio.Entities.Accounting
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PacketParser.Entities.Interfaces.Accounting;
    using SharedAccEntityFramworkPersistence.Entities.Accounting.ProductAttributes;

    [Table("Acc_ProductAttribute")]
    public class ProductAttribute : IProductAttribute
    {
        [Key]
        public Guid Guid { get; set; }

        /// <summary>
        /// Name allows up to 500 characters and Slug up to 24; both are required.
        /// </summary>
        [Required]
        [MaxLength(500)]
        public string Name { get; set; }

        [Required]
        [MaxLength(24)]
        public string Slug { get; set; }

        public short Ordinal { get; set; }

        /// <summary>
        /// Modified here is a plain property with no twenty-year floor.
        /// </summary>
        public DateTime Modified { get; set; }

        public bool Status { get; set; }

        public string MetaData { get; set; }

        /// <summary>
        /// The collections are virtual, so EF can lazy-load them when lazy-loading proxies are
        /// enabled.
        /// </summary>
        public virtual ICollection<ProductAttributeValue> ProductAttributeValues { get; set; }

        public virtual ICollection<ProductAttributeRelation> ProductAttributeRelations { get; set; }
    }
}
