/*
 * Database row for the Acc_ProductAttributeValue table that holds one named value with a slug,
 * under a master product attribute. It also exposes the relations that use this value. Both
 * navigation properties are virtual, so EF proxies can override them for lazy loading.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces.Accounting.ProductAttrebutes;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.ProductAttributes
{

    [Table("Acc_ProductAttributeValue")]
    public class ProductAttributeValue : IProductAttributeValue
    {
        [Key]
        public Guid Guid { get; set; }

        public Guid MasterGuid { get; set; }

        /// <summary>
        /// Required with a 500-character limit, so it maps to a non-null column of that length.
        /// </summary>
        [Required, MaxLength(500)]
        public string Name { get; set; }
        /// <summary>
        /// Modified and Status are both unmapped plain properties with no clamping, so neither is
        /// stored in this table.
        /// </summary>
        [NotMapped]
        public DateTime Modified { get; set; }

        [NotMapped]
        public bool Status { get; set; }

        /// <summary>
        /// Same rule as Name: non-null and at most 500 characters.
        /// </summary>
        [Required, MaxLength(500)]
        public string Slug { get; set; }

        public virtual JallaLio.Entities.Accounting.ProductAttribute MasterItem { get; set; }

        public virtual System.Collections.Generic.ICollection<JallaLio.Entities.Accounting.ProductAttributeRelation> ProductAttributeRelations { get; set; }
    }
}
