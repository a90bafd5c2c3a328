/*
 * Permission flags for stock counts, each starting true, and their two status-rule members. Unlike
 * the document parts, it has no own-only flags and no flags for accounting entries or stock
 * movement. It adds separate viewing flags for the count, its stock levels and its kardex.
 */
using PacketParser.Access.SanadStatusAccess;
using PacketParser.Access.SanadStatusAccess.DefautAccess;
using static PacketParser.PersianNameAttribute;
using System.Collections.Generic;
using System.ComponentModel;

namespace PacketParser.Access
{
    /// <summary>
    /// What a user may do with stock counts (Anbar Gardani); every permission is on until turned
    /// off.
    /// </summary>
    public class AnbarGardaniAccess
    {
        /// <summary>
        /// Viewing the count is its own flag, separate from viewing stock levels and viewing the
        /// kardex below.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("مشاهده انبارگردانی")]
        public bool AnbarGardani_See { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("صدور انبارگردانی")]
        public bool AnbarGardani_Insert { get; set; } = true;

        /// <summary>
        /// Update and delete carry only the all-users label; this part has no own-only versions.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("ویرایش انبارگردانی (کلیه کاربران)")]
        public bool AnbarGardani_Update { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("حذف انبارگردانی (کلیه کاربران)")]
        public bool AnbarGardani_Delete { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("مشاهده موجودی انبارگردانی")]
        public bool AnbarGardani_SeeMojodi { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("مشاهده کاردکس انبارگردانی")]
        public bool AnbarGardani_SeeKardex { get; set; } = true;

        /// <summary>
        /// Labelled as changing the count's status; per-status entries are kept in
        /// SanadStatusAccess.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("تغییر وضعیت انبارگردانی")]
        public bool AnbarGardani_ChangeStatusSanad { get; set; } = true;

        /// <summary>
        /// Bare name EditPrice, so its JSON key carries no prefix; renaming it would leave stored
        /// values unread and the flag would start true.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("تغییر قیمت اقلام انبارگردانی")]
        public bool EditPrice { get; set; } = true;

        /// <summary>
        /// Starts empty; the default object on the next line is created up front, so it is never
        /// null on a new object.
        /// </summary>
        public List<AnbarGardaniSanadStatusAccess> SanadStatusAccess { get; set; } = new List<AnbarGardaniSanadStatusAccess>();
        public AnbarGardaniDefaultSanadStatusAccess SanadStatusDefaultAccess { get; set; } = new AnbarGardaniDefaultSanadStatusAccess();
    }
}
