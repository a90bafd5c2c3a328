using Newtonsoft.Json;
using PacketParser.Entities.Interfaces;
using System;
using System.ComponentModel;

namespace PacketParser.Entities
{
    /// <summary>
    /// A short form of a product for lists and lookups: name, code, group, unit, the eight sell prices
    /// with the quantity each price starts at, and the stock (Amount).
    /// </summary>
    [Serializable]
    public class WebProductCompact : Serializable<WebProductCompact>, IProductCompact
    {
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public long Code { get; set; }
        public string IdProduct { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Pic { get; set; }
        public string Tags { get; set; }
        public bool Special { get; set; }
        public decimal DiscountPercent { get; set; }
        public decimal Sell1 { get; set; }
        public float Sell1Qt { get; set; }
        public decimal Sell2 { get; set; }
        public float Sell2Qt { get; set; }
        public decimal Sell3 { get; set; }
        public float Sell3Qt { get; set; }
        public decimal Sell4 { get; set; }
        public float Sell4Qt { get; set; }
        public decimal Sell5 { get; set; }
        public float Sell5Qt { get; set; }
        public decimal Sell6 { get; set; }
        public float Sell6Qt { get; set; }
        public decimal Sell7 { get; set; }
        public float Sell7Qt { get; set; }
        public decimal Sell8 { get; set; }
        public float Sell8Qt { get; set; }
        public Guid? V2Guid { get; set; }
        public decimal V2Qt { get; set; }
        public Guid GuidGroup { get; set; }
        public Guid GuidVahed { get; set; }
        public decimal OrderPoint { get; set; }
        public bool IsTax { get; set; }
        public EnProductType Type { get; set; }
        /// <summary>
        /// The stock of the product in the depot it was read for.
        /// </summary>
        public float Amount { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
    }
}
