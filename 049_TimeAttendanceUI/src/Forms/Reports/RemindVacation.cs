namespace TimeAttendanceUI.Forms.Reports
{
    /// <summary>
    /// One person's leave balance on the leave report (RptVacations): the report's second list, one row per person,
    /// beside the leave rows.
    /// </summary>
    public class RemindVacation
    {
        public int personId { get; set; }

        /// <summary>The leave left to the person, in days, rounded to two places.</summary>
        public double remindVacation { get; set; }

        /// <summary>One day of leave by the person's contract, as time.</summary>
        public string VacationTime1Day { get; set; }
    }
}
