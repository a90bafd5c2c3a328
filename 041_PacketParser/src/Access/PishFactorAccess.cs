/*
 * Holds one user's pro-forma invoice permissions as boolean flags. Each starts true through its
 * initializer and has a matching DefaultValue(true) and a PersianName label. Delete, update, print
 * and report come in all-users and own-only pairs. Unlike the sale and purchase classes, this one
 * has no tax, Avarez or accounting and stock flags. A per-state list and a default-state entry are
 * created with the object.
 */
using PacketParser.Access.SanadStatusAccess;
using PacketParser.Access.SanadStatusAccess.DefautAccess;
using static PacketParser.PersianNameAttribute;
using System.Collections.Generic;
using System.ComponentModel;

namespace PacketParser.Access
{
    /// <summary>
    /// What a user may do with pro-forma invoices; every permission is on until turned off.
    /// </summary>
    public class PishFactorAccess
    {
        [DefaultValue(true)]
        [PersianName("صدور پیش فاکتور")]
        public bool PishFactor_Insert { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("حذف پیش فاکتور (کلیه کاربران)")]
        public bool PishFactor_Delete { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("حذف پیش فاکتور (فقط خودش)")]
        public bool PishFactor_Delete_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("ویرایش پیش فاکتور (کلیه کاربران)")]
        public bool PishFactor_Update { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("ویرایش پیش فاکتور (فقط خودش)")]
        public bool PishFactor_Update_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("چاپ پیش فاکتور (کلیه کاربران)")]
        public bool PishFactor_Print { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("چاپ پیش فاکتور (فقط خودش)")]
        public bool PishFactor_Print_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("گزارش گیری پیش فاکتور (کلیه کاربران)")]
        public bool PishFactor_Report { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("گزارش گیری پیش فاکتور (فقط خودش)")]
        public bool PishFactor_ReportSelf { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("تغییر وضعیت پیش فاکتور")]
        public bool PishFactor_ChangeStatusSanad { get; set; } = true;

        /// <summary>
        /// PishFactor_Tabdil is labelled as converting the pro-forma into an invoice. It is a flag
        /// separate from Insert, so either can be turned off while the other stays on.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("تبدیل پیش فاکتور به فاکتور")]
        public bool PishFactor_Tabdil { get; set; } = true;

        /// <summary>
        /// Only price, invoice discount and item discount edits are covered here; there is no tax
        /// flag.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("تغییر قیمت اقلام پیش فاکتور")]
        public bool PishFactor_EditPrice { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("تغییر تخفیف پیش فاکتور")]
        public bool PishFactor_EditDiscount { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("تغییر تخفیف اقلام پیش فاکتور")]
        public bool PishFactor_EditAghlamDiscount { get; set; } = true;

        /// <summary>
        /// The entry types use the PreSell name rather than PishFactor, so searches for them must
        /// use that name. The list starts empty, not null.
        /// </summary>
        public List<OrderPreSellSanadStatusAccess> SanadStatusAccess { get; set; } = new List<OrderPreSellSanadStatusAccess>();
        /// <summary>
        /// Created with the object, so a fresh instance never holds null here.
        /// </summary>
        public OrderPreSellDefaultSanadStatusAccess SanadStatusDefaultAccess { get; set; } = new OrderPreSellDefaultSanadStatusAccess();
    }
}
