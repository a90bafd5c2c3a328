/*
 * Totals a list of order report rows into ten tax-report buckets, split by document type (direct
 * sale, sales return, import, purchase return), by whether tax applies, and by product versus
 * service amounts. Calcutale builds one deferred filter per bucket over the same input. It sums
 * three amounts from each filter into a TTMSDetailAggregateDetailBusiness and attaches all ten to
 * a new aggregate. The detail type keeps the raw decimals and also exposes thousand-grouped
 * strings for display. Rows whose FactorType matches none of the four document types add to no
 * bucket.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;

namespace EntityCache.Business.Accounting.TTMS
{
    /// <summary>
    /// Result container filled only by Calcutale; an instance created directly has all ten buckets
    /// null.
    /// </summary>
    public class TTMSDetailAggregateBusiness
    {
        /// <summary>
        /// Each bucket pairs a document direction with product or service and with or without tax;
        /// only the direct-sale side has service buckets.
        /// </summary>
        public TTMSDetailAggregateDetailBusiness SellTaxContainsProduct { get; set; } // HDBH-HHDVcoThueGTGT
        public TTMSDetailAggregateDetailBusiness SellTaxContainsService { get; set; } // HDBH-HDDVcoThueGTGT
        public TTMSDetailAggregateDetailBusiness SellTaxNoContainsProduct { get; set; } // HDBH-HHDVkhongThueGTGT
        public TTMSDetailAggregateDetailBusiness SellTaxNoContainsService { get; set; } // HDBH-HDDVkhongThueGTGT
        public TTMSDetailAggregateDetailBusiness BackSellTaxContainsProduct { get; set; } // HDBHTL-HHDVcoThueGTGT
        public TTMSDetailAggregateDetailBusiness BackSellTaxNoContainsProduct { get; set; } // HDBHTL-HHDVkhongThueGTGT
        public TTMSDetailAggregateDetailBusiness BuyTaxContainsProduct { get; set; } // HDMH-HHDVcoThueGTGT
        public TTMSDetailAggregateDetailBusiness BuyTaxNoContainsProduct { get; set; } // HDMH-HHDVkhongThueGTGT
        public TTMSDetailAggregateDetailBusiness BackBuyTaxContainsProduct { get; set; } // HDMHTL-HHDVcoThueGTGT
        public TTMSDetailAggregateDetailBusiness BackBuyTaxNoContainsProduct { get; set; } // HDMHTL-HHDVkhongThueGTGT

        /// <summary>
        /// Every Where below is deferred, so each Sum walks listOrder again; the input must be
        /// re-enumerable and must not change during the call, or buckets would be summed over
        /// different rows.
        /// </summary>
        public static TTMSDetailAggregateBusiness Calcutale(IEnumerable<OrderTtmsReport> listOrder, CancellationToken token)
        {
            try
            {
                // Returns null instead of an empty aggregate when the input is null, has no rows,
                // or the token is already cancelled; the token is checked only here, so
                // cancellation during the summing is not observed.
                if (listOrder == null || !listOrder.Any() || token.IsCancellationRequested) return null;
                var aggregateDetail = new TTMSDetailAggregateBusiness();
                // ban hang co CK hang
                var sellWithProduct = listOrder?.Where(q => q.ProductTax != decimal.Zero && q.ProductSumWithTax != decimal.Zero && q.FactorType == Document.OrderDirectSale);
                // ban dich vu co CK dich vu
                var sellWithService = listOrder?.Where(q => q.ServiceTax != decimal.Zero && q.ServiceSumWithTax != decimal.Zero && q.FactorType == Document.OrderDirectSale);
                // ban hang khong CK hang
                var sellNoProduct = listOrder?.Where(q => q.ProductSumWithoutTax != decimal.Zero && q.FactorType  == Document.OrderDirectSale);
                // ban dich vu khong CK dich vu
                var sellNoService = listOrder?.Where(q => q.ServiceSumWithoutTax != decimal.Zero && q.FactorType == Document.OrderDirectSale);
                // hang ban tra lai co CK hang
                var backSellWithProduct = listOrder?.Where(q => q.ProductTax != decimal.Zero && q.FactorType  == Document.SellReturn);
                // hang ban tra lai khong CK hang
                var backSellNoProduct = listOrder?.Where(q => q.FactorType == Document.SellReturn);
                // mua hang CK hang
                var buyWithProduct = listOrder?.Where(q => q.ProductTax != decimal.Zero && q.FactorType == Document.Imported);
                // mua hang khong CK hang
                var buyNoProduct = listOrder?.Where(q => q.FactorType == Document.Imported);
                // hang mua tra lai co CK hang
                var backBuyWithProduct = listOrder?.Where(q => q.ProductTax != decimal.Zero && q.FactorType == Document.BuyReturn);
                // hang mua tra lai khong CK hang
                var backBuyNoProduct = listOrder?.Where(q => q.FactorType == Document.BuyReturn);

                // The sale buckets with tax require both the tax and the taxed sum to be non-zero;
                // e.g. direct-sale rows (ProductTax 10, ProductSumWithTax 100,
                // ProductTotalSumWithTax 110) and (0, 50, 50) give Sum 100, Tax 10, TotalSum 110,
                // the second row being left out because its tax is zero.
                var sellWithProductAggregateDetail = new TTMSDetailAggregateDetailBusiness
                {
                    Sum = sellWithProduct?.Sum(q => q.ProductSumWithTax) ?? 0,
                    Tax = sellWithProduct?.Sum(q => q.ProductTax) ?? 0,
                    TotalSum = sellWithProduct?.Sum(q => q.ProductTotalSumWithTax) ?? 0
                };

                // Mirrors the product bucket above using the Service fields, so one order can add
                // to both when it carries product and service amounts.
                var sellWithServiceAggregateDetail = new TTMSDetailAggregateDetailBusiness
                {
                    Sum = sellWithService?.Sum(q => q.ServiceSumWithTax) ?? 0,
                    Tax = sellWithService?.Sum(q => q.ServiceTax) ?? 0,
                    TotalSum = sellWithService?.Sum(q => q.ServiceTotalSumWithTax) ?? 0
                };

                // Buckets without tax force Tax to 0 and reuse the untaxed sum as TotalSum, so Sum
                // always equals TotalSum here. A direct-sale row with non-zero ProductTax and
                // non-zero ProductSumWithoutTax is counted both here and in the product bucket
                // with tax, each time from a different amount field.
                var sellNoProductAggregateDetail = new TTMSDetailAggregateDetailBusiness
                {
                    Sum = sellNoProduct?.Sum(q => q.ProductSumWithoutTax) ?? 0,
                    Tax = 0,
                    TotalSum = sellNoProduct?.Sum(q => q.ProductSumWithoutTax) ?? 0
                };

                var sellNoServiceAggregateDetail = new TTMSDetailAggregateDetailBusiness
                {
                    Sum = sellNoService?.Sum(q => q.ServiceSumWithoutTax) ?? 0,
                    Tax = 0,
                    TotalSum = sellNoService?.Sum(q => q.ServiceSumWithoutTax) ?? 0
                };

                // Return and import buckets with tax test only ProductTax, while the sale buckets
                // also require the taxed sum to be non-zero.
                var backSellWithProductAggregateDetail = new TTMSDetailAggregateDetailBusiness
                {
                    Sum = backSellWithProduct?.Sum(q => q.ProductSumWithTax) ?? 0,
                    Tax = backSellWithProduct?.Sum(q => q.ProductTax) ?? 0,
                    TotalSum = backSellWithProduct?.Sum(q => q.ProductTotalSumWithTax) ?? 0
                };

                // Return and import buckets without tax take every row of the document type with
                // no amount filter, so rows that carry tax are included as well; a row with zero
                // ProductSumWithoutTax adds nothing.
                var backSellNoProductAggregateDetail = new TTMSDetailAggregateDetailBusiness
                {
                    Sum = backSellNoProduct?.Sum(q => q.ProductSumWithoutTax) ?? 0,
                    Tax = 0,
                    TotalSum = backSellNoProduct?.Sum(q => q.ProductSumWithoutTax) ?? 0
                };

                var buyWithProductAggregateDetail = new TTMSDetailAggregateDetailBusiness
                {
                    Sum = buyWithProduct?.Sum(q => q.ProductSumWithTax) ?? 0,
                    Tax = buyWithProduct?.Sum(q => q.ProductTax) ?? 0,
                    TotalSum = buyWithProduct?.Sum(q => q.ProductTotalSumWithTax) ?? 0
                };

                var buyNoProductAggregateDetail = new TTMSDetailAggregateDetailBusiness
                {
                    Sum = buyNoProduct?.Sum(q => q.ProductSumWithoutTax) ?? 0,
                    Tax = 0,
                    TotalSum = buyNoProduct?.Sum(q => q.ProductSumWithoutTax) ?? 0
                };

                var backBuyWithProductAggregateDetail = new TTMSDetailAggregateDetailBusiness
                {
                    Sum = backBuyWithProduct?.Sum(q => q.ProductSumWithTax) ?? 0,
                    Tax = backBuyWithProduct?.Sum(q => q.ProductTax) ?? 0,
                    TotalSum = backBuyWithProduct?.Sum(q => q.ProductTotalSumWithTax) ?? 0
                };

                var backBuyNoProductAggregateDetail = new TTMSDetailAggregateDetailBusiness
                {
                    Sum = backBuyNoProduct?.Sum(q => q.ProductSumWithoutTax) ?? 0,
                    Tax = 0,
                    TotalSum = backBuyNoProduct?.Sum(q => q.ProductSumWithoutTax) ?? 0
                };

                // Buckets are assigned only after every sum has finished, so an exception never
                // hands the caller a partly filled aggregate.
                aggregateDetail.SellTaxContainsProduct = sellWithProductAggregateDetail;
                aggregateDetail.SellTaxContainsService = sellWithServiceAggregateDetail;
                aggregateDetail.SellTaxNoContainsProduct = sellNoProductAggregateDetail;
                aggregateDetail.SellTaxNoContainsService = sellNoServiceAggregateDetail;
                aggregateDetail.BackSellTaxContainsProduct = backSellWithProductAggregateDetail;
                aggregateDetail.BackSellTaxNoContainsProduct = backSellNoProductAggregateDetail;
                aggregateDetail.BuyTaxContainsProduct = buyWithProductAggregateDetail;
                aggregateDetail.BuyTaxNoContainsProduct = buyNoProductAggregateDetail;
                aggregateDetail.BackBuyTaxContainsProduct = backBuyWithProductAggregateDetail;
                aggregateDetail.BackBuyTaxNoContainsProduct = backBuyNoProductAggregateDetail;
                return aggregateDetail;
            }
            catch (Exception e)
            {
                // Logs the exception with an empty message template, then rethrows with a bare
                // throw so the caller receives the original exception and stack trace.
                Serilog.Log.Error(e, "");
                throw;
            }
        }
    }

    /// <summary>
    /// Sum, Tax and TotalSum hold whichever three source fields Calcutale summed for the bucket; in
    /// buckets without tax, Tax is 0 and TotalSum equals Sum.
    /// </summary>
    public class TTMSDetailAggregateDetailBusiness
    {
        public decimal Sum { get; set; }
        public decimal Tax { get; set; }
        public decimal TotalSum { get; set; }

        /// <summary>
        /// "N0" formats with the current culture's group separator and no decimal places, rounding
        /// the fraction; e.g. 1234567.4 shows as 1,234,567 under an en-US culture, while the
        /// decimal property keeps its full value.
        /// </summary>
        public string SumForDisplay => Sum.ToString("N0");
        public string TaxForDisplay => Tax.ToString("N0");
        public string TotalSumForDisplay => TotalSum.ToString("N0");
    }
}
