using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting
{
    /// <summary>
    /// A shipping mark of a document (AsGuid, AsType): its size, net and gross weight and tracking
    /// number. The key is (Name, AsGuid, AsType) and Guid is unique (Acc_ModelContext); the table is
    /// the one the Ralvibex migrations create and change.
    /// </summary>
    [Table("Ralvibex_ShippingMark")]
    public class ShippingMark : IShippingMark
    {
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        [MaxLength(250)]
        public string Name { get; set; }
        public Guid AsGuid { get; set; }
        public Document AsType { get; set; }
        [Column(TypeName = "decimal(18, 3)")]
        public decimal Length { get; set; }
        [Column(TypeName = "decimal(18, 3)")]
        public decimal Width { get; set; }
        [Column(TypeName = "decimal(18, 3)")]
        public decimal Height { get; set; }
        [Column(TypeName = "decimal(18, 3)")]
        public decimal NetWeight { get; set; }
        [Column(TypeName = "decimal(18, 3)")]
        public decimal GrossWeight { get; set; }
        public string TrackingNumber { get; set; }
    }
}
