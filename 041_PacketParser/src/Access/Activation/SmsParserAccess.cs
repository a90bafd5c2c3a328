/*
 * Permission flags for SMS parsing templates: create, edit, delete and manage, going by their
 * Persian labels. Each is true through initializer and DefaultValue. DepartmentAccessLevel holds
 * one as SmsParserAccess.
 */
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;

namespace PacketParser.Access.Activation
{
    public class SmsParserAccess
    {
        [PersianName("ایجاد قالب پیامکی")]
        [DefaultValue(true)]
        public bool SmsParserCreate { get; set; } = true;

        [PersianName("ویرایش قالب پیامکی")]
        [DefaultValue(true)]
        public bool SmsParserEdit { get; set; } = true;

        [PersianName("حذف قالب پیامکی")]
        [DefaultValue(true)]
        public bool SmsParserDelete { get; set; } = true;
        [PersianName("مدیریت قالب پیامکی")]
        [DefaultValue(true)]
        public bool SmsParserManagment { get; set; } = true;
    }
}
