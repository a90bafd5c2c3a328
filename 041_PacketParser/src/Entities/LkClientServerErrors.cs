/*
 * Error codes for a client and server link, numbered 0 to 10, each with a Persian message. They
 * cover no error, the server not running, not starting or not activated, an unset or full client
 * count, no connection, mismatched security parameters, an unreadable client id, and unknown type
 * or error.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities;

public enum LkClientServerErrors
{
    /// <summary>
    /// None is 0, the value an unset field of this type holds.
    /// </summary>
    [PersianName(" بدون خطا")]
    None = 0,

    [PersianName("نرم افزار سرور در حال اجرا نمی باشد")]
    ServerIsNotRun = 1,

    [PersianName("کلاینت شبکه برای این نوع از محصول تنظیم نشده است")]
    ClientNumberNotSet = 2,

    [PersianName("تعداد کلاینت های شبکه از حد مجاز عبور کرده است")]
    ClientListIsFull = 3,

    [PersianName("سرور نمی تواند اجرا شود")]
    ServerTcpNotRun = 4,

    [PersianName("نرم افزار سرور برای این محصول  فعال سازی نشده است")]
    ServerNotActive = 5,

    [PersianName("عدم ارتباط با سرور")]
    CanNotConnectToserver = 6,

    [PersianName("عدم تطابق در ارسال و در یافت پارامتر های امنیتی")]
    IncompatibilityInParameter = 7,

    [PersianName(" خطا در دریافت آی دی کلاینت")]
    CanNotParseGuidClient = 8,

    [PersianName(" خطای تایپ نرم افزار ناشناخته")]
    TypeUnknown = 9,

    [PersianName(" خطای نا شناخته")]
    UnKnown = 10
}
