/*
 * Builds automatic descriptions for invoice (order) headers and their detail, discount, fare, tax,
 * avarez, visitor and hazine lines. Each extension method switches on the order's FactorType to
 * pick a template from LocalSettingBusiness for the given contextGuid. It then replaces the
 * number, date, invoice type and invoice text tokens. Header-level methods fall back to a fixed
 * "type(number) description" format for unlisted factor types. Every method catches and logs
 * exceptions through Serilog and returns the string as it stood when the failure happened.
 */
using EntityCache.Business;
using PacketParser.Entities;
using System;
using Service = EntityCache.Cache.ReceptionCache;
using PacketParser;
using Serilog;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache
{
    public static class OrderDescParser
    {
        /// <summary>
        /// Literal tokens matched inside the templates; the product and service tokens are used
        /// only by the detail-line method.
        /// </summary>
        public static string Id2 { get => "[شماره]"; }
        public static string DateSh { get => "[تاریخ فاکتور]"; }
        public static string FactorType { get => "[نوع فاکتور]"; }
        public static string Description { get => "[شرح فاکتور]"; }
        public static string PrdCode { get => "[کد کالا]"; }
        public static string PrdName { get => "[نام کالا]"; }
        public static string ServiceCode { get => "[کد خدمت]"; }
        public static string ServiceName { get => "[نام خدمت]"; }
        public static string DetailDescription { get => "[شرح سطر]"; }

        /// <summary>
        /// Header description: picks one of four templates by FactorType and then fills the shared
        /// tokens. Unlike the other methods, neither GetId2Async call here receives the token.
        /// </summary>
        public static async Task<string> GetOrderDescAsync(this OrderBusiness p, EnSystem system, string contextGuid, string tranName, CancellationToken token = default)
        {
            string desc = "";
            try
            {
                switch (p.FactorType)
                {
                    case Document.SELL: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.SellDescription; break;
                    case Document.BUY: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.BuyDescription; break;
                    case Document.RETURNSELL: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.BackSellDescription; break;
                    case Document.RETURNBUY: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.BackBuyDescription; break;
                    // Fallback for any other FactorType. For example, a display name "X", number
                    // 15 and Description "note" give "X(15) note". The Replace calls below still
                    // run over this text, so any tokens inside p.Description get filled too.
                    default: desc = string.Format("{0}({1}) {2}", PacketParser.Utilities.GetDisplay(p.FactorType), await p.GetId2Async(system, tranName), p.Description); break;
                }

                // GetId2Async is awaited again here, including on the fallback path where it was
                // already used to build the string.
                desc = desc.Replace(Id2, (await p.GetId2Async(system, tranName)).ToString());
                // The date token is filled with Calendar.MiladiToShamsi applied to DateSabt.
                desc = desc.Replace(DateSh, PacketParser.Calendar.MiladiToShamsi(p.DateSabt));
                desc = desc.Replace(FactorType, PacketParser.Utilities.GetDisplay(p.FactorType));
                // In the four template cases this is the last substitution, so any token-like text
                // inside p.Description is left as written.
                desc = desc.Replace(Description, p.Description);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            return desc;
        }

        /// <summary>
        /// Detail-line description: the template and the shared tokens come from MasterOrder, and
        /// the product or service tokens come from GetPrdInfo.
        /// </summary>
        public static async Task<string> GetOrderDetailDescAsync(this OrderDetailBusiness p, EnSystem system, string contextGuid, string tranName, CancellationToken token = default)
        {
            string desc = "";
            try
            {
                // A null MasterOrder throws here; the catch logs it and the method returns the
                // empty string.
                switch (p.MasterOrder.FactorType)
                {
                    // Only sales split the template by IsKala; buy and return types use one
                    // template for both product and service lines.
                    case Document.SELL: desc = p.IsKala ? LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.SellDetailProductDescription : LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.SellDetailServiceDescription; break;
                    case Document.BUY: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.BuyDetailDescription; break;
                    case Document.RETURNSELL: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.BackSellDetailDescription; break;
                    case Document.RETURNBUY: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.BackBuyDetailDescription; break;
                }
                desc = desc.Replace(Id2, (await p.MasterOrder.GetId2Async(system, tranName, token)).ToString());
                desc = desc.Replace(DateSh, PacketParser.Calendar.MiladiToShamsi(p.MasterOrder.DateSabt));
                desc = desc.Replace(FactorType, PacketParser.Utilities.GetDisplay(p.MasterOrder.FactorType));
                desc = desc.Replace(Description, p.MasterOrder.Description);
                // A product line fills only PrdCode and PrdName, and a service line only
                // ServiceCode and ServiceName. Tokens of the other kind stay in the text.
                // GetPrdInfo is called once per Replace.
                if (p.IsKala)
                {
                    desc = desc.Replace(PrdCode, p.GetPrdInfo(tranName).IdProduct);
                    desc = desc.Replace(PrdName, p.GetPrdInfo(tranName).Name);
                }
                else
                {
                    desc = desc.Replace(ServiceCode, p.GetPrdInfo(tranName).IdProduct);
                    desc = desc.Replace(ServiceName, p.GetPrdInfo(tranName).Name);
                }
                // Row text is inserted last, so placeholder text inside p.Description is not
                // replaced again.
                desc = desc.Replace(DetailDescription, p.Description);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            return desc;
        }

        /// <summary>
        /// Same flow as the header description but with the discount templates. Here the token is
        /// passed to both GetId2Async calls.
        /// </summary>
        public static async Task<string> GetOrderDiscountDescAsync(this OrderBusiness p, EnSystem system, string contextGuid, string tranName, CancellationToken token = default)
        {
            string desc = "";
            try
            {
                switch (p.FactorType)
                {
                    case Document.SELL: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.SellDiscountDescription; break;
                    case Document.BUY: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.BuyDiscountDescription; break;
                    case Document.RETURNSELL: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.BackSellDiscountDescription; break;
                    case Document.RETURNBUY: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.BackBuyDiscountDescription; break;
                    default: desc = string.Format("{0}({1}) {2}", PacketParser.Utilities.GetDisplay(p.FactorType), await p.GetId2Async(system, tranName, token), p.Description); break;
                }

                desc = desc.Replace(Id2, (await p.GetId2Async(system, tranName, token)).ToString());
                desc = desc.Replace(DateSh, PacketParser.Calendar.MiladiToShamsi(p.DateSabt));
                desc = desc.Replace(FactorType, PacketParser.Utilities.GetDisplay(p.FactorType));
                desc = desc.Replace(Description, p.Description);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            return desc;
        }

        /// <summary>
        /// Same flow as the discount description, reading the fare templates.
        /// </summary>
        public static async Task<string> GetOrderFareDescAsync(this OrderBusiness p, EnSystem system, string contextGuid, string tranName, CancellationToken token = default)
        {
            string desc = "";
            try
            {
                switch (p.FactorType)
                {
                    case Document.SELL: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.SellFareDescription; break;
                    case Document.BUY: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.BuyFareDescription; break;
                    case Document.RETURNSELL: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.BackSellFareDescription; break;
                    case Document.RETURNBUY: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.BackBuyFareDescription; break;
                    default: desc = string.Format("{0}({1}) {2}", PacketParser.Utilities.GetDisplay(p.FactorType), await p.GetId2Async(system, tranName, token), p.Description); break;
                }

                desc = desc.Replace(Id2, (await p.GetId2Async(system, tranName, token)).ToString());
                desc = desc.Replace(DateSh, PacketParser.Calendar.MiladiToShamsi(p.DateSabt));
                desc = desc.Replace(FactorType, PacketParser.Utilities.GetDisplay(p.FactorType));
                desc = desc.Replace(Description, p.Description);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            return desc;
        }

        /// <summary>
        /// Same flow as the discount description, reading the tax templates.
        /// </summary>
        public static async Task<string> GetOrderTaxDescAsync(this OrderBusiness p, EnSystem system, string contextGuid, string tranName, CancellationToken token = default)
        {
            string desc = "";
            try
            {
                switch (p.FactorType)
                {
                    case Document.SELL: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.SellTaxDescription; break;
                    case Document.BUY: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.BuyTaxDescription; break;
                    case Document.RETURNSELL: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.BackSellTaxDescription; break;
                    case Document.RETURNBUY: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.BackBuyTaxDescription; break;
                    default: desc = string.Format("{0}({1}) {2}", PacketParser.Utilities.GetDisplay(p.FactorType), await p.GetId2Async(system, tranName, token), p.Description); break;
                }

                desc = desc.Replace(Id2, (await p.GetId2Async(system, tranName, token)).ToString());
                desc = desc.Replace(DateSh, PacketParser.Calendar.MiladiToShamsi(p.DateSabt));
                desc = desc.Replace(FactorType, PacketParser.Utilities.GetDisplay(p.FactorType));
                desc = desc.Replace(Description, p.Description);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            return desc;
        }

        /// <summary>
        /// Same flow as the discount description, reading the avarez templates.
        /// </summary>
        public static async Task<string> GetOrderAvarezDescAsync(this OrderBusiness p, EnSystem system, string contextGuid, string tranName, CancellationToken token = default)
        {
            string desc = "";
            try
            {
                switch (p.FactorType)
                {
                    case Document.SELL: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.SellAvarezDescription; break;
                    case Document.BUY: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.BuyAvarezDescription; break;
                    case Document.RETURNSELL: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.BackSellAvarezDescription; break;
                    case Document.RETURNBUY: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.BackBuyAvarezDescription; break;
                    default: desc = string.Format("{0}({1}) {2}", PacketParser.Utilities.GetDisplay(p.FactorType), await p.GetId2Async(system, tranName, token), p.Description); break;
                }

                desc = desc.Replace(Id2, (await p.GetId2Async(system, tranName, token)).ToString());
                desc = desc.Replace(DateSh, PacketParser.Calendar.MiladiToShamsi(p.DateSabt));
                desc = desc.Replace(FactorType, PacketParser.Utilities.GetDisplay(p.FactorType));
                desc = desc.Replace(Description, p.Description);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            return desc;
        }

        /// <summary>
        /// Visitor line: a template exists only for SELL and RETURNSELL, chosen by level from 1 to
        /// 4.
        /// </summary>
        public static async Task<string> GetOrderVisitorDescAsync(this OrderBusiness p, EnSystem system, short level, string contextGuid, string tranName, CancellationToken token = default)
        {
            string desc = "";
            try
            {
                switch (p.FactorType)
                {
                    case Document.SELL:
                        // A level outside 1 to 4 matches no case, so desc stays empty and the
                        // method returns the empty string.
                        switch (level)
                        {
                            case 1: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.SellVisitor1Description; break;
                            case 2: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.SellVisitor2Description; break;
                            case 3: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.SellVisitor3Description; break;
                            case 4: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.SellVisitor4Description; break;
                        }
                        break;
                    case Document.RETURNSELL:
                        switch (level)
                        {
                            case 1: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.BackSellVisitor1Description; break;
                            case 2: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.BackSellVisitor2Description; break;
                            case 3: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.BackSellVisitor3Description; break;
                            case 4: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.BackSellVisitor4Description; break;
                        }
                        break;
                    // BUY, RETURNBUY and any other type use the fixed fallback format here, not an
                    // empty result.
                    default: desc = string.Format("{0}({1}) {2}", PacketParser.Utilities.GetDisplay(p.FactorType), await p.GetId2Async(system, tranName, token), p.Description); break;
                }

                desc = desc.Replace(Id2, (await p.GetId2Async(system, tranName, token)).ToString());
                desc = desc.Replace(DateSh, PacketParser.Calendar.MiladiToShamsi(p.DateSabt));
                desc = desc.Replace(FactorType, PacketParser.Utilities.GetDisplay(p.FactorType));
                desc = desc.Replace(Description, p.Description);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            return desc;
        }

        /// <summary>
        /// Hazine line: a template exists only for BUY, chosen by level from 1 to 5; every other
        /// FactorType uses the fallback format.
        /// </summary>
        public static async Task<string> GetOrderHazineDescAsync(this OrderBusiness p, EnSystem system, short level, string contextGuid, string tranName, CancellationToken token = default)
        {
            string desc = "";
            try
            {
                switch (p.FactorType)
                {
                    case Document.BUY:
                        // As with visitors, a level with no case, such as 0 or 6, leaves desc
                        // empty and yields an empty description.
                        switch (level)
                        {
                            case 1: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.BuyHazine1Description; break;
                            case 2: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.BuyHazine2Description; break;
                            case 3: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.BuyHazine3Description; break;
                            case 4: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.BuyHazine4Description; break;
                            case 5: desc = LocalSettingBusiness.GetSetting(contextGuid).AutoDescription.BuyHazine5Description; break;
                        }
                        break;
                    default: desc = string.Format("{0}({1}) {2}", PacketParser.Utilities.GetDisplay(p.FactorType), await p.GetId2Async(system, tranName, token), p.Description); break;
                }

                // The shared substitutions also run on the fallback text, with GetId2Async awaited
                // once more.
                desc = desc.Replace(Id2, (await p.GetId2Async(system, tranName, token)).ToString());
                desc = desc.Replace(DateSh, PacketParser.Calendar.MiladiToShamsi(p.DateSabt));
                desc = desc.Replace(FactorType, PacketParser.Utilities.GetDisplay(p.FactorType));
                desc = desc.Replace(Description, p.Description);
            }
            catch (Exception ex) { Log.Error(ex, ""); }
            return desc;
        }
    }
}
