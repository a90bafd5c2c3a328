/*
 * Copies a list of GharardadNew records into a new period. GetAsync prepares an instance with the
 * next number, a one-year date range in the culture calendar, every Is flag on and every price at
 * 100, and it starts loading FishHesab rows in the background. The caller can adjust these
 * properties before calling CreateNewGharardadAsync. That method ends each source record the day
 * before DateStartM, then reuses the same objects with their ID cleared, sequential numbers, the
 * shared dates and prices, and account values from ListHesab, and saves them.
 * GetShiftViewModelAsync separately loads and caches a ShiftViewModel for ContextGuid and ShiftId.
 */
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.Salary;
using TimeAttendanceDAL.View.Shift;

namespace TimeAttendanceDAL.View.Gharardad
{
    public partial class ClsCopyGharardad
    {
        /// <summary>
        /// Cache that the first GetShiftViewModelAsync call fills and later calls reuse.
        /// </summary>
        private ShiftViewModel _shiftViewModel;

        #region -------- EF Properties --------

        public string ContextGuid { get; set; }

        #endregion

        #region -------- Independed Properties --------

        public int No { get; set; }

        public DateTime DateM { get; set; }

        /// <summary>
        /// Recomputed from DateM on every read, so it follows any change to DateM.
        /// </summary>
        public string DateSh => PacketParser.Calendar.MiladiToCalture(DateM);

        public DateTime DateStartM { get; set; }

        public DateTime DateFinishM { get; set; }

        public decimal IncreasePercentage { get; set; }

        public int BaseYear { get; set; }

        public bool IsSalary { get; set; }

        public bool IsOverTime { get; set; }

        public bool IsShift { get; set; }

        public bool IsHoliday { get; set; }

        public bool IsNight { get; set; }

        public bool IsVacation { get; set; }

        public bool IsLowTime { get; set; }

        public bool IsAbsent { get; set; }

        public decimal PriceSalary { get; set; }

        public decimal PriceOverTime { get; set; }

        public decimal PriceOverTime2 { get; set; }

        public decimal PriceOverTime3 { get; set; }

        public decimal PriceNobatKari1 { get; set; }

        public decimal PriceNobatKari2 { get; set; }

        public decimal PriceNobatKari3 { get; set; }

        public decimal PriceHoliday { get; set; }

        public decimal PriceTatil { get; set; }

        public decimal PriceNight { get; set; }

        public decimal PriceVacation { get; set; }

        public decimal PriceLowTime { get; set; }

        public decimal PriceLowTime2 { get; set; }

        public decimal PriceLowTime3 { get; set; }

        public decimal PriceAbsent { get; set; }

        public decimal PriceMission { get; set; }

        public List<FishHesab> ListMazaya { get; set; }

        public List<FishHesab> ListKosorat { get; set; }

        public List<GharardadNew> LstGharardads { get; set; }

        public short ShiftId { get; set; } = 0;

        /// <summary>
        /// Filled by the background task that GetAsync starts; CreateNewGharardadAsync reads it to
        /// set detail values.
        /// </summary>
        public List<FishHesab> ListHesab { get; set; }

        #endregion

        #region -------- Shift Views model --------

        public async Task<ShiftViewModel> GetShiftViewModelAsync(CancellationToken token)
        {
            try
            {
                // The ??= returns the cached model once it is loaded, so a later change to
                // ContextGuid or ShiftId does not reload it. A failed load leaves the cache empty,
                // so the next call tries again.
                return _shiftViewModel ??= await ShiftViewModel.GetAsync(contextGuid: ContextGuid, shiftId: ShiftId, token);
            }
            catch (Exception e)
            {
                // Logs the exception and rethrows it, so the caller still sees the original
                // exception.
                Log.Error(exception: e, messageTemplate: "");
                throw;
            }
        }

        #endregion

        #region -------- Methods --------

        public static async Task<ClsCopyGharardad> GetAsync(string contextGuid, List<GharardadNew> lstGharardadDetNew, CancellationToken token)
        {
            try
            {
                var ret = new ClsCopyGharardad
                {
                    ContextGuid = contextGuid,
                    LstGharardads = lstGharardadDetNew,
                    ListMazaya = [],
                    ListKosorat = [],
                    ShiftId = 0
                };

               
                // Only the first number is fetched here; CreateNewGharardadAsync numbers the
                // copies upward from it.
                var no = await GharardadNew.NextGharardadAsync(ret.ContextGuid, token);
                ret.No = no;
                // Keeps the first five characters of today's date in the culture calendar; for a
                // string such as 1403/05/12, that is 1403/, the year with its separator.
                string strDate = PacketParser.LanguageAndCalendar.Instance.CaltureCalender
                                     .MiladiToCalendar(DateTime.Now).Substring(0, 5);

                // Builds the first day of that year, for example 1403/01/01, and converts it to a
                // DateTime.
                strDate = strDate + "01/01";
                ret.DateStartM = PacketParser.LanguageAndCalendar.Instance.CaltureCalender.CalendarToMiladi(strDate);

                // Reuses the year prefix to build day 12/29 of the same year, for example
                // 1403/12/29, as the finish date.
                strDate = strDate.Substring(0, 5) + "12/29";
                ret.DateFinishM = PacketParser.LanguageAndCalendar.Instance.CaltureCalender.CalendarToMiladi(strDate);

                ret.DateM = DateTime.Now;

                ret.CopyGharardadType = CopyGharardadEnum.SUM;

                ret.IsSalary = true;
                ret.IsOverTime = true;
                ret.IsShift = true;
                ret.IsHoliday = true;
                ret.IsNight = true;
                ret.IsVacation = true;
                ret.IsLowTime = true;
                ret.IsAbsent = true;

                ret.InitMinValuesFromWebService();

                // Not awaited, so GetAsync returns before ListHesab is set; the assignment happens
                // whenever the load finishes.
                _ = Task.Run(function: async () => { ret.ListHesab = await FishHesab.SelectAllAsync(contextGuid: ret.ContextGuid, getAllField: true, token); });
                
                return ret;
            }
            catch (Exception e)
            {
                Log.Error(exception: e, messageTemplate: "");
                throw;
            }
        }

        private void InitMinValuesFromWebService()
        {
            // Sets all sixteen price properties to 100; a caller can overwrite any of them before
            // CreateNewGharardadAsync copies them onto each record.
            PriceSalary = 100;
            PriceOverTime = 100;
            PriceOverTime2 = 100;
            PriceOverTime3 = 100;
            PriceNobatKari1 = 100;
            PriceNobatKari2 = 100;
            PriceNobatKari3 = 100;
            PriceHoliday = 100;
            PriceTatil = 100;
            PriceNight = 100;
            PriceVacation = 100;
            PriceLowTime = 100;
            PriceLowTime2 = 100;
            PriceLowTime3 = 100;
            PriceAbsent = 100;
            PriceMission = 100;
        }

        public async Task CreateNewGharardadAsync(CancellationToken token)
        {
            try
            {
                foreach (var item in LstGharardads)
                {
                    // A source record still running on or after the new start is closed the day
                    // before; with a new start of 2024-03-20, a finish of 2024-06-01 becomes
                    // 2024-03-19. Records that already end earlier are left untouched.
                    if (item.DateFinishM >= DateStartM)
                    {
                        item.DateFinishM = DateStartM.AddDays(value: -1);
                        await item.SaveAsync(token);
                    }
                }

                // Numbers run upward from No in list order; with No 57 and three records, they get
                // 57, 58 and 59.
                var gNo = No;
                foreach (var item in LstGharardads)
                {
                    // These are the same objects that the first loop saved; ID is cleared to 0 and
                    // LeaveSaved reset before their second save.
                    item.ID = 0;
                    item.No = Convert.ToString(value: gNo);
                    item.DateStartM = DateStartM;
                    item.DateFinishM = DateFinishM;
                    item.DateM = DateM;
                    item.LeaveSaved = 0;

                    // The salary price goes through SetSalaryPrice, while the other prices are
                    // plain assignments.
                    item.SetSalaryPrice(value: PriceSalary);
                    item.PriceOverTime = PriceOverTime;
                    item.PriceOverTime2 = PriceOverTime2;
                    item.PriceOverTime3 = PriceOverTime3;

                    item.PriceNobatKari1 = PriceNobatKari1;
                    item.PriceNobatKari2 = PriceNobatKari2;
                    item.PriceNobatKari3 = PriceNobatKari3;

                    item.PriceHoliday = PriceHoliday;
                    item.PriceTatil = PriceTatil;
                    item.PriceNight = PriceNight;

                    // PriceVacation is stored in the record's PriceLeave.
                    item.PriceLeave = PriceVacation;

                    item.PriceLowTime = PriceLowTime;
                    item.PriceLowTime2 = PriceLowTime2;
                    item.PriceLowTime3 = PriceLowTime3;

                    item.PriceAbsent = PriceAbsent;
                    item.PriceMission = PriceMission;


                    // Each detail whose HesabId matches a FishHesab Id in ListHesab takes that
                    // row's Account as its nValue; details with no match keep their current
                    // nValue.
                    foreach (var gharardadDet in item.ListGharardadDet)
                    {
                        var query1 = ListHesab.FirstOrDefault(predicate: q => q.Id.Equals(obj: gharardadDet.HesabId));
                        if (query1 != null)
                        {
                            gharardadDet.nValue = query1.Account;
                        }
                    }

                    // Records are saved one at a time; an exception is logged and rethrown, which
                    // stops the loop after the records already passed to SaveAsync.
                    await item.SaveAsync(token);
                    gNo++;
                }
            }
            catch (Exception e)
            {
                Log.Error(exception: e, messageTemplate: "");
                throw;
            }
        }

        #endregion
    }
}
