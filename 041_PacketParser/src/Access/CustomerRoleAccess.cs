/*
 * Permission switches for the role list and its insert, update and delete actions, each starting
 * true so a new instance allows all four.
 */
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;

namespace PacketParser.Access
{
    public class CustomerRoleAccess
    {
        /// <summary>
        /// Carries no DefaultValue attribute, unlike the three flags below; only its initializer
        /// makes it true.
        /// </summary>
        [PersianName("مشاهده لیست نقش های اشخاص")]
        public bool Role_ShowForm { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("تعریف نقش جدید")]
        public bool Role_Insert { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("ویرایش نقش")]
        public bool Role_Update { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("حذف نقش")]
        public bool Role_Delete { get; set; } = true;
    }
}
