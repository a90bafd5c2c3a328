/*
 * Holds the backup service level. With no initializer, a new instance holds the enum's zero value,
 * since DefaultValue(None) is metadata only. Clone makes an independent shallow copy.
 */
using static PacketParser.PersianNameAttribute;

using System.ComponentModel;

namespace PacketParser.Entities.Accounting.UserSetting
{
    public class BKWebServiceSetting
    {

        [PersianName("سطح سرویس بکاپ")]
        [DefaultValue(EnBKWebService.None)]
        public EnBKWebService BKWebServiceLevel { get; set; }

        public BKWebServiceSetting Clone()
        {
            return (BKWebServiceSetting)this.MemberwiseClone();
        }
    }
}
