/*
 * Holds one user's goods-receipt permissions as boolean flags. Each starts true through its
 * initializer, with a matching DefaultValue(true) and a PersianName label. Delete, update and
 * report come in all-users and own-only pairs, and there are no print flags. A per-state list and
 * a default-state entry are created with the object.
 */
using PacketParser.Access.SanadStatusAccess;
using PacketParser.Access.SanadStatusAccess.DefautAccess;
using static PacketParser.PersianNameAttribute;
using System.Collections.Generic;
using System.ComponentModel;

namespace PacketParser.Access
{
    /// <summary>
    /// What a user may do with goods receipts (Resid); every permission is on until turned off.
    /// </summary>
    public class ResidAccess
    {
        [DefaultValue(true)]
        [PersianName("صدور رسید")]
        public bool Resid_Insert { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("حذف رسید (کلیه کاربران)")]
        public bool Resid_Delete { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("حذف رسید (فقط خودش)")]
        public bool Resid_Delete_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("ویرایش رسید (کلیه کاربران)")]
        public bool Resid_Update { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("ویرایش رسید (فقط خودش)")]
        public bool Resid_Update_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("گزارش گیری رسید (کلیه کاربران)")]
        public bool Resid_Report { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("گزارش گیری رسید (فقط خودش)")]
        public bool Resid_ReportSelf { get; set; } = true;

        /// <summary>
        /// The label covers both receipts and Tahvil documents, and the name carries both words,
        /// although only this one flag exists for their state change.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("تغییر وضعیت رسید و حواله")]
        public bool Resid_Tahvil_ChangeStatusSanad { get; set; } = true;

        /// <summary>
        /// Starts as an empty list of receipt-specific entries rather than null.
        /// </summary>
        public List<ResidSanadStatusAccess> SanadStatusAccess { get; set; } = new List<ResidSanadStatusAccess>();
        /// <summary>
        /// Created at construction, so a fresh instance holds a non-null default entry.
        /// </summary>
        public ResidDefaultSanadStatusAccess SanadStatusDefaultAccess { get; set; } = new ResidDefaultSanadStatusAccess();
    }
}
