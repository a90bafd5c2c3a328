/*
 * Names each settings page of the program, from font settings at 0 to minor settings at 30 with no
 * gaps, each with a Persian caption. Several captions say more than the member name. Company is
 * the fiscal-period details page, Customer the persons page, Order the invoice page and
 * InvoiceOrder the shop-invoice page. Coding covers coding and voucher settings, Reminder covers
 * cheque and instalment reminders, and Server is syncing with the server.
 */
using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    public enum EnSetting : short
    {
        [PersianName("تنظیمات قلم برنامه")] Font = 0,
        [PersianName("مشخصات دوره مالی")] Company = 1,
        [PersianName("تنظیمات اشخاص")] Customer = 2,
        [PersianName("تنظیمات چاپ")] Print = 3,
        [PersianName("تنظیمات پشتیبان گیری")] BackUp = 4,
        [PersianName("تنظیمات چک پرینت")] ChequePrint = 5,
        [PersianName("یادآوری چک ها و اقساط")] Reminder = 6,
        [PersianName("تنظیمات کاردکس کالا")] Kardex = 7,
        [PersianName("تنظیمات کدینگ و سند")] Coding = 8,
        [PersianName("تنظیمات ترازوی دیجیتال")] Scale = 9,
        [PersianName("تنظیمات فاکتور")] Order = 10,
        [PersianName("تنظیمات فاکتور فروشگاهی")] InvoiceOrder = 11,
        [PersianName("تنظیمات عمومی")] Public = 12,
        [PersianName("تنظیمات کیوسک")] Kiosk = 13,
        [PersianName("تنظیمات سامانه مودیان")] TaxService = 14,
        [PersianName("تنظیمات کارتخوان")] PcPoss = 15,
        [PersianName("تنظیمات انبار")] Depot = 16,
        [PersianName("تنظیمات اسناد اتومات")] Document = 17,
        [PersianName("تنظیمات شرح های اتومات")] Description = 18,
        [PersianName("تنظیمات رسید تحویل کالا")] Receipt = 19,
        [PersianName("همگام سازی با سرور")] Server = 20,
        [PersianName("تنظیمات قرعه کشی")] Lottery = 21,
        [PersianName("تنظیمات پیامک")] Sms = 22,
        [PersianName("تنظیمات کالاها")] Product = 23,
        [PersianName("تنظیمات بارکدخوان")] Barcode = 24,
        [PersianName("تنظیمات وام و اقساط")] Installment = 25,
        [PersianName("تنظیمات رزرواسیون")] Reservation = 26,
        [PersianName("تاریخ و بازه های زمانی")] DateAndTime = 27,
        [PersianName("تنظیمات سرویس قفل")] LockService = 28,
        [PersianName("تنظیمات ایزابل")] Isabel = 29,
        [PersianName("تنظیمات جزئی")] TinySetting = 30,
    }
}
