/*
 * A receipt line for a room stay between StartDate and EndDate. It carries the nightly price and
 * tax, avarez and discount, each as both an amount and a percent, along with extra charges,
 * penalty and a list of services. Serialization comes from the Serializable<WebReceiptDetail>
 * base.
 */
using PacketParser.Entities.Interfaces.Accounting.Hotel;
using Serilog;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities.Hotel
{
    public class WebReceiptDetail : Serializable<WebReceiptDetail>, IReceiptDetail
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public decimal Tax { get; set; }
        public decimal TaxPercent { get; set; }
        public decimal Avarez { get; set; }
        public decimal AvarezPercent { get; set; }
        public decimal Discount { get; set; }
        public decimal DiscountPercent { get; set; }
        public decimal ExtraPrice { get; set; }
        public decimal Penalty { get; set; }
        public decimal PricePerNight { get; set; }
        public int ExtraCount { get; set; }

        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public Guid Guid { get; set; }
        /// <summary>
        /// MasterGuid and RoomGuid refer to other records by key only; no related object is held
        /// here.
        /// </summary>
        public Guid MasterGuid { get; set; }
        public Guid RoomGuid { get; set; }
        public List<WebProductCompact> ServiceList { get; set; }
    }
}
