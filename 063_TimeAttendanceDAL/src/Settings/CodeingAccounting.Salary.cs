namespace TimeAttendanceDAL.Settings
{
    /// <summary>
    /// The pay slip's booking choices: the accounts of the named slip lines, and which kinds of the
    /// month's time pay count in the insurable and in the taxable pay (Fish.GetIncludedInsuranceAsync,
    /// GetIncludedTaxAsync).
    /// </summary>
    public partial class CodeingAccounting
    {
        public int RewardId { get; set; }
        public int CompensationId { get; set; }
        public int AdvanceMoneyId { get; set; }
        public int LoanId { get; set; }
        public int Additions1 { get; set; }
        public int Fraction1 { get; set; }
        public int Fraction2 { get; set; }
        public int Fraction3 { get; set; }

        public bool InsuranceBaseSalary { get; set; }
        public bool InsuranceOverTime { get; set; }
        public bool InsuranceNightTime { get; set; }
        public bool InsuranceShiftTime { get; set; }
        public bool InsuranceHolidayTime { get; set; }
        public bool InsuranceTatilKari { get; set; }
        public bool InsuranceVacation { get; set; }
        public bool InsuranceMission { get; set; }
        public bool InsuranceLeaveTime { get; set; }
        public bool InsuranceAbsentTime { get; set; }
        public bool InsuranceJarime { get; set; }

        public bool TaxBaseSalary { get; set; }
        public bool TaxOverTime { get; set; }
        public bool TaxNightTime { get; set; }
        public bool TaxShiftTime { get; set; }
        public bool TaxHolidayTime { get; set; }
        public bool TaxTatilKari { get; set; }
        public bool TaxVacation { get; set; }
        public bool TaxMission { get; set; }
        public bool TaxLeaveTime { get; set; }
        public bool TaxAbsentTime { get; set; }
        public bool TaxJarime { get; set; }
    }
}
