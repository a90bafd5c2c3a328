/*
 * Permission switches, per their labels, for detail groups: view, add, delete, edit, seeing
 * deleted groups and reactivating them. Every flag starts true and each carries
 * DefaultValue(true).
 */
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;

namespace PacketParser.Access
{
    public class TafsilLevelAcess
    {
        [DefaultValue(true)]
        [PersianName("مشاهده گروه تفصیلی")]
        public bool TafsilLevel_See { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("افزودن  گروه تفصیلی")]
        public bool TafsilLevel_Insert { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("حذف  گروه تفصیلی")]
        public bool TafsilLevel_Delete { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("ویرایش  گروه تفصیلی")]
        public bool TafsilLevel_Upadte { get; set; } = true;

        /// <summary>
        /// These two keep the Role_ prefix rather than TafsilLevel_, so code that finds flags by
        /// name must use the names as written.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("مشاهده گروه های تفصیلی حذف شده")]
        public bool Role_ShowDeleted { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("فعال کردن گروه های تفصیلی حذف شده")]
        public bool Role_Active { get; set; } = true;
    }
}
