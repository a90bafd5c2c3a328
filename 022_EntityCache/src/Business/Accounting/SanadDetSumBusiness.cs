/*
 * Rolls journal detail lines of kol accounts up into summary rows for a daily, weekly or
 * Persian-month journal report. GenerateSumAsync puts each input line into a period bucket through
 * GetStartDate and GetEndDate. It merges lines that share the bucket, account, SanadType and
 * debit-or-credit side, then stamps every row with its bucket-and-type totals, a GetDescription
 * label and a group Index. Ordinal is then renumbered inside each DateRange and SanadType group,
 * and the rows are sorted by period, type, debit rows before credit rows, then account code. The
 * display properties read StartDate, SanadType and TajmieeType, so they describe the bucket and
 * not any single source line.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    public class SanadDetSumBusiness : IHasContext
    {
        public string KolName { get; internal set; }
        public long CodeKol { get; internal set; }
        public decimal Debit { get; internal set; }
        public decimal Credit { get; internal set; }
        public int Ordinal { get; internal set; }
        public DateTime StartDate { get; internal set; }
        public DateTime EndDate { get; internal set; }
        public string DateRange { get; internal set; }

        /// <summary>
        /// Computed from the bucket's StartDate through Calendar.GetYearOfDateSh, so a weekly or
        /// monthly row takes the year of its first day.
        /// </summary>
        public int Year
        {
            get
            {
                return Calendar.GetYearOfDateSh(this.StartDate);
            }
        }
        public string YearForDisplay
        {
            get
            {
                // For the Eftetahiye, Ekhtetamiye and Eslahiye types the year column is blank,
                // because MonthForDisplay shows the type's display name for those rows instead.
                if (this.SanadType == SanadType.Eftetahiye ||
                        this.SanadType == SanadType.Ekhtetamiye ||
                        this.SanadType == SanadType.Eslahiye)
                {
                    return "";
                }
                return this.Year.ToString();
            }
        }
        public int Month
        {
            get
            {
                return Calendar.GetMonthOfDate(this.StartDate);
            }
        }
        public string MonthForDisplay
        {
            get
            {
                // These same three types put their display name in the month column, which is why
                // YearForDisplay and DayForDisplay leave their columns blank for them.
                if (this.SanadType == SanadType.Eftetahiye ||
                        this.SanadType == SanadType.Ekhtetamiye ||
                        this.SanadType == SanadType.Eslahiye)
                {
                    return this.SanadType.GetDisplay();
                }
                return PacketParser.Utilities.GetMonthName(this.Month);
            }
        }
        public int Day
        {
            get
            {
                return Calendar.GetDayOfDateSh(this.StartDate);
            }
        }
        public string DayForDisplay
        {
            get
            {
                if (this.SanadType == SanadType.Eftetahiye ||
                    this.SanadType == SanadType.Ekhtetamiye ||
                    this.SanadType == SanadType.Eslahiye)
                {
                    return "";
                }
                // In RoozeHafte and RoozMah modes StartDate is only the first day of a week or
                // month bucket, so its day number would mislead and is hidden. Tarikh and any
                // other value show the day.
                switch (TajmieeType)
                {
                    case EnDaftarRoznameReportType.Tarikh:
                        return this.Day.ToString();
                    case EnDaftarRoznameReportType.RoozeHafte:
                    case EnDaftarRoznameReportType.RoozMah:
                        return "";
                    default:
                        return this.Day.ToString();
                }
            }
        }

        /// <summary>
        /// Grouping mode the row was built with. GenerateSumAsync sets it and DayForDisplay reads
        /// it.
        /// </summary>
        public EnDaftarRoznameReportType TajmieeType { get; internal set; }
        /// <summary>
        /// 1-based number of the StartDate, EndDate and SanadType group the row belongs to, shared
        /// by every row of that group.
        /// </summary>
        public int Index { get; set; }
        public string ContextGuid { get; internal set; }
        public SanadType SanadType { get; set; }
        /// <summary>
        /// SumDescription, SumDebit and SumCredit hold the group-level label and totals, repeated
        /// on every row of the same bucket and type.
        /// </summary>
        public string SumDescription { get; internal set; }
        public decimal SumDebit { get; internal set; }
        public decimal SumCredit { get; internal set; }

        /// <summary>
        ///  فقط برای استفاده های بسیار خاص استفاده شود
        /// </summary>
        public SanadDetSumBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        /// <summary>
        /// Runs synchronously and returns an already completed task. Null or empty input throws
        /// NullReferenceException before the try block, so that case is not logged. Example in
        /// Tarikh mode: for one day, one account and one type, debit lines of 100 and 50 and a
        /// credit line of 150 give a debit row of 150 and a credit row of 150. Both rows carry
        /// SumDebit 150 and SumCredit 150, with Ordinal 1 and 2.
        /// </summary>
        public static Task<List<SanadDetSumBusiness>> GenerateSumAsync(string contextGuid, List<SanadDetRoznameKolBusiness> listDet, EnDaftarRoznameReportType tajmieeType)
        {
            if (listDet == null || !listDet.Any())
            {
                throw new NullReferenceException(nameof(listDet));
            }
            try
            {
                // Reassigning listDet leaves the caller's list order alone, but the items are
                // still shared with the caller and are changed below.
                listDet = listDet.OrderBy(x => x.DateM).ThenBy(q => q.CodeKol).ToList();//برای بالا بودن سرعت
                List<SanadDetSumBusiness> detListKey = new List<SanadDetSumBusiness>();
                foreach (var item in listDet)
                {
                    // Reset on every pass, so each newly created row starts with Ordinal 1. The
                    // real numbering is assigned after grouping.
                    int ordinal = 0;
                    // Rewrites the input item itself, so EslahiyeEkhtetami lines are merged and
                    // reported as Movaghat, and the caller sees the changed type.
                    if (item.SanadType == SanadType.EslahiyeEkhtetami)
                    {
                        item.SanadType = SanadType.Movaghat;
                    }
                    var startDate = GetStartDate(item.DateM, tajmieeType);
                    var endDate = GetEndDate(item.DateM, tajmieeType);
                    // A row matches only on the same bucket, account and type and on the same
                    // side, meaning both debit-positive or both credit-positive. A line with zero
                    // debit and zero credit never matches and always gets its own row.
                    // SingleOrDefault throws if more than one row matches.
                    SanadDetSumBusiness det = detListKey.SingleOrDefault(q => q.StartDate == startDate && q.EndDate == endDate && q.CodeKol == item.CodeKol &&
                    q.SanadType == item.SanadType && ((item.Debit > 0 && q.Debit > 0) || (item.Credit > 0 && q.Credit > 0)));
                    if (det == null)
                    {
                        var detItem = new SanadDetSumBusiness(contextGuid)
                        {
                            CodeKol = item.CodeKol,
                            ContextGuid = contextGuid,
                            Credit = item.Credit,
                            DateRange = GetDateRange(item.DateM, tajmieeType, item),
                            Debit = item.Debit,
                            EndDate = endDate,
                            KolName = item.KolName,
                            StartDate = startDate,
                            TajmieeType = tajmieeType,
                            SanadType = item.SanadType,
                            Ordinal = ++ordinal,
                        };
                        detListKey.Add(detItem);
                    }
                    else
                    {
                        // Both amounts are added, so the merged row keeps a running total of each
                        // side.
                        det.Debit += item.Debit;
                        det.Credit += item.Credit;
                    }
                }
                // Groups are visited in StartDate then SanadType order, and that order fixes the
                // Index each group receives.
                var grouped = detListKey?.OrderBy(q => q.StartDate).ThenBy(q => q.SanadType).GroupBy(q => new { q.StartDate, q.EndDate, q.SanadType }).ToList();
                int indexNumber = 0;
                foreach (var item in grouped)
                {
                    indexNumber++;
                    decimal debit = item.Sum(p => p.Debit);
                    decimal credit = item.Sum(p => p.Credit);
                    // Finds the same rows as the group so the totals can be written back onto each
                    // of them.
                    List<SanadDetSumBusiness> objectDbFinded = detListKey.Where(q => q.StartDate == item.Key.StartDate && q.EndDate == item.Key.EndDate && q.SanadType == item.Key.SanadType)?.ToList();
                    foreach (SanadDetSumBusiness sumBusiness in objectDbFinded)
                    {
                        sumBusiness.SumDebit = debit;
                        sumBusiness.SumCredit = credit;
                        // The description is built from the bucket StartDate, not from any input
                        // line's own date.
                        sumBusiness.SumDescription = GetDescription(sumBusiness.StartDate, tajmieeType, sumBusiness);
                        sumBusiness.Index = indexNumber;
                    }
                }
                // Ordering on Credit > 0 puts rows without a positive credit ahead of credit rows
                // within the same bucket and type.
                detListKey = detListKey?.OrderBy(q => q.StartDate).ThenBy(q => q.SanadType).ThenBy(q => q.Credit > 0).ThenBy(q => q.CodeKol).ToList();
                //برای جابجایی پشت سر هم سند ها
                var queryGroupBy = from r in detListKey
                                   group r by new { r.DateRange, r.SanadType };
                // Ordinal restarts at 1 for each DateRange and SanadType pair and follows the
                // debit-first, account-code order just applied.
                foreach (var group in queryGroupBy)
                {
                    var indexNumberOrdinal = 1;
                    foreach (var row in group)
                    {
                        row.Ordinal = indexNumberOrdinal++;
                    }
                }
                detListKey = detListKey.OrderBy(q => q.StartDate).ThenBy(q => q.SanadType).ThenBy(q => q.Credit > 0).ThenBy(q => q.CodeKol).ToList();
                return Task.FromResult(detListKey);
            }
            catch (Exception ex)
            {
                // Logs the exception and then rethrows it with its original stack trace.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Maps a date to the first moment of its bucket: midnight of the same day for Tarikh, the
        /// week start from Calendar.GetFirstDayOfWeek for RoozeHafte, or the start of its Persian
        /// month for RoozMah. Any other mode throws NotImplementedException, which GenerateSumAsync
        /// logs and rethrows.
        /// </summary>
        static DateTime GetStartDate(DateTime dateM, EnDaftarRoznameReportType tajmieeType)
        {
            switch (tajmieeType)
            {
                case EnDaftarRoznameReportType.Tarikh:
                    return new DateTime(dateM.Year, dateM.Month, dateM.Day, 0, 0, 0);
                case EnDaftarRoznameReportType.RoozeHafte:
                    return Calendar.GetFirstDayOfWeek(dateM, "00:00:00");
                case EnDaftarRoznameReportType.RoozMah:
                    return Calendar.StartDayOfPersianMonth(dateM, "00:00:00");
            }
            throw new NotImplementedException();
        }
        /// <summary>
        /// Counterpart of GetStartDate that ends the bucket at 23:59:59. StartDate and EndDate
        /// together form the key used for merging and grouping.
        /// </summary>
        static DateTime GetEndDate(DateTime dateM, EnDaftarRoznameReportType tajmieeType)
        {
            switch (tajmieeType)
            {
                case EnDaftarRoznameReportType.Tarikh:
                    return new DateTime(dateM.Year, dateM.Month, dateM.Day, 23, 59, 59);
                case EnDaftarRoznameReportType.RoozeHafte:
                    return Calendar.GetEndDayOfWeek(dateM, "23:59:59");
                case EnDaftarRoznameReportType.RoozMah:
                    return Calendar.EndDayOfPersianMonth(dateM, "23:59:59");
            }
            throw new NotImplementedException();
        }
        /// <summary>
        /// Builds the label that Ordinal numbering groups on, taken from the line that created the
        /// row. Eftetahiye lines keep their own Shamsi date even in weekly or monthly mode. RoozMah
        /// uses the Shamsi date of the month's last day, so every line of one month shares one
        /// label.
        /// </summary>
        static string GetDateRange(DateTime dateM, EnDaftarRoznameReportType tajmieeType, SanadDetRoznameKolBusiness item)
        {
            if (item.SanadType == SanadType.Eftetahiye)
            {
                return Calendar.MiladiToShamsi(dateM);
            }
            switch (tajmieeType)
            {
                case EnDaftarRoznameReportType.Tarikh:
                    return Calendar.MiladiToShamsi(dateM);
                case EnDaftarRoznameReportType.RoozeHafte:
                    return string.Format("هفته({0}){1}", Calendar.GetWeekNumber(dateM, System.Globalization.CalendarWeekRule.FirstFullWeek), Calendar.GetYearOfDateSh(Calendar.MiladiToShamsi(dateM)));
                case EnDaftarRoznameReportType.RoozMah:
                    return Calendar.MiladiToShamsi(Calendar.EndDayOfPersianMonth(dateM, "23:59:59"));
            }
            throw new NotImplementedException();
        }
        /// <summary>
        /// Label written to SumDescription for a whole bucket-and-type group. The three special
        /// types get a fixed label with the type's display name, whatever the mode.
        /// </summary>
        static string GetDescription(DateTime dateM, EnDaftarRoznameReportType tajmieeType, SanadDetSumBusiness item)
        {
            if (item.SanadType == SanadType.Eftetahiye || item.SanadType == SanadType.Ekhtetamiye || item.SanadType == SanadType.Eslahiye)
            {
                return "بابت سند " + item.SanadType.GetDisplay();
            }
            switch (tajmieeType)
            {
                case EnDaftarRoznameReportType.Tarikh:
                    return "بابت سند روز " + Calendar.MiladiToShamsi(dateM);
                case EnDaftarRoznameReportType.RoozeHafte:
                    return string.Format("بابت سند هفته({0}){1}", Calendar.GetWeekNumber(dateM, System.Globalization.CalendarWeekRule.FirstFullWeek), Calendar.GetYearOfDateSh(Calendar.MiladiToShamsi(dateM)));
                case EnDaftarRoznameReportType.RoozMah:
                    return "بابت سند ماه " + Calendar.GetMonthName(dateM);
            }
            throw new NotImplementedException();
        }
    }
}
