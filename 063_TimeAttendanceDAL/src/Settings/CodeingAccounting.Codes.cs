using System.Linq;

namespace TimeAttendanceDAL.Settings
{
    /// <summary>
    /// The ledger (moein) and detail (tafsil) account codes each pay item is booked to; the settings window marks a
    /// code it could not read with -1, and a code never saved is null (shown as 0).
    /// </summary>
    public partial class CodeingAccounting
    {
        public long? MoeinAbsentTime { get; set; }
        public long? TafsilAbsentTime { get; set; }
        public long? MoeinBaseSalary { get; set; }
        public long? TafsilBaseSalary { get; set; }
        public long? MoeinEmployer { get; set; }
        public long? TafsilEmployer { get; set; }
        public long? MoeinHolidayTime { get; set; }
        public long? TafsilHolidayTime { get; set; }
        public long? MoeinJarime { get; set; }
        public long? TafsilJarime { get; set; }
        public long? MoeinLeaveTime { get; set; }
        public long? TafsilLeaveTime { get; set; }
        public long? MoeinMission { get; set; }
        public long? TafsilMission { get; set; }
        public long? MoeinNightTime { get; set; }
        public long? TafsilNightTime { get; set; }
        public long? MoeinOverTime { get; set; }
        public long? TafsilOverTime { get; set; }
        public long? MoeinRoundFish { get; set; }
        public long? TafsilRoundFish { get; set; }
        public long? MoeinShiftTime { get; set; }
        public long? TafsilShiftTime { get; set; }
        public long? MoeinTaminGov { get; set; }
        public long? TafsilTaminGov { get; set; }
        public long? MoeinTatilKari { get; set; }
        public long? TafsilTatilKari { get; set; }
        public long? MoeinTaxGov { get; set; }
        public long? TafsilTaxGov { get; set; }
        public long? MoeinUnEmployMent { get; set; }
        public long? TafsilUnEmployMent { get; set; }
        public long? MoeinVacation { get; set; }
        public long? TafsilVacation { get; set; }

        /// <summary>True while no pay item has an account code set (each is unset, 0, or -1 for one not read).</summary>
        public bool IsEmptyAccountingCodeing() =>
            new[] { MoeinAbsentTime, TafsilAbsentTime, MoeinBaseSalary, TafsilBaseSalary, MoeinEmployer, TafsilEmployer, MoeinHolidayTime, TafsilHolidayTime, MoeinJarime, TafsilJarime, MoeinLeaveTime, TafsilLeaveTime, MoeinMission, TafsilMission, MoeinNightTime, TafsilNightTime, MoeinOverTime, TafsilOverTime, MoeinRoundFish, TafsilRoundFish, MoeinShiftTime, TafsilShiftTime, MoeinTaminGov, TafsilTaminGov, MoeinTatilKari, TafsilTatilKari, MoeinTaxGov, TafsilTaxGov, MoeinUnEmployMent, TafsilUnEmployMent, MoeinVacation, TafsilVacation }.All(code => (code ?? 0) <= 0);
    }
}
