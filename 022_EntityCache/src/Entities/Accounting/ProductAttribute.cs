/*
 * Stores one named attribute Value keyed by Guid, plus the IDeliverableEntity delivery fields. No
 * product reference sits here; product links are separate AttributeGuid/ProductGuid pairs in
 * ProductAttributeRelation.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using SQLite;
using System;

namespace EntityCache.Entities.Accounting
{
    public class ProductAttribute : IProductAttribute, PacketParser.Entities.Interfaces.IDeliverableEntity
    {
        [PrimaryKey]
        public Guid Guid { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        /// <summary>
        /// DeliveryDate is nullable while DeliveryId is a plain int. A fresh instance therefore
        /// holds null and 0 in them.
        /// </summary>
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
    }
}
