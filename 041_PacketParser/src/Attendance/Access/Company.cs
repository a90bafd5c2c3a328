/*
 * Company flags plus a count-based license check. None of the four flags is cleared by
 * SetAccessLevels; the license limit lives only in CanInsert.
 */
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Attendance.Access
{
    public class Company
    {

        /// <summary>
        /// Tests the count passed in against one tier: Level2 and below allow at most 1, Level3 at
        /// most 2, and Level4 at most 5. Any level with a larger value than Level4 matches no
        /// branch and has no limit.
        /// </summary>
        public bool CanInsert(AccessLevelClass pAccessLevel, int count)
        {
            var rt = true;
            // Example: Level3 with count 3 fails this test because it is not <= Level2, then 3 > 2
            // sets false. With count 2, the result is true.
            if (pAccessLevel.LevelHozor <= Level_Hozor.Level2 && count > 1)
            {
                rt = false;
            }
            else if (pAccessLevel.LevelHozor == Level_Hozor.Level3 && count > 2)
            {
                rt = false;
            }
            else if(pAccessLevel.LevelHozor == Level_Hozor.Level4&& count > 5)
            {
                rt = false; 
            }
            return rt;
        }
        [AttHelpURL("New_Item6.htm")]
        [PersianName("شرکت")]
        [System.ComponentModel.DefaultValue(true)]
        public bool CompanyMain { get; set; } = true;
        [PersianName("ایجاد اطلاعات یک شرکت")]
        [System.ComponentModel.DefaultValue(true)]
        public bool CompanyInsert { get; set; } = true;
        [PersianName("حذف اطلاعات یک شرکت")]
        [System.ComponentModel.DefaultValue(true)]
        public bool CompanyDelete { get; set; } = true;
        [PersianName("ویرایش اطلاعات یک شرکت")]
        [System.ComponentModel.DefaultValue(true)]
        public bool CompanyUpdate { get; set; } = true;

    }
}
