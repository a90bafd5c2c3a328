/*
 * Two static workflows record the return of a cheque as a ChequeMOperationBusiness and its voucher
 * (SanadBusiness). Both follow the same sequence: fill in the cashier, open or join a named
 * transaction, and read the cheque's last operation to get the next ordinal. They then build and
 * save the operation, refresh the cheque view status and store the voucher number on the
 * operation. OdatKharjShodeAsync takes its credit accounts from the payment that spent the cheque;
 * with no payment it only removes the previous operation, and on a client source it edits the
 * payment instead of saving an operation. OdatEntezamiAsync reverses the sides of the cheque's
 * entezami reception record, and both report exceptions through the returned result.
 */
using EntityCache.Business.Accounting.Khazane.Reception;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Cheque;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.Entities.Interfaces.Accounting.Sanad;
using PacketParser.Filters.Configs;
using PacketParser.Settings.Accounting;
using PacketParser.Utility;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeMOperationBusiness : IChequeMOperation, ISyncFromClient2Server<ChequeMOperationBusiness>, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext, IDeliverableEntity, IEditableDelivery
    {
        /// <summary>
        /// With an empty tranName the method opens and ends its own transaction; otherwise every
        /// call joins the caller's transaction, and the caller ends it. A non-null oldOperation
        /// skips the lookup of the cheque's last operation.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> OdatKharjShodeAsync(string contextGuid, ChequeMOperationConfig config, ChequeMOperationBusiness oldOperation = null, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            var res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            // Set to true only after the begin step, so the finally block ends a transaction only
            // if one was started. An exception before this point, for example in the cashier
            // lookup, leaves it false.
            bool transactionHasBeenCreated = false;
            try
            {
                // These are the defaults for a cheque with no earlier operation: the new operation
                // gets ordinal 1 and OldState emNadare.
                int ordinal = 1;
                ENUMCheck oldState = ENUMCheck.emNadare;
                var source = ClsCache.GetCache(contextGuid).Source;
                // Only for emNoavaary is a missing cashier taken from the current cashier; other
                // systems must supply it. The initializer below reads CashierGuid.Value, which
                // throws while it is empty and sends the call to the catch block.
                if (!config.CashierGuid.HasValue && config.System == EnSystem.emNoavaary)
                {
                    // اگر از سمت دیتاسنتر بود باید خود سند مشخص شود که چه گاشیری خواهد خورد
                    // اگر از سمت کارافزار بود باید همین مشخصات ارسال گردد
                    config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);
                }

                if (autoTran)
                {
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }

                transactionHasBeenCreated = true;

                if (oldOperation == null)
                {
                    oldOperation = await GetLastOperationAsync(contextGuid, config.ChequeGuid, config.Guid, null, token, tranName);
                }

                if (oldOperation != null)
                {
                    // Example: a last operation with Ordinal 3 and NewState emOdatKharjShode gives
                    // the new one Ordinal 4 and OldState emOdatKharjShode, chaining the state
                    // changes.
                    ordinal = oldOperation.Ordinal + 1;
                    oldState = oldOperation.NewState;
                }

                // Only the first payment-cheque row for this cheque is used. A null list or an
                // empty list passes Guid.Empty as the payment key.
                var g = (await PardakhtCheckMBusiness.GetAllAsync(contextGuid, config.ChequeGuid, token, tranName));
                var pardakhtCheque = g != null ? g.FirstOrDefault() : null;
                var pardakht = await PardakhtBusiness.GetAsync(contextGuid, pardakhtCheque?.MasterGuid ?? Guid.Empty, true, token, tranName);

                // With no payment found there is nothing to reverse. The previous operation is
                // removed unless its Avale2re_Transfer is true (null and false both remove), no
                // operation or voucher is created, and res.value stays null.
                if (pardakht == null)
                {
                    // پرداختی صورت نگرفته است از این چک و نگرانی نباشید فقط سند قرار داد صحیح را از بین بسیرم
                    if (oldOperation != null && oldOperation.Avale2re_Transfer != true)
                    {
                        res.AddReturnedValue(await oldOperation.RemoveAsync(config.System, false, 10, token, tranName));
                    }

                    return res;
                }

                var receptionCheque = await ReceptionCheckBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName);

                var l = await LocalSettingBusiness.GetSettingAsync(contextGuid, token);
                // The new operation moves the cheque back to emNadare. Its credit accounts come
                // from the payment, and its debit accounts come from the reception cheque when one
                // exists, else from the reception defaults in local settings. IsSanadAffective is
                // false here, unlike OdatEntezamiAsync, and the ordinal is narrowed to short.
                var op = new ChequeMOperationBusiness(contextGuid)
                {
                    Avale2re_Transfer = null,
                    CashierGuid = config.CashierGuid.Value,
                    DateM = config.DateM,
                    ContextGuid = contextGuid,
                    CreditMoeinGuid = pardakht.MoeinGuid,
                    CreditTafsilGuid = pardakht.TafsilGuid,
                    DateSabt = config.DateM,
                    Guid = config.Guid ?? Guid.NewGuid(),
                    GuidCheque = config.ChequeGuid,
                    IsCreditTafsilAffective = true,
                    IsDebitTafsilAffective = true,
                    Modified = DateTime.Now,
                    NewState = ENUMCheck.emNadare,
                    OldState = oldState,
                    Ordinal = (short)ordinal,
                    SanadNO = config.SanadNo,
                    SanadSt = SanadSt.Movaghat,
                    Status = true,
                    Description = config.Description,
                    DebitMoeinGuid = receptionCheque?.DebitMoeinGuid ?? l.CodeSetting.CheckMCoding.Debit_MoeinGuid_Reception,
                    DebitTafsilGuid = receptionCheque?.DebitTafsilGuid ?? l.CodeSetting.CheckMCoding.Debit_TafsilGuid_Reception,
                    SanadDesc = config.SanadDesc,
                    IsSanadAffective = false,
                    StatusId = config.SanadStatusId,
                };
                // The default voucher text joins the cheque number in parentheses, the bank name
                // and DateSh. With no reception cheque the null parts concatenate as empty text.
                if (string.IsNullOrEmpty(op.SanadDesc))
                {
                    op.SanadDesc = "عودت چک خرج شده (" + receptionCheque?.Number + ") " + receptionCheque?.BankName + " سررسید " + receptionCheque?.DateSh;
                }


                // A client source never saves the operation built above. It detaches the cheque
                // from the payment, then deletes or saves that payment and returns without a
                // voucher.
                if (source == ENSource.emClient)
                {

                    pardakht.RemoveFromDetList(pardakhtCheque);
                    // DC  موقع آپدیت کردن چک خرج شده مشاهده می کنیم پرداخت را باید خالی کنیم
                    if (pardakht.Sum == 0 && pardakht.SumBank == 0 && pardakht.SumNaghd == 0 && pardakht.SumCheckM == 0 && pardakht.SumCheckSh == 0 && pardakht.SumEnteghal == 0)
                    {
                        res.AddReturnedValue(await pardakht.RemoveAsync(config.System, 10, token, tranName));
                        // Stops before the reception cheque is changed if the removal failed; the
                        // finally block still ends an owned transaction with the error flag set.
                        if (res.HasError)
                        {
                            return res;
                        }
                        // این چک باید بعد از سرساز هم بعد از از بین بردن سنادش 
                        //باید به حالت داخل گاشیر برگردد
                        // حالت اول زودتر ارسال می شود و حالت بعدی که همون سند هست با تراکنش جدیدی انجام می شود و باز هم ارسال می شود

                        // این حالت define محیط پذیرش می شود 
                        // Approved پذیرش
                        // UnApproved پذیرفته نشده
                        receptionCheque!.Status = ENUMCheck.emNadare;

                        // set to UnApproved
                        receptionCheque.ServerStatus = ServerStatusForClient.UnApproved;

                        // Writes the reception cheque back as emNadare and UnApproved in the same
                        // transaction as the payment removal.
                        res.AddReturnedValue(await receptionCheque.SaveAsync(config.System, 10, token, tranName));
                    }
                    else
                    {
                        res.AddReturnedValue(await pardakht.SaveAsync(config.System, token, true, 10, false, priority: Priority.Normal, tranName: tranName));
                    }

                    return res;
                }



                // Saving the operation yields the voucher in saveResult.value. On error the method
                // returns early and leaves the transaction to the finally block.
                var saveResult = await op.SaveAsync(config.System, true, token, true, 10, tranName);
                res.AddReturnedValue(saveResult);

                if (res.HasError)
                {
                    return res;
                }

                var sanad = saveResult.value;
                res.value = sanad;

                // An owned transaction's changes are saved here, before the view refresh and the
                // voucher number update below, which run in the same transaction; finally commits it.
                if (autoTran)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, false));

                // The data center skips the view refresh. Other systems force the cached cheque
                // view to emNadare so it matches the new operation's state.
                if (config.System != EnSystem.emDataCenter)
                {
                    var e = new ViewChequeMForceUpdateConfig()
                    {
                        ChequeGuid = config.ChequeGuid,
                        Status = ENUMCheck.emNadare
                    };

                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(e, token, tranName));

                    if (res.HasError)
                    {
                        return res;
                    }
                }


                // Reads the number from the saved voucher and writes it onto the operation found
                // by op.Guid, so the stored operation carries its voucher's number.
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation.SetSanadNoAsync(op.Guid, await sanad.GetSanadNoAsync(token, tranName), token, tranName));
            }
            catch (Exception ex)
            {
                // The exception is logged and added to res, so the finally block sees res.HasError
                // and the caller gets the error in the result rather than as a throw.
                Log.Error(ex, "");
                res.AddReturnedValue(ex, "", "OdatKharjShodeAsync");
            }
            finally
            {
                // Runs after the early returns too. It passes res.HasError and true to
                // TransactionDestiny to end a transaction this method opened; a joined transaction
                // is left alone.
                if (autoTran & transactionHasBeenCreated)
                {
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true));
                }
            }
            return res;
        }
        /// <summary>
        /// Unlike OdatKharjShodeAsync, there is no caller-supplied previous operation, no payment
        /// lookup and no client branch. The state change is fixed from emEntezamiAz2Da to
        /// emOdatKharjShode.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> OdatEntezamiAsync(string contextGuid, ChequeMOperationConfig config, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            var res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            bool transactionHasBeenCreated = false;
            try
            {
                int ordinal = 1;
                var source = ClsCache.GetCache(contextGuid).Source;

                // چون ایجاد سند سبب دسترسی به گاشیری جاری می شود باید گاشیر جاری مشخص شود
                if (!config.CashierGuid.HasValue && config.System == EnSystem.emNoavaary)
                {
                    // اگر از سمت دیتاسنتر بود باید خود سند مشخص شود که چه گاشیری خواهد خورد
                    // اگر از سمت کارافزار بود باید همین مشخصات ارسال گردد
                    config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);
                }

                if (autoTran)
                {
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }

                transactionHasBeenCreated = true;

                // Only the ordinal comes from the last operation; OldState is set below to a fixed
                // value instead of copied.
                var oldOperation = await GetLastOperationAsync(contextGuid, config.ChequeGuid, config.Guid, null, token, tranName);

                if (oldOperation != null)
                {
                    ordinal = oldOperation.Ordinal + 1;
                }

                // The reception cheque is loaded only for the number, bank and date in the default
                // description, so it may stay null without affecting the accounts.
                ReceptionCheckBusiness receptionCheque = null;
                var receptionChequeEntezami = await ReceptionChequeEntezamiBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName);
                if (receptionChequeEntezami != null)
                {
                    receptionCheque = await receptionChequeEntezami.GetReceptionChequeAsync(ENUMCheck.emEntezamiAz2Da, token, tranName);
                }
                // Debit and credit are swapped relative to the entezami reception record: its
                // debit side becomes this credit and its credit side this debit, reversing that
                // entry. Without a record the default Moein accounts apply and both Tafsil values
                // are null. IsSanadAffective is true here.
                var op = new ChequeMOperationBusiness(contextGuid)
                {
                    Avale2re_Transfer = null,
                    CashierGuid = config.CashierGuid.Value,
                    DateM = config.DateM,
                    ContextGuid = contextGuid,
                    CreditMoeinGuid = receptionChequeEntezami?.DebitMoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein_HesabEntezami_Digaran,
                    CreditTafsilGuid = receptionChequeEntezami?.DebitTafsilGuid,
                    DateSabt = config.DateM,
                    Guid = config.Guid ?? Guid.NewGuid(),
                    GuidCheque = config.ChequeGuid,
                    IsCreditTafsilAffective = true,
                    IsDebitTafsilAffective = true,
                    Modified = DateTime.Now,
                    NewState = ENUMCheck.emOdatKharjShode,
                    OldState = ENUMCheck.emEntezamiAz2Da,
                    Ordinal = (short)ordinal,
                    SanadNO = config.SanadNo,
                    SanadSt = SanadSt.Movaghat,
                    Status = true,
                    Description = config.Description,
                    DebitMoeinGuid = receptionChequeEntezami?.CreditMoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein29994,
                    DebitTafsilGuid = receptionChequeEntezami?.CreditTafsilGuid,
                    SanadDesc = config.SanadDesc,
                    IsSanadAffective = true,
                    StatusId = config.SanadStatusId

                };
                if (string.IsNullOrEmpty(op.SanadDesc))
                {
                    // Same default text pattern as the spent-cheque path; the null parts of a
                    // missing reception cheque become empty text.
                    op.SanadDesc = "عودت چک انتظامی (" + receptionCheque?.Number + ") " + receptionCheque?.BankName + " سررسید " + receptionCheque?.DateSh;
                }

                var saveResult = await op.SaveAsync(config.System, true, token, true, 10, tranName);
                res.AddReturnedValue(saveResult);

                if (res.HasError)
                {
                    return res;
                }

                var sanad = saveResult.value;
                res.value = sanad;

                // As in the spent-cheque path, an owned transaction's changes are saved before the
                // view is refreshed and the voucher number is stored.
                if (autoTran)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, false));

                // Unlike the spent-cheque path, the view refresh runs for every system and sets
                // the cheque's cached status to emOdatKharjShode.
                var e = new ViewChequeMForceUpdateConfig()
                {
                    ChequeGuid = config.ChequeGuid,
                    Status = ENUMCheck.emOdatKharjShode
                };

                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(e, token, tranName));



                if (res.HasError)
                {
                    return res;
                }

                // Same voucher-number write-back as in OdatKharjShodeAsync, reached only when the
                // save and the view refresh left no error.
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation.SetSanadNoAsync(op.Guid, await sanad.GetSanadNoAsync(token, tranName), token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The method name is recorded as the source of the error.
                res.AddReturnedValue(ex, "", "OdatEntezamiAsync");
            }
            finally
            {
                // Ends the owned transaction in the same way as OdatKharjShodeAsync, after an
                // early return or an exception as well.
                if (autoTran & transactionHasBeenCreated)
                {
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true));
                }
            }
            return res;
        }
    }
}
