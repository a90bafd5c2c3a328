/*
 * Holds one user's production-document permissions as boolean flags. Each starts true through its
 * initializer and is mirrored by DefaultValue(true). There are insert and report flags, with the
 * report flag paired all-users and own-only, and three price-editing flags. There are no delete,
 * update or print flags. A per-state list and a default-state entry are built with the object.
 */
using PacketParser.Access.SanadStatusAccess;
using PacketParser.Access.SanadStatusAccess.DefautAccess;
using static PacketParser.PersianNameAttribute;
using System.Collections.Generic;
using System.ComponentModel;

namespace PacketParser.Access
{
    /// <summary>
    /// What a user may do with production (Tolid) documents; every permission is on until turned
    /// off.
    /// </summary>
    public class TolidAccess
    {
        [DefaultValue(true)]
        [PersianName("صدور تولید")]
        public bool Tolid_Insert { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("گزارش گیری تولید (کلیه کاربران)")]
        public bool Tolid_Report { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("گزارش گیری تولید (فقط خودش)")]
        public bool Tolid_ReportSelf { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("گزارش فرمول تولید")]
        public bool Tolid_Formula_Report { get; set; } = true;

        /// <summary>
        /// Three price flags are separate: the unit price (Fi Vahed) of the produced item, the
        /// product price, and the raw-material price. Turning one off leaves the others unchanged.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("تغییر فی واحد محصول تولیدی")]
        public bool Tolid_ChangeFiVahed { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("تغییر قیمت محصول")]
        public bool EditPriceMahsul { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("تغییر قیمت مواد اولیه")]
        public bool EditPriceMavad { get; set; } = true;

        /// <summary>
        /// Starts as an empty list of production-specific entries, not null.
        /// </summary>
        public List<TolidSanadStatusAccess> SanadStatusAccess { get; set; } = new List<TolidSanadStatusAccess>();
        public TolidDefaultSanadStatusAccess SanadStatusDefaultAccess { get; set; } = new TolidDefaultSanadStatusAccess();
    }
}
