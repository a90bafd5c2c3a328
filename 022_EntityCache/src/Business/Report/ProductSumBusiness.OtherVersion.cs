/*
 * Groups one product's kardex rows into daily, weekly or Persian-month buckets and totals each
 * bucket's quantities, sums, discounts and visitor prices. GenerateSumAsync builds a KardexFilter
 * from the caller's TajmieeProductFilter and loads rows through KardexBusiness.GetAllAsync. It
 * sorts them by DateM then Ordinal, optionally keeps only the listed SanadType values, and folds
 * each row into the bucket whose StartDate and EndDate match. GetStartDate and GetEndDate set a
 * bucket's bounds, and GetDateRange and GetDescription build its labels; all four switch on the
 * same EnAggregateReportType and throw for any other value. GetAllAsync is a separate pass-through
 * to the cached kardex repository.
 */
using EntityCache.Business.Accounting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Report
{
    /// <summary>
    /// One aggregated report bucket; its totals have internal setters, which GenerateSumAsync uses
    /// to create buckets and add to them.
    /// </summary>
    public class ProductSumBusiness :  IHasContext
    {
        public string? ContextGuid { get; internal set; }
        /// <summary>
        /// DateM of the first row placed in the bucket. Rows arrive sorted by DateM, so it is the
        /// earliest row, and later rows never overwrite it.
        /// </summary>
        public DateTime DateM { get; internal set; }
        public DateTime? StartDate { get; internal set; }
        public DateTime? EndDate { get; internal set; }
        /// <summary>
        /// Display label from GetDateRange; when it is null or empty, DateSh falls back to
        /// converting DateM.
        /// </summary>
        public string? DateRange { get; internal set; }
        public decimal EnterQuantity { get; internal set; }
        public decimal VisitorSum { get; internal set; }
        public decimal EnterDiscount { get; internal set; }
        /// <summary>
        /// Returns 0 unless EnterSum is positive, with no rounding; e.g. EnterSum 500 over
        /// EnterQuantity 4 gives 125.
        /// </summary>
        public decimal EnterAverage { get => EnterSum <= 0 ? 0 : EnterSum / EnterQuantity; }
        public decimal EnterSum { get; internal set; }
        public decimal ExitQuantity { get; internal set; }
        public decimal ExitDiscount { get; internal set; }
        /// <summary>
        /// Same rule as EnterAverage, applied to the exit totals.
        /// </summary>
        public decimal ExitAverage { get => ExitSum <= 0 ? 0 : ExitSum / ExitQuantity; }
        public decimal ExitSum { get; internal set; }
        /// <summary>
        /// Prefers the bucket label; only a bucket without one converts DateM with
        /// Calendar.MiladiToShamsi.
        /// </summary>
        public string? DateSh { get => string.IsNullOrEmpty(DateRange) ? Calendar.MiladiToShamsi(DateM) : DateRange; }
        public string? Description { get; internal set; }
        public ProductSumBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// Forwards to the cached repository's GetAllTajmieProductAsync for this context and does
        /// none of the bucketing below.
        /// </summary>
        public static async Task<List<KardexTajmieReportBusiness>> GetAllAsync(string contextGuid, CancellationToken token, TajmieeProductFilter filter, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.Ikardex.GetAllTajmieProductAsync(token: token, filter: filter, tranName: tranName);
        }
        /// <summary>
        /// Returns the buckets ordered by StartDate, or null when the kardex query fails or no rows
        /// remain after filtering. An empty productGuid throws NullReferenceException, and any
        /// exception raised inside is logged and rethrown.
        /// </summary>
        public async static Task<List<ProductSumBusiness>?> GenerateSumAsync(string contextGuid, Guid productGuid, TajmieeProductFilter? filter, EnAggregateReportType aggregateType, CancellationToken token)
        {
            if (productGuid == Guid.Empty)
                throw new NullReferenceException(nameof(productGuid));
            try
            {
                List<ProductSumBusiness> productSumList = new();
                // filter is dereferenced with the null-forgiving operator here, so a null filter
                // throws at this point; only the first entry of ProductGroupGuidList is read.
                var kardexFilter = new KardexFilter
                {
                    PrdGuid = productGuid,
                    Date1 = filter!.Date1,
                    Date2 = filter!.Date2,
                    DepotGuid = filter.DepotGuid,
                    TafsilGuid = filter.TafsilGuid,
                    FactorType = filter.Type,
                    Description = filter.Description,
                    KardexAffective = filter.KardexAffective,
                    PrdGroupGuid = filter.ProductGroupGuidList?.FirstOrDefault(),
                    UnitPrice1 = filter.Price1,
                    UnitPrice2 = filter.Price2,
                    UserGuid = filter.CashierGuid,
                };
                kardexFilter.PrdGroupGuid = Guid.Empty;
                var kardexResult = await KardexBusiness.GetAllAsync(contextGuid, kardexFilter, token);
                // A null result and an error result are treated alike: the caller gets null, not
                // an empty list.
                if (kardexResult is null || kardexResult.HasError)
                    return null;
                // Sorting by DateM then Ordinal makes each bucket's first row, and so its DateM,
                // the earliest row of that period.
                List<KardexBusiness>? kardexList = kardexResult.value?.OrderBy(x => x.DateM)
                                                                     .ThenBy(q => q.Ordinal)
                                                                     .ToList();
                if (kardexList is null || !kardexList.Any())
                    return null;
                // A missing or empty DocumentList means no SanadType filtering.
                if (filter?.DocumentList?.Any() == true)
                {
                    kardexList = kardexList.Where(q => filter.DocumentList.Contains(q.SanadType)).ToList();
                }
                // Checked again because the SanadType filter can remove every row.
                if (kardexList is null || !kardexList.Any())
                    return null;
                foreach (var item in kardexList)
                {
                    // Both bounds come from the row's DateM, so rows with equal bounds share a
                    // bucket; e.g. with Daily, rows at 09:00 and 17:45 on one day both map to
                    // 00:00:00–23:59:59 of that day.
                    var startDate = GetStartDate(item.DateM, aggregateType);
                    var endDate = GetEndDate(item.DateM, aggregateType);
                    // A bucket is added only when no match exists, so at most one bucket matches
                    // and SingleOrDefault never meets a duplicate.
                    ProductSumBusiness? product = productSumList.SingleOrDefault(q => q.StartDate == startDate && q.EndDate == endDate);
                    if (product is null)
                    {
                        // A row counts toward the enter figures when VorodQT is positive and
                        // toward the exit figures when KhorojQT is positive; a null RowSum counts
                        // as 0. GetDescription receives startDate, so the description names the
                        // bucket's start and not the row's own date.
                        productSumList.Add(new ProductSumBusiness(contextGuid)
                        {
                            ContextGuid = contextGuid,
                            DateRange = GetDateRange(item.DateM, startDate, endDate, aggregateType),
                            EndDate = endDate,
                            StartDate = startDate,
                            EnterQuantity = item.VorodQT,
                            ExitQuantity = item.KhorojQT,
                            DateM = item.DateM,
                            Description = GetDescription(startDate, endDate, aggregateType),
                            EnterSum = item.VorodQT > 0 ? item.RowSum ?? 0 : 0,
                            ExitSum = item.KhorojQT > 0 ? item.RowSum ?? 0 : 0,
                            EnterDiscount = item.VorodQT > 0 ? item.Discount : 0,
                            ExitDiscount = item.KhorojQT > 0 ? item.Discount : 0,
                            VisitorSum = item.VisitorPrice,
                        });
                        // Skips the accumulation below, which would otherwise add this first row a
                        // second time.
                        continue;
                    }
                    // Quantities and VisitorPrice are added unconditionally, while sums and
                    // discounts use the same sign checks as on creation; a row with both VorodQT
                    // and KhorojQT positive adds its RowSum and Discount to both sides.
                    product.EnterQuantity += item.VorodQT;
                    product.ExitQuantity += item.KhorojQT;
                    product.EnterSum += item.VorodQT > 0 ? item.RowSum ?? 0 : 0;
                    product.ExitSum += item.KhorojQT > 0 ? item.RowSum ?? 0 : 0;
                    product.EnterDiscount += item.VorodQT > 0 ? item.Discount : 0;
                    product.ExitDiscount += item.KhorojQT > 0 ? item.Discount : 0;
                    product.VisitorSum += item.VisitorPrice;
                }
                // Orders the buckets by StartDate before returning.
                return productSumList?.OrderBy(q => q.StartDate)
                                     .ToList();
            }
            catch (Exception ex)
            {
                // throw; rethrows the exception with its stack trace after logging.
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Start bound of the bucket containing dateM: midnight of that day for Daily, or the
        /// Calendar helper's first day of the week or Persian month at 00:00:00. A null dateM
        /// returns null.
        /// </summary>
        private static DateTime? GetStartDate(DateTime? dateM, EnAggregateReportType tajmieeType)
        {
            if (dateM is null)
                return dateM;
            switch (tajmieeType)
            {
                case EnAggregateReportType.Daily:
                    return new DateTime(dateM!.Value.Year, dateM!.Value.Month, dateM!.Value.Day, 0, 0, 0);
                case EnAggregateReportType.Weekly:
                    return Calendar.GetFirstDayOfWeek(dateM!.Value, "00:00:00");
                case EnAggregateReportType.Monthly:
                    return Calendar.StartDayOfPersianMonth(dateM!.Value, "00:00:00");
                default:
                    throw new ArgumentOutOfRangeException(nameof(tajmieeType));
            }
        }
        /// <summary>
        /// Matching end bound at 23:59:59 of the last day, so a bucket covers start to end
        /// inclusive to the second.
        /// </summary>
        private static DateTime? GetEndDate(DateTime? dateM, EnAggregateReportType tajmieeType)
        {
            if (dateM is null)
                return dateM;
            switch (tajmieeType)
            {
                case EnAggregateReportType.Daily:
                    return new DateTime(dateM!.Value.Year, dateM!.Value.Month, dateM!.Value.Day, 23, 59, 59);
                case EnAggregateReportType.Weekly:
                    return Calendar.GetEndDayOfWeek(dateM!.Value, "23:59:59");
                case EnAggregateReportType.Monthly:
                    return Calendar.EndDayOfPersianMonth(dateM!.Value, "23:59:59");
                default:
                    throw new ArgumentOutOfRangeException(nameof(tajmieeType));
            }
        }
        /// <summary>
        /// Daily gives the converted date. Weekly gives week number, year of the converted date and
        /// the converted start and end. Monthly gives month name and year. A null dateM returns an
        /// empty string.
        /// </summary>
        private static string GetDateRange(DateTime? dateM, DateTime? startDate, DateTime? endDate, EnAggregateReportType tajmieeType)
        {
            if (dateM is null)
                return "";
            switch (tajmieeType)
            {
                case EnAggregateReportType.Daily:
                    return Calendar.MiladiToShamsi(dateM);
                case EnAggregateReportType.Weekly:
                    // The week number uses the CalendarWeekRule.FirstFullWeek rule, and the year
                    // is read from the Shamsi string, not from the DateTime.
                    return $"هفته({Calendar.GetWeekNumber(dateM!.Value, CalendarWeekRule.FirstFullWeek)}){Calendar.GetYearOfDateSh(Calendar.MiladiToShamsi(dateM)!)} (از {Calendar.MiladiToShamsi(startDate)} الی {Calendar.MiladiToShamsi(endDate)})";
                case EnAggregateReportType.Monthly:
                    return $"{Calendar.GetMonthName(Calendar.MiladiToShamsi(dateM!)!)} {Calendar.GetYearOfDateSh(Calendar.MiladiToShamsi(dateM!)!)}";
                default:
                    throw new ArgumentOutOfRangeException(nameof(tajmieeType));
            }
        }
        /// <summary>
        /// Called with the bucket's startDate as dateM; endDate is never read. Each case puts the
        /// same literal label before the day, week or month part.
        /// </summary>
        private static string GetDescription(DateTime? dateM, DateTime? endDate, EnAggregateReportType tajmieeType)
        {
            if (dateM is null)
                return "";
            switch (tajmieeType)
            {
                case EnAggregateReportType.Daily:
                    return "بابت فاکتور روز " + Calendar.MiladiToShamsi(dateM);
                case EnAggregateReportType.Weekly:
                    return $"بابت فاکتور هفته({Calendar.GetWeekNumber(dateM!.Value, CalendarWeekRule.FirstFullWeek)}){Calendar.GetYearOfDateSh(Calendar.MiladiToShamsi(dateM)!)}";
                case EnAggregateReportType.Monthly:
                    // Monthly passes the DateTime itself to GetMonthName, whereas GetDateRange
                    // passes the converted string.
                    return "بابت فاکتور " + Calendar.GetMonthName((DateTime)dateM!) + " ماه";
                default:
                    throw new ArgumentOutOfRangeException(nameof(tajmieeType));
            }
        }
    }
}
