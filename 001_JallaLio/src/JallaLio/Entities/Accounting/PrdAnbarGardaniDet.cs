/*
 * One line of a PrdAnbarGardani, tied to its header by MasterGuid and Master. For one product and
 * depot it records the Kasr and Ezafe quantities, the unit price, the row sums and an optional
 * real amount. MetaData is a free string.
 */
namespace JallaLio.Entities.Accounting
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PacketParser.Entities.Interfaces.Accounting;

    [Table("Acc_PrdAnbarGardaniDet")]
    public class PrdAnbarGardaniDet : IPrdAnbarGardaniDet, PacketParser.Entities.Interfaces.IHasMasterGuid
    {
        [NotMapped]
        private DateTime _modified;
        [Key]
        public Guid Guid { get; set; }
        public Guid MasterGuid { get; set; }
        public Guid PrdGuid { get; set; }
        public Guid DptGuid { get; set; }
        public decimal QtKasr { get; set; }
        public decimal QtEzafe { get; set; }
        /// <summary>
        /// These explicit interface members expose the decimal quantities as double. Reading
        /// converts decimal to double and may lose precision. Writing casts back to decimal, and a
        /// double outside decimal's range, or NaN, throws OverflowException.
        /// </summary>
        double IPrdAnbarGardaniDet.QtKasr { get => (double)QtKasr; set => QtKasr = (decimal)value; }
        double IPrdAnbarGardaniDet.QtEzafe { get => (double)QtEzafe; set => QtEzafe = (decimal)value; }
        public decimal UnitPrice { get; set; }
        /// <summary>
        /// Same twenty-year floor as the header's Modified: a default date becomes now minus twenty
        /// years.
        /// </summary>
        public DateTime Modified { get => _modified; set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value; }
        /// <summary>
        /// Get-only with no initializer, so Status always reads false, and NotMapped keeps it out
        /// of the table.
        /// </summary>
        [NotMapped]
        public bool Status { get; }
        public decimal KasrSum { get; set; }
        public decimal EzafeSum { get; set; }

        /// <summary>
        /// Kept in the column named RealAmount; it is nullable, so a row may carry no value.
        /// </summary>
        [Column("RealAmount")]
        public decimal? QtRealAmount { get; set; }
        public PrdAnbarGardani Master { get; set; }
        public Product Product { get; set; }
        public Depot Depot { get; set; }
        public string MetaData { get; set; }
    }
}
