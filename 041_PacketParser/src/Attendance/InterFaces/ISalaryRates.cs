
namespace PacketParser.Attendance.InterFaces
{
    /// <summary>
    /// Decimal multipliers that ISalaryCalculator reads for every cost; tier numbers match the cost
    /// properties.
    /// </summary>
    public interface ISalaryRates
    {
        /// <summary>
        /// نرخ اضافه کاری ضریب 40 درصد
        /// </summary>
        decimal OverTimeRate1 { get; set; }

        /// <summary>
        /// نرخ اضافه کاری ضریب 75 درصد
        /// </summary>
        decimal OverTimeRate2 { get; set; }

        /// <summary>
        /// نرخ اضافه کاری ضریب 100 درصد
        /// </summary>
        decimal OverTimeRate3 { get; set; }

        /// <summary>
        /// نرخ کاری ضریب 50 درصد
        /// </summary>
        decimal LowTimeRate1 { get; set; }

        /// <summary>
        /// نرخ کاری ضریب 75 درصد
        /// </summary>
        decimal LowTimeRate2 { get; set; }

        /// <summary>
        /// نرخ کاری ضریب 100 درصد
        /// </summary>
        decimal LowTimeRate3 { get; set; }

        /// <summary>
        /// نرخ جمعه کاری
        /// </summary>
        decimal FridayRate { get; set; }

        /// <summary>
        /// نرخ مناسبتی
        /// </summary>
        decimal HolidayRate { get; set; }

        /// <summary>
        /// نرخ شیفت اول
        /// </summary>
        decimal ShiftWorkRate1 { get; set; }

        /// <summary>
        /// نرخ شیفت دوم
        /// </summary>
        decimal ShiftWorkRate2 { get; set; }

        /// <summary>
        /// نرخ شیفت سوم
        /// </summary>
        decimal ShiftWorkRate3 { get; set; }

        /// <summary>
        /// نرخ شیفت شب
        /// </summary>
        decimal NightWorkRate { get; set; }

        /// <summary>
        /// نرخ ماموریت
        /// </summary>
        decimal MissionRate { get; set; }

        /// <summary>
        /// نرخ مرخصی استحقاقی
        /// </summary>
        decimal VacationRate { get; set; }

        /// <summary>
        /// نرخ غیبت
        /// </summary>
        decimal AbsentRate { get; set; }

        /// <summary>
        /// نرخ حقوق پایه قرارداد
        /// </summary>
        decimal BaseSalaryRate { get; set; }

        /// <summary>
        /// نرخ عوارض بیمه بر مزایا
        /// </summary>
        decimal BenefitsInsuranceRate { get; set; }

        /// <summary>
        /// نرخ عوارض بیمه بر حقوق پایه
        /// </summary>
        decimal BaseSalaryInsuranceRate { get; set; }

        /// <summary>
        /// نرخ جریمه
        /// </summary>
        decimal JarimehRate { get; set; }
    }

}
