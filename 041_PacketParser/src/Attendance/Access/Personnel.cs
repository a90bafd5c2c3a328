/*
 * Personnel flags plus two license checks that read LevelHozor rather than the flags.
 * SetAccessLevels clears only PersonnelGroup, and only for Level1 and Free, so the other flags are
 * left to ApllyAndTwoClass or a direct set.
 */
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Attendance.Access
{
    public class Personnel
    {
        /// <summary>
        /// Caps the count by tier: Level1 and any smaller level allow at most 5, Level2 at most 20,
        /// and Level3 at most 50. Level4 and anything above match no branch and are unlimited.
        /// Example: Level2 with count 21 returns false, while count 20 returns true.
        /// </summary>
        public bool CanInsert(AccessLevelClass pAccessLevel, int count)
        {
            var rt = true;
            if (pAccessLevel.LevelHozor <= Level_Hozor.Level1 && count > 5)
            {
                rt = false;
            }
            else if (pAccessLevel.LevelHozor == Level_Hozor.Level2 && count > 20)
            {
                rt = false;
            }
            else if (pAccessLevel.LevelHozor == Level_Hozor.Level3 && count > 50)
            {
                rt = false;
            }
            return rt;
        }

        /// <summary>
        /// Ignores count; the level alone decides. It returns true for Level2 and any larger enum
        /// value and false below that.
        /// </summary>
        public bool CanInsertPersonGroup(AccessLevelClass pAccessLevel, int count)
        {

            return pAccessLevel.LevelHozor >= Level_Hozor.Level2;

        }
        [AttHelpURL("New_Item38.htm")]
        [PersianName("کارمندان")]
        [System.ComponentModel.DefaultValue(true)]
        public bool PersonnelMain { get; set; } = true;
        [PersianName("ایجاد اطلاعات یک کارمند")]
        [System.ComponentModel.DefaultValue(true)]
        public bool PersonnelInsert { get; set; } = true;
        [PersianName("حذف اطلاعات یک کارمند")]
        [System.ComponentModel.DefaultValue(true)]
        public bool PersonnelDelete { get; set; } = true;
        [PersianName("ویرایش اطلاعات یک کارمند")]
        [System.ComponentModel.DefaultValue(true)]
        public bool PersonnelUpdate { get; set; } = true;
        [PersianName("چاپ اطلاعات یک کارمند")]
        [System.ComponentModel.DefaultValue(true)]
        public bool PersonnelPrint { get; set; } = true;

        [AttHelpURL("New_Item39.htm")]
        [PersianName("افزودن یا ویرایش کد سخت افزاری")]
        [System.ComponentModel.DefaultValue(true)]
        public bool PersonnelHardWareCodeCust { get; set; } = true;
        [PersianName("خواندن اطلاعات اثر انگشت")]
        [System.ComponentModel.DefaultValue(true)]
        public bool PersonnelSaveEnrollData { get; set; } = true;
        [PersianName("اطلاعات گروه کارکنان")]
        [System.ComponentModel.DefaultValue(true)]
        public bool PersonnelGroup { get; set; } = true;



    }
}
