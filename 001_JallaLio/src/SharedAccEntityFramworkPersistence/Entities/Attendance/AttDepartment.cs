/*
 * Maps an attendance department to Att_Department: an optional admin, free MetaData text, creation
 * and change times, and the delivery columns that IDeliverableEntity requires.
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
    /// A department of the attendance system (Att_Department) with its admin; columns from the
    /// Fix_Biometric model snapshot.
    /// </summary>
    [Table("Att_Department")]
    public class AttDepartment : IAttDepartment, IDeliverableEntity
    {
        [Key]
        public Guid Guid { get; set; }
        /// <summary>
        /// Nullable, so a department can be stored with no admin.
        /// </summary>
        public Guid? AdminGuid { get; set; }
        /// <summary>
        /// A datetime column in SQL Server keeps about 1/300 of a second and rejects dates before
        /// 1753, so DateTime.MinValue cannot be saved here.
        /// </summary>
        [Column(TypeName = "datetime")]
        public DateTime CreatedDate { get; set; }
        public string MetaData { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime Modified { get; set; }
        /// <summary>
        /// Names longer than 500 characters do not fit the column.
        /// </summary>
        [MaxLength(500)]
        public string Name { get; set; }
        public bool Status { get; set; }
        #region Delivery Properties
        /// <summary>
        /// DeliveryDate stays nullable, so a department not yet delivered needs no date.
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
