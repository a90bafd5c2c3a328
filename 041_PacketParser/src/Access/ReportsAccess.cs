/*
 * Holds which of thirteen accounting reports one user may open. Each report flag is set to true by
 * its initializer and mirrored by DefaultValue(true), so every report is allowed on a new object.
 * There are no own-only variants and no per-state lists.
 */
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;

namespace PacketParser.Access
{
    /// <summary>
    /// Which accounting reports a user may open; every report is allowed until turned off.
    /// </summary>
    public class ReportsAccess
    {
        /// <summary>
        /// The initializer sets the value and the attribute only describes it, so both must change
        /// together.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("گزارش اسناد")]
        public bool Report_Asnad { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("دفتر روزنامه")]
        public bool Report_Rozname { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("دفتر کل")]
        public bool Report_Kol { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("دفتر معین")]
        public bool Report_Moein { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("دفتر تفصیلی")]
        public bool Report_Tafsil { get; set; } = true;

        /// <summary>
        /// Moein2Tafsils and Tafsil2Moeins are labelled as reports in opposite directions between
        /// the two account levels, and each has its own flag.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("گزارش معین به تفصیل ها")]
        public bool Report_Moein2Tafsils { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("گزارش تفصیل به معین ها")]
        public bool Report_Tafsil2Moeins { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("گزارش تجمیعی تفصیلی")]
        public bool Report_TajmieTafsili { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("تراز آزمایشی")]
        public bool Report_TarazAzmayeshi { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("تراز حساب ها")]
        public bool Report_TarazeHesabha { get; set; } = true;

        /// <summary>
        /// Report_Tarazname is labelled as the balance sheet. It is distinct from
        /// Report_TarazAzmayeshi (trial balance) and Report_TarazeHesabha despite the similar
        /// names.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("ترازنامه")]
        public bool Report_Tarazname { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("سود و زیان")]
        public bool Report_SodoZian { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("گزارش معاملات فصلی")]
        public bool Report_TTMS { get; set; } = true;
    }
}
