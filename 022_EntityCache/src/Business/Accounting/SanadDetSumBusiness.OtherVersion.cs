/*
 * Rolls up journal lines into per-period totals for each CodeKol, for a daily, weekly or
 * Persian-month report. GenerateSumAsync sorts the incoming lines and merges each one into a row
 * keyed by period bounds, CodeKol, document type and debit-or-credit side. It then gives every row
 * the totals of its period-and-type group, a description and a group Index, and finally numbers
 * the rows within each DateRange and type. The static helpers turn a line date and a report type
 * into period bounds, a range label and a description, and the display properties read those
 * stored values back.
 */
using PacketParser.Entities.Interfaces;
using PacketParser;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PacketParser.Entities;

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
        public EnDaftarRoznameReportType TajmieeType { get; internal set; }
        public string ContextGuid { get; internal set; }
        /// <summary>
        /// Unlike the other fields, SanadType is publicly settable. The types Jame_Al, Ekhtetami
        /// and Etefaqi make the display properties and descriptions show type-based text instead of
        /// dates.
        /// </summary>
        public SanadType SanadType { get; set; }
        public string SumDescription { get; internal set; }
        public decimal SumDebit { get; internal set; }
        public decimal SumCredit { get; internal set; }
        /// <summary>
        /// Year, Month and Day are all read from StartDate, so they describe the start of the row's
        /// period rather than the date of any one journal line.
        /// </summary>
        public int Year => Calendar.GetYearOfDateSh(StartDate);
        public string YearForDisplay
        {
            get
            {
                if (SanadType == SanadType.Jame_Al || SanadType == SanadType.Ekhtetami || SanadType == SanadType.Etefaqi)
                {
                    return "";
                }
                return Year.ToString();
            }
        }
        public int Month => Calendar.GetMonthOfDate(StartDate);
        public string MonthForDisplay
        {
            get
            {
                if (SanadType == SanadType.Jame_Al || SanadType == SanadType.Ekhtetami || SanadType == SanadType.Etefaqi)
                {
                    return PacketParser.Utilities.GetDisplay(SanadType);
                }
                return PacketParser.Utilities.GetMonthName(Month);
            }
        }
        public int Day => Calendar.GetDayOfDateSh(StartDate);
        /// <summary>
        /// Day is shown for daily rows and for any report type not listed below. Weekly and monthly
        /// rows leave it blank, since one day number would not identify a week or a month.
        /// </summary>
        public string DayForDisplay
        {
            get
            {
                if (SanadType == SanadType.Jame_Al || SanadType == SanadType.Ekhtetami || SanadType == SanadType.Etefaqi)
                {
                    return "";
                }
                switch (TajmieeType)
                {
                    case EnDaftarRoznameReportType.Tajmiee_Days:
                        return Day.ToString();
                    case EnDaftarRoznameReportType.Week:
                    case EnDaftarRoznameReportType.Tajmiee_Month:
                        return "";
                    default:
                        return Day.ToString();
                }
            }
        }
        public int Index { get; set; }

        public SanadDetSumBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        /// <summary>
        /// Returns an already completed task, so all the work runs synchronously on the caller's
        /// thread. The reordered list is new, but it holds the caller's own objects, so the
        /// Mande-to-Movaghat change below is visible to the caller.
        /// </summary>
        public static Task<List<SanadDetSumBusiness>> GenerateSumAsync(string contextGuid, List<SanadDetRoznameKolBusiness> listDet, EnDaftarRoznameReportType tajmieeType)
        {
            // Null and empty input both throw NullReferenceException with "listDet" as its
            // message, rather than returning an empty list.
            if (listDet == null || !listDet.Any())
            {
                throw new NullReferenceException("listDet");
            }
            try
            {
                // Sorting by date and then by code means each row is created by the earliest line
                // of its key. That line's date fixes the row's DateRange, and its KolName is the
                // one kept.
                listDet = listDet.OrderBy(x => x.DateM).ThenBy(q => q.CodeKol).ToList();
                List<SanadDetSumBusiness> listSum = new List<SanadDetSumBusiness>();
                foreach (SanadDetRoznameKolBusiness det in listDet)
                {
                    // ordinal restarts at 0 for every line, so each new row starts with Ordinal 1.
                    // The numbering the caller sees is assigned in the loop near the end.
                    int ordinal = 0;
                    // Mande lines are treated as Movaghat, so both kinds land in the same rows.
                    if (det.SanadType == SanadType.Mande)
                    {
                        det.SanadType = SanadType.Movaghat;
                    }

                    DateTime startDate = GetStartDate(det.DateM, tajmieeType);
                    DateTime endDate = GetEndDate(det.DateM, tajmieeType);
                    // A line joins an existing row only when period, code and type agree and both
                    // carry an amount on the same side, so debit and credit for one code stay in
                    // separate rows. A line with zero debit and zero credit matches nothing and
                    // gets a row of its own. SingleOrDefault throws if two rows match, and the
                    // catch below logs and rethrows that.
                    var item = listSum.SingleOrDefault(q => q.StartDate == startDate && q.EndDate == endDate && q.CodeKol == det.CodeKol && q.SanadType == det.SanadType && ((det.Debit > 0 && q.Debit > 0) || (det.Credit > 0 && q.Credit > 0)));
                    if (item == null)
                    {
                        listSum.Add(new SanadDetSumBusiness(contextGuid)
                        {
                            CodeKol = det.CodeKol,
                            ContextGuid = contextGuid,
                            Credit = det.Credit,
                            DateRange = GetDateRange(det.DateM, tajmieeType, det),
                            Debit = det.Debit,
                            EndDate = endDate,
                            KolName = det.KolName,
                            StartDate = startDate,
                            TajmieeType = tajmieeType,
                            SanadType = det.SanadType,
                            Ordinal = ++ordinal
                        });
                    }
                    else
                    {
                        // For example, two daily debit lines of 100 and 250 for the same code and
                        // type on one day end up in one row with Debit 350.
                        item.Debit += det.Debit;
                        item.Credit += det.Credit;
                    }
                }

                // Groups are ordered by StartDate and then by SanadType, and Index counts 1, 2, 3
                // in that order. For example, one day holding rows of two document types gives two
                // consecutive Index values.
                var listGroupByDateAndType = listSum?.OrderBy(q => q.StartDate).ThenBy(q => q.SanadType).GroupBy(q => new { q.StartDate, q.EndDate, q.SanadType })?.ToList();
                int index = 0;
                foreach (var item in listGroupByDateAndType)
                {
                    index++;
                    var sumDebit = item.Sum(p => p.Debit);
                    var sumCredit = item.Sum(p => p.Credit);
                    // Every row of the group gets the same group-wide SumDebit and SumCredit, so
                    // these totals repeat on each row rather than describing that row alone.
                    var add = listSum.Where(q => q.StartDate == item.Key.StartDate && q.EndDate == item.Key.EndDate && q.SanadType == item.Key.SanadType)?.ToList();
                    foreach (var kol in add)
                    {
                        kol.SumDebit = sumDebit;
                        kol.SumCredit = sumCredit;
                        kol.SumDescription = GetDescription(kol.StartDate, tajmieeType, kol);
                        kol.Index = index;
                    }
                }

                // Within a period and type, debit-only rows come before rows with credit because
                // false sorts before true; after that, rows are ordered by code.
                listSum = listSum?.OrderBy(q => q.StartDate).ThenBy(q => q.SanadType).ThenBy(q => q.Credit > 0).ThenBy(q => q.CodeKol).ToList();

                // Ordinal counts from 1 within each DateRange and type, following the order just
                // set. For Jame_Al rows the DateRange is the line's own date, so their numbering
                // follows that date rather than the report period.
                var listKolSum = listSum
                    ?.GroupBy(q => new { q.DateRange, q.SanadType })?.ToList();
                foreach (var key in listKolSum)
                {
                    var ind = 1;
                    foreach (var kol in key)
                    {
                        var ind2 = ind;
                        ind = ind2 + 1;
                        kol.Ordinal = ind2;
                    }
                }
                // Uses the same ordering as before the numbering, so the returned list shows debit
                // rows before credit rows within each period and type.
                listSum = listSum?.OrderBy(q => q.StartDate).ThenBy(q => q.SanadType).ThenBy(q => q.Credit > 0).ThenBy(q => q.CodeKol).ToList();
                return Task.FromResult(listSum);
            }
            catch (Exception ex)
            {
                // Errors are logged with an empty message and rethrown unchanged.
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Gives the period start for a line date. For a daily report the time is dropped, so 14:30
        /// becomes 00:00:00 of the same day; weekly and monthly starts come from the Calendar
        /// helpers. Any other report type throws NotImplementedException, which aborts
        /// GenerateSumAsync.
        /// </summary>
        static DateTime GetStartDate(DateTime dateM, EnDaftarRoznameReportType tajmieeType)
        {
            switch (tajmieeType)
            {
                case EnDaftarRoznameReportType.Tajmiee_Days:
                    return new DateTime(dateM.Year, dateM.Month, dateM.Day, 0, 0, 0);
                case EnDaftarRoznameReportType.Week:
                    return Calendar.GetFirstDayOfWeek(dateM, "00:00:00");
                case EnDaftarRoznameReportType.Tajmiee_Month:
                    return Calendar.StartDayOfPersianMonth(dateM, "00:00:00");
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Mirrors GetStartDate but uses 23:59:59 as the closing time, so a row's StartDate and
        /// EndDate cover the whole period to the second. Rows are merged only when both bounds
        /// match.
        /// </summary>
        static DateTime GetEndDate(DateTime dateM, EnDaftarRoznameReportType tajmieeType)
        {
            switch (tajmieeType)
            {
                case EnDaftarRoznameReportType.Tajmiee_Days:
                    return new DateTime(dateM.Year, dateM.Month, dateM.Day, 23, 59, 59);
                case EnDaftarRoznameReportType.Week:
                    return Calendar.GetEndDayOfWeek(dateM, "23:59:59");
                case EnDaftarRoznameReportType.Tajmiee_Month:
                    return Calendar.EndDayOfPersianMonth(dateM, "23:59:59");
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Builds the label stored in DateRange, which is later used as the numbering key. It is a
        /// Shamsi date for daily rows and for every Jame_Al row, a week number with its Shamsi year
        /// for weekly rows, and the Shamsi date of the month's last day for monthly rows.
        /// </summary>
        static string GetDateRange(DateTime dateM, EnDaftarRoznameReportType tajmieeType, SanadDetRoznameKolBusiness item)
        {
            if (item.SanadType == SanadType.Jame_Al)
            {
                return PacketParser.Calendar.MiladiToShamsi(dateM);
            }
            switch (tajmieeType)
            {
                case EnDaftarRoznameReportType.Tajmiee_Days:
                    return PacketParser.Calendar.MiladiToShamsi(dateM);
                case EnDaftarRoznameReportType.Week:
                    return $"هفته({Calendar.GetWeekNumber(dateM, System.Globalization.CalendarWeekRule.FirstFullWeek)}){Calendar.GetYearOfDateSh(Calendar.MiladiToShamsi(dateM))}";
                case EnDaftarRoznameReportType.Tajmiee_Month:
                    return PacketParser.Calendar.MiladiToShamsi(Calendar.EndDayOfPersianMonth(dateM, "23:59:59"));
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Builds the description shared by all rows of a group, from the row's StartDate. The
        /// three special types get a fixed phrase with the type's display name, whatever the report
        /// type. Otherwise the phrase names the day, the week number and year, or the month name.
        /// </summary>
        static string GetDescription(DateTime dateM, EnDaftarRoznameReportType tajmieeType, SanadDetSumBusiness item)
        {
            if (item.SanadType == SanadType.Jame_Al || item.SanadType == SanadType.Ekhtetami || item.SanadType == SanadType.Etefaqi)
            {
                return "بابت سند " + PacketParser.Utilities.GetDisplay(item.SanadType);
            }
            switch (tajmieeType)
            {
                case EnDaftarRoznameReportType.Tajmiee_Days:
                    return "بابت سند روز " + PacketParser.Calendar.MiladiToShamsi(dateM);
                case EnDaftarRoznameReportType.Week:
                    return $"بابت سند هفته({Calendar.GetWeekNumber(dateM, System.Globalization.CalendarWeekRule.FirstFullWeek)}){Calendar.GetYearOfDateSh(Calendar.MiladiToShamsi(dateM))}";
                case EnDaftarRoznameReportType.Tajmiee_Month:
                    return "بابت سند ماه " + Calendar.GetMonthName(dateM);
                default:
                    throw new NotImplementedException();
            }
        }
    }
}
