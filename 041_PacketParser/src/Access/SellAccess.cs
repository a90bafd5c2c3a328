/*
 * Holds one user's sale-invoice permissions, the largest flag set among these classes. Each
 * boolean starts true through its initializer and carries a matching DefaultValue(true) and a
 * PersianName label. Delete, update, print and report come in all-users and own-only pairs.
 * Further flags cover editing fields, instalments, profit, numbering and restaurant sales. One
 * non-boolean setting picks the customer mode, and a per-state list and a default-state entry are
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
    /// What a user may do with sale invoices; every permission is on until turned off.
    /// SanadStatusAccess lists what the user may do per document state.
    /// </summary>
    public class SellAccess
    {
        /// <summary>
        /// Because every flag is true on construction, a newly created object permits every action
        /// until a caller clears flags.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("صدور فاکتور فروش")]
        public bool Sell_Insert { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("حذف فاکتور فروش (کلیه کاربران)")]
        public bool Sell_Delete { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("حذف فاکتور فروش (فقط خودش)")]
        public bool Sell_Delete_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("ویرایش فاکتور فروش (کلیه کاربران)")]
        public bool Sell_Update { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("ویرایش فاکتور فروش (فقط خودش)")]
        public bool Sell_Update_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("چاپ فاکتور فروش (کلیه کاربران)")]
        public bool Sell_Print { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("چاپ فاکتور فروش (فقط خودش)")]
        public bool Sell_Print_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("گزارش گیری فاکتور فروش (کلیه کاربران)")]
        public bool Sell_Report { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("گزارش گیری فاکتور فروش (فقط خودش)")]
        public bool Sell_ReportSelf { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("تغییر وضعیت فاکتور فروش")]
        public bool Sell_ChangeStatusSanad { get; set; } = true;

        /// <summary>
        /// Labelled as editing a sale without changing its date. It is separate from the Update
        /// pair, so the two can differ.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("ویرایش فاکتور فروش بدون تغییر تاریخ")]
        public bool Sell_Update_NODate { get; set; } = true;

        /// <summary>
        /// Labelled for reporting on earlier days. It is a flag separate from the Report pair
        /// above.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("گزارش گیری فاکتور فروش روزهای قبل")]
        public bool Sell_ReportPreviuseDay { get; set; } = true;

        /// <summary>
        /// Editing the item price, invoice discount, item discount, tax percent and Avarez percent
        /// are five independent flags.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("تغییر قیمت اقلام فاکتور فروش")]
        public bool Sell_EditPrice { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("تغییر تخفیف فاکتور فروش")]
        public bool Sell_EditDiscount { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("تغییر تخفیف اقلام فاکتور فروش")]
        public bool Sell_EditAghlamDiscount { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("تغییر درصد مالیات فاکتور فروش")]
        public bool Sell_EditTax { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("تغییر درصد عوارض فاکتور فروش")]
        public bool Sell_EditAvarez { get; set; } = true;

        /// <summary>
        /// Sell_Discount is labelled as giving a discount within the invoice. It is a different
        /// flag from Sell_EditDiscount above.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("تخفیف در فاکتور فروش")]
        public bool Sell_Discount { get; set; } = true;

        /// <summary>
        /// Changing the date and changing the depot are separate flags from the general Update
        /// pair.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("تغییر تاریخ فاکتور فروش")]
        public bool Sell_EditDate { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("تغییر انبار فاکتور فروش")]
        public bool Sell_EditDepote { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("ثبت کرایه در فاکتور فروش")]
        public bool Sell_Keraye { get; set; } = true;

        /// <summary>
        /// Instalment planning and checking a person's instalments are separate flags, so one can
        /// be allowed without the other.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("قسط بندی فاکتور فروش")]
        public bool Sell_GhestBandi { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("بررسی اقساط شخص در فروش")]
        public bool Sell_CheckAghsat { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("محاسبه سود فاکتور فروش")]
        public bool Sell_CalcSood { get; set; } = true;

        /// <summary>
        /// Labelled as changing the invoice number; no other flag here covers numbering.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("تغییر شماره فاکتور فروش")]
        public bool Sell_ChangingNumbers { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("مشاهده آخرین معاملات شخص")]
        public bool Sell_SeeLastMoamelat { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("فروش رستورانی")]
        public bool Sell_Restorani { get; set; } = true;

        /// <summary>
        /// Whether the documents this user saves make accounting entries (Sanad) and move stock
        /// (Kardex); both on unless turned off.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("فاکتور فروش سند حسابداری صادر کند")]
        public bool SanadAffective { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("فاکتور فروش در کاردکس کالا اثر کند")]
        public bool KardexAffective { get; set; } = true;

        /// <summary>
        /// This is the only non-boolean setting in the class. Its attribute and its initializer
        /// both name SellCustomer.Default, which must be a constant because it appears as an
        /// attribute argument. Change both together to keep them in step.
        /// </summary>
        [DefaultValue(PacketParser.Entities.SellCustomer.Default)]
        [PersianName("مشتری فاکتور فروش")]
        public PacketParser.Entities.SellCustomer Sell_Customer { get; set; } = PacketParser.Entities.SellCustomer.Default;

        /// <summary>
        /// The entry type is specific to sale orders, and the list starts empty rather than null.
        /// </summary>
        public List<OrderSellSanadStatusAccess> SanadStatusAccess { get; set; } = new List<OrderSellSanadStatusAccess>();
        /// <summary>
        /// Built with the object, so it is not null on a fresh instance.
        /// </summary>
        public OrderSellDefaultSanadStatusAccess SanadStatusDefaultAccess { get; set; } = new OrderSellDefaultSanadStatusAccess();
    }
}
