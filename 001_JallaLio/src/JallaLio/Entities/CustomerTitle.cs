/*
 * Maps one Acc_CustomerTitle row: a named title with delivery fields for syncing and a Customers
 * collection of the customers that carry it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities
{
    /// <summary>
    /// A customer title; Name is unique (Acc_ModelContext.OnModelCreatingCustomerTitle).
    /// </summary>
    [Table("Acc_CustomerTitle")]
    public class CustomerTitle : IHasGuid, IDeliverableEntity
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        /// <summary>
        /// The 250-character bound gives nvarchar(250), short enough to be the key of the unique
        /// Name index.
        /// </summary>
        [MaxLength(250)]
        public string Name { get; set; }

        #region Delivery Properties
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        #endregion

        public ICollection<Customer> Customers { get; set; }
    }
}
