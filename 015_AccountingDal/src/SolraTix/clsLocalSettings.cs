/*
 * Copies stored per-key values, read from the database through UserAccess, into the accounting
 * global settings and the scale settings. It then saves those together with the web service
 * settings and reports progress to a transfer aggregator. The single static async method opens one
 * SqlConnection and loads the current settings objects through LocalSettingBusiness. It overwrites
 * their fields one key at a time, then calls SaveAsync on all three. A finally block completes
 * transferwaiter.Settings.TaskStatus and appends the result to transferwaiter.ReturnedResult on
 * every exit path. The sett.Settings flag makes the method skip the work when it is already true,
 * and afterwards it records whether this run succeeded.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using System.Data.SqlClient;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using EntityCache;
using EntityCache.Business;
using PacketParser.Settings;
using PacketParser.Settings.Accounting;

namespace SolraTix
{
    /// <summary>
    /// Holds only the static transfer method below and keeps no state of its own, so all state the
    /// method touches comes in through its arguments.
    /// </summary>
    public class clsLocalSettings
    {
        /// <summary>
        /// Returns the accumulated ReturnedSaveFuncInfo. contextGuid selects the database through
        /// GetSqlConnectionString and is passed to every load and save call. transferwaiter
        /// receives progress, error and success messages plus the final result, and its
        /// Settings.TaskStatus is given true only when result has no error. sett.Settings is read
        /// as a skip flag on entry and overwritten with the outcome on exit.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid, EntityCache.TransferSqquestAggregator transferwaiter, TransferSettings sett)
        {
            // Starts empty. Every save result and any caught exception is added here, and its
            // HasError decides both the early error return and the values written in the finally
            // block.
            ReturnedSaveFuncInfo result = new ReturnedSaveFuncInfo();

            // This outer try exists for its finally, which runs on every exit path: the skip
            // return, the save-error return, normal completion, and after the inner catch has
            // handled an exception.
            try
            {
                // The inner try turns any exception from opening, loading, reading or saving into
                // an entry on result instead of letting it escape the method, so the finally block
                // still runs with that entry recorded.
                try
                {
                    // Both resources are disposed in reverse order when the block exits, including
                    // through the early returns: first the connection, then the monitor created
                    // with this method's name.
                    using (JaegerMonitor jaeger = new JaegerMonitor(nameof(SaveOnAccountingV5)))
                    using (var conn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                    {
                        // The connection is opened before the skip check, so even a call that ends
                        // up doing nothing needs a reachable database. An opening failure lands in
                        // the catch below.
                        await conn.OpenAsync();
                        // When sett.Settings is already true the transfer counts as done. Nothing
                        // is loaded or saved, and the empty result, which has no error, is
                        // reported as success.
                        if (sett.Settings)
                        {
                            // On this path the status is given true here, and the finally block
                            // makes the same status and result calls again after the return.
                            transferwaiter.Settings.TaskStatus.TrySetResult(!result.HasError);
                            // The empty result is appended to the aggregator here, and again by
                            // the finally block on the way out.
                            transferwaiter.ReturnedResult.AddReturnedValue(result);
                            return result;
                        }
                        // Progress message posted before any settings are read. The matching end
                        // message is posted only after all three saves report no error.
                        transferwaiter.AddOtherInformation("شروع عملیات انتقال تنظیمات");
                        // The three settings objects are loaded first, so fields not overwritten
                        // below keep their stored values when saved. setting is the object whose
                        // Factors, Sells, Products, CompanyInfo, Customers and MaliYearSettings
                        // members are filled in next.
                        AccGlobalSettings setting = await LocalSettingBusiness.GetSettingAsync(contextGuid);
                        // Loaded here and saved later in this method without any of its fields
                        // being set from UserAccess.
                        GALTEMEX_WebServiceSettings webservicesettings = await LocalSettingBusiness.GetWebServiceSettingsAsync(contextGuid);

                        // Called with a default token, so this load cannot be cancelled from here.
                        // Its DefPrice is overwritten further down before it is saved.
                        ScaleSettings scale = await LocalSettingBusiness.GetScaleSettingsAsync(contextGuid, default(CancellationToken), true);

                        // Factors is a reference type, because the local is later set to null and
                        // its members are assigned. Each assignment through factvar therefore
                        // changes the object held by setting. Clearing the local and reading
                        // setting.Factors again between reads does not change which object is
                        // written.
                        FactorSettings factvar = setting.Factors;
                        // Each UserAccess read gets the connection string, which
                        // GetSqlConnectionString evaluates again for every call, together with the
                        // already open conn, a key, and a default value, here false.
                        factvar.Show_BazaryabForm = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "_Sell_Bazaryab_001", false);
                        factvar = null;
                        factvar = setting.Factors;
                        // The key _Sell_BazaryabZarib_002 is read into Enable_BazaryabZarib. Keys
                        // are matched by these literal strings, so the exact spelling must be
                        // kept.
                        factvar.Enable_BazaryabZarib = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "_Sell_BazaryabZarib_002", false);
                        factvar = null;
                        factvar = setting.Factors;
                        factvar.BackSell2Sell = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "BackSell2Sell", false);
                        factvar = null;
                        factvar = setting.Factors;
                        // The key DisscountKasrRial maps to the property KasrRialAuto. The key is
                        // spelled as stored, not as the property is named.
                        factvar.KasrRialAuto = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "DisscountKasrRial", false);
                        factvar = null;
                        factvar = setting.Factors;
                        // Lottery keys share the Lot_ prefix. Enable and round are read as bools,
                        // and price and reward as decimals.
                        factvar.LotteryEnable = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "Lot_Enable", false);
                        factvar = null;
                        factvar = setting.Factors;
                        // Lot_Price and Lot_Reward are read as decimals with Decimal.Zero passed
                        // as the default, and are stored without conversion.
                        factvar.LotteryPrice = await UserAccess.GetDecimalValueAsync(contextGuid.GetSqlConnectionString(), conn, "Lot_Price", Decimal.Zero);
                        factvar = null;
                        factvar = setting.Factors;
                        factvar.LotteryReward = await UserAccess.GetDecimalValueAsync(contextGuid.GetSqlConnectionString(), conn, "Lot_Reward", Decimal.Zero);
                        factvar = null;
                        factvar = setting.Factors;
                        factvar.LotteryRound = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "Lot_Round", false);
                        factvar = null;

                        // Same pattern for Sells: the local only aliases setting.Sells, so every
                        // assignment below lands in setting.
                        SellSettings sellssettings = setting.Sells;
                        // The key has a trailing 2 that the property name lacks. A rename must
                        // keep the stored key string, not follow the property name.
                        sellssettings.Sell_Resturan_AlbaghiVajh = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "_Sell_Resturan_AlbaghiVajh2", false);
                        sellssettings = null;
                        sellssettings = setting.Sells;
                        // The decimal is explicitly converted to double. A stored 2.5 stays 2.5,
                        // while values with more significant digits than a double keeps are
                        // rounded to the nearest double.
                        sellssettings.OrderSellDefaultQT = (double)await UserAccess.GetDecimalValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell_QT_Def", Decimal.Zero);
                        sellssettings = null;
                        sellssettings = setting.Sells;
                        sellssettings.FactorByCode = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "FactorByCode", false);
                        sellssettings = null;
                        sellssettings = setting.Sells;
                        sellssettings.SegestSellPrice = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "SegestSellPrice", false);
                        sellssettings = null;
                        sellssettings = setting.Sells;
                        sellssettings.SegestSellPriceQT = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "SegestSellPriceQT", false);
                        sellssettings = null;
                        sellssettings = setting.Sells;
                        sellssettings.SelectDefMotefareghe = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "SelectDefMotefareghe", false);
                        sellssettings = null;
                        sellssettings = setting.Sells;
                        // The eight max values, keys Sell1MaxSegest to Sell8MaxSegest, are read
                        // one after another on the same connection. Each await completes before
                        // the next query starts, so no two reads overlap on conn.
                        sellssettings.Sell1MaxSegest = await UserAccess.GetDecimalValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell1MaxSegest", Decimal.Zero);
                        sellssettings = null;
                        sellssettings = setting.Sells;
                        sellssettings.Sell2MaxSegest = await UserAccess.GetDecimalValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell2MaxSegest", Decimal.Zero);
                        sellssettings = null;
                        sellssettings = setting.Sells;
                        sellssettings.Sell3MaxSegest = await UserAccess.GetDecimalValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell3MaxSegest", Decimal.Zero);
                        sellssettings = null;
                        sellssettings = setting.Sells;
                        sellssettings.Sell4MaxSegest = await UserAccess.GetDecimalValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell4MaxSegest", Decimal.Zero);
                        sellssettings = null;
                        sellssettings = setting.Sells;
                        sellssettings.Sell5MaxSegest = await UserAccess.GetDecimalValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell5MaxSegest", Decimal.Zero);
                        sellssettings = null;
                        sellssettings = setting.Sells;
                        sellssettings.Sell6MaxSegest = await UserAccess.GetDecimalValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell6MaxSegest", Decimal.Zero);
                        sellssettings = null;
                        sellssettings = setting.Sells;
                        sellssettings.Sell7MaxSegest = await UserAccess.GetDecimalValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell7MaxSegest", Decimal.Zero);
                        sellssettings = null;
                        sellssettings = setting.Sells;
                        sellssettings.Sell8MaxSegest = await UserAccess.GetDecimalValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell8MaxSegest", Decimal.Zero);
                        sellssettings = null;
                        sellssettings = setting.Sells;
                        // The eight min values follow in the same index order. Nothing here
                        // compares a min with its max, so each value is copied as read.
                        sellssettings.Sell1MinSegest = await UserAccess.GetDecimalValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell1MinSegest", Decimal.Zero);
                        sellssettings = null;
                        sellssettings = setting.Sells;
                        sellssettings.Sell2MinSegest = await UserAccess.GetDecimalValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell2MinSegest", Decimal.Zero);
                        sellssettings = null;
                        sellssettings = setting.Sells;
                        sellssettings.Sell3MinSegest = await UserAccess.GetDecimalValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell3MinSegest", Decimal.Zero);
                        sellssettings = null;
                        sellssettings = setting.Sells;
                        sellssettings.Sell4MinSegest = await UserAccess.GetDecimalValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell4MinSegest", Decimal.Zero);
                        sellssettings = null;
                        sellssettings = setting.Sells;
                        sellssettings.Sell5MinSegest = await UserAccess.GetDecimalValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell5MinSegest", Decimal.Zero);
                        sellssettings = null;
                        sellssettings = setting.Sells;
                        sellssettings.Sell6MinSegest = await UserAccess.GetDecimalValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell6MinSegest", Decimal.Zero);
                        sellssettings = null;
                        sellssettings = setting.Sells;
                        sellssettings.Sell7MinSegest = await UserAccess.GetDecimalValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell7MinSegest", Decimal.Zero);
                        sellssettings = null;
                        sellssettings = setting.Sells;
                        sellssettings.Sell8MinSegest = await UserAccess.GetDecimalValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell8MinSegest", Decimal.Zero);
                        sellssettings = null;
                        sellssettings = setting.Sells;
                        // Four summary flags, all read with false as the default.
                        sellssettings.ShowKholaseGardeshCustomer = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "ShowKholaseGardeshCustomer", false);
                        sellssettings = null;
                        sellssettings = setting.Sells;
                        sellssettings.ShowKholaseGardeshCustomerAvgSell3Month = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "ShowKholaseGardeshCustomerAvgSell3Month", false);
                        sellssettings = null;
                        sellssettings = setting.Sells;
                        sellssettings.ShowKholaseGardeshCustomerDateAndLastSell = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "ShowKholaseGardeshCustomerDateAndLastSell", false);
                        sellssettings = null;
                        sellssettings = setting.Sells;
                        sellssettings.ShowKholaseGardeshCustomerSumOfSell = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "ShowKholaseGardeshCustomerSumOfSell", false);
                        sellssettings = null;

                        // Products receives price names, grid flags, receipt names, discounts and
                        // enable flags. As above, the local only aliases setting.Products.
                        ProductSettings productssettings = setting.Products;
                        // String reads pass no default argument, and whatever GetStringValueAsync
                        // returns is stored directly. The key Buy1PriceName feeds the property
                        // Buy1Name.
                        productssettings.Buy1Name = await UserAccess.GetStringValueAsync(contextGuid.GetSqlConnectionString(), conn, "Buy1PriceName");
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.Buy2Name = await UserAccess.GetStringValueAsync(contextGuid.GetSqlConnectionString(), conn, "Buy2PriceName");
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.Buy3Name = await UserAccess.GetStringValueAsync(contextGuid.GetSqlConnectionString(), conn, "Buy3PriceName");
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.Sell1Name = await UserAccess.GetStringValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell1Name");
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.Sell2Name = await UserAccess.GetStringValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell2Name");
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.Sell3Name = await UserAccess.GetStringValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell3Name");
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.Sell4Name = await UserAccess.GetStringValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell4Name");
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.Sell5Name = await UserAccess.GetStringValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell5Name");
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.Sell6Name = await UserAccess.GetStringValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell6Name");
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.Sell7Name = await UserAccess.GetStringValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell7Name");
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.Sell8Name = await UserAccess.GetStringValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell8Name");
                        productssettings = null;
                        productssettings = setting.Products;
                        // Eight PRDGrid flags, one for each Sell index from 1 to 8, read in index
                        // order under keys that match the property names.
                        productssettings.Sell1PRDGrid = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell1PRDGrid", false);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.Sell2PRDGrid = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell2PRDGrid", false);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.Sell3PRDGrid = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell3PRDGrid", false);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.Sell4PRDGrid = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell4PRDGrid", false);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.Sell5PRDGrid = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell5PRDGrid", false);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.Sell6PRDGrid = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell6PRDGrid", false);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.Sell7PRDGrid = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell7PRDGrid", false);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.Sell8PRDGrid = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell8PRDGrid", false);
                        productssettings = null;
                        productssettings = setting.Products;
                        // The keys add Show (Sell1ShowAnbarGrid) while the property is
                        // Sell1AnbarGrid. This mapping exists only in these literal strings.
                        productssettings.Sell1AnbarGrid = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell1ShowAnbarGrid", false);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.Sell2AnbarGrid = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell2ShowAnbarGrid", false);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.Sell3AnbarGrid = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell3ShowAnbarGrid", false);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.Sell4AnbarGrid = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell4ShowAnbarGrid", false);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.Sell5AnbarGrid = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell5ShowAnbarGrid", false);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.Sell6AnbarGrid = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell6ShowAnbarGrid", false);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.Sell7AnbarGrid = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell7ShowAnbarGrid", false);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.Sell8AnbarGrid = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell8ShowAnbarGrid", false);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.AutoSellAfterBuy = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "AutoSellAfterBuy", false);
                        productssettings = null;
                        productssettings = setting.Products;
                        // Buy grid flags cover only indexes 1 to 3, matching the three Buy price
                        // names read earlier.
                        productssettings.Buy1ShowPRDGrid = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "Buy1ShowPRDGrid", false);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.Buy2ShowPRDGrid = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "Buy2ShowPRDGrid", false);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.Buy3ShowPRDGrid = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "Buy3ShowPRDGrid", false);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.ChandVahedi = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "ChandVahedi", false);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.PicEnable = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "PicEnable", false);
                        productssettings = null;
                        productssettings = setting.Products;
                        // Keys Resid_T1 to Resid_T5 feed ResidT1Name to ResidT5Name, again as
                        // strings read with no default.
                        productssettings.ResidT1Name = await UserAccess.GetStringValueAsync(contextGuid.GetSqlConnectionString(), conn, "Resid_T1");
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.ResidT2Name = await UserAccess.GetStringValueAsync(contextGuid.GetSqlConnectionString(), conn, "Resid_T2");
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.ResidT3Name = await UserAccess.GetStringValueAsync(contextGuid.GetSqlConnectionString(), conn, "Resid_T3");
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.ResidT4Name = await UserAccess.GetStringValueAsync(contextGuid.GetSqlConnectionString(), conn, "Resid_T4");
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.ResidT5Name = await UserAccess.GetStringValueAsync(contextGuid.GetSqlConnectionString(), conn, "Resid_T5");
                        productssettings = null;
                        productssettings = setting.Products;
                        // The decimal to float conversion keeps about seven significant digits. A
                        // stored 12.5 stays exactly 12.5, while 0.1 becomes the nearest float,
                        // which prints as 0.1 but is not exactly one tenth.
                        productssettings.Sell_Discount_1 = (float)await UserAccess.GetDecimalValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell_Discount_001", Decimal.Zero);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.Sell_Discount_2 = (float)await UserAccess.GetDecimalValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell_Discount_002", Decimal.Zero);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.Sell_Discount_3 = (float)await UserAccess.GetDecimalValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell_Discount_003", Decimal.Zero);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.Sell_Discount_4 = (float)await UserAccess.GetDecimalValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell_Discount_004", Decimal.Zero);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.Sell_Discount_5 = (float)await UserAccess.GetDecimalValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell_Discount_005", Decimal.Zero);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.Sell_Discount_6 = (float)await UserAccess.GetDecimalValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell_Discount_006", Decimal.Zero);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.Sell_Discount_7 = (float)await UserAccess.GetDecimalValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell_Discount_007", Decimal.Zero);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.Sell_Discount_8 = (float)await UserAccess.GetDecimalValueAsync(contextGuid.GetSqlConnectionString(), conn, "Sell_Discount_008", Decimal.Zero);
                        productssettings = null;
                        productssettings = setting.Products;
                        // Serial_Caption is a string read with no default.
                        productssettings.Serial_Caption = await UserAccess.GetStringValueAsync(contextGuid.GetSqlConnectionString(), conn, "Serial_Caption");
                        productssettings = null;
                        productssettings = setting.Products;
                        // T1Enable to T8Enable, then TSEnable and TSShow, use the property names
                        // unchanged as keys.
                        productssettings.T1Enable = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "T1Enable", false);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.T2Enable = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "T2Enable", false);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.T3Enable = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "T3Enable", false);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.T4Enable = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "T4Enable", false);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.T5Enable = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "T5Enable", false);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.T6Enable = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "T6Enable", false);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.T7Enable = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "T7Enable", false);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.T8Enable = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "T8Enable", false);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.TSEnable = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "TSEnable", false);
                        productssettings = null;
                        productssettings = setting.Products;
                        productssettings.TSShow = await UserAccess.GetBoolValueAsync(contextGuid.GetSqlConnectionString(), conn, "TSShow", false);
                        productssettings = null;

                        // CompanyInfo is filled from Company keys whose names differ from the
                        // properties: Address reads CompanyAdd, Telephone reads CompanyTel, Mobile
                        // reads CompanyMob and WebSite reads CompanySite.
                        CompanySettings compsetting = setting.CompanyInfo;
                        compsetting.Address = await UserAccess.GetStringValueAsync(contextGuid.GetSqlConnectionString(), conn, "CompanyAdd");
                        compsetting = null;
                        compsetting = setting.CompanyInfo;
                        compsetting.Fax = await UserAccess.GetStringValueAsync(contextGuid.GetSqlConnectionString(), conn, "CompanyFax");
                        compsetting = null;
                        compsetting = setting.CompanyInfo;
                        // This group has a CompanyInfo property of its own, read from the key
                        // CompanyInfo. It is distinct from setting.CompanyInfo, which holds the
                        // whole group.
                        compsetting.CompanyInfo = await UserAccess.GetStringValueAsync(contextGuid.GetSqlConnectionString(), conn, "CompanyInfo");
                        compsetting = null;
                        compsetting = setting.CompanyInfo;
                        compsetting.Telephone = await UserAccess.GetStringValueAsync(contextGuid.GetSqlConnectionString(), conn, "CompanyTel");
                        compsetting = null;
                        compsetting = setting.CompanyInfo;
                        compsetting.CompanyTitle = await UserAccess.GetStringValueAsync(contextGuid.GetSqlConnectionString(), conn, "CompanyTitle");
                        compsetting = null;
                        compsetting = setting.CompanyInfo;
                        compsetting.CompanyEmail = await UserAccess.GetStringValueAsync(contextGuid.GetSqlConnectionString(), conn, "CompanyEmail");
                        compsetting = null;
                        compsetting = setting.CompanyInfo;
                        compsetting.CompanyMeli = await UserAccess.GetStringValueAsync(contextGuid.GetSqlConnectionString(), conn, "CompanyMeli");
                        compsetting = null;
                        compsetting = setting.CompanyInfo;
                        compsetting.Mobile = await UserAccess.GetStringValueAsync(contextGuid.GetSqlConnectionString(), conn, "CompanyMob");
                        compsetting = null;
                        compsetting = setting.CompanyInfo;
                        compsetting.WebSite = await UserAccess.GetStringValueAsync(contextGuid.GetSqlConnectionString(), conn, "CompanySite");
                        compsetting = null;
                        compsetting = setting.CompanyInfo;
                        compsetting.CompanyZip = await UserAccess.GetStringValueAsync(contextGuid.GetSqlConnectionString(), conn, "CompanyZip");
                        compsetting = null;
                        compsetting = setting.CompanyInfo;
                        // Coordinates go through the same decimal to float conversion. For numbers
                        // in the tens this keeps roughly five decimal places, and any further
                        // digits are rounded away.
                        compsetting.Latitude = (float)await UserAccess.GetDecimalValueAsync(contextGuid.GetSqlConnectionString(), conn, "Latitude", Decimal.Zero);
                        compsetting = null;
                        compsetting = setting.CompanyInfo;
                        compsetting.Longitude = (float)await UserAccess.GetDecimalValueAsync(contextGuid.GetSqlConnectionString(), conn, "Longitude", Decimal.Zero);
                        compsetting = null;

                        CustomerSettings custsett = setting.Customers;
                        // Height and width come from the FRMCustomerMain keys as ints, with 0
                        // passed as the default.
                        custsett.DisplayHeight = await UserAccess.GetIntValueAsync(contextGuid.GetSqlConnectionString(), conn, "FRMCustomerMainH", 0);
                        custsett = null;
                        custsett = setting.Customers;
                        custsett.DisplayWidth = await UserAccess.GetIntValueAsync(contextGuid.GetSqlConnectionString(), conn, "FRMCustomerMainW", 0);
                        custsett = null;

                        // Default end of the year. DateTime.Now is converted with MiladiToShamsi,
                        // and GetYearOfDateSh takes its year number Y. The string "Y/12/29" is
                        // then converted back with ShamsiToMiladi.
                        DateTime maliyearEnd = PacketParser.Calendar.ShamsiToMiladi(string.Format("{0}/12/29", PacketParser.Calendar.GetYearOfDateSh(PacketParser.Calendar.MiladiToShamsi(DateTime.Now))));
                        // The same steps with "Y/01/01" give the default start. Both values come
                        // from the clock at call time and are passed as the defaults of the two
                        // date reads below.
                        DateTime maliyearStart = PacketParser.Calendar.ShamsiToMiladi(string.Format("{0}/01/01", PacketParser.Calendar.GetYearOfDateSh(PacketParser.Calendar.MiladiToShamsi(DateTime.Now))));

                        // MaliYearSettings is aliased like the other groups. Its start and end
                        // take the computed defaults, while Maliyear_Year is read with 0 as its
                        // default rather than the computed year.
                        MaliYearSettings maliyear = setting.MaliYearSettings;
                        maliyear.MaliyearEnd = await UserAccess.GetDateTimeValueAsync(contextGuid.GetSqlConnectionString(), conn, "Maliyear_END", maliyearEnd);
                        maliyear = null;
                        maliyear = setting.MaliYearSettings;
                        // Read with no default and stored as MaliyearSqlcnOld.
                        maliyear.MaliyearSqlcnOld = await UserAccess.GetStringValueAsync(contextGuid.GetSqlConnectionString(), conn, "Maliyear_SQLCN_OLD");
                        maliyear = null;
                        maliyear = setting.MaliYearSettings;
                        maliyear.MaliyearStart = await UserAccess.GetDateTimeValueAsync(contextGuid.GetSqlConnectionString(), conn, "Maliyear_Start", maliyearStart);
                        maliyear = null;
                        maliyear = setting.MaliYearSettings;
                        maliyear.MaliyearYear = await UserAccess.GetIntValueAsync(contextGuid.GetSqlConnectionString(), conn, "Maliyear_Year", 0);
                        maliyear = null;

                        // scsett aliases the scale object loaded earlier, not a member of setting.
                        // This write is therefore persisted by scale.SaveAsync, not by
                        // setting.SaveAsync.
                        ScaleSettings scsett = scale;
                        // The short is cast straight to EnPriceType. C# enum casts accept any
                        // numeric value, so a stored number with no matching member is kept as
                        // that raw value.
                        scsett.DefPrice = (EnPriceType)await UserAccess.GetShortValueAsync(contextGuid.GetSqlConnectionString(), conn, "PRDScale_DefPrice", (short)0);
                        scsett = null;
                        // The three saves run in this order, and each result is added even if an
                        // earlier save reported an error, because HasError is checked only after
                        // all three. Nothing here undoes a save that already ran.
                        result.AddReturnedValue(await setting.SaveAsync(contextGuid, true, 10));
                        result.AddReturnedValue(await webservicesettings.SaveAsync(contextGuid, true, 10));
                        // Scale's save takes an extra null argument before the same true and 10
                        // that the other two saves receive.
                        result.AddReturnedValue(await scale.SaveAsync(contextGuid, null, true, 10));
                        // On a save error the message from result is posted and the method returns
                        // early. The finally block then sets sett.Settings from the error state
                        // and reports false to the status.
                        if (result.HasError)
                        {
                            transferwaiter.AddOtherError("خطا در ذخیره سازی تنظیمات " + result.GetErrorMessage());
                            return result;
                        }
                        // Posted only when all three saves have returned without error.
                        transferwaiter.AddOtherSuccess("پایان انتقال تنظیمات");
                    }
                }
                catch (Exception ex)
                {
                    // Logged with an empty message template; the exception object carries the
                    // details.
                    Serilog.Log.Error(ex, "");
                    // The exception is recorded in result, and the finally block then reports that
                    // result to the aggregator.
                    result.AddReturnedValue(ex);
                    // Posts the exception message to the waiter after the fixed error text.
                    transferwaiter.AddOtherError("خطا در انتقال تنظیمات " + ex.Message);
                }
            }
            finally
            {
                // Records the outcome on the caller's TransferSettings: true after success or a
                // skip, false when result has an error. A later call therefore skips only if this
                // one succeeded or was itself skipped.
                sett.Settings = !result.HasError;
                // Runs on every path, so code waiting on this status is given the outcome whether
                // the method succeeded, failed to save or threw.
                transferwaiter.Settings.TaskStatus.TrySetResult(!result.HasError);
                // The final result object is appended to the aggregator's ReturnedResult on every
                // exit path.
                transferwaiter.ReturnedResult.AddReturnedValue(result);
            }

            // Reached after normal completion or after the catch. The skip and save-error paths
            // return earlier with the same result object.
            return result;
        }
    }
    
}
