/*
 * Database row for the Acc_Hall table that holds a titled hall with an optional master Guid and
 * its placements. Through IDeliverableEntity it also carries delivery-tracking fields: server
 * status, delivery id, messages, date and the referenced host.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Hotel;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel
{
    [Table("Acc_Hall")]
    public class Hall : IHall, PacketParser.Entities.Interfaces.IDeliverableEntity
    {
        #region Base Properties
        [NotMapped] private DateTime _modified;
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified
        {
            get { return _modified; }
            // A value earlier than now minus twenty years becomes exactly that bound. This class
            // clamps instead of rejecting, so a caller gets no error for a bad date.
            set { _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value; }
        }
        #endregion
        public bool Status { get; set; }
        /// <summary>
        /// Nullable, so a hall may have no master.
        /// </summary>
        public Guid? MasterGuid { get; set; }
        [MaxLength(500)]
        public string Title { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        /// <summary>
        /// Nullable, so a row that was never delivered can leave this empty.
        /// </summary>
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        /// <summary>
        /// Placement entities from the Bill namespace that refer to this hall.
        /// </summary>
        public ICollection<Entities.Accounting.Bill.Placement> Placement { get; set; }
    }
}
