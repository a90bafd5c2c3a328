/*
 * Holds the accounting portal level. It starts at Level1 through its initializer, and DefaultValue
 * records the same value as metadata. Clone uses MemberwiseClone, and because the only field is an
 * enum, the copy is fully independent.
 */
using static PacketParser.PersianNameAttribute;

using System.ComponentModel;

namespace PacketParser.Entities.Accounting.UserSetting
{
    public class AccountingPortalSetting
    {
        [PersianName("سطح پورتال حیابداری")]
        [DefaultValue(EnAccountingPortalType.Level1)]
        public EnAccountingPortalType AccountingPortalType { get; set; } = EnAccountingPortalType.Level1;
        public AccountingPortalSetting Clone()
        {
            return (AccountingPortalSetting)this.MemberwiseClone();
        }
    }
}
