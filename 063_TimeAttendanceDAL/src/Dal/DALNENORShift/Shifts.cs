using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.View.Taradod;

namespace TimeAttendanceDAL.Dal.DALNENORShift
{
    /// <summary>
    /// A shift (work plan) of the contracts; here the lookups of a day's shift that the attendance calculation
    /// makes on a day's shift list.
    /// </summary>
    public partial class Shifts
    {
        /// <summary>The shift of the list whose window, entry tolerance to exit tolerance, holds the time; else null.</summary>
        public static Task<ShiftDetView> GetShiftAsync(List<ShiftDetView> shifts, DateTime time, CancellationToken token = default) =>
            shifts.GetShiftAsync(time, token);

        /// <summary>The first shift of the list that the pair overlaps; else null.</summary>
        public static ShiftDetView GetShiftOfCouple(List<ShiftDetView> shifts, CoupleTaradod couple) =>
            TaradodFullDet.ShiftsOfCouple(couple, shifts)?.FirstOrDefault();
    }

    public static class ShiftDetViewListExtensions
    {
        public static Task<ShiftDetView> GetShiftAsync(this List<ShiftDetView> shifts, DateTime time, CancellationToken token = default) =>
            Task.FromResult(shifts?.FirstOrDefault(s => s.ClsShiftCoding.VorodStart <= time && time <= s.ClsShiftCoding.KhorojEnd));
    }
}
