/*
 * Totals one product's kardex rows into daily, weekly or Persian-month buckets for a report, with
 * averages rounded to a configured number of digits. GenerateSumAsync builds a KardexFilter from
 * the TajmieeProductFilter and loads rows through KardexBusiness.GetAllAsync. It orders them by
 * DateM then Ordinal, optionally keeps the listed SanadType values, and folds each row into the
 * bucket whose StartDate and EndDate match. GetStartDate and GetEndDate set the bounds, and
 * GetDateRange and GetDescription build labels, passing label words through
 * PacketParser.Utilities.GetTranslate and dates through Calendar.MiladiToCalture. Each bucket
 * reads its rounding digits from the context's cache when it is constructed.
 */
using EntityCache.Business.Accounting;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Calendar = PacketParser.Calendar;

namespace EntityCache.Business.Report
{
    /// <summary>
    /// One aggregated report bucket; GenerateSumAsync creates these and adds to their totals
    /// through the internal setters.
    /// </summary>
    public class ProductSumBusiness : PacketParser.Entities.Interfaces.IHasContext
    {
        public string ContextGuid { get; internal set; }

        /// <summary>
        /// DateM of the first row in the bucket, which is the earliest row because rows are sorted
        /// by DateM first.
        /// </summary>
        public DateTime DateM { get; internal set; }

        public DateTime? StartDate { get; internal set; }
        public DateTime? EndDate { get; internal set; }
        /// <summary>
        /// Label from GetDateRange; DateSh uses it in place of DateM whenever it is not empty.
        /// </summary>
        public string DateRange { get; internal set; }

        public decimal EnterQuantity { get; internal set; }
        public decimal VisitorSum { get; internal set; }
        public decimal EnterDiscount { get; internal set; }

        /// <summary>
        /// Returns 0 when EnterSum is 0 or negative. Otherwise Math.Round uses its default to-even
        /// midpoint rule; e.g. EnterSum 1000 over EnterQuantity 3 with 3 digits gives 333.333.
        /// </summary>
        public decimal EnterAverage
        {
            get
            {
                return this.EnterSum <= 0 ? 0 : Math.Round(this.EnterSum / this.EnterQuantity, DigitForRound);
            }
        }

        public decimal EnterSum { get; internal set; }


        public decimal ExitQuantity { get; internal set; }
        public decimal ExitDiscount { get; internal set; }

        /// <summary>
        /// Same rule as EnterAverage, applied to ExitSum and ExitQuantity.
        /// </summary>
        public decimal ExitAverage
        {
            get
            {
                return this.ExitSum <= 0 ? 0 : Math.Round(this.ExitSum / this.ExitQuantity, DigitForRound);
            }
        }

        public decimal ExitSum { get; internal set; }

        /// <summary>
        /// Without a label, DateM is formatted by Calendar.MiladiToCalture.
        /// </summary>
        public string DateSh
        {
            get
            {
                return !string.IsNullOrEmpty(this.DateRange) ? this.DateRange : Calendar.MiladiToCalture(this.DateM);
            }
        }

        public string Description { get; internal set; }
        /// <summary>
        /// Decimal places for EnterAverage and ExitAverage, fixed at construction.
        /// </summary>
        public int DigitForRound { get; private set; }

        public ProductSumBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
            // Falls back to 3 when the context's cache or its MultiLanguageConfig is null.
            // GenerateSumAsync builds one instance per new period, so this lookup runs once per
            // bucket.
            this.DigitForRound = ClsCache.GetCache(contextGuid)?.MultiLanguageConfig?.DigitForRound ?? 3;
        }

        /// <summary>
        /// Pass-through to the cached repository's GetAllTajmieProductAsync for this context; no
        /// bucketing is done here.
        /// </summary>
        public static async Task<List<KardexTajmieReportBusiness>> GetAllAsync(string contextGuid,
          CancellationToken token, TajmieeProductFilter filter, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.Ikardex.GetAllTajmieProductAsync(token, filter, tranName).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns buckets ordered by StartDate, or null when the query fails or no rows survive
        /// filtering. An empty productGuid throws NullReferenceException, and exceptions raised
        /// inside are logged and rethrown.
        /// </summary>
        public static async Task<List<ProductSumBusiness>> GenerateSumAsync(string contextGuid, Guid productGuid, TajmieeProductFilter filter, EnAggregateReportType aggregateType,
          CancellationToken token)
        {
            if (productGuid == Guid.Empty)
                throw new NullReferenceException(nameof(productGuid));

            try
            {
                var list = new List<ProductSumBusiness>();
                // filter is read directly here, so a null filter throws before the later filter?.
                // check. The whole ProductGroupGuidList is passed on as ProductGroupList.
                var kardexFilter = new KardexFilter()
                {
                    PrdGuid = productGuid,
                    Date1 = filter.Date1,
                    Date2 = filter.Date2,
                    DepotGuid = filter.DepotGuid,
                    TafsilGuid = filter.TafsilGuid,
                    FactorType = filter.Type,
                    Description = filter.Description,
                    KardexAffective = filter.KardexAffective,
                    ProductGroupList = filter.ProductGroupGuidList,
                    UnitPrice1 = filter.Price1,
                    UnitPrice2 = filter.Price2,
                    UserGuid = filter.CashierGuid
                };
                var res = await KardexBusiness.GetAllAsync(contextGuid, kardexFilter, token).ConfigureAwait(false);
                // res?.HasError ?? true sends a null result down the error path, so both cases
                // return null.
                if (res?.HasError ?? true)
                    return null;

                // Sorting by DateM then Ordinal makes each new bucket take the earliest DateM of
                // its period.
                var kardexs = res.value?.OrderBy(x => x.DateM).ThenBy(q => q.Ordinal).ToList();
                if (kardexs == null || !kardexs.Any())
                    return null;

                // A missing or empty DocumentList leaves the rows unfiltered.
                if (filter?.DocumentList?.Any() == true)
                    kardexs = kardexs.Where(q => filter.DocumentList.Contains(q.SanadType)).ToList();

                // Checked again because the SanadType filter can remove every row.
                if (kardexs == null || !kardexs.Any())
                    return null;

                foreach (var kardexBusiness in kardexs)
                {
                    // Rows whose DateM maps to the same bounds share a bucket; e.g. with Weekly,
                    // every row between the Calendar helper's week start at 00:00:00 and week end
                    // at 23:59:59 lands in one bucket.
                    DateTime? startDate = GetStartDate(kardexBusiness.DateM, aggregateType);
                    DateTime? endDate = GetEndDate(kardexBusiness.DateM, aggregateType);
                    // Buckets are added only when no match exists, so SingleOrDefault finds at
                    // most one.
                    var currSelectedList = list.SingleOrDefault(q => q.StartDate == startDate && q.EndDate == endDate);
                    // The initializer sets ContextGuid again after the constructor has already
                    // read DigitForRound. A row counts toward the enter side when VorodQT is
                    // positive and toward the exit side when KhorojQT is positive, and a null
                    // RowSum adds 0. The description is built from startDate, not from the row's
                    // own date.
                    if (currSelectedList == null)
                        list.Add(new ProductSumBusiness(contextGuid)
                        {
                            ContextGuid = contextGuid,
                            DateRange = GetDateRange(kardexBusiness.DateM, startDate, endDate, aggregateType),
                            EndDate = endDate,
                            StartDate = startDate,
                            EnterQuantity = kardexBusiness.VorodQT,
                            ExitQuantity = kardexBusiness.KhorojQT,
                            DateM = kardexBusiness.DateM,
                            EnterSum = kardexBusiness.VorodQT > 0 ? kardexBusiness?.RowSum ?? 0 : 0,
                            ExitSum = kardexBusiness.KhorojQT > 0 ? kardexBusiness?.RowSum ?? 0 : 0,
                            Description = GetDescription(startDate, endDate, aggregateType),
                            EnterDiscount = kardexBusiness.VorodQT > 0 ? kardexBusiness.Discount : 0,
                            ExitDiscount = kardexBusiness.KhorojQT > 0 ? kardexBusiness.Discount : 0,
                            VisitorSum = kardexBusiness.VisitorPrice,
                        });
                    else
                    {
                        // Quantities and VisitorPrice always accumulate, while sums and discounts
                        // follow the creation-time sign checks; a row with both quantities
                        // positive adds its RowSum and Discount to both sides.
                        currSelectedList.EnterQuantity += kardexBusiness.VorodQT;
                        currSelectedList.ExitQuantity += kardexBusiness.KhorojQT;
                        currSelectedList.EnterSum += kardexBusiness.VorodQT > 0 ? kardexBusiness?.RowSum ?? 0 : 0;
                        currSelectedList.ExitSum += kardexBusiness.KhorojQT > 0 ? kardexBusiness?.RowSum ?? 0 : 0;
                        currSelectedList.EnterDiscount += kardexBusiness.VorodQT > 0 ? kardexBusiness.Discount : 0;
                        currSelectedList.ExitDiscount += kardexBusiness.KhorojQT > 0 ? kardexBusiness.Discount : 0;
                        currSelectedList.VisitorSum += kardexBusiness.VisitorPrice;
                    }
                }

                // Orders the buckets by StartDate before returning.
                return list?.OrderBy(q => q.StartDate).ToList();
            }
            catch (Exception ex)
            {
                // WebErrorLog records the exception first; throw; then rethrows it with its stack
                // trace.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                throw;
            }

        }

        /// <summary>
        /// Start of the bucket containing dateM: midnight for Daily, or the Calendar helper's first
        /// day of the week or Persian month at 00:00:00. A null dateM returns null.
        /// </summary>
        private static DateTime? GetStartDate(DateTime? dateM, EnAggregateReportType tajmieeType)
        {
            if (dateM == null)
                return dateM;
            switch (tajmieeType)
            {
                case EnAggregateReportType.Dailly:
                    return new DateTime(dateM.Value.Year, dateM.Value.Month, dateM.Value.Day, 0, 0, 0);
                case EnAggregateReportType.Weeklly:
                    return Calendar.GetFirstDayOfWeek(dateM.Value, "00:00:00");
                case EnAggregateReportType.Monthlly:
                    return Calendar.StartDayOfPersianMonth(dateM.Value, "00:00:00");
                default:
                    // Any other EnAggregateReportType throws, and GenerateSumAsync logs and
                    // rethrows it.
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// End bound at 23:59:59, so each bucket is inclusive to the second on both ends.
        /// </summary>
        private static DateTime? GetEndDate(DateTime? dateM, EnAggregateReportType tajmieeType)
        {
            if (dateM == null) return dateM;
            switch (tajmieeType)
            {
                case EnAggregateReportType.Dailly:
                    return new DateTime(dateM.Value.Year, dateM.Value.Month, dateM.Value.Day, 23, 59, 59);
                case EnAggregateReportType.Weeklly:
                    return Calendar.GetEndDayOfWeek(dateM.Value, "23:59:59");
                case EnAggregateReportType.Monthlly:
                    return Calendar.EndDayOfPersianMonth(dateM.Value, "23:59:59");
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Daily gives the formatted date, Weekly the translated week label with number, year and
        /// formatted start and end, Monthly the month name and year. A null dateM returns an empty
        /// string.
        /// </summary>
        private static string GetDateRange(DateTime? dateM, DateTime? startDate, DateTime? endDate, EnAggregateReportType tajmieeType)
        {
            if (!dateM.HasValue) return "";
            switch (tajmieeType)
            {
                case EnAggregateReportType.Dailly:
                    return Calendar.MiladiToCalture(dateM);
                case EnAggregateReportType.Weeklly:
                    // The week number uses the CalendarWeekRule.FirstFullWeek rule, and the year
                    // is taken from the MiladiToCalture string rather than the DateTime.
                    return PacketParser.Utilities.GetTranslate("هفته") + $"({Calendar.GetWeekNumber(dateM.Value, CalendarWeekRule.FirstFullWeek)}){Calendar.GetYearOfDateSh(Calendar.MiladiToCalture(dateM))} (" + PacketParser.Utilities.GetTranslate("از") + " " + Calendar.MiladiToCalture(startDate) + PacketParser.Utilities.GetTranslate(" الی") + " " + Calendar.MiladiToCalture(endDate) + ")";
                case EnAggregateReportType.Monthlly:
                    return $"{Calendar.GetMonthName(Calendar.MiladiToCalture(dateM))} {Calendar.GetYearOfDateSh(Calendar.MiladiToCalture(dateM))}";
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Called with the bucket's startDate; endDate is never read. Each case joins a translated
        /// label to the day, week or month part.
        /// </summary>
        private static string GetDescription(DateTime? dateM, DateTime? endDate, EnAggregateReportType tajmieeType)
        {
            if (dateM == null) return "";
            switch (tajmieeType)
            {
                case EnAggregateReportType.Dailly:
                    return PacketParser.Utilities.GetTranslate("بابت فاکتور روز") + " " + Calendar.MiladiToCalture(dateM);
                case EnAggregateReportType.Weeklly:
                    return PacketParser.Utilities.GetTranslate("بابت فاکتور هفته") + $" ({Calendar.GetWeekNumber(dateM.Value, CalendarWeekRule.FirstFullWeek)}) {Calendar.GetYearOfDateSh(Calendar.MiladiToCalture(dateM))}";
                case EnAggregateReportType.Monthlly:
                    // Monthly passes the DateTime itself to GetMonthName, whereas GetDateRange
                    // passes the formatted string.
                    return PacketParser.Utilities.GetTranslate("بابت فاکتور ") + " " + Calendar.GetMonthName(dateM.Value) + " " + PacketParser.Utilities.GetTranslate("ماه");
                default:
                    throw new NotImplementedException();
            }
        }
    }
}
