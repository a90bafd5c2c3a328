/*
 * Holds eight boolean permission flags. Four cover versions (create, edit, delete, manage), one
 * covers seeing customers and three cover reports (add, edit, delete). Each starts true and
 * carries a PersianName label.
 */
using PacketParser.Access.Activation;
using System.ComponentModel;
namespace PacketParser.Access.Activation
{
    public class VersionAccess 
    {



        /// <summary>
        /// A new instance grants every permission, so a restricted profile has to set flags to
        /// false explicitly; nothing in this class narrows them.
        /// </summary>
        [PersianNameAttribute.PersianName("ایجاد نسخه")]
        [DefaultValue(true)]
        public bool VersionCreate { get; set; } = true;

        [PersianNameAttribute.PersianName("ویرایش نسخه")]
        [DefaultValue(true)]
        public bool VersionEdit { get; set; } = true;

        [PersianNameAttribute.PersianName("حذف نسخه")]
        [DefaultValue(true)]
        public bool VersionDelete { get; set; } = true;

        [PersianNameAttribute.PersianName("مدیریت نسخه")]
        [DefaultValue(true)]
        public bool VersionManagment { get; set; } = true;

        [PersianNameAttribute.PersianName("نمایش مشتریان")]
        [DefaultValue(true)]
        public bool VersionCustomerSee { get; set; } = true;

        [PersianNameAttribute.PersianName("اضافه گزارش")]
        [DefaultValue(true)]
        public bool VersionReportAdd { get; set; } = true;

        [PersianNameAttribute.PersianName("ویرایش گزارش")]
        [DefaultValue(true)]
        public bool VersionReportEdit { get; set; } = true;

        [PersianNameAttribute.PersianName("حذف گزارش")]
        [DefaultValue(true)]
        public bool VersionReportDelet { get; set; } = true;
    }
}
