/*
 * Maps one cashier activity log entry to Acc_CashiersLog: which document was touched (SanadGuid,
 * SanadType), the action, system and source, and the serialized state before and after.
 * CashierGuid with the Cashier navigation ties each entry to a Cashier row, and the delivery
 * fields mirror those on Cashier.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;

namespace JallaLio.Entities.Accounting
{
    [Table("Acc_CashiersLog")]
    public class CashiersLog : ICashierLog, IDeliverableEntity
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// Not stored; a getter with no setter or initializer, so it always reads false.
        /// </summary>
        [NotMapped]
        public bool Status { get; }
        public Guid SanadGuid { get; set; }
        public EnLog SanadType { get; set; }
        [Required]
        public string Title { get; set; }
        public DateTime DateM { get; set; }
        public Guid CashierGuid { get; set; }
        /// <summary>
        /// Before and after snapshots kept as raw bytes; the serialization format is not set here.
        /// </summary>
        public byte[] OldSerializedData { get; set; }
        public byte[] NewSerializedData { get; set; }
        public ENAction Action { get; set; }
        public EnSystem System { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        /// <summary>
        /// Nullable in C# but marked [Required], so validation rejects a null even though the type
        /// allows one.
        /// </summary>
        [Required]
        public DateTime? DateUtc { get; set; }
        public short StatusId { get; set; }
        public ReturnedState Level { get; set; }
        public string MetaData { get; set; }
        public Cashier Cashier { get; set; }
        public ENSource Source { get; set; }
        public string ApplicationVersion { get; set; }
    }
}
