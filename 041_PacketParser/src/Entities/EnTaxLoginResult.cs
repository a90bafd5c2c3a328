/*
 * Outcomes of logging in to the taxpayers system, each with a Persian message to show. Unknown is
 * 0 and Success is 1, and every other value is a failure. The failures are an expired user or
 * department, bad tax config, a bad public or private key, inactive or invalid fiscal memory, no
 * answer, a cancelled request, an unknown ID, a deleted department, a server or client error, or
 * no connection. No member uses 11 or 12.
 */
using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    public enum EnTaxLoginResult : short
    {
        [PersianName("نامشخص")] Unknown = 0,
        [PersianName("موفقیت")] Success = 1,
        [PersianName("منقضی شدن کاربر")] UserExpired = 2,
        [PersianName("منقضی شدن دپارتمان")] DepartmentExpired = 3,
        [PersianName("اطلاعات کانفیگ مودیان نامعتبر است")] InvalidTaxConfig = 4,
        [PersianName("عدم دریافت پاسخ از سامانه")] TaxApiNotResponding = 5,
        [PersianName("کلید عمومی نامعتبر است")] InvalidPublickey = 6,
        [PersianName("کلید خصوصی نامعتبر است")] InvalidPrivatekey = 7,
        [PersianName("وضعیت حافظه مالیاتی غیر فعال است")] FiscalStatus_InAcdtive = 8,
        [PersianName("وضعیت حافظه مالیاتی نامعتبر است")] FiscalStatus_Invalid = 9,
        [PersianName("لغو درخواست")] LoginCanceled = 10,
        [PersianName("شناسه وارد شده صحیح نمیباشد")] UserNotExists = 13,
        [PersianName("دپارتمان حذف شده")] DepartmentDeleted = 14,
        [PersianName("خطای داخلی سرور")] ServerError = 15,
        [PersianName("خطای داخلی کلاینت")] ClientError = 16,
        [PersianName("عدم ارتباط با سرور")] ConnectFailed = 17,
    }
}
