/*
 * Holds the accounting-voucher permission switches plus per-status access. Issuing comes in a full
 * form and a single-row form. Delete, edit, print and report each have an all-users switch and a
 * _Self switch for the user's own vouchers. Three more cover converting permanent vouchers to
 * temporary and back, and merging and renumbering vouchers. The bools start true, the status list
 * starts empty and the default-status object is constructed eagerly.
 */
using System.ComponentModel;

namespace PacketParser.Access
{
    public class ManualSanadAccess
    {

        #region ManualSanad
        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("صدور سند حسابداری")]
        public bool ManualSanad_Insert { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("صدور سند حسابداری یک سطری")]
        public bool ManualSanad_Insert_Simple { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("حذف سند حسابداری (کلیه کاربران) ")]
        public bool ManualSanad_Delete { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("ویرایش سند حسابداری (کلیه کاربران) ")]
        public bool ManualSanad_Update { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("ویرایش سند حسابداری (فقط خودش) ")]
        public bool ManualSanad_Update_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("حذف سند حسابداری (فقط خودش) ")]
        public bool ManualSanad_Delete_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("چاپ سند حسابداری (کلیه کاربران) ")]
        public bool ManualSanad_Print { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("چاپ سند حسابداری (فقط خودش) ")]
        public bool ManualSanad_Print_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("گزارش گیری اسناد حسابداری (کلیه کاربران) ")]
        public bool ManualSanad_Report { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("گزارش گیری اسناد حسابداری (فقط خودش) ")]
        public bool ManualSanad_ReportSelf { get; set; } = true;

        /// <summary>
        /// These three names start with a lowercase m; reflection lookups by name are
        /// case-sensitive by default, so they must be spelled exactly as written.
        /// </summary>
        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("تبدیل سند دائم به موقت")]
        public bool manualSanad_Permanent2temp { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("تبدیل سند موقت به دائم")]
        public bool manualSanad_Temp2Permanent { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("تجمیع و تغییر شماره اسناد")]
        public bool manualSanad_AggSanad { get; set; } = true;
        /// <summary>
        /// Holds ManualSanadSanadStatusAccess entries and starts empty rather than null, so it can
        /// be enumerated or appended to directly; it carries no DefaultValue or PersianName
        /// attribute.
        /// </summary>
        public System.Collections.Generic.List<PacketParser.Access.SanadStatusAccess.ManualSanadSanadStatusAccess> SanadStatusAccess { get; set; } = new System.Collections.Generic.List<PacketParser.Access.SanadStatusAccess.ManualSanadSanadStatusAccess>();
        /// <summary>
        /// Eagerly constructed, so its members can be read without a null check unless a setter or
        /// loader assigns null.
        /// </summary>
        public PacketParser.Access.SanadStatusAccess.DefautAccess.SanadDefaultSanadStatusAccess SanadStatusDefaultAccess { get; set; } = new PacketParser.Access.SanadStatusAccess.DefautAccess.SanadDefaultSanadStatusAccess();
        #endregion
    }
}
