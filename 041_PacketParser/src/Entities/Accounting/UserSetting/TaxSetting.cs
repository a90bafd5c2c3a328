/*
 * Holds the tax system level, starting at Level1. Clone's MemberwiseClone yields an independent
 * copy, since the class holds only that enum.
 */
using static PacketParser.PersianNameAttribute;

using System.ComponentModel;

namespace PacketParser.Entities.Accounting.UserSetting
{
    public class TaxSetting
    {
        [PersianName("سطح سامانه مودیان")]
        [DefaultValue(EnTax.Level1)]
        public EnTax TaxLevel { get; set; } = EnTax.Level1;

        public TaxSetting Clone()
        {
            return (TaxSetting)this.MemberwiseClone();
        }
    }
}
