using PacketParser.Entities.Attendance;
using static TimeAttendanceDAL.Enums.EnumsHoghogh;

namespace TimeAttendanceDAL.Dal.DALNENORGharardad
{
    public partial class GharardadNew
    {
        /// <summary>The labour law's month: 30 days of 7.33 hours (44 hours a week over six days).</summary>
        private const decimal DaysOfMonth = 30, HoursOfDay = 7.33m;

        /// <summary>The contract's pay of a month, from its salary by its salary type (EnumkarkardSt).</summary>
        public decimal SalaryOneMonth =>
            (EnumkarkardSt)SalaryType switch
            {
                EnumkarkardSt.Daily => SalaryPrice * DaysOfMonth,
                EnumkarkardSt.Hourly => SalaryPrice * DaysOfMonth * HoursOfDay,
                _ => SalaryPrice
            };

        public decimal SalaryOneDay => SalaryOneMonth / DaysOfMonth;

        public decimal SalaryOneHour => SalaryOneDay / HoursOfDay;

        /// <summary>How the contract's pay is insured (none marks a contract whose slips leave the insurance list).</summary>
        public InsuranceGharadadEnumType InsuranceOption { get; set; }

        /// <summary>How the contract's tax is taken: the IsPayMalist column the contract cache reads.</summary>
        public TaxGharadadEnumType TaxOption
        {
            get => (TaxGharadadEnumType)_isPayMalist;
            set => _isPayMalist = (short)value;
        }
    }
}
