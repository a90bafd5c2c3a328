/*
 * Order action codes with Persian captions, where each request is followed by its response at the
 * next number. For example, TaxOrderTrackRequest 10 is answered by TaxOrderTrackResponse 11.
 * Values 1 to 4 are final and temporary saves, and 5 and 6 are reads, with 6 captioned sync. Reset
 * at 7 has no pair. Values 8 to 15 deal with the taxpayers system: sending an invoice, tracking
 * it, saving the tracking answer and asking the state of an economic code.
 */
using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    public enum OrderActions : int
    {
        [PersianName("نامشخص")] Unknown = 0,
        [PersianName("درخواست ذخیره")] SaveRequest = 1,
        [PersianName("پاسخ به درخواست ذخیره")] SaveResponse = 2,
        [PersianName("درخواست ذخیره موقت")] SaveTempRequest = 3,
        [PersianName("پاسخ به درخواست ذخیره موقت")] SaveTempResponse = 4,
        [PersianName("درخواست خواندن")] ReadRequest = 5,
        [PersianName("سینک")] ReadResponse = 6,
        [PersianName("ریست")] Reset = 7,
        [PersianName("ارسال صورت حساب به سامانه مودیان")] TaxSendOrderRequest = 8,
        [PersianName("پاسخ به صورت حساب سامانه مودیان")] TaxSendOrderResponse = 9,
        [PersianName("رهگیری صورت حساب از سامانه مودیان")] TaxOrderTrackRequest = 10,
        [PersianName("پاسخ به رهگیری صورت حساب از سامانه مودیان")] TaxOrderTrackResponse = 11,
        [PersianName("درخواست ذخیره پاسخ رهگیری مودیان")] TaxOrderTrackSaveRequest = 12,
        [PersianName("پاسخ درخواست ذخیره رهگیری مودیان")] TaxOrderTrackSaveResponse = 13,
        [PersianName("درخواست استعلام وضعیت کد اقتصادی در سامانه مودیان")] TaxEconomicCodeStateRequest = 14,
        [PersianName("پاسخ درخواست استعلام وضعیت کد اقتصادی در سامانه مودیان")] TaxEconomicCodeStateResponse = 15,
    }
}
