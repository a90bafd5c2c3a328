/*
 * Holds the WordPress site level, which starts at Level1, and an extra disk space amount stored as
 * a short that starts at 0. Both are value types, so Clone's MemberwiseClone gives an independent
 * copy.
 */
using static PacketParser.PersianNameAttribute;

using System.ComponentModel;

namespace PacketParser.Entities.Accounting
{
    public class WordPressSetting
    {
        [PersianName("سایت وردپرسی")]
        [DefaultValue(EnSiteWordPressType.Level1)]
        public EnSiteWordPressType SiteWordPressType { get; set; } = EnSiteWordPressType.Level1;

        [PersianName("حجم دیسک مازاد ورد پرس")]
        public short WpExcessDiskSpace { get; set; }

        public WordPressSetting Clone()
        {
            return (WordPressSetting)this.MemberwiseClone();
        }
    }
}
