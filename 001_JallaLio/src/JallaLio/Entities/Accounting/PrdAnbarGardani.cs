/*
 * Header row of a PrdAnbarGardani document in Acc_PrdAnbarGardani. It holds the Kasr and Ezafe
 * totals and, for each, a debit and a credit Moein plus an optional Tafsil. It also carries the
 * sanad number, state and type, and the delivery tracking fields. Its PrdAnbarGardaniDet rows are
 * reached through Details, and each row points back through MasterGuid and Master.
 */
namespace JallaLio.Entities.Accounting
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PacketParser.Entities;
    using PacketParser.Entities.Interfaces;
    using PacketParser.Entities.Interfaces.Accounting;
    using SharedAccEntityFramworkPersistence.Entities.Accounting;

    [Table("Acc_PrdAnbarGardani")]
    public class PrdAnbarGardani : IPrdAnbarGardani, PacketParser.Entities.Interfaces.IDeliverableEntity
    {
        /// <summary>
        /// Private backing field for the clamped Modified property below.
        /// </summary>
        [NotMapped]
        private DateTime _modified;

        [Key]
        public Guid Guid { get; set; }

        /// <summary>
        /// The setter replaces any value earlier than twenty years before the current local time
        /// with that floor. For example, assigning default(DateTime) stores
        /// DateTime.Now.AddYears(-20) as evaluated at that moment, while last month's date is kept
        /// as given. The floor is worked out on each set, so it moves forward with the clock.
        /// </summary>
        public DateTime Modified { get => _modified; set => _modified = value<DateTime.Now.AddYears(-20)?DateTime.Now.AddYears(-20):value; }

        /// <summary>
        /// NotMapped keeps Status out of the table, so a row loaded from the database has false
        /// here unless code sets it in memory.
        /// </summary>
        [NotMapped]
        public bool Status { get; set; }

        public DateTime DateM { get; set; }

        /// <summary>
        /// تاریخ ثبت
        /// </summary>
        public DateTime DateSabt { get; set; }

        /// <summary>
        /// شماره گردانی
        /// </summary>
        public int Number { get; set; }

        public int SanadNo { get; set; }

        public SanadSt SanadSt { get; set; }

        /// <summary>
        /// The four Moein Guids are non-nullable, so Kasr and Ezafe each always carry a debit and a
        /// credit Moein. The matching Tafsil Guids are nullable and may be left empty.
        /// </summary>
        public Guid? KasrDebitTafsilGuid { get; set; }
        public Guid? KasrCreditTafsilGuid { get; set; }
        public Guid EzafeDebitMoeinGuid { get; set; }
        public Guid EzafeCreditMoeinGuid { get; set; }
        public Guid KasrDebitMoeinGuid { get; set; }
        public Guid KasrCreditMoeinGuid { get; set; }
        public Guid? EzafeDebitTafsilGuid { get; set; }
        public Guid? EzafeCreditTafsilGuid { get; set; }
        /// <summary>
        /// Header-level totals. Each PrdAnbarGardaniDet row has its own KasrSum and EzafeSum, and
        /// nothing here recomputes these totals from the rows.
        /// </summary>
        public decimal KasrSum { get; set; }
        public decimal EzafeSum { get; set; }
        public Guid UserGuid { get; set; }

        [Required]
        public string Description { get; set; }

        public ServerStatusForClient ServerStatus { get; set; }

        /// <summary>
        /// تاریخ رسید بستر
        /// </summary>
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public short StatusId { get; set; }
        public string MetaData { get; set; }
        public SanadType Type { get; set; }

        /// <summary>
        /// Required on a nullable type means DateUtc can be null in memory, but the column and
        /// validation do not accept null.
        /// </summary>
        [Required]
        public DateTime? DateUtc { get; set;}
        /// <summary>
        /// Navigation properties matching the eight account Guids above: one Tafsil and one Moein
        /// for each debit and credit side of Kasr and Ezafe.
        /// </summary>
        public Tafsil KasrDebitTafsil { get; set; }
        public Moein KasrDebitMoein { get; set; }
        public Tafsil KasrCreditTafsil { get; set; }
        public Moein KasrCreditMoein { get; set; }
        public Tafsil EzafeDebitTafsil { get; set; }
        public Moein EzafeDebitMoein { get; set; }
        public Tafsil EzafeCreditTafsil { get; set; }
        public Moein EzafeCreditMoein { get; set; }
        public Cashier CashierItem { get; set; }
        public bool IsTemp { get; set; }
        public ICollection<PrdAnbarGardaniDet> Details { get; set; }
        /// <summary>
        /// Evaluation is related twice, once for the Kasr side and once for the Ezafe side, so each
        /// collection holds a separate set.
        /// </summary>
        public ICollection<Evaluation> EvaluationKasr { get; set; }
        public ICollection<Evaluation> EvaluationEzafe { get; set; }
    }
}
