/*
 * Fills a text template by replacing bracketed placeholder tokens with values from a
 * ProductBusiness. List gives callers every token the filler understands. GetStringAsync works
 * through the tokens in a fixed order: prices, technical specifications fetched through
 * GetPrdTechnicalListAsync, per-unit quantities, group and unit names (looked up only when their
 * token appears), and finally Sku and Slug. Any exception is logged, and the template is returned
 * with only the replacements made before the failure.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.DescriptionParser { 
public static class ProductDescParser {
        /// <summary>
        /// Builds a new list on each read, so a caller may add to it or reorder it without
        /// affecting other callers. It holds all 30 token strings, and GetStringAsync replaces each
        /// of them.
        /// </summary>
        public static List<string> List
        {
            get
            {
                return new List<string>()
                {
                    Buy1,
                    Buy2,
                    Buy3,
                    BuyLast,
                    Code,
                    Description,
                    Name,
                    Sell1,
                    Sell2,
                    Sell3,
                    Sell4,
                    Sell5,
                    Sell6,
                    Sell7,
                    Sell8,
                    Technical1,
                    Technical2,
                    Technical3,
                    Technical4,
                    Technical5,
                    Technical6,
                    Technical7,
                    Technical8,
                    V2Qt,
                    V3Qt,
                    V4Qt,
                    GroupName,
                    VahedName,
                    Sku,
                    Slug
                };
            }
        }


        /// <summary>
        /// قیمت خرید1
        /// </summary>
        static string Buy1 { get => @"[قیمت خرید1]"; }

        /// <summary>
        /// قیمت خرید2
        /// </summary>
        static string Buy2 { get => @"[قیمت خرید2]"; }

        /// <summary>
        /// قیمت خرید3
        /// </summary>
        static string Buy3 { get => @"[قیمت خرید3]"; }

        /// <summary>
        /// آخرین قیمت خرید
        /// </summary>
        static string BuyLast { get => @"[آخرین قیمت خرید]"; }

        /// <summary>
        /// کد کالا
        /// </summary>
        static string Code { get => @"[کد کالا]"; }

        /// <summary>
        /// شرح
        /// </summary>
        static string Description { get => @"[شرح]"; }

        /// <summary>
        /// نام کالا
        /// </summary>
        static string Name { get => @"[نام کالا]"; }

        /// <summary>
        /// قیمت فروش1
        /// </summary>
        static string Sell1 { get => @"[قیمت فروش1]"; }

        /// <summary>
        /// قیمت فروش2
        /// </summary>
        static string Sell2 { get => @"[قیمت فروش2]"; }

        /// <summary>
        /// قیمت فروش3
        /// </summary>
        static string Sell3 { get => @"[قیمت فروش3]"; }

        /// <summary>
        /// قیمت فروش4
        /// </summary>
        static string Sell4 { get => @"[قیمت فروش4]"; }

        /// <summary>
        /// قیمت فروش5
        /// </summary>
        static string Sell5 { get => @"[قیمت فروش5]"; }

        /// <summary>
        /// قیمت فروش6
        /// </summary>
        static string Sell6 { get => @"[قیمت فروش6]"; }

        /// <summary>
        /// قیمت فروش7
        /// </summary>
        static string Sell7 { get => @"[قیمت فروش7]"; }

        /// <summary>
        /// قیمت فروش8
        /// </summary>
        static string Sell8 { get => @"[قیمت فروش8]"; }

        /// <summary>
        /// مشخصه فنی1
        /// </summary>
        static string Technical1 { get => @"[مشخصه فنی 1]"; }

        /// <summary>
        /// مشخصه فنی2
        /// </summary>
        static string Technical2 { get => @"[مشخصه فنی 2]"; }

        /// <summary>
        /// مشخصه فنی3
        /// </summary>
        static string Technical3 { get => @"[مشخصه فنی 3]"; }

        /// <summary>
        /// مشخصه فنی4
        /// </summary>
        static string Technical4 { get => @"[مشخصه فنی 4]"; }

        /// <summary>
        /// مشخصه فنی5
        /// </summary>
        static string Technical5 { get => @"[مشخصه فنی 5]"; }

        /// <summary>
        /// مشخصه فنی6
        /// </summary>
        static string Technical6 { get => @"[مشخصه فنی 6]"; }

        /// <summary>
        /// مشخصه فنی7
        /// </summary>
        static string Technical7 { get => @"[مشخصه فنی 7]"; }

        /// <summary>
        /// مشخصه فنی8
        /// </summary>
        static string Technical8 { get => @"[مشخصه فنی 8]"; }

        /// <summary>
        /// تعداد در واحد دوم
        /// </summary>
        static string V2Qt { get => @"[تعداد در واحد دوم]"; }

        /// <summary>
        /// تعداد در واحد سوم
        /// </summary>
        static string V3Qt { get => @"[تعداد در واحد سوم]"; }

        /// <summary>
        /// تعداد در واحد چهارم
        /// </summary>
        static string V4Qt { get => @"[تعداد در واحد چهارم]"; }

        /// <summary>
        /// نام گروه
        /// </summary>
        static string GroupName { get => @"[نام گروه]"; }

        /// <summary>
        /// نام واحد محصول
        /// </summary>
        static string VahedName { get => @"[نام واحد اصلی]"; }

        /// <summary>
        /// Sku
        /// </summary>
        static string Sku { get => @"[Sku]"; }

        /// <summary>
        /// Slug
        /// </summary>
        static string Slug { get => @"[Slug]"; }

        /// <summary>
        /// Extension on ProductBusiness. Each string.Replace is ordinal and case-sensitive,
        /// replaces every occurrence and returns a new string, so desc is reassigned after each
        /// step. A token written twice in the template is filled twice. Text that differs from a
        /// token by spacing or a digit, such as a technical token without its space, is left
        /// untouched.
        /// </summary>
        public static async Task<string> GetStringAsync(this ProductBusiness p, string template, System.Threading.CancellationToken token = default)
        {
            // Starting from the template means a failure partway through returns the text with the
            // earlier tokens already replaced. A null template makes the first Replace throw, so
            // null is returned after logging.
            string desc = template;
            try
            {
                #region Prices
                // Each price goes through ToString and ParseToDecimal, then "N0" formatting, which
                // rounds to a whole number and adds the current culture's group separators. A
                // price of 1234567.6 becomes "1,234,568" where the separator is a comma.
                desc = desc.Replace(Buy1, p.Buy1.ToString().ParseToDecimal().ToString("N0"));
                desc = desc.Replace(Buy2, p.Buy2.ToString().ParseToDecimal().ToString("N0"));
                desc = desc.Replace(Buy3, p.Buy3.ToString().ParseToDecimal().ToString("N0"));
                desc = desc.Replace(BuyLast, p.BuyLast.ToString().ParseToDecimal().ToString("N0"));
                // Text fields are inserted as they are. If a value is null, string.Replace removes
                // the token instead of throwing.
                desc = desc.Replace(Code, p.IdProduct);
                desc = desc.Replace(Description, p.Description);
                desc = desc.Replace(Name, p.Name);
                desc = desc.Replace(Sell1, p.Sell1.ToString().ParseToDecimal().ToString("N0"));
                desc = desc.Replace(Sell2, p.Sell2.ToString().ParseToDecimal().ToString("N0"));
                desc = desc.Replace(Sell3, p.Sell3.ToString().ParseToDecimal().ToString("N0"));
                desc = desc.Replace(Sell4, p.Sell4.ToString().ParseToDecimal().ToString("N0"));
                desc = desc.Replace(Sell5, p.Sell5.ToString().ParseToDecimal().ToString("N0"));
                desc = desc.Replace(Sell6, p.Sell6.ToString().ParseToDecimal().ToString("N0"));
                desc = desc.Replace(Sell7, p.Sell7.ToString().ParseToDecimal().ToString("N0"));
                desc = desc.Replace(Sell8, p.Sell8.ToString().ParseToDecimal().ToString("N0"));
                #endregion

                #region Technicals

                // Fetched for the Shop system on every call, even when the template has no
                // technical token.
                var list = await p.GetPrdTechnicalListAsync(EnSystem.Shop, token);
                // SingleOrDefault yields the one entry of each type, or an empty name when the
                // list is null or lacks that type. Two entries with the same type throw, which
                // sends the method to the catch with none of the later tokens replaced.
                var t1 = list?.SingleOrDefault(q => q.TechnicalType == 1)?.Name ?? "";
                var t2 = list?.SingleOrDefault(q => q.TechnicalType == 2)?.Name ?? "";
                var t3 = list?.SingleOrDefault(q => q.TechnicalType == 3)?.Name ?? "";
                var t4 = list?.SingleOrDefault(q => q.TechnicalType == 4)?.Name ?? "";
                var t5 = list?.SingleOrDefault(q => q.TechnicalType == 5)?.Name ?? "";
                var t6 = list?.SingleOrDefault(q => q.TechnicalType == 6)?.Name ?? "";
                var t7 = list?.SingleOrDefault(q => q.TechnicalType == 7)?.Name ?? "";
                var t8 = list?.SingleOrDefault(q => q.TechnicalType == 8)?.Name ?? "";

                // Using empty strings for missing types makes unused technical tokens vanish from
                // the output rather than stay visible.
                desc = desc.Replace(Technical1, t1);
                desc = desc.Replace(Technical2, t2);
                desc = desc.Replace(Technical3, t3);
                desc = desc.Replace(Technical4, t4);
                desc = desc.Replace(Technical5, t5);
                desc = desc.Replace(Technical6, t6);
                desc = desc.Replace(Technical7, t7);
                desc = desc.Replace(Technical8, t8);

                #endregion

                #region Unit
                // Quantities use plain decimal ToString, without the rounding and grouping applied
                // to prices, so a fractional count is not turned into a whole number.
                desc = desc.Replace(V2Qt, p.V2Qt.ToString().ParseToDecimal().ToString());
                desc = desc.Replace(V3Qt, p.V3Qt.ToString().ParseToDecimal().ToString());
                desc = desc.Replace(V4Qt, p.V4Qt.ToString().ParseToDecimal().ToString());
                #endregion

                // The Contains check skips the group lookup entirely when the template does not
                // use the token.
                if (desc.Contains(GroupName))
                    desc = desc.Replace(GroupName, await p.GetGroupNameAsync(EnSystem.Shop, token));

                // If GetVahedAsync yields null, ?.Name passes null to Replace, which removes the
                // token.
                if (desc.Contains(VahedName))
                    desc = desc.Replace(VahedName, (await p.GetVahedAsync(token))?.Name);

                desc = desc.Replace(Sku, p.Sku);
                desc = desc.Replace(Slug, p.Slug);
            }
            catch (Exception exp)
            {

                // Logged with an empty message. Execution then continues to the return, so callers
                // never see the exception.
                Log.Error(exp, "");
            }

            return desc;
        }
    }
}
