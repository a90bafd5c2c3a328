/*
 * Permission switches for warehouse receipts, with the same ten members and defaults as
 * DepotHavaleAccess: insert, print, list and convert, plus all-users and self-only variants of
 * delete, update and report. Each starts true.
 */
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;

namespace PacketParser.Access
{
    public class DepotReceiptAccess
    {
        [DefaultValue(true)]
        [PersianName("صدور رسید انبار")]
        public bool Insert { get; set; } = true;
        /// <summary>
        /// Delete and Delete_Self, like the Update and Report pairs, are separate flags; one can be
        /// cleared while its partner stays true.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("حذف رسید انبار (کلیه کاربران) ")]
        public bool Delete { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("ویرایش رسید انبار (کلیه کاربران) ")]
        public bool Update { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("ویرایش رسید انبار (فقط خودش) ")]
        public bool Update_Self { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("حذف رسید انبار (فقط خودش) ")]
        public bool Delete_Self { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("چاپ رسید انبار")]
        public bool Print { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("گزارش گیری رسید انبار (کلیه کاربران) ")]
        public bool Report { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("گزارش گیری رسید انبار (فقط خودش) ")]
        public bool ReportSelf { get; set; } = true;
        /// <summary>
        /// Its label names conversion to a sales invoice, whereas the same member in
        /// DepotHavaleAccess names a purchase invoice.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("تبدیل رسید انبار به فاکتور فروش")]
        public bool ChangeToOrder { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("نمایش لیست رسید انبار ها")]
        public bool ShowForm { get; set; } = true;

    }
}
