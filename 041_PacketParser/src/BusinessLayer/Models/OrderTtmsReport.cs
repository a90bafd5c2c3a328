/*
 * Per-invoice tax report that splits product and service amounts into tax, sum with tax and sum
 * without tax, and records the invoice document type.
 */
using PacketParser.Entities;
using System;

namespace PacketParser.BusinessLayer.Models
{
    public class OrderTtmsReport
    {
        public Guid Guid { get; set; }

        public decimal ProductTax { get; set; }
        public decimal ProductSumWithTax { get; set; }
        public decimal ProductSumWithoutTax { get; set; }

        /// <summary>
        /// Adds ProductTax to ProductSumWithTax. For example, 1000 + 90 gives 1090.
        /// ServiceTotalSumWithTax is worked out the same way for services.
        /// </summary>
        public decimal ProductTotalSumWithTax =>ProductSumWithTax+ProductTax;

        public decimal ServiceTax { get; set; }
        public decimal ServiceSumWithTax { get; set; }
        public decimal ServiceSumWithoutTax { get; set; }

        public decimal ServiceTotalSumWithTax=>ServiceSumWithTax+ServiceTax;
        public Document FactorType { get; set; }
    }
}
