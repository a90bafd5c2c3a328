/*
 * Holds a department's permission switches, one boolean per feature area, each with a Persian
 * display label from PersianName. Every flag starts as true through both its initializer and its
 * DefaultValue attribute. So an object made with new has all flags set. An object that Json.NET
 * deserializes from data lacking a flag also keeps that flag at true. DepartmentAccessLevel
 * creates one of these as its DepartmentAccess member.
 */
using PacketParser.Entities;
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;
using Newtonsoft.Json;
namespace PacketParser.Access.Activation
{
    /// <summary>
    /// Has no behaviour of its own: other code reads and sets the flags. Its implicit public
    /// parameterless constructor lets serializers create it.
    /// </summary>
    public class DepartmentAccess
    {

        /// <summary>
        /// Each DefaultValue must stay equal to its initializer. Otherwise tools that compare
        /// against it, such as Json.NET when told to skip default values, would treat a freshly
        /// created true as a changed value.
        /// </summary>
        [PersianName("ایجاد دپارتمان")]
        [DefaultValue(true)]
        public bool DepartmentCreate { get; set; } = true;
        [PersianName("ویرایش دپارتمان")]
        [DefaultValue(true)]
        public bool DepartmentEdit { get; set; } = true;
        /// <summary>
        /// Kept separate from DepartmentEdit, so the expiry date flag can be set independently of
        /// general editing.
        /// </summary>
        [PersianName("ویرایش تاریخ انقضا")]
        [DefaultValue(true)]
        public bool DepartmentExpireDateEdit { get; set; } = true;
        [PersianName("حذف دپارتمان")]
        [DefaultValue(true)]
        public bool DepartmentDelete { get; set; } = true;
        [PersianName("مدیریت دپارتمان")]
        [DefaultValue(true)]
        public bool DepartmentManagment { get; set; } = true;
        [PersianName("ابونمان دپارتمان")]
        [DefaultValue(true)]
        public bool DepartmentAbonman { get; set; } = true;
        [PersianName("کالاها دپارتمان")]
        [DefaultValue(true)]
        public bool DepartmentProduct { get; set; } = true;
        [PersianName("حساب ها دپارتمان")]
        [DefaultValue(true)]
        public bool DepartmentAcounting { get; set; } = true;
        [PersianName("فاکتور دپارتمان")]
        [DefaultValue(true)]
        public bool DepartmentOrder { get; set; } = true;
        [PersianName("پرداختی ها دپارتمان")]
        [DefaultValue(true)]
        public bool DepartmentPardakht { get; set; } = true;
        [PersianName("دریافتی ها دپارتمان")]
        [DefaultValue(true)]
        public bool DepartmentReception { get; set; } = true;
        [PersianName("قوانین دپارتمان")]
        [DefaultValue(true)]
        public bool DepartmentRule { get; set; } = true;
        [PersianName("هایپر لینک دپارتمان")]
        [DefaultValue(true)]
        public bool DepartmentHyperLink { get; set; } = true;
        [PersianName("اخبار دپارتمان")]
        [DefaultValue(true)]
        public bool DepartmentNews { get; set; } = true;
        [PersianName("اطلاعیه دپارتمان")]
        [DefaultValue(true)]
        public bool DepartmentAnnouncement { get; set; } = true;
        [PersianName("مدیریت فایل دپارتمان")]
        [DefaultValue(true)]
        public bool DepartmentFileManagement { get; set; } = true;
        [PersianName("تماس با ما دپارتمان")]
        [DefaultValue(true)]
        public bool DepartmentContactUs { get; set; } = true;
        [PersianName("دستگاه های تردد سرویس دپارتمان")]
        [DefaultValue(true)]
        public bool DepartmentAccessControlDevices { get; set; } = true;
        [PersianName("گردش فاکتور با شماره ارجاع دپارتمان")]
        [DefaultValue(true)]
        public bool DepartmentInvoiceReferralFlow { get; set; } = true;
        [PersianName("مدیریت رسانه دپارتمان")]
        [DefaultValue(true)]
        public bool DepartmentMediaManagement { get; set; } = true;
        [PersianName("چاپ دپارتمان")]
        [DefaultValue(true)]
        public bool DepartmentPrinting { get; set; } = true;
        [PersianName("وضعیت فاکتور ها وردپرس دپارتمان")]
        [DefaultValue(true)]
        public bool DepartmentWooCommerceOrderStatus { get; set; } = true;
    }
}
