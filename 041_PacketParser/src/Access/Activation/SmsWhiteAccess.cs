/*
 * Holds six boolean permission flags for service-line actions (create, edit, delete, manage,
 * extend, disable). Every flag starts true and carries a PersianName display label.
 */
using PacketParser.Access.Activation;
using System.ComponentModel;
namespace PacketParser.Access.Activation
{
    /// <summary>
    /// DefaultValue(true) only reports a default to reflection-based tools, while the "= true"
    /// initializers set the actual value of a new instance, so change both together.
    /// </summary>
    public class SmsWhiteAccess 
    {

        [PersianNameAttribute.PersianName("ایجاد خط خدماتی کاربران")]
        [DefaultValue(true)]
        public bool SmsWhiteCreate { get; set; } = true;

        [PersianNameAttribute.PersianName("ویرایش خط خدماتی کاربران")]
        [DefaultValue(true)]
        public bool SmsWhiteEdit { get; set; } = true;

        [PersianNameAttribute.PersianName("حذف خط خدماتی کاربران")]
        [DefaultValue(true)]
        public bool SmsWhiteDelete { get; set; } = true;

        [PersianNameAttribute.PersianName("مدیریت خط خدماتی کاربران")]
        [DefaultValue(true)]
        public bool SmsWhiteManagment { get; set; } = true;

        [PersianNameAttribute.PersianName("تمدید خط خدماتی کاربران")]
        [DefaultValue(true)]
        public bool SmsWhiteExtension { get; set; } = true;

        [PersianNameAttribute.PersianName("غیر فعال کردن خط خدماتی کاربران")]
        [DefaultValue(true)]
        public bool SmsWhiteDisabled { get; set; } = true;
    }
}
