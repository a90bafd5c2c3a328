/*
 * Entity for the Scale_ReceiptHeader table implementing IScale_ReceiptHeader, keyed by Guid.
 * WorkstationIp, GhorfehName and UserName are limited to 250 characters. The totals and
 * DiscountSupercharge are int, while WorkstationNumber, InvoiceType and Tax are Int16.
 */
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Scale;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SharedAccEntityFramworkPersistence.Entities.Scale
{
    [Table("Scale_ReceiptHeader")]
    public class Scale_ReceiptHeader : IScale_ReceiptHeader
    {
        [Key]
        public Guid Guid { get; set; }
        [MaxLength(250)]
        public string WorkstationIp { get; set; }
        public int SerialNumber { get; set; }
        public Int32 ReceiptNumber { get; set; }
        public DateTime ReceiptTime { get; set; }
        [MaxLength(250)]
        public string GhorfehName { get; set; }
        public Int16 WorkstationNumber { get; set; }
        [MaxLength(250)]
        public string UserName { get; set; }
        public Int16 InvoiceType { get; set; }
        public int DiscountSupercharge { get; set; }
        public int TotalAmounts { get; set; }
        public int TotalWeights { get; set; }
        public int TotalItems { get; set; }
        public int TotalTax { get; set; }
        /// <summary>
        /// Tax is an Int16 column, separate from the int TotalTax.
        /// </summary>
        public Int16 Tax { get; set; }
        public int TotalItemFromPlu { get; set; }
        [NotMapped]
        private DateTime _modified;

        public DateTime Modified
        {
            get => _modified;
            // The setter raises any date before now minus 20 years to that bound. The getter
            // returns default(DateTime) until Modified is first set.
            set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
        }

        public Boolean Status { get; set; }
    }
}
