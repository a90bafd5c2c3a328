using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities.Attendance;
using TimeAttendanceDAL.Dal.DALNENORShift;

namespace TimeAttendanceDAL.View.Shift
{
    /// <summary>
    /// A sport club's package as its window edits it: its description and, for each weekday, whether it is open and
    /// its hours ("HH:mm"). It is stored as a shift (Shifts) with one day line per open weekday, whose shift coding has
    /// that day's hours.
    /// </summary>
    public partial class ShiftViewModel
    {
        public string Description { get; set; } = "";
        public bool Sat { get; set; }
        public bool Sun { get; set; }
        public bool Mon { get; set; }
        public bool Tue { get; set; }
        public bool Wed { get; set; }
        public bool Thu { get; set; }
        public bool Fri { get; set; }
        public string StartTimeSat { get; set; } = "";
        public string StartTimeSun { get; set; } = "";
        public string StartTimeMon { get; set; } = "";
        public string StartTimeTue { get; set; } = "";
        public string StartTimeWed { get; set; } = "";
        public string StartTimeThu { get; set; } = "";
        public string StartTimeFri { get; set; } = "";
        public string EndTimeSat { get; set; } = "";
        public string EndTimeSun { get; set; } = "";
        public string EndTimeMon { get; set; } = "";
        public string EndTimeTue { get; set; } = "";
        public string EndTimeWed { get; set; } = "";
        public string EndTimeThu { get; set; } = "";
        public string EndTimeFri { get; set; } = "";

        /// <summary>The packages (rows only, no days) that the filter takes, active ones.</summary>
        public static async Task<List<ShiftViewModel>> SelectAllAsync(string contextGuid, PackageEnumType filter, CancellationToken token = default) =>
            (await Shifts.SelectAllAsync(contextGuid, true, filter, "", token)).Select(p => new ShiftViewModel(contextGuid)
            {
                ShiftId = (short)p.Id, Name = p.Name, Description = p.Description, PackageType = p.PackageType, Periodic = p.Periodic
            }).ToList();

        /// <summary>Fills the weekdays, their hours and the date range from the package's stored day lines.</summary>
        private async Task LoadDaysAsync(CancellationToken token)
        {
            var dets = await ShiftDet.GetAllAsync(ContextGuid, ShiftId, token);
            foreach (var det in dets)
            {
                if (det.Sat) { Sat = true; StartTimeSat = det.StartTime; EndTimeSat = det.FinishTime; }
                if (det.Sun) { Sun = true; StartTimeSun = det.StartTime; EndTimeSun = det.FinishTime; }
                if (det.Mon) { Mon = true; StartTimeMon = det.StartTime; EndTimeMon = det.FinishTime; }
                if (det.Tue) { Tue = true; StartTimeTue = det.StartTime; EndTimeTue = det.FinishTime; }
                if (det.Wed) { Wed = true; StartTimeWed = det.StartTime; EndTimeWed = det.FinishTime; }
                if (det.Tur) { Thu = true; StartTimeThu = det.StartTime; EndTimeThu = det.FinishTime; }
                if (det.Fri) { Fri = true; StartTimeFri = det.StartTime; EndTimeFri = det.FinishTime; }
            }

            if (dets.Count == 0) return;
            DateStartM = dets.Min(p => p.DateStartM);
            DateFinishM = dets.Max(p => p.DateFinishM);
        }

        /// <summary>
        /// The package as a shift: one day line per open weekday over the package's dates, on the shift coding of that
        /// day's hours (an existing one of the same hours, else a new one). A day whose hours do not read as times is
        /// left out.
        /// </summary>
        public async Task<Shifts> ConvertToShiftsAsync(CancellationToken token = default)
        {
            var shift = new Shifts
            {
                ContextGuid = ContextGuid, Id = ShiftId, Name = Name, Code = "", Description = Description,
                PackageType = PackageType, Periodic = Periodic, St = true
            };
            var days = new[]
            {
                (Sat, StartTimeSat, EndTimeSat), (Sun, StartTimeSun, EndTimeSun), (Mon, StartTimeMon, EndTimeMon),
                (Tue, StartTimeTue, EndTimeTue), (Wed, StartTimeWed, EndTimeWed), (Thu, StartTimeThu, EndTimeThu),
                (Fri, StartTimeFri, EndTimeFri)
            };
            for (var i = 0; i < days.Length; i++)
            {
                var (open, start, end) = days[i];
                if (!open || !TimeSpan.TryParse(start, out var from) || !TimeSpan.TryParse(end, out var to)) continue;
                var nextDay = to < from;
                var codingId = await ShiftCodeing.IsAlreadyExistAsync(ContextGuid, (short)from.Hours, (short)from.Minutes,
                    (short)to.Hours, (short)to.Minutes, nextDay, TypeShiftEnumType.Normal, token);
                if (codingId <= 0)
                {
                    var coding = new ShiftCodeing
                    {
                        H1 = (short)from.Hours, M1 = (short)from.Minutes, H2 = (short)to.Hours, M2 = (short)to.Minutes,
                        NextDay = nextDay, TypeShift = TypeShiftEnumType.Normal, St = true, Description = Name
                    };
                    await coding.SaveAsync(token);
                    codingId = coding.Id;
                }

                var det = new ShiftDet(ContextGuid)
                {
                    Sat = i == 0, Sun = i == 1, Mon = i == 2, Tue = i == 3, Wed = i == 4, Tur = i == 5, Fri = i == 6,
                    DateStartM = DateStartM, DateFinishM = DateFinishM, Description = Name ?? ""
                };
                await det.SetShiftCodingIdAsync(codingId, token);
                shift.LstShiftDet.Add(det);
            }

            return shift;
        }
    }
}
