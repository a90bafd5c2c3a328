/*
 * Holds the attendance-record permissions as one bool per screen or action, each labelled through
 * PersianName with the text shown for it. Every flag is set true by its initializer, and
 * DefaultValue(true) repeats that value for designers and serializers. DefaultValue does not set
 * the property itself, so the two must be changed together.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Attendance.Access
{
    /// <summary>
    /// Attendance record permissions; AccessLevelClass clears them by licence tier, and every
    /// flag starts true.
    /// </summary>
    public class Taradod
    {
        /// <summary>
        /// The entry for the attendance section as a whole; the flags below cover inserting,
        /// editing and deleting records, reading data from the device, the work kinds (mission,
        /// holiday, night, shift) and the reports.
        /// </summary>
        [PersianName("تردد کارکنان")]
        [System.ComponentModel.DefaultValue(true)]
        public bool TaradodMain { get; set; } = true;
        [PersianName("ثبت تردد")]
        [System.ComponentModel.DefaultValue(true)]
        public bool TaradodInsert { get; set; } = true;
        [PersianName("ثبت تردد جدید")]
        [System.ComponentModel.DefaultValue(true)]
        public bool TaradodSaveNewTaradod { get; set; } = true;
        [PersianName("ویرایش تردد")]
        [System.ComponentModel.DefaultValue(true)]
        public bool TaradodUpdate { get; set; } = true;
        [PersianName("حذف تردد")]
        [System.ComponentModel.DefaultValue(true)]
        public bool TaradodDelete { get; set; } = true;
        [PersianName("دریافت اطلاعات از دستگاه")]
        [System.ComponentModel.DefaultValue(true)]
        public bool TaradodReciveData { get; set; } = true;
        [PersianName("مدیریت ویرایش ترددها")]
        [System.ComponentModel.DefaultValue(true)]
        public bool TaradodEditManagement { get; set; } = true;
        [PersianName("کلیدهای عملیاتی")]
        [System.ComponentModel.DefaultValue(true)]
        public bool TaradodFunctionKeys { get; set; } = true;
        [PersianName("ماموریت روزانه")]
        [System.ComponentModel.DefaultValue(true)]
        public bool TaradodMissionDaily { get; set; } = true;
        [PersianName("تعطیل کاری")]
        [System.ComponentModel.DefaultValue(true)]
        public bool TaradodWorkHoliday { get; set; } = true;
        [PersianName("شب کاری")]
        [System.ComponentModel.DefaultValue(true)]
        public bool TaradodWorkNight { get; set; } = true;
        [PersianName("نوبت کاری")]
        [System.ComponentModel.DefaultValue(true)]
        public bool TaradodWorkShift { get; set; } = true;
        [PersianName("گزارش تردد کارکنان")]
        [System.ComponentModel.DefaultValue(true)]
        public bool TaradodReportTaradodPersonnel { get; set; } = true;
        [PersianName("گزارش تردد کارکنان در یک روز")]
        [System.ComponentModel.DefaultValue(true)]
        public bool TaradodReportTaradodPersonnelOnADay { get; set; } = true;
        [PersianName("گزارش آمار کارکنان")]
        [System.ComponentModel.DefaultValue(true)]
        public bool TaradodReportAmarPersonnel { get; set; } = true;
        /// <summary>
        /// The only flag here without the Taradod prefix, so a search by that prefix misses it.
        /// </summary>
        [PersianName("گزارش تردد همه کارکنان")]
        [System.ComponentModel.DefaultValue(true)]
        public bool RptTaradodAllPersonnel { get; set; } = true;
    }
}
