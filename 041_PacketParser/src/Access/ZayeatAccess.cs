/*
 * Holds one user's permissions for waste documents as boolean flags. Each starts true through its
 * initializer, with a matching DefaultValue(true) and a PersianName label. Delete, update, print
 * and report come in all-users and own-only pairs. Two flags decide whether saved documents post
 * accounting entries and move stock. A per-state list and a default-state entry are created with
 * the object.
 */
using PacketParser.Access.SanadStatusAccess;
using PacketParser.Access.SanadStatusAccess.DefautAccess;
using static PacketParser.PersianNameAttribute;
using System.Collections.Generic;
using System.ComponentModel;

namespace PacketParser.Access
{
    /// <summary>
    /// What a user may do with waste (Zayeat) documents; every permission is on until turned off.
    /// </summary>
    public class ZayeatAccess
    {
        /// <summary>
        /// As elsewhere, the attribute only records the default; the initializer is what sets true,
        /// so edit both together.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("صدور ضایعات")]
        public bool Zayeat_Insert { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("حذف ضایعات (کلیه کاربران)")]
        public bool Zayeat_Delete { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("حذف ضایعات (فقط خودش)")]
        public bool Zayeat_Delete_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("ویرایش ضایعات (کلیه کاربران)")]
        public bool Zayeat_Update { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("ویرایش ضایعات (فقط خودش)")]
        public bool Zayeat_Update_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("چاپ ضایعات (کلیه کاربران)")]
        public bool Zayeat_Print { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("چاپ ضایعات (فقط خودش)")]
        public bool Zayeat_Print_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("گزارش گیری ضایعات (کلیه کاربران)")]
        public bool Zayeat_Report { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("گزارش گیری ضایعات (فقط خودش)")]
        public bool Zayeat_ReportSelf { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("تغییر وضعیت ضایعات")]
        public bool Zayeat_ChangeStatusSanad { get; set; } = true;

        /// <summary>
        /// Only price editing is covered here. There are no discount, tax or Avarez flags as in the
        /// sale and purchase classes.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("تغییر قیمت اقلام ضایعات")]
        public bool Zayeat_EditPrice { get; set; } = true;

        /// <summary>
        /// Whether the documents this user saves make accounting entries (Sanad) and move stock
        /// (Kardex); both on unless turned off.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("ضایعات سند حسابداری صادر کند")]
        public bool SanadAffective { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("ضایعات در کاردکس کالا اثر کند")]
        public bool KardexAffective { get; set; } = true;

        /// <summary>
        /// Starts as an empty list of waste-order entries rather than null.
        /// </summary>
        public List<OrderZayeatSanadStatusAccess> SanadStatusAccess { get; set; } = new List<OrderZayeatSanadStatusAccess>();
        /// <summary>
        /// Created at construction, so the default entry exists on every fresh instance.
        /// </summary>
        public OrderZayeatDefaultSanadStatusAccess SanadStatusDefaultAccess { get; set; } = new OrderZayeatDefaultSanadStatusAccess();
    }
}
