/*
 * Moves a personal cheque into the Pardakht state and writes the accounting side of that move,
 * inside one database transaction that is opened here only when the caller passes no transaction
 * name. The method reads the cheque's last operation to chain the ordinal and old state, then
 * loads the PardakhtCheckShBusiness row and branches on Aval2re and on the cache source. On a
 * Local source it either regenerates the Aval2re document or re-saves the parent PardakhtBusiness,
 * and returns early. Otherwise it saves a new operation, forces the cheque view status, stamps the
 * resulting sanad number on the operation and clears the cheque book's IsSaderShode flag. Every
 * step feeds one result object, and the first error stops the chain.
 */
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Cache;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using Serilog;
using System;
using System.Data.SqlTypes;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static PacketParser.DefaultsCoding.ENGroupDefault;
using static PacketParser.DefaultsCoding.ENGroupDefault.SanadMaster;
using static PacketParser.DefaultsCoding.TafsiliCoding;
using static PacketParser.DefaultsCoding.TafsiliCoding.CheckShSheetTafsiliCode;
using static PacketParser.DefaultsCoding.ParentDefaults;
using static PacketParser.DefaultsCoding.ParentDefaults.MoeinCoding;
using static PacketParser.DefaultsCoding.TafsiliCoding.CashierTafsiliCode;
using static PacketParser.DefaultsCoding.TafsiliCoding.PardakhtTafsiliCode;

namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeShOperationBusiness : IChequeShOperation, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext, ISyncFromClient2Server<ChequeShOperationBusiness>, IDeliverableEntity, IEditableDelivery
    {
        /// <summary>
        /// The saved SanadBusiness is placed in value only on the non-Local path, and the Local
        /// branches return without setting it. Failures are collected in the result rather than
        /// thrown, because the catch below turns any exception into an error entry.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> EbtalToPardakhtaniAsync(string contextGuid, ConfigPardakht_BySanad config, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<SanadBusiness> res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            // A null or empty tranName means this call owns the transaction. A fresh Guid string
            // names it, and only then is it begun here and settled in finally.
            var tranNotExist = string.IsNullOrEmpty(tranName);
            if (tranNotExist)
            {
                var tranGuid = Guid.NewGuid();
                tranName = tranGuid.ToString();
            }
            // Set once the begin step has run, so finally only settles a transaction this call
            // reached.
            var tranStarted = false;
            try
            {
                try
                {
                    // These are the defaults for a cheque with no earlier operation: ordinal 1 and
                    // old state Unknown.
                    int Ordinal = 1;
                    var oldState = ENCheckSHStatus.Unknown;
                    var source = ClsCache.GetCache(contextGuid).Source;
                    if (tranNotExist)
                        res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.SUCCEED_SQL);
                    tranStarted = true;

                    var ChequeLastOperation = await GetLastOperationAsync(contextGuid, config.ChequeGuid, null, token, tranName);
                    if (ChequeLastOperation != null)
                    {
                        // Each new operation follows the last one, so a last ordinal of 4 gives 5.
                        // Both this addition and the later short cast are checked, so an ordinal
                        // past 32767 throws and is reported through the catch.
                        Ordinal = checked(ChequeLastOperation.Ordinal + 1);
                        oldState = ChequeLastOperation.NewState;
                    }

                    // A missing cashier is filled from the current cashier only for the KasbAndKar
                    // system.
                    if (config.CashierGuid == null && config.System == EnSystem.KasbAndKar)
                    {
                        config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);
                    }

                    // A negative sanad number, or any number when System is Both, is reset to 0
                    // before it is copied into the operation.
                    if (config.SanadNo < 0 || config.System == EnSystem.Both)
                    {
                        config.SanadNo = 0;
                    }

                    var pardakhtCheque = await PardakhtCheckShBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName);

                    // The operation is built before the branch so both paths share it. Its credit
                    // side and price come from the cheque row, and each branch fills the debit
                    // side.
                    ChequeShOperationBusiness newChequeShOp = new ChequeShOperationBusiness(contextGuid)
                    {
                        CashierGuid = (Guid)config.CashierGuid,
                        ChequeGuid = config.ChequeGuid,
                        SanadNo = config.SanadNo,
                        Guid = config.Guid ?? Guid.NewGuid(),
                        ContextGuid = contextGuid,
                        DateM = config.DateM,
                        Modified = DateTime.Now,
                        NewState = ENCheckSHStatus.Pardakht,
                        OldState = oldState,
                        Ordinal = checked((short)Ordinal),
                        SanadSt = SanadSt.Temporary,
                        Status = true,
                        CreditMoeinGuid = pardakhtCheque.CreditMoeinGuid,
                        CreditTafsilGuid = pardakhtCheque.CreditTafsilGuid,
                        SanadDescription = config.SanadDesc,
                        StatusId = config.SanadStatusId,
                        Price = pardakhtCheque.Price
                    };
                    // When the caller gives no description, one is composed from the cheque's
                    // Number, BankName and DateSarresidSh.
                    if (string.IsNullOrEmpty(newChequeShOp.SanadDescription))
                        newChequeShOp.SanadDescription = $"تبدیل چک شخصی ابطال شده به پرداختنی ({pardakhtCheque.Number}) {pardakhtCheque.BankName} سررسید {pardakhtCheque.DateSarresidSh}";

                    // Aval2re cheques take their debit side from the cheque's own DebitA2re fields
                    // instead of from the parent payment.
                    if (pardakhtCheque.Aval2re)
                    {
                        // On a Local source no operation record is saved. The cheque view status
                        // is forced first, and if that succeeds a new sanad number is taken and a
                        // fresh Aval2re document is generated. That document is saved with its
                        // cover list and linked to the cheque as a ChequeSh document.
                        if (source == ENSource.Local)
                        {
                            res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckShRepository.ForceUpdateChecqueStatusAsync(config.ChequeGuid, ENCheckSHStatus.Pardakht, token, tranName), ReturnedState.SUCCEED_SQL);
                            if (res.HasError)
                                return res;
                            var sanad = await SanadBusiness.NextIdAsync(contextGuid, token, tranName);
                            pardakhtCheque.SanadNo = sanad;
                            var sanadA2re = await pardakhtCheque.GenerateSanadA2reAsync(config.System, token, tranName);
                            var list = await sanadA2re.GetSanadCoverListAsync(config.System);
                            res.AddReturnedValue(await sanadA2re.SaveAsync(config.System, token, true, true, tranName, list, Tuple.Create(Document.ChequeSh, pardakhtCheque.Guid)), ReturnedState.SUCCEED_SQL);
                            return res;
                        }
                        newChequeShOp.DebitMoeinGuid = pardakhtCheque.DebitA2reMoeinGuid.Value;
                        newChequeShOp.DebitTafsilGuid = pardakhtCheque.DebitA2reTafsiGuid;
                    }
                    else
                    {
                        // Other cheques belong to the parent PardakhtBusiness found by MasterGuid,
                        // and the cast requires MasterGuid to hold a value.
                        PardakhtBusiness pardakht = await PardakhtBusiness.GetAsync(contextGuid, (Guid)pardakhtCheque.MasterGuid, true, token, tranName);
                        if (source == ENSource.Local)
                        {
                            // If the parent already holds this cheque, only that entry's status
                            // changes. Otherwise the loaded row is marked, a parent without
                            // details gets sanad number 0, and the row is added to the detail
                            // list. The parent save then rebuilds the accounting, and the method
                            // returns.
                            PardakhtCheckShBusiness chequeSh = pardakht?.CheckSh?.FirstOrDefault(CheckSh => CheckSh.Guid == pardakhtCheque.Guid);
                            if (chequeSh != null)
                            {
                                chequeSh.Status = ENCheckSHStatus.Pardakht;
                            }
                            else
                            {
                                pardakhtCheque.Status = ENCheckSHStatus.Pardakht;
                                if (pardakht?.DetailList?.Any() != true)
                                    pardakht.SanadNo = 0;

                                pardakht.AddToDetList(pardakhtCheque, config.System, token);
                            }
                            res.AddReturnedValue(await pardakht.SaveAsync(config.System, false, Priority.DoNot, token, true, 10, tranName), ReturnedState.SUCCEED_SQL);
                            return res;
                        }
                        else
                        {
                            // With no parent found, the debit falls back to CLSMoein9 with a null
                            // tafsil.
                            newChequeShOp.DebitMoeinGuid = pardakht?.MoeinGuid ?? CLSMoein9;
                            newChequeShOp.DebitTafsilGuid = pardakht?.TafsilGuid;
                        }
                    }
                    // A Guid.Empty credit account is replaced with the same CLSMoein9 default.
                    if (newChequeShOp.CreditMoeinGuid == Guid.Empty)
                    {
                        newChequeShOp.CreditMoeinGuid = CLSMoein9;
                    }

                    // Saving the operation yields the SanadBusiness that becomes the method's
                    // value, and each later step runs only if nothing before it failed.
                    var save2 = await newChequeShOp.SaveAsync(config.System, true, token, true, 10, tranName);
                    res.AddReturnedValue(save2, ReturnedState.SUCCEED_SQL);
                    if (res.HasError)
                        return res;

                    res.value = save2.value;

                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckShRepository.ForceUpdateChecqueStatusAsync(config.ChequeGuid, ENCheckSHStatus.Pardakht, token, tranName), ReturnedState.SUCCEED_SQL);
                    if (res.HasError)
                        return res;

                    // The sanad number is read from the saved document and written back onto the
                    // operation record, so the operation points at its document.
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeShOperation.SetSanadNoAsync(newChequeShOp.Guid, await res.value.GetSanadNoAsync(token, tranName), token, tranName), ReturnedState.SUCCEED_SQL);
                    if (res.HasError)
                        return res;

                    // The cheque book is looked up by cheque number and bank tafsil. When it is
                    // found, IsSaderShode is cleared; when it is not, the step is skipped. The
                    // result of this save is not checked before finally runs.
                    var bookBusiness = await ChequeBookBusiness.GetAsync(contextGuid, pardakhtCheque.Number, pardakhtCheque.BankTafsilGuid, token, tranName);

                    if (bookBusiness is not null)
                    {
                        bookBusiness.IsSaderShode = false;
                        res.AddReturnedValue(await bookBusiness.SaveAsync(token, true, 10, tranName), ReturnedState.SUCCEED_SQL);
                    }
                }
                catch (Exception ex)
                {
                    // The exception is logged and added to the result, so finally passes HasError
                    // as true to TransactionDestiny.
                    Log.Error(ex, "");
                    res.AddReturnedValue(ex, "");
                }
            }
            finally
            {
                // Only a transaction begun here is settled, with HasError telling
                // TransactionDestiny the outcome. A transaction named by the caller is left to the
                // caller.
                if (tranNotExist && tranStarted)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true), ReturnedState.SUCCEED_SQL);
            }
            return res;
        }
    }
}
