/*
 * Reports a contract's leave balance. GetAsync loads the contract, asks
 * Morakhasidaily.CalcLeaveBalanceAsync for used, hourly and remaining leave, copies those in, then
 * CalculateSumVacationLeft splits the remaining days into whole days and a time text. An id of
 * zero or less, a missing contract or a missing balance returns an object holding only
 * ContextGuid.
 */
using PacketParser;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using TimeAttendanceDAL.Dal.DALNENORGharardad;

namespace TimeAttendanceDAL.Dal.Taradod
{
    public class Morakhasi
    {
        public string ContextGuid { get; set; }
        public int GharardadId { get; set; }
        public string FullName { get; set; }
        public int SumVacationUsed { get; set; }

        public int SumVacationSaati { get; set; }
        private double _sumVacationLeft;
        /// <summary>
        /// The stored value stays unrounded; reads return it rounded to two decimals.
        /// </summary>
        public double SumVacationLeft { get => Math.Round(_sumVacationLeft,2); set => _sumVacationLeft=value; }
        public string SumVacationSaatiTime => Time.IntToTime(SumVacationSaati);
        public string SumVacationSaatiEquivalentDay { get; set; }
        public double VacationDaysFromGharardad { get; set; }
        public double VacationDaysSavedFromGharardad { get; set; }
        public double SumVacationDaysForUsedByGharardad => VacationDaysFromGharardad + VacationDaysSavedFromGharardad;
        public Color VacationLeftColor => SumVacationLeft > 0 ? Color.Green : Color.Red;
        public int TotalVacationDaysLeft { get; set; }
        public string TotalVacationHourLeft { get; set; }
        public int RemindVacationToNow { get; set; }

        /// <summary>
        /// Works on the text of the rounded balance split at '.', so the integer part becomes
        /// TotalVacationDaysLeft and the decimal digits are turned into minutes. For example 3.25
        /// with leaveMinutes 480 gives 3 days and 0.25 × 480 = 120 minutes passed to IntToTime.
        /// Errors are logged and not rethrown.
        /// </summary>
        public void CalculateSumVacationLeft(short leaveMinutes)
        {
            try
            {
                var totalVacationDaysLeftStr = SumVacationLeft.ToString().Split('.')?.ToList();
                if(!(totalVacationDaysLeftStr?.Any()??false))
                    return;
                if(totalVacationDaysLeftStr.Count>2)
                    return;
                TotalVacationDaysLeft = Utilities.ParseToInt(totalVacationDaysLeftStr.First());
                // A whole number has no decimal part, so only the day count is set.
                if(totalVacationDaysLeftStr.Last()==null || totalVacationDaysLeftStr.Count == 1)
                    return;
                
                var VacationHourStrCalc = (Utilities.ParseToDouble("0."+totalVacationDaysLeftStr[1]) * leaveMinutes);
                if (VacationHourStrCalc <= 0)
                    return;
                // The sign is added here because the fraction was rebuilt from digits only; -1.5
                // at 480 gives days -1 and a positive 240 minutes, shown with a leading "-".
                TotalVacationHourLeft = (SumVacationLeft < 0 ? "-" : "") + PacketParser.Time.IntToTime(VacationHourStrCalc,"mm:ss");
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e,"");
            }
        }
        public static async Task<Morakhasi> GetAsync(string contextGuid,int gharardadId, CancellationToken token = default)
        {
            try
            {
                Morakhasi ret = new Morakhasi { ContextGuid = contextGuid };

                if (gharardadId <= 0)



                    return ret;



                TimeAttendanceDAL.Dal.DALNENORGharardad.GharardadNew _gharardad = await TimeAttendanceDAL.Dal.DALNENORGharardad.GharardadNew.GetAsync(contextGuid,gharardadId, token);



                if (_gharardad == null)



                    return ret;



                Tuple<int, int, double, TimeAttendanceDAL.Dal.DALNENORGharardad.GharardadNew, List<MorakhasiSaati>> morakhasi = await Morakhasidaily.CalcLeaveBalanceAsync(contextGuid,_gharardad, token);



                if (morakhasi == null)



                    return ret;




                ret.SumVacationUsed = morakhasi.Item1;



                ret.SumVacationSaati = morakhasi.Item2;



                ret.SumVacationLeft = morakhasi.Item3;






                GharardadNew gharardad = morakhasi.Item4;



                ret.FullName = gharardad?.FullName;



                // Hourly leave expressed in days at the contract's minutes per day, two decimals;
                // 240 at 480 gives "0.50".
                ret.SumVacationSaatiEquivalentDay = ((double)ret.SumVacationSaati / (double)gharardad.LeaveMinutes).ToString("0.00");






                ret.VacationDaysSavedFromGharardad = (double)gharardad?.LeaveSaved;



                ret.VacationDaysFromGharardad=(double)gharardad?.LeaveDays;
                ret.CalculateSumVacationLeft(gharardad.LeaveMinutes);

                int daysOfContract = (gharardad.DateFinishM - gharardad.DateStartM).Days;
                int daysToNow = (DateTime.Now - gharardad.DateStartM).Days;
                // Prorates saved plus total leave days by the elapsed share of the contract,
                // truncated; 90 of 360 days with 2 + 24 days gives 6.5, stored as 6. The double
                // cast keeps this from being integer division.
                int remindVacation = (int)((double)daysToNow / daysOfContract * (gharardad.LeaveSaved + gharardad.TotalLeaveDaysInGharardad));
                ret.RemindVacationToNow = remindVacation;







                return ret;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
