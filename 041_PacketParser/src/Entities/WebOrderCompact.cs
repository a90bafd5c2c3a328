using System;

namespace PacketParser.Entities
{
    /// <summary>
    /// A short form of an invoice (order) for the lists of received orders: who it is for, its type and
    /// sums, where it came from and whether it was delivered.
    /// </summary>
    [Serializable]
    public class WebOrderCompact : Serializable<WebOrderCompact>
    {
        public Guid Guid { get; set; }
        public Document FactorType { get; set; }
        public DateTime DateInsert { get; set; }
        public DateTime DateM { get; set; }
        public Guid TafsilGuid { get; set; }
        public string TafsilName { get; set; }
        public string UserAccName { get; set; }
        public string Description { get; set; }
        public decimal SumKala { get; set; }
        public decimal SumService { get; set; }
        public decimal Discount { get; set; }
        public decimal TotalSum { get; set; }
        public ENSource Source { get; set; }
        /// <summary>
        /// The order id in the web shop it came from.
        /// </summary>
        public string WpRefrencedId { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public bool? DeliveryStatus { get; set; }
        public string ShortDeliveryMessage { get; set; }
    }
}
