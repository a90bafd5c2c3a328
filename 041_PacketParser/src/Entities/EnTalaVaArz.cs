/*
 * Defines one enum that lists every market quote the parser can name: open-market currency rates,
 * a stock index, gold, silver and fund prices, several buy and sell rate families, bank rates,
 * bullion ounces, coins, currency pairs, energy, metals, crops and crypto. Each member carries a
 * Persian display label through the PersianName attribute reached via PersianNameAttribute. The
 * members set no values, so each one's integer is its position in the list, counting from 0. The
 * enum value holds only that integer, so a label must be read from the member's field attributes
 * by reflection, and renaming a member leaves its label unchanged.
 */
namespace PacketParser.Entities
{
    /// <summary>
    /// The compiler numbers members 0, 1, 2 … in declaration order, so price_dollar_rl is 0,
    /// price_eur 1 and price_aed 2. Inserting or moving a member shifts every later number, so a
    /// stored or cast integer would then name a different member. The member names are the exact
    /// strings Enum.ToString returns and Enum.Parse expects, so renaming one changes any text
    /// produced or accepted that way.
    /// </summary>
    public enum EnTalaVaArz
    {
        /// <summary>
        /// As value 0, price_dollar_rl is also default(EnTalaVaArz), so a field of this type that
        /// is never assigned reads as price_dollar_rl, not as an empty state.
        /// </summary>
        [PersianNameAttribute.PersianName("دلار بازار آزاد")]
        price_dollar_rl,

        /// <summary>
        /// The suffixes from here through price_tmt are lowercase ISO 4217 currency codes, so the
        /// code alone identifies the currency.
        /// </summary>
        [PersianNameAttribute.PersianName("یورو")]
        price_eur,

        [PersianNameAttribute.PersianName("درهم امارات")]
        price_aed,

        [PersianNameAttribute.PersianName("پوند انگلیس")]
        price_gbp,

        [PersianNameAttribute.PersianName("لیر ترکیه")]
        price_try,

        [PersianNameAttribute.PersianName("فرانک سوئیس")]
        price_chf,

        [PersianNameAttribute.PersianName("یوان چین")]
        price_cny,

        [PersianNameAttribute.PersianName("ین ژاپن")]
        price_jpy,

        [PersianNameAttribute.PersianName("وون کره جنوبی")]
        price_krw,

        [PersianNameAttribute.PersianName("دلار کانادا")]
        price_cad,

        [PersianNameAttribute.PersianName("دلار استرالیا")]
        price_aud,

        [PersianNameAttribute.PersianName("دلار نیوزیلند")]
        price_nzd,

        [PersianNameAttribute.PersianName("دلار سنگاپور")]
        price_sgd,

        [PersianNameAttribute.PersianName("روپیه هند")]
        price_inr,

        [PersianNameAttribute.PersianName("روپیه پاکستان")]
        price_pkr,

        [PersianNameAttribute.PersianName("دینار عراق")]
        price_iqd,

        [PersianNameAttribute.PersianName("لیر سوریه")]
        price_syp,

        [PersianNameAttribute.PersianName("افغانی")]
        price_afn,

        [PersianNameAttribute.PersianName("کرون دانمارک")]
        price_dkk,

        [PersianNameAttribute.PersianName("کرون سوئد")]
        price_sek,

        [PersianNameAttribute.PersianName("کرون نروژ")]
        price_nok,

        [PersianNameAttribute.PersianName("ریال عربستان")]
        price_sar,

        [PersianNameAttribute.PersianName("ریال قطر")]
        price_qar,

        [PersianNameAttribute.PersianName("ریال عمان")]
        price_omr,

        [PersianNameAttribute.PersianName("دینار کویت")]
        price_kwd,

        [PersianNameAttribute.PersianName("دینار بحرین")]
        price_bhd,

        [PersianNameAttribute.PersianName("رینگیت مالزی")]
        price_myr,

        [PersianNameAttribute.PersianName("بات تایلند")]
        price_thb,

        [PersianNameAttribute.PersianName("دلار هنگ کنگ")]
        price_hkd,

        [PersianNameAttribute.PersianName("روبل روسیه")]
        price_rub,

        [PersianNameAttribute.PersianName("منات آذربایجان")]
        price_azn,

        [PersianNameAttribute.PersianName("درام ارمنستان")]
        price_amd,

        [PersianNameAttribute.PersianName("لاری گرجستان")]
        price_gel,

        [PersianNameAttribute.PersianName("سوم قرقیزستان")]
        price_kgs,

        [PersianNameAttribute.PersianName("سامانی تاجیکستان")]
        price_tjs,

        [PersianNameAttribute.PersianName("منات ترکمنستان")]
        price_tmt,

        /// <summary>
        /// bourse has value 36, because the 36 currency members above it take values 0 through 35.
        /// </summary>
        [PersianNameAttribute.PersianName("شاخص بورس")]
        bourse,

        /// <summary>
        /// The labels mix digit systems. geram18 uses Latin "18", while geram21 below uses Persian
        /// "۲۱". A text match on labels treats these as different characters.
        /// </summary>
        [PersianNameAttribute.PersianName("طلای 18 عیار")]
        geram18,

        [PersianNameAttribute.PersianName("تابلوی طلافروشی")]
        geram18tablo,

        [PersianNameAttribute.PersianName("طلای ۲۱ عیار")]
        geram21,

        /// <summary>
        /// gold_740k's label begins with the same text as geram18's and adds " / 740". A prefix
        /// match on the label can therefore return either member.
        /// </summary>
        [PersianNameAttribute.PersianName("طلای 18 عیار / 740")]
        gold_740k,

        [PersianNameAttribute.PersianName("طلای 24 عیار")]
        geram24,

        [PersianNameAttribute.PersianName("طلای دست دوم")]
        gold_mini_size,

        [PersianNameAttribute.PersianName("مثقال طلا")]
        mesghal,

        /// <summary>
        /// The three gold_17 members are distinguished only by their suffix and label, so a lookup
        /// on the shared "gold_17" stem matches all three.
        /// </summary>
        [PersianNameAttribute.PersianName("مثقال / بدون حباب")]
        gold_17,

        [PersianNameAttribute.PersianName("حباب آبشده")]
        gold_17_transfer,

        [PersianNameAttribute.PersianName("مثقال / بر مبنای سکه")]
        gold_17_coin,

        [PersianNameAttribute.PersianName("آبشده نقدی")]
        gold_futures,

        [PersianNameAttribute.PersianName("آبشده بنکداری")]
        gold_melted_wholesale,

        /// <summary>
        /// Each gold_ member has its own label, so the name stem alone does not show which label
        /// belongs to which member.
        /// </summary>
        [PersianNameAttribute.PersianName("آبشده کمتر از کیلو")]
        gold_world_futures,

        [PersianNameAttribute.PersianName("گرم نقره ۹۲۵")]
        silver_925,

        [PersianNameAttribute.PersianName("گرم نقره ۹۹۹")]
        silver_999,

        /// <summary>
        /// The number after gc does not follow list order: gc3 comes first with value 52, then gc1
        /// with 53. Enum conversions use the position, never that suffix.
        /// </summary>
        [PersianNameAttribute.PersianName("صندوق طلای مفید")]
        gc3,

        [PersianNameAttribute.PersianName("صندوق طلای لوتوس")]
        gc1,

        [PersianNameAttribute.PersianName("صندوق طلای زر")]
        gc11,

        [PersianNameAttribute.PersianName("صندوق طلای گوهر")]
        gc10,

        [PersianNameAttribute.PersianName("صندوق طلای گنج")]
        gc22,

        [PersianNameAttribute.PersianName("صندوق طلای نفیس")]
        gc21,

        [PersianNameAttribute.PersianName("صندوق طلای نهال")]
        gc20,

        [PersianNameAttribute.PersianName("صندوق طلای کهربا")]
        gc12,

        [PersianNameAttribute.PersianName("صندوق طلای زرفام")]
        gc34,

        [PersianNameAttribute.PersianName("صندوق طلای مثقال")]
        gc35,

        /// <summary>
        /// The suffixes in the sana_buy_ group are lowercase ISO 4217 codes. This group and the
        /// sana_sell_ group below hold the same 16 codes in the same order.
        /// </summary>
        [PersianNameAttribute.PersianName("دلار آمریکا _ خرید سنایی")]
        sana_buy_usd,

        [PersianNameAttribute.PersianName("یورو _ خرید سنایی")]
        sana_buy_eur,

        [PersianNameAttribute.PersianName("درهم امارات _ خرید سنایی")]
        sana_buy_aed,

        [PersianNameAttribute.PersianName("روپیه هند _ خرید سنایی")]
        sana_buy_inr,

        [PersianNameAttribute.PersianName("لیر ترکیه _ خرید سنایی")]
        sana_buy_try,

        [PersianNameAttribute.PersianName("روبل روسیه _ خرید سنایی")]
        sana_buy_rub,

        [PersianNameAttribute.PersianName("یوان چین _ خرید سنایی")]
        sana_buy_cny,

        [PersianNameAttribute.PersianName("وون کره جنوبی _ خرید سنایی")]
        sana_buy_krw,

        [PersianNameAttribute.PersianName("فرانک سوئیس _ خرید سنایی")]
        sana_buy_chf,

        [PersianNameAttribute.PersianName("ین ژاپن _ خرید سنایی")]
        sana_buy_jpy,

        [PersianNameAttribute.PersianName("دلار کانادا _ خرید سنایی")]
        sana_buy_cad,

        [PersianNameAttribute.PersianName("پوند انگلیس _ خرید سنایی")]
        sana_buy_gbp,

        [PersianNameAttribute.PersianName("کرون سوئد _ خرید سنایی")]
        sana_buy_sek,

        [PersianNameAttribute.PersianName("کرون نروژ _ خرید سنایی")]
        sana_buy_nok,

        [PersianNameAttribute.PersianName("دینار عراق _ خرید سنایی")]
        sana_buy_iqd,

        [PersianNameAttribute.PersianName("دلار استرالیا _ خرید سنایی")]
        sana_buy_aud,

        /// <summary>
        /// Because the sana_buy_ and sana_sell_ lists match, each sell member's value is 16 more
        /// than its buy partner's. For example, sana_buy_usd is 62 and sana_sell_usd is 78. Any
        /// pairing done by arithmetic relies on the two lists staying in step.
        /// </summary>
        [PersianNameAttribute.PersianName("دلار _ فروش سنایی")]
        sana_sell_usd,

        [PersianNameAttribute.PersianName("یورو _ فروش سنایی")]
        sana_sell_eur,

        [PersianNameAttribute.PersianName("درهم _ فروش سنایی")]
        sana_sell_aed,

        [PersianNameAttribute.PersianName("روپیه هند _ فروش سنایی")]
        sana_sell_inr,

        [PersianNameAttribute.PersianName("لیر ترکیه _ فروش سنایی")]
        sana_sell_try,

        [PersianNameAttribute.PersianName("روبل روسیه _ فروش سنایی")]
        sana_sell_rub,

        [PersianNameAttribute.PersianName("یوان چین _ فروش سنایی")]
        sana_sell_cny,

        [PersianNameAttribute.PersianName("وون کره  _ فروش سناییجنوبی")]
        sana_sell_krw,

        [PersianNameAttribute.PersianName("فرانک سوئیس _ فروش سنایی")]
        sana_sell_chf,

        /// <summary>
        /// The sana_sell_jpy label begins with "100", but the sana_buy_jpy label above has no
        /// count. Any per-quantity basis for these quotes appears only in the label text, not in
        /// the member.
        /// </summary>
        [PersianNameAttribute.PersianName("100 ین ژاپن _ فروش سنایی")]
        sana_sell_jpy,

        [PersianNameAttribute.PersianName("دلار کانادا _ فروش سنایی")]
        sana_sell_cad,


        /// <summary>
        /// From here the member values are the position count, not a multiple of the spacing. For
        /// example, sana_sell_gbp is 89, directly after sana_sell_cad at 88.
        /// </summary>
        [PersianNameAttribute.PersianName("پوند انگلیس _ فروش سنایی")]
        sana_sell_gbp,

        [PersianNameAttribute.PersianName("کرون سوئد _ فروش سنایی")]
        sana_sell_sek,

        [PersianNameAttribute.PersianName("کرون نروژ _ فروش سنایی")]
        sana_sell_nok,

        [PersianNameAttribute.PersianName("دینار عراق _ فروش سنایی")]
        sana_sell_iqd,

        [PersianNameAttribute.PersianName("دلار استرالیا _ فروش سنایی")]
        sana_sell_aud,

        [PersianNameAttribute.PersianName("دلار صرافی\u200C ملی (خرید) _ خرید سنایی")]
        sana_real_buy_usd,

        [PersianNameAttribute.PersianName("یورو صرافی\u200C ملی (خرید) _ خرید سنایی")]
        sana_real_buy_eur,

        [PersianNameAttribute.PersianName("دلار صرافی\u200C ملی (فروش) _ فروش سنایی")]
        sana_real_sell_usd,

        [PersianNameAttribute.PersianName("یورو صرافی\u200C ملی (فروش)")]
        sana_real_sell_eur,

        /// <summary>
        /// The ice_ members have no buy/sell split. There are four of them, with values 98 through
        /// 101, which sit between the sana_real_ and nima_ groups.
        /// </summary>
        [PersianNameAttribute.PersianName("دلار (بازار متشکل ارزی)")]
        ice_usd,

        [PersianNameAttribute.PersianName("یورو (بازار متشکل ارزی)")]
        ice_eur,

        [PersianNameAttribute.PersianName("روبل (بازار متشکل ارزی)")]
        ice_rub,

        [PersianNameAttribute.PersianName("دینار عراق (بازار متشکل ارزی)")]
        ice_iqd,

        /// <summary>
        /// The nima_buy_ and nima_sell_ groups repeat the 16-code order of the sana_ groups.
        /// nima_buy_usd is 102 and nima_sell_usd is 118, so each sell member is again its buy
        /// partner plus 16.
        /// </summary>
        [PersianNameAttribute.PersianName("دلار آمریکا _ خرید نیمایی")]
        nima_buy_usd,

        [PersianNameAttribute.PersianName("یورو _ خرید نیمایی")]
        nima_buy_eur,

        [PersianNameAttribute.PersianName("درهم امارات _ خرید نیمایی")]
        nima_buy_aed,

        [PersianNameAttribute.PersianName("روپیه هند _ خرید نیمایی")]
        nima_buy_inr,

        /// <summary>
        /// This label has two spaces before the underscore, while most nima labels have one. An
        /// exact string comparison on the label sees that difference.
        /// </summary>
        [PersianNameAttribute.PersianName("لیر ترکیه  _ خرید نیمایی")]
        nima_buy_try,

        [PersianNameAttribute.PersianName("روبل روسیه _ خرید نیمایی")]
        nima_buy_rub,

        [PersianNameAttribute.PersianName("یوان چین _ خرید نیمایی")]
        nima_buy_cny,

        [PersianNameAttribute.PersianName("وون کره جنوبی _ خرید نیمایی")]
        nima_buy_krw,

        [PersianNameAttribute.PersianName("فرانک سوئیس _ خرید نیمایی")]
        nima_buy_chf,

        [PersianNameAttribute.PersianName("ین ژاپن _ خرید نیمایی")]
        nima_buy_jpy,

        [PersianNameAttribute.PersianName("دلار کانادا _ خرید نیمایی")]
        nima_buy_cad,

        [PersianNameAttribute.PersianName("پوند انگلیس _ خرید نیمایی")]
        nima_buy_gbp,

        [PersianNameAttribute.PersianName("کرون سوئد _ خرید نیمایی")]
        nima_buy_sek,

        [PersianNameAttribute.PersianName("کرون نروژ _ خرید نیمایی")]
        nima_buy_nok,

        [PersianNameAttribute.PersianName("دینار عراق _ خرید نیمایی")]
        nima_buy_iqd,

        [PersianNameAttribute.PersianName("دلار استرالیا _ خرید نیمایی")]
        nima_buy_aud,

        [PersianNameAttribute.PersianName("دلار آمریکا _ فروش نیمایی")]
        nima_sell_usd,

        [PersianNameAttribute.PersianName("یورو _ فروش نیمایی")]
        nima_sell_eur,

        [PersianNameAttribute.PersianName("درهم امارات _ فروش نیمایی")]
        nima_sell_aed,

        [PersianNameAttribute.PersianName("روپیه هند _ فروش نیمایی")]
        nima_sell_inr,

        [PersianNameAttribute.PersianName("لیر ترکیه _ فروش نیمایی")]
        nima_sell_try,

        [PersianNameAttribute.PersianName("روبل روسیه _ فروش نیمایی")]
        nima_sell_rub,


        /// <summary>
        /// Blank lines between members have no effect on numbering. nima_sell_cny is 124, one after
        /// nima_sell_rub.
        /// </summary>
        [PersianNameAttribute.PersianName("یوان چین _ فروش نیمایی")]
        nima_sell_cny,


        [PersianNameAttribute.PersianName("وون کره جنوبی _ فروش نیمایی")]
        nima_sell_krw,


        [PersianNameAttribute.PersianName("فرانک سوئیس _ فروش نیمایی")]
        nima_sell_chf,

        [PersianNameAttribute.PersianName("ین ژاپن _ فروش نیمایی")]
        nima_sell_jpy,

        [PersianNameAttribute.PersianName("دلار کانادا _ فروش نیمایی")]
        nima_sell_cad,

        [PersianNameAttribute.PersianName("پوند انگلیس _ فروش نیمایی")]
        nima_sell_gbp,

        [PersianNameAttribute.PersianName("کرون سوئد _ فروش نیمایی")]
        nima_sell_sek,

        [PersianNameAttribute.PersianName("کرون نروژ _ فروش نیمایی")]
        nima_sell_nok,

        [PersianNameAttribute.PersianName("دینار عراق _ فروش نیمایی")]
        nima_sell_iqd,

        [PersianNameAttribute.PersianName("دلار استرالیا _ فروش نیمایی")]
        nima_sell_aud,

        /// <summary>
        /// The bank_ group covers more codes than the sana_ and nima_ groups, including npr, kzt,
        /// lyd, zar, byn, php, idr, jod, mmk, lkr and bdt. It also follows its own order, so the
        /// plus-16 pairing used by those groups does not carry over to it.
        /// </summary>
        [PersianNameAttribute.PersianName("دلار (بانکی)")]
        bank_usd,

        [PersianNameAttribute.PersianName("یورو (بانکی)")]
        bank_eur,

        [PersianNameAttribute.PersianName("پوند (بانکی)")]
        bank_gbp,

        [PersianNameAttribute.PersianName("درهم امارات (بانکی)")]
        bank_aed,

        [PersianNameAttribute.PersianName("فرانک سوئیس (بانکی)")]
        bank_chf,

        [PersianNameAttribute.PersianName("لیر ترکیه (بانکی)")]
        bank_try,

        [PersianNameAttribute.PersianName("یوان چین (بانکی)")]
        bank_cny,

        /// <summary>
        /// Several bank labels start with a count word, as here and for krw, thb, npr, amd, kzt,
        /// iqd, pkr, php, idr, lkr and bdt. That count exists only in the label, so the member name
        /// does not reveal it.
        /// </summary>
        [PersianNameAttribute.PersianName("صد ین ژاپن (بانکی)")]
        bank_jpy,

        [PersianNameAttribute.PersianName("دلار سنگاپور (بانکی)")]
        bank_sgd,

        [PersianNameAttribute.PersianName("دلار استرالیا (بانکی)")]
        bank_aud,

        [PersianNameAttribute.PersianName("دلار هنگ کنگ (بانکی)")]
        bank_hkd,

        [PersianNameAttribute.PersianName("هزار وون کره جنوبی (بانکی)")]
        bank_krw,

        [PersianNameAttribute.PersianName("صد بات تایلند (بانکی)")]
        bank_thb,

        [PersianNameAttribute.PersianName("رینگیت مالزی (بانکی)")]
        bank_myr,

        /// <summary>
        /// This label and several below use the Arabic yeh (ي), where most labels use the Persian
        /// yeh (ی). They are different code points, so label searches must handle both.
        /// </summary>
        [PersianNameAttribute.PersianName("صد روپيه نپال (بانکی)")]
        bank_npr,

        [PersianNameAttribute.PersianName("روبل روسیه (بانکی)")]
        bank_rub,

        [PersianNameAttribute.PersianName("منات آذربایجان (بانکی)")]
        bank_azn,

        [PersianNameAttribute.PersianName("صد درام ارمنستان (بانکی)")]
        bank_amd,

        [PersianNameAttribute.PersianName("سامانی تاجيکستان (بانکی)")]
        bank_tjs,

        [PersianNameAttribute.PersianName("صد تنگه قزاقستان (بانکی)")]
        bank_kzt,

        [PersianNameAttribute.PersianName("کرون سوئد (بانکی)")]
        bank_sek,

        [PersianNameAttribute.PersianName("کرون دانمارک (بانکی)")]
        bank_dkk,

        [PersianNameAttribute.PersianName("کرون نروژ (بانکی)")]
        bank_nok,

        [PersianNameAttribute.PersianName("ریال عربستان (بانکی)")]
        bank_sar,

        [PersianNameAttribute.PersianName("دینار کویت (بانکی)")]
        bank_kwd,

        [PersianNameAttribute.PersianName("ریال عمان (بانکی)")]
        bank_omr,

        [PersianNameAttribute.PersianName("صد دینار عراق (بانکی)")]
        bank_iqd,

        [PersianNameAttribute.PersianName("دینار بحرین (بانکی)")]
        bank_bhd,

        [PersianNameAttribute.PersianName("لیر سوریه (بانکی)")]
        bank_syp,

        [PersianNameAttribute.PersianName("ریال قطر (بانکی)")]
        bank_qar,

        [PersianNameAttribute.PersianName("دينار ليبی (بانکی)")]
        bank_lyd,

        [PersianNameAttribute.PersianName("روپیه هند (بانکی)")]
        bank_inr,

        [PersianNameAttribute.PersianName("صد روپیه پاکستان (بانکی)")]
        bank_pkr,

        [PersianNameAttribute.PersianName("افغانی (بانکی)")]
        bank_afn,

        [PersianNameAttribute.PersianName("راند آفريقای جنوبی (بانکی)")]
        bank_zar,

        [PersianNameAttribute.PersianName("روبل بلاروس (بانکی)")]
        bank_byn,

        [PersianNameAttribute.PersianName("منات ترکمنستان (بانکی)")]
        bank_tmt,

        [PersianNameAttribute.PersianName("صد پزوی فيليپين (بانکی)")]
        bank_php,

        [PersianNameAttribute.PersianName("هزار روپیه اندونزی (بانکی)")]
        bank_idr,

        [PersianNameAttribute.PersianName("لاری گرجستان (بانکی)")]
        bank_gel,

        [PersianNameAttribute.PersianName("دينار اردن (بانکی)")]
        bank_jod,

        [PersianNameAttribute.PersianName("کيات ميانمار (بانکی)")]
        bank_mmk,

        [PersianNameAttribute.PersianName("ده روپيه سريلانکا (بانکی)")]
        bank_lkr,

        [PersianNameAttribute.PersianName("صد تاکای بنگلادش (بانکی)")]
        bank_bdt,

        [PersianNameAttribute.PersianName("دلار نيوزيلند (بانکی)")]
        bank_nzd,

        [PersianNameAttribute.PersianName("دلار کانادا (بانکی)")]
        bank_cad,

        /// <summary>
        /// ons, silver, platinum and palladium are priced per ounce according to their labels.
        /// Their values run from 178 through 181.
        /// </summary>
        [PersianNameAttribute.PersianName("انس طلا")]
        ons,

        [PersianNameAttribute.PersianName("انس نقره")]
        silver,

        [PersianNameAttribute.PersianName("انس پلاتین")]
        platinum,

        [PersianNameAttribute.PersianName("انس پالادیوم")]
        palladium,

        /// <summary>
        /// The coin members, their _blubber counterparts and their retail_ counterparts appear in
        /// the same order: sekee, sekeb, nim, rob, gerami. The first blubber member is named
        /// coin_blubber, not sekee_blubber, and only its label ties it to sekee.
        /// </summary>
        [PersianNameAttribute.PersianName("سکه امامی")]
        sekee,

        [PersianNameAttribute.PersianName("سکه بهار آزادی")]
        sekeb,

        [PersianNameAttribute.PersianName("نیم سکه")]
        nim,

        [PersianNameAttribute.PersianName("ربع سکه")]
        rob,

        [PersianNameAttribute.PersianName("سکه گرمی")]
        gerami,

        [PersianNameAttribute.PersianName("حباب سکه امامی")]
        coin_blubber,

        [PersianNameAttribute.PersianName("حباب سکه بهار آزادی")]
        sekeb_blubber,

        [PersianNameAttribute.PersianName("حباب نیم سکه")]
        nim_blubber,

        [PersianNameAttribute.PersianName("حباب ربع سکه")]
        rob_blubber,

        [PersianNameAttribute.PersianName("حباب سکه گرمی")]
        gerami_blubber,

        [PersianNameAttribute.PersianName("سکه امامی _ تک")]
        retail_sekee,

        /// <summary>
        /// retail_sekeb's label is identical to sekeb's. A lookup from label back to member cannot
        /// tell these two apart and will return whichever it finds first.
        /// </summary>
        [PersianNameAttribute.PersianName("سکه بهار آزادی")]
        retail_sekeb,

        [PersianNameAttribute.PersianName("نیم سکه _ تک")]
        retail_nim,

        [PersianNameAttribute.PersianName("ربع سکه _ تک")]
        retail_rob,

        [PersianNameAttribute.PersianName("سکه گرمی _ تک")]
        retail_gerami,

        /// <summary>
        /// As with the funds above, the gc number here does not follow list order. gc19 comes
        /// first, and values are assigned by position only.
        /// </summary>
        [PersianNameAttribute.PersianName("تمام سکه صادرات")]
        gc19,

        [PersianNameAttribute.PersianName("تمام سکه ملت")]
        gc14,

        [PersianNameAttribute.PersianName("تمام سکه رفاه")]
        gc15,

        [PersianNameAttribute.PersianName("تمام سکه آینده")]
        gc18,

        [PersianNameAttribute.PersianName("تمام سکه سامان")]
        gc17,

        /// <summary>
        /// The diff_ labels are Latin currency pairs, and each member name follows the base/quote
        /// order of its label. For example, diff_eur_usd is EUR/USD and diff_usd_cad is USD/CAD, so
        /// the quote direction varies from pair to pair.
        /// </summary>
        [PersianNameAttribute.PersianName("EUR/USD")]
        diff_eur_usd,

        [PersianNameAttribute.PersianName("GBP/USD")]
        diff_gbp_usd,

        [PersianNameAttribute.PersianName("USD/CAD")]
        diff_usd_cad,

        [PersianNameAttribute.PersianName("USD/JPY")]
        diff_usd_jpy,

        [PersianNameAttribute.PersianName("USD/CHF")]
        diff_usd_chf,

        [PersianNameAttribute.PersianName("AUD/USD")]
        diff_aud_usd,

        [PersianNameAttribute.PersianName("USD/TRY")]
        diff_usd_try,

        [PersianNameAttribute.PersianName("USD/AED")]
        diff_usd_aed,

        [PersianNameAttribute.PersianName("USD/NZD")]
        diff_usd_nzd,

        [PersianNameAttribute.PersianName("USD/KRW")]
        diff_usd_krw,

        [PersianNameAttribute.PersianName("USD/CNY")]
        diff_usd_cny,

        [PersianNameAttribute.PersianName("USD/AZN")]
        diff_usd_azn,

        /// <summary>
        /// oil, oil_brent and oil_opec each have a different label. Further down, brent reuses
        /// oil_brent's label exactly.
        /// </summary>
        [PersianNameAttribute.PersianName("نفت سبک")]
        oil,

        [PersianNameAttribute.PersianName("نفت برنت")]
        oil_brent,

        [PersianNameAttribute.PersianName("نفت اپک")]
        oil_opec,

        /// <summary>
        /// The general_ suffixes are neither consecutive nor in list order: 9, 10 and 11 come
        /// first, then 3 through 7, then 12 through 16. general_9 has value 219 whatever its suffix
        /// says.
        /// </summary>
        [PersianNameAttribute.PersianName("بنزین (گالن)")]
        general_9,

        [PersianNameAttribute.PersianName("گاز طبیعی")]
        general_10,

        [PersianNameAttribute.PersianName("گازوئیل")]
        general_11,

        [PersianNameAttribute.PersianName("آلومینیوم")]
        general_3,

        [PersianNameAttribute.PersianName("نیکل (تن)")]
        general_4,

        [PersianNameAttribute.PersianName("سرب (تن)")]
        general_5,

        [PersianNameAttribute.PersianName("روی (تن)")]
        general_6,

        [PersianNameAttribute.PersianName("مس (تن)")]
        general_7,

        /// <summary>
        /// base_global_tin breaks the general_ naming of the members around it. Code that selects
        /// members by the "general_" prefix will skip it.
        /// </summary>
        [PersianNameAttribute.PersianName("قلع")]
        base_global_tin,

        [PersianNameAttribute.PersianName("پنبه")]
        general_12,

        [PersianNameAttribute.PersianName("شکر")]
        general_13,

        [PersianNameAttribute.PersianName("سویا")]
        general_14,

        [PersianNameAttribute.PersianName("گندم")]
        general_15,

        [PersianNameAttribute.PersianName("ذرت")]
        general_16,

        /// <summary>
        /// commodity_rough_rice likewise sits among the general_ members under a different prefix.
        /// </summary>
        [PersianNameAttribute.PersianName("برنج")]
        commodity_rough_rice,

        [PersianNameAttribute.PersianName("رودیوم")]
        rhodium,

        /// <summary>
        /// copper's label is the same word as general_7's, but general_7 adds a parenthesised unit.
        /// The two labels are different strings even though they share that word.
        /// </summary>
        [PersianNameAttribute.PersianName("مس")]
        copper,

        /// <summary>
        /// brent's label is identical to oil_brent's, and naturalgas below matches general_10. Each
        /// of these label pairs maps back to two members.
        /// </summary>
        [PersianNameAttribute.PersianName("نفت برنت")]
        brent,

        [PersianNameAttribute.PersianName("نفت خام")]
        crudeoil,

        [PersianNameAttribute.PersianName("گاز طبیعی")]
        naturalgas,

        [PersianNameAttribute.PersianName("بنزین")]
        gasoline,

        [PersianNameAttribute.PersianName("اتانول")]
        ethanol,

        /// <summary>
        /// bitcoin, ethereum and ripple take the three highest values, 241 through 243.
        /// </summary>
        [PersianNameAttribute.PersianName("بیت کوین")]
        bitcoin,

        [PersianNameAttribute.PersianName("اتریوم")]
        ethereum,

        /// <summary>
        /// ripple is the last member, with value 243. A member added after it gets 244 and leaves
        /// every existing value unchanged. The missing trailing comma is allowed in C#, but a comma
        /// is needed here before another member can follow.
        /// </summary>
        [PersianNameAttribute.PersianName("ریپل")]
        ripple

    }
}
