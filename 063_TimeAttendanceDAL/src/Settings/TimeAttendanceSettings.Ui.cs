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

        /// <summary>
        /// The extra pay, in percent above the hour's price, of overtime, of Friday work and of holiday work; the
        /// settings window sets them and the contract windows price a contract's hours by them.
        /// </summary>
        public int ZaribEzafeDay { get; set; }

        public int ZaribFriday { get; set; }

        public int ZaribTatil { get; set; }
    }
}
