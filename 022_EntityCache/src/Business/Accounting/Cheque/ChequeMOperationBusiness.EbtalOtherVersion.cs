/*
 * Moves a received cheque to the ENUMCheck.Abtal state inside one database transaction, and
 * refuses if the cheque already has operations. For office-sourced data it undoes the original
 * receipt instead of recording a new operation: it deletes the Aval2re voucher, adjusts the
 * opening voucher for a transferred cheque, or takes the cheque out of its reception document.
 * Otherwise it builds a ChequeMOperationBusiness whose credit side mirrors the cheque's debit
 * accounts and saves it to get a voucher. It then forces the cheque's status and writes the
 * voucher number onto the operation. Errors are collected in the returned result, and the finally
 * block settles only a transaction this method opened itself.
 */
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Cheque;
using EntityCache.Core.Repository.Accounting.Sanad;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.Filters;
using PacketParser.Filters.Configs;
using PacketParser.Utilities.Encryption;
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeMOperationBusiness : IChequeMOperation, ISyncFromClient2Server<ChequeMOperationBusiness>, IDeliverableEntity, IEditableDelivery
    {
        /// <summary>
        /// An empty tranName makes this method own its transaction; a supplied name joins the
        /// caller's transaction, which is left for the caller to settle. res.value is set only on
        /// the path that saves a new operation; every office path returns with it null.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> EbtalAsync(string contextGuid, ChequeMOperationConfig config, CancellationToken token = default(CancellationToken), string tranName = "", EnSystem system = EnSystem.AccCloud)
        {
            ReturnedSaveFuncInfoWithValue<SanadBusiness> res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            // autoTran records whether the name was generated here, because the finally block must
            // settle only a transaction this call started.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            // This stays false until the begin step has run, so an exit before it, such as
            // refusing over existing operations, never tries to settle a transaction.
            bool transactionHasBeenCreated = false;
            try
            {
                int ordinal = 1;
                ENUMCheck oldState = ENUMCheck.Safte_Nazade;
                var source = ClsCache.GetCache(contextGuid).Source;

                //چک هایی که قبلا آپدیت شده اند و تغییر وضعیت داده اند را چک میکنیم
                var operations = await GetAllAsync(contextGuid, new ChequeMOperationFilter()
                {
                    ChequeGuid = config.ChequeGuid
                }, token);
                // A null or empty result lets the cancel go ahead; one or more existing operations
                // blocks it. This lookup runs before the transaction and without tranName.
                if ((operations?.Count() ?? 0) != 0)
                {
                    if (config.System == EnSystem.AccCloud)
                    {
                        res.AddError("به دلیل وجود عملیات دیگر، شما قادر به ابطال چک جاری نمی باشید \r\nلطفا از منوی لیست عملیات های چک، عملیات های چک را حذف، و سپس اقدام به ابطال چک نمایید");
                        return res;
                    }
                    else
                    {
                        // Other systems get an exception, which the catch below turns into an
                        // error on res.
                        throw new InvalidOperationException($"OperationCount:{operations?.Count() ?? 0} must be unique");
                    }
                }

                if ((config.CashierGuid == null) && config.System == EnSystem.AccCloud)
                {
                    // Only AccCloud falls back to the current cashier; the operation built below
                    // reads CashierGuid.Value.
                    config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);
                }

                if (autoTran)
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));


                transactionHasBeenCreated = true;


                //آخرین وضعیت تغییر
                var last = await GetLastOperationAsync(contextGuid, config.ChequeGuid, config.Guid, null, token, tranName);
                // With no earlier operation the new row is ordinal 1 from Safte_Nazade; if the
                // last one has Ordinal 3 and NewState X, the new row is ordinal 4 with OldState X.
                if (last != null)
                {
                    ordinal = last.Ordinal + 1;
                    oldState = last.NewState;
                }

                var receptionCheque = await ReceptionCheckBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName);
                // The credit side takes the cheque's debit accounts, so the new operation reverses
                // the line that recorded the receipt.
                ChequeMOperationBusiness op = new ChequeMOperationBusiness(contextGuid)
                {
                    Avale2re_Transfer = (bool?)null,
                    CashierGuid = config.CashierGuid.Value,
                    DateM = config.DateM,
                    ContextGuid = contextGuid,
                    CreditMoeinGuid = receptionCheque.DebitMoeinGuid,
                    CreditTafsilGuid = receptionCheque.DebitTafsilGuid,
                    DateSabt = config.DateM,
                    Guid = config.Guid ?? Guid.NewGuid(),
                    GuidCheque = config.ChequeGuid,
                    IsCreditTafsilAffective = false,
                    IsDebitTafsilAffective = true,
                    Modified = DateTime.Now,
                    NewState = ENUMCheck.Abtal,
                    OldState = oldState,
                    Ordinal = (short)ordinal,
                    SanadNO = config.SanadNo,
                    SanadSt = SanadSt.AskedFromServer,
                    Status = true,
                    Description = "",
                    SanadDesc = config.SanadDesc,
                    StatusId = config.SanadStatusId,
                    Price = receptionCheque.Price
                };
                if (string.IsNullOrEmpty(op.SanadDesc))
                {
                    // The fallback description joins the cheque number, bank name and due date; a
                    // null part adds nothing to the string.
                    op.SanadDesc = "ابطال چک (" + receptionCheque?.Number + ") " + receptionCheque?.BankName + " سررسید " + receptionCheque?.DateSh;
                }
                // Aval2re cheques take their counter account from CreditA2re fields rather than
                // from a reception document.
                if (receptionCheque.Aval2re)
                {
                    //اگر این سند از نوع دستی باشد و این چک در دریافت موقت نباشد و چک دریافت از مشتری باشد
                    if (source == ENSource.Office && !receptionCheque.IsEnteghali)
                    {
                        //وضعیت چک را عوض میکنیم
                        var viewChequem = new ViewChequeMForceUpdateConfig()
                        {
                            ChequeGuid = config.ChequeGuid,
                            Status = ENUMCheck.Abtal
                        };

                        // The status is forced to Abtal before the voucher is removed, and any
                        // error stops here before the removal.
                        res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(viewChequem, token, tranName));
                        if (res.HasError)
                            return res;

                        // A null SanadNo looks up voucher 0; if no voucher is found, only the
                        // status change is kept.
                        var sanad = await SanadBusiness.GetAsync(contextGuid, receptionCheque.SanadNo ?? 0, token, tranName);
                        if (sanad != null)
                            res.AddReturnedValue(await sanad.RemoveAsync(config.System, 10, tranName, token, null, new Tuple<Document, Guid>(Document.Aval2re, sanad.Guid)));


                        // This path records no ChequeMOperation row.
                        return res;
                    }
                    else if (source == ENSource.Office && receptionCheque.IsEnteghali)
                    {
                        //چک دریافت انتقالی در سند افتتاحیه
                        var moeinCheque = await MoeinBusiness.GetAsync(contextGuid, receptionCheque.DebitMoeinGuid, tranName, token);
                        // moeinSarmaye is the account that balances the cheque amount in the
                        // opening voucher.
                        var moeinSarmaye = await MoeinBusiness.GetAsync(contextGuid, receptionCheque.CreditA2reMoeinGuid.Value, tranName, token);

                        // Turnover rows for the cheque's account are read and then narrowed to the
                        // two opening-voucher types.
                        var list = await SanadBusiness.GetAllGardeshSanadAsync(contextGuid: contextGuid, hesabLevel: ENHesabLevel.H3, dateStart: null, dateEnd: null, sanadNoStart: 0, sanadNoEnd: 0,
                           moeinCode: moeinCheque.Code, tafsilGuid: null, mahszrGuid: null, docCodeStart: 20, descript: "");
                        //سند افتتاحیه
                        list = list?.Where(q => q.AsType == (short)Document.Entekharie2 || q.AsType == (short)Document.EntekharieMoadi)?.ToList();
                        // Only when exactly one opening voucher matches is anything changed; with
                        // zero or several, res comes back without edits and without an error.
                        if ((list?.Count ?? 0) == 1)
                        {
                            var sanadEftetahiye = await SanadBusiness.GetAsync(contextGuid, list.Single().AsGuid, token, tranName);
                            // Single throws if the cheque account appears zero times or more than
                            // once in that voucher, and the catch records it as an error.
                            var detMani = sanadEftetahiye.ListSanad_Det.Single(q => q.MoeinGuid == moeinCheque.Guid);

                            // The cheque account must be a pure debit that covers the cheque
                            // price, or the method throws before anything is edited.
                            if (detMani.Credit > 0)
                            {
                                throw new InvalidOperationException($"در سند افتتاحیه باید حساب {moeinCheque.Name} بدهکار باشد در صورتیکه به میزان {detMani.Credit:N0} بستانکار است");
                            }
                            if (detMani.Debit < receptionCheque.Price)
                            {
                                throw new InvalidOperationException($"در سند افتتاحیه باید حساب {moeinCheque.Name} میزان مبلغ بدهی ({detMani.Debit:N0}) کمتر از {receptionCheque.Price:N0} می باشد");
                            }

                            // For example, a debit of 1,000 with a 300 cheque leaves 700.
                            detMani.Debit = detMani.Debit - receptionCheque.Price;
                            var detSarmaye = sanadEftetahiye.ListSanad_Det.FirstOrDefault(q => q.MoeinGuid == moeinSarmaye.Guid);
                            // A missing counter row is created with zero debit and added to the
                            // voucher before it is adjusted.
                            if (detSarmaye == null)
                            {
                                detSarmaye = new Sanad_DetBusiness(contextGuid, config.System, sanadEftetahiye.Guid, Document.Entekharie2, sanadEftetahiye.NextOrdinal())
                                {
                                    Debit = 0,
                                    RowDesc = "سند افتتاحیه",
                                    Guid = Guid.NewGuid(),
                                    MasterGuid = sanadEftetahiye.Guid,
                                    Modified = DateTime.Now
                                };
                                await detSarmaye.SetMoeinGuidAsync(moeinSarmaye.Guid, token, tranName);
                                await detSarmaye.SetTafsilGuidAsync(receptionCheque.CreditA2reTafsilGuid, tranName, token);
                                await sanadEftetahiye.AddToListSanadAsync(detSarmaye, config.System, token);
                            }

                            // The counter row absorbs the price: debit 500 with price 200 becomes
                            // debit 300; debit 150 with price 200 becomes credit 50 and debit 0;
                            // debit 0 with existing credit 40 becomes credit 240.
                            if (detSarmaye.Debit > 0 && (detSarmaye.Debit > receptionCheque.Price))
                                detSarmaye.Debit -= receptionCheque.Price;
                            else if (detSarmaye.Debit > 0 && (detSarmaye.Debit <= receptionCheque.Price))
                            {
                                detSarmaye.Credit = receptionCheque.Price - detSarmaye.Debit;
                                detSarmaye.Debit = 0;
                            }
                            else
                                detSarmaye.Credit += receptionCheque.Price;

                            var _sanadCoverList = await sanadEftetahiye.GetSanadCoverListAsync(config.System);
                            // The voucher is saved with its cover list, and the tuple identifies
                            // it as the Entekharie2 document.
                            res.AddReturnedValue(await sanadEftetahiye.SaveAsync(config.System, token, false, true, tranName, _sanadCoverList, new Tuple<Document, Guid>(Document.Entekharie2, sanadEftetahiye.Guid)));
                        }

                        return res;
                    }
                    // For sources other than Office, the operation debits the same A2re accounts
                    // the receipt credited.
                    op.DebitMoeinGuid = receptionCheque.CreditA2reMoeinGuid.Value;
                    op.DebitTafsilGuid = receptionCheque.CreditA2reTafsilGuid;
                }
                else
                {
                    // The cheque's reception document supplies the debit side or is edited
                    // directly.
                    var masterReception = await receptionCheque.GetReceptionMasterAsync(config.System, token, tranName);
                    if (source == ENSource.Office)
                    {
                        //حذف چک از لیست سند دریافت اشتباه
                        masterReception.RemoveFromDetList(receptionCheque);

                        //اگر سند هم مورد تایید نباشد
                        if ((masterReception.Sum == 0) &&
                            (masterReception.SumBank == 0) &&
                            (masterReception.SumNaghd == 0) &&
                            (masterReception.SumCheck == 0) &&
                            (masterReception.SumEnteghal == 0))
                        {
                            res.AddReturnedValue(await masterReception.RemoveAsync(config.System, true, (short)10, token, tranName));
                        }
                        else
                        {
                            //سند هم مورد تایید هست
                            res.AddReturnedValue(await masterReception.SaveAsync(config.System, false, Priority.Normal, true,
                                string.Empty, string.Empty, 60000, false, (short)10, tranName, token));

                        }
                        return res;
                    }
                    else
                    {
                        // A missing reception document falls back to the default CLSMoein9 account
                        // with no tafsil.
                        op.DebitMoeinGuid = masterReception?.MoeinGuid ?? DefaultsCoding.ParentDefaults.MoeinCoding.CLSMoein9;
                        op.DebitTafsilGuid = masterReception?.TafsilGuid;
                    }
                }





                // Saving the operation produces its voucher in returnedObj.value, which becomes
                // the method's result.
                var returnedObj = await op.SaveAsync(config.System, true, token, true, 10, tranName);
                res.AddReturnedValue(returnedObj);
                if (res.HasError)
                    return res;

                //سند جدیدی که برای این سند ساخته شده است
                SanadBusiness sanad = returnedObj.value;
                res.value = sanad;





                // The transaction outcome is settled in the finally block. The status update and
                // the voucher number write below run on the same tranName.
                //وضعیت چک را عوض میکنیم
                var viewChequem = new ViewChequeMForceUpdateConfig()
                {
                    ChequeGuid = config.ChequeGuid,
                    Status = ENUMCheck.Abtal
                };

                // The status is forced only after the operation and its voucher were saved, so a
                // save error leaves the status alone.
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(viewChequem, token, tranName));
                if (res.HasError)
                    return res;




                // The voucher number is read under the same tranName and stored on the new
                // operation row by its Guid.
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation.SetSanadNoAsync(op.Guid, await sanad.GetSanadNoAsync(token, tranName), token, tranName));


            }
            catch (Exception Err)
            {
                // Any exception, including the InvalidOperationException checks above, becomes an
                // error on res instead of leaving the method.
                Serilog.Log.Error(Err, "");
                res.AddReturnedValue(Err);
            }
            finally
            {
                // The finally block also runs for each early return inside try, so a transaction
                // opened here is settled on those paths too, using res.HasError.
                if (autoTran && transactionHasBeenCreated)
                {
                    res.AddReturnedValue(await (ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true)));
                }
            }


            return res;
        }
    }
}
