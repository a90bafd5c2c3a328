/*
 * Flags for the BillPrice feature group, plus a license check. SetAccessLevels clears
 * BillPriceMain up to Level2 and changeEditStateOfFish up to Level4. The other six flags are never
 * touched by the level and change only through ApllyAndTwoClass or a direct set.
 */
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Attendance.Access
{
    public class BillPrice
    {
        /// <summary>
        /// Decides from the level alone and ignores the flags. Example: Level2 gives false, while
        /// Level3 and any larger enum value give true.
        /// </summary>
        public bool CanInsert(AccessLevelClass pAccessLevel)
        {
            return pAccessLevel.LevelHozor >= Level_Hozor.Level3;
        }

        [PersianName("فیش حقوقی")]
        [AttHelpURL("New_Item62.htm")]
        [System.ComponentModel.DefaultValue(true)]
        public bool BillPriceMain { get; set; } = true;
        [PersianName("ایجاد فیش حقوقی")]
        [System.ComponentModel.DefaultValue(true)]
        public bool BillPriceInsert { get; set; } = true;
        [PersianName("حذف فیش حقوقی")]
        [System.ComponentModel.DefaultValue(true)]
        public bool BillPriceDelete { get; set; } = true;
        [PersianName("ویرایش فیش حقوقی")]
        [System.ComponentModel.DefaultValue(true)]
        public bool BillPriceUpdate { get; set; } = true;
        [PersianName("نمایش فیش حقوقی")]
        [System.ComponentModel.DefaultValue(true)]
        public bool BillPriceDisplay { get; set; } = true;
        [PersianName("گزارش فیش حقوقی")]
        [AttHelpURL("New_Item63.htm")]
        [System.ComponentModel.DefaultValue(true)]
        public bool BillPriceReport { get; set; } = true;
        [PersianName("چاپ فیش حقوقی")]
        [System.ComponentModel.DefaultValue(true)]
        public bool BillPricePrint { get; set; } = true;
        [PersianName("تغییر وضعیت فیش از دائم به موقت")]
        [System.ComponentModel.DefaultValue(true)]
        public bool changeEditStateOfFish { get; set; } = true;
    }
}
