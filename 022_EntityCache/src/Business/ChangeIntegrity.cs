/*
 * Applies the ledger and stock effects of an IChangeIntegrity item to the cache database inside a
 * single transaction. Each of the two static methods asks the item for its changes and applies
 * them one at a time. Each stops at the first error reported in the accumulated
 * ReturnedSaveFuncInfo. When no transaction name is passed, the method opens its own transaction
 * and settles it in finally through ClsCache.TransactionDestiny, passing whether an error
 * occurred. With a caller-supplied name, opening and settling are left to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using Log = Serilog.Log;

namespace EntityCache.Business
{
    public class ChangeIntegrity
    {
        /// <summary>
        /// Applies Moein balances first, then non-zero Tafsil balances, then marks zero-amount
        /// Tafsils as edited. rollBack negates every amount so the same change set can be applied
        /// in reverse; for example, an Account of 500 is applied as -500.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> UpdateAccountDatabase(string contextGuid, EnSystem system, bool isDeleteAction, IChangeIntegrity item,
            short tryCount = 10, CancellationToken token = default(CancellationToken), string tranName = "", bool rollBack = false, params Tuple<Document,Guid>[] autoSanadItemsForSave)
        {
            using var __trac = new JaegerMonitor("UpdateAccountDatabase");
            var ret = new ReturnedSaveFuncInfo();
            // An empty tranName means this call owns the transaction: it generates a fresh GUID
            // name, begins it below and settles it in finally.
            var autoCommit = string.IsNullOrEmpty(tranName);
            if (autoCommit)
            {
                tranName = Guid.NewGuid().ToString();
            }

            try
            {
                // Rest API systems skip all updates; the finally block still runs on this return.
                if (system == EnSystem.RestApi)
                {                    
                    return ret;
                }

                if (autoCommit)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager
                        .BeginTransactionAsync(tranName));
                }

                
                // The item builds its Moein change list itself, within the same transaction name,
                // using the delete flag and any auto-document items.
                var lstMoeins = await item.GetLstMoeinChangesAsync(system, token, tranName,
                    isDeleteAction, autoSanadItemsForSave);
                if (lstMoeins?.Count > 0)
                {
                    foreach (var moein in lstMoeins)
                    {
                        ret.AddReturnedValue(await MoeinBusiness.UpdateAccountAsync(contextGuid, moein.MoeinGuid,
                            rollBack ? -moein.Account : moein.Account, tryCount, token, tranName));
                        // The first failing update ends the method, and finally then passes
                        // HasError as true to TransactionDestiny for an owned transaction.
                        if (ret.HasError)
                        {
                            return ret;
                        }
                    }
                }
                
                var lstTafsils = await item.GetLstTafsilChangesAsync(system, token, tranName,
                    isDeleteAction, autoSanadItemsForSave);
                // Tafsil changes are split by amount: non-zero entries adjust balances, while zero
                // entries only have their status marked. For example, amounts {300, 0, -50} give
                // two balance updates and one status update.
                var zeroTafsils = lstTafsils?.Where(q => q.Account == 0).ToList();
                lstTafsils = lstTafsils?.Where(q => q.Account != 0).ToList();
                if (lstTafsils?.Count > 0)
                {
                    foreach (var tafsil in lstTafsils)
                    {
                        // Entries with an empty Tafsil GUID get no balance change, but the error
                        // check below still runs for them.
                        if (tafsil.TafsilGuid != Guid.Empty)
                        {
                            // A new Account record with a fresh GUID carries the signed delta for
                            // the Moein/Tafsil pair. It is handed to BallanceAccountAsync with the
                            // retry count and the transaction name.
                            var acc = new AccountBusiness(contextGuid)
                            {
                                Modified = DateTime.Now,
                                MoeinGuid = tafsil.MoeinGuid,
                                ServerStatus = ServerStatusForClient.EditedInClient,
                                Status = true,
                                TafsilGuid = tafsil.TafsilGuid,
                                Account = rollBack ? -tafsil.Account : tafsil.Account,
                                Guid = Guid.NewGuid()
                            };

                            ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.Account
                                .BallanceAccountAsync(acc, tryCount, tranName, token));
                        }

                        if (ret.HasError)
                        {
                            return ret;
                        }
                    }
                }


                if (zeroTafsils?.Count > 0)
                {
                    // For each zero-amount Tafsil, the Tafsil is flagged EditedInClient first,
                    // then the account records keyed by its GUID. The loop stops at the first
                    // error.
                    foreach (var tafsil in zeroTafsils)
                    {
                        ret.AddReturnedValue(await TafsilBusiness.UpdateServerStatusAsync(contextGuid,
                            tafsil.TafsilGuid, ServerStatusForClient.EditedInClient, token, tranName));
                        if (ret.HasError)
                        {
                            return ret;
                        }

                        ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.Account
                            .UpdateServerStatusAsync(tafsil.TafsilGuid, ServerStatusForClient.EditedInClient,
                                token, tranName));
                        if (ret.HasError)
                        {
                            return ret;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and folded into the result rather than rethrown, so
                // callers see them through HasError.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Runs on success, error and early return alike; only the call that generated the
                // transaction name settles it.
                if (autoCommit)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
                }
            }

            return ret;
        }

        /// <summary>
        /// Applies per-product stock amount changes, with the same transaction ownership and
        /// rollBack sign convention as UpdateAccountDatabase.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> UpdateProductsDatabase(string contextGuid, EnSystem system,
            bool isDeleteAction, IChangeIntegrity item, short tryCount = 10,
            CancellationToken token = default(CancellationToken), string tranName = "", bool rollBack = false)
        {
            using var monotor = new JaegerMonitor();
            
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            var ret = new ReturnedSaveFuncInfo();
            // line records the last step reached, so the catch block can log where the failure
            // happened.
            var line = 0;
            try
            {
                if (system == EnSystem.RestApi)
                {
                    return ret;
                }
                
                var source = ClsCache.GetCache(contextGuid).Source;
                var products = new List<ProductsChanges>();
                line = 1;
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager
                        .BeginTransactionAsync(tranName));
                }
                line = 2;

                // The item supplies per-product warehouse changes read within this transaction and
                // shaped by the delete flag.
                var lstProducts = await item.GetLstProductsAnbarChangesAsync(system,
                    token, tranName, isDeleteAction);              
                if (item != null && lstProducts?.Any() == true)
                {
                    foreach (var prd in lstProducts ??  new List<ProductsChanges>())
                    {
                        if (prd != null)
                        {
                            line = 10;
                            // For POSTank and POSCoffee sources the amount update is skipped, but
                            // the product is still added to products.
                            if (source !=  ENSource.POSTank && source != ENSource.POSCoffee)
                            {
                                ret.AddReturnedValue(await ProductBusiness.UpdateAmountAsync(contextGuid, prd, rollBack,
                                    tryCount, tranName, token));
                            }
                            line = 12;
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
            catch (Exception ex)
            {
                // The message carries the last step reached and whether the context's
                // DatabaseManager is null.
                Log.Error(ex, $"Line:{line}//ClsCache.GetCache(contextGuid).DatabaseManager is null{ClsCache.GetCache(contextGuid)?.DatabaseManager == null}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // As in UpdateAccountDatabase, only an owned transaction is committed or rolled
                // back here, based on HasError.
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
                }
            }

            return ret;
        }
    }
}
