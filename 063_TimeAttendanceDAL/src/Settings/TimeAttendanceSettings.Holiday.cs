namespace TimeAttendanceDAL.Settings
{
    public partial class TimeAttendanceSettings
    {
        /// <summary>The holiday list's colour of official holidays (ARGB); 0 until the user picks one.</summary>
        public int Rasmi { get; set; }

        /// <summary>The holiday list's colour of the other holidays (ARGB); 0 until the user picks one.</summary>
        public int GhRasmi { get; set; }
    }
}
