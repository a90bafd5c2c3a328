/*
 * Permission flags for purchase returns, each starting true, followed by the status-rule members.
 * Delete, update, print and report come in pairs: the plain flag is labelled for all users'
 * documents and the _Self flag for the user's own only. Beyond the lent-goods parts, it adds
 * separate flags for editing the discount, item discounts, tax percentage and Avarez percentage.
 */
using PacketParser.Access.SanadStatusAccess;
using PacketParser.Access.SanadStatusAccess.DefautAccess;
using static PacketParser.PersianNameAttribute;
using System.Collections.Generic;
using System.ComponentModel;

namespace PacketParser.Access
{
    /// <summary>
    /// What a user may do with purchase returns; every permission is on until turned off.
    /// </summary>
    public class BackBuyAccess
    {
        /// <summary>
        /// Issuing has one flag with no own-only twin.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("صدور برگشت از خرید")]
        public bool BackBuy_Insert { get; set; } = true;

        /// <summary>
        /// Labelled for every user's documents; BackBuy_Delete_Self is the own-only counterpart and
        /// is stored independently.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("حذف برگشت از خرید (کلیه کاربران)")]
        public bool BackBuy_Delete { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("حذف برگشت از خرید (فقط خودش)")]
        public bool BackBuy_Delete_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("ویرایش برگشت از خرید (کلیه کاربران)")]
        public bool BackBuy_Update { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("ویرایش برگشت از خرید (فقط خودش)")]
        public bool BackBuy_Update_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("چاپ برگشت از خرید (کلیه کاربران)")]
        public bool BackBuy_Print { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("چاپ برگشت از خرید (فقط خودش)")]
        public bool BackBuy_Print_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("گزارش گیری برگشت از خرید (کلیه کاربران)")]
        public bool BackBuy_Report { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("گزارش گیری برگشت از خرید (فقط خودش)")]
        public bool BackBuy_ReportSelf { get; set; } = true;

        /// <summary>
        /// Labelled as changing the document status; the per-status entries are kept separately in
        /// SanadStatusAccess.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("تغییر وضعیت برگشت از خرید")]
        public bool BackBuy_ChangeStatusSanad { get; set; } = true;

        /// <summary>
        /// Here the price flag carries the BackBuy_ prefix, unlike the bare EditPrice of the
        /// lent-goods and stock-count parts. The JSON key is this exact name, so code reading it
        /// must use the prefixed form.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("تغییر قیمت اقلام برگشت از خرید")]
        public bool BackBuy_EditPrice { get; set; } = true;

        /// <summary>
        /// Labelled as the document's discount, while BackBuy_EditAghlamDiscount is labelled as the
        /// discount on its items; the two flags are independent.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("تغییر تخفیف برگشت از خرید")]
        public bool BackBuy_EditDiscount { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("تغییر تخفیف اقلام برگشت از خرید")]
        public bool BackBuy_EditAghlamDiscount { get; set; } = true;

        /// <summary>
        /// The tax and Avarez labels both speak of changing a percentage, and each is a separate
        /// flag.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("تغییر درصد مالیات برگشت از خرید")]
        public bool BackBuy_EditTax { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("تغییر درصد عوارض برگشت از خرید")]
        public bool BackBuy_EditAvarez { get; set; } = true;

        /// <summary>
        /// Whether the documents this user saves make accounting entries (Sanad) and move stock
        /// (Kardex); both on unless turned off.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("برگشت از خرید سند حسابداری صادر کند")]
        public bool SanadAffective { get; set; } = true;

        /// <summary>
        /// Set independently of SanadAffective, so stock movement and accounting entries can each
        /// be turned off alone.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("برگشت از خرید در کاردکس کالا اثر کند")]
        public bool KardexAffective { get; set; } = true;

        /// <summary>
        /// Starts empty and holds entries typed for purchase returns.
        /// </summary>
        public List<OrderBackBuySanadStatusAccess> SanadStatusAccess { get; set; } = new List<OrderBackBuySanadStatusAccess>();
        /// <summary>
        /// Created on construction, so a newly built object never holds null here.
        /// </summary>
        public OrderBackBuyDefaultSanadStatusAccess SanadStatusDefaultAccess { get; set; } = new OrderBackBuyDefaultSanadStatusAccess();
    }
}
