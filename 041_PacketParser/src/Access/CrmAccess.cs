using System.ComponentModel;

namespace PacketParser.Access
{
    /// <summary>
    /// Switches of the CRM menus (calling lines, call log, support tickets), read by the edition
    /// access sets of AccountingDal (015); like every other switch they default to true.
    /// </summary>
    public class CrmAccess
    {
        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("مدیریت خطوط")]
        public bool Crm_LineMangment { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("گزارش تماس ها")]
        public bool Crm_CallLog { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("پشتیبانی")]
        public bool Crm_Support { get; set; } = true;
    }
}
