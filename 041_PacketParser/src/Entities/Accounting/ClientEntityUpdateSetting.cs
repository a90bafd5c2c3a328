/*
 * Holds eleven independent bool switches, one for each document kind: receipts, payments, and the
 * sale, purchase, return, pre-sale, pre-purchase, waste and deposit-in and deposit-out invoices.
 * Each switch is a plain auto-property, so a new instance starts with every switch false.
 * DefaultValue(false) only records that same value as metadata. Nothing in the class reads or
 * combines the switches.
 */
using static PacketParser.PersianNameAttribute;

using System.ComponentModel;

namespace PacketParser.Entities.Accounting
{
    [PersianName("تنظمات اپدیت موجودیت کلاینت")]
    public class ClientEntityUpdateSetting
    {
        [PersianName("دریافت")]
        [DefaultValue(false)]
        public bool Reception { get; set; }

        [PersianName("پرداخت")]
        [DefaultValue(false)]
        public bool Payment { get; set; }

        [PersianName("فاکتور فروش")]
        [DefaultValue(false)]
        public bool OrderSell { get; set; }

        [PersianName("فاکتور برگشت از فروش")]
        [DefaultValue(false)]
        public bool OrderBackSell { get; set; }

        [PersianName("فاکتور خرید")]
        [DefaultValue(false)]
        public bool OrderBuy { get; set; }

        [PersianName("فاکتور برگشت از خرید")]
        [DefaultValue(false)]
        public bool OrderBackBuy { get; set; }

        [PersianName("فاکتور پیش فروش")]
        [DefaultValue(false)]
        public bool OrderPreSell { get; set; }

        [PersianName("فاکتور پیش خرید")]
        [DefaultValue(false)]
        public bool OrderPreBuy { get; set; }

        [PersianName("فاکتور ضایعات")]
        [DefaultValue(false)]
        public bool OrderWaste { get; set; }

        [PersianName("فاکنور امانی ورود")]
        [DefaultValue(false)]
        public bool OrderDepositEnter { get; set; }

        [PersianName("فاکتور امانی خروج")]
        [DefaultValue(false)]
        public bool OrderDepositOut { get; set; }
    }
}
