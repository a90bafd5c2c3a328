/*
 * Carries attendance summary totals, two time sums and two counts, together with the cancellation
 * token supplied when the args are created.
 */
using System;
using System.Threading;

namespace PacketParser.EventArgs.Attendance
{
    public class AttendanceReportSummeryEventArgs
    {
        public AttendanceReportSummeryEventArgs(CancellationToken token)
        {
            Token = token;
        }

        public TimeSpan SumEk { get; set; }

        public TimeSpan SumKK { get; set; }

        public int CountAbsent { get; set; }

        public int CountIncomplement { get; set; }

        public CancellationToken Token { get; set; }
    }
}
