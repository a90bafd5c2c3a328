/*
 * Pairs a report title with a report code, as a ResponseObject exposed through IReportTitle.
 */
using PacketParser.Entities;

namespace AccountingUi.Report.ReportGenarator.Forms
{
    public class ReportTitleCode: ResponseObject, IReportTitle
    {
        public string ReportTile { get; set; }
        public string ReportCode { get; set; }
    }
}
