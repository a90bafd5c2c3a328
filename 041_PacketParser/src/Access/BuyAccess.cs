/*
 * Holds one user's purchase-invoice permissions as boolean flags. Each starts true through its
 * initializer and carries a matching DefaultValue(true) and a PersianName display label. Delete,
 * update, print and report come in all-users and own-only pairs. Two flags decide whether saved
 * documents post accounting entries and move stock. A list of per-state entries and one
 * default-state entry, both built at construction, complete the object.
 */
using PacketParser.Access.SanadStatusAccess;
using PacketParser.Access.SanadStatusAccess.DefautAccess;
using static PacketParser.PersianNameAttribute;
using System.Collections.Generic;
using System.ComponentModel;

namespace PacketParser.Access
{
    /// <summary>
    /// What a user may do with purchase invoices; every permission is on until turned off.
    /// </summary>
    public class BuyAccess
    {
        /// <summary>
        /// Insert has no own-only counterpart, unlike the Delete, Update, Print and Report flags
        /// that follow.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("صدور فاکتور خرید")]
        public bool Buy_Insert { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("حذف فاکتور خرید (کلیه کاربران)")]
        public bool Buy_Delete { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("حذف فاکتور خرید (فقط خودش)")]
        public bool Buy_Delete_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("ویرایش فاکتور خرید (کلیه کاربران)")]
        public bool Buy_Update { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("ویرایش فاکتور خرید (فقط خودش)")]
        public bool Buy_Update_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("چاپ فاکتور خرید (کلیه کاربران)")]
        public bool Buy_Print { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("چاپ فاکتور خرید (فقط خودش)")]
        public bool Buy_Print_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("گزارش گیری فاکتور خرید (کلیه کاربران)")]
        public bool Buy_Report { get; set; } = true;

        /// <summary>
        /// Like the other ReportSelf flags, this name has no underscore before Self.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("گزارش گیری فاکتور خرید (فقط خودش)")]
        public bool Buy_ReportSelf { get; set; } = true;

        /// <summary>
        /// This is a single flag with no own-only variant, labelled for changing the invoice's
        /// state.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("تغییر وضعیت فاکتور خرید")]
        public bool Buy_ChangeStatusSanad { get; set; } = true;

        /// <summary>
        /// Editing the item price, invoice discount, item discount, tax percent and Avarez percent
        /// are separate flags, so any one can be turned off alone.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("تغییر قیمت اقلام فاکتور خرید")]
        public bool Buy_EditPrice { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("تغییر تخفیف فاکتور خرید")]
        public bool Buy_EditDiscount { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("تغییر تخفیف اقلام فاکتور خرید")]
        public bool Buy_EditAghlamDiscount { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("تغییر درصد مالیات فاکتور خرید")]
        public bool Buy_EditTax { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("تغییر درصد عوارض فاکتور خرید")]
        public bool Buy_EditAvarez { get; set; } = true;

        /// <summary>
        /// Whether the documents this user saves make accounting entries (Sanad) and move stock
        /// (Kardex); both on unless turned off.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("فاکتور خرید سند حسابداری صادر کند")]
        public bool SanadAffective { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("فاکتور خرید در کاردکس کالا اثر کند")]
        public bool KardexAffective { get; set; } = true;

        /// <summary>
        /// The element type is specific to purchase orders. The list starts empty rather than null.
        /// </summary>
        public List<OrderBuySanadStatusAccess> SanadStatusAccess { get; set; } = new List<OrderBuySanadStatusAccess>();
        /// <summary>
        /// Built at construction, so it is non-null until a caller replaces it.
        /// </summary>
        public OrderBuyDefaultSanadStatusAccess SanadStatusDefaultAccess { get; set; } = new OrderBuyDefaultSanadStatusAccess();
    }
}
