/*
 * Moves a cancelled personal cheque back to the payable state and records the accounting for it,
 * all within one transaction. The method reads the cheque's last operation to get the next ordinal
 * and the previous state, then loads the payable cheque. It branches on whether the cheque was
 * first a received cheque (Aval2re) and on the cache source. With a Public source it saves a sanad
 * directly and returns early. Otherwise it saves a new operation row with debit accounts, forces
 * the cheque's status, writes the sanad number back to the row and marks the matching cheque-book
 * leaf. A transaction it opened itself is ended in the finally block, with the error flag passed
 * along.
 */
#nullable disable
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.DefaultsCoding;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.Filters.Configs;
using EntityCache;
using System.Numerics;
using System.Text.Json.Serialization;
using EntityCache.Business.Accounting.Sanad;
using Serilog;
// ReSharper disable FormatStringProblem

namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeShOperationBusiness : IChequeShOperation
    {
        
        /// <summary>
        /// ابطال به تبدیل به پرداختنی
        /// </summary>
        /// <param name="contextGuid"></param>
        /// <param name="config"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> EbtalToPardakhtaniAsync(string contextGuid,
            ChequeShOperationConfig config, CancellationToken token = default, string tranName="")
        {
            // Every step's result is merged into this object, so each HasError check below
            // reflects all earlier steps together.
            ReturnedSaveFuncInfoWithValue<SanadBusiness> returnValue = new ();
            // An empty tranName means this method owns the transaction. A name from the caller
            // means the work joins the caller's transaction and the caller ends it.
            bool tranNameMaker = string.IsNullOrEmpty(tranName);
            if (tranNameMaker)  
                tranName = Guid.NewGuid().ToString();
            // Set only once the begin step has been passed. If an exception happens before that,
            // the finally block does not try to end a transaction.
            bool saveTransaction = false;
            try
            {
                try
                {
                    PardakhtCheckShBusiness pardakhtCheque;
                    // These defaults apply when the cheque has no earlier operation: ordinal 1 and
                    // old state Ebtal.
                    short ordinal = 1;
                    ENCheckSHStatus oldState = ENCheckSHStatus.Ebtal;
                    var tmpSource = ClsCache.GetCache(contextGuid).Source;
                    if (tranNameMaker)
                    {
                        returnValue.AddReturnedValue(
                            await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                    }
                    saveTransaction = true;
                    // If the last operation has ordinal 3 and state X, the new row gets ordinal 4
                    // and OldState X.
                    var lastOp = await GetLastOperationAsync(contextGuid, config.ChequeGuid, null, token, tranName);
                    if (lastOp != null)
                    {
                        ordinal = (short) (lastOp.Ordinal + 1);
                        oldState = lastOp.NewState;
                    }
                    // Only for the Parkade system is a missing cashier filled with the current
                    // one. The initializer below reads CashierGuid.Value, so a null that remains
                    // there raises an exception, which the catch turns into an error result.
                    if (config.CashierGuid == null &&
                        config.System == EnSystem.Parkade)
                        config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);

                    // A negative sanad number, or any number under the Parking system, is stored
                    // as 0.
                    if (config.SanadNo < 0 || config.System == EnSystem.Parking)
                        config.SanadNo = 0;
                    pardakhtCheque = await PardakhtCheckShBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName);
                    
                    ChequeShOperationBusiness bus = new(contextGuid)
                    {
                        CashierGuid = config.CashierGuid.Value,
                        ChequeGuid = config.ChequeGuid,
                        SanadNo = config.SanadNo,
                        Guid = config.Guid ?? Guid.NewGuid(),
                        ContextGuid = contextGuid,
                        DateM = config.DateM,
                        Modified = DateTime.Now,
                        NewState = ENCheckSHStatus.PardakhtShode, 
                        OldState = oldState,
                        Ordinal = ordinal,
                        SanadSt = SanadSt.Registered,
                        Status = true,
                        CreditMoeinGuid = pardakhtCheque.CreditMoeinGuid,
                        CreditTafsilGuid = pardakhtCheque.CreditTafsilGuid,
                        SanadDescription = config.SanadDesc,
                        StatusId = config.SanadStatusId
                    };
                    // When the config gives no description, one is built from the cheque number,
                    // bank name and due date.
                    if (string.IsNullOrEmpty(bus.SanadDescription))
                        bus.SanadDescription = $"تبدیل چک شخصی ابطال شده به پرداختنی ({pardakhtCheque.Number}) {pardakhtCheque.BankName} سررسید {pardakhtCheque.DateSarresidSh}";
                    //در صورتی که کاربر قبلا سند چک دریافتنی صادر کرده باشد باید در پرداختنی آن جایگزین گردد
                    if (pardakhtCheque.Aval2re)
                    {
                        // With a Public source, the received-cheque sanad is issued again under a
                        // fresh sanad number and the method returns. No operation row is saved and
                        // the cheque book is not touched, but the finally block still runs.
                        if (tmpSource == ENSource.Public)
                        {
                            returnValue.AddReturnedValue(
                                await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckShRepository.ForceUpdateChecqueStatusAsync(config.ChequeGuid,
                                    ENCheckSHStatus.PardakhtShode,
                                    token, tranName));
                            // If the forced status update fails, the sanad is not generated.
                            if (returnValue.HasError)
                                return returnValue;
                            var sanadM = await SanadBusiness.NextIdAsync(contextGuid, token, tranName);
                            pardakhtCheque.SanadNo = sanadM;
                            var sanad = await pardakhtCheque.GenerateSanadA2reAsync(config.System, token, tranName);
                            var sanadCoverWithBlocks = await sanad.GetSanadCoverListAsync(config.System);
                            returnValue.AddReturnedValue(
                                await sanad.SaveAsync(config.System, token, true, tranName, sanadCoverWithBlocks, true,
                                    new[] { new Tuple<Document, Guid>(Document.SanadCheqValidityDelay, sanad.Guid) }));
                            return returnValue;
                        }
                        else
                        {
                            // With any other source, the debit side of the new operation uses the
                            // accounts the cheque had when it was received.
                            bus.DebitMoeinGuid = pardakhtCheque.DebitA2reMoeinGuid;
                            bus.DebitTafsilGuid = pardakhtCheque.DebitA2reTafsiGuid;
                        }
                    }
                    else
                    {
                        //اضافه کردن چک به سند
                        
                            //sanad create
                             var sanadMaster = await PardakhtBusiness.GetAsync(contextGuid, pardakhtCheque.MasterGuid.Value, true,
                                token, tranName);

                             // With a Public source, the cheque is put back on its payment master.
                             // If it is already in the master's cheque list, only its status
                             // changes. If it is not, its status is set and it is added to the
                             // detail list, and a master with no detail lines has its sanad number
                             // reset to 0 first. The method then returns without an operation row.
                             if (tmpSource == ENSource.Public)
                             {
                                 var chkSH = sanadMaster?.CheckSh?.FirstOrDefault(t => t.Guid == pardakhtCheque.Guid);
                                 if (chkSH != null)
                                     chkSH.Status = ENCheckSHStatus.PardakhtShode;
                                 else
                                 {
                                     pardakhtCheque.Status = ENCheckSHStatus.PardakhtShode;
                                     if (sanadMaster?.DetailList?.Any() != true)
                                         sanadMaster.SanadNo = 0;
                                     sanadMaster?.AddToDetList(pardakhtCheque, config.System, token);
                                 }
                                 returnValue.AddReturnedValue(
                                     await sanadMaster.SaveAsync(config.System, false, Priority.High,
                                         token: token, tranName: tranName));
                                 return returnValue;
                             }
                             else
                             {
                                 // If no master is found, the debit falls back to the default
                                 // CLSMoein9 account and the tafsil is null.
                                 bus.DebitMoeinGuid = sanadMaster?.MoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein9;
                                 bus.DebitTafsilGuid = sanadMaster?.TafsilGuid;
                             }
                    }
                    //تبدیل چک شخصی ابطال شده به پرداختنی

                    if (bus.CreditMoeinGuid == Guid.Empty)
                        bus.CreditMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein9;
                    // This save must come before the steps below, because they use its value and
                    // the row's Guid.
                    var busSave = await bus.SaveAsync(config.System, true, token: token, tranName: tranName);
                    returnValue.AddReturnedValue(busSave);
                    if (returnValue.HasError)
                        return returnValue;
                    // The result value is set only after the save reports no error.
                    returnValue.value = busSave.value;
                    returnValue.AddReturnedValue(
                        await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckShRepository.ForceUpdateChecqueStatusAsync(config.ChequeGuid,
                            ENCheckSHStatus.PardakhtShode,
                            token, tranName));
                    if (returnValue.HasError)
                        return returnValue;
                    // The sanad number is read from the saved sanad and then stored on the
                    // operation row identified by bus.Guid.
                    returnValue.AddReturnedValue(
                        await ClsCache.GetCache(contextGuid).CacheRepository.ChequeShOperation.SetSanadNoAsync(
                            bus.Guid, await busSave.value.GetSanadNoAsync(token, tranName), token, tranName));
                    if (returnValue.HasError)
                        return returnValue;
                    // The cheque book is found by cheque number and the bank's tafsil Guid.
                    var chequeBook = await ChequeBookBusiness.GetAsync(contextGuid, pardakhtCheque.Number,
                        pardakhtCheque.BankTafsilGuid, token, tranName);
                    // The cheque-book leaf for this number and bank is marked issued, since the
                    // cheque is payable again. Nothing is done when no cheque book matches.
                    if (chequeBook != null)
                    {
                        chequeBook.IsSaderShode = true;
                        returnValue.AddReturnedValue(await chequeBook.SaveAsync(token, tranName: tranName));
                    }
                }
                catch (Exception e)
                {
                    // The exception is logged and added to the result instead of being thrown
                    // again. The caller sees it as HasError, and the finally block passes that
                    // flag on when it ends the transaction.
                    Log.Error(e, "");
                    returnValue.AddReturnedValue(e, "", "EbtalToPardakhtaniAsync");
                }
            }
            finally
            {
                // The transaction is ended here only if this method began it and the begin step
                // was reached. A transaction owned by the caller is left open.
                if (saveTransaction && tranNameMaker)
                    returnValue.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, returnValue.HasError, true));
            }
            // The early returns inside the try also pass through the finally block, so a
            // transaction this method opened is ended on every path.
            return returnValue;
        }
    }
}
