/*
 * Permission switches for purchase requests: issuing; all-users and self-only edit, delete, print
 * and report; reporting on earlier days; conversion to a purchase invoice; price, discount, tax
 * and levy edits; and status changes. Every flag starts true with a matching DefaultValue(true).
 * Two further members hold per-status permissions, a list of entries and a single default entry,
 * both created at construction so neither starts null.
 */
using PacketParser.Access.SanadStatusAccess;
using PacketParser.Access.SanadStatusAccess.DefautAccess;
using static PacketParser.PersianNameAttribute;
using System.Collections.Generic;
using System.ComponentModel;

namespace PacketParser.Access
{
    public class PreBuyAccess
    {
        [DefaultValue(true)]
        [PersianName("صدور درخواست خرید")]
        public bool PreBuy_Insert { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("حذف درخواست خرید (کلیه کاربران) ")]
        public bool PreBuy_Delete { get; set; } = true;
        /// <summary>
        /// Each all-users flag here has a _Self counterpart below; they are stored independently,
        /// so a profile can allow one without the other.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("ویرایش درخواست خرید (کلیه کاربران) ")]
        public bool PreBuy_Update { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("ویرایش درخواست خرید (فقط خودش) ")]
        public bool PreBuy_Update_Self { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("حذف درخواست خرید (فقط خودش) ")]
        public bool PreBuy_Delete_Self { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("چاپ درخواست خرید (کلیه کاربران) ")]
        public bool PreBuy_Print { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("چاپ درخواست خرید (فقط خودش) ")]
        public bool PreBuy_Print_Self { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("گزارش گیری درخواست های خرید (کلیه کاربران) ")]
        public bool PreBuy_Report { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("گزارش گیری درخواست های خرید (فقط خودش) ")]
        public bool PreBuy_ReportSelf { get; set; } = true;
        /// <summary>
        /// Separate from PreBuy_Report and PreBuy_ReportSelf; per its label it covers requests from
        /// earlier days.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("گزارش گیری از درخواست های خرید روز های قبل")]
        public bool PreBuy_ReportPreviuseDay { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("تبدیل درخواست خرید به فاکتور خرید")]
        public bool PreBuy_Tabdil { get; set; } = true;
        /// <summary>
        /// This and the next four flags cover edits to item prices, invoice discount, per-item
        /// discount, tax percent and levy percent, each toggled on its own.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("تغییر قیمت اقلام فاکتور")]
        public bool PreBuy_EditPrice { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("تغییر تخفیف فاکتور")]
        public bool PreBuy_EditDiscount { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("تغییر تخفیف اقلام فاکتور")]
        public bool PreBuy_EditAghlamDiscount { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("تغییر درصد مالیات فاکتور")]
        public bool PreBuy_EditTax { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("تغییر درصد عوارض فاکتور")]
        public bool PreBuy_EditAvarez { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("تغییر وضعیت درخواست خرید")]
        public bool PreBuy_ChangeStatusSanad { get; set; } = true;

        /// <summary>
        /// Starts as an empty list rather than null, so callers can add or enumerate status entries
        /// without a null check.
        /// </summary>
        public List<OrderPreBuySanadStatusAccess> SanadStatusAccess { get; set; } = new List<OrderPreBuySanadStatusAccess>();
        /// <summary>
        /// Likewise allocated up front, so a new instance always has a default status entry.
        /// </summary>
        public OrderPreBuyDefaultSanadStatusAccess SanadStatusDefaultAccess { get; set; } = new OrderPreBuyDefaultSanadStatusAccess();
    }
}
