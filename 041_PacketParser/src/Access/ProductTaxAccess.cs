/*
 * Product tax permissions for viewing the list, adding, deleting and editing tax entries, per the
 * Persian labels. Each boolean starts true, and its DefaultValue attribute repeats that value.
 */
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;

namespace PacketParser.Access
{
    public class ProductTaxAccess
    {
        [DefaultValue(true)]
        [PersianName("مشاهده لیست مالیات کالاها")]
        public bool ShowForm { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("افزودن مالیات کالا جدید")]
        public bool Insert { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("حذف مالیات کالا موجود")]
        public bool Delete { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("ویرایش مالیات کالا موجود")]
        public bool Update { get; set; } = true;
    }
}
