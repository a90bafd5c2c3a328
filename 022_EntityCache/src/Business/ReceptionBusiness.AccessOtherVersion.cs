/*
 * ReceptionBusiness decides whether the current cashier's user may delete, update, print or report
 * a reception, and turns a reception into accounting rows for a SanadBusiness. A static helper
 * updates reception types inside a semaphore-guarded transaction, and another saves mapped web
 * receptions one by one. For account changes, GetLstMoeinChangesAsync and GetLstTafsilChangesAsync
 * both go through GetLstHesabChangeAsync, which builds a fresh SanadBusiness with
 * GenerateSanadAsync, loads the stored reception's SanadBusiness and hands both to CalcChanges.
 * GenerateSanadAsync caches the stored reception in _oldReception, and _lstProductsAnbarChanges is
 * only filled through SetLstProductsAnbarChanges.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.DescriptionParser;
using EntityCache.Entities;
using EntityCache.Mapping.BusinessMappers;
using PacketParser;
using PacketParser.Access.SanadStatusAccess;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.Debounces;
using PacketParser.Entities;
using PacketParser.MappingProfile.ToPoco;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UdpClient;

namespace EntityCache.Business
{
    public partial class ReceptionBusiness : BaseSanadBusiness<ReceptionBusiness>, IReception
    {

        #region Private

        #region Access Related

        /// <summary>
        /// Reports whether this reception may be deleted. For a Customer-source context it needs
        /// Reception_Delete, or Reception_Delete_Self when the reception's UserGuid equals the
        /// cashier's Guid, and the status rule for StatusId must also allow Delete.
        /// </summary>
        public async Task<bool> CanDeleteAsync(CancellationToken token = default(CancellationToken),
                                               string tranName = "")
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // When the cached context's source is not Customer, the answer is just IsTemp, and
                // no cashier or user is loaded.
                if (ClsCache.GetCache(ContextGuid).Source != ENSource.Customer)
                    return IsTemp;

                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                var user = await cashier.GetUserAsync(token, tranName);

                // With no entry for this StatusId the status adds no limit. SingleOrDefault throws
                // if two entries share the StatusId, and the catch below logs and rethrows that.
                var statusAccess = user.UserAccess.Reception.SanadStatusAccess.SingleOrDefault(q => q.StatusId == StatusId);
                var canHasCheckStatusAccess = statusAccess == null || statusAccess.Delete;
                return (user.UserAccess.Reception.Reception_Delete ||
                        (user.UserAccess.Reception.Reception_Delete_Self && this.UserGuid == cashier.Guid)) &&
                       canHasCheckStatusAccess;
            }
            catch (Exception e)
            {
                // The error is logged and rethrown, so callers get the exception rather than
                // false.
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Reports whether this reception may be edited. The date rule runs first for every source,
        /// and only then does the source decide which test applies.
        /// </summary>
        public async Task<bool> CanUpdateAsync(
            EnSystem system = EnSystem.MC,
            CancellationToken token = default(CancellationToken),
            string tranName = "")
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var registeringReception = ClsCache.GetCache(ContextGuid).Source == ENSource.Customer;

                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token, tranName);
                var user = await cashier.GetUserAsync(token, tranName);
                // A user without Reception_Update_NODate may only edit receptions dated today on
                // the local clock. For example, a reception dated yesterday returns false here
                // whatever other rights the user has.
                if (!user.UserAccess.Reception.Reception_Update_NODate)
                {
                    var currentDate = DateTime.Now.Date;
                    if (Date.Date != currentDate)
                        return false;
                }
                // In a non-Customer source the user's rights flags are not consulted. A temporary
                // reception may be edited, and so may a stored one whose stored version has a Sum
                // of zero.
                if (!registeringReception)
                {
                    var isSellReception = this.IsTemp;
                    if (!isSellReception)
                    {
                        var oldItem = (ReceptionBusiness)await GetOldItemAsync(system, token, tranName);
                        // A missing stored item counts as a Sum of 0, so the result is true. A
                        // stored Sum of 500 gives false.
                        isSellReception = (oldItem?.Sum ?? 0m) == 0;
                    }

                    return isSellReception;
                }

                // A Customer-source context uses the same rule as deletion, but checks the Edit
                // flag of the status entry together with Reception_Update or
                // Reception_Update_Self.
                var statusAccess = user.UserAccess.Reception.SanadStatusAccess.SingleOrDefault(q => q.StatusId == StatusId);
                var canHasCheckStatusAccess = statusAccess == null || statusAccess.Edit;
                return (user.UserAccess.Reception.Reception_Update ||
                        (user.UserAccess.Reception.Reception_Update_Self && this.UserGuid == cashier.Guid)) &&
                       canHasCheckStatusAccess;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Printing needs Reception_Print, or Reception_Print_Self on a reception whose UserGuid is
        /// the current cashier's Guid. No status rule applies.
        /// </summary>
        public async Task<bool> CanPrintAsync(CancellationToken token = default(CancellationToken), string tranName = "")
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                var user = await cashier.GetUserAsync(token, tranName);
                return user.UserAccess.Reception.Reception_Print ||
                       (user.UserAccess.Reception.Reception_Print_Self && this.UserGuid == cashier.Guid);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Works like CanPrintAsync, but with the Reception_Report and Reception_ReportSelf flags.
        /// </summary>
        public async Task<bool> CanReportAsync(CancellationToken token = default(CancellationToken), string tranName = "")
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                var user = await cashier.GetUserAsync(token, tranName);
                return user.UserAccess.Reception.Reception_Report ||
                       (user.UserAccess.Reception.Reception_ReportSelf && this.UserGuid == cashier.Guid);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }


        #endregion

        #endregion


        #region Static

        /// <summary>
        /// Hands lst1 and lst2 to the repository's SetReceptionTypeBySellAsync while holding
        /// _databaseSemaphore. Errors come back inside the returned ReturnedSaveFuncInfo rather
        /// than as exceptions.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SetReceptionTypeBySellAsync(string contextGuid,
            List<Guid> lst1,
            List<Guid> lst2,
            CancellationToken token = default(CancellationToken), bool awaitOnSemaphore = true,
            string tranName = "")
        {
            using var monitor = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // An empty tranName means this method owns the transaction: it names it with a new
            // Guid, begins it and settles it in finally. Otherwise it joins the caller's
            // transaction and leaves settling it to the caller.
            var autoCommit = string.IsNullOrEmpty(tranName);
            if (autoCommit)
                tranName = Guid.NewGuid().ToString();

            var transactionHasBeenCreated = false;

            try
            {
                // The guard is passed awaitOnSemaphore and the token. Disposing it at the end of
                // the using block ends the guarded section.
                using (var dis = await
                    PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "RecptionBusiness/SaveAsync", token: token))
                {
                    // Cancellation is checked before any transaction exists, so returning here
                    // needs no settling.
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    if (autoCommit)
                        ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                    // Set once the begin step has run, so finally settles only a transaction this
                    // call started. The autoCommit check there also keeps a caller's transaction
                    // untouched.
                    transactionHasBeenCreated = true;
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IReception
                        .SetReceptionTypeBySellAsync(lst1, lst2, token, tranName));


                    // Returning early still runs finally, which passes HasError as true for an
                    // owned transaction.
                    if (ret.HasError) return ret;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // The exception becomes an error in ret instead of being rethrown, so finally sees
                // HasError and the caller gets it in the result.
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoCommit && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
            }

            return ret;
        }


        #endregion
    }

    public partial class ReceptionBusiness
    {
        #region For Sanad Ids to fill

        /// <summary>
        /// Builds a SanadBusiness for this reception. In order, it adds debit rows for cash
        /// (ListNaghd), bank rows with their wage debits, checks not yet CashIn, and ListEnteghal
        /// rows. Then it adds one credit row for Sum, and finally a credit row for each bank wage.
        /// Every row uses Document.CashOut and takes its ordinal from sanad.NextOrdinal().
        /// </summary>
        public async Task<SanadBusiness> GenerateSanadAsync(EnSystem system,
            CancellationToken token,
            string tranName)
        {
            using var monitor = new JaegerMonitor();
            // The line values are checkpoints for the error log and do not follow code order (5,
            // 10 to 21, then 6 to 8). The logged number is the last checkpoint reached.
            var line = 0;
            try
            {
                var setting = await LocalSettingBusiness.GetSettingAsync(this.ContextGuid, token);
                line = 1;

                // The stored reception is loaded from the database once and kept in _oldReception.
                // Later calls on the same instance reuse it.
                _oldReception ??= await ClsCache.GetCache(this.ContextGuid).CacheRepository.IReception
                    .GetFromDbAsync(Guid, this._masterOrder, system, token, tranName);
                line = 2;

                // Only an edited reception keeps its stored SanadNo. New or other states pass 0 to
                // the SanadBusiness constructor.
                var oldSanadNumber = (ChangeStatus == EntityChangeSt.Edited) ? _oldReception.SanadNo : 0;
                line = 3;

                var oldGuid = Guid.NewGuid();

                // The lookup uses the current SanadNo, not the stored one. If a SanadBusiness
                // exists, only its Guid is carried over to the new object built below, and a miss
                // keeps the fresh Guid.
                var sanad = await SanadBusiness.GetAsync(this.ContextGuid, this.SanadNo, token, tranName);
                if (sanad != null)
                    oldGuid = sanad.Guid;

                var newSanad =
                    new SanadBusiness(ContextGuid, oldSanadNumber)
                    {
                        Description = await KhazaneDescParser.GetReceptionDescAsync(this, token, tranName),
                        DateM = this.Date,
                        UserGuid = this.UserGuid,
                        Guid = oldGuid,
                        SanadType = PacketParser.Entities.SanadType.Reception,
                    };

                // From here on, sanad refers to the newly built object. The looked-up one
                // contributed nothing but its Guid.
                sanad = newSanad;

                line = 5;

                if (this.ListNaghd?.Count > 0)
                {
                    // ToList iterates over a snapshot of the list. The same pattern is used for
                    // the bank, check and transfer loops.
                    foreach (var naghd in this.ListNaghd.ToList())
                    {
                        var naghdDebit = new Sanad_DetBusiness(ContextGuid, system, this.Guid, Document.CashOut, sanad.NextOrdinal())
                        {
                            Credit = 0,
                            Debit = naghd.Price,
                            RowDesc = await KhazaneDescParser.GetReceptionNaghdDescAsync(naghd, this, token, tranName),
                            DecimalGuid = naghd.DecimalGuid,
                            Guid = Guid.NewGuid(),
                            Qt = 0,
                            MasterGuid = sanad.Guid
                        };

                        await naghdDebit.SetMoeinGuidAsync(naghd.MoeinGuid,token, tranName);
                        line = 10;

                        await naghdDebit.SetTafsilGuidAsync(naghd.TafsilGuid, tranName, token);
                        line = 11;

                        await sanad.AddToListSanadAsync(naghdDebit, system, token);
                        line = 12;
                    }
                }

                if (this.ListBank?.Count > 0)
                {
                    foreach (var bank in this.ListBank.ToList())
                    {
                        // Each bank row debits its Price to the bank's MoeinGuid and TafsilGuid,
                        // and keeps the bank's Qt.
                        var naghdDebit = new Sanad_DetBusiness(ContextGuid, system, this.Guid, Document.CashOut, sanad.NextOrdinal())
                        {
                            Credit = 0,
                            Debit = bank.Price,
                            RowDesc = await KhazaneDescParser.GetReceptionBankDescAsync(bank, this, token, tranName),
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

                        // A wage debit is added only when WageGuid is non-empty and WagePrice is
                        // non-zero. It posts to the bank's own accounts. For example, bank Price
                        // 1000 with WagePrice 20 gives debits of 1000 and 20 here, and a credit of
                        // 20 to the wage accounts later.
                        if ((bank?.WageGuid ?? Guid.Empty) != Guid.Empty)
                        {
                            if ((bank?.WagePrice ?? 0) != 0)
                            {

                                var wage = new Sanad_DetBusiness(ContextGuid, system, this.Guid, Document.CashOut, sanad.NextOrdinal())
                                {
                                    Credit = 0,
                                    Debit = bank.WagePrice,
                                    RowDesc = await KhazaneDescParser.GetReceptionBankDescAsync(bank, this, token, tranName),
                                    Guid = Guid.NewGuid(),
                                    Qt = 0
                                };

                                await wage.SetMoeinGuidAsync(bank.MoeinGuid, token, tranName);
                                await wage.SetTafsilGuidAsync(bank.TafsilGuid, tranName, token);
                                await sanad.AddToListSanadAsync(wage, system, token);
                            }
                        }
                    }
                }




                if (ListCheck?.Count > 0)
                {
                    // Checks whose Status is CashIn add no row.
                    foreach (var check in ListCheck.Where(p => p.Status != ENUMCheck.CashIn).ToList())
                    {
                        // An empty DebitTafsilGuid is filled from settings and written back onto
                        // the check object itself, so the ListCheck item changes as a side effect.
                        if ((check?.DebitTafsilGuid ?? Guid.Empty) == Guid.Empty)
                            check.DebitTafsilGuid = setting.CodeSetting.CheckMCoding.Debit_TafsilGuid_Reception;

                        var naghdDebit = new Sanad_DetBusiness(ContextGuid, system, this.Guid, Document.CashOut, sanad.NextOrdinal())
                        {
                            Credit = 0,
                            Debit = check.Price,
                            RowDesc = await KhazaneDescParser.GetReceptionCheckDescAsync(check, this, token, tranName),
                            Guid = Guid.NewGuid(),
                            Qt = 0,
                            MasterGuid = sanad.Guid
                        };

                        // Check rows take their moein from settings for every check, not from the
                        // check. Only the tafsil comes from the check.
                        await naghdDebit.SetMoeinGuidAsync(setting.CodeSetting.CheckMCoding.Debit_MoeinGuid_Reception, token, tranName);
                        line = 16;

                        await naghdDebit.SetTafsilGuidAsync(check.DebitTafsilGuid, tranName, token);
                        line = 17;

                        await sanad.AddToListSanadAsync(naghdDebit, system, token);

                        line = 18;
                    }
                }

                if (ListEnteghal?.Count > 0)
                {
                    foreach (var item in ListEnteghal.ToList())
                    {

                        // Transfer rows copy both Credit and Debit from the item, so unlike the
                        // other rows they may fall on either side.
                        var naghdDebit = new Sanad_DetBusiness(ContextGuid, system, this.Guid, Document.CashOut, sanad.NextOrdinal())
                        {
                            Credit = item.Credit,
                            Debit = item.Debit,
                            RowDesc = $"دریافت({await GetId2Async(token, tranName)} {Description} {item.RowDesc})",
                            DecimalGuid = item.DecimalGuid,
                            Guid = Guid.NewGuid(),
                            Qt = item.Qt,
                            MasterGuid = sanad.Guid
                        };

                        await naghdDebit.SetMoeinGuidAsync(item.MoeinGuid, token, tranName);

                        line = 19;
                        await naghdDebit.SetTafsilGuidAsync(item.TafsilGuid, tranName, token);

                        line = 20;
                        await sanad.AddToListSanadAsync(naghdDebit, system, token);

                        line = 21;
                    }
                }

                //Credit
                var creditReception = new Sanad_DetBusiness(ContextGuid, system, this.Guid, Document.CashOut, sanad.NextOrdinal())
                {
                    Credit = Sum,
                    Debit = 0,
                    RowDesc = await KhazaneDescParser.GetReceptionDescAsync(this, token, tranName),
                    DecimalGuid = Guid.Empty,
                    Guid = Guid.NewGuid(),
                    Qt = 0,
                    MasterGuid = sanad.Guid
                };

                line = 6;
                // This one credit row carries the full Sum against the reception's MoeinGuid and
                // TafsilGuid. With cash 300, bank 700 and Sum 1000, the debits (wages aside) equal
                // this credit. The code does not itself check that the two sides match.
                await creditReception.SetMoeinGuidAsync(MoeinGuid, token, tranName);

                line = 7;
                await creditReception.SetTafsilGuidAsync(this.TafsilGuid, tranName, token);

                line = 8;
                await sanad.AddToListSanadAsync(creditReception, system, token);


                //Needs to have seperated lines
                if (ListBank?.Count > 0)
                {
                    // This second pass over ListBank uses the same two conditions as the first, so
                    // every wage debit added earlier gets a matching credit here, after the
                    // reception's credit row.
                    foreach (var bank in this.ListBank.ToList())
                    {
                        if ((bank?.WageGuid ?? Guid.Empty) != Guid.Empty)
                        {
                            if ((bank?.WagePrice ?? 0) != 0)
                            {

                                var wage = new Sanad_DetBusiness(ContextGuid, system, this.Guid, Document.CashOut, sanad.NextOrdinal())
                                {
                                    Credit = bank.WagePrice,
                                    Debit = 0,
                                    RowDesc = await KhazaneDescParser.GetReceptionBankDescAsync(bank, this, token, tranName),
                                    Guid = Guid.NewGuid(),
                                    Qt = 0
                                };
                                // The credit goes to WageMoeinGuid and WageTafsilGuid. Reading
                                // .Value throws InvalidOperationException when WageMoeinGuid is
                                // null, and the catch logs and rethrows it.
                                await wage.SetMoeinGuidAsync(bank.WageMoeinGuid.Value, token, tranName);
                                await wage.SetTafsilGuidAsync(bank.WageTafsilGuid, tranName, token);
                                await sanad.AddToListSanadAsync(wage, system, token);
                            }
                        }

                    }
                }

                return sanad;
            }
            catch (Exception e)
            {
                // The log records the last checkpoint reached before the exception is rethrown.
                Log.Error(e, $" The Error Line IS : {line}");
                throw;
            }
        }

        #endregion

        #region IDeliverable

        public Task<List<ProductsChanges>> GetLstProductsAnbarChangesAsync(EnSystem syste, CancellationToken token,
            string traName, bool isDeleteAction)
        {
            // Returns the stored list as it is, ignoring every argument. It is null if
            // SetLstProductsAnbarChanges was never called and the field has no other value.
            return Task.FromResult(_lstProductsAnbarChanges);
        }

        //For Server To call Setter
        public void SetLstProductsAnbarChanges(List<ProductsChanges> value)
        {
            // Stores the given list reference, so later changes to that list show up in
            // GetLstProductsAnbarChangesAsync.
            _lstProductsAnbarChanges = value;
        }

        #endregion

        #region DebtReport

        public async Task<List<MoeinChanges>> GetLstMoeinChangesAsync(
            EnSystem system, CancellationToken token, string tranName,
            bool isDeleteAction, params Tuple<Document, Guid>[] autoSanadItemsForSave)
        {
            // Each call rebuilds the SanadBusiness through GetLstHesabChangeAsync. The moein and
            // tafsil views are separate conversions of the same HesabChanges list.
            return MoeinChanges.Convert(await GetLstHesabChangeAsync(system, token, tranName, isDeleteAction, autoSanadItemsForSave));
        }

        public async Task<List<TafsilChanges>> GetLstTafsilChangesAsync(
            EnSystem system, CancellationToken token, string tranName,
            bool isDeleteAction, params Tuple<Document, Guid>[] autoSanadItemsForSave)
        {
            return TafsilChanges.Convert(await GetLstHesabChangeAsync(system, token, tranName, isDeleteAction, autoSanadItemsForSave));
        }

        public async Task<List<HesabChanges>> GetLstHesabChangeAsync(EnSystem system, CancellationToken token, string tranName,
            bool isDeleteAction, params Tuple<Document, Guid>[] autoSanadItemsForSave)
        {
            try
            {
                // The new SanadBusiness reflects the current in-memory reception. The old one is
                // found through the stored reception's SanadNo, using 0 when no stored reception
                // exists.
                var newSanad = await GenerateSanadAsync(system, token, tranName);
                var oldReception = (ReceptionBusiness)await GetOldItemAsync(system, token, tranName);
                var oldSanad = await SanadBusiness.GetAsync(this.ContextGuid, oldReception?.SanadNo ?? 0, token, tranName);

                // ComputeHesabChange compares the old and new SanadBusiness, taking isDeleteAction
                // and the extra auto-sanad items into account.
                return CalcChanges.ComputeHesabChange(oldSanad, newSanad, isDeleteAction, autoSanadItemsForSave);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }

        }

        #endregion

        /// <summary>
        /// Maps each WebReception to a ReceptionBusiness, then saves them in order. It stops at the
        /// first save that reports an error and returns that result, and receptions saved before it
        /// are not undone here.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, EnSystem system,
            CancellationToken token, Priority priority, List<WebReception> lst, bool sendToServer,
            short tryCount = 10, string tranName = "")
        {
            try
            {
                var lstRec = await ReceptionMapper.Instance.MapListAsync(contextGuid, lst, new List<ReceptionBusiness>(), "", token);

                if (lstRec != null && lstRec.Any())
                    foreach (var rec in lstRec)
                    {
                        var res = await rec.SaveAsync(system, sendToServer, priority, tryCount: tryCount, token: token, tranName: tranName);
                        if (res.HasError)
                            return res;
                    }

                // A null or empty mapped list also ends up here and reports success.
                return new ReturnedSaveFuncInfo();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // Exceptions from mapping or saving are logged and returned as an error result
                // instead of being rethrown.
                return new ReturnedSaveFuncInfo(e);
            }
        }
    }
}
