/*
 * Holds the cloud accounting API level, which starts at Level1 via its initializer. Clone's
 * MemberwiseClone copies only that enum value, so changing the copy leaves the original untouched.
 */
using static PacketParser.PersianNameAttribute;

using System.ComponentModel;

namespace PacketParser.Entities.Accounting.UserSetting
{
    public class RestApiAccountingSetting
    {
        [PersianName("خدمات APi ابری حسابداری")]
        [DefaultValue(EnRestApiAccountingType.Level1)]
        public EnRestApiAccountingType RestApiAccountingType { get; set; } = EnRestApiAccountingType.Level1;

        public RestApiAccountingSetting Clone()
        {
            return (RestApiAccountingSetting)this.MemberwiseClone();
        }
    }
}
