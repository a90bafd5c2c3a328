/*
 * Permission switches for warehouse issue slips, as the Persian labels name them: creating,
 * printing, listing and converting a slip, and separate all-users and self-only flags for delete,
 * edit and report. Every switch starts true, and DefaultValue(true) on each records that same
 * default as metadata for code that reads the attribute.
 */
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;

namespace PacketParser.Access
{
    public class DepotHavaleAccess
    {
        [DefaultValue(true)]
        [PersianName("صدور حواله انبار")]
        public bool Insert { get; set; } = true;
        /// <summary>
        /// Delete and Update carry the all-users label, while Delete_Self and Update_Self below
        /// carry the own-slips-only label; the pairs are independent flags, so clearing one leaves
        /// its partner unchanged.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("حذف حواله انبار (کلیه کاربران) ")]
        public bool Delete { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("ویرایش حواله انبار (کلیه کاربران) ")]
        public bool Update { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("ویرایش حواله انبار (فقط خودش) ")]
        public bool Update_Self { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("حذف حواله انبار (فقط خودش) ")]
        public bool Delete_Self { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("چاپ حواله انبار")]
        public bool Print { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("گزارش گیری حواله انبار (کلیه کاربران) ")]
        public bool Report { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("گزارش گیری حواله انبار (فقط خودش) ")]
        public bool ReportSelf { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("تبدیل حواله انبار به فاکتور خرید")]
        public bool ChangeToOrder { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("نمایش لیست حواله انبار ها")]
        public bool ShowForm { get; set; } = true;

    }
}
