/*
 * Converts a salary slip from the data layer into its web form. It copies the work, overtime,
 * shift, absence, deduction, vacation and summary figures, then maps the slip's detail lines
 * through FishDetailMapper. Two values are worked out by the source rather than read from stored
 * fields: the remaining vacation is awaited with the cancellation token, and the total work figure
 * comes from a method call. List mapping is handed to MapperUtilities with this mapper as the
 * per-item callback. Any failure is logged through Serilog and rethrown, so a destination supplied
 * by the caller may be left partly filled.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using TimeAttendanceDAL.Dal.Salary;
using PacketParser.Entities.Attendance;
using PacketParser.Mapping;

namespace TimeAttendanceDAL.Mapper
{
    public class FishMapper:IItemAsyncMapper<Dal.Salary.Fish,WebAttFish>
    {
        /// <summary>
        /// One shared instance is enough because the mapper keeps no fields of its own.
        /// </summary>
        public static FishMapper Instance { get; } = new FishMapper();
        public async Task<WebAttFish> MapAsync(string contextGuid, Dal.Salary.Fish source, WebAttFish destination = null, string tranName = "", 
            CancellationToken token = default(CancellationToken))
        {
            #region OberatingDataMapping

            try
            {
                #region OberatingDataMapping

                // A null source returns null whatever destination was passed in, so a caller that
                // reuses an object must check the result.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                // A supplied destination is updated in place, and any property not assigned below
                // keeps the value it already had.
                if (destination == null) //note: we pass destination null at first time calling this item mapper but not call every loop!
                    destination = new WebAttFish();

                destination.Id = source.Id;
                destination.PersonId = source.PersonId;
                destination.FishNo = source.FishNo;
                destination.DateStartM = source.DateStartM;
                destination.DateEndM = source.DateEndM;
                destination.Description = source.Description;
                destination.St = source.St;
                destination.VacationST = source.VacationST;
                destination.KarkerdMin = source.KarkerdMin;
                destination.KarkerdPrice = source.KarkerdPrice;
                destination.EzafeMin = source.EzafeMin;
                destination.EzafeMin1 = source.EzafeMin1;
                destination.EzafeMin2 = source.EzafeMin2;
                destination.EzafeMin3 = source.EzafeMin3;
                destination.EzafePrice = source.EzafePrice;
                destination.EzafePrice1 = source.EzafePrice1;
                destination.EzafePrice2 = source.EzafePrice2;
                destination.EzafePrice3 = source.EzafePrice3;
                destination.ShabMin = source.ShabMin;
                destination.ShabPrice = source.ShabPrice;
                destination.NobatMin1 = source.NobatMin1;
                destination.NobatMin2 = source.NobatMin2;
                destination.NobatMin3 = source.NobatMin3;
                destination.NobatPrice1 = source.NobatPrice1;
                destination.NobatPrice2 = source.NobatPrice2;
                destination.NobatPrice3 = source.NobatPrice3;
                destination.JomeMin = source.JomeMin;
                destination.TatilMin = source.TatilMin;
                // Several destination names differ from the source names they read, as here and in
                // the count fields below. Renaming either side means checking each pair by hand.
                destination.Mozafimin = source.MoazafiMin;
                destination.JarimeRoz = source.JarimeRoz;
                destination.JarimePrice = source.JarimePrice;
                destination.TatilPrice = source.TatilPrice;
                destination.JarimePrice = source.JarimePrice;
                destination.VacationMin = source.VacationMin;
                destination.VacationPrice = source.VacationPrice;
                destination.VacationMinUsed = source.VacationMinUsed;
                destination.GheybatMin = source.GheybatMin;
                destination.GheybatPrice = source.GheybatPrice;
                destination.KasrMin = source.KasrMin;
                destination.KasrMin1 = source.KasrMin1;
                destination.KasrMin2 = source.KasrMin2;
                destination.KasrMin3 = source.KasrMin3;
                destination.KasrPrice = source.KasrPrice;
                destination.KasrPrice1 = source.KasrPrice1;
                destination.KasrPrice2 = source.KasrPrice2;
                destination.KasrPrice3 = source.KasrPrice3;
                destination.IsPrint = source.IsPrint;
                destination.SumKarkerd = source.SumKarkerd;
                destination.SumMazaya = source.SumMazaya;
                destination.SumKosorat = source.SumKosorat;
                destination.SumKhales = source.SumKhales;

                destination.CountKarKerd = source.CountKarKerd;
                destination.CountKarKerdBime = source.CountWorkdayBime;
                destination.CountKarKerdMaliat = source.CountWorkdayMaliyat;
                destination.CountDaysOfMonth = source.CountDaysOfMonth;
                destination.CountShift = source.Countshift;
                destination.CountVacationWithHoghogh = source.CountMorakhasiWithSalary;
                destination.CountVacationNotHoghogh = source.CountMorakhasiNotSalary;
                destination.CountMorakhasi = source.CountMorakhasi;
                destination.CountGheybat = source.CountGheybat;
                destination.CountNaghes = source.CountNaghes;
                destination.CountTatil = source.CountTatil;
                destination.MissionPrice = source.MissionPrice;
                destination.MissionRoz = source.MissionRoz;
                // The remaining vacation comes from an asynchronous call on the source. A
                // cancellation or failure here goes through the catch block, where it is logged
                // and rethrown.
                destination.VacationRemind = await source.GetVacationRemindAaync(token);
                destination.DateEndSh = source.DateEndSh;
                destination.DateStartSh = source.DateStartSh;
                destination.GheybatRoze = source.GheybatRoze;
                destination.SumVacation = source.SumVacation;
                destination.SumGheybat = source.SumGheybat;
                destination.SumMission = source.SumMission;
                destination.SumKasrKar1 = source.SumKasrKar1;
                destination.SumKasrKar2 = source.SumKasrKar2;
                destination.SumKasrKar3 = source.SumKasrKar3;

                // The total work value is not copied from a stored field; the source's
                // GetSumKolKarkerd method computes it at mapping time.
                destination.SumTotalKarkard = source.GetSumKolKarkerd();
                destination.SumEzafehKar1 = source.SumEzafeKar1;
                destination.SumEzafehKar2 = source.SumEzafeKar2;
                destination.SumEzafehKar3 = source.SumEzafeKar3;
                destination.SumShabKar = source.SumShabKar;
                destination.SumNobatKar = source.SumNobatKar;
                destination.AVGNobatKary = source.AVGNobatKary;
                destination.SumJomeKary = source.SumJomeKary;

                // Detail lines are mapped with no existing list and an empty transaction name. The
                // destination's previous ListFishDetails is replaced by whatever the detail mapper
                // returns, and the account codes of each line are fetched during this step.
                destination.ListFishDetails = await FishDetailMapper.Instance.MapListAsync(contextGuid, source.ListFishDet, null, "",token);
                
                destination.SodourDate = source.DateM;

                #endregion OberatingDataMapping

            }
            catch (Exception ex)
            {
                // The error is logged with an empty message template, and throw; keeps the
                // original stack trace for the caller.
                Log.Error(ex, "");
                throw;
            }
            #endregion OberatingDataMapping

            return destination;
        }
        
        
        
        /// <summary>
        /// The work is handed to MapperUtilities with this instance, so each element goes through
        /// MapAsync above, including its nested detail mapping.
        /// </summary>
        public Task<List<WebAttFish>> MapListAsync(string contextGuid, IEnumerable<Dal.Salary.Fish> source,
            List<WebAttFish> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        
    }
}
