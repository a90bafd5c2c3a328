/*
 * Holds the payment-document permission switches and per-status access. Delete, edit, print and
 * report each have an all-users switch and a _Self switch for the user's own documents. Alongside
 * these are switches for issuing documents and for reporting on previous days' documents. Every
 * bool starts true through its initializer, the status list starts empty and the default-status
 * object is created up front.
 */
using System.ComponentModel;

namespace PacketParser.Access
{
    public class PardakhtAccess
    {


        #region Pardakht
        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("صدور سند پرداخت")]
        public bool Pardakht_Insert { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("حذف سند پرداخت (کلیه کاربران) ")]
        public bool Pardakht_Delete { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("ویرایش سند پرداخت (کلیه کاربران) ")]
        public bool Pardakht_Update { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("ویرایش سند پرداخت (فقط خودش) ")]
        public bool Pardakht_Update_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("حذف سند پرداخت (فقط خودش) ")]
        public bool Pardakht_Delete_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("چاپ سند پرداخت (کلیه کاربران) ")]
        public bool Pardakht_Print { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("چاپ سند پرداخت (فقط خودش) ")]
        public bool Pardakht_Print_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("گزارش گیری اسناد پرداخت (کلیه کاربران) ")]
        public bool Pardakht_Report { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("گزارش گیری اسناد پرداخت (فقط خودش) ")]
        public bool Pardakht_ReportSelf { get; set; } = true;

        /// <summary>
        /// Separate from Pardakht_Report and Pardakht_ReportSelf; its label limits it to documents
        /// of previous days.
        /// </summary>
        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("گزارش گیری از اسناد پرداخت روز های قبل")]
        public bool Pardakht_ReportPreviuseDay { get; set; } = true;

        /// <summary>Changing a payment document's status in the status report (033 UcSanadStatusReportSelect), as the
        /// other documents' *_ChangeStatusSanad rights.</summary>
        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("تغییر وضعیت سند پرداخت")]
        public bool Pardakht_ChangeStatusSanad { get; set; } = true;


        /// <summary>
        /// A list of PardakhtSanadStatusAccess entries, created empty rather than null so callers
        /// can enumerate or add without a null check; unlike the switches it has no DefaultValue or
        /// PersianName attribute.
        /// </summary>
        public System.Collections.Generic.List<PacketParser.Access.SanadStatusAccess.PardakhtSanadStatusAccess> SanadStatusAccess { get; set; } = new System.Collections.Generic.List<PacketParser.Access.SanadStatusAccess.PardakhtSanadStatusAccess>();
        /// <summary>
        /// Constructed along with the object, so its members can be read at once.
        /// </summary>
        public PacketParser.Access.SanadStatusAccess.DefautAccess.PardakhtDefaultSanadStatusAccess SanadStatusDefaultAccess { get; set; } = new PacketParser.Access.SanadStatusAccess.DefautAccess.PardakhtDefaultSanadStatusAccess();
        #endregion
    }
}
