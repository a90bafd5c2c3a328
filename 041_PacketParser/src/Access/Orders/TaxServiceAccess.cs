/*
 * Holds five on/off switches, each carrying a PersianName label and starting out true.
 */
using System.ComponentModel;
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Access.Orders
{
    public class TaxServiceAccess
    {
        /// <summary>
        /// DefaultValue(true) only records the default as metadata; the = true initializer is what
        /// actually sets it, so keep the two in step.
        /// </summary>
        [PersianName("ارسال صورت حساب اصلی فروش")]
        [DefaultValue(true)]
        public bool SendSellSubject { get; set; } = true;

        [PersianName("ارسال صورت حساب اصلاحی")]
        [DefaultValue(true)]
        public bool SendEditSubject { get; set; } = true;

        [PersianName("ارسال صورت حساب ابطالی")]
        [DefaultValue(true)]
        public bool SendDeleteSubject { get; set; } = true;

        [PersianName("ارسال صورت حساب مرجوعی")]
        [DefaultValue(true)]
        public bool SendBackSellSubject { get; set; } = true;

        [PersianName("گزارش گیری ارسال")]
        [DefaultValue(true)]
        public bool ShowReport { get; set; } = true;
    }
}
