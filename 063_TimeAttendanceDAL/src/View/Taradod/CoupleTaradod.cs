using System;
using System.Collections.Generic;
using System.Drawing;
using PacketParser.Attendance;
using PacketParser.Entities.Attendance;
using PacketParser.Entities.Interfaces.Attendance;
using TimeAttendanceDAL.Dal.Taradod;

namespace TimeAttendanceDAL.View.Taradod
{
    /// <summary>
    /// A pair of a person's punches on a day: the entry (Vtaradod) and the exit (Ktaradod), with
    /// the colours its cells are shown in and the statuses the day's calculation gives it.
    /// </summary>
    [Serializable]
    public partial class CoupleTaradod : ICoupleTaradod
    {
        public CoupleTaradod(string contextGuid)
        {
            ContextGuid = contextGuid;
            Vtaradod = new LogOnPersonel(contextGuid);
            Ktaradod = new LogOnPersonel(contextGuid);
        }

        public string ContextGuid { get; set; }
        public DateTime DateM { get; set; }
        public int PersonId { get; set; }
        public int PersonNo { get; set; }
        public int DeviceId { get; set; }
        public TypeTaradodEnumType TypeTaradod { get; set; }
        public List<StatuseTaradodEnumType> StatuseTaradodLst { get; set; } = new List<StatuseTaradodEnumType>();
        public Color BackColorOfCell { get; set; }
        public Color ColorKh { get; set; }
        public Color ColorV { get; set; }

        public LogOnPersonel Vtaradod { get; set; }
        public LogOnPersonel Ktaradod { get; set; }

        /// <summary>The entry's time as HH:mm; a missing punch reads 00:00.</summary>
        public string VTime => $"{Vtaradod.DateTimeLogM:HH:mm}";
        public string KTime => $"{Ktaradod.DateTimeLogM:HH:mm}";

        /// <summary>A pair one of whose punches was typed in rather than read from a device.</summary>
        public bool IsTaradodVirtual =>
            Vtaradod.IsVirtual == SavedTaradodEnumType.Virtual || Ktaradod.IsVirtual == SavedTaradodEnumType.Virtual;

        /// <summary>A pair whose exit falls on a day after the pair's own, a shift that runs past midnight.</summary>
        public bool IsEnteghaliTaradod => Ktaradod.DateTimeLogM.Date > DateM.Date && Ktaradod.DateTimeLogM != default;

        /// <summary>
        /// The minutes of this pair that fall in the lunch window, given as minutes of the day; an exit
        /// on the next day counts from the end of this one.
        /// </summary>
        public int GetLunchMinutes(short lunchStartMinutes, short lunchEndMinutes)
        {
            var entry = (int)Vtaradod.DateTimeLogM.TimeOfDay.TotalMinutes;
            var exit = (int)(Ktaradod.DateTimeLogM - Vtaradod.DateTimeLogM.Date).TotalMinutes;
            return Math.Max(0, Math.Min(exit, lunchEndMinutes) - Math.Max(entry, lunchStartMinutes));
        }
    }
}
