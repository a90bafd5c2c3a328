/*
 * Maps a row of Acc_ChequeMOperation, keyed by Guid, that records one operation on a
 * ReceptionCheck. The row holds the cheque's key in GuidCheque, the old and new ENUMCheck state,
 * and credit and debit Moein keys with optional Tafsil keys. The Guid columns hold keys, and the
 * reference properties at the end hold the related Cashier, cheque, Moein and Tafsil objects.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Details;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Cheque;

namespace JallaLio.Entities.Accounting.Cheque
{
    [Table("Acc_ChequeMOperation")]
    public class ChequeMOperation : IChequeMOperation
    {
        /// <summary>
        /// This is the backing store for Modified. Unlike ChequeBook it has no initializer, so
        /// Modified reads DateTime.MinValue until it is first assigned.
        /// </summary>
        [NotMapped]
        private DateTime _modified;
        [Key]
        public Guid Guid { get; set; }
        public DateTime DateM { get; set; }
        public Guid CashierGuid { get; set; }
        public int SanadNO { get; set; }
        public SanadSt SanadSt { get; set; }
        public DateTime DateSabt { get; set; }
        public bool? Avale2re_Transfer { get; set; }
        public Guid GuidCheque { get; set; }

        /// <summary>
        /// CreditTafsilGuid is nullable and CreditMoeinGuid is not, so the credit side always names
        /// a Moein but may leave the Tafsil empty. The debit pair below follows the same rule.
        /// </summary>
        public Guid CreditMoeinGuid { get; set; }
        // ReSharper disable once HeapView.BoxingAllocation
        public Guid? CreditTafsilGuid { get; set; }

        public Guid DebitMoeinGuid { get; set; }
        // ReSharper disable once HeapView.BoxingAllocation
        public Guid? DebitTafsilGuid { get; set; }

        /// <summary>
        /// DefaultValue(true) only describes the default. The initializer is what makes new
        /// instances start as true.
        /// </summary>
        [DefaultValue(true)]
        public bool IsSanadAffective { get; set; } = true;

        public short Ordinal { get; set; }
        /// <summary>
        /// Modified is clamped the same way as ChequeBook.Modified: anything older than now minus
        /// 20 years is stored as now minus 20 years.
        /// </summary>
        public DateTime Modified
        {
            get => _modified;
            set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
        }

        /// <summary>
        /// Status is not stored, and as a getter-only property with no initializer it always reads
        /// false.
        /// </summary>
        [NotMapped]
        // ReSharper disable once HeapView.BoxingAllocation
        public bool Status { get; }

        // ReSharper disable once HeapView.BoxingAllocation
        public ENUMCheck? OldState { get; set; }

        // ReSharper disable once HeapView.BoxingAllocation
        public ENUMCheck NewState { get; set; }
        // ReSharper disable once HeapView.BoxingAllocation
        public bool? IsDebitTafsilAffective { get; set; }
        // ReSharper disable once HeapView.BoxingAllocation
        public bool? IsCreditTafsilAffective { get; set; }

        public string Description { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        // ReSharper disable once HeapView.BoxingAllocation
        public Document? AsType { get; set; }
        // ReSharper disable once HeapView.BoxingAllocation
        public Guid? AsGuid { get; set; }
        // ReSharper disable once HeapView.BoxingAllocation
        public short StatusId { get; set; }
        public string MetaData { get; set; }
        /// <summary>
        /// These are the related objects for CashierGuid, GuidCheque and the credit and debit Moein
        /// and Tafsil keys above.
        /// </summary>
        public Cashier Cashier { get; set; }
        public ReceptionCheck Cheque { get; set; }
        public Moein CreditMoein { get; set; }
        public Tafsil CreditTafsil { get; set; }
        public Moein DebitMoein { get; set; }
        public Tafsil DebitTafsil { get; set; }
    }
}
