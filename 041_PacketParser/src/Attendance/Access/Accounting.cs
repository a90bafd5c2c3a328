/*
 * Permission flags for the Accounting feature group: a main flag plus insert, delete, update,
 * display, report, print and move. Every flag starts true, with a matching DefaultValue(true).
 * SetAccessLevels clears only AccountingMain, for Level3 and every level with a smaller enum
 * value. ApllyAndTwoClass ANDs all eight flags with the singleton's.
 */
using PacketParser.Entities.Attendance;
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Attendance.Access
{
    public class Accounting
    {
        /// <summary>
        /// The label below is what GetDescription returns for the path "Accounting.AccountingMain".
        /// </summary>
        [PersianName("مشاهد، صدور و اصلاح اسناد حسابداری")]
        [AttHelpURL("New_Item65.htm")]
        [System.ComponentModel.DefaultValue(true)]
        public bool AccountingMain { get; set; } = true;
        [PersianName("ایجاد سند حسابداری")]
        [System.ComponentModel.DefaultValue(true)]
        public bool AccountingInsert { get; set; } = true;
        [PersianName("حذف سند حسابداری")]
        [System.ComponentModel.DefaultValue(true)]
        public bool AccountingDelete { get; set; } = true;
        [PersianName("ویرایش سند حسابداری")]
        [System.ComponentModel.DefaultValue(true)]
        public bool AccountingUpdate { get; set; } = true;
        [PersianName("نمایش سند حسابداری")]
        [System.ComponentModel.DefaultValue(true)]
        public bool AccountingDisplay { get; set; } = true;
        [PersianName("گزارش سند حسابداری")]
        [System.ComponentModel.DefaultValue(true)]
        public bool AccountingReport { get; set; } = true;
        [PersianName("چاپ سند حسابداری")]
        [System.ComponentModel.DefaultValue(true)]
        public bool AccountingPrint { get; set; } = true;
        [PersianName("انتقال سند به حسابداری")]
        [System.ComponentModel.DefaultValue(true)]
        public bool AccountingMove { get; set; } = true;

    }
}
