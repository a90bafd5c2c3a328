/*
 * Persistence entity for one state change of a received cheque, stored in Acc_ChequeMOperation.
 * Each row records the old and new ENUMCheck states, the debit and credit Moein/Tafsil accounts,
 * the amount, the Sanad data, and the cashier. It carries the shared delivery-tracking fields for
 * IDeliverableEntity. Its Modified setter clamps old timestamps the same way ChequeBook does.
 */
using System;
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
    public class ChequeMOperation : IChequeMOperation, IDeliverableEntity
    {
        [Key]
        public Guid Guid { get; set; }
        /// <summary>
        /// [DefaultValue] is metadata only. The property initialiser is what makes new instances
        /// start as true.
        /// </summary>
        [DefaultValue(true)]
        public bool IsSanadAffective { get; set; } = true;
        public DateTime DateM { get; set; }
        public Guid CashierGuid { get; set; }
        public int SanadNO { get; set; }
        public SanadSt SanadSt { get; set; }
        public DateTime DateSabt { get; set; }
        public bool? Avale2re_Transfer { get; set; }
        public Guid GuidCheque { get; set; }
        public Guid CreditMoeinGuid { get; set; }
        public Guid? CreditTafsilGuid { get; set; }
        public Guid DebitMoeinGuid { get; set; }
        public Guid? DebitTafsilGuid { get; set; }
        public short Ordinal { get; set; }
        /// <summary>
        /// No initialiser, so until Modified is assigned the getter returns default(DateTime)
        /// without clamping.
        /// </summary>
        [NotMapped] private DateTime _modified;

        public DateTime Modified
        {
            get => _modified;
            set
            {
                // Values earlier than 20 years before now are raised to that bound. Later values,
                // including future ones, are stored as given.
                var result = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
                _modified = result;
            }
        }

        [NotMapped] public bool Status { get; }

        /// <summary>
        /// Nullable, so a row can record a transition that has no prior state. NewState is always
        /// set.
        /// </summary>
        public ENUMCheck? OldState { get; set; }

        public ENUMCheck NewState { get; set; }
        public bool? IsDebitTafsilAffective { get; set; }
        public bool? IsCreditTafsilAffective { get; set; }
        public string Description { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        /// <summary>
        /// A nullable Document value and Guid that together allow an optional reference to another
        /// record.
        /// </summary>
        public Document? AsType { get; set; }
        public Guid? AsGuid { get; set; }
        public short StatusId { get; set; }
        public string MetaData { get; set; }

        /// <summary>
        /// Nullable type, but [Required] makes validation reject null.
        /// </summary>
        [Required]
        public DateTime? DateUtc { get; set; }

        public decimal Price { get; set; }
        public Cashier Cashier { get; set; }
        public ReceptionCheck Cheque { get; set; }
        public Moein CreditMoein { get; set; }
        public Tafsil CreditTafsil { get; set; }
        public Moein DebitMoein { get; set; }
        public Tafsil DebitTafsil { get; set; }
    }
}
