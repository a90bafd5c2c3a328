/*
 * Builds the description text for accounting entries made from an order and its lines. Each method
 * picks a template for the order's factor type from the AutoDescription settings, or a built-in
 * fallback when that setting is null or empty. It then replaces bracketed tokens with the order's
 * number from GetId2Async, its date via Calendar.MiladiToShamsi, the GetDisplay text of its factor
 * type and its description. GetOrderDescAsync receives its settings from the caller, while the
 * other methods load them through LocalSettingBusiness.GetSettingAsync with the given contextGuid.
 * Every method catches any exception, logs it through Serilog and returns the text it had built so
 * far, so callers get a string rather than an exception.
 */
using EntityCache.Business;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.DescriptionParser
{
    /// <summary>
    /// Extension methods over OrderBusiness and OrderDetailBusiness; the static token properties
    /// below are the placeholders a template may contain.
    /// </summary>
    public static class OrderDescParser
    {
        /// <summary>
        /// Each token property returns a fixed bracketed literal, and string.Replace matches it
        /// ordinally and case-sensitively, so a template must hold the exact text, brackets
        /// included, for substitution to happen.
        /// </summary>
        public static string Id2 => "[شماره]";
        public static string DateSh => "[تاریخ فاکتور]";
        public static string FactorType => "[نوع فاکتور]";
        public static string Description => "[شرح فاکتور]";
        /// <summary>
        /// PrdCode, PrdName, ServiceCode, ServiceName and DetailDescription are only replaced by
        /// GetOrderDetailDescAsync; in the order-level methods they stay in the text as written.
        /// </summary>
        public static string PrdCode => "[کد کالا]";
        public static string PrdName => "[نام کالا]";
        public static string ServiceCode => "[کد خدمت]";
        public static string ServiceName => "[نام خدمت]";
        public static string DetailDescription => "[شرح سطر]";
        /// <summary>
        /// Uses the settings passed in rather than loading them. For example, with SellDescription
        /// empty and GetId2Async returning 1024, the Sell fallback becomes its prefix, then
        /// "(1024)", then the order's Description.
        /// </summary>
        public static async Task<string> GetOrderDescAsync(this OrderBusiness p, AccGlobalSettings setting, EnSystem system, string contextGuid, string tranName, CancellationToken token = default)
        {
            // Starts empty so that an unmatched case or an early failure yields an empty string
            // rather than null.
            var desc = "";
            try
            {
                // Sell, Buy, BackSell and BackBuy each read their own setting; any other factor
                // type gets a text built directly from values, which holds no tokens unless
                // p.Description itself contains token text.
                switch (p.FactorType)
                {
                    case Document.Sell:
                        desc = setting.AutoDescription.SellDescription;
                        // IsNullOrEmpty treats a null setting like an empty one, so either selects
                        // the built-in fallback; a whitespace-only setting is kept as the
                        // template.
                        if (string.IsNullOrEmpty(desc))
                            desc = $"فاکتور فروش شماره : ({Id2}) {Description}";
                        break;
                    case Document.Buy:
                        desc = setting.AutoDescription.BuyDescription;
                        if (string.IsNullOrEmpty(desc))
                            desc = $"فاکتور خرید شماره : ({Id2}) {Description}";
                        break;
                    case Document.BackSell:
                        desc = setting.AutoDescription.BackSellDescription;
                        if (string.IsNullOrEmpty(desc))
                            desc = $"فاکتور برگشت از فروش شماره : {Id2} {Description}";
                        break;
                    case Document.BackBuy:
                        desc = setting.AutoDescription.BackBuyDescription;
                        if (string.IsNullOrEmpty(desc))
                            desc = $"فاکتور برگشت از خرید شماره : {Id2} {Description}";
                        break;
                    default:
                        // The number is inlined here already, so on this path GetId2Async runs
                        // here and again in the replacement step below.
                        desc = $"{PacketParser.Utilities.GetDisplay(p.FactorType)}({await p.GetId2Async(system, tranName)}) {p.Description}";
                        break;
                }
                // Substitution order is fixed: number, date, factor type display text, then the
                // free-text description. Because Description is replaced last, token text inside
                // the order's own description is not expanded by the earlier calls.
                desc = desc.Replace(Id2, (await p.GetId2Async(system, tranName)).ToString());
                // The converted GetDate value replaces every occurrence of the date token, so a
                // template may use it more than once.
                desc = desc.Replace(DateSh, Calendar.MiladiToShamsi(p.GetDate()));
                desc = desc.Replace(FactorType, PacketParser.Utilities.GetDisplay(p.FactorType));
                // string.Replace with a null new value removes the token, so an order with no
                // Description leaves nothing where the token was.
                desc = desc.Replace(Description, p.Description);
            }
            catch (Exception ex)
            {
                // For example, a null setting.AutoDescription throws before desc is assigned, so
                // the method returns an empty string; a later failure returns the partly
                // substituted text.
                Log.Error(ex, "");
            }
            return desc;
        }
        /// <summary>
        /// Builds the text for one order line: header tokens come from p.MasterOrder, line tokens
        /// from the product information and p.Description. A null MasterOrder throws after settings
        /// are loaded, and the catch turns that into an empty result.
        /// </summary>
        public static async Task<string> GetOrderDetailDescAsync(this OrderDetailBusiness p, EnSystem system, string contextGuid,string tranName, CancellationToken token = default)
        {
            var desc = "";
            try
            {
                // Settings are loaded on every call from contextGuid, with the two other arguments
                // passed as default and an empty string.
                var setting = await LocalSettingBusiness.GetSettingAsync(contextGuid, default, "");
                // Only the four listed factor types pick a template; with no default branch, any
                // other type leaves desc empty and the replacements below keep it empty.
                switch (p.MasterOrder.FactorType)
                {
                    case Document.Sell:
                        // Only Sell tells goods lines from service lines, choosing between a
                        // product template and a service template by IsKala.
                        if (p.IsKala)
                        {
                            desc = setting.AutoDescription.SellDetailProductDescription;
                            if (string.IsNullOrEmpty(desc))
                                desc = $"فروش شماره : ({Id2}) ({PrdName} - {PrdCode}) {Description} {DetailDescription}";
                        }
                        else
                        {
                            desc = setting.AutoDescription.SellDetailServiceDescription;
                            if (string.IsNullOrEmpty(desc))
                                desc = $"فروش شماره : ({Id2}) ({ServiceName} - {ServiceCode}) {Description} {DetailDescription}";
                        }
                        break;
                    // Buy and both return types use one template each, and each fallback contains
                    // product tokens, whatever IsKala is.
                    case Document.Buy:
                        desc = setting.AutoDescription.BuyDetailDescription;
                        if (string.IsNullOrEmpty(desc))
                            desc = $"خرید شماره : ({Id2}) ({PrdName} - {PrdCode}) {Description} {DetailDescription})";
                        break;
                    case Document.BackSell:
                        desc = setting.AutoDescription.BackSellDetailDescription;
                        if (string.IsNullOrEmpty(desc))
                            desc = $"برگشت از فروش شماره : {Id2} ({PrdName} - {PrdCode}) {Description} {DetailDescription})";
                        break;
                    case Document.BackBuy:
                        desc = setting.AutoDescription.BackBuyDetailDescription;
                        if (string.IsNullOrEmpty(desc))
                            desc = $"برگشت از خرید شماره : {Id2} ({PrdName} - {PrdCode}) {Description} {DetailDescription})";
                        break;
                }
                // Header tokens are filled as in the order-level methods, but from MasterOrder,
                // with the cancellation token passed to GetId2Async.
                desc = desc.Replace(Id2, (await p.MasterOrder.GetId2Async(system, tranName,token)).ToString());
                desc = desc.Replace(DateSh, Calendar.MiladiToShamsi(p.MasterOrder.GetDate()));
                desc = desc.Replace(FactorType, PacketParser.Utilities.GetDisplay(p.MasterOrder.FactorType));
                // The master description goes in before the product and service tokens, so any
                // such token text inside it is replaced by the line's product values below.
                desc = desc.Replace(Description, p.MasterOrder.Description);
                // The same info supplies IdProduct and Name for goods and services alike; only the
                // token pair they fill changes.
                var info = await p.GetPrdInfoAsync(system, token,tranName);
                // Only the pair matching IsKala is replaced, so for a service line the product
                // tokens in a Buy or return template stay in the text as written.
                if (p.IsKala)
                {
                    desc = desc.Replace(PrdCode, info.IdProduct);
                    desc = desc.Replace(PrdName, info.Name);
                }
                else
                {
                    desc = desc.Replace(ServiceCode, info.IdProduct);
                    desc = desc.Replace(ServiceName, info.Name);
                }
                // The line's own description goes in last, so token text it contains stays
                // literal.
                desc = desc.Replace(DetailDescription, p.Description);
            }
            catch (Exception ex)
            {
                // A failure in GetPrdInfoAsync returns the text with header tokens already filled
                // and line tokens still in place.
                Log.Error(ex, "");
            }
            return desc;
        }
        /// <summary>
        /// Same flow as GetOrderDescAsync, but with the discount settings loaded from contextGuid
        /// and the cancellation token passed to each GetId2Async call.
        /// </summary>
        public static async Task<string> GetOrderDiscountDescAsync(this OrderBusiness p, EnSystem system, string contextGuid, string tranName, CancellationToken token = default)
        {
            var desc = "";
            try
            {
                // Loaded before the switch, so a failing settings lookup ends in the catch with
                // desc still empty.
                var setting = await LocalSettingBusiness.GetSettingAsync(contextGuid, default, "");
                
                switch (p.FactorType)
                {
                    case Document.Sell:
                        desc = setting.AutoDescription.SellDiscountDescription;
                        if (string.IsNullOrEmpty(desc))
                            desc = $"تخفیف فاکتور فروش شماره : ({Id2}) {Description}";
                        break;
                    case Document.Buy:
                        desc = setting.AutoDescription.BuyDiscountDescription;
                        if (string.IsNullOrEmpty(desc))
                            desc = $"تخفیف فاکتور خرید شماره : ({Id2}) {Description}";
                        break;
                    case Document.BackSell:
                        desc = setting.AutoDescription.BackSellDiscountDescription;
                        if (string.IsNullOrEmpty(desc))
                            desc = $"تخفیف فاکتور برگشت از فروش شماره : ({Id2}) {Description}";
                        break;
                    case Document.BackBuy:
                        desc = setting.AutoDescription.BackBuyDiscountDescription;
                        if (string.IsNullOrEmpty(desc))
                            desc = $"تخفیف فاکتور برگشت از خرید شماره : ({Id2}) {Description}";
                        break;
                    // Other factor types get the same value-built text as in GetOrderDescAsync,
                    // not a discount-specific one.
                    default:
                        desc = $"{PacketParser.Utilities.GetDisplay(p.FactorType)}({await p.GetId2Async(system, tranName, token)}) {p.Description}";
                        break;
                }
                desc = desc.Replace(Id2, (await p.GetId2Async(system, tranName,token)).ToString());
                desc = desc.Replace(DateSh, Calendar.MiladiToShamsi(p.GetDate()));
                desc = desc.Replace(FactorType, PacketParser.Utilities.GetDisplay(p.FactorType));
                desc = desc.Replace(Description, p.Description);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return desc;
        }
        /// <summary>
        /// Same pattern with the fare settings; its fallbacks differ from the discount ones only in
        /// their leading words.
        /// </summary>
        public static async Task<string> GetOrderFareDescAsync(this OrderBusiness p, EnSystem system, string contextGuid, string tranName, CancellationToken token = default)
        {
            var desc = "";
            try
            {
                var setting = await LocalSettingBusiness.GetSettingAsync(contextGuid, default, "");
                switch (p.FactorType)
                {
                    case Document.Sell:
                        desc = setting.AutoDescription.SellFareDescription;
                        if (string.IsNullOrEmpty(desc))
                            desc = $"کرایه حمل فاکتور فروش شماره : ({Id2}) {Description}";
                        break;
                    case Document.Buy:
                        desc = setting.AutoDescription.BuyFareDescription;
                        if (string.IsNullOrEmpty(desc))
                            desc = $"کرایه حمل فاکتور خرید شماره : ({Id2}) {Description}";
                        break;
                    case Document.BackSell:
                        desc = setting.AutoDescription.BackSellFareDescription;
                        if (string.IsNullOrEmpty(desc))
                            desc = $"کرایه حمل فاکتور برگشت از فروش شماره : ({Id2}) {Description}";
                        break;
                    case Document.BackBuy:
                        desc = setting.AutoDescription.BackBuyFareDescription;
                        if (string.IsNullOrEmpty(desc))
                            desc = $"کرایه حمل فاکتور برگشت از خرید شماره : ({Id2}) {Description}";
                        break;
                    default:
                        desc = $"{PacketParser.Utilities.GetDisplay(p.FactorType)}({await p.GetId2Async(system, tranName, token)}) {p.Description}";
                        break;
                }
                desc = desc.Replace(Id2, (await p.GetId2Async(system, tranName,token)).ToString());
                desc = desc.Replace(DateSh, Calendar.MiladiToShamsi(p.GetDate()));
                desc = desc.Replace(FactorType, PacketParser.Utilities.GetDisplay(p.FactorType));
                desc = desc.Replace(Description, p.Description);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return desc;
        }
        /// <summary>
        /// Variant for the tax settings: a per-type setting or fallback, then the four shared
        /// substitutions.
        /// </summary>
        public static async Task<string> GetOrderTaxDescAsync(this OrderBusiness p, EnSystem system, string contextGuid, string tranName, CancellationToken token = default)
        {
            var desc = "";
            try
            {
                var setting = await LocalSettingBusiness.GetSettingAsync(contextGuid, default, "");
                switch (p.FactorType)
                {
                    case Document.Sell:
                        desc = setting.AutoDescription.SellTaxDescription;
                        if (string.IsNullOrEmpty(desc))
                            desc = $"ارزش افزوده فاکتور فروش شماره : ({Id2}) {Description}";
                        break;
                    case Document.Buy:
                        desc = setting.AutoDescription.BuyTaxDescription;
                        if (string.IsNullOrEmpty(desc))
                            desc = $"ارزش افزوده فاکتور خرید شماره : ({Id2}) {Description}";
                        break;
                    case Document.BackSell:
                        desc = setting.AutoDescription.BackSellTaxDescription;
                        if (string.IsNullOrEmpty(desc))
                            desc = $"ارزش افزوده فاکتور برگشت از فروش شماره : ({Id2}) {Description}";
                        break;
                    case Document.BackBuy:
                        desc = setting.AutoDescription.BackBuyTaxDescription;
                        if (string.IsNullOrEmpty(desc))
                            desc = $"ارزش افزوده فاکتور برگشت از خرید شماره : ({Id2}) {Description}";
                        break;
                    default:
                        desc = $"{PacketParser.Utilities.GetDisplay(p.FactorType)}({await p.GetId2Async(system, tranName, token)}) {p.Description}";
                        break;
                }
                desc = desc.Replace(Id2, (await p.GetId2Async(system, tranName,token)).ToString());
                desc = desc.Replace(DateSh, Calendar.MiladiToShamsi(p.GetDate()));
                desc = desc.Replace(FactorType, PacketParser.Utilities.GetDisplay(p.FactorType));
                desc = desc.Replace(Description, p.Description);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return desc;
        }
        /// <summary>
        /// Variant for the Avarez settings, built the same way as GetOrderTaxDescAsync with its own
        /// fallback prefix.
        /// </summary>
        public static async Task<string> GetOrderAvarezDescAsync(this OrderBusiness p, EnSystem system, string contextGuid, string tranName, CancellationToken token = default)
        {
            var desc = "";
            try
            {
                var setting = await LocalSettingBusiness.GetSettingAsync(contextGuid, default, "");
                switch (p.FactorType)
                {
                    case Document.Sell:
                        desc = setting.AutoDescription.SellAvarezDescription;
                        if (string.IsNullOrEmpty(desc))
                            desc = $"عوارض قانونی فاکتور فروش شماره : ({Id2}) {Description}";
                        break;
                    case Document.Buy:
                        desc = setting.AutoDescription.BuyAvarezDescription;
                        if (string.IsNullOrEmpty(desc))
                            desc = $"عوارض قانونی فاکتور خرید شماره : ({Id2}) {Description}";
                        break;
                    case Document.BackSell:
                        desc = setting.AutoDescription.BackSellAvarezDescription;
                        if (string.IsNullOrEmpty(desc))
                            desc = $"عوارض قانونی فاکتور برگشت از فروش شماره : ({Id2}) {Description}";
                        break;
                    case Document.BackBuy:
                        desc = setting.AutoDescription.BackBuyAvarezDescription;
                        if (string.IsNullOrEmpty(desc))
                            desc = $"عوارض قانونی فاکتور برگشت از خرید شماره : ({Id2}) {Description}";
                        break;
                    default:
                        desc = $"{PacketParser.Utilities.GetDisplay(p.FactorType)}({await p.GetId2Async(system, tranName, token)}) {p.Description}";
                        break;
                }
                desc = desc.Replace(Id2, (await p.GetId2Async(system, tranName,token)).ToString());
                desc = desc.Replace(DateSh, Calendar.MiladiToShamsi(p.GetDate()));
                desc = desc.Replace(FactorType, PacketParser.Utilities.GetDisplay(p.FactorType));
                desc = desc.Replace(Description, p.Description);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return desc;
        }
        /// <summary>
        /// Chooses by factor type and then by level; only Sell and BackSell have visitor templates,
        /// one for each level from 1 to 4.
        /// </summary>
        public static async Task<string> GetOrderVisitorDescAsync(this OrderBusiness p, EnSystem system, short level, string contextGuid, string tranName, CancellationToken token = default)
        {
            var desc = "";
            try
            {
                var setting = await LocalSettingBusiness.GetSettingAsync(contextGuid, default, "");
                
                switch (p.FactorType)
                {
                    case Document.Sell:
                        // A level outside 1 to 4 matches no case, so desc stays empty; for
                        // example, level 0 on a Sell order returns an empty string.
                        switch (level)
                        {
                            case 1:
                                desc = setting.AutoDescription.SellVisitor1Description;
                                if (string.IsNullOrEmpty(desc))
                                    desc = $"هزینه ویزیتوری فاکتور فروش شماره : ({Id2}) {Description}";
                                break;
                            case 2:
                                desc = setting.AutoDescription.SellVisitor2Description;
                                // Fallbacks for levels 2 to 4 embed the level number in their
                                // text, while the level 1 fallback has none.
                                if (string.IsNullOrEmpty(desc))
                                    desc = $"هزینه ویزیتوری سطح 2 فاکتور فروش شماره : ({Id2}) {Description}";
                                break;
                            case 3:
                                desc = setting.AutoDescription.SellVisitor3Description;
                                if (string.IsNullOrEmpty(desc))
                                    desc = $"هزینه ویزیتوری سطح 3 فاکتور فروش شماره : ({Id2}) {Description}";
                                break;
                            case 4:
                                desc = setting.AutoDescription.SellVisitor4Description;
                                if (string.IsNullOrEmpty(desc))
                                    desc = $"هزینه ویزیتوری سطح 4 فاکتور فروش شماره : ({Id2}) {Description}";
                                break;
                        }
                        break;
                    // BackSell mirrors Sell level by level, reading the BackSellVisitor settings
                    // instead.
                    case Document.BackSell:
                        switch (level)
                        {
                            case 1:
                                desc = setting.AutoDescription.BackSellVisitor1Description;
                                if (string.IsNullOrEmpty(desc))
                                    desc = $"هزینه ویزیتوری فاکتور برگشت از فروش شماره : ({Id2}) {Description}";
                                break;
                            case 2:
                                desc = setting.AutoDescription.BackSellVisitor2Description;
                                if (string.IsNullOrEmpty(desc))
                                    desc = $"هزینه ویزیتوری سطح 2 فاکتور برگشت از فروش شماره : ({Id2}) {Description}";
                                break;
                            case 3:
                                desc = setting.AutoDescription.BackSellVisitor3Description;
                                if (string.IsNullOrEmpty(desc))
                                    desc = $"هزینه ویزیتوری سطح 3 فاکتور برگشت از فروش شماره : ({Id2}) {Description}";
                                break;
                            case 4:
                                desc = setting.AutoDescription.BackSellVisitor4Description;
                                if (string.IsNullOrEmpty(desc))
                                    desc = $"هزینه ویزیتوری سطح 4 فاکتور برگشت از فروش شماره : ({Id2}) {Description}";
                                break;
                        }
                        break;

                    // Buy, BackBuy and any other type ignore level and get the value-built text.
                    default:
                        desc = $"{PacketParser.Utilities.GetDisplay(p.FactorType)}({await p.GetId2Async(system, tranName, token)}) {p.Description}";
                        break;
                }
                // On the value-built path these replacements only change text if p.Description,
                // inlined above, holds token text.
                desc = desc.Replace(Id2, (await p.GetId2Async(system, tranName,token)).ToString());
                desc = desc.Replace(DateSh, Calendar.MiladiToShamsi(p.GetDate()));
                desc = desc.Replace(FactorType, PacketParser.Utilities.GetDisplay(p.FactorType));
                desc = desc.Replace(Description, p.Description);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return desc;
        }
        /// <summary>
        /// Only Buy orders have templates here, one per level from 1 to 5; every other factor type
        /// ignores level.
        /// </summary>
        public static async Task<string> GetOrderHazineDescAsync(this OrderBusiness p, EnSystem system, short level, string contextGuid, string tranName, CancellationToken token = default)
        {
            var desc = "";
            try
            {
                var setting = await LocalSettingBusiness.GetSettingAsync(contextGuid, default, "");
                
                if (p.FactorType == Document.Buy)
                {
                    // A Buy order with a level outside 1 to 5 matches no case, keeps desc empty
                    // and returns an empty string.
                    switch (level)
                    {
                        case 1:
                            desc = setting.AutoDescription.BuyHazine1Description;
                            if (string.IsNullOrEmpty(desc))
                                desc = $"هزینه فاکتور خرید شماره : ({Id2}) {Description}";
                            break;
                        case 2:
                            desc = setting.AutoDescription.BuyHazine2Description;
                            if (string.IsNullOrEmpty(desc))
                                desc = $"هزینه فاکتور خرید شماره : ({Id2}) {Description}";
                            break;
                        case 3:
                            desc = setting.AutoDescription.BuyHazine3Description;
                            if (string.IsNullOrEmpty(desc))
                                desc = $"هزینه فاکتور خرید شماره : ({Id2}) {Description}";
                            break;
                        case 4:
                            desc = setting.AutoDescription.BuyHazine4Description;
                            if (string.IsNullOrEmpty(desc))
                                desc = $"هزینه فاکتور خرید شماره : ({Id2}) {Description}";
                            break;
                        case 5:
                            desc = setting.AutoDescription.BuyHazine5Description;
                            if (string.IsNullOrEmpty(desc))
                                desc = $"هزینه فاکتور خرید شماره : ({Id2}) {Description}";
                            break;
                    }
                }
                else
                {
                    // Non-Buy orders get the value-built text used by the default branches of the
                    // other methods.
                    desc = $"{PacketParser.Utilities.GetDisplay(p.FactorType)}({await p.GetId2Async(system, tranName, token)}) {p.Description}";
                }
                // Runs on both branches, so a configured Buy template gets its number, date,
                // factor type and description filled here.
                desc = desc.Replace(Id2, (await p.GetId2Async(system, tranName,token)).ToString());
                desc = desc.Replace(DateSh, Calendar.MiladiToShamsi(p.GetDate()));
                desc = desc.Replace(FactorType, PacketParser.Utilities.GetDisplay(p.FactorType));
                desc = desc.Replace(Description, p.Description);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            // Empty when no branch set a template or when an exception came before any assignment.
            return desc;
        }
    }
}
