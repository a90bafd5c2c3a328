/*
 * Holds count figures for a call log detail report.
 */
namespace EntityCache.Business.Crm.Report
{
    public class CallingLogDetailCountReport
    {
        public decimal TodayCount { get; set; }
        public decimal WeekCount { get; set; }
        public decimal MonthCount { get; set; }
        public decimal ListCount { get; set; }
        public decimal CallNumberCountCall { get; set; }
    }
}
