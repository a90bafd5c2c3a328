using System.Drawing;

namespace TimeAttendanceDAL.Settings
{
    public partial class TimeAttendanceSettings
    {
        /// <summary>
        /// The font of the windows' grids and lists, chosen in the settings window (FrmSetting) and kept with the
        /// other settings; null until chosen, so a control keeps its own font.
        /// </summary>
        public Font FontProgram { get; set; }
    }
}
