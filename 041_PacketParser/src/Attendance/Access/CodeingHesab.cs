/*
 * Four flags, main plus insert, update and delete, all starting true. SetAccessLevels names none
 * of them, so the license level never clears them. Only ApllyAndTwoClass, ANDing against the
 * singleton, or a direct set can turn them off.
 */
using PacketParser.Entities.Attendance;
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Attendance.Access
{
    public class CodeingHesab
    {

        [AttHelpURL("New_Item41.htm")]
        [PersianName("کدینگ حسابها")]
        [System.ComponentModel.DefaultValue(true)]
        public bool CodeingHesabMain { get; set; } = true;
        [PersianName("اضافه کردن کدینگ حسابها")]
        [System.ComponentModel.DefaultValue(true)]
        public bool CodeingHesabInsert { get; set; } = true;
        [PersianName("ویرایش کدینگ حسابها")]
        [System.ComponentModel.DefaultValue(true)]
        public bool CodeingHesabUpdate { get; set; } = true;
        [PersianName("حذف از کدینگ حسابها")]
        [System.ComponentModel.DefaultValue(true)]
        public bool CodeingHesabDelete { get; set; } = true;

    }
}
