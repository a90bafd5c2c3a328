/*
 * Four in-app notification permission flags for create, edit, delete and manage, each with a
 * Persian label. Each is true through both its initializer and DefaultValue. DepartmentAccessLevel
 * holds one as InAppNotificationAccess.
 */
using PacketParser.Entities;
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;
using Newtonsoft.Json;

namespace PacketParser.Access.Activation
{
    public class InAppNotificationAccess
    {
        [PersianName("ایجاد اطلاعیه درون برنامه ای")]
        [DefaultValue(true)]
        public bool InAppNotificationCreate { get; set; } = true;

        [PersianName("ویرایش اطلاعیه درون برنامه ای")]
        [DefaultValue(true)]
        public bool InAppNotificationEdit { get; set; } = true;

        [PersianName("حذف اطلاعیه درون برنامه ای")]
        [DefaultValue(true)]
        public bool InAppNotificationDelete { get; set; } = true;

        [PersianName("مدیریت اطلاعیه درون برنامه ای")]
        [DefaultValue(true)]
        public bool InAppNotificationManagment { get; set; } = true;

    }
}
