/*
 * Maps one Acc_CustomerGroup row: a named group whose Moein and TafsilGroup rows load through
 * MoeinItems and TafsilGroupItems. Its members come back through Customers and
 * CustomerGroupRelations, and its delivery fields carry its sync state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Accounting;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities
{
    /// <summary>
    /// A customer group: Name is unique, MoeinDefaultGuid and TafsilGroupGuid give the default
    /// account of its customers (Acc_ModelContext.OnModelCreatingCustomerGroup).
    /// </summary>
    [Table("Acc_CustomerGroup")]
    public class CustomerGroup : IHasGuid, IDeliverableEntity
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        /// <summary>
        /// The 250-character bound gives an nvarchar(250) column, which SQL Server can use as an
        /// index key for the unique Name index; an nvarchar(max) column cannot be one.
        /// </summary>
        [MaxLength(250)]
        public string Name { get; set; }
        public string Description { get; set; }
        public bool Special { get; set; }
        public Guid MoeinDefaultGuid { get; set; }
        public Guid TafsilGroupGuid { get; set; }
        public EnCustomerGroupType Type { get; set; }

        #region Delivery Properties
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        #endregion

        /// <summary>
        /// None of these navigations is virtual, so each stays null until a query includes it or EF
        /// Core fixes it up from rows it already tracks.
        /// </summary>
        public Moein MoeinItems { get; set; }
        public TafsilGroup TafsilGroupItems { get; set; }
        public ICollection<Customer> Customers { get; set; }
        public ICollection<SharedAccEntityFramworkPersistence.Entities.Customer.CustomerGroupRelation> CustomerGroupRelations { get; set; }
    }
}
