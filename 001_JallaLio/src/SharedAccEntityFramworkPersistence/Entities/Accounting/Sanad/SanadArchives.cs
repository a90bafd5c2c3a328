/*
 * Database row for the Acc_SanadArchives table that stores a byte array with a price, a
 * description and a status. Through AsGuid and AsType the row points at another record of a given
 * Document kind. It also carries the delivery-tracking fields used to report server status and
 * delivery results.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Sanad;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Sanad
{

    [Table("Acc_SanadArchives")]
    public class SanadArchives : ISanadArchives
    {
		#region Base Properties
		[NotMapped] private DateTime _modified;
		[Key]
		public Guid Guid { get; set; }
		public DateTime Modified
		{
			get { return _modified; }
			// A value earlier than now minus twenty years becomes exactly that bound;
			// default(DateTime) is stored as now minus twenty years.
			set { _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value; }
		}
		public Guid AsGuid { get; set; }
		public Document AsType { get; set; }
		#endregion
		/// <summary>
		/// Stored as raw bytes; this class does not interpret the content.
		/// </summary>
		public byte[] Data                  { get; set; }
        public decimal Price                { get; set; }
		public string Description           { get; set; }
        /// <summary>
        /// Mapped here, unlike the unmapped Status on several sibling entities, so its value is
        /// saved.
        /// </summary>
        public bool   Status                { get; set; }

        #region Delivery Properties
        public ServerStatusForClient ServerStatus      { get; set; }
		/// <summary>
		/// Nullable, so the row can stay undelivered without a placeholder date.
		/// </summary>
		public DateTime?             DeliveryDate      { get; set; }
		public int                   DeliveryId        { get; set; }
		public string                DeliveryMessage   { get; set; }
		public string                DeliveryShortMessage { get; set; }
		public string                HostRefrenced     { get; set; }
		#endregion
	}
}
