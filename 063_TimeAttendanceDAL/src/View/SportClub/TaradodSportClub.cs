/*
 * Builds an attendance summary for one person over a date range. GetAsync creates one
 * TaradodSportClubDet per calendar day from Date1 to Date2, both days included. FillPropertyAsync
 * then walks those entries and adds up work minutes, days with work, days in three listed statuses
 * and shift minutes into the summary properties. The contract for the same person and range is
 * loaded only when first requested and then kept in a field. The copy constructor reproduces a
 * summary that is already computed under another context key, without computing anything again.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Attendance;
using PacketParser.Entities;
using Serilog;
using TimeAttendanceDAL.Dal;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.DALNENORPerson;

namespace TimeAttendanceDAL.View.SportClub
{
    [Serializable, SmartAssembly.Attributes.DoNotPruneType]
    public partial class TaradodSportClub
    {
        #region Fields


        //فیلدها
        private DateTime Date1;
        /// <summary>
        /// Date1 and Date2 bound the range; GetAsync stores them with the time of day removed,
        /// while the public constructor leaves them at the current moment.
        /// </summary>
        private DateTime Date2;

        /// <summary>
        /// Cache for GetGharardadAsync; it stays null until the first successful load.
        /// </summary>
        private GharardadNew _gharardad;

        public string ContextGuid { get; set; }
        #endregion
        #region Properties






        public Person ClsPerson { get; set; }

        public List<TaradodSportClubDet> ListSportClubDets { get; set; }
















        /// <summary>
        /// Both display strings are worked out again from the stored dates on every read.
        /// </summary>
        public string DateStartSh { get => PacketParser.Calendar.MiladiToCalture(Date1); }
        public string DateEndSh { get => PacketParser.Calendar.MiladiToCalture(Date2); }


        public async Task<GharardadNew> GetGharardadAsync(CancellationToken token = new CancellationToken())
        {
            try
            {
                // Needs ClsPerson to be set. Once loaded, the cached contract is returned on every
                // later call even if the dates have changed; a failed load leaves the cache null,
                // so the next call tries again.
                return _gharardad ??= await GharardadNew.GetAsync(ContextGuid, ClsPerson.Id, Date1, Date2, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        #endregion
        /// <summary>
        /// تعداد روز
        /// </summary>
        public int CountAll { get => ListSportClubDets.Count; }

        /// <summary>
        /// مجموع کارکرد به دقیقه
        /// </summary>
        public int SumKarkerd { get; set; }

        /// <summary>
        /// مجموع کارکرد به ساعت
        /// </summary>
        public string SumKarkerdTime { get; private set; }

        /// <summary>
        /// تعداد روز کارکرد
        /// </summary>
        public int CountKarkerd { get; private set; }

        /// <summary>
        /// تعداد روز غیبت
        /// </summary>
        public short CountGheybat { get; set; }

        /// <summary>
        /// مجموع شیفت به دقیقه
        /// </summary>
        public int Sumshift { get; private set; }
        #region Constracor

        /// <summary>
        /// سازنده کلاس
        /// </summary>
        public TaradodSportClub(string contextGuid)
        {
            // Starts with an empty day list and zero totals, so CountAll is 0 until entries are
            // added.
            ContextGuid = contextGuid;
            Date1 = DateTime.Now;
            Date2 = DateTime.Now;
            ListSportClubDets = new List<TaradodSportClubDet>();
        }

        /// <summary>
        /// سازنده کلاس
        /// </summary>
        public TaradodSportClub(string contextGuid, TaradodSportClub pclsFull)
        {
            // The cached contract is not copied, so the first GetGharardadAsync call on the copy
            // loads it again.
            ContextGuid = contextGuid;
            // The list itself is new, so adding or removing days here leaves pclsFull's list
            // unchanged, but the day objects in it are shared.
            ListSportClubDets = new List<TaradodSportClubDet>(pclsFull.ListSportClubDets);
            ClsPerson = pclsFull.ClsPerson;
            Date1 = pclsFull.Date1;
            Date2 = pclsFull.Date2;
            SumKarkerdTime = pclsFull.SumKarkerdTime;
            SumKarkerd = pclsFull.SumKarkerd;
            CountKarkerd = pclsFull.CountKarkerd;
            CountGheybat = pclsFull.CountGheybat;
            Sumshift = pclsFull.Sumshift;
        }
        /// <summary>
        /// سازنده کلاس
        /// </summary>
        private TaradodSportClub()
        {
        }
        #endregion

        #region Method 

        /// <summary>
        /// دریافت لیست  تردد ورزشی
        /// </summary>
        /// <param name="contextGuid">شناسه اتصال</param>
        /// <param name="pDate1">تاریخ شروع</param>
        /// <param name="pDate2">تاریخ پایان</param>
        /// <param name="pperson">کارمند</param>
        /// <param name="token">توکن لغو</param>
        /// <returns>ressault</returns>
        public static async Task<TaradodSportClub> GetAsync(string contextGuid, DateTime pDate1, DateTime pDate2, Person pperson, CancellationToken token)
        {
            try
            {
                // Dates are cut to midnight so that the day count below depends only on calendar
                // days.
                var ret = new TaradodSportClub
                {
                    ContextGuid = contextGuid,
                    Date1 = pDate1.Date,
                    Date2 = pDate2.Date,
                    ClsPerson = pperson,
                    ListSportClubDets = new List<TaradodSportClubDet>()
                };
                // Day difference for an inclusive loop: a range from day 1 to day 3 gives 2, so
                // three entries are built. If pDate2 is before pDate1 the value is negative and
                // the list stays empty.
                int xxxx = ret.Date2.Subtract(ret.Date1).Days;
                for (int i = 0; i <= xxxx; i++)
                {
                    // Each day is fetched at its last second: Date1 plus i+1 days minus one
                    // second, so i = 0 gives 23:59:59 of the first day. Days are fetched one at a
                    // time in date order, and this call is not given the cancellation token.
                    ret.ListSportClubDets.Add(await TaradodSportClubDet.GetAsync(ret.ContextGuid, ret.Date1.Date.AddDays(i + 1).AddSeconds(-1), ret.ClsPerson));
                }
                // Totals are worked out only after the whole list has been built.
                await ret.FillPropertyAsync(token);
                return ret;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// پر کردن خصوصیت
        /// </summary>
        private async Task FillPropertyAsync(CancellationToken token)
        {
            // line records the last step reached and goes into the error log message, so a failure
            // can be traced to a stage of the loop.
            int line = 0;
            try
            {
                line = 1;
                string dateStart = Calendar.MiladiToCalture(Date1);
                line = 4;
                //از تاریخ تا تاریخ
                SumKarkerd = CountKarkerd = Sumshift = 0;
                line = 5;
                CountGheybat = 0;
                line = 6;
                // With a null or empty list every total stays 0, and SumKarkerdTime is built from
                // 0.
                if (ListSportClubDets != null && ListSportClubDets.Count > 0)
                {
                    line = 10;
                    foreach (var item in ListSportClubDets)
                    {
                        line = 13;
                        // Each day's work minutes are added to the total; a day counts toward
                        // CountKarkerd only when its minutes are above zero.
                        int xxx = SumKarkerd;
                        int yyy = await item.GetKarkardAsync(token);
                        SumKarkerd = xxx + yyy;
                        line = 14;
                        if (await item.GetKarkardAsync(token) > 0)
                            CountKarkerd++;
                        line = 24;
                        // CountGheybat goes up by one for each day whose status is any of these
                        // three values; the status is requested again for each comparison.
                        if ((await item.GetStatuseTaradodAsync(token)) == StatuseTaradodEnumType.Ezafe_Kari ||
                        (await item.GetStatuseTaradodAsync(token)) == StatuseTaradodEnumType.Khkm_Mosbat ||
                        (await item.GetStatuseTaradodAsync(token)) == StatuseTaradodEnumType.MorakhasiEstelaji)
                            CountGheybat += 1;

                        line = 25;
                        // Only positive shift minutes are added, so a day with zero or fewer
                        // minutes leaves Sumshift unchanged.
                        if (await item.GetSumShiftMinutsAsync(token) > 0)
                        {
                            line = 29;
                            int z1 = Sumshift;
                            int z2 = await item.GetSumShiftMinutsAsync(token);
                            Sumshift = z1 + z2;
                            line = 30;
                        }
                        line = 31;
                    }
                }
                line = 37;
                // Time.IntToTime converts the minute total after the loop, so the string matches
                // the final SumKarkerd.
                SumKarkerdTime = Time.IntToTime(SumKarkerd);
                line = 38;
            }
            catch (OperationCanceledException)
            {
                // Cancellation passes through without logging; every other exception is logged
                // with the line marker and then rethrown.
                throw;
            }
            catch (Exception ex)
            {
                string msg = "Line Noooo:" + line;
                WebErrorLog.ErrorLogInstance.StartLog(ex, msg, "FillPropertyAsync");
                throw;
            }
            line = 53;

        }


        #endregion

    }
}
