/*
 * Stock adjustment permissions, per the Persian labels, split by scope. Delete, Update and Report
 * cover all users' records, while Delete_Self, Update_Self and ReportSelf cover only the user's
 * own. Further flags cover insertion, showing the list and viewing details. All start true with a
 * matching DefaultValue.
 */
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;

namespace PacketParser.Access
{
    public class EvaluationAccess
    {
        [DefaultValue(true)]
        [PersianName("صدور تعدیل انبار")]
        public bool Insert { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("حذف تعدیل انبار (کلیه کاربران) ")]
        public bool Delete { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("ویرایش تعدیل انبار (کلیه کاربران) ")]
        public bool Update { get; set; } = true;
        /// <summary>
        /// The _Self flags are independent of their all-users counterparts. Nothing in this class
        /// links one to the other, so callers decide how each pair combines.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("ویرایش تعدیل انبار (فقط خودش) ")]
        public bool Update_Self { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("حذف تعدیل انبار (فقط خودش) ")]
        public bool Delete_Self { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("گزارش گیری تعدیل انبار (کلیه کاربران) ")]
        public bool Report { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("گزارش گیری تعدیل انبار (فقط خودش) ")]
        public bool ReportSelf { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("نمایش لیست تعدیل انبار ها")]
        public bool ShowForm { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("مشاهده اطلاعات تعدیل انبار")]
        public bool AccessToView { get; set; } = true;
    }

}
