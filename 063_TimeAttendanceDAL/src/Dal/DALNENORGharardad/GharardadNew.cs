using System;
using System.Threading;
using System.Threading.Tasks;

namespace TimeAttendanceDAL.Dal.DALNENORGharardad
{
    /// <summary>
    /// A person's employment contract (table Gharardad, read by sp_Gharardad_SelectAll into
    /// CacheGharardads): its term, shift and company, pay rates, leave, insurance accounts and its
    /// pay lines as JSON.
    /// </summary>
    [Serializable]
    public partial class GharardadNew
    {
        public int ID { get; set; }
        public string No { get; set; }
        public string Peyvast { get; set; }
        public DateTime DateM { get; set; }
        public int PersonId { get; set; }
        public short GharardadStatus { get; set; }
        public short CompanyId { get; set; }
        public short ShiftId { get; set; }
        public string Description { get; set; }
        public DateTime DateStartM { get; set; }
        public DateTime DateFinishM { get; set; }
        public int? JobId { get; set; }
        public bool Married { get; set; }
        public short CountChild { get; set; }
        public short? PartId { get; set; }
        public short? RecruitmentSt { get; set; }
        public short? RecruitmentType { get; set; }
        public short? PlaceId { get; set; }
        public short? BankType { get; set; }
        public short? BankId { get; set; }
        public string BankNo { get; set; }
        public string ShabaNo { get; set; }
        public short SalaryType { get; set; }
        public short LeaveMinutes { get; set; }
        public decimal SalaryPrice { get; set; }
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
        public double LeaveDays { get; set; }
        public double LeaveSaved { get; set; }
        public short Sanavat { get; set; }
        public short GroupSanavat { get; set; }
        public bool IsHeadFamily { get; set; }
        public string MoeenEmployerInsurance { get; set; }
        public string TafsilEmployerInsurance { get; set; }
        public float ZaribEmployerInsurance { get; set; }
        public string MoeenInsuredInsurance { get; set; }
        public string TafsilInsuredInsurance { get; set; }
        public float ZaribInsuredInsurance { get; set; }
        public string MoeenUnemploymentInsurance { get; set; }
        public string TafsilUnemploymentInsurance { get; set; }
        public float ZaribUnemploymentInsurance { get; set; }
        internal short _isPayMalist;
        public string JsonGharardadDet { get; set; }
        public bool IsCheckoutVacation { get; set; }

        /// <summary>The full name of the contract's person, as the contract lists show it.</summary>
        public string FullName { get; set; }

        /// <summary>A contract by its Id, from the contract cache.</summary>
        public static Task<GharardadNew> GetAsync(string contextGuid, int id, CancellationToken token = default) =>
            Task.FromResult(CacheGharardads.Instance(contextGuid).Get(id));

        /// <summary>
        /// The leave days the contract gives over its whole term, at LeaveDays a month (a 360-day
        /// contract at 2.5 days gives 30).
        /// </summary>
        public double TotalLeaveDaysInGharardad => LeaveDays * (DateFinishM - DateStartM).Days / 30d;
    }
}
