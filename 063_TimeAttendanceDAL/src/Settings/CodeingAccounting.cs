using System;

namespace TimeAttendanceDAL.Settings
{
    /// <summary>The settings of how attendance is counted and booked (TimeAttendanceSettings.CodeingAccounting).</summary>
    [Serializable]
    public partial class CodeingAccounting
    {
        /// <summary>Work on an official holiday without a shift counts (as presence, or overtime on a Friday).</summary>
        public bool IsCalcHoliday { get; set; }
    }
}
