/*
 * Fills a product description template by replacing bracketed placeholder keys with values taken
 * from a ProductBusiness. List hands callers every key this class knows, built fresh on each read,
 * and GetStringAsync replaces the keys in a fixed order: prices, code, description and name, the
 * eight technical values loaded in one async call, the unit quantities, then the group and unit
 * names loaded only when their keys appear, and finally Sku and Slug. Any exception is logged and
 * the text is returned with whatever replacements were made before it.
 */
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
//================================
namespace EntityCache.DescriptionParser
{
    //=======================
    //=============================
    public static class ProductDescParser
    {
        //--------------------
        public static List<string> List => new List<string>
        {
            //لیست در بالای کلاس تغییر پیدا می کند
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
            V4Qt
            ,GroupName
            ,VahedName
            ,Sku
            ,Slug
        };
        //--------------------
        private static string Buy1 => "[قیمت خرید1]";
        /// <summary>
        /// Each key is a get-only property returning a constant, and the same members make up List,
        /// so a key added here is offered to callers only once it is also added to List.
        /// </summary>
        private static string Buy2 => "[قیمت خرید2]";
        private static string Buy3 => "[قیمت خرید3]";
        private static string BuyLast => "[آخرین قیمت خرید]";
        private static string Code => "[کد کالا]";
        private static string Description => "[شرح]";
        private static string Name => "[نام کالا]";
        private static string Sell1 => "[قیمت فروش1]";
        private static string Sell2 => "[قیمت فروش2]";
        private static string Sell3 => "[قیمت فروش3]";
        private static string Sell4 => "[قیمت فروش4]";
        private static string Sell5 => "[قیمت فروش5]";
        private static string Sell6 => "[قیمت فروش6]";
        private static string Sell7 => "[قیمت فروش7]";
        private static string Sell8 => "[قیمت فروش8]";
        /// <summary>
        /// Keys must match the template text exactly, brackets and the space before the digit
        /// included.
        /// </summary>
        private static string Technical1 => "[مشخصه فنی 1]";
        private static string Technical2 => "[مشخصه فنی 2]";
        private static string Technical3 => "[مشخصه فنی 3]";
        private static string Technical4 => "[مشخصه فنی 4]";
        private static string Technical5 => "[مشخصه فنی 5]";
        private static string Technical6 => "[مشخصه فنی 6]";
        private static string Technical7 => "[مشخصه فنی 7]";
        private static string Technical8 => "[مشخصه فنی 8]";
        private static string V2Qt => "[تعداد در واحد دوم]";
        private static string V3Qt => "[تعداد در واحد سوم]";
        private static string V4Qt => "[تعداد در واحد چهارم]";
        private static string GroupName => "[نام گروه]";
        private static string VahedName => "[نام واحد اصلی]";
        /// <summary>
        /// Latin keys are matched case-sensitively, so [sku] in a template stays as written.
        /// </summary>
        private static string Sku => "[Sku]";
        private static string Slug => "[Slug]";
        //--------------------
        //--------------------
        //--------------------
        public static async Task<string> GetStringAsync(this EntityCache.Business.ProductBusiness p, string template, EnSystem system, CancellationToken token = default, string tranName = "")
        {
            // Starts from the template, so on any exception the text comes back with only the
            // replacements done before the failure; a null template throws at the first Replace
            // and null is returned.
            string desc = template;
            // The try covers the awaited lookups too, so a failing lookup or a cancelled token
            // ends in the log and the partly filled text rather than an exception for the caller.
            try
            {
                //--------------------
                // Prices are shown rounded with group separators and no decimals.
                desc = desc.Replace(Buy1, PacketParser.Utilities.ParseToDecimal(p.Buy1.ToString(), 0, 3).ToString("N0"));
                // N0 follows the current culture, so the group separator and the rounding of a
                // value such as 1234567.6 to 1,234,568 depend on the thread's culture settings.
                desc = desc.Replace(Buy2, PacketParser.Utilities.ParseToDecimal(p.Buy2.ToString(), 0, 3).ToString("N0"));
                desc = desc.Replace(Buy3, PacketParser.Utilities.ParseToDecimal(p.Buy3.ToString(), 0, 3).ToString("N0"));
                desc = desc.Replace(BuyLast, PacketParser.Utilities.ParseToDecimal(p.BuyLast.ToString(), 0, 3).ToString("N0"));
                // The product code goes in as stored, with no number formatting.
                desc = desc.Replace(Code, p.IdProduct);
                // Replace is ordinal and case-sensitive; a null value removes the placeholder
                // instead of throwing.
                desc = desc.Replace(Description, p.Description);
                desc = desc.Replace(Name, p.Name);
                // The eight sale prices use the same parse-and-format path as the purchase prices
                // above.
                desc = desc.Replace(Sell1, PacketParser.Utilities.ParseToDecimal(p.Sell1.ToString(), 0, 3).ToString("N0"));
                desc = desc.Replace(Sell2, PacketParser.Utilities.ParseToDecimal(p.Sell2.ToString(), 0, 3).ToString("N0"));
                desc = desc.Replace(Sell3, PacketParser.Utilities.ParseToDecimal(p.Sell3.ToString(), 0, 3).ToString("N0"));
                desc = desc.Replace(Sell4, PacketParser.Utilities.ParseToDecimal(p.Sell4.ToString(), 0, 3).ToString("N0"));
                desc = desc.Replace(Sell5, PacketParser.Utilities.ParseToDecimal(p.Sell5.ToString(), 0, 3).ToString("N0"));
                desc = desc.Replace(Sell6, PacketParser.Utilities.ParseToDecimal(p.Sell6.ToString(), 0, 3).ToString("N0"));
                desc = desc.Replace(Sell7, PacketParser.Utilities.ParseToDecimal(p.Sell7.ToString(), 0, 3).ToString("N0"));
                desc = desc.Replace(Sell8, PacketParser.Utilities.ParseToDecimal(p.Sell8.ToString(), 0, 3).ToString("N0"));
                //--------------------
                var list = await p.GetPrdTechnicalListAsync(system, token, tranName);
                // SingleOrDefault throws when two entries share a TechnicalType, which ends all
                // replacing from here on; a null list or a missing entry yields an empty string.
                string technical1 = list?.SingleOrDefault(q => q.TechnicalType == (int)PrdTechnicalBusiness.TechnicalTypeEnum.Technical1)?.Name ?? "";
                // Each enum member is cast to int because TechnicalType is compared as a number,
                // and each of the eight lines scans the whole list separately.
                string technical2 = list?.SingleOrDefault(q => q.TechnicalType == (int)PrdTechnicalBusiness.TechnicalTypeEnum.Technical2)?.Name ?? "";
                string technical3 = list?.SingleOrDefault(q => q.TechnicalType == (int)PrdTechnicalBusiness.TechnicalTypeEnum.Technical3)?.Name ?? "";
                string technical4 = list?.SingleOrDefault(q => q.TechnicalType == (int)PrdTechnicalBusiness.TechnicalTypeEnum.Technical4)?.Name ?? "";
                string technical5 = list?.SingleOrDefault(q => q.TechnicalType == (int)PrdTechnicalBusiness.TechnicalTypeEnum.Technical5)?.Name ?? "";
                string technical6 = list?.SingleOrDefault(q => q.TechnicalType == (int)PrdTechnicalBusiness.TechnicalTypeEnum.Technical6)?.Name ?? "";
                string technical7 = list?.SingleOrDefault(q => q.TechnicalType == (int)PrdTechnicalBusiness.TechnicalTypeEnum.Technical7)?.Name ?? "";
                string technical8 = list?.SingleOrDefault(q => q.TechnicalType == (int)PrdTechnicalBusiness.TechnicalTypeEnum.Technical8)?.Name ?? "";
                //--------------------
                desc = desc.Replace(Technical1, technical1);
                // All eight technical values are resolved before any of their keys is replaced, so
                // if a lookup throws, every technical key stays in the text.
                desc = desc.Replace(Technical2, technical2);
                desc = desc.Replace(Technical3, technical3);
                desc = desc.Replace(Technical4, technical4);
                desc = desc.Replace(Technical5, technical5);
                desc = desc.Replace(Technical6, technical6);
                desc = desc.Replace(Technical7, technical7);
                desc = desc.Replace(Technical8, technical8);
                //--------------------
                desc = desc.Replace(V2Qt, PacketParser.Utilities.ParseToDecimal(p.V2Qt.ToString(), 0, 3).ToString());
                // Quantities use the plain decimal ToString with no format string, so unlike
                // prices they get no group separators and are not rounded to whole numbers by the
                // formatting.
                desc = desc.Replace(V3Qt, PacketParser.Utilities.ParseToDecimal(p.V3Qt.ToString(), 0, 3).ToString());
                desc = desc.Replace(V4Qt, PacketParser.Utilities.ParseToDecimal(p.V4Qt.ToString(), 0, 3).ToString());
                //--------------------
                if (desc.Contains(GroupName))
                    desc = desc.Replace(GroupName, await p.GetGroupNameAsync(token));
                // Like the group name just above, the unit lookup runs only when the template
                // contains its key, so templates without it make no database or cache call.
                if (desc.Contains(VahedName))
                {
                    // A null vahed throws on the next line and leaves Sku and Slug unreplaced.
                    var vahed = await p.GetVahedAsync(token);
                    desc = desc.Replace(VahedName, vahed.Name);
                }
                //--------------------
                desc = desc.Replace(Sku, p.Sku);
                // Sku and Slug are copied straight from the product and come last, so they are
                // left unreplaced whenever an earlier step throws.
                desc = desc.Replace(Slug, p.Slug);
                //--------------------
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            //---------------------------
            return desc;
        }
    }
    //--------------------------------
}
