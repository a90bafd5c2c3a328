/*
 * Holds one user's permissions for receipts of money as boolean flags. Each starts true through
 * its initializer and carries a matching DefaultValue(true) and a PersianName label. Delete,
 * update, print and report come in all-users and own-only pairs. There are no accounting or stock
 * flags here. A per-state list and a default-state entry are built with the object.
 */
using PacketParser.Access.SanadStatusAccess;
using PacketParser.Access.SanadStatusAccess.DefautAccess;
using static PacketParser.PersianNameAttribute;
using System.Collections.Generic;
using System.ComponentModel;

namespace PacketParser.Access
{
    /// <summary>
    /// What a user may do with receipts (money received); every permission is on until turned off.
    /// </summary>
    public class ReceptionAccess
    {
        [DefaultValue(true)]
        [PersianName("صدور دریافت")]
        public bool Reception_Insert { get; set; } = true;

        /// <summary>
        /// This flag is labelled for all users' receipts; the own-only case is the separate
        /// Reception_Delete_Self flag below.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("حذف دریافت (کلیه کاربران)")]
        public bool Reception_Delete { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("حذف دریافت (فقط خودش)")]
        public bool Reception_Delete_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("ویرایش دریافت (کلیه کاربران)")]
        public bool Reception_Update { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("ویرایش دریافت (فقط خودش)")]
        public bool Reception_Update_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("چاپ دریافت (کلیه کاربران)")]
        public bool Reception_Print { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("چاپ دریافت (فقط خودش)")]
        public bool Reception_Print_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("گزارش گیری دریافت (کلیه کاربران)")]
        public bool Reception_Report { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("گزارش گیری دریافت (فقط خودش)")]
        public bool Reception_ReportSelf { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("تغییر وضعیت دریافت")]
        public bool Reception_ChangeStatusSanad { get; set; } = true;

        /// <summary>
        /// Labelled as editing a receipt without changing its date. It stands apart from the Update
        /// pair above, so it can be set independently of them.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("ویرایش دریافت بدون تغییر تاریخ")]
        public bool Reception_Update_NODate { get; set; } = true;

        /// <summary>
        /// Starts as an empty list, not null, with entries typed for receipts.
        /// </summary>
        public List<ReceptionSanadStatusAccess> SanadStatusAccess { get; set; } = new List<ReceptionSanadStatusAccess>();
        /// <summary>
        /// Non-null on a fresh object because it is created at construction.
        /// </summary>
        public ReceptionDefaultSanadStatusAccess SanadStatusDefaultAccess { get; set; } = new ReceptionDefaultSanadStatusAccess();
    }
}
