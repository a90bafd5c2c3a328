/*
 * Lists the actions a sidebar item can open; values 0 to 17 carry Persian captions. By their
 * captions, these are None and the product, person, bank, cash-box and cheque lists, followed by
 * the sell and buy invoices and their returns. They also cover receipt, payment and single-row
 * vouchers, the cash-box, bank and detailed turnover reports, the goods delivery receipt and
 * production. Values 18 to 32 have no caption and repeat many of the same subjects under other
 * names, such as Goods beside Product and People beside Customer.
 */
using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    public enum EnSideBarAction : short
    {
        [PersianName("انتخاب نشده")] None = 0,
        [PersianName("مدیریت کالاها")] Product = 1,
        [PersianName("مدیریت اشخاص")] Customer = 2,
        [PersianName("حساب های بانکی")] Bank = 3,
        [PersianName("صندوق ها")] Sandouq = 4,
        [PersianName("چک ها")] Cheque = 5,
        [PersianName("فاکتور فروش")] OrderSell = 6,
        [PersianName("برگشت از فروش")] OrderBackSell = 7,
        [PersianName("فاکتور خرید")] OrderBuy = 8,
        [PersianName("برگشت از خرید")] OrderBackBuy = 9,
        [PersianName("صدور سند دریافت")] Reception = 10,
        [PersianName("صدور سند پرداخت")] Pardakht = 11,
        [PersianName("صدور سند حسابداری یک سطری")] SanadSimple = 12,
        [PersianName("گزارش گردش صندوق")] SandouqTurnover = 13,
        [PersianName("گزارش گردش بانک")] BankTurnover = 14,
        [PersianName("گزارش گردش تفصیلی")] TafsilTurnover = 15,
        [PersianName("رسید تحویل کالا")] Resid = 16,
        [PersianName("تولید")] Tolid = 17,
        // Members EntityCache callers name.
        BankReport = 18,
        BargashtFromForosh = 19,
        BargashtFromKharid = 20,
        ForoshInvoice = 21,
        Goods = 22,
        KharidInvoice = 23,
        People = 24,
        Production = 25,
        QuickAccounting = 26,
        RassidTahvilKala = 27,
        SanadDaryafatForm = 28,
        SanadPardakhtForm = 29,
        TafsiliReport = 30,
        Treasury = 31,
        TreasuryReport = 32,

    }
}
