using PacketParser.Entities;
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Attendance.Access
{
    /// <summary>
    /// Leave permissions; AccessLevelClass clears them by licence tier, and every flag starts
    /// true.
    /// </summary>
    public class Vacation
    {
        /// <summary>
        /// Holidays are defined from the tiers above Level1 and Free, the tiers whose VacationHolidays
        /// AccessLevelClass clears.
        /// </summary>
        public bool CanVacationHolidays(AccessLevelClass pAccessLevel)
        {
            return pAccessLevel.LevelHozor != Level_Hozor.Level1 && pAccessLevel.LevelHozor != Level_Hozor.Free;
        }

        [PersianName("صدور انواع مرخصی")]
        [System.ComponentModel.DefaultValue(true)]
        public bool VacationMain { get; set; } = true;
        [PersianName("ایجاد مرخصی")]
        [System.ComponentModel.DefaultValue(true)]
        public bool VacationInsert { get; set; } = true;
        [PersianName("ویرایش مرخصی")]
        [System.ComponentModel.DefaultValue(true)]
        public bool VacationUpdate { get; set; } = true;
        [PersianName("حذف مرخصی")]
        [System.ComponentModel.DefaultValue(true)]
        public bool VacationDelete { get; set; } = true;
        [PersianName("تعطیلات")]
        [System.ComponentModel.DefaultValue(true)]
        public bool VacationHolidays { get; set; } = true;
        [PersianName("مدیریت مرخصی")]
        [System.ComponentModel.DefaultValue(true)]
        public bool VacationManagement { get; set; } = true;
    }
}
