    /*
     * Database row for the Acc_SanadStatusReportUpdates table that records a status id applied to
     * a record identified by AsGuid and AsType. It stores the cashier, a DateM timestamp, a
     * description and an Ordinal, and links to its SanadStatusReport and Cashier. It also carries
     * the delivery-tracking fields for server status and delivery results.
     */
    using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Sanad
{
    [Table("Acc_SanadStatusReportUpdates")]
    public class SanadStatusReportUpdates : ISanadStatusReportUpdates
    {
		#region Base Properties
		[NotMapped] private DateTime _modified;
		[Key]
		public Guid Guid { get; set; }
		public Guid AsGuid { get; set; }
		public Document AsType { get; set; }
		#endregion

		/// <summary>
		/// Plain int with StatusItem alongside; this class does not tie the two together.
		/// </summary>
		public int  StatusId    { get; set; }
        /// <summary>
        /// Non-nullable here, unlike the nullable CashierGuid on SanadStatusLog, so every row needs
        /// a cashier.
        /// </summary>
        public Guid CashierGuid { get; set; }
		public DateTime DateM { get; set; }
        public string Description   { get; set; }
        public int Ordinal { get; set; }
        public DateTime Modified
        {
            get => _modified;
            // A value earlier than now minus twenty years is raised to exactly that bound.
            set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
        }
        /// <summary>
        /// Not mapped, so it is never persisted.
        /// </summary>
        [NotMapped]
        public bool Status { get; set; }
        
        #region Delivery Properties
        public ServerStatusForClient ServerStatus {get ; set; }
        public DateTime?  DeliveryDate { get ; set; }
        public int       DeliveryId { get ; set; }
        public string    DeliveryMessage { get ; set; }
        public string    DeliveryShortMessage { get ; set; }
        public string    HostRefrenced { get ; set; }
        #endregion

		public SanadStatusReport StatusItem { get; set; }
		public JallaLio.Entities.Accounting.Cashier CashierItem { get; set; }
	}
}
