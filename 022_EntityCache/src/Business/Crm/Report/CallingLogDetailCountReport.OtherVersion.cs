/*
 * Holds call-log counts for today, the week, the month, the list and the call number.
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
