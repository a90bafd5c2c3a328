/*
 * Entity for the Scale_Sales table implementing IScale_Sales, keyed by Guid. Each row keeps
 * DateTime values alongside the string columns DateSH and ReadDateSH. The totals Sum, Tax,
 * Discount and TotalSum sit next to decimal Accounting copies, along with the AccountingRegister
 * fields and AccountingFactorNumber.
 */
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Scale;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SharedAccEntityFramworkPersistence.Entities.Scale
{
    [Table("Scale_Sales")]
    public class Scale_Sales : IScale_Sales
    {
        [Key]
        public Guid Guid { get; set; }
        [MaxLength(250)]
        public string TotalBarcode { get; set; }
        public Guid MemoryGuid { get; set; }
        public DateTime DateM { get; set; }
        [MaxLength(250)]
        public string DateSH { get; set; }
        public DateTime ReadDateM { get; set; }
        [MaxLength(250)]
        public string MyProperty { get; set; }
        [MaxLength(250)]
        public string ReadDateSH { get; set; }
        [MaxLength(250)]
        public string PortIP { get; set; }
        /// <summary>
        /// Count is short, so it holds at most 32767.
        /// </summary>
        public short Count { get; set; }
        public decimal Sum { get; set; }
        public decimal Tax { get; set; }
        public decimal Discount { get; set; }
        public decimal TotalSum { get; set; }
        [MaxLength(250)]
        public string ScaleNumber { get; set; }
        public Guid ScaleGuid { get; set; }
        /// <summary>
        /// FactorNumber and ClerkNumber are int, while ScaleNumber is stored as a string of up to
        /// 250 characters.
        /// </summary>
        public int FactorNumber { get; set; }
        public int ClerkNumber { get; set; }
        [MaxLength(250)]
        public string ScaleName { get; set; }
        public decimal AccountingSum { get; set; }
        public decimal AccountingDiscount { get; set; }
        public decimal AccountingTax { get; set; }
        public decimal AccountingTotalSum { get; set; }
        public Guid AccountingRegisterGuid { get; set; }
        public DateTime AccountingRegisterTime { get; set; }
        [MaxLength(250)]
        public string CustomerFullName { get; set; }
        public int AccountingFactorNumber { get; set; }
        public Boolean AccountingRegisterStatus { get; set; }
        /// <summary>
        /// Unlike the other scale entities, Modified here is a plain auto-property. No lower bound
        /// is applied, so an unset value stays default(DateTime).
        /// </summary>
        public DateTime Modified { get; set; }
        public Boolean Status { get; set; }
    }
}
