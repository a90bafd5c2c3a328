/*
 * Declares one day's attendance breakdown on DateM. Each category, vacation, EK, KK, mission,
 * Friday, absent, night and three shifts, has an int time, a nullable start and end and a
 * description; TatilTime stands alone with no span.
 */
using System;

namespace PacketParser.Entities.Interfaces.Attendance
{
    public interface IAttTaradodDet
    {
        DateTime DateM { get; set; }
        /// <summary>
        /// Times are ints while starts and ends are nullable DateTime values, so a category can
        /// hold a total with no recorded span.
        /// </summary>
        int VacationTime { get; set; }
        DateTime? VacationStart { get; set; }
        DateTime? VacationEnd { get; set; }
        string VacationDesc { get; set; }
        int EKTime { get; set; }
        DateTime? EKStart { get; set; }
        DateTime? EKEnd { get; set; }
        string EKDesc { get; set; }
        int KKTime { get; set; }
        DateTime? KKStart { get; set; }
        DateTime? KKEnd { get; set; }
        string KKDesc { get; set; }
        int MissionTime { get; set; }
        DateTime? MissionStart { get; set; }
        DateTime? MissionEnd { get; set; }
        string MissionDesc { get; set; }
        int FridayTime { get; set; }
        int TatilTime { get; set; }
        DateTime? FridayStart { get; set; }
        DateTime? FridayEnd { get; set; }
        string FridayDesc { get; set; }
        /// <summary>
        /// The three shifts run in parallel through time, start, end and description properties
        /// numbered 1 to 3.
        /// </summary>
        int ShiftTime1 { get; set; }
        int ShiftTime2 { get; set; }
        int ShiftTime3 { get; set; }
        DateTime? ShiftStart1 { get; set; }
        DateTime? ShiftStart2 { get; set; }
        DateTime? ShiftStart3 { get; set; }
        DateTime? ShiftEnd1 { get; set; }
        DateTime? ShiftEnd2 { get; set; }
        DateTime? ShiftEnd3 { get; set; }
        string ShiftDesc1 { get; set; }
        string ShiftDesc2 { get; set; }
        string ShiftDesc3 { get; set; }
        int AbsentTime { get; set; }
        /// <summary>
        /// AbsendStart is the start paired with AbsentEnd.
        /// </summary>
        DateTime? AbsendStart { get; set; }
        DateTime? AbsentEnd { get; set; }
        string AbsentDesc { get; set; }
        int NightTime { get; set; }
        DateTime? NightStart { get; set; }
        DateTime? NightEnd { get; set; }
        string NightDesc { get; set; }
    }
}
