using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Department;

namespace JallaLio.Entities.Department
{
    /// <summary>
    /// A licence (LkInfo) record taken while offline: when, by which cashier, with its picture and
    /// description, for the licence serial LkSerial. Synced to the server (IDeliverableEntity) as
    /// LkInfoOfflinePersistenceRepository does. No migration holds its table yet.
    /// </summary>
    public class LkInfoOffline : ILkInfoOffline, IDeliverableEntity
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime DateTime { get; set; }
        public Guid CashierGuid { get; set; }
        public byte[] Image { get; set; }
        public string Description { get; set; }
        public long LkSerial { get; set; }
        public DateTime Modified { get; set; }
        [DefaultValue(true)] public bool Status { get; set; } = true;

        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
    }
}
