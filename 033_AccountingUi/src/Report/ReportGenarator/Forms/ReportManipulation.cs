using System;
using PacketParser;
using static PacketParser.PersianNameAttribute;

namespace AccountingUi.Report.ReportGenarator.Forms
{
    /// <summary>A report a report panel stands for, with its title and code (ReportTitleCode).</summary>
    public interface IReportTitle
    {
    }

    /// <summary>The keys of the reports that report panels stand for (SimpleStuffReceiptIssue3: the stock balance).</summary>
    public enum StrReport : short
    {
        [PersianName("موجودی کالا")]
        AccStockBalance = 1,
    }

    public static class ReportManipulation
    {
        /// <summary>
        /// The report of a key (a StrReport name or number; byTitle: its title) with its title and code; null when
        /// no report has that key.
        /// </summary>
        public static IReportTitle ReportSource(string key, bool byTitle)
        {
            foreach (StrReport report in Enum.GetValues(typeof(StrReport)))
            {
                var title = Utilities.GetDisplay(report);
                if (byTitle ? title == key : Enum.TryParse(key, out StrReport parsed) && parsed == report)
                    return new ReportTitleCode { ReportTile = title, ReportCode = ((short)report).ToString() };
            }
            return null;
        }
    }
}
