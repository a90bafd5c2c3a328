/*
 * Database row for the Acc_PrdGroupSelected table that defines a named selection of product
 * groups, owned by a cashier. Its member groups are held in the ProductGroupSelectedDetails
 * collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces.Accounting.Selection;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Selection.ProductGroup
{
    [Table("Acc_PrdGroupSelected")]
    public class ProductGroupSelected : IPrdGroupSelected
    {
		[Key]
		public Guid Guid { get; set; }
        /// <summary>
        /// Limited to 50 characters and required, so it maps to a non-null column of that size.
        /// </summary>
        [StringLength(50)]
        [Required]
        public string Code { get; set; }
        /// <summary>
        /// Required but with no length limit declared.
        /// </summary>
        [Required]
        public string Title { get; set; }
        public Guid CashierGuid { get; set; }
		public string Description { get; set; }
		/// <summary>
		/// A plain property with no clamping; [Required] adds little on a non-nullable DateTime, so
		/// an unset value saves as default(DateTime).
		/// </summary>
		[Required]
		public DateTime Modified { get; set; }
        [NotMapped]
        public bool Status { get; set; }
        public JallaLio.Entities.Accounting.Cashier   CashierItem { get; set; }
        public string                        MetaData    { get; set; }

        public ICollection<ProductGroupSelectedDetails> ProductGroupSelectedDetails { get; set; }
    }
}
