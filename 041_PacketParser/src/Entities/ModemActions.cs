using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Events of a caller-id modem, one per packet action of the Modem packets (see WebModem).
    /// </summary>
    public enum ModemActions
    {
        [PersianName("نامشخص")]
        Unknown,
        [PersianName("گذاشتن گوشی")]
        HookOn,
        [PersianName("برداشتن گوشی")]
        HookOff,
        [PersianName("زنگ")]
        Ring,
        [PersianName("شماره گیری")]
        Dialed,
        [PersianName("اتصال دستگاه")]
        DeviceConnect,
        [PersianName("قطع دستگاه")]
        DeviceDisconnect,
        [PersianName("شماره تماس گیرنده")]
        Number,
        [PersianName("تماس از دست رفته")]
        Missed,
        [PersianName("پاسخ تماس")]
        Answer,
        [PersianName("قطع خط")]
        LineDisconnect
    }
}
