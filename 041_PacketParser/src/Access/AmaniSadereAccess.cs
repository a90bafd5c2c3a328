/*
 * Permission flags for goods lent out, each starting true, followed by two status-rule members.
 * Most actions come in pairs: the plain flag is labelled for all users' documents, and the _Self
 * flag for the user's own documents only. Each pair is two independent fields, so clearing one
 * leaves its twin unchanged.
 */
using PacketParser.Access.SanadStatusAccess;
using PacketParser.Access.SanadStatusAccess.DefautAccess;
using static PacketParser.PersianNameAttribute;
using System.Collections.Generic;
using System.ComponentModel;

namespace PacketParser.Access
{
    /// <summary>
    /// What a user may do with goods lent out (Amani Sadere); every permission is on until turned
    /// off.
    /// </summary>
    public class AmaniSadereAccess
    {
        /// <summary>
        /// Issuing has a single flag with no own-only twin, unlike delete, update, print and report
        /// below.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("صدور امانی صادره")]
        public bool AmaniSadere_Insert { get; set; } = true;

        /// <summary>
        /// Labelled for every user's documents; AmaniSadere_Delete_Self is the own-only
        /// counterpart.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("حذف امانی صادره (کلیه کاربران)")]
        public bool AmaniSadere_Delete { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("حذف امانی صادره (فقط خودش)")]
        public bool AmaniSadere_Delete_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("ویرایش امانی صادره (کلیه کاربران)")]
        public bool AmaniSadere_Update { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("ویرایش امانی صادره (فقط خودش)")]
        public bool AmaniSadere_Update_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("چاپ امانی صادره (کلیه کاربران)")]
        public bool AmaniSadere_Print { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("چاپ امانی صادره (فقط خودش)")]
        public bool AmaniSadere_Print_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("گزارش گیری امانی صادره (کلیه کاربران)")]
        public bool AmaniSadere_Report { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("گزارش گیری امانی صادره (فقط خودش)")]
        public bool AmaniSadere_ReportSelf { get; set; } = true;

        /// <summary>
        /// Labelled as changing a document's status; the per-status entries are kept separately in
        /// SanadStatusAccess.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("تغییر وضعیت امانی صادره")]
        public bool AmaniSadere_ChangeStatusSanad { get; set; } = true;

        /// <summary>
        /// Named without the AmaniSadere_ prefix, so its JSON key is the bare name. Renaming the
        /// property changes that key, and values already stored would then come back as the
        /// initializer's true.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("تغییر قیمت اقلام امانی صادره")]
        public bool EditPrice { get; set; } = true;

        /// <summary>
        /// Whether the documents this user saves make accounting entries (Sanad) and move stock
        /// (Kardex); both on unless turned off.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("امانی صادره سند حسابداری صادر کند")]
        public bool SanadAffective { get; set; } = true;

        /// <summary>
        /// Set independently of SanadAffective, so stock movement and accounting entries can be
        /// switched off one at a time.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("امانی صادره در کاردکس کالا اثر کند")]
        public bool KardexAffective { get; set; } = true;

        /// <summary>
        /// Starts as an empty list whose element type is specific to lent-out documents.
        /// </summary>
        public List<OrderAmaniKhorojSanadStatusAccess> SanadStatusAccess { get; set; } = new List<OrderAmaniKhorojSanadStatusAccess>();
        /// <summary>
        /// Created on construction, so a newly built object never holds null here.
        /// </summary>
        public OrderAmaniKhorojDefaultSanadStatusAccess SanadStatusDefaultAccess { get; set; } = new OrderAmaniKhorojDefaultSanadStatusAccess();
    }
}
