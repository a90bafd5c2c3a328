/*
 * File permissions for viewing the list, adding, deleting and editing, according to the Persian
 * labels. Each boolean starts true, and its DefaultValue attribute states the same value.
 */
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;

namespace PacketParser.Access
{
    public class FileInfoAccess
    {
        [DefaultValue(true)]
        [PersianName("مشاهده لیست فایل ها")]
        public bool ShowForm { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("افزودن فایل جدید")]
        public bool Insert { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("حذف فایل های موجود")]
        public bool Delete { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("ویرایش فایل های موجود")]
        public bool Update { get; set; } = true;
    }
}
