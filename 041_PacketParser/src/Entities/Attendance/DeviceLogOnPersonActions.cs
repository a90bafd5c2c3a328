/*
 * Lists actions for attendance device log records, with the same numbering and Persian display
 * names as AttDepartmentActions.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities.Attendance
{
    public enum DeviceLogOnPersonActions
    {
        [PersianName("نامشخص")]
        Unknown,
        [PersianName("درخواست ذخیره")]
        SaveRequest,
        [PersianName("پاسخ به درخواست ذخیره")]
        SaveResponse,
        /// <summary>
        /// Members before this take 0 to 2; after it, ReadResponse is 6, Reset 7 and DeleteRequest
        /// 8.
        /// </summary>
        [PersianName("درخواست خواندن")]
        ReadRequest = 5,
        [PersianName("سینک")]
        ReadResponse,
        [PersianName("ریست")]
        Reset,
        [PersianName("درخواست حذف")]
        DeleteRequest
    }
}
