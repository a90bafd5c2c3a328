/*
 * Holds one user's sale-return permissions as boolean flags. Each flag is set to true by its
 * property initializer and also carries a matching DefaultValue(true), so a newly built object
 * grants everything and callers switch single flags off. Each flag also has a PersianName label
 * with its display text. Besides the flags, the object owns a list of per-state SanadStatusAccess
 * entries and one default-state entry, and both are created when the object is constructed.
 */
using PacketParser.Access.SanadStatusAccess;
using PacketParser.Access.SanadStatusAccess.DefautAccess;
using static PacketParser.PersianNameAttribute;
using System.Collections.Generic;
using System.ComponentModel;

namespace PacketParser.Access
{
    /// <summary>
    /// What a user may do with sale returns; every permission is on until turned off.
    /// </summary>
    public class BackSellAccess
    {
        /// <summary>
        /// DefaultValue only records the default for tools that read the attribute, while the
        /// initializer is what actually sets the value. If one is changed without the other, the
        /// two disagree.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("صدور برگشت از فروش")]
        public bool BackSell_Insert { get; set; } = true;

        /// <summary>
        /// Delete comes in a pair: this flag is labelled for all users' documents, and
        /// BackSell_Delete_Self is labelled for the user's own documents only. Update, Print and
        /// Report below follow the same pair pattern.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("حذف برگشت از فروش (کلیه کاربران)")]
        public bool BackSell_Delete { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("حذف برگشت از فروش (فقط خودش)")]
        public bool BackSell_Delete_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("ویرایش برگشت از فروش (کلیه کاربران)")]
        public bool BackSell_Update { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("ویرایش برگشت از فروش (فقط خودش)")]
        public bool BackSell_Update_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("چاپ برگشت از فروش (کلیه کاربران)")]
        public bool BackSell_Print { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("چاپ برگشت از فروش (فقط خودش)")]
        public bool BackSell_Print_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("گزارش گیری برگشت از فروش (کلیه کاربران)")]
        public bool BackSell_Report { get; set; } = true;

        /// <summary>
        /// This flag writes its suffix as ReportSelf, without the underscore the other _Self flags
        /// use, so any lookup by property name must use this spelling.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("گزارش گیری برگشت از فروش (فقط خودش)")]
        public bool BackSell_ReportSelf { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("تغییر وضعیت برگشت از فروش")]
        public bool BackSell_ChangeStatusSanad { get; set; } = true;

        /// <summary>
        /// Price, invoice discount, per-item (Aghlam) discount, tax percent and Avarez percent are
        /// five separate flags, so each edit can be withheld on its own.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("تغییر قیمت اقلام برگشت از فروش")]
        public bool BackSell_EditPrice { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("تغییر تخفیف برگشت از فروش")]
        public bool BackSell_EditDiscount { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("تغییر تخفیف اقلام برگشت از فروش")]
        public bool BackSell_EditAghlamDiscount { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("تغییر درصد مالیات برگشت از فروش")]
        public bool BackSell_EditTax { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("تغییر درصد عوارض برگشت از فروش")]
        public bool BackSell_EditAvarez { get; set; } = true;

        /// <summary>
        /// Whether the documents this user saves make accounting entries (Sanad) and move stock
        /// (Kardex); both on unless turned off.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("برگشت از فروش سند حسابداری صادر کند")]
        public bool SanadAffective { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("برگشت از فروش در کاردکس کالا اثر کند")]
        public bool KardexAffective { get; set; } = true;

        /// <summary>
        /// Starts as an empty list rather than null, so a fresh object has no per-state entries
        /// until some are added.
        /// </summary>
        public List<OrderBackSellSanadStatusAccess> SanadStatusAccess { get; set; } = new List<OrderBackSellSanadStatusAccess>();
        /// <summary>
        /// Created together with the object, so it is non-null on a fresh instance.
        /// </summary>
        public OrderBackSellDefaultSanadStatusAccess SanadStatusDefaultAccess { get; set; } = new OrderBackSellDefaultSanadStatusAccess();
    }
}
