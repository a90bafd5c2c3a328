using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities.Attendance
{
    /// <summary>
    /// Actions of the AttendanceLogOnAlarm packets (see WebAttendanceLogOnAlarm).
    /// </summary>
    public enum AttendanceLogOnAlarmActions
    {
        [PersianName("نامشخص")]
        Unknown,
        [PersianName("ارسال هشدارها")]
        ReadResponse
    }
}
