/*
 * Entity for the Scale_SaleDetail table implementing IScale_SaleDetail, keyed by Guid, with
 * ScaleGuid and ProductGuid as plain Guid columns. Each money field comes twice, as UnitPrice,
 * Discount, Tax and TotalPrice and as an Accounting copy of each, all decimal. ProductCode,
 * ProductName and UnitName are limited to 250 characters.
 */
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Scale;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SharedAccEntityFramworkPersistence.Entities.Scale
{
    [Table("Scale_SaleDetail")]
    public class Scale_SaleDetail : IScale_SaleDetail
    {
        [Key]
        public Guid Guid { get; set; }
        public Guid ScaleGuid { get; set; }
        public Guid ProductGuid { get; set; }
        [MaxLength(250)]
        public string ProductCode { get; set; }
        [MaxLength(250)]
        public string ProductName { get; set; }
        public int PluNumber { get; set; }
        [MaxLength(250)]
        public string UnitName { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal Discount { get; set; }
        public decimal Tax { get; set; }
        public decimal TotalPrice { get; set; }
        public decimal QT { get; set; }
        public int IM { get; set; }
        /// <summary>
        /// Order is Int16, so values above 32767 do not fit.
        /// </summary>
        public Int16 Order { get; set; }
        public decimal AccountingUnitPrice { get; set; }
        public decimal AccountingDiscount { get; set; }
        public int MyProperty { get; set; }
        public decimal AccountingTax { get; set; }
        public decimal AccountingTotalPrice { get; set; }
        [NotMapped]
        private DateTime _modified;

        public DateTime Modified
        {
            get => _modified;
            // Values earlier than now minus 20 years are stored as that bound.
            set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
        }

        public Boolean Status { get; set; }
    }
}
