/*
 * Lists the priced items the program can name, each with a PersianName label: the entries of the
 * Bank region come first, then other market items. The members carry no explicit values, so each
 * one takes its position counted from zero, and the number stored or sent for an item depends only
 * on declaration order.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
  /// <summary>
  /// No base type is given, so the values are int. Adding, removing or reordering a member shifts
  /// every later value, and numbers saved earlier would then read as a different item; new members
  /// belong after gold_17_transfer.
  /// </summary>
  public enum TalaVaArz
  {
    #region Bank
    /// <summary>
    /// The region only groups lines for the editor and does not change the values: bank_aed is 0
    /// and the region's 46 members run in order to bank_zar at 45. The order is not strictly
    /// alphabetical, since bank_jpy (19) comes before bank_jod (20).
    /// </summary>
    [PersianName("درهم امارات (بانکی)")]
    bank_aed,
    [PersianName("افغانی (بانکی)")]
    bank_afn,
    [PersianName("صد درام ارمنستان (بانکی)")]
    bank_amd,
    [PersianName("دلار استرالیا (بانکی)")]
    bank_aud,
    [PersianName("منات آذربایجان (بانکی)")]
    bank_azn,
    [PersianName("صد تاکای بنگلادش (بانکی)")]
    bank_bdt,
    [PersianName("دینار بحرین (بانکی)")]
    bank_bhd,
    [PersianName("روبل بلاروس (بانکی)")]
    bank_byn,
    [PersianName("دلار کانادا (بانکی)")]
    bank_cad,
    [PersianName("فرانک سوئیس (بانکی)")]
    bank_chf,
    [PersianName("یوان چین (بانکی)")]
    bank_cny,
    [PersianName("کرون دانمارک (بانکی)")]
    bank_dkk,
    [PersianName("یورو (بانکی)")]
    bank_eur,
    [PersianName("پوند (بانکی)")]
    bank_gbp,
    [PersianName("لاری گرجستان (بانکی)")]
    bank_gel,
    [PersianName("دلار هنگ کنگ (بانکی)")]
    bank_hkd,
    [PersianName("هزار روپیه اندونزی (بانکی)")]
    bank_idr,
    [PersianName("روپیه هند (بانکی)")]
    bank_inr,
    [PersianName("صد دینار عراق (بانکی)")]
    bank_iqd,
    [PersianName("صد ین ژاپن (بانکی)")]
    bank_jpy,
    [PersianName("دينار اردن (بانکی)")]
    bank_jod,
    [PersianName("هزار وون کره جنوبی (بانکی)")]
    bank_krw,
    [PersianName("دینار کویت (بانکی)")]
    bank_kwd,
    [PersianName("صد تنگه قزاقستان (بانکی)")]
    bank_kzt,
    [PersianName("ده روپيه سريلانکا (بانکی)")]
    bank_lkr,
    [PersianName("دينار ليبی (بانکی)")]
    bank_lyd,
    [PersianName("کيات ميانمار (بانکی)")]
    bank_mmk,
    [PersianName("رینگیت مالزی (بانکی)")]
    bank_myr,
    [PersianName("کرون نروژ (بانکی)")]
    bank_nok,
    [PersianName("صد روپيه نپال (بانکی)")]
    bank_npr,
    [PersianName("دلار نيوزيلند (بانکی)")]
    bank_nzd,
    [PersianName("ریال عمان (بانکی)")]
    bank_omr,
    [PersianName("صد پزوی فيليپين (بانکی)")]
    bank_php,
    [PersianName("صد روپیه پاکستان (بانکی)")]
    bank_pkr,
    [PersianName("ریال قطر (بانکی)")]
    bank_qar,
    [PersianName("روبل روسیه (بانکی)")]
    bank_rub,
    [PersianName("ریال عربستان (بانکی)")]
    bank_sar,
    [PersianName("کرون سوئد (بانکی)")]
    bank_sek,
    [PersianName("دلار سنگاپور (بانکی)")]
    bank_sgd,
    [PersianName("لیر سوریه (بانکی)")]
    bank_syp,
    [PersianName("صد بات تایلند (بانکی)")]
    bank_thb,
    [PersianName("سامانی تاجيکستان (بانکی)")]
    bank_tjs,
    [PersianName("منات ترکمنستان (بانکی)")]
    bank_tmt,
    [PersianName("لیر ترکیه (بانکی)")]
    bank_try,
    [PersianName("دلار (بانکی)")]
    bank_usd,
    [PersianName("راند آفريقای جنوبی (بانکی)")]
    bank_zar,
    #endregion
    /// <summary>
    /// The first member after the region, base_global_tin, continues the count at 46.
    /// </summary>
    [PersianName("قلع")]
    base_global_tin,
    [PersianName("بیت کوین")]
    bitcoin,
    [PersianName("شاخص بورس")]
    bourse,
    [PersianName("نفت برنت")]
    brent,
    [PersianName("حباب سکه امامی")]
    coin_blubber,
    [PersianName("برنج")]
    commodity_rough_rice,
    [PersianName("مس")]
    copper,
    [PersianName("نفت خام")]
    crudeoil,
    /// <summary>
    /// The seven diff_ members run from 54 to 60.
    /// </summary>
    [PersianName("AUD/USD")]
    diff_aud_usd,
    [PersianName("EUR/USD")]
    diff_eur_usd,
    [PersianName("GBP/USD")]
    diff_gbp_usd,
    [PersianName("USD/AED")]
    diff_usd_aed,
    [PersianName("USD/KRW")]
    diff_usd_krw,
    [PersianName("USD/NZD")]
    diff_usd_nzd,
    [PersianName("USD/TRY")]
    diff_usd_try,
    [PersianName("اتانول")]
    ethanol,
    [PersianName("اتریوم")]
    ethereum,
    [PersianName("بنزین")]
    gasoline,
    /// <summary>
    /// The digits in a name are not its value: gc1 is 64, gc3 is 65 and gc35 is 77, and the missing
    /// gc2 leaves no gap.
    /// </summary>
    [PersianName("صندوق طلای لوتوس")]
    gc1,
    [PersianName("صندوق طلای مفید")]
    gc3,
    [PersianName("صندوق طلای گوهر")]
    gc10,
    [PersianName("صندوق طلای زر")]
    gc11,
    [PersianName("صندوق طلای کهربا")]
    gc12,
    [PersianName("تمام سکه ملت")]
    gc14,
    [PersianName("تمام سکه رفاه")]
    gc15,
    [PersianName("تمام سکه سامان")]
    gc17,
    [PersianName("تمام سکه آینده")]
    gc18,
    [PersianName("تمام سکه صادرات")]
    gc19,
    [PersianName("صندوق طلای نهال")]
    gc20,
    [PersianName("صندوق طلای نفیس")]
    gc22,
    [PersianName("صندوق طلای زرفام")]
    gc34,
    [PersianName("صندوق طلای مثقال")]
    gc35,
    /// <summary>
    /// In the same way general_3 is 78 and general_16 is 90; there is no general_8, yet general_7
    /// (82) and general_9 (83) are consecutive.
    /// </summary>
    [PersianName("آلومینیوم")]
    general_3,
    [PersianName("نیکل (تن)")]
    general_4,
    [PersianName("سرب (تن)")]
    general_5,
    [PersianName("روی (تن)")]
    general_6,
    [PersianName("مس (تن)")]
    general_7,
    [PersianName("بنزین (گالن)")]
    general_9,
    [PersianName("گاز طبیعی")]
    general_10,
    [PersianName("گازوئیل")]
    general_11,
    [PersianName("پنبه")]
    general_12,
    [PersianName("شکر")]
    general_13,
    [PersianName("سویا")]
    general_14,
    [PersianName("گندم")]
    general_15,
    [PersianName("ذرت")]
    general_16,
    /// <summary>
    /// geram18 is 91, and the geram and gerami entries run in declaration order from 91 to 96.
    /// </summary>
    [PersianName("طلای 18 عیار")]
    geram18,
    [PersianName("تابلوی طلافروشی")]
    geram18tablo,
    [PersianName("طلای 21 عیار")]
    geram21,
    [PersianName("طلای 24 عیار")]
    geram24,
    [PersianName("سکه گرمی")]
    gerami,
    [PersianName("حباب سکه گرمی")]
    gerami_blubber,
    [PersianName("مثقال / بر مبنای سکه")]
    gold_17,
    /// <summary>
    /// gold_17_transfer is the last member, at 98, which gives 99 members numbered 0 to 98.
    /// </summary>
    [PersianName("حباب آبشده")]
    gold_17_transfer
  }
}
