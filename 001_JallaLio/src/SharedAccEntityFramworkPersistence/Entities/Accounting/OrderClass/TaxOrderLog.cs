/*
 * Database row for the Acc_TaxOrderLog table that records one tax-submission step for an order. It
 * holds the old and the optional new EnTaxResult state, the subject, send and delivery dates, the
 * reference number, the error code and message, and the ids returned for the order. Through
 * IDeliverableEntity it also carries the delivery-tracking fields, and IHasJustGuid types it by
 * its Guid key. Rows link back to their order through OrderGuid and OrderItem.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Entities.Interfaces.Accounting.Order;
using PacketParser.Entities.Interfaces.Accounting.Sanad;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.OrderClass
{
    [Table("Acc_TaxOrderLog")]
    public class TaxOrderLog : ITaxOrderLog, PacketParser.Entities.Interfaces.IHasJustGuid, PacketParser.Entities.Interfaces.IDeliverableEntity
    {
		#region Base Properties
		[NotMapped] private DateTime _modified;
		[Key]
		public Guid Guid { get; set; }
        public Guid   OrderGuid { get; set; }
        /// <summary>
        /// OldState is required, but NewState is nullable, so a log row can be written before a
        /// resulting state is known.
        /// </summary>
        public EnTaxResult OldState { get; set; }
        public EnTaxResult? NewState { get; set; }
        public EnTaxInvoiceSubject Subject { get; set; }
        /// <summary>
        /// Both tax dates are nullable and can stay empty until the matching step happens.
        /// </summary>
        public DateTime? TaxSendDate { get; set; }
        public string TaxRefrenceNumber { get; set; }

        public DateTime? TaxDeliveryDate { get; set; }
        public string TaxResultErrorCode { get; set; }
        public string TaxResultMessage { get; set; }
        public string TaxUid { get; set; }
        public string TaxOrderId { get; set; }
        /// <summary>
        /// Non-nullable and not clamped, unlike Modified, so an unset value stays
        /// default(DateTime).
        /// </summary>
        public DateTime InsertDate { get; set; }

        public bool IsSystem { get; set; }

        public DateTime Modified
		{
			get { return _modified; }
			// A value earlier than now minus twenty years is raised to exactly that bound.
			set { _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value; }
		}

        /// <summary>
        /// Not mapped, so it is never persisted.
        /// </summary>
        [NotMapped]
        public bool Status { get; set; }

        #region Delivery
        public ServerStatusForClient ServerStatus { get; set ; }
        public int       DeliveryId { get; set ; }
        public string    DeliveryMessage { get; set ; }
        public string    DeliveryShortMessage { get; set ; }
        public string    HostRefrenced { get; set ; }
        public DateTime? DeliveryDate { get; set ; }
        /// <summary>
        /// Declared as short, unlike the int Ordinal fields on other log entities, so it is limited
        /// to 32767.
        /// </summary>
        public short Ordinal { get; set; }
        public string BaseTaxOrderId { get; set; }
        public string InvoiceSeries { get; set; }

        #endregion
	    #endregion

        public JallaLio.Entities.Order OrderItem { get; set; }
    }
}
