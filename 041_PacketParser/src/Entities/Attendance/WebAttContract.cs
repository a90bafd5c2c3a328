/*
 * Carries one person's contract terms as an IContract: identity and dates, company and shift
 * links, bank details, pay rates for each kind of time, leave balances, insurance and tax
 * settings, and a list of WebAttContractDetail rows. Most values are public auto-properties, while
 * salary type, monthly salary, salary price and the sum in sumHoghMazaya live in private fields
 * behind Get/Set method pairs. No member computes or validates anything, so callers fill and read
 * every value.
 */
using System;
using System.Collections.Generic;
using PacketParser.Attendance.InterFaces;

namespace PacketParser.Entities.Attendance
{
    public class WebAttContract : IContract
    {
        /// <summary>
        /// Backing fields for the four Get/Set pairs below; because those are methods, these values
        /// do not appear as properties of the type.
        /// </summary>
        private short salaryType;
        private decimal salaryOneMonth;
        private decimal salaryPrice;
        private decimal sumHoghMazaya;
        /// <summary>
        /// Company and CompanyId are independent; setting one does not update the other, so code
        /// that changes the company should set both.
        /// </summary>
        public WebAttCompany Company { get; set; }
        public List<WebAttContractDetail> DetailList { get; set; }
        /// <summary>
        /// The true flag makes any source reference to JsonGharardadDet a compile error; the
        /// message points callers to DetailList instead.
        /// </summary>
        [Obsolete("Use List", true)]
        public string JsonGharardadDet { get; set; }
        public int ID { get; set; }
        public string No { get; set; }
        public string Peyvast { get; set; }
        public DateTime DateM { get; set; }
        public int PersonId { get; set; }
        public short CompanyId { get; set; }
        public short ShiftId { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// The DateTime bounds and the DateStartCalture/DateFinishCalture strings are stored
        /// separately with no conversion between them, so whoever fills the contract must keep them
        /// in step.
        /// </summary>
        public DateTime DateStartM { get; set; }
        public DateTime DateFinishM { get; set; }
        public string DateStartCalture { get; set; }
        public string DateFinishCalture { get; set; }
        /// <summary>
        /// Nullable ids such as JobId, PartId, PlaceId and BankId can hold no value, unlike ShiftId
        /// and CompanyId, which default to 0.
        /// </summary>
        public int? JobId { get; set; }
        public bool Married { get; set; }
        public short CountChild { get; set; }
        public short GharardadStatus { get; set; }
        public short? PartId { get; set; }
        public short? RecruitmentSt { get; set; }
        public short? RecruitmentType { get; set; }
        public short? PlaceId { get; set; }
        public short? BankType { get; set; }
        public short? BankId { get; set; }
        public string BankNo { get; set; }
        public string ShabaNo { get; set; }
        public short GetSalaryType()
        {
            return salaryType;
        }

        public void SetSalaryType(short value)
        {
            this.salaryType = value;
        }

        /// <summary>
        /// Hourly and daily rates are plain properties, while the monthly figure goes through
        /// GetSalaryOneMonth/SetSalaryOneMonth.
        /// </summary>
        public decimal SalaryOneHour { get; set; }
        public decimal SalaryOneDay { get; set; }
        public decimal GetSalaryOneMonth()
        {
            return salaryOneMonth;
        }

        public void SetSalaryOneMonth(decimal value)
        {
            this.salaryOneMonth = value;
        }

        public decimal GetSalaryPrice()
        {
            return this.salaryPrice;
        }

        public void SetSalaryPrice(decimal value)
        {
            this.salaryPrice = value;
        }

        public decimal PriceOverTime { get; set; }
        public decimal PriceOverTime2 { get; set; }
        public decimal PriceOverTime3 { get; set; }
        public decimal PriceNight { get; set; }
        public decimal PriceNobatKari1 { get; set; }
        public decimal PriceNobatKari2 { get; set; }
        public decimal PriceNobatKari3 { get; set; }
        public decimal PriceHoliday { get; set; }
        public decimal PriceTatil { get; set; }
        public decimal PriceJarime { get; set; }
        public decimal PriceLeave { get; set; }
        public decimal PriceAbsent { get; set; }
        public decimal PriceMission { get; set; }
        public decimal PriceLowTime { get; set; }
        public decimal PriceLowTime2 { get; set; }
        public decimal PriceLowTime3 { get; set; }
        /// <summary>
        /// Leave amounts mix types: LeaveDays and LeaveSaved are double, LeaveMinutes a short.
        /// </summary>
        public double LeaveDays { get; set; }
        public double LeaveSaved { get; set; }
        public short LeaveMinutes { get; set; }
        public short Sanavat { get; set; }
        public short GroupSanavat { get; set; }
        public bool IsHeadFamily { get; set; }
        public string MoeenEmployerInsurance { get; set; }
        public string TafsilEmployerInsurance { get; set; }
        /// <summary>
        /// The Zarib* multipliers are float, unlike the decimal money fields, so they carry binary
        /// floating-point rounding.
        /// </summary>
        public float ZaribEmployerInsurance { get; set; }
        public string MoeenInsuredInsurance { get; set; }
        public string TafsilInsuredInsurance { get; set; }
        public float ZaribInsuredInsurance { get; set; }
        public string MoeenUnemploymentInsurance { get; set; }
        public string TafsilUnemploymentInsurance { get; set; }
        public bool IsCheckoutVacation { get; set; }
        public bool IsMotahel { get; set; }
        public float ZaribUnemploymentInsurance { get; set; }
        public InsuranceGharadadEnumType InsuranceOption { get; set; }
        public TaxGharadadEnumType TaxOption { get; set; }
        public decimal SumMazaya { get; set; }
        public decimal SumKosorat { get; set; }
        public decimal GetSumHoghMazaya()
        {
            return sumHoghMazaya;
        }

        public void SetSumHoghMazaya(decimal value)
        {
            this.sumHoghMazaya = value;
        }

        public bool IsTemp { get; }

    }
}
