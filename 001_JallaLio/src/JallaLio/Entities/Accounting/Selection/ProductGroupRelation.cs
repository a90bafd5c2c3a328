/*
 * Link entity in Acc_ProductGroupRelation joining one ProductGroup to one Product, with a short
 * Ordinal on each link.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using PacketParser.Entities.Interfaces.Accounting.Selection;

namespace JallaLio.Entities.Accounting.Selection
{
    [Table("Acc_ProductGroupRelation")]
    public class ProductGroupRelation : IProductGroupRelation
    {
        /// <summary>
        /// No property carries [Key]. Only the two identifiers and Ordinal are stored alongside the
        /// navigations.
        /// </summary>
        public Guid GroupGuid { get; set; }
        public Guid ProductGuid { get; set; }
        public short Ordinal { get; set; }

        public Product Product { get; set; }
        public ProductGroup Group { get; set; }


    }
}
