/*
 * Holds four boolean permission flags for department users: create, edit, edit expiry date and
 * delete. Each is true by default, through both its initializer and its DefaultValue attribute,
 * and is labelled by PersianName.
 */
using PacketParser.Access.Activation;
using System.ComponentModel;
namespace PacketParser.Access.Activation
{
    public class UserAccess 
    {


        [PersianNameAttribute.PersianName("ایجاد کاربر دپارتمان")]
        [DefaultValue(true)]
        public bool DepartmentCreate { get; set; } = true;

        [PersianNameAttribute.PersianName("ویرایش کاربر دپارتمان")]
        [DefaultValue(true)]
        public bool DepartmentEdit { get; set; } = true;

        [PersianNameAttribute.PersianName("ویرایش تاریخ انقضا کاربر دپارتمان")]
        [DefaultValue(true)]
        public bool DepartmentExpireDateEdit { get; set; } = true;

        [PersianNameAttribute.PersianName("حذف کاربر دپارتمان")]
        [DefaultValue(true)]
        public bool DepartmentDelete { get; set; } = true;
    }
}
