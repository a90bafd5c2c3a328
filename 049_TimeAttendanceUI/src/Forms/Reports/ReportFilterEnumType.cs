using System;

namespace TimeAttendanceUI.Forms.Reports
{
    /// <summary>
    /// The report that the main window's report filter (FrmFilter) serves: on its OK the filter opens that report
    /// with what was chosen. Person, joined to another (the contract copy), asks the filter for the persons.
    /// </summary>
    [Flags]
    public enum ReportFilterEnumType
    {
        None = 0,
        FunctionalDaily = 1 << 0,
        FunctionalDaily_WithSchedule = 1 << 1,
        FunctionalDetail = 1 << 2,
        FunctionalCalc = 1 << 3,
        HappeningsToday = 1 << 4,
        TodayAttendances = 1 << 5,
        InDayLeaves = 1 << 6,
        LogUser = 1 << 7,
        TajmiiReport = 1 << 8,
        ProgrammableShift = 1 << 9,
        Gharardad = 1 << 10,
        Attendance_Sport = 1 << 11,
        AttendancReviewReport = 1 << 12,
        Attendance_OneDay = 1 << 13,
        Attendance_OneMounth = 1 << 14,
        AbsenceRoozane = 1 << 15,
        AbsenceSaati = 1 << 16,
        Absence = 1 << 17,
        Bime = 1 << 18,
        Taradod = 1 << 19,
        CopyGhararad = 1 << 20,
        Person = 1 << 21,
    }
}
