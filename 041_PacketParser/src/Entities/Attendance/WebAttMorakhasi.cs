/*
 * Vacation totals for one record identified by GharardadId, as IMorakhasi; counts are int,
 * fractional balances double, and SumVacationSaatiEquivalentDay and TotalVacationHourLeft are
 * preformatted strings.
 */
using PacketParser.Attendance.InterFaces;

namespace PacketParser.Entities.Attendance
{
    public  class WebAttMorakhasi: IMorakhasi
    {
        public int GharardadId { get; set; }
        public int SumVacationUsed { get; set; }
        public int SumVacationSaati { get; set; }
        public double SumVacationLeft { get; set; }
        public string SumVacationSaatiEquivalentDay { get; set; }
        public int TotalVacationDaysLeft { get; set; }
        public string TotalVacationHourLeft { get; set; }
        public double VacationDaysFromGharardad { get; set; }
        public double VacationDaysSavedFromGharardad { get; set; }
        public int RemindVacationToNow { get; set; }
    }

}
