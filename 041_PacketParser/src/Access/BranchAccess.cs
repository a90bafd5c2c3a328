/*
 * Branch permissions as boolean flags for adding branches, listing them in a report, deleting them
 * and editing them, per their Persian labels. Each starts true through both its initializer and
 * DefaultValue.
 */
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;

namespace PacketParser.Access
{
    public class BranchAccess
    {
        [DefaultValue(true)]
        [PersianName("افزودن شعبه")]
        public bool Insert { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("گزارش لیست شعبه ها")]
        public bool Report { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("حذف شعبه")]
        public bool Delete { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("ویرایش شعبه")]
        public bool Edit { get; set; } = true;
    }
}
