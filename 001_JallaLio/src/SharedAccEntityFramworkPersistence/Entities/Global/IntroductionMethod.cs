/*
 * Maps an introduction method to Global_IntroductionMethod: a name, the Guid, Modified and Status
 * columns, and the delivery columns of IDeliverableEntity. SarNakhs is the inverse side of the
 * SarNakh rows that point at it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SharedAccEntityFramworkPersistence.Entities.Global.Tasks;

namespace SharedAccEntityFramworkPersistence.Entities.Global
{
    /// <summary>
    /// How a customer came to know the business (Global_IntroductionMethod); orders and leads
    /// (SarNakh) point at it.
    /// </summary>
    [Table("Global_IntroductionMethod")]
    public class IntroductionMethod : IHasGuid, IDeliverableEntity
    {
        [Key]
        public Guid Guid { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        /// <summary>
        /// Has no MaxLength, so under the SQL Server provider it maps to nvarchar(max).
        /// </summary>
        public string Name { get; set; }
        #region Delivery Properties
        /// <summary>
        /// DeliveryDate is nullable, so a method not yet delivered needs no date.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        #endregion

        public ICollection<SarNakh> SarNakhs { get; set; }
    }
}
