/*
 * One Resid record in Acc_Resid. It holds product fields (PrdGuid, model, colour, serial),
 * Problems and Darkhast text, and Price, Qt and Mandeh amounts. It has optional links to a Tafsil,
 * Cashier, Reception and Order. Its four dates, Modified, DateM, Date1 and Date2, share one setter
 * rule that raises any value older than twenty years before now to that floor.
 */
namespace JallaLio.Entities.Accounting
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PacketParser.Entities.Interfaces.Accounting;

    [Table("Acc_Resid")]
    public class Resid : IResid
    {
        /// <summary>
        /// Private backing fields for the four clamped date properties below.
        /// </summary>
        [NotMapped]
        private DateTime _modified;

        [NotMapped]
        private DateTime _DateM;

        [NotMapped]
        private DateTime _Date1;

        [NotMapped]
        private DateTime _Date2;

        [Key]
        public Guid Guid { get; set; }

        public DateTime Modified { get => _modified; set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value; }
        public long ID2 { get; set; }
        /// <summary>
        /// Example: assigning default(DateTime) to DateM stores DateTime.Now.AddYears(-20) as
        /// evaluated at that moment, while a date from last year is stored unchanged.
        /// </summary>
        public DateTime DateM { get => _DateM; set => _DateM = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value; }

        [Required]
        public string Description { get; set; }
        /// <summary>
        /// Date1 and Date2 are clamped the same way, with no ordering check between them.
        /// </summary>
        public DateTime Date1 { get => _Date1; set => _Date1 = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value; }
        public DateTime Date2 { get => _Date2; set => _Date2 = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value; }
        /// <summary>
        /// GuidVahed is optional and has no navigation property here.
        /// </summary>
        public Guid? GuidVahed { get; set; }
        public decimal Price { get; set; }
        public decimal Qt { get; set; }
        public decimal Mandeh { get; set; }
        public Guid? PrdGuid { get; set; }

        /// <summary>
        /// PrdModel, PrdColor and PrdSerial are required, so they cannot be stored as null even
        /// when PrdGuid is null.
        /// </summary>
        [Required]
        public string PrdModel { get; set; }

        [Required]
        public string PrdColor { get; set; }

        [Required]
        public string PrdSerial { get; set; }
        public Guid? TafsilGuid { get; set; }

        [Required]
        public string Problems { get; set; }

        [Required]
        public string Darkhast { get; set; }
        /// <summary>
        /// Status defaults to true for new records; StatusId is a separate 16-bit value.
        /// </summary>
        public bool Status { get; set; } = true;
        public short StatusId { get; set; }
        public Guid? CashierGuid { get; set; }
        public Guid? ReceptionGuid { get; set; }
        public Guid? OrderGuid { get; set; }

        /// <summary>
        /// Reserve is optional and capped at 500 characters.
        /// </summary>
        [MaxLength(500)]
        public string Reserve { get; set; }

        public string MetaData { get; set; }
        public Tafsil Tafsil { get; set; }
        public Product Product { get; set; }
        public Cashier Cashier { get; set; }
        public Order Order { get; set; }
        public Reception Reception { get; set; }
    }
}
