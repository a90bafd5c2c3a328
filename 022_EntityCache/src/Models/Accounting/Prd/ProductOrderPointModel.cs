using PacketParser;
using System;
using System.Runtime.Serialization;

namespace EntityCache.Models.Accounting.Prd
{
    /// <summary>
    /// Row pairing a product with a depot, its OrderPoint and its Amount, plus display strings for
    /// both.
    /// </summary>
    [DataContract]
    public class ProductOrderPointModel
    {
        [DataMember]
        public Guid ProductGuid { get; set; } = Guid.Empty;
        [DataMember]
        public string IdProduct { get; set; }
        [DataMember]
        public string ProductName { get; set; }
        [DataMember]
        public string ProductDescription { get; set; }
        [DataMember]
        public string Pic { get; set; }
        [DataMember]
        public DateTime Modified { get; set; }
        [DataMember]
        public decimal Height { get; set; } = 0;
        [DataMember]
        public decimal Width { get; set; } = 0;
        [DataMember]
        public string GroupName { get; set; }
        [DataMember]
        public Guid VahedGuid { get; set; } = Guid.Empty;
        [DataMember]
        public string VahedName { get; set; }
        [DataMember]
        public Guid DepotGuid { get; set; } = Guid.Empty;
        [DataMember]
        public string DepotName { get; set; }
        [DataMember]
        public string DepotDescription { get; set; }
        [DataMember]
        public decimal OrderPoint { get; set; } = 0;
        /// <summary>
        /// Formats through PacketParser.Utilities.ToString with 3 as the second argument;
        /// AmountForDisplay below uses the same call.
        /// </summary>
        [DataMember]
        public string OrderPointFroDisplay => PacketParser.Utilities.ToString(OrderPoint, 3);
        [DataMember]
        public bool ProductStatus { get; set; } = false;
        
        /// <summary>
        /// The only numeric field with no explicit initializer. As a decimal it still starts at 0.
        /// </summary>
        [DataMember]
        public decimal Amount { get; set; }
        [DataMember]
        public string AmountForDisplay => PacketParser.Utilities.ToString(Amount, 3);
    }
}
