/*
 * Builds summary rows for a per-KolCode report. GetSumKolListAsync fetches raw rows through the
 * context's cached repository. GenerateSumAsync folds such rows into one row per KolCode, period,
 * document type and debit-or-credit side, for a day, week or Persian-month grouping. Period
 * bounds, labels and descriptions come from helpers keyed on the same EnDaftarRoznameReportType.
 * Each grouped row then gets its period totals, an ordinal and a running Remain from CalculateRem,
 * which relies on the rows already being in their final order.
 */
namespace EntityCache.Business.Report;

using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Instances serve both as input rows (DateM, Debit, Credit) and as grouped output rows, whose
/// StartDate, EndDate, DateRange, Sum fields, Ordinal and Remain are filled by GenerateSumAsync.
/// </summary>
public class SumKolBusiness : IHasContext
{
    public Guid KolGuid { get; set; }
    public int KolCode { get; set; }
    public string KolName { get; set; }
    public decimal Debit { get; set; }
    public decimal Credit { get; set; }
    public DateTime? StartDate { get; internal set; }
    public DateTime? EndDate { get; internal set; }
    public string DateRange { get; internal set; }
    public SanadType SanadType { get; set; }
    public DateTime? DateM { get; set; }
    /// <summary>
    /// Picks one of two fixed texts by whether DateM is null; null-dated rows also share null
    /// StartDate and EndDate, so grouping keeps them together.
    /// </summary>
    public string Description
    {
        get
        {
            if (DateM == null)
                return "مانده از قبل";
            else
                return "به شرح دفتر روزنامه";
        }
    }

    public string ContextGuid { get; set; }
    public EnDaftarRoznameReportType TajmieeType { get; private set; }
    public string SumDescription { get; internal set; }
    public decimal SumDebit { get; set; }
    public decimal SumCredit { get; set; }
    /// <summary>
    /// Year, Month and Day read StartDate, the period start set by GenerateSumAsync, not DateM, and
    /// yield 0 when StartDate is null.
    /// </summary>
    public int Year
    {
        get
        {
            if (StartDate.HasValue)
            {
                return Calendar.GetYearOfDateSh(StartDate.Value);
            }
            return 0;
        }
    }
    /// <summary>
    /// Opening, closing and SegregationDoc rows show no year or day number; MonthForDisplay shows
    /// their document type's display name instead.
    /// </summary>
    public string YearForDisplay
    {
        get
        {
            if ((SanadType == SanadType.OpenDoc || SanadType == SanadType.CloseDoc || SanadType == SanadType.SegregationDoc))
                return "";
            return this.Year.ToString();
        }
    }
    public int Month
    {
        get
        {
            if (StartDate.HasValue)
            {
                return Calendar.GetMonthOfDate(StartDate.Value);
            }
            return 0;
        }
    }
    public string MonthForDisplay
    {
        get
        {
            if ((SanadType == SanadType.OpenDoc || SanadType == SanadType.CloseDoc || SanadType == SanadType.SegregationDoc))
                return PacketParser.Utilities.GetDisplay(SanadType);
            return PacketParser.Utilities.GetMonthName(this.Month);
        }
    }

    public int Day
    {
        get
        {
            if (StartDate.HasValue)
            {
                return Calendar.GetDayOfDateSh(StartDate.Value);
            }
            return 0;
        }
    }
    public string DayForDisplay
    {
        get
        {
            if ((SanadType == SanadType.OpenDoc || SanadType == SanadType.CloseDoc || SanadType == SanadType.SegregationDoc))
                return "";
            // Weekly and monthly groupings span several days, so no single day is shown;
            // Tajmiee_Days and any other type show Day.
            switch (this.TajmieeType)
            {
                case EnDaftarRoznameReportType.Tajmiee_Days:
                    return this.Day.ToString();
                case EnDaftarRoznameReportType.Week:
                case EnDaftarRoznameReportType.Tajmiee_Month:
                    return "";
                default:
                    return this.Day.ToString();
            }
        }
    }

    /// <summary>
    /// Prefers DateRange when it is set; otherwise the three special document types show their
    /// display name and other rows the Shamsi form of DateM.
    /// </summary>
    public string DateSh { get { return string.IsNullOrEmpty(this.DateRange) ? (SanadType == SanadType.OpenDoc || SanadType == SanadType.CloseDoc || SanadType == SanadType.SegregationDoc) ? PacketParser.Utilities.GetDisplay(SanadType) : Calendar.MiladiToShamsi(this.DateM) : this.DateRange; } }
    public decimal Remain { get; set; }

    public int Ordinal { get; internal set; }
    public SumKolBusiness(string contextGuid)
    {
        this.ContextGuid = contextGuid;
    }
    /// <summary>
    /// Errors are logged through Serilog with an empty message and rethrown; a null result from the
    /// repository yields null.
    /// </summary>
    public static async Task<IEnumerable<SumKolBusiness>> GetSumKolListAsync(string contextGuid, SumKolFilter filter, CancellationToken token = default, string tranName = "")
    {
        try
        {
            var data = await ClsCache.GetCache(contextGuid).CacheRepository.Reports.GetSumKolListAsync(filter, token, tranName);
            List<SumKolBusiness>? details = data?.ToList();
            // Remain is accumulated in the order the repository returned the rows, before the sort
            // below, so balances follow fetch order.
            CalculateRem(details);
            // Credit > 0 as the last key puts rows without credit before credit rows, since false
            // sorts before true.
            return data?.OrderBy(q => q.KolCode)
                .ThenBy(q => q.DateM)
                .ThenBy(q => q.SanadType)
                .ThenBy(q => q.Credit > 0);
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            throw;
        }

    }
    /// <summary>
    /// Rejects a null or empty list with NullReferenceException; the returned task is already
    /// complete, because all work runs synchronously.
    /// </summary>
    public static Task<List<SumKolBusiness>> GenerateSumAsync(string contextGuid, List<SumKolBusiness> listDet, EnDaftarRoznameReportType tajmieeType)
    {
        if (listDet == null || !listDet.Any())
            throw new NullReferenceException("listDet");
        try
        {
            // This order decides which row a line folds into and gives each new row the DateM,
            // KolName and DateRange of its earliest line.
            listDet = listDet.OrderBy(x => x.DateM)
                .ThenBy(q => q.KolCode)
                .ToList();
            List<SumKolBusiness> result = new();
            int ordinal;

            foreach (var item in listDet)
            {
                ordinal = 0;
                // EmtiazItem lines merge into EkhtetamItem rows, and the change is written back to
                // the caller's item.
                if (item.SanadType == SanadType.EmtiazItem)
                    item.SanadType = SanadType.EkhtetamItem;
                DateTime? startDate = GetStartDate(item.DateM, tajmieeType);
                DateTime? endDate = GetEndDate(item.DateM, tajmieeType);
                // Debit and credit lines of the same account and period land in separate rows. A
                // line with both sides non-zero can match two rows, and is then added to the
                // first of them.
                var sumRow = result.FirstOrDefault(q => q.StartDate == startDate && q.EndDate == endDate && q.KolCode == item.KolCode
                && ((item.Debit > 0 && q.Debit > 0) || (item.Credit > 0 && q.Credit > 0)) && q.SanadType == item.SanadType);


                // For Tajmiee_Days, debits of 50 and 20 to KolCode 10 on one day give a single row
                // with Debit 70. A credit of 40 that day opens a second row, because that row's
                // Credit is 0 and fails the side test.
                if (sumRow == null)
                {
                    result.Add(new SumKolBusiness(contextGuid)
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
                    sumRow.Debit += item.Debit;
                    sumRow.Credit += item.Credit;
                }
            }
            // Totals span all KolCodes of a period and document type, so every row in a group
            // carries the same SumDebit and SumCredit; in the example above both rows get 70 and
            // 40.
            var groupList = result.GroupBy(q => new { q.StartDate, q.EndDate, q.SanadType }).ToList();
            foreach (var item in groupList)
            {
                var sumDebit = item.Sum(p => p.Debit);
                var sumCredit = item.Sum(p => p.Credit);
                foreach (var row in result.Where(q => q.StartDate == item.Key.StartDate && q.EndDate == item.Key.EndDate
                && q.SanadType == item.Key.SanadType).ToList())
                {
                    row.SumDebit = sumDebit;
                    row.SumCredit = sumCredit;
                    row.SumDescription = GetDescription(row.StartDate, tajmieeType, row);
                }
            }
            result = result.OrderBy(q => q.StartDate).ThenBy(q => q.SanadType).ThenBy(q => q.Credit > 0)
                .ThenBy(q => q.KolCode).ToList();
            // Ordinals restart at 1 for each DateRange and SanadType and follow the sort above,
            // replacing the values set when the rows were created.
            var groups = result.GroupBy(q => new { q.DateRange, q.SanadType }).ToList();
            foreach (var gps in groups)
            {
                int i = 1;
                foreach (var q in gps)
                {
                    q.Ordinal = i;
                    i++;
                }
            }
            // Runs after the sort, so each KolGuid's Remain accumulates in period order.
            CalculateRem(result);
            return Task.FromResult(result.OrderBy(q => q.StartDate)
                .ThenBy(q => q.SanadType)
                .ThenBy(q => q.Credit > 0)
                .ThenBy(q => q.KolCode).ToList());
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            throw;
        }

    }
    /// <summary>
    /// Groups by KolGuid but accumulates in list order, so the caller must sort first; credit 100
    /// then debit 30 gives Remain 100 then 70. Exceptions are logged and swallowed, leaving
    /// unreached rows with their previous Remain.
    /// </summary>
    static void CalculateRem(List<SumKolBusiness> listDet)
    {
        try
        {
            if (listDet == null || !listDet.Any())
                return;
            var list = listDet.GroupBy(q => q.KolGuid);
            foreach (var item in list)
            {
                decimal rem = 0;
                foreach (var det in item.Select(q => q).ToList())
                {
                    rem += det.Credit - det.Debit;
                    det.Remain = rem;
                }
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }
    /// <summary>
    /// A null date returns before the switch, so undated rows never reach the
    /// NotImplementedException thrown for groupings other than day, week and Persian month.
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
                return Calendar.GetFirstDayOfWeek(dateM.Value, "00:00:00");
            case EnDaftarRoznameReportType.Tajmiee_Month:
                return Calendar.StartDayOfPersianMonth(dateM.Value, "00:00:00");
            default:
                throw new NotImplementedException();
        }
    }
    private static DateTime? GetEndDate(DateTime? dateM, EnDaftarRoznameReportType tajmieeType)
    {
        if (dateM == null)
            return dateM;
        switch (tajmieeType)
        {
            case EnDaftarRoznameReportType.Tajmiee_Days:
                return new DateTime(dateM.Value.Year, dateM.Value.Month, dateM.Value.Day, 23, 59, 59);
            case EnDaftarRoznameReportType.Week:
                return Calendar.GetEndDayOfWeek(dateM.Value, "23:59:59");
            case EnDaftarRoznameReportType.Tajmiee_Month:
                return Calendar.EndDayOfPersianMonth(dateM.Value, "23:59:59");
            default:
                throw new NotImplementedException();
        }
    }

    /// <summary>
    /// OpenDoc rows get a single-date label whatever the grouping. A monthly label is the Shamsi
    /// date of the month's last day, and a weekly one joins the week number with the Shamsi year.
    /// </summary>
    private static string GetDateRange(DateTime? dateM, EnDaftarRoznameReportType tajmieeType, SumKolBusiness item)
    {
        if (dateM == null)
            return "";
        if (item.SanadType == SanadType.OpenDoc)
            return Calendar.MiladiToShamsi(dateM);
        switch (tajmieeType)
        {
            case EnDaftarRoznameReportType.Tajmiee_Days:
                return Calendar.MiladiToShamsi(dateM);
            case EnDaftarRoznameReportType.Week:
                return $"هفته({Calendar.GetWeekNumber(dateM.Value, System.Globalization.CalendarWeekRule.FirstFullWeek)}){Calendar.GetYearOfDateSh(Calendar.MiladiToShamsi(dateM))}";
            case EnDaftarRoznameReportType.Tajmiee_Month:
                return Calendar.MiladiToShamsi(Calendar.EndDayOfPersianMonth(dateM.Value, "23:59:59"));
            default:
                throw new NotImplementedException();
        }
    }
    /// <summary>
    /// Called with StartDate, so a null period yields an empty description; the three special
    /// document types get text naming their type before any grouping case is tried.
    /// </summary>
    private static string GetDescription(DateTime? dateM, EnDaftarRoznameReportType tajmieeType, SumKolBusiness item)
    {
        if (dateM == null)
            return "";
        if ((item.SanadType == SanadType.OpenDoc || item.SanadType == SanadType.CloseDoc || item.SanadType == SanadType.SegregationDoc))
            return "بابت سند " + PacketParser.Utilities.GetDisplay(item.SanadType);
        switch (tajmieeType)
        {
            case EnDaftarRoznameReportType.Tajmiee_Days:
                return "بابت سند روز " + Calendar.MiladiToShamsi(dateM);
            case EnDaftarRoznameReportType.Week:
                return $"بابت سند هفته({Calendar.GetWeekNumber(dateM.Value, System.Globalization.CalendarWeekRule.FirstFullWeek)}){Calendar.GetYearOfDateSh(Calendar.MiladiToShamsi(dateM))}";
            case EnDaftarRoznameReportType.Tajmiee_Month:
                return "بابت سند ماه " + Calendar.GetMonthName(dateM.Value);
            default:
                throw new NotImplementedException();
        }
    }
}
