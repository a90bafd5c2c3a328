using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Products;

namespace SharedAccEntityFramworkPersistence.Entities.Customer
{
    /// <summary>
    /// A customer role (Acc_CustomerRole): its name, the name the shop site knows it by, the price
    /// level (PriceTypeGuid) its customers buy at and free MetaData kept as JSON text
    /// (Acc_ModelContext.OnModelCreatingCustomer, CustomerRolePersistenceRepository's mapper).
    /// </summary>
    [Table("Acc_CustomerRole")]
    public class CustomerRole : IHasGuid, IDeliverableEntity
    {
        [Key]
        public Guid Guid { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        [MaxLength(500)]
        public string Name { get; set; }
        public string WordPressName { get; set; }
        public string Description { get; set; }
        public Guid? PriceTypeGuid { get; set; }
        public string MetaData { get; set; }

        #region Delivery Properties
        public ServerStatusForClient ServerStatus { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        #endregion

        public ProductPriceLevel ProductPriceLevel { get; set; }
        public ICollection<JallaLio.Entities.Customer> Customers { get; set; }
    }
}
