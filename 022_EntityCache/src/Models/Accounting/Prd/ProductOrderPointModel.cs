/*
 * Data contract for one row of a product order-point listing. It covers the product's identity and
 * description, prices, texts, group, unit, depot, dimensions, the OrderPoint value and Amount. Two
 * read-only properties turn OrderPoint and Amount into display strings, recomputed on each read.
 */
using PacketParser;
using System;
using System.Runtime.Serialization;

namespace EntityCache.Models.Accounting.Prd
{
    [DataContract]
    public class ProductOrderPointModel
    {
        /// <summary>
        /// Guid keys default to Guid.Empty. GroupGuid has no initializer, but a Guid still starts
        /// as Guid.Empty, so an unset group looks the same as the other unset keys.
        /// </summary>
        [DataMember]
        public Guid ProductGuid { get; set; } = Guid.Empty;
        [DataMember]
        public string IdProduct { get; set; }
        [DataMember]
        public string ProductName { get; set; }
        [DataMember]
        public string ProductDescription { get; set; }
        // Prices, texts T1..T8 and group of the product, as the order point report reads them.
        [DataMember] public decimal Buy1 { get; set; }
        [DataMember] public decimal Buy2 { get; set; }
        [DataMember] public decimal Buy3 { get; set; }
        [DataMember] public decimal Sell1 { get; set; }
        [DataMember] public decimal Sell2 { get; set; }
        [DataMember] public decimal Sell3 { get; set; }
        [DataMember] public decimal Sell4 { get; set; }
        [DataMember] public decimal Sell5 { get; set; }
        [DataMember] public decimal Sell6 { get; set; }
        [DataMember] public decimal Sell7 { get; set; }
        [DataMember] public decimal Sell8 { get; set; }
        [DataMember] public string T1 { get; set; }
        [DataMember] public string T2 { get; set; }
        [DataMember] public string T3 { get; set; }
        [DataMember] public string T4 { get; set; }
        [DataMember] public string T5 { get; set; }
        [DataMember] public string T6 { get; set; }
        [DataMember] public string T7 { get; set; }
        [DataMember] public string T8 { get; set; }
        [DataMember] public Guid GroupGuid { get; set; }
        [DataMember]
        public string Pic { get; set; }
        /// <summary>
        /// Has no initializer, so an unset Modified holds DateTime.MinValue.
        /// </summary>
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
        /// <summary>
        /// A decimal that defaults to 0, so a zero OrderPoint cannot be told apart from one that
        /// was never set.
        /// </summary>
        [DataMember]
        public decimal OrderPoint { get; set; } = 0;
        /// <summary>
        /// Formats OrderPoint through PacketParser.Utilities.ToString with the argument 3.
        /// AmountForDisplay makes the same call for Amount, so both come out in one format.
        /// </summary>
        [DataMember]
        public string OrderPointFroDisplay => PacketParser.Utilities.ToString(OrderPoint, 3);
        /// <summary>
        /// Defaults to false, so an instance whose status was never filled reads as false.
        /// </summary>
        [DataMember]
        public bool ProductStatus { get; set; } = false;
        
        [DataMember]
        public decimal Amount { get; set; }
        [DataMember]
        public string AmountForDisplay => PacketParser.Utilities.ToString(Amount, 3);
    }
}
