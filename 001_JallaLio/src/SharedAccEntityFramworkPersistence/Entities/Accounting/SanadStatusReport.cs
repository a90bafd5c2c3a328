/*
 * Maps a document-status definition to Acc_SanadStatusReport, with an int key for the rows that
 * refer to it and the delivery columns that IDeliverableEntity requires. The three collections are
 * the inverse sides of those references: log rows whose old status is this one, log rows whose new
 * status is this one, and its update rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Factor;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Sanad;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting
{
    /// <summary>
    /// A status a document of type AsType can take. Id is the key that SanadStatusLog (OldStatus,
    /// NewStatus) and SanadStatusReportUpdates (StatusId) refer to; Guid is unique beside it.
    /// MetaData holds the report's settings as JSON.
    /// </summary>
    [Table("Acc_SanadStatusReport")]
    public class SanadStatusReport : ISanadStatusReport, PacketParser.Entities.Interfaces.IDeliverableEntity
    {
        [Key]
        public int Id { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public Document AsType { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string MetaData { get; set; }
        public int WarningMinutes { get; set; }
        public int ErrorMinutes { get; set; }
        /// <summary>
        /// Both bounds are nullable, so a report can store neither, one or both of them.
        /// </summary>
        public long? Id2From { get; set; }
        public long? Id2To { get; set; }
        public int InactivityDays { get; set; }
        public int TargetStatusId { get; set; }
        public Guid SanadGuid { get; set; }

        #region Delivery Properties
        /// <summary>
        /// DeliveryDate is nullable and stored as datetime, while Modified here has no column type
        /// set and takes the provider's default for DateTime.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        #endregion

        /// <summary>
        /// Two collections of the same SanadStatusLog type, one for each of its references to this
        /// report, so each log row can appear in both.
        /// </summary>
        public virtual ICollection<SanadStatusLog> SanadStatusLogOld { get; set; }
        public virtual ICollection<SanadStatusLog> SanadStatusLogNew { get; set; }
        public virtual ICollection<SanadStatusReportUpdates> SanadStatusReportUpdates { get; set; }
    }
}
