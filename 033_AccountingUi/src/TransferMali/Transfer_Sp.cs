/*
 * Copies a fiscal year's master data from an old database context into a new one and then re-sends
 * the new context's data to the server. GetAll starts one transfer task per entity type, all
 * sharing a single TransferAggregator. Each task reports through a TaskCompletionSource on that
 * aggregator, so a task can wait for the entities it depends on, as the production formula
 * transfer does. Every transfer checks its TransferMaliYearConfig flag, logs and records
 * exceptions instead of throwing, and sets its completion source in a finally block. The static
 * metadata, inventory and server-status helpers are separate steps, and each returns a
 * ReturnedSaveFuncInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AccountingDal.Web;
using BackUpDLL;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting.Tolid;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;

namespace AccountingUi.TransferMali
{
    public partial class Transfer_Sp
    {

        /// <summary>
        /// Completion source for this entity's transfer; it is the same instance the aggregator
        /// holds, and the transfer method sets it with the entity's display name and its
        /// accumulated save result.
        /// </summary>
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> Result { get; private set; }

        /// <summary>
        /// Shared aggregator whose completion sources link this transfer to the other entity
        /// transfers created in the same GetAll call.
        /// </summary>
        private TransferAggregator _transferAggregtor;

        /// <summary>
        /// The task argument is already running when it arrives, because the Transfer*Async call
        /// executed up to its first await while GetAll evaluated the argument; Task.Run only wraps
        /// it. The result passed in is expected to be the aggregator's source for the same entity.
        /// </summary>
        public Transfer_Sp(TransferAggregator transferAggregtor, Task task, TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> result)
        {
            try
            {
                Result = result;
                _transferAggregtor = transferAggregtor;
                var t = Task.Run(() => task);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Builds the full set of entity transfers for one old-to-new copy and starts them all in
        /// list order.
        /// </summary>
        public static List<Transfer_Sp> GetAll(string oldContextGuid, string newContextGuid, TransferMaliYearConfig config)
        {
            try
            {
                // One aggregator is shared by every entry, which lets a transfer await another
                // entity's completion source, for example Tafsil and Products before production
                // formulas.
                var transferAggregator = new TransferAggregator();
                // Each entry pairs a transfer method with the aggregator property that method
                // completes. Adding an entity needs both sides to use the same property, or one
                // source is never set and its Result never completes.
                var t = new List<Transfer_Sp>()
                {
                    new Transfer_Sp(transferAggregator,TransferLocalSettingsAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.LocalSettings),
                    new Transfer_Sp(transferAggregator,TransferCashierAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.Cashier),
                    new Transfer_Sp(transferAggregator,TransferUserAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.User),
                    new Transfer_Sp(transferAggregator,TransferHesabTypeAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.HesabType),
                    new Transfer_Sp(transferAggregator,TransferHesabGroupAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.HesabGroup),
                    new Transfer_Sp(transferAggregator,TransferKolAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.Kol),
                    new Transfer_Sp(transferAggregator,TransferMoeinAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.Moein),
                    new Transfer_Sp(transferAggregator,TransferTafsilAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.Tafsil),
                    new Transfer_Sp(transferAggregator,TransferTafsilGroupAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.TafsilGroup),
                    new Transfer_Sp(transferAggregator,TransferCustomerGroupAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.CustomerGroup),
                    new Transfer_Sp(transferAggregator,TransferCustomerTitleAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.CustomerTitle),
                    new Transfer_Sp(transferAggregator,TransferCustomersAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.Customers),
                    new Transfer_Sp(transferAggregator,TransferDepotAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.Depot),
                    new Transfer_Sp(transferAggregator,TransferProductGroupAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.ProductGroup),
                    new Transfer_Sp(transferAggregator,TransferProductVahedAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.ProductVahed),
                    new Transfer_Sp(transferAggregator,TransferProductsAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.Products),
                    new Transfer_Sp(transferAggregator,TransferAghsatAshkhasAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.AghsatAshkhas),
                    new Transfer_Sp(transferAggregator,TransferAghsatShakhsiAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.AghsatShakhsi),
                    new Transfer_Sp(transferAggregator,TransferDasteCheckAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.ChequeBook),
                    new Transfer_Sp(transferAggregator,TransferSelectionListTafsilAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.SelectionListTafsil),
                    new Transfer_Sp(transferAggregator,TransferSelectionListProductAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.SelectionListProduct),
                    new Transfer_Sp(transferAggregator,TransferReadyDescAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.ReadyDesc),
                    new Transfer_Sp(transferAggregator,TransferTolidFormulaAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.TolidFormula),
                    new Transfer_Sp(transferAggregator,TransferShortCutAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.ShortCut),
                    new Transfer_Sp(transferAggregator,TransferDecimalAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.Decimals),
                    new Transfer_Sp(transferAggregator,TransferCheckAshkhasAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.CheckAshkhas),
                    new Transfer_Sp(transferAggregator,TransferCheckShakhsiAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.CheckShakhsi),
                    new Transfer_Sp(transferAggregator,TransferVisitorAreaAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.VisitorArea),
                    new Transfer_Sp(transferAggregator,TransferCustomerCardAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.CustomerCard),
                    new Transfer_Sp(transferAggregator,TransferTafsilMoeinRelationAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.TafsilMoeinRelation),
                    new Transfer_Sp(transferAggregator,TransferBarcodesAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.Barcodes),
                    new Transfer_Sp(transferAggregator,TransferWagesAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.Wage),
                    new Transfer_Sp(transferAggregator,TransferFileInfoAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.FileInfo),
                    new Transfer_Sp(transferAggregator,TransferCustomerRolesAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.CustomerRole),
                    new Transfer_Sp(transferAggregator,TransferReportsAsync(oldContextGuid,newContextGuid,transferAggregator,config), transferAggregator.Reports),
                };

                return t;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // Callers get null rather than an empty list when building the list throws.
                return null;
            }
        }

        /// <summary>
        /// Re-sends data from the new context to the server after a transfer. Most groups are sent
        /// only when their config flag is set, while product store, product unit, product-store
        /// relation, last price, calling log, accounts and attributes are always sent. The calls
        /// run one after another, so the first exception skips every later send.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(string newContextGuid, TransferMaliYearConfig config)
        {
            var res = new ReturnedSaveFuncInfo();
            try 
            {
                if (config.Customer)
                {
                    await CLSRSendData.ReSendCustomersAsync(newContextGuid.GetSqlConnectionString());
                }

                if (config.CustomerGroup)
                {
                    await CLSRSendData.ReSendCustomerGroupsAsync(newContextGuid.GetSqlConnectionString());
                }

                if (config.CustomerTitle)
                {
                    await CLSRSendData.ReSendCustomerTitlesAsync(newContextGuid.GetSqlConnectionString());
                }

                await CLSRSendData.ReSendProductAnbarAsync(newContextGuid.GetSqlConnectionString());

                if (config.Product)
                {
                    await CLSRSendData.ReSendProductsAsync(newContextGuid.GetSqlConnectionString());
                }

                if (config.ProductGroup)
                {
                    await CLSRSendData.ReSendProductGroupAsync(newContextGuid.GetSqlConnectionString());
                }

                if (config.ProductVahed)
                {
                    await CLSRSendData.ReSendProductVahedAsync(newContextGuid.GetSqlConnectionString());
                }

                await CLSRSendData.ReSendPrdVahedAsync(newContextGuid.GetSqlConnectionString());
                await CLSRSendData.ReSendPrdAnbarRelationAsync(newContextGuid.GetSqlConnectionString());

                // Users are re-sent when either the user or the cashier transfer is enabled.
                if (config.User || config.Cashier)
                {
                    await CLSRSendData.ReSendUsersAsync(newContextGuid.GetSqlConnectionString());
                }

                await CLSRSendData.ReSendLastPriceAsync(newContextGuid.GetSqlConnectionString());
                await CLSRSendData.ReSendCallingLogAsync(newContextGuid.GetSqlConnectionString());

                if (config.Kol)
                {
                    await CLSRSendData.ReSendKolAsync(newContextGuid.GetSqlConnectionString());
                }

                if (config.Moein)
                {
                    await CLSRSendData.ReSendMoeinAsync(newContextGuid.GetSqlConnectionString());
                }

                if (config.Tafsil)
                {
                    await CLSRSendData.ReSendTafsilAsync(newContextGuid.GetSqlConnectionString());
                }

                if (config.TafsilGroup)
                {
                    await CLSRSendData.ReSendTafsilGroupAsync(newContextGuid.GetSqlConnectionString());
                }

                if (config.ChequeM)
                {
                    await CLSRSendData.ReSendChequeMAsync(newContextGuid.GetSqlConnectionString());
                }

                if (config.ChequeSh)
                {
                    await CLSRSendData.ReSendChequeShAsync(newContextGuid.GetSqlConnectionString());
                }

                if (config.AghsatM)
                {
                    await CLSRSendData.ReSendAghsatMAsync(newContextGuid.GetSqlConnectionString());
                }

                if (config.AghsatSh)
                {
                    await CLSRSendData.ReSendAghsatShAsync(newContextGuid.GetSqlConnectionString());
                }

                await CLSRSendData.ReSendAccountsAsync(newContextGuid.GetSqlConnectionString());
                await CLSRSendData.ReSendAttributesAsync(newContextGuid.GetSqlConnectionString());
            }
            catch (Exception e)
            {
                // The exception is logged and stored in res, so the method returns normally with
                // the error inside the result.
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }

        /// <summary>
        /// Deletes every row of Global_MetaData in the database named by the given connection
        /// string, through a fully qualified three-part name.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> TruncateMetaDataAsync(string newConnection)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {

                // The database name comes from the connection string. When it is null or empty, an
                // error is returned and no SQL is run.
                var dbName = DataBaseAction.Instance.GetDbName(newConnection);

                if (string.IsNullOrEmpty(dbName))
                {
                    res.AddError("خطا در تشخیص رشته اتصال در انتقال MetaData");
                    return res;
                }

                // Any closing bracket in the name is doubled so the name stays inside the
                // bracketed identifier, e.g. a]b becomes [a]]b].
                var q = $@"Delete From [{dbName.Replace("]", "]]")}].[dbo].[Global_MetaData]";

                using (var cn = new System.Data.SqlClient.SqlConnection(newConnection))
                {
                    using (var cmd = new System.Data.SqlClient.SqlCommand(q, cn))
                    {
                        await cn.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }


        /// <summary>
        /// Copies all Global_MetaData rows from the old database into the new one with a single
        /// cross-database INSERT ... SELECT run on the new connection. Both databases must
        /// therefore be reachable from that connection, and the tables must have the same column
        /// count and order because of select *. Rows are appended, so existing rows stay unless
        /// TruncateMetaDataAsync runs first.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> TransferMetaDataAsync(string oldConnection, string newConnection)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var oldDbName = DataBaseAction.Instance.GetDbName(oldConnection);
                var newDbName = DataBaseAction.Instance.GetDbName(newConnection);

                // Both names are required. If either is missing, an error is returned without
                // opening a connection.
                if (string.IsNullOrEmpty(oldDbName) || string.IsNullOrEmpty(newDbName))
                {
                    res.AddError("خطا در تشخیص رشته اتصال در انتقال MetaData");
                    return res;
                }

                var q = $@"insert into [{newDbName.Replace("]", "]]")}].[dbo].[Global_MetaData] select * from [{oldDbName.Replace("]", "]]")}].[dbo].[Global_MetaData]";

                using (var cn = new System.Data.SqlClient.SqlConnection(newConnection))
                {
                    using (var cmd = new System.Data.SqlClient.SqlCommand(q, cn))
                    {
                        await cn.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }

        /// <summary>
        /// Turns the old year's closing inventory count, whose Guid is stored in the old context's
        /// local settings, into an opening inventory count in the new context. The token is passed
        /// only to the read of the old count.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> TransferAnbarGardaniEftetahiyeAsync(string oldContextGuid, string newContextGuid, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();;
            try
            {
                var localSettings = await LocalSettingBusiness.GetSettingAsync(oldContextGuid);
                var sanadEftetahiye = await SanadBusiness.GetAsync(newContextGuid, (short)PacketParser.Entities.SanadType.Eftetahiye) ;
                var oldAnbar = await PrdAnbarGardaniBusiness.GetAsync(oldContextGuid, localSettings.MaliYearSettings.AnbarGardaniEkhtetamiyeGuid, token);
                // With no closing count in the old year, an empty result is returned and nothing
                // is saved. This is not treated as an error.
                if (oldAnbar == null)
                {
                    return res;
                }
                PrdAnbarGardaniBusiness newAnbar;

                newAnbar = await PrdAnbarGardaniMapper.Instance.MapAsync(newContextGuid, oldAnbar, new PrdAnbarGardaniBusiness(newContextGuid));
                // Number and SanadNo are reset to 0 on the mapped copy instead of keeping the old
                // year's values.
                newAnbar.Number = 0;
                newAnbar.SanadNo = 0;
                // The shortage and surplus accounts are replaced with fixed default Moein codes,
                // and their Tafsil links are cleared, instead of keeping the mapped old-year
                // values.
                newAnbar.KasrDebitMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein5;
                newAnbar.KasrDebitTafsilGuid = null;
                newAnbar.KasrCreditMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein5;
                newAnbar.KasrCreditTafsilGuid = null;
                newAnbar.EzafeCreditMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein15;
                newAnbar.EzafeCreditTafsilGuid = null;
                newAnbar.EzafeDebitMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein5;
                newAnbar.EzafeDebitTafsilGuid = null;
                newAnbar.Description = "انبارگردانی ابتدای دوره";
                newAnbar.Type = PacketParser.Entities.SanadType.Eftetahiye;
                // The date comes from the new context's opening voucher if one exists, otherwise
                // from CLSTransfer.DateStart. If neither is available, the date mapped from the
                // old count is kept.
                if (sanadEftetahiye != null)
                {
                    newAnbar.DateM = sanadEftetahiye.DateM;
                }
                else if (CLSTransfer.DateStart != null)
                {
                    newAnbar.DateM = (DateTime)CLSTransfer.DateStart;
                }
                // Each detail's surplus quantity is set to its shortage quantity. A null detail
                // list is treated as empty.
                foreach (var detBusiness in newAnbar.ListAnbarGardaniDet ?? new List<PrdAnbarGardaniDetBusiness>())
                {
                    detBusiness.QtEzafe = detBusiness.QtKasr;
                }
                // The save result is merged into res, so save errors reach the caller without
                // throwing.
                res.AddReturnedValue(await newAnbar.SaveAsync(EnSystem.Anbar));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }

        /// <summary>
        /// Transfers Decimal records whose status is true from the old context to the new one,
        /// saving each mapped item separately.
        /// </summary>
        private static async Task TransferDecimalAsync(string oldContextGuid, string newContextGuid, TransferAggregator transferAggregtor, TransferMaliYearConfig config)
        {
            var ret = new ReturnedSaveFuncInfo();
            var count = 0;
            var entityName = "چند ارزی";
            var result = transferAggregtor.Decimals;
            try
            {
                // Returning here still runs the finally block, so the completion source is set
                // even when this entity is switched off. The message then reports a count of 0.
                if (!config.Decimal)
                {
                    return;
                }
                var list = await DecimalBusiness.GetAllAsync(oldContextGuid, status: true);
                var newList = await DecimalMapper.Instance.MapListAsync(newContextGuid,
                    list, new List<DecimalBusiness>());
                // count is the number of mapped items, taken before saving. When a save fails, ret
                // carries the error and the success message below is not added.
                count = newList?.Count ?? 0;
                foreach (var business in newList ?? new List<DecimalBusiness>())
                {
                    // Each item's save result is accumulated in ret instead of stopping at the
                    // first failure. An exception from a save ends the loop in the catch block.
                    ret.AddReturnedValue(await business.SaveAsync(EnSystem.Accounting, default));
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddError($"خطا در انتقال {entityName}");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // The success message is added only when ret holds no error, whether that error
                // came from a save result or from the catch block.
                if (!ret.HasError)
                {
                    ret.AddInformation($"انتقال {entityName}({count}) با موفقیت انجام شد.");
                }

                // TrySetResult is used instead of SetResult, so setting an already completed
                // source does not throw inside finally.
                result.TrySetResult(new Tuple<string, ReturnedSaveFuncInfo>(entityName, ret));
            }
        }

        /// <summary>
        /// Transfers ShortCut records whose status is true and saves all mapped items with one
        /// SaveRangeAsync call, so a single result covers the whole batch.
        /// </summary>
        private static async Task TransferShortCutAsync(string oldContextGuid, string newContextGuid, TransferAggregator transferAggregtor, TransferMaliYearConfig config)
        {
            var ret = new ReturnedSaveFuncInfo();
            var count = 0;
            var entityName = "کلیدهای میانبر";
            var result = transferAggregtor.ShortCut;
            try
            {
                // A disabled flag still reaches finally and sets the completion source with a zero
                // count.
                if (!config.ShortCut)
                {
                    return;
                }
                var list = await ShortCutBusiness.GetAllAsync(oldContextGuid, status: true);
                var newList = await ShortCutMapper.Instance.MapListAsync(newContextGuid,
                    list, new List<ShortCutBusiness>());
                // The count reflects mapped items, or 0 when mapping returns null.
                count = newList?.Count ?? 0;
                ret.AddReturnedValue(await ShortCutBusiness.SaveRangeAsync(newList));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddError($"خطا در انتقال {entityName}");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (!ret.HasError)
                {
                    ret.AddInformation($"انتقال {entityName}({count}) با موفقیت انجام شد.");
                }

                result.TrySetResult(new Tuple<string, ReturnedSaveFuncInfo>(entityName, ret));
            }
        }

        /// <summary>
        /// Transfers production formulas, but only after the Tafsil and Products transfers have set
        /// their completion sources.
        /// </summary>
        private static async Task TransferTolidFormulaAsync(string oldContextGuid, string newContextGuid, TransferAggregator transferAggregtor, TransferMaliYearConfig config)
        {
            var ret = new ReturnedSaveFuncInfo();
            var count = 0;
            var entityName = "فرمول های تولید";
            var result = transferAggregtor.TolidFormula;
            
            try
            {
                if (!config.TolidFormula)
                {
                    return;
                }
                // Formulas refer to Tafsil and product data, so mapping waits for those two
                // transfers first. If either source were never set, this await would not finish
                // and the TolidFormula source would stay unset as well.
                await Task.WhenAll(transferAggregtor.Tafsil.Task, transferAggregtor.Products.Task);
                var list = await TolidFormulaBusiness.GetAllAsync(oldContextGuid);
                // A null or empty list returns early. The finally block still reports success with
                // count 0.
                if (list?.Any()!=true)
                {
                    return;
                }
                foreach (var tolidFormulaBusiness in list)
                {
                    // Each formula is loaded again by Guid through GetAsync before mapping. An
                    // item that comes back null is skipped without an error.
                    var oldItem = await TolidFormulaBusiness.GetAsync(oldContextGuid, tolidFormulaBusiness.Guid);
                    if (oldItem != null)
                    {
                        var newItem = await TolidFormulaMapper.Instance.MapAsync(newContextGuid, oldItem
                            , new TolidFormulaBusiness(newContextGuid));
                        ret.AddReturnedValue(await newItem.SaveAsync(EnSystem.Accounting));
                    }
                }
                // count is the size of the listed formulas, so skipped null items are counted too.
                // For example, 5 listed formulas with one null re-read give count 5 but only 4
                // saves.
                count = list?.Count() ?? 0;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddError($"خطا در انتقال {entityName}");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (!ret.HasError)
                {
                    ret.AddInformation($"انتقال {entityName}({count}) با موفقیت انجام شد.");
                }

                // As in the other transfers, the source is always set here, on success, error or
                // early return, so tasks waiting on TolidFormula are released.
                result.TrySetResult(new Tuple<string, ReturnedSaveFuncInfo>(entityName, ret));
            }
        }
    }
}
