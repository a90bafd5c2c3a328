using System;

namespace TimeAttendanceDAL.Settings
{
    /// <summary>The labour law's figures of the year (TimeAttendanceSettings.LaborLaw): the insurance shares and the legal pay items.</summary>
    [Serializable]
    public class LaborLaw
    {
        /// <summary>The insured's share of the insurable pay (0.07 is 7 percent).</summary>
        public float CoefficientInsuranceInsured { get; set; }
        public float CoefficientInsuranceEmployer { get; set; }
        public float CoefficientInsuranceUnemployment { get; set; }
        public decimal DailyWage { get; set; }

        /// <summary>The hour's price multiplier of overtime (the settings window keeps it at (100 + ZaribEzafeDay) / 100).</summary>
        public decimal OvertimeCoefficient { get; set; }

        /// <summary>The monthly legal allowances the settings window keeps and writes to the pay items 1 (housing),
        /// 2 (spouse), 3 (food voucher) and 7 (marriage).</summary>
        public decimal HaghMaskan { get; set; }
        public decimal HaghSpouse { get; set; }
        public decimal Bon { get; set; }
        public decimal HaghTahol { get; set; }
    }

    public partial class TimeAttendanceSettings
    {
        public LaborLaw LaborLaw { get; set; } = new LaborLaw();
    }
}
