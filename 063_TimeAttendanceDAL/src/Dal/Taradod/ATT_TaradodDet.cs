/*
 * Holds the fields of one hand-typed attendance day. Each settable property maps one-to-one to the
 * ATT_TaradodDet column of the same name, which lets the read and save halves of this class move
 * data without a written column list.
 */
using System;
using PacketParser.Entities.Interfaces.Attendance;

namespace TimeAttendanceDAL.Dal.Taradod
{
    /// <summary>
    /// A day's attendance totals of a person as typed in by hand (table ATT_TaradodDet): minutes
    /// of leave, shortfall, overtime, mission, Friday and holiday work, shifts, absence and night
    /// work, each with its start, end and note.
    /// </summary>
    [Serializable]
    public partial class ATT_TaradodDet : IAttTaradodDet
    {
        /// <summary>
        /// The day the totals belong to; the save stores and matches only its date part.
        /// </summary>
        public DateTime DateM { get; set; }
        /// <summary>
        /// Whole minutes; TaradodFull adds this to its hourly leave minutes.
        /// </summary>
        public int VacationTime { get; set; }
        /// <summary>
        /// Start and end stay null when not typed, and they are saved as NULL.
        /// </summary>
        public DateTime? VacationStart { get; set; }
        public DateTime? VacationEnd { get; set; }
        /// <summary>
        /// Left null when no note is read or typed, and saved as NULL.
        /// </summary>
        public string VacationDesc { get; set; }
        public int EKTime { get; set; }
        public DateTime? EKStart { get; set; }
        public DateTime? EKEnd { get; set; }
        public string EKDesc { get; set; }
        public int KKTime { get; set; }
        public DateTime? KKStart { get; set; }
        public DateTime? KKEnd { get; set; }
        public string KKDesc { get; set; }
        /// <summary>
        /// Minutes that TaradodFull adds to its mission minutes, together with the mission punches.
        /// </summary>
        public int MissionTime { get; set; }
        public DateTime? MissionStart { get; set; }
        public DateTime? MissionEnd { get; set; }
        public string MissionDesc { get; set; }
        public int FridayTime { get; set; }
        public int TatilTime { get; set; }
        public DateTime? FridayStart { get; set; }
        public DateTime? FridayEnd { get; set; }
        public string FridayDesc { get; set; }
        /// <summary>
        /// The three shift slots each keep their own minutes, start, end and note, paired by their
        /// trailing digit.
        /// </summary>
        public int ShiftTime1 { get; set; }
        public int ShiftTime2 { get; set; }
        public int ShiftTime3 { get; set; }
        public DateTime? ShiftStart1 { get; set; }
        public DateTime? ShiftStart2 { get; set; }
        public DateTime? ShiftStart3 { get; set; }
        public DateTime? ShiftEnd1 { get; set; }
        public DateTime? ShiftEnd2 { get; set; }
        public DateTime? ShiftEnd3 { get; set; }
        public string ShiftDesc1 { get; set; }
        public string ShiftDesc2 { get; set; }
        public string ShiftDesc3 { get; set; }
        public int AbsentTime { get; set; }
        /// <summary>
        /// This spelling is also the column name, since columns are matched by property name;
        /// renaming the property breaks the read and the save of that column.
        /// </summary>
        public DateTime? AbsendStart { get; set; }
        public DateTime? AbsentEnd { get; set; }
        public string AbsentDesc { get; set; }
        /// <summary>
        /// Like the other Time fields, a NULL column leaves this at 0.
        /// </summary>
        public int NightTime { get; set; }
        public DateTime? NightStart { get; set; }
        public DateTime? NightEnd { get; set; }
        public string NightDesc { get; set; }
    }
}
