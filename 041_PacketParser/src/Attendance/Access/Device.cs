/*
 * Device flags plus a count-based license check; SetAccessLevels clears none of the four flags.
 */
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Attendance.Access
{
    public class Device
    {
       
        /// <summary>
        /// Caps the count by tier: Level2 and below allow at most 1, Level3 at most 2, and Level4
        /// at most 3. Levels above Level4 are unlimited. Example: Level4 with count 4 skips the
        /// first two tests and 4 &gt; 3 returns false, while count 3 returns true.
        /// </summary>
        public bool CanInsert(AccessLevelClass pAccessLevel, int count)
        {
            var rt = true;
            if (pAccessLevel.LevelHozor <= Level_Hozor.Level2 && count > 1)
            {
                rt = false;
            }
            else if (pAccessLevel.LevelHozor == Level_Hozor.Level3 && count > 2)
            {
                rt = false;
            }
            else if(pAccessLevel.LevelHozor == Level_Hozor.Level4 && count > 3)
            {
                rt = false; 
            }
            
            return rt;
        }
        
        [PersianName("تعداد دستگاه های قابل تعریف")]
        [AttHelpURL("New_Item5.htm")]
        [System.ComponentModel.DefaultValue(true)]
        public bool DeviceMain { get; set; } = true;
        [PersianName("ایجاد اطلاعات یک دستگاه")]
        [System.ComponentModel.DefaultValue(true)]
        public bool DeviceInsert { get; set; } = true;
        [PersianName("حذف اطلاعات یک دستگاه")]
        [System.ComponentModel.DefaultValue(true)]
        public bool DeviceDelete { get; set; } = true;
        [PersianName("ویرایش اطلاعات یک دستگاه")]
        [System.ComponentModel.DefaultValue(true)]
        public bool DeviceUpdate { get; set; } = true;

    }
}
