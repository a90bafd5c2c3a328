/*
 * Flags for agreed deductions: the main table plus insert, delete and update. All four start true,
 * and SetAccessLevels clears them together for Level4 and every level with a smaller value, so
 * only levels above Level4 keep them.
 */
using PacketParser.Entities.Attendance;
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Attendance.Access
{
    public class AgreedDeduction
    {


        [PersianName("جدول کسورات توافقی")]
        [System.ComponentModel.DefaultValue(true)]
        public bool AgreedDeductionMain { get; set; } = true;
        [PersianName("ایجاد کسورات توافقی")]
        [System.ComponentModel.DefaultValue(true)]
        public bool AgreedDeductionInsert { get; set; } = true;
        [PersianName("حذف کسورات توافقی")]
        [System.ComponentModel.DefaultValue(true)]
        public bool AgreedDeductionDelete { get; set; } = true;
        [PersianName("ویرایش کسورات توافقی")]
        [System.ComponentModel.DefaultValue(true)]
        public bool AgreedDeductionUpdate { get; set; } = true;

    }
}
