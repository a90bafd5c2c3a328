using System.Drawing;

namespace TimeAttendanceDAL.Settings
{
    public partial class TimeAttendanceSettings
    {
        /// <summary>The program's font (FontProgram of the settings read last), set by the main window as it loads.</summary>
        public static Font appFont { get; set; }
    }
}
