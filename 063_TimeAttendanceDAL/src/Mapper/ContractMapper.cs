/*
 * Builds a WebAttContract from a GharardadNew contract. It copies the scalar fields, passes a few
 * values through setter methods on the destination, then fills two nested parts by awaiting other
 * mappers in turn. The contract lines come first, via ContractDetailMapper.MapListAsync. The
 * company follows: it is fetched from the source with GetCompanyAsync and handed to
 * CompanyMapper.MapAsync. The result is complete only after both awaits finish. MapListAsync maps
 * sequences by calling MapAsync for each element through the shared list extension.
 */
using PacketParser.Entities.Attendance;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.DALNENORGharardad;

namespace TimeAttendanceDAL.Mapper
{
    public class ContractMapper : IItemAsyncMapper<GharardadNew, WebAttContract
    >
    {
        /// <summary>
        /// Holds no state; each call works only on its arguments.
        /// </summary>
        public static ContractMapper Instance { get; } = new ContractMapper();


        /// <summary>
        /// Declared async so the nested lookups can be awaited; an exception faults the returned
        /// task instead of being thrown synchronously.
        /// </summary>
        public async Task<WebAttContract
        > MapAsync(string contextGuid, GharardadNew source, WebAttContract
                                                                    destination = null,
            string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source returns null at once and skips both nested lookups.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                // A passed destination is updated in place; any property not assigned below keeps
                // its previous value.
                if (destination == null)
                    destination
                        = new WebAttContract
                        ();
                destination.ID = source.ID;
                destination.PersonId = source.PersonId;
                destination.DateStartM = source.DateStartM;
                destination.DateM = source.DateM;
                destination.DateFinishM = source.DateFinishM;
                destination.CountChild = source.CountChild;
                destination.JobId = source.JobId;
                destination.ShiftId = source.ShiftId;
                destination.CompanyId = source.CompanyId;
                destination.BankId = source.BankId;
                destination.BankNo = source.BankNo;
                destination.BankType = source.BankType;
                destination.Description = source.Description;
                destination.IsCheckoutVacation = source.IsCheckoutVacation;
                destination.IsMotahel = source.IsMotahel;
                destination.LeaveDays = source.LeaveDays;
                destination.LeaveMinutes = source.LeaveMinutes;
                destination.GharardadStatus = source.GharardadStatus;
                destination.GroupSanavat = source.GroupSanavat;
                destination.Sanavat = source.Sanavat;
                destination.No = source.No;
                destination.Married = source.Married;
                destination.LeaveSaved = source.LeaveSaved;
                destination.MoeenEmployerInsurance = source.MoeenEmployerInsurance;
                destination.MoeenInsuredInsurance = source.MoeenInsuredInsurance;
                destination.MoeenUnemploymentInsurance = source.MoeenUnemploymentInsurance;
                destination.PartId = source.PartId;
                destination.Peyvast = source.Peyvast;
                destination.PlaceId = source.PlaceId;
                destination.PriceAbsent = source.PriceAbsent;
                destination.PriceLowTime = source.PriceLowTime;
                destination.PriceHoliday = source.PriceHoliday;
                destination.PriceJarime = source.PriceJarime;
                destination.PriceLowTime2 = source.PriceLowTime2;
                destination.PriceLowTime3 = source.PriceLowTime3;
                destination.PriceMission = source.PriceMission;
                destination.PriceNight = source.PriceNight;
                destination.PriceOverTime = source.PriceOverTime;
                destination.PriceOverTime2 = source.PriceOverTime2;
                destination.PriceOverTime3 = source.PriceOverTime3;
                destination.DateStartCalture = source.DateStartCalture;
                destination.DateFinishCalture = source.DateFinishCalture;
                destination.RecruitmentSt = source.RecruitmentSt;
                destination.RecruitmentType = source.RecruitmentType;
                destination.ShabaNo = source.ShabaNo;
                // SalaryType, SalaryOneMonth, SalaryPrice and SumHoghMazaya go through Set methods
                // instead of direct assignment, so whatever those methods do runs during mapping.
                destination.SetSalaryType(source
                    .SalaryType);
                destination.SalaryOneHour = source.SalaryOneHour;
                destination.SalaryOneDay = source.SalaryOneDay;
                destination.SetSalaryOneMonth(source.SalaryOneMonth);
                destination.SetSalaryPrice(source.SalaryPrice);
                destination.PriceNobatKari1 = source.PriceNobatKari1;
                destination.PriceNobatKari2 = source.PriceNobatKari2;
                destination.PriceNobatKari3 = source.PriceNobatKari3;
                destination.PriceTatil = source.PriceTatil;
                destination.PriceLeave = source.PriceLeave;
                destination.TafsilEmployerInsurance = source.TafsilEmployerInsurance;
                destination.ZaribEmployerInsurance = source.ZaribEmployerInsurance;
                destination.TafsilInsuredInsurance = source.TafsilInsuredInsurance;
                destination.ZaribInsuredInsurance = source.ZaribInsuredInsurance;
                destination.TafsilUnemploymentInsurance = source.TafsilUnemploymentInsurance;
                destination.ZaribUnemploymentInsurance = source.ZaribUnemploymentInsurance;
                destination.InsuranceOption = source.InsuranceOption;
                destination.TaxOption = source.TaxOption;
                destination.SumMazaya = source.SumMazaya;
                destination.SumKosorat = source.SumKosorat;
                destination.SetSumHoghMazaya(source.SumHoghMazaya);
                // DetailList always gets a freshly created list, replacing any list the
                // destination held. The token is forwarded, but tranName is passed as an empty
                // string.
                destination.DetailList = await
                    ContractDetailMapper.Instance.MapListAsync(contextGuid,
                        source.ListGharardadDet, new List<WebAttContractDetail>(), "", token);
                // The company is loaded using the context GUID and token, then mapped into a new
                // WebAttCompany. If GetCompanyAsync yields null, CompanyMapper returns null and
                // Company ends up null.
                destination.Company = await
                    CompanyMapper.Instance.MapAsync(contextGuid,
                        await source.GetCompanyAsync(contextGuid,
                            token), new WebAttCompany(), "", token);
            }
            catch (Exception e)
            {
                // A failure inside CompanyMapper.MapAsync is logged there, then logged again here
                // before rethrowing, so one error can produce two log entries.
                Serilog.Log.Error(e, "");
                throw;
            }

            // Reached only when every step succeeded; when the caller passed a destination, this
            // is that same instance.
            return destination;
        }

        public Task<List<WebAttContract
                >> MapListAsync(string contextGuid,
                    IEnumerable<GharardadNew> source, List<WebAttContract
                    > destination = null,
                    string tranName = "", CancellationToken token = default)
        {
            // Each element goes through MapAsync above, so every contract in the list triggers its
            // own detail and company lookups.
            return source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }
    }
}
