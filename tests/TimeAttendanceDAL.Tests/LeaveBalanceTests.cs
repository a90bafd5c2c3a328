using TimeAttendanceDAL.Dal.Taradod;
using Xunit;

namespace TimeAttendanceDAL.Tests
{
    /// <summary>The leave balance (Morakhasi) split into days and the time of the part day.</summary>
    public class LeaveBalanceTests
    {
        [Fact]
        public void AnOverdrawnHalfDayShowsItsTimeAsNegative()
        {
            // Half a day overdrawn with 480-minute leave days: 0 days and minus four hours (shown as "mm:ss" of 240).
            var balance = new Morakhasi { SumVacationLeft = -0.5 };

            balance.CalculateSumVacationLeft(480);

            Assert.Equal(0, balance.TotalVacationDaysLeft);
            Assert.Equal("-04:00", balance.TotalVacationHourLeft);
        }
    }
}
