/*
 * Permission switches for bank fee entries: viewing the list, add, edit and delete, each starting
 * true.
 */
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;

namespace PacketParser.Access
{
    public class WageAccess
    {
        /// <summary>
        /// Lacks the DefaultValue attribute that the other three carry.
        /// </summary>
        [PersianName("مشاهده لیست کارمزدهای بانکی")]
        public bool Wage_ShowForm { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("تعریف کارمزد جدید")]
        public bool Wage_Insert { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("ویرایش کارمزد")]
        public bool Wage_Update { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("حذف کارمزد")]
        public bool Wage_Delete { get; set; } = true;
    }
}
