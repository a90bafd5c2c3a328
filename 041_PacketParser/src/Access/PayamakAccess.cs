/*
 * Holds seven SMS permission switches: the SMS section, adding a contact to the phone book, the
 * phone book itself, sending, and the reports of sent, in-progress and received messages. Each is
 * a bool auto-property initialized to true, with DefaultValue(true) and a Persian label, so a new
 * instance grants them all.
 */
using System.ComponentModel;

namespace PacketParser.Access
{
    public class PayamakAccess
    {

        #region Payamak

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("پیامک")]
        public bool Payamak_Payamak { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("افزودن مخاطب به دفترچه تلفن")]
        public bool Payamak_Mokhatab { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("دفترچه تلفن")]
        public bool Payamak_Daftarche { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("ارسال پیامک")]
        public bool Payamak_Send { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("گزارش پیامک های ارسال")]
        public bool Payamak_Ersali { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("گزارش پیامک های در حال ارسال")]
        public bool Payamak_DarErsal { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("لیست پیامک های دریافتی")]
        public bool Payamak_Daryafti { get; set; } = true;

        #endregion
    }
}
