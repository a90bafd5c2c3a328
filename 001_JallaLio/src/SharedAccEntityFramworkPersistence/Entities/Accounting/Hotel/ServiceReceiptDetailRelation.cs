/*
 * Link row for the Hotel_ServiceReceiptDetailRelation table that pairs a receipt detail with a
 * service product and keeps its quantity and price. Discount, Avarez and tax are each stored as an
 * amount and a percent; the class computes nothing from them.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces.Accounting.Hotel;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel
{
    [Table("Hotel_ServiceReceiptDetailRelation")]
    public class ServiceReceiptDetailRelation : IServiceReceiptDetailRelation
    {
        public Guid ReceiptDetailGuid { get; set; }

        public Guid ServiceGuid { get; set; }

        /// <summary>
        /// Decimal rather than int, so fractional quantities can be stored.
        /// </summary>
        public decimal Quantity { get; set; }

        public decimal Price { get; set; }

        /// <summary>
        /// The amount and the percent are separate columns, so the class does not keep them
        /// consistent with Price.
        /// </summary>
        public decimal DiscountPrice { get; set; }

        public decimal DiscountPercent { get; set; }

        public decimal AvarezPrice { get; set; }

        public decimal AvarezPercent { get; set; }

        public decimal TaxPrice { get; set; }

        public decimal TaxPercent { get; set; }

        public ReceiptDetail ReceiptDetail { get; set; }

        public JallaLio.Entities.Product Product { get; set; }
    }
}
