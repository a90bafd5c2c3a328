using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities.Attendance
{
    /// <summary>
    /// Actions of the AttendanceLogOnAdmin packets (see WebAttendanceLogOnAdmin).
    /// </summary>
    public enum AttendanceLogOnAdminActions
    {
        [PersianName("نامشخص")]
        Unknown,
        [PersianName("ارسال عملیات مدیریتی")]
        ReadResponse
    }
}
