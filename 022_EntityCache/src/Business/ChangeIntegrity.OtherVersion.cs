/*
 * Applies the balance and stock effects of a changed item to the cached accounting data, either
 * inside its own transaction or inside one the caller names. UpdateAccountDatabase asks the item
 * for its MoeinChanges and TafsilChanges and posts each amount, negated when rollBack is set.
 * UpdateProductsDatabase asks the item for its ProductsChanges and updates product amounts. Both
 * stop at the first failing step, record exceptions in the returned ReturnedSaveFuncInfo instead
 * of throwing, and settle their own transaction in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Entities.Accounting.Coding;
using PacketParser.BusinessLayer;
using Serilog;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Entities;

namespace EntityCache.Business
{
    public class ChangeIntegrity
    {

        /// <summary>
        /// interface baraye saz begire hesab iha dar datata 
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> UpdateAccountDatabase(string contextGuid, EnSystem system, bool isDeleteAction, IChangeIntegrity item, short tryCount = 10, CancellationToken token = new CancellationToken(),
    string tranName = "", bool rollBack = false, params Tuple<Document, Guid>[] autoSanadItemsForSave)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            // An empty tranName means this call owns the transaction: it begins one under a fresh
            // Guid name and closes it in finally. A given name joins the caller's transaction and
            // leaves closing it to the caller.
            var autoCommit = string.IsNullOrEmpty(tranName);
            if (autoCommit)
            {
                tranName = Guid.NewGuid().ToString();
            }

            try
            {
                // The POS system gets no account updates and receives an empty result.
                if (system == EnSystem.POS)
                    return ret;


                var moeins = new List<MoeinChanges>();
                var tafsils = new List<TafsilChanges>();
                if (autoCommit)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName: tranName), ReturnedState.Unknown);
                var ts = await item.GetLstMoeinChangesAsync(system, token, tranName, isDeleteAction, autoSanadItemsForSave);
                if (ts?.Count > 0)
                {
                    foreach (var moein in ts)
                    {
                        // rollBack negates each amount so the same changes can be reversed: an
                        // Account of 500 is applied as -500.
                        ret.AddReturnedValue(await MoeinBusiness.UpdateAccountAsync(contextGuid, moein.MoeinGuid, rollBack ? -moein.Account : moein.Account, tryCount, token, tranName), ReturnedState.Unknown);
                        // Stops at the first failing update; finally still runs, so an owned
                        // transaction is closed with HasError true.
                        if (ret.HasError)
                        {
                            return ret;

                        }
                        moeins.Add(moein);
                    }
                }

                var tafsilChanges = await item.GetLstTafsilChangesAsync(system, token, tranName, isDeleteAction, autoSanadItemsForSave);
                // Changes are split by amount. For Account values 0, 200 and -50, the 200 and -50
                // entries are balanced below and the 0 entry only has its server status updated.
                var zeroTafsils = tafsilChanges?.Where(q => q.Account == 0).ToList();
                var checkDetail = tafsilChanges?.Where(q => q.Account != 0).ToList();
                if (checkDetail?.Count > 0)
                {
                    foreach (var acc in checkDetail)
                    {

                        var tafsil = acc;

                        // after all kola and moin be table sabt shode ab daste jaringi ham dekhie be account
                        if (tafsil.TafsilGuid != Guid.Empty)
                        {
                            // A new account record with a fresh Guid carries the signed amount for
                            // this Moein and Tafsil pair into BallanceAccountAsync.
                            var account = new AccountBusiness(contextGuid)
                            {
                                Modified = DateTime.Now,
                                MoeinGuid = tafsil.MoeinGuid,
                                ServerStatus = ServerStatusForClient.ServerVerified,
                                Status = true,
                                TafsilGuid = tafsil.TafsilGuid,
                                Account = rollBack ? -tafsil.Account : tafsil.Account,
                                Guid = Guid.NewGuid()
                            };
                            ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.Account.BallanceAccountAsync(account, tryCount, tranName, token), ReturnedState.Unknown);

                        }
                        if (ret.HasError)
                        {
                            return ret;

                        }
                        tafsils.Add(tafsil);
                    }
                }
                if (zeroTafsils?.Count > 0)
                {
                    foreach (var acc in zeroTafsils)
                    {

                        var tafsil = acc;

                        // after all kola and moin be table sabt shode ab daste jaringi ham dekhie be account

                        ret.AddReturnedValue(await TafsilBusiness.UpdateServerStatusAsync(contextGuid, tafsil.TafsilGuid, ServerStatusForClient.ServerVerified, token, tranName), ReturnedState.Unknown);

                        if (ret.HasError)
                        {
                            return ret;

                        }
                        tafsils.Add(tafsil);
                    }
                }


            }
            catch (Exception e)
            {

                Log.Error(e, "");
                // The exception is stored in the result, so callers see the failure through
                // HasError rather than a throw.
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoCommit)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName  , ret.HasError), ReturnedState.Unknown);

            }
            return ret;

        }
        public static async Task<ReturnedSaveFuncInfo> UpdateProductsDatabase(string contextGuid, EnSystem system, bool isDeleteAction, IChangeIntegrity item, short tryCount = 10, CancellationToken token = new CancellationToken(),
        string tranName = "", bool rollBack = false)
        {

            // Follows the same own-or-join transaction rule as UpdateAccountDatabase, keyed on
            // whether tranName is empty.
            using var monotor = new JaegerMonitor();

            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();
            // Progress marker written at each step so the error log shows how far the method got.
            var line = 0;
            try
            {
                if (system == EnSystem.POS)
                    return ret;

                var source = ClsCache.GetCache(contextGuid).Source;

                var products = new List<ProductsChanges>();
                line = 1;




                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName: tranName), ReturnedState.Unknown);

                line = 2;

                var ts = await item.GetLstProductsAnbarChangesAsync(system, token, tranName, isDeleteAction);
                if (item != null && ts != null && ts.Any())
                {
                    foreach (var prd in ts ?? new List<ProductsChanges>())
                    {
                        if (prd != null)
                        {
                            line = 10;
                            // For OMUDSP and MUDSP sources, amounts are left unchanged, but each
                            // non-null product is still walked and collected.
                            if (source != ENSource.OMUDSP && source != ENSource.MUDSP)
                                ret.AddReturnedValue(await ProductBusiness.UpdateAmountAsync(contextGuid, prd, rollBack, tryCount, tranName, token), ReturnedState.Unknown);

                            line = 12;
                            // Stops at the first failed amount update; finally still closes an
                            // owned transaction with the error state.
                            if (ret.HasError)
                            {
                                return ret;
                            }
                            line = 14;
                            products.Add(prd);
                        }
                    }
                }

            }
            catch (Exception e)
            {

                // The log also reports whether the context's DatabaseManager is null, which helps
                // tell a missing cache context apart from other failures.
                Log.Error(e, $"Line:{line}//ClsCache.GetCache(contextGuid).DatabaseManager is null{ClsCache.GetCache(contextGuid)?.DatabaseManager == null}");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName  , ret.HasError), ReturnedState.Unknown);


            }
            return ret;


        }
    }

}
