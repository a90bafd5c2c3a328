using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities.Attendance
{
    /// <summary>
    /// Actions of the AttendanceLogOnPersonel packets (see WebAttendanceLogOnPerson).
    /// </summary>
    public enum AttendanceLogOnPersonActions
    {
        [PersianName("نامشخص")]
        Unknown,
        [PersianName("ارسال ترددها")]
        ReadResponse
    }
}
