/*
 * Lists attendance department sync actions, each tagged with a Persian display name through
 * PersianName.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities.Attendance
{
    public enum AttDepartmentActions
    {
        [PersianName("نامشخص")]
        Unknown,
        [PersianName("درخواست ذخیره")]
        SaveRequest,
        [PersianName("پاسخ به درخواست ذخیره")]
        SaveResponse,
        [PersianName("درخواست خواندن")]
        ReadRequest =5,
        [PersianName("سینک")]
        ReadResponse,
        [PersianName("ریست")]
        Reset,
        [PersianName("درخواست حذف")]
        DeleteRequest
    }
}
