/*
 * Holds one row of the general-ledger account turnover report and builds period totals from such
 * rows. GetSumKolListAsync loads detail rows from the context's Reports repository, sets each
 * row's running balance and returns the rows ordered by account and date. GenerateSumAsync merges
 * detail rows into day, week or Persian-month buckets per account, document type and side. It then
 * stamps each bucket with period totals across all accounts, numbers the buckets and recomputes
 * running balances. The display properties read the bucket bounds and labels set by the private
 * date helpers, falling back to the raw date when no label is set.
 */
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
    /// گردش کل
    /// </summary>
    public class SumKolBusiness : IHasContext
    {
        /// <summary>
        /// CalculateRem groups rows by this key, so running balances restart for each distinct
        /// KolGuid, not for each KolCode.
        /// </summary>
        public Guid KolGuid { get; set; }
        public int KolCode { get; set; }
        public string KolName { get; set; }

        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        /// <summary>
        /// StartDate and EndDate are the bucket bounds set by GenerateSumAsync. For undated rows
        /// both stay null, and that is how undated buckets match each other.
        /// </summary>
        public DateTime? StartDate { get; internal set; }
        public DateTime? EndDate { get; internal set; }
        /// <summary>
        /// When non-empty, this label takes priority in DateSh and is part of the key for Ordinal
        /// numbering.
        /// </summary>
        public string DateRange { get; internal set; }

        public SanadType SanadType { get; set; }
        public DateTime? DateM { get; set; }
        /// <summary>
        /// Rows with no DateM get the first fixed text; every dated row gets the second.
        /// </summary>
        public string Description
        {
            get
            {
                if (DateM == null)
                    return "مانده از قبل";
                return "به شرح دفتر روزنامه";
            }
        }
        public string ContextGuid { get; set; }

        /// <summary>
        /// Set only inside GenerateSumAsync. DayForDisplay reads it to decide whether a day number
        /// is shown.
        /// </summary>
        public EnDaftarRoznameReportType TajmieeType { get; private set; }
        public string SumDescription { get; internal set; }
        /// <summary>
        /// SumDebit and SumCredit hold the totals of all buckets that share this row's period and
        /// document type, across all accounts, not just this row's account.
        /// </summary>
        public decimal SumDebit { get; set; }
        public decimal SumCredit { get; set; }

        /// <summary>
        /// Year, Month and Day are read from StartDate, not DateM, so they are 0 on rows whose
        /// StartDate was never set.
        /// </summary>
        public int Year
        {
            get
            {
                if (StartDate != null)
                    return PacketParser.Calendar.GetYearOfDateSh(StartDate.Value);
                return 0;
            }
        }
        public string YearForDisplay
        {
            get
            {
                // Opening, closing and temporary documents show an empty year. MonthForDisplay
                // shows the type's display name for them instead, and DayForDisplay shows nothing.
                if (SanadType == SanadType.Eftetahiye ||
                    SanadType == SanadType.Ekhtetamiye ||
                    SanadType == SanadType.Movaghat)
                    return "";
                return Year.ToString();
            }
        }
        public int Month
        {
            get
            {
                if (StartDate != null)
                    return PacketParser.Calendar.GetMonthOfDate(StartDate.Value);
                return 0;
            }
        }
        public string MonthForDisplay
        {
            get
            {
                if (SanadType == SanadType.Eftetahiye ||
                    SanadType == SanadType.Ekhtetamiye ||
                    SanadType == SanadType.Movaghat)
                    return PacketParser.Utilities.GetDisplay<SanadType>(SanadType);
                return PacketParser.Utilities.GetMonthName(Month);
            }
        }
        public int Day
        {
            get
            {
                if (StartDate != null)
                    return PacketParser.Calendar.GetDayOfDateSh(StartDate.Value);
                return 0;
            }
        }
        public string DayForDisplay
        {
            get
            {
                if (SanadType == SanadType.Eftetahiye ||
                    SanadType == SanadType.Ekhtetamiye ||
                    SanadType == SanadType.Movaghat)
                    return "";
                // Weekly and monthly buckets show a blank day; daily buckets and any other type
                // show Day.
                switch (TajmieeType)
                {
                    case EnDaftarRoznameReportType.Tajmiee_Days: return Day.ToString();
                    case EnDaftarRoznameReportType.Week:
                    case EnDaftarRoznameReportType.Tajmiee_Month: return "";
                    default: return Day.ToString();
                }
            }
        }

        public string DateSh
        {
            get
            {
                // The order of precedence is: the period label from GenerateSumAsync, then the
                // type name for the three special document types, then DateM converted to the
                // Persian calendar.
                if (!string.IsNullOrEmpty(DateRange))
                    return DateRange;
                if (SanadType == SanadType.Eftetahiye ||
                    SanadType == SanadType.Ekhtetamiye ||
                    SanadType == SanadType.Movaghat)
                    return PacketParser.Utilities.GetDisplay<SanadType>(SanadType);
                return PacketParser.Calendar.MiladiToShamsi(DateM);
            }
        }
        /// <summary>
        /// Running balance within one KolGuid: cumulative credits minus cumulative debits up to and
        /// including this row, in the order CalculateRem received the rows.
        /// </summary>
        public decimal Remain { get; set; }
        /// <summary>
        /// شماره سند در محدوده معرفی شده
        /// </summary>
        public int Ordinal { get; internal set; }

        public SumKolBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// گردش کل
        /// </summary>
        public static async Task<IEnumerable<SumKolBusiness>> GetSumKolListAsync(string contextGuid, SumKolFilter filter, CancellationToken token = default, string tranName = "")
        {
            try
            {
                var list = await ClsCache.GetCache(contextGuid).CacheRepository.Reports.GetSumKolListAsync(filter, token, tranName);
                // Remains are computed in the repository's order before sorting, so Remain follows
                // that order, not the returned one.
                CalculateRem(list?.ToList());
                // The ordering is deferred until the caller enumerates. Null dates sort first, and
                // because false sorts before true, rows with no credit come before credit rows
                // under equal keys.
                return list?.OrderBy(q => q.KolCode).ThenBy(q => q.DateM).ThenBy(q => q.SanadType).ThenBy(q => q.Credit > 0);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// تجمیع
        /// </summary>
        /// <param name="listDet"></param>
        /// <param name="tajmieeType"></param>
        /// <returns></returns>
        public static Task<List<SumKolBusiness>> GenerateSumAsync(string contextGuid, List<SumKolBusiness> listDet, EnDaftarRoznameReportType tajmieeType)
        {
            // A null or empty input throws NullReferenceException instead of returning an empty
            // list.
            if (listDet == null || !listDet.Any())
                throw new NullReferenceException(nameof(listDet));
            try
            {
                //تجمیع اسناد سال های مختلف
                listDet = listDet.OrderBy(x => x.DateM).ThenBy(q => q.KolCode).ToList();
                // Because rows are sorted by date first, each bucket takes its DateM, DateRange
                // and KolName from its earliest row.
                var newList = new List<SumKolBusiness>();
                foreach (var item in listDet)
                {
                    // ordinal is reset on every row, so each new bucket starts with Ordinal 1. The
                    // real numbering is assigned further down.
                    var ordinal = 0;
                    // Closing documents are renamed to Final on the caller's own row objects, so
                    // they bucket with Final rows and the caller's list is changed too.
                    if (item.SanadType == SanadType.Ekhtetamiye)
                        item.SanadType = SanadType.Final;

                    // Unsupported report types throw ArgumentOutOfRangeException here, but only
                    // for dated rows, because a null DateM returns before the switch.
                    var startDate = GetStartDate(item.DateM, tajmieeType);
                    var endDate = GetEndDate(item.DateM, tajmieeType);
                    // A bucket matches on period, account, document type and side: debits merge
                    // with a debit bucket, credits with a credit bucket. Null dates compare equal,
                    // so undated rows of one account merge. A row whose debit and credit are both
                    // zero never matches and always starts its own bucket. A row with both sides
                    // non-zero can match two buckets and is added to the first of them.
                    var sum = newList.FirstOrDefault(q =>
                        q.StartDate == startDate
                        && q.EndDate == endDate
                        && q.KolCode == item.KolCode
                        && q.SanadType == item.SanadType
                        && ((item.Debit > 0 && q.Debit > 0) ||
                            (item.Credit > 0 && q.Credit > 0))
                        );
                    if (sum == null)
                    {
                        newList.Add(new SumKolBusiness(contextGuid)
                        {
                            KolCode = item.KolCode,
                            ContextGuid = contextGuid,
                            Credit = item.Credit,
                            DateRange = GetDateRange(item.DateM, tajmieeType, item),
                            Debit = item.Debit,
                            EndDate = endDate,
                            KolName = item.KolName,
                            StartDate = startDate,
                            TajmieeType = tajmieeType,
                            SanadType = item.SanadType,
                            DateM = item.DateM,
                            KolGuid = item.KolGuid,
                            Ordinal = ++ordinal
                        });
                    }
                    else
                    {
                        // Both sides are added, so a mixed row that joins a debit bucket also adds
                        // its credit there. For example, a bucket with Debit 100 plus a row with
                        // Debit 40 and Credit 10 becomes Debit 140, Credit 10.
                        sum.Debit += item.Debit;
                        sum.Credit += item.Credit;
                    }
                }
                // These groups ignore the account, so the totals below cover every account in the
                // same period and document type.
                var list = newList.GroupBy(q => new { q.StartDate, q.EndDate, q.SanadType }).ToList();
                foreach (var item in list)
                {
                    var sumDeb = item.Sum(p => p.Debit);
                    var sumCre = item.Sum(p => p.Credit);
                    // This filter selects the same members as the group itself. Each member gets
                    // the group's totals and a description built from its StartDate.
                    var groupByItem = newList.Where(q => q.StartDate == item.Key.StartDate &&
                                                         q.EndDate == item.Key.EndDate &&
                                                         q.SanadType == item.Key.SanadType).ToList();
                    foreach (var det in groupByItem)
                    {
                        det.SumDebit = sumDeb;
                        det.SumCredit = sumCre;
                        det.SumDescription = GetDescription(det.StartDate, tajmieeType, det);
                    }
                }
                // Sorts by period, document type, debit buckets before credit buckets, then
                // account code. The ordinal numbering and CalculateRem both depend on this order.
                newList = newList?.OrderBy(q => q.StartDate)
                    .ThenBy(q => q.SanadType)
                    .ThenBy(q => q.Credit > 0)
                    .ThenBy(q => q.KolCode).ToList();
                // Ordinals restart at 1 for each DateRange and document type pair, following the
                // sorted order, because GroupBy keeps source order within a group. For example,
                // three buckets in one month get 1, 2 and 3, and the next month starts again at 1.
                var ordinalGroups = newList?
                    .GroupBy(q => new { q.DateRange, q.SanadType }).ToList();
                if (ordinalGroups != null)
                    foreach (var det in ordinalGroups)
                    {
                        var i = 1;
                        foreach (var dic in det)
                        {
                            dic.Ordinal = i++;
                        }
                    }
                // Balances are recomputed on the merged buckets, per KolGuid, in the sorted order.
                CalculateRem(newList);
                // The work runs synchronously; the result is wrapped in a completed task.
                return Task.FromResult(newList?.OrderBy(q => q.StartDate)
                    .ThenBy(q => q.SanadType)
                    .ThenBy(q => q.Credit > 0)
                    .ThenBy(q => q.KolCode).ToList());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Walks each KolGuid group in list order, keeping running credit and debit totals. For
        /// example, rows with Credit 100, then Debit 30, then Debit 50 get Remain 100, 70 and 20.
        /// </summary>
        private static void CalculateRem(List<SumKolBusiness> listDet)
        {
            try
            {
                if (listDet == null || !listDet.Any())
                    return;
                var list = listDet.GroupBy(q => q.KolGuid);
                foreach (var grouping in list)
                {
                    var debit = 0M;
                    var credit = 0M;
                    var group = grouping.Select(q => q).ToList();
                    foreach (var item in group)
                    {
                        credit += item.Credit;
                        debit += item.Debit;
                        item.Remain = credit - debit;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so callers still return their list with
                // whatever remains were set before the error.
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Null dates pass through unchanged. Daily buckets start at midnight; weekly and monthly
        /// buckets start at the first day of the week or Persian month.
        /// </summary>
        private static DateTime? GetStartDate(DateTime? dateM, EnDaftarRoznameReportType tajmieeType)
        {
            if (dateM == null)
                return dateM;
            switch (tajmieeType)
            {
                case EnDaftarRoznameReportType.Tajmiee_Days:
                    return new DateTime(dateM.Value.Year, dateM.Value.Month, dateM.Value.Day, 0, 0, 0);
                case EnDaftarRoznameReportType.Week:
                    return PacketParser.Calendar.GetFirstDayOfWeek(dateM.Value, "00:00:00");
                case EnDaftarRoznameReportType.Tajmiee_Month:
                    return PacketParser.Calendar.StartDayOfPersianMonth(dateM.Value, "00:00:00");
                default:
                    throw new ArgumentOutOfRangeException(nameof(tajmieeType));
            }
        }
        /// <summary>
        /// Mirrors GetStartDate with end-of-period bounds at 23:59:59, so a day bucket covers
        /// 00:00:00 to 23:59:59 of its date.
        /// </summary>
        private static DateTime? GetEndDate(DateTime? dateM, EnDaftarRoznameReportType tajmieeType)
        {
            if (dateM == null)
                return dateM;
            switch (tajmieeType)
            {
                case EnDaftarRoznameReportType.Tajmiee_Days:
                    return new DateTime(dateM.Value.Year, dateM.Value.Month, dateM.Value.Day, 23, 59, 59);
                case EnDaftarRoznameReportType.Week:
                    return PacketParser.Calendar.GetEndDayOfWeek(dateM.Value, "23:59:59");
                case EnDaftarRoznameReportType.Tajmiee_Month:
                    return PacketParser.Calendar.EndDayOfPersianMonth(dateM.Value, "23:59:59");
                default:
                    throw new ArgumentOutOfRangeException(nameof(tajmieeType));
            }
        }
        /// <summary>
        /// Builds the DateRange label. It is empty for undated rows and the exact Persian date for
        /// opening documents whatever the period. Otherwise it is the day's date, a week number
        /// with the Persian year, or the Persian date of the month's last day.
        /// </summary>
        private static string GetDateRange(DateTime? dateM, EnDaftarRoznameReportType tajmieeType, SumKolBusiness item)
        {
            if (dateM == null)
                return "";
            if (item.SanadType == SanadType.Eftetahiye)
            {
                return PacketParser.Calendar.MiladiToShamsi(dateM);
            }
            switch (tajmieeType)
            {
                case EnDaftarRoznameReportType.Tajmiee_Days:
                    return PacketParser.Calendar.MiladiToShamsi(dateM);
                case EnDaftarRoznameReportType.Week:
                    return $"هفته({PacketParser.Calendar.GetWeekNumber(dateM.Value, CalendarWeekRule.FirstFullWeek)}){PacketParser.Calendar.GetYearOfDateSh(PacketParser.Calendar.MiladiToShamsi(dateM))}";
                case EnDaftarRoznameReportType.Tajmiee_Month:
                    return PacketParser.Calendar.MiladiToShamsi(PacketParser.Calendar.EndDayOfPersianMonth(dateM.Value, "23:59:59"));
                default:
                    throw new ArgumentOutOfRangeException(nameof(tajmieeType));
            }
        }
        /// <summary>
        /// Receives the bucket's StartDate. Special document types get a text naming the type; the
        /// others get a text naming the day, week or Persian month.
        /// </summary>
        private static string GetDescription(DateTime? dateM, EnDaftarRoznameReportType tajmieeType, SumKolBusiness item)
        {
            if (dateM == null)
                return "";
            if (item.SanadType == SanadType.Eftetahiye ||
                item.SanadType == SanadType.Ekhtetamiye ||
                item.SanadType == SanadType.Movaghat)
                return $"بابت سند {PacketParser.Utilities.GetDisplay<SanadType>(item.SanadType)}";
            switch (tajmieeType)
            {
                case EnDaftarRoznameReportType.Tajmiee_Days:
                    return $"بابت سند روز {PacketParser.Calendar.MiladiToShamsi(dateM)}";
                case EnDaftarRoznameReportType.Week:
                    return $"بابت سند هفته({PacketParser.Calendar.GetWeekNumber(dateM.Value, CalendarWeekRule.FirstFullWeek)}){PacketParser.Calendar.GetYearOfDateSh(PacketParser.Calendar.MiladiToShamsi(dateM))}";
                case EnDaftarRoznameReportType.Tajmiee_Month:
                    return $"بابت سند ماه {PacketParser.Calendar.GetMonthName(dateM.Value)}";
                default:
                    throw new ArgumentOutOfRangeException(nameof(tajmieeType));
            }
        }
    }
}
