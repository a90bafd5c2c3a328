/*
 * Permission switches for product groups: viewing the list, add, edit, delete, viewing deleted
 * groups and reactivating them, all starting true.
 */
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;

namespace PacketParser.Access
{
    public class ProductGroupAccess
    {
        /// <summary>
        /// Has no DefaultValue attribute, unlike the five flags after it; only the initializer sets
        /// it true.
        /// </summary>
        [PersianName("مشاهده لیست گروه های کالا")]
        public bool Role_ShowForm { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("تعریف گروه جدید")]
        public bool Role_Insert { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("ویرایش گروه")]
        public bool Role_Update { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("حذف گروه")]
        public bool Role_Delete { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("مشاهده گروه های حذف شده")]
        public bool Role_ShowDeleted { get; set; } = true;
        /// <summary>
        /// Reactivation is a flag of its own, separate from Role_ShowDeleted, so either can be
        /// granted without the other.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("فعال کردن گروه های حذف شده")]
        public bool Role_Active { get; set; } = true;
    }
}
