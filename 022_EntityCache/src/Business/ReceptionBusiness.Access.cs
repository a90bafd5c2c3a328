/*
 * Decides what the current cashier may do with a reception, and turns a reception into an
 * accounting voucher (sanad). The four Can*Async checks look up the cashier for ContextGuid, then
 * that cashier's user, and read its Reception rights; delete and update also use per-status rights
 * and the cache's Source. GenerateSanadAsync builds debit rows from the cash, bank, check and
 * transfer lists, plus one credit row for Sum. GetLstHesabChangeAsync compares that voucher with
 * the stored one, and the Moein and Tafsil change lists are built from its result. The static
 * members run bulk work: one updates reception types under a semaphore and a transaction it may
 * own, the other maps web receptions and saves them one at a time.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.DescriptionParser;
using EntityCache.Entities;
using EntityCache.Interfaces;
using EntityCache.Mapping.BusinessMappers;
using PacketParser;
using PacketParser.Access.SanadStatusAccess;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Settings.Accounting;
using Serilog;
using Log = Serilog.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    ///  ریزخوان
    /// </summary>
    public partial class ReceptionBusiness : BaseSanadBusiness<ReceptionBusiness>, IReception
    {
        /// <summary>
        /// Outside a Personal source the answer is just IsTemp, and no user rights are read.
        /// Otherwise the result needs either the general delete right, or the self-delete right
        /// when this reception's UserGuid equals the current cashier's Guid, and the status rule
        /// must not forbid it. Because &amp;&amp; binds tighter than ||, the expression reads
        /// (Delete || (DeleteSelf &amp;&amp; own)) &amp;&amp; status. For example, DeleteSelf on an
        /// own reception whose status entry has Delete false gives false.
        /// </summary>
        public async Task<bool> CanDeleteAsync(CancellationToken token = default, string tranName = "")
        {
            using var _ = new JaegerMonitor("CanDeleteAsync");
            try
            {
                if (ClsCache.GetCache(ContextGuid).Source != ENSource.Personal)
                {
                    return IsTemp;
                }

                CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                UserAccBusiness cashierUser = await cashier?.GetUserAsync(token, tranName);
                PacketParser.Access.ReceptionAccess receptionAccess = cashierUser.UserAccess.Reception;

                // A missing entry for this StatusId means the status sets no limit.
                // SingleOrDefault throws if the list holds two entries for the same StatusId, and
                // that exception is logged and rethrown below.
                var accessOnSanadStatus = receptionAccess.SanadStatusAccess.SingleOrDefault(q => q.StatusId == StatusId);
                var alwedBySanadStatus = accessOnSanadStatus == null || accessOnSanadStatus.Delete;

                return (receptionAccess.Reception_Delete ||
                        receptionAccess.Reception_Delete_Self && UserGuid == cashier.Guid) &&
                        alwedBySanadStatus;
            }
            catch (Exception e)
            {
                // Errors are logged and rethrown with a bare throw, so callers still get the
                // failure with its original stack trace.
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Unlike CanDeleteAsync, this loads the cashier and user before the source check, and the
        /// date rule applies to every source.
        /// </summary>
        public async Task<bool> CanUpdateAsync(EnSystem system = EnSystem.Accounting, CancellationToken token = default, string tranName = "")
        {
            using var _ = new JaegerMonitor("CanUpdateAsync");
            try
            {
                var contextSource = ClsCache.GetCache(ContextGuid).Source;
                CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token,
                    tranName);
                UserAccBusiness cashierUser = await cashier?.GetUserAsync(token, tranName);
                // Without Reception_Update_NODate, only receptions dated today by the local clock
                // can be edited. A reception dated yesterday returns false before any other rule
                // is looked at.
                PacketParser.Access.ReceptionAccess receptionAccess = cashierUser.UserAccess.Reception;

                //چک شود که تاریخ سند همان امروز نباشد
                if (!cashierUser.UserAccess.Reception.Reception_Update_NODate)
                    if (Date.Date != DateTime.Now.Date)
                        return false;//تشخیص اینکه تاریخ همان امروز باشد

                // Outside a Personal source, editing is allowed when the reception is temporary or
                // its stored version has Sum zero. A reception with no stored version counts as
                // zero through the ?? fallback. A non-temporary reception stored with Sum 500
                // returns false; one stored with Sum 0 returns true.
                if (contextSource != ENSource.Personal)
                {
                    //یک ریزخوانی دارای مبلغ صفر شامل آپدیتش نمی شود.
                    //این شرط است که اجازه می دهد اگر مبلغ آن غیر صفر است تایید نشود

                    var isTemp = IsTemp || ((await GetOldItemAsync(system, token, tranName) as ReceptionBusiness)?.Sum ??
                        decimal.Zero) == decimal.Zero;
                    return isTemp;
                }

                // Same status rule as for deletion, but checked against the Edit flag.
                var accessOnSanadStatus = receptionAccess.SanadStatusAccess.SingleOrDefault(q => q.StatusId == StatusId);
                var alwedBySanadStatus = accessOnSanadStatus == null || accessOnSanadStatus.Edit;

                return (cashierUser.UserAccess.Reception.Reception_Update ||
                        cashierUser.UserAccess.Reception.Reception_Update_Self &&
                        UserGuid == cashier.Guid) &&
                        alwedBySanadStatus;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Printing depends only on the Print or Print_Self rights, with no source, status or date
        /// rule. Self means this reception's UserGuid equals the current cashier's Guid.
        /// </summary>
        public async Task<bool> CanPrintAsync(CancellationToken token = default, string tranName = "")
        {
            using var _ = new JaegerMonitor("CanPrintAsync");
            try
            {
                CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                UserAccBusiness cashierUser = await cashier?.GetUserAsync(token, tranName);

                return cashierUser.UserAccess.Reception.Reception_Print ||
                       cashierUser.UserAccess.Reception.Reception_Print_Self &&
                       (UserGuid == cashier.Guid);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Same shape as CanPrintAsync, using the report rights instead.
        /// </summary>
        public async Task<bool> CanReportAsync(CancellationToken token = default, string tranName = "")
        {
            using var _ = new JaegerMonitor("CanReportAsync");
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                var cashierUser = await cashier?.GetUserAsync(token, tranName);

                return cashierUser.UserAccess.Reception.Reception_Report ||
                       cashierUser.UserAccess.Reception.Reception_ReportSelf &&
                       (UserGuid == cashier.Guid);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }


        /// <summary>
        /// Runs the repository's SetReceptionTypeBySellAsync for the two Guid lists while holding
        /// the shared database semaphore. Failures, exceptions included, come back inside the
        /// returned info rather than being thrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SetReceptionTypeBySellAsync(string contextGuid, List<Guid> lst1,
            List<Guid> lst2, CancellationToken token = default, bool awaitOnSemaphore = true, string tranName = "")
        {
            using var _ = new JaegerMonitor("SetReceptionTypeBySellAsync");
            var ret = new ReturnedSaveFuncInfo();

            // An empty tranName means this method owns its transaction: it names one with a new
            // Guid, begins it, and settles it in finally. A supplied name joins the caller's
            // transaction, and the caller must settle it.
            bool autoCommit = string.IsNullOrEmpty(tranName);

            if (autoCommit)
            {
                tranName = Guid.NewGuid().ToString();
            }

            bool transactionHasBeenCreated = false;

            try
            {
                using (var dis = await
                    PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "RecptionBusiness/SaveAsync", 60000, token))
                {
                    // This return happens before the flag below is set, so on cancellation finally
                    // settles no transaction.
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }


                    if (autoCommit)
                    {
                        ret.AddReturnedValue(
                            await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    }

                    // Set even when joining a caller's transaction, but finally acts on it only
                    // when autoCommit is also true.
                    transactionHasBeenCreated = true;

                    // The repository call joins the transaction by its name, and its errors are
                    // merged into ret.
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IReception
                        .SetReceptionTypeBySellAsync(lst1, lst2, token, tranName));
                    // This early return still runs finally, so an owned transaction is settled
                    // with HasError true.
                    if (ret.HasError)
                    {
                        return ret;
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is added to ret, so HasError is true when finally settles the
                // transaction.
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // ClsCache.TransactionDestiny receives ret.HasError, so whether any step failed
                // decides how the owned transaction ends. Its own result is merged into ret as
                // well.
                if (autoCommit & transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
                }
            }

            return ret;
        }

        /// <summary>
        /// Builds the voucher in memory only. Rows take ordinals from sanad.NextOrdinal() in the
        /// order added: cash debits, bank debits each with a possible wage debit, check debits,
        /// transfer rows, the credit row for Sum, then wage credits. For cash 300 and a bank
        /// payment of 700 with wage 10, the debits are 300, 700 and 10, followed by a credit of Sum
        /// and a wage credit of 10.
        /// </summary>
        public async Task<SanadBusiness> GenerateSanadAsync(EnSystem system, CancellationToken token, string tranName)
        {
            using var _ = new JaegerMonitor("GenerateSanadAsync");
            // Records how far the build got; the value is written to the log if an exception
            // escapes.
            var line = 0;
            try
            {
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token);
                line = 1;
                // The stored reception is fetched only once and kept in _oldReception for later
                // calls.
                if (_oldReception is null)
                {
                    _oldReception = await ClsCache.GetCache(ContextGuid).CacheRepository.IReception.GetFromDbAsync(Guid, _masterOrder, system, token, tranName);
                }
                line = 2;
                // When this reception is being deleted, the voucher reuses the stored SanadNo; in
                // every other case the number passed in is 0.
                var oldSanadNumber = ChangeStatus == EntityChangeSt.Deleted ? _oldReception.SanadNo : 0;
                line = 3;
                // If a voucher already exists under the current SanadNo, its Guid is reused, so
                // the rebuilt voucher and the MasterGuid of its rows keep that identity. Otherwise
                // a fresh Guid is used.
                var oldGuid = Guid.NewGuid();
                var sanad = await SanadBusiness.GetAsync(ContextGuid, SanadNo, token, tranName);
                if (sanad != null)
                {
                    oldGuid = sanad.Guid;
                }

                sanad = new SanadBusiness(ContextGuid, oldSanadNumber)
                {
                    Description = await DescriptionParser.KhazaneDescParser.GetReceptionDescAsync(this, token, tranName),
                    DateM = Date,
                    UserGuid = UserGuid,
                    Guid = oldGuid,
                    SanadType = PacketParser.Entities.SanadType.Reception
                };
                line = 5;
                // Each cash item becomes one debit row with Qt 0 on its own Moein and Tafsil
                // accounts. Each list is walked through a ToList copy.
                if (ListNaghd?.Count > 0)
                {
                    foreach (var naghd in ListNaghd.ToList())
                    {
                        Sanad_DetBusiness naghdDebit = new Sanad_DetBusiness(ContextGuid, system, Guid, Document.Reception, sanad.NextOrdinal())
                        {
                            Credit = 0,
                            Debit = naghd.Price,
                            RowDesc = await DescriptionParser.KhazaneDescParser.GetReceptionNaghdDescAsync(naghd, this, token, tranName),
                            DecimalGuid = naghd.DecimalGuid,
                            Guid = Guid.NewGuid(),
                            Qt = 0,
                            MasterGuid = sanad.Guid
                        };
                        await naghdDebit.SetMoeinGuidAsync(naghd.MoeinGuid, token, tranName);
                        line = 10;
                        await naghdDebit.SetTafsilGuidAsync(naghd.TafsilGuid, tranName, token);
                        line = 11;
                        await sanad.AddToListSanadAsync(naghdDebit, system, token);
                        line = 12;
                    }
                }

                // Bank rows carry the item's Qt. When the item has a non-empty WageGuid and a
                // non-zero WagePrice, an extra wage debit follows it on the bank's own Moein and
                // Tafsil accounts.
                if (ListBank?.Count > 0)
                {
                    foreach (var bank in ListBank.ToList())
                    {
                        Sanad_DetBusiness naghdDebit = new Sanad_DetBusiness(ContextGuid, system, Guid, Document.Reception, sanad.NextOrdinal())
                        {
                            Credit = 0,
                            Debit = bank.Price,
                            RowDesc = await DescriptionParser.KhazaneDescParser.GetReceptionBankDescAsync(bank, this, token, tranName),
                            DecimalGuid = bank.DecimalGuid,
                            Guid = Guid.NewGuid(),
                            Qt = bank.Qt,
                            MasterGuid = sanad.Guid
                        };
                        await naghdDebit.SetMoeinGuidAsync(bank.MoeinGuid, token, tranName);
                        line = 13;
                        await naghdDebit.SetTafsilGuidAsync(bank.TafsilGuid, tranName, token);
                        line = 14;
                        await sanad.AddToListSanadAsync(naghdDebit, system, token);
                        line = 15;
                        if ((bank?.WageGuid ?? Guid.Empty) != Guid.Empty && bank?.WagePrice != 0)
                        {
                            Sanad_DetBusiness wageDebit = new Sanad_DetBusiness(ContextGuid, system, Guid, Document.Reception, sanad.NextOrdinal())
                            {
                                Credit = 0,
                                Debit = bank.WagePrice,
                                RowDesc = await DescriptionParser.KhazaneDescParser.GetReceptionBankDescAsync(bank, this, token, tranName),
                                Guid = Guid.NewGuid(),
                                Qt = 0,
                            };
                            await wageDebit.SetMoeinGuidAsync(bank.MoeinGuid, token, tranName);
                            await wageDebit.SetTafsilGuidAsync(bank.TafsilGuid, tranName, token);
                            await sanad.AddToListSanadAsync(wageDebit, system, token);
                        }
                    }
                }
                if (ListCheck?.Count > 0)
                {
                    // Checks whose status is bargashti are left out of the voucher.
                    foreach (var check in ListCheck.Where(p => p.Status != ENUMCheck.bargashti).ToList())
                    {
                        // A check with no debit Tafsil takes the one set for receptions in the
                        // check coding settings. The value is written onto the check object
                        // itself, so it stays set after this method returns.
                        if (check?.DebitTafsilGuid is null || check?.DebitTafsilGuid == Guid.Empty)
                        {
                            check.DebitTafsilGuid = setting.CodeSetting.CheckMCoding.Debit_TafsilGuid_Reception;
                        }

                        Sanad_DetBusiness check1Debit = new Sanad_DetBusiness(ContextGuid, system, Guid, Document.Reception, sanad.NextOrdinal())
                        {
                            Credit = 0,
                            Debit = check.Price,
                            RowDesc = await DescriptionParser.KhazaneDescParser.GetReceptionCheckDescAsync(check, this, token, tranName),
                            Guid = Guid.NewGuid(),
                            Qt = 0,
                            MasterGuid = sanad.Guid
                        };
                        // The Moein account for check rows always comes from settings, never from
                        // the check.
                        await check1Debit.SetMoeinGuidAsync(setting.CodeSetting.CheckMCoding.Debit_MoeinGuid_Reception, token, tranName);
                        line = 16;
                        await check1Debit.SetTafsilGuidAsync(check.DebitTafsilGuid, tranName, token);
                        line = 17;
                        await sanad.AddToListSanadAsync(check1Debit, system, token);
                        line = 18;
                    }
                }
                // Transfer rows copy Credit, Debit, Qt and accounts from the stored detail rows,
                // so they can be credits as well as debits. Their description combines
                // GetId2Async, the reception's Description and the row's own text.
                if (ListEnteghal?.Count > 0)
                {
                    foreach (var det in ListEnteghal.ToList())
                    {
                        var det1 = det;
                        Sanad_DetBusiness enteghalDebit = new Sanad_DetBusiness(ContextGuid, system, Guid, Document.Reception, sanad.NextOrdinal())
                        {
                            Credit = det1.Credit,
                            Debit = det1.Debit,
                            RowDesc = $"دریافت({await GetId2Async(token, tranName)} {Description} {det1.RowDesc})",
                            DecimalGuid = det1.DecimalGuid,
                            Guid = Guid.NewGuid(),
                            Qt = det1.Qt,
                            MasterGuid = sanad.Guid
                        };
                        await enteghalDebit.SetMoeinGuidAsync(det1.MoeinGuid, token, tranName);
                        line = 19;
                        await enteghalDebit.SetTafsilGuidAsync(det1.TafsilGuid, tranName, token);
                        line = 20;
                        await sanad.AddToListSanadAsync(enteghalDebit, system, token);
                        line = 21;
                    }
                }
                // The single credit row carries the whole Sum on the reception's own Moein and
                // Tafsil accounts, balancing the debit rows above.
                Sanad_DetBusiness creditReception = new Sanad_DetBusiness(ContextGuid, system, Guid, Document.Reception, sanad.NextOrdinal())
                {
                    Credit = Sum,
                    Debit = 0,
                    RowDesc = await DescriptionParser.KhazaneDescParser.GetReceptionDescAsync(this, token, tranName),
                    DecimalGuid = Guid.Empty,
                    Guid = Guid.NewGuid(),
                    Qt = 0,
                    MasterGuid = sanad.Guid
                };
                line = 6;
                await creditReception.SetMoeinGuidAsync(MoeinGuid, token, tranName);
                line = 7;
                await creditReception.SetTafsilGuidAsync(TafsilGuid, tranName, token);
                line = 8;
                await sanad.AddToListSanadAsync(creditReception, system, token);
                // Each wage debit added earlier is matched here, under the same condition, by a
                // credit of the same WagePrice on the bank's wage accounts. WageMoeinGuid.Value
                // throws if it has no value.
                if (ListBank?.Count > 0)
                {
                    foreach (var bank in ListBank.ToList())
                    {
                        if ((bank?.WageGuid ?? Guid.Empty) != Guid.Empty && bank?.WagePrice != 0)
                        {
                            Sanad_DetBusiness wageDebit = new Sanad_DetBusiness(ContextGuid, system, Guid, Document.Reception, sanad.NextOrdinal())
                            {
                                Credit = bank.WagePrice,
                                Debit = 0,
                                RowDesc = await DescriptionParser.KhazaneDescParser.GetReceptionBankDescAsync(bank, this, token, tranName),
                                Guid = Guid.NewGuid(),
                                Qt = 0
                            };
                            await wageDebit.SetMoeinGuidAsync(bank.WageMoeinGuid.Value, token, tranName);
                            await wageDebit.SetTafsilGuidAsync(bank.WageTafsilGuid, tranName, token);
                            await sanad.AddToListSanadAsync(wageDebit, system, token);
                        }
                    }
                }
                return sanad;
            }
            catch (Exception e)
            {
                Log.Error(e, " The Error Line IS : " + line);
                throw;
            }

        }

        /// <summary>
        /// Returns whatever list was last stored through SetLstProductsAnbarChanges; none of the
        /// arguments are used.
        /// </summary>
        public Task<List<ProductsChanges>> GetLstProductsAnbarChangesAsync(EnSystem syste, CancellationToken token,
            string traName,
            bool isDeleteAction)
        {
            return Task.FromResult(_lstProductsAnbarChanges);
        }

        public void SetLstProductsAnbarChanges(List<ProductsChanges> value)
        {
            _lstProductsAnbarChanges = value;
        }

        /// <summary>
        /// This and GetLstTafsilChangesAsync both derive from GetLstHesabChangeAsync, so each call
        /// builds the voucher again.
        /// </summary>
        public async Task<List<MoeinChanges>> GetLstMoeinChangesAsync(EnSystem system, CancellationToken token,
            string tranName, bool isDeleteAction, params Tuple<Document, Guid>[] autoSanadItemsForSave)
        {
            return MoeinChanges.Convert(await GetLstHesabChangeAsync(system, token, tranName, isDeleteAction,
                autoSanadItemsForSave));
        }

        public async Task<List<TafsilChanges>> GetLstTafsilChangesAsync(EnSystem system, CancellationToken token,
            string tranName, bool isDeleteAction, params Tuple<Document, Guid>[] autoSanadItemsForSave)
        {
            return TafsilChanges.Convert(await GetLstHesabChangeAsync(system, token, tranName, isDeleteAction,
                autoSanadItemsForSave));
        }

        /// <summary>
        /// The new voucher comes from GenerateSanadAsync. The old one is loaded by the stored
        /// reception's SanadNo, or by number 0 when nothing is stored. ComputeHesabChange compares
        /// the two, taking isDeleteAction and the auto-voucher items as well.
        /// </summary>
        public async Task<List<HesabChanges>> GetLstHesabChangeAsync(EnSystem system, CancellationToken token,
            string tranName, bool isDeleteAction, params Tuple<Document, Guid>[] autoSanadItemsForSave)
        {
            try
            {
                var newSanad = await GenerateSanadAsync(system, token, tranName);
                var item = await GetOldItemAsync(system, token, tranName) as ReceptionBusiness;
                var oldSanad = await SanadBusiness.GetAsync(ContextGuid, item?.SanadNo ?? 0, token, tranName);
                return EntityCache.Entities.CalcChanges.ComputeHesabChange(oldSanad, newSanad, isDeleteAction,
                    autoSanadItemsForSave);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Maps the web receptions to business objects and saves them in order, all with the same
        /// tranName. The first failing save ends the loop and its result is returned; receptions
        /// saved before it are not undone here.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, EnSystem system,
           CancellationToken token, Priority priority, List<WebReception> lst, bool sendToServer, short tryCount = 10,
           string tranName = "")
        {
            try
            {
                var lstReception =
                    await ReceptionMapper.Instance.MapListAsync(contextGuid, lst, new List<ReceptionBusiness>(), "", token);
                if (lstReception != null && lstReception.Any())
                {
                    foreach (var item in lstReception)
                    {
                        var res = await item.SaveAsync(system, sendToServer, priority, tryCount: tryCount,
                            tranName: tranName, token: token);
                        if (res.HasError)
                        {
                            return res;
                        }
                    }
                    
                }
                // A null or empty mapped list also ends here, as a result with no error.
                return new ReturnedSaveFuncInfo();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // Exceptions are logged and returned inside the result instead of being thrown.
                return new ReturnedSaveFuncInfo(e);
            }
        }
    }

}
