/*
 * Maps one leave request of a person to Att_PersonLeave: the requested period, its classification
 * by four enums, the request fields, the manager's answer, and the delivery columns. Status is not
 * a column; it exists for the interface and starts true on every instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Attendance;
using PacketParser.Entities.Interfaces.Attendance.Biometric;

namespace SharedAccEntityFramworkPersistence.Entities.Attendance
{
    /// <summary>
    /// A person's leave request (Att_PersonLeave): its dates, type, kind and quiddity, and the
    /// manager's answer; columns from the Fix_Biometric model snapshot.
    /// </summary>
    [Table("Att_PersonLeave")]
    public class AttPersonLeave : IAttPersonLeave, IDeliverableEntity
    {
        [Key]
        public Guid Guid { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime DateFrom { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime DateTo { get; set; }
        public EnPersonLeaveKind Kind { get; set; }
        public EnPersonLeaveStatus LeaveStatus { get; set; }
        /// <summary>
        /// Nullable, so a request can be stored with no answer date; ManagerMessage can likewise
        /// stay null.
        /// </summary>
        [Column(TypeName = "datetime")]
        public DateTime? ManagerDate { get; set; }
        public string ManagerMessage { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime Modified { get; set; }
        /// <summary>
        /// A plain Guid with no navigation property here, so nothing in this class loads the
        /// person.
        /// </summary>
        public Guid PersonGuid { get; set; }
        public EnPersonLeaveQuiddity Quiddity { get; set; }
        public string Reason { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime RequestDate { get; set; }
        public EnPersonLeaveType Type { get; set; }
        /// <summary>
        /// Not read from or written to the table, so every instance EF builds gets true from the
        /// initializer, whatever value was set before saving.
        /// </summary>
        [NotMapped]
        public bool Status { get; set; } = true;
        #region Delivery Properties
        /// <summary>
        /// DeliveryDate is nullable and datetime-typed like the other dates of this row.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        #endregion
    }
}
