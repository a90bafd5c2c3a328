using System;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using PacketParser.Entities.Interfaces.Accounting;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting
{
    /// <summary>
    /// The price (Amount) of a product in one price column (DecimalGuid) (Acc_ProductPrices); the
    /// key is (ProductGuid, DecimalGuid) (Acc_ModelContext.OnModelCreatingProductDecimalRelation).
    /// </summary>
    [Table("Acc_ProductPrices")]
    public class ProductDecimalRelation : IProductDecimalRelation
    {
        public Guid ProductGuid { get; set; }
        public Guid DecimalGuid { get; set; }
        [Column(TypeName = "decimal(18, 3)")]
        public decimal Amount { get; set; }

        public Product Product { get; set; }
        public DecimalEntity Decimal { get; set; }
    }
}
