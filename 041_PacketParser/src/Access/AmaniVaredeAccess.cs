/*
 * Permission flags for goods taken on loan, built in the same layout as the lent-out part but with
 * their own status-rule types. The plain flags are labelled for all users' documents and the _Self
 * flags for the user's own only. Every flag starts true, and each pair is stored as two separate
 * fields.
 */
using PacketParser.Access.SanadStatusAccess;
using PacketParser.Access.SanadStatusAccess.DefautAccess;
using static PacketParser.PersianNameAttribute;
using System.Collections.Generic;
using System.ComponentModel;

namespace PacketParser.Access
{
    /// <summary>
    /// What a user may do with goods taken on loan (Amani Varede); every permission is on until
    /// turned off.
    /// </summary>
    public class AmaniVaredeAccess
    {
        /// <summary>
        /// Issuing has one flag; every later action except the status change and EditPrice has an
        /// all-users and an own-only form.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("صدور امانی وارده")]
        public bool AmaniVarede_Insert { get; set; } = true;

        /// <summary>
        /// Labelled for all users; AmaniVarede_Delete_Self is its own-only twin.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("حذف امانی وارده (کلیه کاربران)")]
        public bool AmaniVarede_Delete { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("حذف امانی وارده (فقط خودش)")]
        public bool AmaniVarede_Delete_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("ویرایش امانی وارده (کلیه کاربران)")]
        public bool AmaniVarede_Update { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("ویرایش امانی وارده (فقط خودش)")]
        public bool AmaniVarede_Update_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("چاپ امانی وارده (کلیه کاربران)")]
        public bool AmaniVarede_Print { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("چاپ امانی وارده (فقط خودش)")]
        public bool AmaniVarede_Print_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("گزارش گیری امانی وارده (کلیه کاربران)")]
        public bool AmaniVarede_Report { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("گزارش گیری امانی وارده (فقط خودش)")]
        public bool AmaniVarede_ReportSelf { get; set; } = true;

        /// <summary>
        /// Labelled as changing the document status; the per-status entries sit in
        /// SanadStatusAccess below.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("تغییر وضعیت امانی وارده")]
        public bool AmaniVarede_ChangeStatusSanad { get; set; } = true;

        /// <summary>
        /// Uses the bare name EditPrice, like the lent-out part, so a renamed property would no
        /// longer match keys already stored as JSON and would read as true.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("تغییر قیمت اقلام امانی وارده")]
        public bool EditPrice { get; set; } = true;

        /// <summary>
        /// Whether the documents this user saves make accounting entries (Sanad) and move stock
        /// (Kardex); both on unless turned off.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("امانی وارده سند حسابداری صادر کند")]
        public bool SanadAffective { get; set; } = true;

        /// <summary>
        /// Stored apart from SanadAffective; either flag can be off while the other stays on.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("امانی وارده در کاردکس کالا اثر کند")]
        public bool KardexAffective { get; set; } = true;

        /// <summary>
        /// Starts empty and holds entries typed for loaned-in documents.
        /// </summary>
        public List<OrderAmaniVorodSanadStatusAccess> SanadStatusAccess { get; set; } = new List<OrderAmaniVorodSanadStatusAccess>();
        /// <summary>
        /// Built on construction, so a new object never holds null here.
        /// </summary>
        public OrderAmaniVorodDefaultSanadStatusAccess SanadStatusDefaultAccess { get; set; } = new OrderAmaniVorodDefaultSanadStatusAccess();
    }
}
