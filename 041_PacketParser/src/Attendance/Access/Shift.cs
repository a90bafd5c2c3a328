/*
 * Shift permission flags plus two license checks that read LevelHozor and ignore the flag values.
 * SetAccessLevels clears ShiftPackage up to Level2, ShiftAdvance up to Level3, and ShiftCircle and
 * ShiftProgrammable up to Level4. ShiftMain, ShiftInsert, ShiftDelete, ShiftUpdate, ShiftNormal,
 * ShiftShenavar and ShiftCirclePage2 are not tied to the level.
 */
using PacketParser.Entities.Attendance;
using PacketParser.Entities;
using static PacketParser.PersianNameAttribute;
using System;

namespace PacketParser.Attendance.Access
{
    public class Shift
    {
        /// <summary>
        /// Returns whether the count passed in fits the level's limit. Level1 and any smaller level
        /// allow one. Otherwise the switch sets the limit: Level2 at most 2, Level3 at most 5, and
        /// Level4 at most 10.
        /// </summary>
        public bool CanInsert(AccessLevelClass pAccessLevel, int count)
        {
            var rt = true;
            try
            {
                // Level1 with count 1 fails this test, reaches the switch, matches no case and
                // stays true; any level above Level4 also stays true.
                if (pAccessLevel.LevelHozor <= Level_Hozor.Level1 && count > 1)
                {
                    rt = false;
                }
                else
                {
                    // Example: Level3 with count 6 skips the first test, and the Level3 case
                    // evaluates 6 <= 5, so rt becomes false.
                    switch (pAccessLevel.LevelHozor)
                    {
                        case Level_Hozor.Level2:
                            rt = count <= 2;
                            break;
                        case Level_Hozor.Level3:
                            rt = count <= 5;
                            break;
                        case Level_Hozor.Level4:
                            rt = count <= 10;
                            break;
                    }

                }
            }
            catch (Exception ex)
            {

                // The exception is logged and rt is returned as it stood; a failure before any
                // branch assigns it leaves it true.
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }

            return rt;
        }

        /// <summary>
        /// True only for levels with a larger enum value than Level2. This matches the Level2
        /// threshold at which SetAccessLevels clears ShiftPackage.
        /// </summary>
        public bool CanInsertPackage(AccessLevelClass pAccessLevel)
        {

            return pAccessLevel.LevelHozor > Level_Hozor.Level2;
        }
        [PersianName("شیفت ها")]
        [AttHelpURL("New_Item8.htm")]
        [System.ComponentModel.DefaultValue(true)]
        public bool ShiftMain { get; set; } = true;
        [PersianName("تعریف شیفت پیشرفته")]
        [System.ComponentModel.DefaultValue(true)]
        public bool ShiftAdvance { get; set; } = true;
        [PersianName("ایجاد شیفت جدید")]
        [AttHelpURL("rtretewtwe.htm")]
        [System.ComponentModel.DefaultValue(true)]
        public bool ShiftInsert { get; set; } = true;
        [PersianName("حذف یک شیفت")]
        [System.ComponentModel.DefaultValue(true)]
        public bool ShiftDelete { get; set; } = true;
        [PersianName("ویرایش یک شیفت")]
        [AttHelpURL("New_Item97.htm")]
        [System.ComponentModel.DefaultValue(true)]
        public bool ShiftUpdate { get; set; } = true;
        [PersianName("شیفت عادی")]
        [AttHelpURL("New_Item9.htm")]
        [System.ComponentModel.DefaultValue(true)]
        public bool ShiftNormal { get; set; } = true;
        [PersianName("شیفت شناور")]
        [AttHelpURL("New_Item13.htm")]
        [System.ComponentModel.DefaultValue(true)]
        public bool ShiftShenavar { get; set; } = true;
        [PersianName("شیفت چرخشی")]
        [AttHelpURL("New_Item27.htm")]
        [System.ComponentModel.DefaultValue(true)]
        public bool ShiftCircle { get; set; } = true;
        [PersianName("شیفت قابل برنامه ریزی")]
        [AttHelpURL("New_Item29.htm")]
        [System.ComponentModel.DefaultValue(true)]
        public bool ShiftProgrammable { get; set; } = true;
        [PersianName("شیفت چرخشی صفحه دوم")]
        [AttHelpURL("New_Item28.htm")]
        [System.ComponentModel.DefaultValue(true)]
        public bool ShiftCirclePage2 { get; set; } = true;
        /// <summary>
        /// Cleared by SetAccessLevels for Level2 and below, the same range for which
        /// CanInsertPackage returns false.
        /// </summary>
        [PersianName("پکیج ورزشی")]
        [AttHelpURL("New_Item8.htm")]
        [System.ComponentModel.DefaultValue(true)]
        public bool ShiftPackage { get; set; } = true;
    }
}
