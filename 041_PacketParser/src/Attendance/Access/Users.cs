using PacketParser.Entities;
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Attendance.Access
{
    /// <summary>
    /// User permissions plus a user-count limit per tier. UsersReportLogs is cleared for tiers up
    /// to Level1 and UsersAccessLevel for tiers up to Level3.
    /// </summary>
    public class Users
    {
        /// <summary>
        /// Limits: up to Level1 at most 1, Level2 at most 3, Level3 at most 5; Level4 and above are
        /// unlimited.
        /// </summary>
        public bool CanInsert(AccessLevelClass pAccessLevel, int count)
        {
            var rt = true;
            if (pAccessLevel.LevelHozor <= Level_Hozor.Level1 && count > 1)
            {
                rt = false;
            }
            else if (pAccessLevel.LevelHozor == Level_Hozor.Level2 && count > 3)
            {
                rt = false;
            }
            else if (pAccessLevel.LevelHozor == Level_Hozor.Level3 && count > 5)
            {
                rt = false;
            }
            return rt;
        }

        [PersianName("کاربران")]
        [System.ComponentModel.DefaultValue(true)]
        public bool UsersMain { get; set; } = true;
        [PersianName("ایجاد کاربر")]
        [System.ComponentModel.DefaultValue(true)]
        public bool UsersInsert { get; set; } = true;
        [PersianName("حذف کاربر")]
        [System.ComponentModel.DefaultValue(true)]
        public bool UsersDelete { get; set; } = true;
        [PersianName("ویرایش کاربر")]
        [System.ComponentModel.DefaultValue(true)]
        public bool UsersUpdate { get; set; } = true;
        [PersianName("سطح دسترسی کاربران")]
        [System.ComponentModel.DefaultValue(true)]
        public bool UsersAccessLevel { get; set; } = true;
        [PersianName("گزارش عملکرد کاربران")]
        [System.ComponentModel.DefaultValue(true)]
        public bool UsersReportLogs { get; set; } = true;
    }
}
