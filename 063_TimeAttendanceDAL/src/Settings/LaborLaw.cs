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
    }

    public partial class TimeAttendanceSettings
    {
        public LaborLaw LaborLaw { get; set; } = new LaborLaw();
    }
}
