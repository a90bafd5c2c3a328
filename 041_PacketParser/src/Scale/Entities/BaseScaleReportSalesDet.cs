/*
 * One line of a scale sale, with the scale's figures and the accounting figures side by side;
 * DiscountPercent and QtString are derived from them.
 */
using PacketParser.Scale.Entities.Interfaces.Reports;
using System;

namespace PacketParser.Scale.Entities
{
    public class BaseScaleReportSalesDet : IReportSaleDet
    {
        public decimal AccountingDiscount { get; set; }

        public decimal AccountingTax { get; set; }

        public decimal AccountingTotalPrice { get; set; }

        public decimal AccountingUnitPrice { get; set; }

        public decimal DiscountOnScale { get; set; }

        /// <summary>
        /// Gross is Qt times UnitPriceOnScale; a zero or negative gross gives 0, otherwise the
        /// discount divided by gross is rounded to three decimals and multiplied by 100. Example:
        /// Qt 2, unit 500 and discount 100 give 100/1000 = 0.1, so 10; a third gives 0.333, so
        /// 33.3.
        /// </summary>
        public decimal DiscountPercent
        {
            get
            {
                if (Qt * (double)UnitPriceOnScale <= 0) return 0;
                return Convert.ToDecimal(100 * Math.Round(DiscountOnScale / (Convert.ToDecimal(Qt * (double)UnitPriceOnScale)), 3));
            }
        }

        public int Id { get; set; }

        public int IM { get; set; }

        public short Order { get; set; }

        public int PluNo { get; set; }

        public string PrdCode { get; set; }

        public Guid PrdGuid { get; set; }

        public string PrdName { get; set; }

        public double Qt { get; set; }

        /// <summary>
        /// Qt.ToString uses the current culture, so 1.25 gives 1/25 only where the decimal
        /// separator is a dot.
        /// </summary>
        public string QtString => Qt.ToString().Replace(".", "/");

        public int ScaleId { get; set; }

        public decimal TaxOnScale { get; set; }

        public decimal TotalPriceOnScale { get; set; }

        public string UnitName { get; set; }

        public decimal UnitPriceOnScale { get; set; }
    }
}
