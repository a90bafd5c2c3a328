/*
 * Records a cheque being returned from the bank (BargashtAzBank) as a new cheque operation and
 * builds its accounting sanad. The method works out the previous state and ordinal from the
 * cheque's last operation, then picks the debit side from the cheque or its reception and the
 * credit side from the previous state. It saves the operation, updates the cheque's cached status
 * and writes the sanad number back onto the operation. All reads and writes share one named
 * transaction, which the method opens and closes itself only when the caller passes none. Errors
 * are collected in the returned result rather than thrown.
 */
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Core.Repository.Accounting.Cheque;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.Filters.Configs;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using ClsCache = EntityCache.ClsCache;
namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeMOperationBusiness : IChequeMOperation
    {
        /// <summary>
        /// محاسبه و ثبت خودکار سند برگشت زدن چک
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> BargashtZadanAsync(string contextGuid, ChequeMOperationConfig config, CancellationToken token, ChequeMOperationBusiness oldOperation, string tranName)
        {
            // Collects every sub-result through AddReturnedValue, and HasError is checked after
            // each critical step to decide whether to stop early.
            ReturnedSaveFuncInfoWithValue<SanadBusiness> ret = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();

            // An empty tranName means this call owns the transaction and must open and finish it;
            // otherwise it joins the caller's transaction and leaves finishing it to the caller.
            bool beginTrans = string.IsNullOrEmpty(tranName);
            if (beginTrans)
            {
                tranName = Guid.NewGuid().ToString();
            }

            // Lets the finally block finish the transaction only once execution has got past the
            // point where it was opened.
            bool transactionCompleted = false;

            try
            {
                try
                {
                    // optional values
                    int ordinal = config.Ordinal ?? 1;
                    // These are only defaults; for non-Transfer systems they are replaced from the
                    // previous operation further down.
                    ENUMCheck oldState = config.OldState ?? ENUMCheck.Vosool;

                    // default value
                    if (config.CashierGuid == null && config.System == EnSystem.Kasbokar)
                    {
                        // Only the Kasbokar system gets a default cashier. If CashierGuid is still
                        // null when the operation is built, reading .Value throws
                        // InvalidOperationException, which the catch below records as an error.
                        config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);
                    }

                    if (beginTrans)
                    {
                        // Opens the owned transaction under the generated name, so every later
                        // call that passes tranName runs inside it.
                        ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60000, nameof(BargashtZadanAsync)).ConfigureAwait(false), nameof(BargashtZadanAsync));
                    }

                    transactionCompleted = true;
                    ReceptionCheckBusiness chequeMaster = await ReceptionCheckBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName).ConfigureAwait(false);
                    if (oldOperation == null)
                    {
                        // When the caller did not supply the previous operation, the cheque's last
                        // operation is looked up inside the same transaction.
                        oldOperation = await ChequeMOperationBusiness.GetLastOperationAsync(contextGuid, config.ChequeGuid, config.Guid, null, token, tranName).ConfigureAwait(false);
                    }

                    if (oldOperation != null)
                    {
                        // For Transfer, ordinal and oldState keep the values from config or the
                        // defaults above.
                        if (config.System != EnSystem.Transfer)
                        {
                            // Set optionals
                            if (oldOperation.NewState == ENUMCheck.Vosool || oldOperation.NewState == ENUMCheck.PassDadanPardakht)
                            {
                                // The ordinal continues the previous one: a previous Ordinal of 3
                                // gives 4, and a null Ordinal gives 1.
                                ordinal = (oldOperation?.Ordinal + 1) ?? 1;
                                oldState = (oldOperation?.NewState) ?? ENUMCheck.Vosool;

                            }
                            // پاس دادن چک به فرآیند
                            else if (oldOperation.NewState == ENUMCheck.PassDadanFarayand)
                            {
                                // A null ordinal counts as 0, so the new operation gets ordinal 1.
                                int _ordinal = oldOperation?.Ordinal ?? 0;//if null is cheque saz
                                ordinal = _ordinal + 1;
                                oldState = ENUMCheck.PassDadanFarayand;
                            }
                            else
                            {
                                // Any other previous state throws here; the catch below turns this
                                // into an error in the result.
                                throw new NotImplementedException();
                            }
                        }
                    }

                    // default sanad no
                    if (config.SanadNo < 0 || config.System == EnSystem.Transfer)
                    {
                        // Example: SanadNo -1 becomes 0, and for Transfer any value becomes 0.
                        config.SanadNo = 0;
                    }

                    ReceptionBusiness reception = await chequeMaster.GetReceptionMasterAsync(config.System, token, tranName).ConfigureAwait(false);

                    // The debit side goes to the cheque's payer accounts when Aval2re is set.
                    // Otherwise it uses the reception's accounts, falling back to CLSMoein9 when
                    // there is no reception or it has no MoeinGuid.
                    ChequeMOperationBusiness master = new ChequeMOperationBusiness(contextGuid)
                    {
                        Avale2re_Transfer = null,
                        CashierGuid = config.CashierGuid.Value,
                        DateM = config.DateM,
                        ContextGuid = contextGuid,
                        DateSabt = config.DateM,
                        Guid = config.Guid ?? Guid.NewGuid(),
                        GuidCheque = config.ChequeGuid,
                        IsDebitTafsilAffective = true,
                        IsCreditTafsilAffective = true,
                        Modified = DateTime.Now,
                        NewState = ENUMCheck.BargashtAzBank,
                        OldState = oldState,
                        Ordinal = (short)(ordinal),
                        SanadNO = config.SanadNo,
                        SanadSt = SanadSt.MovaghatMarjoo,
                        Status = true,

                        DebitMoeinGuid = chequeMaster.Aval2re ? chequeMaster.A2re_PardazandeMoeinGuid.Value : reception?.MoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein9,
                        DebitTafsilGuid = chequeMaster.Aval2re ? chequeMaster.A2re_PardazandeTafsilGuid.Value : reception?.TafsilGuid,
                        SanadDesc = config.SanadDesc,
                        StatusId = config.SanadStatusId,
                        IsSanadAffective = true,

                        Price = chequeMaster.Price,
                    };
                    // A description is built from the cheque number, bank name and due date only
                    // when config gives none.
                    if (string.IsNullOrEmpty(master.SanadDesc))
                    {
                        master.SanadDesc = $"برگشت زدن چک ({chequeMaster?.Number}) {chequeMaster?.BankName} سررسید {chequeMaster?.DateSh}";
                    }

                    // The credit side depends on the state the cheque had before. Vosool takes the
                    // reception coding from settings and prefers the cheque's own DebitTafsilGuid.
                    if (oldState == ENUMCheck.Vosool)
                    {
                        AccGlobalSettings settings = await LocalSettingBusiness.GetSettingAsync(contextGuid, token).ConfigureAwait(false);
                        master.CreditMoeinGuid = settings.CodeSetting.CheckMCoding.Debit_MoeinGuid_Reception;
                        master.CreditTafsilGuid = chequeMaster?.DebitTafsilGuid ?? settings.CodeSetting.CheckMCoding.Debit_TafsilGuid_Reception;
                    }
                    else if (oldState == ENUMCheck.PassDadanPardakht)
                    {
                        // For PassDadanPardakht the credit Moein is fixed and the Tafsil comes
                        // from the previous operation's debit side.
                        master.CreditMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein29978;
                        master.CreditTafsilGuid = oldOperation.DebitTafsilGuid;
                    }
                    else if (oldState == ENUMCheck.PassDadanFarayand)
                    {
                        // For PassDadanFarayand, a previous transfer operation supplies the credit
                        // accounts directly from its debit side.
                        if (oldOperation?.Avale2re_Transfer == true)
                        {
                            // 1- انتقال: بدهکار: معین واریز - بستانکار: حسابی که از آن عملیات انتقال صورت گرفته است
                            master.CreditMoeinGuid = oldOperation.DebitMoeinGuid;
                            master.CreditTafsilGuid = oldOperation.DebitTafsilGuid;
                        }
                        else
                        {
                            // 1- در سازمان: بدهکار: معین واریز - بستانکار: حسابی که از آن عملیات پاس دادن به فرآیند صورت گرفته است
                            PardakhtCheckMBusiness pardakentCheckM = (await PardakhtCheckMBusiness.GetAllAsync(contextGuid, config.ChequeGuid, token, tranName).ConfigureAwait(false))?.FirstOrDefault();
                            // Only the first payment row for this cheque is used. If its payment
                            // master cannot be loaded, the credit Moein falls back to CLSMoein9
                            // with no Tafsil.
                            if (pardakentCheckM != null)
                            {
                                PardakhtBusiness pardakentMaster = await PardakhtBusiness.GetAsync(contextGuid, pardakentCheckM.MasterGuid, true, token, tranName).ConfigureAwait(false);
                                master.CreditMoeinGuid = pardakentMaster?.MoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein9;
                                master.CreditTafsilGuid = pardakentMaster?.TafsilGuid;
                            }
                            else
                            {
                                // When there is no payment row, the previous operation's debit
                                // accounts are used instead.
                                master.CreditMoeinGuid = oldOperation.DebitMoeinGuid;
                                master.CreditTafsilGuid = oldOperation.DebitTafsilGuid;
                            }
                        }
                    }
                    else
                    {
                        throw new NotImplementedException();
                    }

                    // Saving the operation produces the sanad. On error the method returns before
                    // any status change, and the finally block passes the error flag to
                    // TransactionDestiny.
                    ReturnedSaveFuncInfoWithValue<SanadBusiness> saveResult = await master.SaveAsync(config.System, true, token, tranName: tranName).ConfigureAwait(false);
                    ret.AddReturnedValue(saveResult, nameof(BargashtZadanAsync));
                    if (ret.HasError)
                    {
                        return ret;
                    }

                    SanadBusiness sanad = saveResult.value;
                    ret.value = sanad;
                    // TransactionDestiny is called here with false as its fourth argument, and
                    // called again in finally with true when this method owns the transaction.
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, false, nameof(BargashtZadanAsync)).ConfigureAwait(false), nameof(BargashtZadanAsync));

                    // change check status
                    ViewChequeMForceUpdateConfig viewChequeMForceUpdateConfig = new ViewChequeMForceUpdateConfig()
                    {
                        ChequeGuid = config.ChequeGuid,
                        Status = ENUMCheck.BargashtAzBank,
                    };
                    // The cheque's cached view status is forced to BargashtAzBank inside the same
                    // transaction, and a failure stops the method before the sanad number is
                    // written back.
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(viewChequeMForceUpdateConfig, token, tranName).ConfigureAwait(false), nameof(BargashtZadanAsync));
                    if (ret.HasError)
                    {
                        return ret;
                    }

                    //save check operation
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation.SetSanadNoAsync(master.Guid, await sanad.GetSanadNoAsync(token, tranName).ConfigureAwait(false), token, tranName).ConfigureAwait(false), nameof(BargashtZadanAsync));
                }
                catch (Exception ex)
                {
                    // Exceptions, including NotImplementedException from unhandled states, are
                    // logged and stored in the result so the caller sees an error instead of an
                    // exception.
                    Log.Error(ex, "");
                    ret.AddReturnedValue(ex, "", nameof(BargashtZadanAsync));
                }
            }
            finally
            {
                // The transaction is finished only when this method opened it, with the final
                // error state deciding its outcome.
                if (transactionCompleted && beginTrans)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true, nameof(BargashtZadanAsync)).ConfigureAwait(false), nameof(BargashtZadanAsync));
                }
            }

            // The result carries the created sanad on success and the accumulated errors
            // otherwise.
            return ret;
        }
    }
}
