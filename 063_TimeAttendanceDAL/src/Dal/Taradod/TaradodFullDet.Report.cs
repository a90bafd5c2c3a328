using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Attendance;
using TimeAttendanceDAL.Dal.DALNENORShift;

namespace TimeAttendanceDAL.Dal.Taradod
{
    /// <summary>
    /// What the person's full attendance report (049's FrmRptTaradodFull) shows of a day beside its
    /// cells: the tooltips, whether the day is a working day, and the shift a punch falls in.
    /// </summary>
    public partial class TaradodFullDet
    {
        /// <summary>The day's shift codings by name, one a line.</summary>
        public string GetShiftToolTip() =>
            string.Join("\r\n", ShiftDetViews?.Select(s => s.ClsShiftCoding.NameShiftCodeing) ?? Enumerable.Empty<string>());

        /// <summary>The day's occasion (its holiday's description), official or not.</summary>
        public string MonasebatToolTip => Holiday?.Description;

        public string GetHozorToolTip() => "حضور: " + Hozor;

        /// <summary>The hand-typed minutes' span and description (ATT_TaradodDet), as "HH:mm - HH:mm desc".</summary>
        public string ManualEzafeKarToolTip => ManualToolTip(AttTaradodDet?.EKStart, AttTaradodDet?.EKEnd, AttTaradodDet?.EKDesc);
        public string ManualKasreKarToolTip => ManualToolTip(AttTaradodDet?.KKStart, AttTaradodDet?.KKEnd, AttTaradodDet?.KKDesc);
        public string ManualVacationToolTip => ManualToolTip(AttTaradodDet?.VacationStart, AttTaradodDet?.VacationEnd, AttTaradodDet?.VacationDesc);
        public string ManualMissinToolTip => ManualToolTip(AttTaradodDet?.MissionStart, AttTaradodDet?.MissionEnd, AttTaradodDet?.MissionDesc);
        public string ManualShift1ToolTip => ManualToolTip(AttTaradodDet?.ShiftStart1, AttTaradodDet?.ShiftEnd1, AttTaradodDet?.ShiftDesc1);
        public string ManualShift2ToolTip => ManualToolTip(AttTaradodDet?.ShiftStart2, AttTaradodDet?.ShiftEnd2, AttTaradodDet?.ShiftDesc2);
        public string ManualShift3ToolTip => ManualToolTip(AttTaradodDet?.ShiftStart3, AttTaradodDet?.ShiftEnd3, AttTaradodDet?.ShiftDesc3);
        public string ManualNightToolTip => ManualToolTip(AttTaradodDet?.NightStart, AttTaradodDet?.NightEnd, AttTaradodDet?.NightDesc);
        public string ManualFriDayToolTip => ManualToolTip(AttTaradodDet?.FridayStart, AttTaradodDet?.FridayEnd, AttTaradodDet?.FridayDesc);
        public string ManualAbsentToolTip => ManualToolTip(AttTaradodDet?.AbsendStart, AttTaradodDet?.AbsentEnd, AttTaradodDet?.AbsentDesc);

        private static string ManualToolTip(DateTime? start, DateTime? end, string desc) =>
            ($"{start:HH:mm} - {end:HH:mm} " + desc).Trim(' ', '-');

        /// <summary>
        /// A working day: no holiday, and its weekday falls from Saturday up to the given last working day
        /// of the week (Wednesday: Thursday and Friday are off).
        /// </summary>
        public bool IsWorkday(EnWorkdayEnumType lastWorkday) =>
            Holiday == null && ((int)DateM.DayOfWeek + 1) % 7 <= (int)lastWorkday;

        /// <summary>
        /// The shift the time falls in, out of the given shifts or else those of the contract on that day,
        /// fitted to the day's daily leave (FixShiftCodingIfHasVacationAsync).
        /// </summary>
        public static async Task<ShiftDetView> GetShiftAsync(string contextGuid, DateTime time, int gharardadId, int personId,
            bool calcEkWhenHasVacationOrMission, int morakhasiId, List<ShiftDetView> shifts, CancellationToken token = default)
        {
            shifts ??= await ShiftDetView.GetShiftDetViewListAsync(contextGuid, time, gharardadId, personId, token);
            await FixShiftCodingIfHasVacationAsync(contextGuid, nameof(GetShiftAsync), time.Date, personId,
                calcEkWhenHasVacationOrMission, morakhasiId, shifts, token);
            return await Shifts.GetShiftAsync(shifts, time, token);
        }
    }
}
