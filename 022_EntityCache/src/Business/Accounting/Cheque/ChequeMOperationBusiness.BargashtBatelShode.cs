/*
 * Handles cheque state changes for this partial class, all through the per-context ClsCache and a
 * shared transaction name (tranName). BargashtBatelShodeAsync reverses a spent cheque: it loads
 * the cheque, finds a date for the reversal, hands a built config to OdatKharjShodeAsync, and then
 * forces the cheque's view row to batelshode. GenerateSanadAsync builds a temporary voucher from
 * this operation's fields, with one debit row and one credit row for the cheque price.
 * CheckValidationAsync checks the required account guids and the allowed OldState-to-NewState
 * transitions. VagozarKardanAsync builds and saves a vagozarshode operation, opening its own
 * transaction when none is passed in, and then updates the view and the voucher number.
 */
using EntityCache.Core.Repository.Accounting.Cheque;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.Filters.Configs;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeMOperationBusiness : IChequeMOperation, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext, ISyncFromClient2Server<ChequeMOperationBusiness>, IDeliverableEntity, IEditableDelivery
    {
        /// <summary>
        /// Reverses a spending operation (kharjItem) and marks the cheque batelshode. Errors and
        /// exceptions are gathered into the returned ReturnedSaveFuncInfo and are never thrown to
        /// the caller.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> BargashtBatelShodeAsync(string contextGuid, ChequeMOperationVersion5 kharjItem, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            var returned = new ReturnedSaveFuncInfo();
            try
            {
                // کل مبلغ چک خرج شده بود
                ///////////////////////////////
                var curCheck = await ReceptionCheckBusiness.GetAsync(contextGuid, kharjItem.ChequeGuid, token, tranName);
                // This early return adds nothing to the result, so the caller sees success with no
                // work done when the cheque is not found or the spending item has no tafsil.
                if (curCheck == null || (kharjItem?.TafsilGuid ?? Guid.Empty) == Guid.Empty) return returned;
                Guid disheGuid;
                // For an Aval2re cheque the payer tafsil comes from the cheque itself. Otherwise
                // it is the TafsilGuid of the master reception record. Either way it falls back to
                // Guid.Empty when the lookup yields null.
                if (curCheck.Aval2re)
                    disheGuid = curCheck.A2re_PardazandeTafsilGuid ?? Guid.Empty;
                else
                    disheGuid = (await ReceptionBusiness.GetAsync(contextGuid, curCheck.MasterGuid.Value, EnSystem.Accounting, null, true, token, tranName))?.TafsilGuid ?? Guid.Empty;

                // The repository looks up the reversal date by price, payer tafsil, spending
                // tafsil and voucher number. When that lookup returns null, the date is the
                // spending date plus one second, so 10:00:00 becomes 10:00:01 and lands just after
                // the spending operation.
                var sanadBargashtDate = await ClsCache.GetCache(contextGuid).CacheRepository.ISanad
                    .GetSanadBargashtDateAsync(curCheck.Price, disheGuid, kharjItem.TafsilGuid.Value, kharjItem.SanadNo, token, tranName) ?? kharjItem.DateM.AddSeconds(1);

                // نرم افزار دفاتر بدون صندوق دار

                if (kharjItem.CashierGuid == Guid.Empty)
                {
                    // The first cashier with Status true is written back into kharjItem itself. If
                    // no cashier has Status true, the .Guid access throws, and the catch block
                    // below turns that into an error result.
                    var allCasherInfo = await CashierBusiness.GetAllAsync(contextGuid, true, token, tranName);
                    kharjItem.CashierGuid = allCasherInfo.FirstOrDefault(q => q.Status).Guid;
                }
                // برگشت زدن چک
                ///////////////////////////////
                var config = new ChequeMOperationConfig()
                {
                    CashierGuid = kharjItem.CashierGuid,
                    ChequeGuid = kharjItem.ChequeGuid,
                    DateM = sanadBargashtDate,
                    DebitTafsilGuid = kharjItem.TafsilGuid,//خرج کرده
                    Description = kharjItem.Description,
                    Guid = kharjItem.Guid,
                    IsAvalDoreTransfered = kharjItem.AvalDoreTransfer,
                    SanadNo = 0/* خرج می تواند به چند حساب باشد */,
                    System = EnSystem.Accounting,
                    OldState = kharjItem.OldState,
                    Ordinal = kharjItem.Ordinal
                };

                // The actual reversal is delegated here. The result is merged first, so on any
                // error the view status is left unchanged.
                returned.AddReturnedValue(await OdatKharjShodeAsync(contextGuid, config, null, token, tranName));
                if (returned.HasError) return returned;

                // The cheque's view row is forced to batelshode only after the reversal above
                // succeeded.
                var viewCheckMForceUpdateConfig = new ViewChequeMForceUpdateConfig()
                {
                    ChequeGuid = config.ChequeGuid,
                    Status = ENUMCheck.batelshode
                };

                returned.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.
                    ForceUpdateChecqueStatusAsync(viewCheckMForceUpdateConfig, token, tranName));

            }
            catch (Exception ex)
            {
                // Exceptions are logged and folded into the result, unlike in GenerateSanadAsync,
                // which rethrows.
                Serilog.Log.Error(ex, "");
                returned.AddReturnedValue(ex);
            }
            return returned;
        }

        /// <summary>
        /// Builds an unsaved, temporary (IsTemp) voucher for this operation and returns it to the
        /// caller. The debit and credit rows both carry the cheque price, so the voucher balances:
        /// a price of 1,000,000 gives a debit of 1,000,000 on DebitMoeinGuid and a credit of
        /// 1,000,000 on CreditMoeinGuid. Exceptions are logged and rethrown.
        /// </summary>
        private async Task<SanadBusiness> GenerateSanadAsync(EnSystem system, CancellationToken token, string tranName)
        {
            try
            {
                string state = "";
                // The label is chosen from NewState. For states not listed, such as
                // OdatKharjShode, Papas or PardakhtBeFarad, it stays empty and the generated
                // description starts with the cheque part alone.
                switch (NewState)
                {
                    case ENUMCheck.bargashti:
                        state = "برگشت زدن"; break;
                    case ENUMCheck.kharjshode:
                        state = "خرج کردن"; break;
                    case ENUMCheck.vagozarshode:
                        state = "واگذار کردن"; break;
                    case ENUMCheck.naghdshode:
                        state = "نقد کردن"; break;
                    case ENUMCheck.batelshode:
                        state = "ابطال"; break;
                    case ENUMCheck.vosolshode:
                        state = "وصول کردن"; break;
                }
                // ثبت سند حسابداری
                var receptionCheque = await ReceptionCheckBusiness.GetAsync(ContextGuid, GuidCheque, token, tranName);

                SanadBusiness sanad = null;
                // A new guid is the default. When SanadNO names an existing voucher, that
                // voucher's Guid is reused instead, so the rebuilt voucher keeps the same
                // identity.
                var oldGuid = Guid.NewGuid();
                if (SanadNO > 0)
                {
                    sanad = await SanadBusiness.GetAsync(ContextGuid, SanadNO, token, tranName);
                    if (sanad != null)
                    {
                        oldGuid = sanad.Guid;
                    }
                }

                // The constructor gets the found voucher's number, or 0 if none was found. The
                // SanadNo property is then set to SanadNO anyway: with SanadNO 5 and no voucher
                // found, the constructor gets 0 but SanadNo ends up as 5.
                sanad = new SanadBusiness(ContextGuid, sanad?.SanadNo ?? 0)
                {
                    ChangeStatus = EntityChangeSt.New,
                    ContextGuid = ContextGuid,
                    Guid = oldGuid,
                    Id = 0,
                    DateM = DateM,
                    IsTemp = true,
                    Modified = DateTime.Now,
                    SanadNo = SanadNO,
                    SanadSt = SanadSt,
                    SanadType = SanadType.Sanad,
                    Source = ClsCache.GetCache(ContextGuid).Source,
                    Status = true,
                    UserGuid = CashierGuid,
                    Description = SanadDesc
                };
                // The generated text is used only when SanadDesc was empty. Either way, both rows
                // copy the voucher's final Description as their RowDesc.
                var desc = state + " چک (" + receptionCheque?.Number + ") " + receptionCheque?.BankName + " سررسید " + receptionCheque?.DateSh;
                if (string.IsNullOrEmpty(sanad.Description))
                    sanad.Description = desc;

                // Each row takes its ordinal from sanad.NextOrdinal() when it is built, the debit
                // row first. The amount is 0 when the cheque is not found.
                var debit = new Sanad_DetBusiness(ContextGuid, system, Guid, Document.Check, sanad.NextOrdinal())
                {
                    Credit = 0,
                    Debit = receptionCheque?.Price ?? 0,
                    RowDesc = sanad.Description,
                    Guid = Guid.NewGuid(),
                    MasterGuid = sanad.Guid,
                    Modified = DateTime.Now,
                    Serial = receptionCheque?.Number,
                    DateSarresid = receptionCheque?.Date
                };

                // هزینه ریالی
                await debit.SetMoeinGuidAsync(DebitMoeinGuid, token, tranName);
                // .Value throws if IsDebitTafsilAffective is null. When the flag is false, a null
                // tafsil is passed instead of DebitTafsilGuid.
                await debit.SetTafsilGuidAsync(IsDebitTafsilAffective.Value ? DebitTafsilGuid : null, tranName, token);

                await sanad.AddToListSanadAsync(debit, system, token);


                // The credit row mirrors the debit row with the same amount on the opposite side.
                var credit = new Sanad_DetBusiness(ContextGuid, system, Guid, Document.Check, sanad.NextOrdinal())
                {
                    Credit = receptionCheque?.Price ?? 0,
                    Debit = 0,
                    RowDesc = sanad.Description,
                    Guid = Guid.NewGuid(),
                    MasterGuid = sanad.Guid,
                    Modified = DateTime.Now,
                    Serial = receptionCheque?.Number,
                    DateSarresid = receptionCheque?.Date
                };

                // صفر کردن هزینه ریالی
                await credit.SetMoeinGuidAsync(CreditMoeinGuid, token, tranName);
                // As on the debit side, the tafsil is set only when IsCreditTafsilAffective is
                // true, and a null flag throws.
                await credit.SetTafsilGuidAsync(IsCreditTafsilAffective.Value ? CreditTafsilGuid : null, tranName, token);


                await sanad.AddToListSanadAsync(credit, system, token);

                return sanad;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }




        /// <summary>
        /// Passes straight through to the repository, which supplies the next operation ordinal for
        /// this cheque.
        /// </summary>
        public static Task<short> GetNextOrdinalAsync(string contextGuid, Guid chequeGuid, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation.GetNextOrdinalAsync(chequeGuid, token, tranName);

        }



        /// <summary>
        /// All work is synchronous, and the result is wrapped with Task.FromResult. Any exception,
        /// including the InvalidOperationExceptions thrown below, is caught and returned as an
        /// error instead of propagating.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, bool isDeleteAction, string tranName)
        {
            var returned = new ReturnedSaveFuncInfo();
            try
            {
                // .Value throws when OldState is null, and that becomes an error result through
                // the catch block.
                var oldState = OldState.Value;
                // Account guids are required only when the cache source is NPTakavor and the
                // system is not NPTakavor. A tafsil guid is required only when its matching
                // affective flag is true.
                if (ClsCache.GetCache(ContextGuid).Source == ENSource.NPTakavor && system != EnSystem.NPTakavor)
                {
                    if (IsDebitTafsilAffective == true && (DebitTafsilGuid ?? Guid.Empty) == Guid.Empty)
                    {
                        throw new InvalidOperationException($"NewState({NewState}) debitTafsilGuid is null or empty!");
                    }
                    if (DebitMoeinGuid == Guid.Empty)
                    {
                        throw new InvalidOperationException($"NewState({NewState}) DebitMoeinGuid is empty!");
                    }

                    if (IsCreditTafsilAffective == true && (CreditTafsilGuid ?? Guid.Empty) == Guid.Empty)
                    {
                        throw new InvalidOperationException($"NewState({NewState}) CreditTafsilGuid is null or empty!");
                    }
                    if (CreditMoeinGuid == Guid.Empty)
                    {
                        throw new InvalidOperationException($"NewState({NewState}) CreditMoeinGuid is empty!");
                    }

                }



                // Each case returns early without error when the transition is allowed, and
                // otherwise adds the same error message. NewState values not listed in the switch
                // pass with no check.
                switch (NewState)
                {
                    case ENUMCheck.bargashti:
                        // bargashti is allowed only from kharjshode, OdatKharjShode or
                        // vagozarshode.
                        if (oldState == ENUMCheck.kharjshode || oldState == ENUMCheck.OdatKharjShode || oldState == ENUMCheck.vagozarshode)
                            return Task.FromResult(returned);
                        returned.AddError($"وضعیت قبلی :{oldState.GetDisplay()} \r\nوضعیت جدید :{NewState.GetDisplay()} \r\nایجاد حالت خطا در عملیات چک اشخاص");
                        break;
                    case ENUMCheck.vagozarshode:
                        // vagozarshode is allowed from bargashti, OdatKharjShode or vosolshode.
                        if (oldState == ENUMCheck.bargashti || oldState == ENUMCheck.OdatKharjShode || oldState == ENUMCheck.vosolshode)
                            return Task.FromResult(returned);
                        returned.AddError($"وضعیت قبلی :{oldState.GetDisplay()} \r\nوضعیت جدید :{NewState.GetDisplay()} \r\nایجاد حالت خطا در عملیات چک اشخاص");
                        break;
                    case ENUMCheck.kharjshode:
                    case ENUMCheck.naghdshode:
                        // kharjshode and naghdshode are allowed only from OdatKharjShode or
                        // bargashti. For example, OldState vagozarshode with NewState kharjshode
                        // adds an error.
                        if (oldState == ENUMCheck.OdatKharjShode || oldState == ENUMCheck.bargashti)
                            return Task.FromResult(returned);
                        returned.AddError($"وضعیت قبلی :{oldState.GetDisplay()} \r\nوضعیت جدید :{NewState.GetDisplay()} \r\nایجاد حالت خطا در عملیات چک اشخاص");
                        break;
                    case ENUMCheck.vosolshode:
                        // vosolshode is allowed only directly after vagozarshode.
                        if (oldState == ENUMCheck.vagozarshode)
                            return Task.FromResult(returned);
                        returned.AddError($"وضعیت قبلی :{oldState.GetDisplay()} \r\nوضعیت جدید :{NewState.GetDisplay()} \r\nایجاد حالت خطا در عملیات چک اشخاص");
                        break;
                    // These target states are accepted from any previous state.
                    case ENUMCheck.OdatKharjShode:
                    case ENUMCheck.batelshode:
                    case ENUMCheck.Papas:
                    case ENUMCheck.PardakhtBeFarad: break;


                }

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                returned.AddReturnedValue(ex);
            }

            return Task.FromResult(returned);
        }

        /// <summary>
        /// این متد هنگام واگذار کردن
        /// </summary>
        /// <param name="contextGuid"></param>
        /// <param name="config"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> VagozarKardanAsync(string contextGuid, ChequeMOperationConfig config,
            CancellationToken token = default(CancellationToken), string tranName = "")
        {
            // Builds a vagozarshode operation from config, saves it, and returns the voucher
            // produced by the save in res.value. A transaction is opened only when the caller
            // passes no tranName.
            var res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();

            // With no transaction name, a new guid is used as the name. The flag is set only after
            // the begin call returns, so an exception while beginning the transaction skips the
            // close in finally.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            bool transactionHasBeenCreated = false;

            try
            {
                // When config leaves these unset, the defaults are ordinal 1 and previous state
                // OdatKharjShode.
                int ordinal = config.Ordinal ?? 1;
                var oldState = config.OldState ?? ENUMCheck.OdatKharjShode;
                // Only SolmeVo gets an automatic cashier. For other systems, a null CashierGuid
                // throws at CashierGuid.Value when the operation is built, and that is returned as
                // an error.
                if (config.CashierGuid is null && config.System == EnSystem.SolmeVo)
                {
                    config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);
                }

                if (autoTran)
                {
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid)
                        .AccDatabaseManager.BeginTransactionAsync(tranName, 60000));
                    transactionHasBeenCreated = true;
                }

                // The last operation is consulted only when config gives no OldState, and it is
                // ignored for Accounting. For example, a last operation with Ordinal 3 and
                // NewState vosolshode gives ordinal 4 and oldState vosolshode.
                if (config.OldState == null)
                {
                    var lastOperation = await GetLastOperationAsync(contextGuid, config.ChequeGuid, config.Guid, null, token, tranName);

                    if (lastOperation != null && config.System != EnSystem.Accounting)
                    {
                        ordinal = lastOperation.Ordinal + 1;
                        oldState = lastOperation.NewState;
                    }
                }

                // A negative voucher number, or any number under Accounting, is reset to 0.
                if (config.SanadNo < 0 || config.System == EnSystem.Accounting)
                {
                    config.SanadNo = 0;
                }


                var receptionCheque = await ReceptionCheckBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName);
                var setting = await LocalSettingBusiness.GetSettingAsync(contextGuid, token);
                // The credit tafsil is the cheque's DebitTafsilGuid, or the reception default from
                // settings when the cheque or that field is missing. The two affective flags make
                // GenerateSanadAsync give a tafsil to the credit row only.
                var chequeM = new ChequeMOperationBusiness(contextGuid)
                {
                    Avale2re_Transfer = config.IsAvalDoreTransfered,
                    CashierGuid = config.CashierGuid.Value,
                    DateM = config.DateM,
                    ContextGuid = contextGuid,
                    CreditMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein29976,//تنزیل مدت دار
                    CreditTafsilGuid = receptionCheque?.DebitTafsilGuid ?? setting.CodeSetting.CheckMCoding.Debit_TafsilGuid_Reception,//هزینه دریافت بانکي
                    DateSabt = config.DateM,
                    DebitMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein29978,//تنزیل مدت دار شخصي
                    DebitTafsilGuid = config.DebitTafsilGuid,
                    Guid = config.Guid ?? Guid.NewGuid(),
                    GuidCheque = config.ChequeGuid,
                    IsCreditTafsilAffective = true,
                    IsDebitTafsilAffective = false,
                    Modified = DateTime.Now,
                    NewState = ENUMCheck.vagozarshode,
                    OldState = oldState,
                    Ordinal = (short)ordinal,
                    SanadNO = config.SanadNo,
                    SanadSt = SanadSt.Temp,
                    Status = true,
                    IsSanadAffective = config.IsSanadAffective,
                    StatusId = config.SanadStatusId,
                    SanadDesc = config.SanadDesc


                };
                // This is the same description pattern as GenerateSanadAsync, with the
                // vagozarshode label built in.
                if (string.IsNullOrEmpty(chequeM.SanadDesc))
                    chequeM.SanadDesc = "واگذار کردن چک (" + receptionCheque?.Number + ") " + receptionCheque?.BankName + " سررسید " + receptionCheque?.DateSh;
                // The save's value is the voucher. On error the early return still runs the
                // finally block, which closes any transaction this call opened.
                var saveRes = await chequeM.SaveAsync(config.System, true, token, true, 10, tranName);

                res.AddReturnedValue(saveRes);
                if (res.HasError) return res;
                var sanad = saveRes.value;
                res.value = sanad;

                // When this call opened the transaction, the save is committed or rolled back
                // here, before the view update. If the steps after this fail, the saved operation
                // is kept, and the finally block only closes the transaction.
                if (autoTran)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, false, "VagozarKardanAsync"));

                var forceUpdateConfig = new ViewChequeMForceUpdateConfig()
                {
                    ChequeGuid = config.ChequeGuid,
                    Status = ENUMCheck.vagozarshode
                };
                // After vosolshode the cheque's place is the credit tafsil's name; in every other
                // case it is the name of config's debit tafsil. The name is empty when the tafsil
                // is not found, and the date is the operation date in both branches.
                if (oldState == ENUMCheck.vosolshode)
                {
                    forceUpdateConfig.Place = (await TafsilBusiness.GetAsync(contextGuid, EnSystem.Undefined, chequeM.CreditTafsilGuid ?? Guid.Empty, tranName, token, "VagozarKardanAsync"))?.Name ?? "";
                    forceUpdateConfig.DateToPlace = chequeM.DateM;
                }
                else
                {
                    forceUpdateConfig.Place = (await TafsilBusiness.GetAsync(contextGuid, EnSystem.Undefined, config.DebitTafsilGuid ?? Guid.Empty, tranName, token, "VagozarKardanAsync"))?.Name ?? "";
                    forceUpdateConfig.DateToPlace = chequeM.DateM;
                }

                res.AddReturnedValue(await ClsCache.GetCache(contextGuid)
                    .CacheRepository.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(forceUpdateConfig, token, tranName));

                // The voucher number is written back to the operation only when nothing has failed
                // and the operation affects a voucher.
                if (res.HasError || !chequeM.IsSanadAffective) return res;
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation
                        .SetSanadNoAsync(chequeM.Guid, await sanad.GetSanadNoAsync(token, tranName), token, tranName));

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                // This runs after every path, including the early returns, so a transaction opened
                // here is always handed to TransactionDestiny with the final HasError.
                if (autoTran & transactionHasBeenCreated)
                {
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true, "VagozarKardanAsync"));
                }
            }


            return res;
        }
    }
}
