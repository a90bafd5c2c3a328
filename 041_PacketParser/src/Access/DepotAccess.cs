/*
 * Holds the four warehouse permission switches: view, add, delete and edit. Each starts true
 * through its initializer, with DefaultValue(true) describing that same value, so a
 * default-constructed object allows all of them.
 */
using System.ComponentModel;

namespace PacketParser.Access
{
    public class DepotAccess
    {

        #region Depot
        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("مشاهده لیست انبارها")]
        public bool Depot_See { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("افزودن انبار جدید")]
        public bool Depot_Insert { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("حذف انبارهای موجود")]
        public bool Depot_Delete { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("ویرایش انبارهای موجود")]
        public bool Depot_Update { get; set; } = true;

        #endregion
    }
}
