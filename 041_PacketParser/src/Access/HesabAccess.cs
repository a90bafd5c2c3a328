/*
 * Holds ten account permission switches: viewing, defining, editing and printing accounts, seeing
 * balances, and the lists of general, subsidiary and detail accounts and of detail-account groups.
 * Each is a bool auto-property set to true by its initializer and described by DefaultValue(true),
 * so a new instance grants them all.
 */
using System.ComponentModel;

namespace PacketParser.Access
{
    public class HesabAccess
    {

        #region Hesab
        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("مشاهده لیست حسابها")]
        public bool Hesab_See { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("تعریف حساب")]
        public bool Hesab_Insert { get; set; } = true;

        /// <summary>
        /// Despite the _Delete name, its label speaks of blocking an account, so this is the switch
        /// that governs blocking.
        /// </summary>
        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("مسدود کردن حساب ")]
        public bool Hesab_Delete { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("ویرایش حساب")]
        public bool Hesab_Update { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("مشاهده مانده موجودی")]
        public bool Hesab_SeeAccount { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("چاپ لیست حسابها")]
        public bool Hesab_Print { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("لیست حساب های کل")]
        public bool Hesab_Kol { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("لیست حساب های دفتر معین")]
        public bool Hesab_Moein { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("لیست حساب های تفصیلی")]
        public bool Hesab_Tafsil { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("گروه حساب های تفصیلی")]
        public bool Hesab_TafsilLevel { get; set; } = true;

        #endregion
    }
}
