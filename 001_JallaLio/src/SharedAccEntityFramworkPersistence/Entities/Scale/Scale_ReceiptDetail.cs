/*
 * Entity for the Scale_ReceiptDetail table implementing IScale_ReceiptDetail, keyed by Guid.
 * HeaderRowGuid is a plain Guid column with no navigation property. The price, discount, tax,
 * weight and total fields are all int, so none of them can hold a fractional amount, unlike the
 * decimal fields of Scale_SaleDetail.
 */
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Scale;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SharedAccEntityFramworkPersistence.Entities.Scale
{
    [Table("Scale_ReceiptDetail")]
    public class Scale_ReceiptDetail : IScale_ReceiptDetail
    {
        [Key]
        public Guid Guid { get; set; }
        public Guid HeaderRowGuid { get; set; }
        /// <summary>
        /// ItemNumber is Int16, so it ranges up to 32767.
        /// </summary>
        public Int16 ItemNumber { get; set; }
        public Guid ProductGuid { get; set; }
        [MaxLength(250)]
        public string Name { get; set; }
        public int Price { get; set; }
        public int Discount { get; set; }
        public int TotalDiscount { get; set; }
        public int PluTax { get; set; }
        public int TotalDetailTax { get; set; }
        public int WeightQuantity { get; set; }
        [MaxLength(250)]
        public string Unit { get; set; }
        public int TotalPrice { get; set; }
        [NotMapped]
        private DateTime _modified;

        public DateTime Modified
        {
            get => _modified;
            set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
        }

        public Boolean Status { get; set; }
    }
}
