/*
 * Holds one depot receipt line: a product quantity in a depot, with an optional V2 Guid and
 * quantity, and optional reference and shipping-mark Guids.
 */
using PacketParser.Entities.Interfaces.Accounting.DepotReceipt;
using System;
using System.ComponentModel.DataAnnotations;

namespace PacketParser.Entities
{
    public class WebDepotReceiptDetail : IDepotReceiptDetail
    {
        public Guid Guid { get; set; }
        public string Description { get; set; }
        public int Ordinal { get; set; }
        public Guid? ReferenceGuid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public Guid MasterGuid { get; set; }
        public Guid ProductGuid { get; set; }
        public Guid DepotGuid { get; set; }
        public Guid? V2Guid { get; set; }
        public decimal? V2Quantity { get; set; }
        public decimal Quantity { get; set; }
        public Guid? ShippingMarkGuid { get; set; }
    }
}
