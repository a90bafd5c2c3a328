/*
 * An entity row for a stock evaluation that links one cashier and two stock counts through Guid
 * keys, each paired with a navigation property, and that also carries delivery fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Accounting;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting
{
    /// <summary>
    /// A stock evaluation (Acc_Evaluation) of a cashier: the surplus and the shortage stock counts
    /// (PrdAnbarGardani) it settles and its document (SanadNo, SanadSt); DateUtc is filled by the
    /// server when missing (Acc_ModelContext.OnModelCreatingEvaluation).
    /// </summary>
    [Table("Acc_Evaluation")]
    public class Evaluation : IEvaluation, IDeliverableEntity
    {
        [Key]
        public Guid Guid { get; set; }
        /// <summary>
        /// The SQL Server datetime type holds dates from 1753 onward in steps of about 3 ms, so
        /// default(DateTime) cannot be stored and finer time parts are rounded.
        /// </summary>
        [Column(TypeName = "datetime")]
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public int Id2 { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime DateM { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime DateUtc { get; set; }
        public int SanadNo { get; set; }
        public SanadSt SanadSt { get; set; }
        public Guid CashierGuid { get; set; }
        public string Description { get; set; }
        public Guid AnbarGardaniEzafeGuid { get; set; }
        public Guid AnbarGardaniKasrGuid { get; set; }

        #region Delivery Properties
        public ServerStatusForClient ServerStatus { get; set; }
        /// <summary>
        /// DeliveryDate is nullable, so a row can exist with no delivery time, unlike the required
        /// dates above.
        /// </summary>
        [Column(TypeName = "datetime")]
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        #endregion

        /// <summary>
        /// These navigations hold the related rows only when a query loads them; the Guid keys
        /// above carry the link either way.
        /// </summary>
        public Cashier CashierItem { get; set; }
        public PrdAnbarGardani AnbarGardaniEzafeItem { get; set; }
        public PrdAnbarGardani AnbarGardaniKasrItem { get; set; }
    }
}
