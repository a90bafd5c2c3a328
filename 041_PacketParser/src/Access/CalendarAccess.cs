/*
 * Permission flags for calendar occasions, according to the Persian labels: viewing the list,
 * adding, deleting, editing and fetching them from the server. Each starts true, and its
 * DefaultValue attribute repeats that value so the two agree.
 */
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;

namespace PacketParser.Access
{
    public class CalendarAccess
    {
        [DefaultValue(true)]
        [PersianName("مشاهده لیست مناسبت ها")]
        public bool List { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("افزودن مناسبت جدید")]
        public bool Insert { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("حذف مناسبت های موجود")]
        public bool Delete { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("ویرایش مناسبت های موجود")]
        public bool Update { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("دریافت مناسبت ها از سرور")]
        public bool GetFromServer { get; set; } = true;
    }
}
