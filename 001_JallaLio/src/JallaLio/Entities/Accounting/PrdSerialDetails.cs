/*
 * One movement row of a PrdSerial, linked by MasterGuid and MasterItem. It records the Document
 * type, the IsVorod direction flag, an Ordinal position, an optional document date and an optional
 * depot.
 */
namespace JallaLio.Entities.Accounting
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PacketParser.Entities;
    using PacketParser.Entities.Interfaces.Accounting;

    [Table("Acc_PrdSerialDetail")]
    public class PrdSerialDetails : IPrdSerialDetail
    {
        [NotMapped]
        private DateTime _modified;

        [Key]
        public Guid Guid { get; set; }

        public Guid MasterGuid { get; set; }

        /// <summary>
        /// اگر ورود باشه خروج و بلعکس
        /// </summary>
        public Guid DetailGuid { get; set; }

        public Document AsType { get; set; }

        public bool IsVorod { get; set; }

        /// <summary>
        /// Twenty-year floor, as on the master: values older than now minus twenty years are raised
        /// to it.
        /// </summary>
        public DateTime Modified { get => _modified; set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value; }

        /// <summary>
        /// Computed with no setter, so Status always returns true for every row.
        /// </summary>
        public bool Status { get => true; }

        /// <summary>
        /// Ordinal is 16-bit, so positions range from -32768 to 32767.
        /// </summary>
        public Int16 Ordinal { get; set; }

        /// <summary>
        /// تاریخ سند
        /// </summary>
        public DateTime? SanadDate { get; set; }

        public string MetaData { get; set; }
        public Guid? DepotGuid { get; set; }

        public PrdSerial MasterItem { get; set; }
    }
}
