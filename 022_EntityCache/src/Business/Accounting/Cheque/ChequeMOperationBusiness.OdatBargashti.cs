/*
 * Two static operations on a received cheque each add a ChequeMOperationBusiness row after the
 * cheque's last operation and save it together with its voucher (SanadBusiness).
 * OdatBargashtiAsync always sets the new state to NotPresented and picks the debit accounts from
 * the previous state. BargashtiToBeforeStateAsync restores the last operation's OldState and picks
 * accounts for NotPresented, vosolshode or batelshode. Both run the same steps: open a transaction
 * when no tranName is given, read the last operation, the ReceptionCheckBusiness and its reception
 * master, build and save the operation, force the cheque view's status, then store the voucher
 * number on the operation. Errors and exceptions are gathered in the returned result, and a
 * transaction the method opened is settled in finally using res.HasError.
 */
using EntityCache.Business;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.Filters.Configs;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeMOperationBusiness
    {
        /// <summary>
        /// Records an operation that moves the cheque to NotPresented. A caller may pass
        /// oldOperation to skip the lookup of the last operation. A non-empty tranName makes the
        /// method join the caller's transaction and leave settling it to the caller.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> OdatBargashtiAsync(
        string contextGuid, ChequeMOperationConfig config,
        ChequeMOperationBusiness oldOperation = null,
        CancellationToken token = default,
        string tranName = "")
        {
            ReturnedSaveFuncInfoWithValue<SanadBusiness> res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            // autoTran is true only when no tranName was given, and it decides whether this method
            // begins the transaction and settles it in finally.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            // The finally block checks this flag, so an exception thrown before the begin step
            // does not settle a transaction that was never opened.
            bool transactionHasBeenCreated = false;
            AccGlobalSettings g;
            ReturnedSaveFuncInfoWithValue<SanadBusiness> l;
            ViewChequeMForceUpdateConfig o;
            try
            {
                // These defaults apply to a cheque with no earlier operation: ordinal 1 and a
                // previous state of NotPresented.
                int ordinal = 1;
                var oldState = ENUMCheck.NotPresented;
                if (config.CashierGuid == null && config.System == EnSystem.clsTalbeviaFactor)
                {
                    // A missing cashier is filled in only for the clsTalbeviaFactor system.
                    // Otherwise CashierGuid.Value below throws when it is null.
                    config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);
                }

                if (autoTran)
                {
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }
                transactionHasBeenCreated = true;

                if (oldOperation == null)
                {
                    oldOperation = await ChequeMOperationBusiness.GetLastOperationAsync(contextGuid, config.ChequeGuid, config.Guid, token: token, tranName: tranName);
                }

                if (oldOperation != null)
                {
                    // The next ordinal follows the last one, so a last Ordinal of 4 gives 5. An
                    // overflow here, or in the checked short cast below (above 32767), throws and
                    // is caught into res.
                    ordinal = checked(oldOperation.Ordinal + 1);
                    oldState = oldOperation.NewState;
                }

                // The cheque record is used without a null check, but reception may be null; the
                // ?. uses below then fall back to the default Moein coding with no Tafsil.
                ReceptionCheckBusiness receptionCheque = await ReceptionCheckBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName);
                ReceptionBusiness reception = await receptionCheque.GetReceptionMasterAsync(config.System, token, tranName);

                // accounting setting
                g = await LocalSettingBusiness.GetSettingAsync(contextGuid, token);

                // By default the new operation credits the reception master's accounts. The debit
                // side is left for the state-based branch below, and the price is the cheque's
                // own.
                ChequeMOperationBusiness op = new ChequeMOperationBusiness(contextGuid)
                {
                    Avale2re_Transfer = null,
                    CashierGuid = config.CashierGuid.Value,
                    DateM = config.DateM,
                    ContextGuid = contextGuid,
                    CreditMoeinGuid = reception?.MoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein9,
                    CreditTafsilGuid = reception?.TafsilGuid,
                    DateSabt = config.DateM,
                    Guid = config.Guid ?? Guid.NewGuid(),
                    GuidCheque = config.ChequeGuid,
                    IsCreditTafsilAffective = true,
                    IsDebitTafsilAffective = true,
                    Modified = DateTime.Now,
                    NewState = ENUMCheck.NotPresented,
                    OldState = oldState,
                    Ordinal = checked((short)ordinal),
                    SanadNO = config.SanadNo,
                    SanadSt = SanadSt.Auto,
                    Status = true,
                    Description = config.Description,
                    SanadDesc = config.SanadDesc,
                    StatusId = config.SanadStatusId,
                    IsSanadAffective = config.IsSanadAffective,
                    Price = receptionCheque.Price
                };


                // When no voucher description is supplied, one is built from the cheque number,
                // bank name and due date (DateSh).
                if (string.IsNullOrEmpty(op.SanadDesc))
                {
                    op.SanadDesc = "عودت چک برگشتی (" + receptionCheque?.Number + ") " + receptionCheque?.BankName + " سررسید " + receptionCheque?.DateSh;
                }

                // The debit side depends on the previous state. NotPresented or
                // ReturnedFromAccounting takes the cheque's own debit accounts. vosolshode takes
                // the reception master's accounts with the same fallback as the credit side.
                // batelshode takes a fixed default Moein with no Tafsil. Any other previous state
                // leaves the debit accounts unset.
                if (oldState == ENUMCheck.NotPresented || oldState == ENUMCheck.ReturnedFromAccounting)
                {
                    op.DebitMoeinGuid = receptionCheque.DebitMoeinGuid;
                    op.DebitTafsilGuid = receptionCheque.DebitTafsilGuid;

                    // For an Aval2re cheque both sides are replaced: the debit comes from the
                    // reception coding in the settings g, and the credit from the cheque's
                    // A2re_Pardazande accounts, whose Moein must have a value.
                    if (receptionCheque.Aval2re == true)
                    {
                        op.DebitMoeinGuid = g.CodeSetting.CheckMCoding.Debit_MoeinGuid_Reception;
                        op.DebitTafsilGuid = g.CodeSetting.CheckMCoding.Debit_TafsilGuid_Reception;
                        op.CreditMoeinGuid = receptionCheque.A2re_PardazandeMoeinGuid.Value;
                        op.CreditTafsilGuid = receptionCheque.A2re_PardazandeTafsilGuid;
                    }

                }
                else if (oldState == ENUMCheck.vosolshode)
                {
                    op.DebitMoeinGuid = reception?.MoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein9;
                    op.DebitTafsilGuid = reception?.TafsilGuid;
                }
                else if (oldState == ENUMCheck.batelshode)
                {
                    op.DebitMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein29978;
                    op.DebitTafsilGuid = null;
                }

                // Saves op inside tranName, and the returned value carries the voucher created for
                // it.
                l = await op.SaveAsync(config.System, true, token, true, 10, tranName);

                res.AddReturnedValue(l);
                // On a save error the method returns at once; finally still passes res.HasError to
                // TransactionDestiny for a transaction this method opened.
                if (res.HasError) { return res; }

                SanadBusiness sanad = l.value;
                res.value = sanad;


                // --- update View
                if (autoTran)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, false));
                // The cheque's view row is forced to NotPresented, the same state as op.NewState.
                o = new ViewChequeMForceUpdateConfig { ChequeGuid = config.ChequeGuid, Status = ENUMCheck.NotPresented };
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(o, token, tranName));

                // A null voucher skips copying the voucher number onto the operation.
                if (res.HasError || sanad == null)
                {
                    return res;
                }

                // The voucher number is read inside the same transaction and written onto the
                // saved operation row, found by op.Guid.
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation.SetSanadNoAsync(op.Guid, await sanad.GetSanadNoAsync(token, tranName), token, tranName));


            }
            catch (Exception en)
            {
                // An exception is logged and added to res, so it comes back inside the result and
                // is not rethrown.
                Log.Error(en, "");
                res.AddReturnedValue(en);
            }
            finally
            {
                // Only a transaction that this method began is settled here. A joined transaction
                // is left to whoever owns tranName.
                if (autoTran & transactionHasBeenCreated)
                {
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true));
                }

            }
            return res;
        }

        /// <summary>
        /// Moves the cheque back to the state it had before its last operation: the new NewState is
        /// the last operation's OldState, and the new OldState is its NewState. With no earlier
        /// operation both stay NotPresented.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> BargashtiToBeforeStateAsync(
    string contextGuid, ChequeMOperationConfig config,
    ChequeMOperationBusiness oldOperation = null,
    CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfoWithValue<SanadBusiness> res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            bool transactionHasBeenCreated = false;
            ReturnedSaveFuncInfoWithValue<SanadBusiness> g;
            ViewChequeMForceUpdateConfig forceUpdateConfig;
            try
            {
                int ordinal = 1;
                var oldState = ENUMCheck.NotPresented;
                var newState = ENUMCheck.NotPresented;

                if (config.CashierGuid == null && config.System == EnSystem.clsTalbeviaFactor)
                {
                    config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);
                }

                if (autoTran)
                {
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }
                transactionHasBeenCreated = true;

                if (oldOperation == null)
                {
                    oldOperation = await ChequeMOperationBusiness.GetLastOperationAsync(contextGuid, config.ChequeGuid, config.Guid, token: token, tranName: tranName);
                }

                if (oldOperation != null)
                {
                    // OldState.Value throws when the last operation has no stored old state, and
                    // the catch then returns that exception in res.
                    ordinal = ordinal = checked(oldOperation.Ordinal + 1);
                    oldState = oldOperation.NewState;
                    newState = oldOperation.OldState.Value;
                }

                ReceptionCheckBusiness receptionCheque = await ReceptionCheckBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName);
                ReceptionBusiness reception = await receptionCheque.GetReceptionMasterAsync(config.System, token, tranName);

                // The view update config is created here so that the vosolshode branch can add
                // Place and DateToPlace before the update runs.
                forceUpdateConfig = new ViewChequeMForceUpdateConfig { ChequeGuid = config.ChequeGuid, Status = newState };


                // This initializer is the same as in OdatBargashtiAsync except for NewState and
                // OldState, which come from the last operation.
                ChequeMOperationBusiness op = new ChequeMOperationBusiness(contextGuid)
                {
                    Avale2re_Transfer = null,
                    CashierGuid = config.CashierGuid.Value,
                    DateM = config.DateM,
                    ContextGuid = contextGuid,
                    CreditMoeinGuid = reception?.MoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein9,
                    CreditTafsilGuid = reception?.TafsilGuid,
                    DateSabt = config.DateM,
                    Guid = config.Guid ?? Guid.NewGuid(),
                    GuidCheque = config.ChequeGuid,
                    IsCreditTafsilAffective = true,
                    IsDebitTafsilAffective = true,
                    Modified = DateTime.Now,
                    NewState = newState,
                    OldState = oldState,
                    Ordinal = checked((short)ordinal),
                    SanadNO = config.SanadNo,
                    SanadSt = SanadSt.Auto,
                    Status = true,
                    Description = config.Description,
                    SanadDesc = config.SanadDesc,
                    StatusId = config.SanadStatusId,
                    IsSanadAffective = config.IsSanadAffective,
                    Price = receptionCheque.Price
                };

                if (string.IsNullOrEmpty(op.SanadDesc))
                {
                    op.SanadDesc = "تبدیل چک برگشتی به حالت قبل (" + receptionCheque?.Number + ") " + receptionCheque?.BankName + " سررسید " + receptionCheque?.DateSh;
                }




                // Returning to NotPresented debits the cheque's own accounts. A null or empty
                // debit Tafsil becomes the default Tafsil coding: null ?? Guid.Empty equals
                // Guid.Empty, so the default is set.
                if (newState == ENUMCheck.NotPresented)
                {

                    op.DebitMoeinGuid = receptionCheque.DebitMoeinGuid;
                    op.DebitTafsilGuid = receptionCheque.DebitTafsilGuid;

                    if ((op?.DebitTafsilGuid ?? Guid.Empty) == Guid.Empty)
                    {
                        op.DebitTafsilGuid = ParentDefaults.TafsilCoding.CLSTafsil29766;
                    }

                    // An Aval2re cheque credits the A2re_Pardazande accounts in place of the
                    // reception master's.
                    if (receptionCheque.Aval2re == true)
                    {
                        op.CreditMoeinGuid = receptionCheque.A2re_PardazandeMoeinGuid.Value;
                        op.CreditTafsilGuid = receptionCheque.A2re_PardazandeTafsilGuid;
                        op.IsCreditTafsilAffective = true;

                    }

                }

                else if (newState == ENUMCheck.vosolshode)
                {
                    // For an Aval2re cheque going back to vosolshode: coming from NotPresented
                    // uses the cheque's A2re accounts, with the debit Tafsil marked not affective.
                    // Coming from any other state swaps the last operation's debit and credit
                    // sides, which reverses that entry.
                    if (receptionCheque.Aval2re == true)
                    {
                        if (oldState == ENUMCheck.NotPresented)
                        {
                            op.CreditMoeinGuid = receptionCheque.A2re_PardazandeMoeinGuid.Value;
                            op.CreditTafsilGuid = receptionCheque.A2re_PardazandeTafsilGuid;

                            op.DebitMoeinGuid = receptionCheque.CreditA2reMoeinGuid.Value;
                            op.DebitTafsilGuid = receptionCheque.CreditA2reTafsilGuid;

                            op.IsCreditTafsilAffective = true;
                            op.IsDebitTafsilAffective = false;
                        }
                        else
                        {
                            op.CreditMoeinGuid = oldOperation.DebitMoeinGuid;
                            op.CreditTafsilGuid = oldOperation.DebitTafsilGuid;

                            op.DebitMoeinGuid = oldOperation.CreditMoeinGuid;
                            op.DebitTafsilGuid = oldOperation.CreditTafsilGuid;
                        }

                    }
                    else
                    {
                        // Only clsTalbeviaFactor takes its debit side from the payment master
                        // linked to this cheque.
                        if (config.System == EnSystem.clsTalbeviaFactor)
                        {
                            // Only the first payment link found for the cheque is used. With none,
                            // FirstOrDefault gives null and reading MasterGuid throws into the
                            // catch.
                            var pardaktCheckMBusinesses = await PardakhtCheckMBusiness.GetAllAsync(contextGuid, config.ChequeGuid, token, tranName);
                            PardakhtBusiness pardakhtBusiness = await PardakhtBusiness.GetAsync(contextGuid, pardaktCheckMBusinesses.FirstOrDefault().MasterGuid, true, token, tranName);
                            op.DebitMoeinGuid = pardakhtBusiness.MoeinGuid;
                            op.DebitTafsilGuid = pardakhtBusiness.TafsilGuid;
                        }

                        // In the non-Aval2re case the credit side is always the reception
                        // master's, even after the clsTalbeviaFactor debit lookup.
                        op.CreditMoeinGuid = reception?.MoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein9;
                        op.CreditTafsilGuid = reception?.TafsilGuid;
                    }

                    // The debit Tafsil's name becomes the cheque's Place in the view, dated
                    // op.DateM. A null Tafsil is looked up as Guid.Empty, and a null result leaves
                    // Place null.
                    TafsilBusiness tafsilBusiness = await TafsilBusiness.GetAsync(contextGuid, EnSystem.Undefined, op.DebitTafsilGuid ?? Guid.Empty, tranName, token);

                    forceUpdateConfig.DateToPlace = op.DateM;
                    forceUpdateConfig.Place = tafsilBusiness?.Name;


                }
                else if (newState == ENUMCheck.batelshode)
                {
                    // Returning to batelshode debits the last operation's credit accounts, with
                    // the debit Tafsil not affective. The credit side stays the reception master's
                    // unless the cheque is Aval2re.
                    op.IsDebitTafsilAffective = false;
                    op.DebitMoeinGuid = oldOperation?.CreditMoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein29978;
                    op.DebitTafsilGuid = oldOperation?.CreditTafsilGuid;

                    if (receptionCheque.Aval2re == true)
                    {
                        op.CreditMoeinGuid = receptionCheque.A2re_PardazandeMoeinGuid.Value;
                        op.CreditTafsilGuid = receptionCheque.A2re_PardazandeTafsilGuid;
                        op.IsCreditTafsilAffective = true;
                    }

                }

                // Saves op inside tranName. The returned value is the voucher, and any error stops
                // the method before the view update.
                g = await op.SaveAsync(config.System, true, token, true, 10, tranName);

                res.AddReturnedValue(g);
                if (res.HasError) { return res; }

                SanadBusiness sanad = g.value;
                res.value = sanad;

                // --- update View
                if (autoTran)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, false));
                // Sets the view status to newState, along with Place and DateToPlace when the
                // vosolshode branch filled them in.
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(forceUpdateConfig, token, tranName));


                if (res.HasError || sanad == null)
                {
                    return res;
                }

                // Stores the voucher number on the new operation inside the same transaction, as
                // OdatBargashtiAsync does.
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation.SetSanadNoAsync(op.Guid, await sanad.GetSanadNoAsync(token, tranName), token, tranName));


            }
            catch (Exception en)
            {
                Log.Error(en, "");
                res.AddReturnedValue(en);
            }
            finally
            {
                // As in OdatBargashtiAsync, only a transaction this method began is settled here,
                // passing res.HasError.
                if (autoTran & transactionHasBeenCreated)
                {
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true));
                }

            }
            return res;
        }


    }

}
