/*
 * Declares the members every contract implementation must supply. Most are get/set properties.
 * Four values (salary type, monthly salary, salary price and SumHoghMazaya) are instead method
 * pairs, so code holding an IContract changes them only by calling the Set method. IsTemp has only
 * a getter.
 */
using System;
using System.Collections.Generic;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;

namespace PacketParser.Attendance.InterFaces
{
    /// <summary>
    /// An employment contract of a person: its term, shift and company, the pay rates, leave,
    /// insurance and tax options, and its lines in DetailList. The salary type, monthly salary,
    /// salary price and benefit sum are read and written through Get/Set methods.
    /// </summary>
    public interface IContract
    {
        WebAttCompany Company { get; set; }
        List<WebAttContractDetail> DetailList { get; set; }
        int ID { get; set; }
        string No { get; set; }
        string Peyvast { get; set; }
        /// <summary>
        /// The term appears twice: as DateTime values in the M-suffixed members and as text in the
        /// two Calture strings. The interface declares no link between the two forms.
        /// </summary>
        DateTime DateM { get; set; }
        int PersonId { get; set; }
        short CompanyId { get; set; }
        short ShiftId { get; set; }
        string Description { get; set; }
        DateTime DateStartM { get; set; }
        DateTime DateFinishM { get; set; }
        string DateStartCalture { get; set; }
        string DateFinishCalture { get; set; }
        int? JobId { get; set; }
        bool Married { get; set; }
        short CountChild { get; set; }
        short GharardadStatus { get; set; }
        /// <summary>
        /// These ids are nullable, so a contract may carry none of them, and a reader must handle
        /// null before using any one.
        /// </summary>
        short? PartId { get; set; }
        short? RecruitmentSt { get; set; }
        short? RecruitmentType { get; set; }
        short? PlaceId { get; set; }
        short? BankType { get; set; }
        short? BankId { get; set; }
        string BankNo { get; set; }
        string ShabaNo { get; set; }
        /// <summary>
        /// These are methods rather than properties, so anything that walks an IContract's
        /// properties does not see them.
        /// </summary>
        short GetSalaryType();
        void SetSalaryType(short value);
        decimal SalaryOneHour { get; set; }
        decimal SalaryOneDay { get; set; }
        decimal GetSalaryOneMonth();
        void SetSalaryOneMonth(decimal value);
        decimal GetSalaryPrice();
        void SetSalaryPrice(decimal value);
        decimal PriceOverTime { get; set; }
        decimal PriceOverTime2 { get; set; }
        decimal PriceOverTime3 { get; set; }
        decimal PriceNight { get; set; }
        decimal PriceNobatKari1 { get; set; }
        decimal PriceNobatKari2 { get; set; }
        decimal PriceNobatKari3 { get; set; }
        decimal PriceHoliday { get; set; }
        decimal PriceTatil { get; set; }
        decimal PriceJarime { get; set; }
        decimal PriceLeave { get; set; }
        decimal PriceAbsent { get; set; }
        decimal PriceMission { get; set; }
        decimal PriceLowTime { get; set; }
        decimal PriceLowTime2 { get; set; }
        decimal PriceLowTime3 { get; set; }
        /// <summary>
        /// Leave is counted in two units: days as double, so fractions are allowed, and minutes as
        /// short.
        /// </summary>
        double LeaveDays { get; set; }
        double LeaveSaved { get; set; }
        short LeaveMinutes { get; set; }
        short Sanavat { get; set; }
        short GroupSanavat { get; set; }
        bool IsHeadFamily { get; set; }
        string MoeenEmployerInsurance { get; set; }
        string TafsilEmployerInsurance { get; set; }
        /// <summary>
        /// The Zarib members are float, while every price and sum in this interface is decimal.
        /// </summary>
        float ZaribEmployerInsurance { get; set; }
        string MoeenInsuredInsurance { get; set; }
        string TafsilInsuredInsurance { get; set; }
        float ZaribInsuredInsurance { get; set; }
        string MoeenUnemploymentInsurance { get; set; }
        string TafsilUnemploymentInsurance { get; set; }
        bool IsCheckoutVacation { get; set; }
        float ZaribUnemploymentInsurance { get; set; }
        InsuranceGharadadEnumType InsuranceOption { get; set; }
        TaxGharadadEnumType TaxOption { get; set; }
        /// <summary>
        /// SumMazaya and SumKosorat are plain properties. The related SumHoghMazaya goes through
        /// its Get/Set pair below.
        /// </summary>
        decimal SumMazaya { get; set; }
        decimal SumKosorat { get; set; }
        decimal GetSumHoghMazaya();
        void SetSumHoghMazaya(decimal value);
        /// <summary>
        /// The interface has no setter here, so whether a contract is temporary cannot be changed
        /// through IContract.
        /// </summary>
        bool IsTemp { get; }
    }
}
