/*
 * Persistence entity for one state change of an issued cheque (PardakhtCheckSh), stored in
 * Acc_ChequeShOperation. It mirrors ChequeMOperation but uses ENCheckSHStatus states and has no
 * description, document reference or affectiveness flags. Modified clamps old timestamps to 20
 * years before now.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Details;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
namespace JallaLio.Entities.Accounting.Cheque
{
    [Table("Acc_ChequeShOperation")]
    public class ChequeShOperation : IChequeShOperation, IDeliverableEntity
    {
        [Key]
        public Guid Guid { get; set; }
        public SanadSt SanadSt { get; set; }
        public int SanadNo { get; set; }
        public DateTime DateM { get; set; }
        public Guid CashierGuid { get; set; }
        public Guid ChequeGuid { get; set; }
        public Guid CreditMoeinGuid { get; set; }
        public Guid? CreditTafsilGuid { get; set; }
        public Guid DebitMoeinGuid { get; set; }
        public Guid? DebitTafsilGuid { get; set; }
        public short Ordinal { get; set; }
        /// <summary>
        /// Left at default(DateTime) until Modified is assigned, and the getter returns it
        /// unclamped.
        /// </summary>
        [NotMapped] private DateTime _modified;

        public DateTime Modified
        {
            get => _modified;
            set
            {
                // Example: assigning a value from 30 years ago stores now minus 20 years, while
                // any later value passes through unchanged.
                var result = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
                _modified = result;
            }
        }

        [NotMapped] public bool Status { get; }

        /// <summary>
        /// A null OldState allows a first transition with no previous state.
        /// </summary>
        public ENCheckSHStatus? OldState { get; set; }

        public ENCheckSHStatus NewState { get; set; }

        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public short StatusId { get; set; }
        public string MetaData { get; set; }
        public decimal Price { get; set; }

        [Required]
        public DateTime? DateUtc { get; set; }

        public Cashier Cashier { get; set; }
        /// <summary>
        /// Points at PardakhtCheckSh, whereas ChequeMOperation points at ReceptionCheck.
        /// </summary>
        public PardakhtCheckSh Cheque { get; set; }
        public Moein CreditMoein { get; set; }
        public Tafsil CreditTafsil { get; set; }
        public Moein DebitMoein { get; set; }
        public Tafsil DebitTafsil { get; set; }
    }
}
