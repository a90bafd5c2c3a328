/*
 * Maps a row of Acc_ChequeShOperation, keyed by Guid, that records one operation on a
 * PardakhtCheckSh. The row holds the cheque's key in ChequeGuid, its old and new ENCheckSHStatus,
 * and credit and debit Moein keys with optional Tafsil keys. It has the same shape as
 * ChequeMOperation but uses a different cheque type and state enum, and it has fewer columns.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Details;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Cheque;

namespace JallaLio.Entities.Accounting.Cheque
{
    [Table("Acc_ChequeShOperation")]
    public class ChequeShOperation : IChequeShOperation
    {
        /// <summary>
        /// This field has no initializer, so Modified reads DateTime.MinValue until it is first
        /// assigned.
        /// </summary>
        [NotMapped]
        private DateTime _modified;
        [Key]
        public Guid Guid { get; set; }
        public SanadSt SanadSt { get; set; }
        public int SanadNo { get; set; }
        public DateTime DateM { get; set; }
        public Guid CashierGuid { get; set; }
        public Guid ChequeGuid { get; set; }

        public Guid CreditMoeinGuid { get; set; }
        /// <summary>
        /// The credit and debit Tafsil keys are nullable, so either side may name a Moein with no
        /// Tafsil.
        /// </summary>
        public Guid? CreditTafsilGuid { get; set; }

        public Guid DebitMoeinGuid { get; set; }
        public Guid? DebitTafsilGuid { get; set; }
        public short Ordinal { get; set; }
        /// <summary>
        /// Values earlier than now minus 20 years are stored as now minus 20 years, and later
        /// values pass through unchanged.
        /// </summary>
        public DateTime Modified
        {
            get => _modified;
            set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
        }
        [NotMapped]
        // ReSharper disable once HeapView.BoxingAllocation
        public bool Status { get; }
        /// <summary>
        /// OldState is nullable, so an operation can carry a NewState with no previous state
        /// recorded.
        /// </summary>
        public ENCheckSHStatus? OldState { get; set; }
        public ENCheckSHStatus NewState { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        // ReSharper disable once HeapView.BoxingAllocation
        public short StatusId { get; set; }
        public string MetaData { get; set; }
        public Cashier Cashier { get; set; }
        public PardakhtCheckSh Cheque { get; set; }
        public Moein CreditMoein { get; set; }
        public Tafsil CreditTafsil { get; set; }
        public Moein DebitMoein { get; set; }
        public Tafsil DebitTafsil { get; set; }
    }
}
