/*
 * Records a new operation on a received cheque and saves it with its accounting document (sanad).
 * It then updates a cached cheque view and stores the sanad number on the operation. Both static
 * methods follow the same path. They start a transaction unless the caller supplies tranName, then
 * read the last operation to derive the ordinal and the states. They load the
 * ReceptionCheckBusiness and its ReceptionBusiness master and build a ChequeMOperationBusiness
 * whose debit and credit moein/tafsil depend on the states. Then they call SaveAsync,
 * TransactionDestiny, ForceUpdateChecqueStatusAsync and SetSanadNoAsync in that order.
 * OdatBargashtiAsync always sets the new state to New, while BargashtiToBeforeStateAsync restores
 * the last operation's OldState. Step failures are gathered in one result object, and exceptions
 * are caught and added to it.
 */
using EntityCache.Core.Repository.Accounting.Cheque;
using EntityCache.Core.Repository;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.Entities.Sync.Validator.Api;
using PacketParser.Filters.Configs;
using PacketParser.Settings.Accounting;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeMOperationBusiness : IChequeMOperation
    {
        #region OdatBargashition
        /// <summary>
        /// مجموعه‌ای از قوانین مربوط به عودت دادن یک چک برگشتی است
        /// با عودت دادن یک چک، ایجاد سند حسابداری نیز متصور است.
        /// </summary>
        /// <param name="config">پراپرتی‌هایی که برای عودت دادن چک مورد نیاز هستند</param>
        /// <param name="oldOperation">
        /// عملیات آخر جاری چک
        /// </param>
        /// <returns>
        /// پی بردن به موفقیت آمیز بودن یا عدم موفقیت عملیات، که در صورت عدم موفقیت می‌توان علت آن را با متغییر میسج بدست آورد<para />
        /// و سند حسابداری ایجاد شده
        /// </returns>
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>>
            OdatBargashtiAsync(string contextGuid ,ChequeMOperationConfig config, 
                ChequeMOperationBusiness oldOperation = null, 
                CancellationToken token = default,
                string tranName = "")
        {
            // Every step's outcome is merged into this one result through AddReturnedValue, and
            // HasError is read from it to decide whether to stop early.
            ReturnedSaveFuncInfoWithValue<SanadBusiness> res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            // An empty tranName means this method owns the transaction: it creates a fresh name,
            // begins the transaction and makes the closing TransactionDestiny call in finally. A
            // caller-supplied name skips both, leaving the caller to settle it.
            bool autoTran = string.IsNullOrEmpty(tranName);

            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            // Guards the finally block so that a failure before this point does not try to settle
            // a transaction that was never begun.
            bool transactionHasBeenCreated = false;

            try
            {
#pragma warning disable CS0612

                // Defaults used when the cheque has no prior operation: the first operation gets
                // ordinal 1 and is treated as coming from New.
                int ordinal = 1;
                ENUMCheck oldState = ENUMCheck.New;
                // In the Point system a missing cashier is filled from the current cashier. For
                // other systems CashierGuid must already be set, because the .Value read below
                // throws on null and the catch turns that into an error result.
                if (config.CashierGuid == null &&
                    config.System == EnSystem.Point)
                {
                    config.CashierGuid =
                        CashierBusiness.GetCurrentCashierGuid(contextGuid);
                }

                // The begin result is merged but not checked here, so the following reads still
                // run under tranName.
                if (autoTran)
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid)
                            .AccDatabaseManager.BeginTransactionAsync(tranName));

                transactionHasBeenCreated = true;

                // The last operation is loaded inside the same transaction, with config.Guid
                // passed through, unless the caller already supplied it.
                if (oldOperation == null)
                    oldOperation =
                        await GetLastOperationAsync(contextGuid, config.ChequeGuid, config.Guid, token: token,
                            tranName: tranName);

                if (oldOperation != null)
                {
                    // The ordinal continues the cheque's operation sequence, so if the last
                    // operation has Ordinal 3 this one gets 4. The last operation's NewState
                    // becomes this one's OldState.
                    ordinal = oldOperation.Ordinal + 1;
                    oldState = oldOperation.NewState;
                }

                ReceptionCheckBusiness receptionCheque =
                    await ReceptionCheckBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName);

                // Passing config.System lets the reception master be resolved per system. When it
                // is null, the credit side falls back to ParentDefaults.MoeinCoding.CLSMoein9 with
                // no tafsil.
                ReceptionBusiness reception =
                    await receptionCheque.GetReceptionMasterAsync(config.System,
                        token,
                        tranName);

                // The settings supply the reception debit coding used when the cheque is Aval2re.
                AccGlobalSettings g =
                    await LocalSettingBusiness.GetSettingAsync(contextGuid, token);

                // Credit defaults to the reception master's moein/tafsil, and both tafsil sides
                // start as affective. NewState is fixed to New whatever the prior state was, and
                // the debit side is filled only by the state branches below.
                ChequeMOperationBusiness op =
                    new ChequeMOperationBusiness(contextGuid)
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
                        NewState = ENUMCheck.New,
                        OldState = oldState,
                        Ordinal = (short)ordinal,
                        SanadNO = config.SanadNo,
                        SanadSt = SanadSt.Fattal,
                        Status = true,
                        Description = config.Description,
                        SanadDesc = config.SanadDesc,
                        StatusId = config.SanadStatusId,
                        IsSanadAffective = config.IsSanadAffective
                    };
                // A default document description is built from the cheque's number, bank name and
                // due date when the config gives none.
                if (string.IsNullOrEmpty(op.SanadDesc))
                    op.SanadDesc = "عودت چک برگشتی (" + receptionCheque?.Number + ") " +
                                     receptionCheque?.BankName + " سررسید " + receptionCheque?.DateSh;

                // The debit side depends on the state being left. From New or Pass it comes from
                // the cheque's own debit coding. For an Aval2re cheque, debit and credit are
                // instead taken from the settings and the cheque's A2re payer coding.
                if (oldState == ENUMCheck.New ||
                    oldState == ENUMCheck.Pass)
                {
                    op.DebitMoeinGuid = receptionCheque.DebitMoeinGuid;
                    op.DebitTafsilGuid = receptionCheque.DebitTafsilGuid;
                    if (receptionCheque.Aval2re)
                    {
                        op.DebitMoeinGuid = g.CodeSetting.CheckMCoding.Debit_MoeinGuid_Reception;
                        op.DebitTafsilGuid = g.CodeSetting.CheckMCoding.Debit_TafsilGuid_Reception;
                        op.CreditMoeinGuid = receptionCheque.A2re_PardazandeMoeinGuid.Value;
                        op.CreditTafsilGuid = receptionCheque.A2re_PardazandeTafsilGuid;
                    }
                }
                else if (oldState == ENUMCheck.Mofavazat)
                {
                    // Leaving Mofavazat debits the reception master's account, with the same
                    // CLSMoein9 fallback used for credit, so both sides can name the same account.
                    op.DebitMoeinGuid = reception?.MoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein9;
                    op.DebitTafsilGuid = reception?.TafsilGuid;
                }
                else if (oldState == ENUMCheck.Khoroj_az_sanad)
                {
                    // For any other prior state none of these branches runs, and DebitMoeinGuid
                    // keeps whatever the constructor gave it.
                    op.DebitMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein29978;
                    op.DebitTafsilGuid = null;
                }

                // SaveAsync stores the operation and its detail rows and returns the created
                // document as its value.
                ReturnedSaveFuncInfoWithValue<SanadBusiness> resSave =
                    await op.SaveAsync(config.System, true, token: token, saveMDetail: true, laterFeedMultiplier: 10, tranName: tranName);
                res.AddReturnedValue(resSave);
                // On a save error the method returns at once, and the finally block still settles
                // an owned transaction.
                if (res.HasError)
                    return res;

                #region sanad_echelam

                // در جدول op مقدار سند حسابداری ذخیره می شود ، آنرا در اینجا
                // ذخیره می نماییم
                SanadBusiness sanad = resSave.value;
                res.value = sanad;

                // TransactionDestiny is called here with the current error state and a false final
                // flag, before the view update. This call runs whether or not the transaction is
                // owned.
                res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, false));

                // The cached cheque view is forced to New to match the operation's NewState.
                ViewChequeMForceUpdateConfig forceUpdateConfig 
                    = new ViewChequeMForceUpdateConfig() {ChequeGuid = config.ChequeGuid,Status = ENUMCheck.New};

                res.AddReturnedValue(
                    await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository
                    .ForceUpdateChecqueStatusAsync(forceUpdateConfig, token, tranName));

                // With no error but a null sanad, the operation is kept but no sanad number is
                // written back.
                if (res.HasError || sanad == null)
                    return res;

                // The number is read from the created document and stored on the saved operation,
                // matched by op.Guid.
                res.AddReturnedValue(
                    await ClsCache.GetCache(contextGuid)
                        .CacheRepository.ChequeMOperation
                        .SetSanadNoAsync(op.Guid, await sanad.GetSanadNoAsync(token, tranName), token, tranName));

                #endregion

                #pragma warning restore CS0612
            }
            catch (Exception e)
            {
                // Any exception, including a null dereference in the coding branches, is logged
                // and added to the result instead of propagating.
                Serilog.Log.Error(e, "");
                res.AddReturnedValue(e, "", "OdatBargashtiAsync");
            }
            finally
            {
                // Only an owned transaction that reached the begin step gets the final call with
                // true, and it receives the accumulated error state.
                if (autoTran && transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true));
            }

            return res;
        }
        /// <summary>
        /// برگشت یک چک به حالت قبل چک استفاده می شود 
        /// مجموعه‌ای از قوانین مربوط به برگشت یک چک برگشتی به وضعیت پیش از آخرین عملیات آن است
        /// و سند حسابداری مربوطه ایجاد می‌شود.
        /// </summary>
        /// <param name="config">
        /// پراپرتی‌های حاوی شرایط عودت
        /// </param>
        /// <param name="oldOperation">
        /// عملیات آخری که بر روی چک جاری ایجاد شده باشد
        /// </param>
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> 
            BargashtiToBeforeStateAsync(string contextGuid, ChequeMOperationConfig config,
                ChequeMOperationBusiness oldOperation = null, 
                CancellationToken token = default, 
                string tranName = "")
        {
            ReturnedSaveFuncInfoWithValue<SanadBusiness> res 
                = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();

            bool autoTran = string.IsNullOrEmpty(tranName);

            if (autoTran)
                tranName = System.Guid.NewGuid().ToString();

            bool transactionHasBeenCreated = false;

            try
            {
                int ordinal = 1;
                // Seeded from a passed-in operation; the block below overwrites it when an
                // operation is found.
                ENUMCheck oldState 
                    = oldOperation?.NewState ?? ENUMCheck.New;

                // Without a prior operation there is nothing to restore, so the target state stays
                // New.
                ENUMCheck newState = ENUMCheck.New;

                if (config.CashierGuid == null &&
                    config.System == EnSystem.Point)
                {
                    config.CashierGuid =
                        CashierBusiness.GetCurrentCashierGuid(contextGuid);
                }

                if (autoTran)
                {
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid)
                        .AccDatabaseManager.BeginTransactionAsync(tranName));
                }

                transactionHasBeenCreated = true;

                if (oldOperation == null)
                {
                    oldOperation = await GetLastOperationAsync(contextGuid, config.ChequeGuid,
                            config.Guid, token: token, tranName: tranName);
                }

                if (oldOperation != null)
                {
                    ordinal = oldOperation.Ordinal + 1;
                    oldState = oldOperation.NewState;
                    // The target state is the state the last operation came from. For example, a
                    // last operation that went Mofavazat to X yields OldState X and NewState
                    // Mofavazat. A last operation without an OldState value makes .Value throw,
                    // which ends in the catch.
                    newState = oldOperation.OldState.Value;
                }

                ReceptionCheckBusiness receptionCheque =
                    await ReceptionCheckBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName);

                ReceptionBusiness reception =
                    await receptionCheque.GetReceptionMasterAsync(config.System, token: token, tranName: tranName);

                // The view update is prepared early because the Mofavazat branch adds a place name
                // and date to it.
                var forceUpdateConfig = new ViewChequeMForceUpdateConfig()
                {
                    ChequeGuid = config.ChequeGuid,
                    Status = newState
                };
                ChequeMOperationBusiness op =
                    new ChequeMOperationBusiness(contextGuid)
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
                        Ordinal = (short)ordinal,
                        SanadNO = config.SanadNo,
                        SanadSt = SanadSt.Fattal,
                        Status = true,
                        Description = config.Description,
                        SanadDesc = config.SanadDesc,
                        StatusId = config.SanadStatusId,
                        IsSanadAffective = config.IsSanadAffective
                    };
                if (string.IsNullOrEmpty(op.SanadDesc))
                    op.SanadDesc = "تبدیل چک برگشتی به حالت قبل (" + receptionCheque?.Number + ") " +
                                 receptionCheque?.BankName + " سررسید " + receptionCheque?.DateSh;

                // Returning to New debits the cheque's own debit coding. An empty or missing debit
                // tafsil is replaced by ParentDefaults.TafsilCoding.CLSTafsil29766.
                if (newState == ENUMCheck.New)
                {
                    op.DebitMoeinGuid = receptionCheque.DebitMoeinGuid;
                    op.DebitTafsilGuid = receptionCheque.DebitTafsilGuid;
                    if (
                        op.DebitTafsilGuid == null ||
                        op.DebitTafsilGuid == Guid.Empty)
                        op.DebitTafsilGuid = ParentDefaults.TafsilCoding.CLSTafsil29766;

                    // For Aval2re the credit moves to the cheque's A2re payer coding in place of
                    // the reception master.
                    if (receptionCheque.Aval2re)
                    {
                        op.CreditMoeinGuid = receptionCheque.A2re_PardazandeMoeinGuid.Value;
                        op.CreditTafsilGuid = receptionCheque.A2re_PardazandeTafsilGuid;
                        op.IsCreditTafsilAffective = true;
                    }

                }
                else if (newState == ENUMCheck.Mofavazat)
                {
                    // Returning to Mofavazat for an Aval2re cheque coming from New uses the A2re
                    // payer and A2re credit codings, with the debit tafsil not affective. Coming
                    // from any other state it swaps the last operation's debit and credit sides.
                    if (receptionCheque.Aval2re)
                    {
                        if (oldState == ENUMCheck.New)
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
                        // A non-Aval2re cheque in Point takes its debit from the master of the
                        // first PardakhtCheckM row for this cheque. An empty list makes
                        // FirstOrDefault return null and the access throws. In other systems the
                        // debit keeps its constructor value.
                        if (config.System == EnSystem.Point)
                        {
                            var pMs = await PardakhtCheckMBusiness.GetAllAsync(contextGuid, config.ChequeGuid, token, tranName);

                            var p = await PardakhtBusiness.GetAsync(contextGuid,
                                pMs.FirstOrDefault().MasterGuid, true, token: token, tranName);

                            op.DebitMoeinGuid = p.MoeinGuid;
                            op.DebitTafsilGuid = p.TafsilGuid;
                        }

                        op.CreditMoeinGuid = reception?.MoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein9;
                        op.CreditTafsilGuid = reception?.TafsilGuid;
                    }

                    // The debit tafsil's name, with Guid.Empty used when none is set, becomes the
                    // place shown in the cached view, and the operation date becomes its place
                    // date.
                    TafsilBusiness to 
                        = await TafsilBusiness.GetAsync(contextGuid, EnSystem.AccDefault, op.DebitTafsilGuid ?? Guid.Empty, tranName, token);
                          
                    forceUpdateConfig.DateToPlace = op.DateM;
                    forceUpdateConfig.Place = to?.Name;
                }
                else if (newState == ENUMCheck.Khoroj_az_sanad)
                {
                    op.IsDebitTafsilAffective = false;
                    // Returning to Khoroj_az_sanad debits what the last operation credited, or
                    // CLSMoein29978 with no tafsil when there is none. The debit tafsil is marked
                    // not affective.
                    op.DebitMoeinGuid = oldOperation?.CreditMoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein29978;
                    op.DebitTafsilGuid = oldOperation?.CreditTafsilGuid;

                    if (receptionCheque.Aval2re)
                    {
                        op.CreditMoeinGuid = receptionCheque.A2re_PardazandeMoeinGuid.Value;
                        op.CreditTafsilGuid = receptionCheque.A2re_PardazandeTafsilGuid;
                        op.IsCreditTafsilAffective = true;
                    }
                }

                // Any other target state leaves the constructor's credit side and an unset debit
                // side for SaveAsync.
                ReturnedSaveFuncInfoWithValue<SanadBusiness> resSave =
                    await op.SaveAsync(config.System, true, token: token, saveMDetail: true, laterFeedMultiplier: 10, tranName: tranName);

                res.AddReturnedValue(resSave);
                if (res.HasError)
                    return res;

                SanadBusiness sanad = resSave.value;
                res.value = sanad;

                // As in OdatBargashtiAsync, TransactionDestiny runs with false before the view
                // update, whether or not the transaction is owned.
                res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, false));

                // The view is forced to newState, so it carries the restored state rather than
                // New, together with the place fields set above.
                res.AddReturnedValue(
                    await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository
                        .ForceUpdateChecqueStatusAsync(forceUpdateConfig, token, tranName));

                if (res.HasError || sanad == null)
                    return res;

                // The document number is written to this operation only when the save returned a
                // document and no earlier step failed.
                res.AddReturnedValue(
                    await ClsCache.GetCache(contextGuid)
                        .CacheRepository.ChequeMOperation
                        .SetSanadNoAsync(op.Guid, await sanad.GetSanadNoAsync(token, tranName), token, tranName));
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                res.AddReturnedValue(e, "", "BargashtiToBeforeStateAsync");
            }
            finally
            {
                // The closing call with true happens only for a transaction this method started.
                if (autoTran && transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true)); 
            }

            return res;
        }

        #endregion OdatBargashition
    }
}
