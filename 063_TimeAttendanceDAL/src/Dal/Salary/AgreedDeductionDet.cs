/*
 * Describes one agreed-deduction entry tied to a payroll slip (Fish) and loads that slip on
 * demand. GetClsFishAsync fetches the Fish by ContextGuid and FishId on the first call and keeps
 * it in _clsFish. GetFishNoAsync and GetDateCaltureDescAsync read from that cached Fish.
 * AgreedDeductionDetComparer treats entries as equal by MonthYear alone.
 */
using Newtonsoft.Json;
using PacketParser;
using static PacketParser.Entities.WebErrorLog;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace TimeAttendanceDAL.Dal.Salary
{
    [Serializable]
    [SmartAssembly.Attributes.DoNotPruneType]
    public class AgreedDeductionDet
    {
        /// <summary>
        /// Cache for the Fish loaded by GetClsFishAsync; it stays null until the first successful
        /// call.
        /// </summary>
        Fish _clsFish;
        public string ContextGuid { get; set; }
        public int FishId { get; set; }
        public decimal Price { get; set; }
        public string MonthYear { get; set; } = "";
        [JsonIgnore]
        public bool Checked { get; set; } = true;


        public decimal Remnant { get; set; }


        public AgreedDeductionDet(string contextGuid)
        {

            ContextGuid = contextGuid;

        }

        public async Task<Fish> GetClsFishAsync(CancellationToken token = default)
        {

            try
            {

                // The first call loads and stores the Fish, and later calls return the stored one.
                // If FishId changes after the first load, the cache is not refreshed.
                return _clsFish ?? (_clsFish = await Fish.GetAsync(ContextGuid, FishId, false, token));
            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        public async Task<int> GetFishNoAsync(CancellationToken token = default)
        {

            try
            {

                return (await GetClsFishAsync(token)).FishNo;
            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
                throw;
            }
        }


        public async Task<string> GetDateCaltureDescAsync(CancellationToken token = default)
        {
            string DateCalture = "";

            try
            {
                var cls = LanguageAndCalendar.Instance.CaltureCalender;
                // The second GetClsFishAsync call returns the cached Fish, so only one load
                // happens. The text joins the month name of DateStartM, a translated label, and
                // the first four characters of DateStartM converted by Calendar.MiladiToCalture.
                DateCalture = cls.GetMonthName((await GetClsFishAsync(token)).DateStartM) + Utilities.GetTranslate(" [ماه سال] ") + Calendar.MiladiToCalture((await GetClsFishAsync(token)).DateStartM).Substring(0, 4);
                return DateCalture;
            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
                throw;
            }
        }

    }

    [Serializable]
    [SmartAssembly.Attributes.DoNotPruneType]
    class AgreedDeductionDetComparer : IEqualityComparer<AgreedDeductionDet>
    {
        public bool Equals(AgreedDeductionDet x, AgreedDeductionDet y)
        {
            // Two null entries compare as unequal, and so does a null paired with a non-null
            // entry.
            if (x != null && y != null && x.MonthYear == y.MonthYear)
                return true;
            else
                return false;
        }
        /// <summary>
        /// The hash uses only MonthYear, so it agrees with Equals. MonthYear defaults to "" for new
        /// entries.
        /// </summary>
        public int GetHashCode(AgreedDeductionDet obj)
        {
            return obj.MonthYear.GetHashCode();
        }
    }
}
