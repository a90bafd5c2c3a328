/*
 * Moves a cheque operation record into the Mojood state from whatever state its cheque last held,
 * and posts the matching accounting entry. Work runs inside one named transaction, either the
 * caller's or one opened here. On the server, cheques flagged Aval2re re-post their receipt sanad,
 * and other cheques are re-saved through their reception master; on other sources a new
 * ChequeMOperationBusiness row is saved and the cheque view's status is forced.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Core.Repository.Accounting.Cheque;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.Exceptions;
using PacketParser.Filters;
using PacketParser.Filters.Configs;
using PacketParser.Settings;
using PacketParser.BusinessLayer;
using Serilog;

namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeMOperationBusiness : IChequeMOperation, ISyncFromClient2Server<ChequeMOperationBusiness>, IEditableDelivery
    {
        #region Async_Overrides

        /// <summary>
        /// Returns the accumulated save state; on the non-server path its value is the sanad
        /// produced by saving the new operation.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> BatelToMojodAsync(string contextGuid, ChequeMOperationConfig config, CancellationToken token, string tranName = "")
        {
            ReturnedSaveFuncInfoWithValue<SanadBusiness> returnVal = new  ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            // An empty tranName means this call owns the transaction: it generates a name, begins
            // the transaction, and settles it in the finally block.
            bool HasTranGen = string.IsNullOrEmpty(tranName);
            if (HasTranGen) tranName = Guid.NewGuid().ToString();
            // Stays false if anything before the assignment below throws, including
            // BeginTransactionAsync, so the finally block only settles a transaction that was
            // begun.
            bool HasStartTran = false;
            try
            {
                // Defaults for a cheque with no earlier operation: ordinal 1 and old state
                // batelshode.
                int newOrdOperation = 1;
                ENUMCheck chequeOperationState = ENUMCheck.batelshode;
                var source = ClsCache.GetCache(contextGuid).Source;
                // CashierGuid must hold a value by the object initializer below, which reads
                // .Value; it is filled here only for the POS system.
                if (!config.CashierGuid.HasValue && config.System == EnSystem.POS)
                    config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);

                if (HasTranGen)
                {
                    returnVal.AddReturnedValue(
                        await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60000),
                        ReturnedState.NoError);
                }
                HasStartTran = true;

                var lastOperation = await GetLastOperationAsync(contextGuid, config.ChequeGuid,
                    config.Guid, null, token, tranName);
                if (lastOperation != null)
                {
                    // Each new operation follows the latest one, so a last ordinal of 3 yields 4,
                    // and that operation's NewState becomes this one's OldState.
                    newOrdOperation = lastOperation.Ordinal + 1;
                    chequeOperationState = lastOperation.NewState;
                }

                var receptionCheque = await ReceptionCheckBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName);

                // The debit side comes from the reception cheque; the credit side is set later,
                // depending on Aval2re and source.
                var one = new ChequeMOperationBusiness(contextGuid)
                {
                    Avale2re_Transfer = null,
                    CashierGuid = config.CashierGuid.Value,
                    DateM = config.DateM,
                    ContextGuid = contextGuid,
                    DateSabt = config.DateM,
                    Guid = config.Guid ?? Guid.NewGuid(),
                    GuidCheque = config.ChequeGuid,
                    IsCreditTafsilAffective = true,
                    IsDebitTafsilAffective = true,
                    Modified = DateTime.Now,
                    NewState = ENUMCheck.Mojood,
                    OldState = chequeOperationState,
                    Ordinal = (short)newOrdOperation,
                    SanadNO = config.SanadNo,
                    SanadSt = SanadSt.Movaghat,
                    Status = true,
                    Description = config.Description,
                    DebitMoeinGuid = receptionCheque.DebitMoeinGuid,
                    DebitTafsilGuid = receptionCheque.DebitTafsilGuid,
                    SanadDesc = config.SanadDesc,
                    StatusId = config.SanadStatusId
                };
                // A caller-supplied SanadDesc wins; otherwise a default is built from the cheque
                // number, bank name and DateSh.
                if (string.IsNullOrEmpty(one.SanadDesc))
                {
                    one.SanadDesc =
                        "تبدیل چک ابطال شده به موجود چک (" + receptionCheque?.Number + ") " + receptionCheque?.BankName +
                        " سررسید " + receptionCheque?.DateSh;
                }

                if (receptionCheque.Aval2re)
                {
                    // On the server this branch returns early, so the operation row `one` is only
                    // used to build the sanad cover list and is not saved itself.
                    if (source == ENSource.Server)
                    {
                        var obj = new ViewChequeMForceUpdateConfig()
                        {
                            ChequeGuid = config.ChequeGuid,
                            Status = ENUMCheck.Mojood
                        };
                        returnVal.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository
                            .IViewCheckMRepository.ForceUpdateChecqueStatusAsync(obj, token, tranName), ReturnedState.NoError);
                        if (returnVal.HasError)
                        {
                            return returnVal;
                        }
                        // Set before GetSanadCoverListAsync so the cover list is built with this
                        // credit account.
                        one.CreditMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein15;
                        // Takes a fresh sanad number before the receipt sanad is generated from
                        // the reception cheque.
                        receptionCheque.SanadNo = await SanadBusiness.NextIdAsync(contextGuid, token, tranName);
                        var sanad = await receptionCheque.GenerateSanadA2reAsync(config.System, token, tranName);
                        var sanadDetCover = await one.GetSanadCoverListAsync(config.System, token, tranName);
                        returnVal.AddReturnedValue(
                                await sanad.SaveAsync(config.System, token, true, true, tranName, sanadDetCover,
                                    new Tuple<Document, Guid>(Document.ReceptionCheque,
                                        receptionCheque.Guid))
                            , ReturnedState.NoError);
                        return returnVal;
                    }

                    // Off the server, the credit side is the reception cheque's Aval2re account;
                    // .Value requires CreditA2reMoeinGuid to be set.
                    one.CreditMoeinGuid = receptionCheque.CreditA2reMoeinGuid.Value;
                    one.CreditTafsilGuid = receptionCheque.CreditA2reTafsilGuid;
                }
                else
                {
                    var reception = await receptionCheque.GetReceptionMasterAsync(config.System, token, tranName);
                    if (source == ENSource.Server)
                    {
                        // Updates the cheque's entry in the master's list if present, otherwise
                        // sets the status on receptionCheque and adds it, so the master save
                        // carries the Mojood state.
                        var currentCheck =
                            reception?.ListCheck?.FirstOrDefault(x => x.Guid == receptionCheque.Guid);
                        if (currentCheck != null)
                            currentCheck.Status = ENUMCheck.Mojood;
                        else
                        {
                            receptionCheque.Status = ENUMCheck.Mojood;
                            reception.AddToDetList(receptionCheque, config.System,
                                token);
                        }
                        returnVal.AddReturnedValue(
                            await reception.SaveAsync(config.System, false, Priority.Low, true,
                                transactionName: tranName, token: token), ReturnedState.NoError);
                        return returnVal;
                    }
                    // Falls back to CLSMoein9 when no reception master is found.
                    one.CreditMoeinGuid = reception?.MoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein9;
                    one.CreditTafsilGuid = reception?.TafsilGuid;
                }

                // Saving the operation returns the sanad it produced, used as the result value and
                // for its number below.
                var returnValTemp = await one.SaveAsync(config.System, true, token, true, 10, tranName);
                returnVal.AddReturnedValue(returnValTemp, ReturnedState.NoError);
                if (returnVal.HasError)
                {
                    return returnVal;
                }

                var newSanad = returnValTemp.value;
                returnVal.value = newSanad;
                
                // Forces the cheque view's status to Mojood only after the operation saved without
                // error.
                var forceUpdateConfig = new ViewChequeMForceUpdateConfig()
                {
                    ChequeGuid = config.ChequeGuid,
                    Status = ENUMCheck.Mojood
                };
                returnVal.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository
                    .ForceUpdateChecqueStatusAsync(forceUpdateConfig, token, tranName), ReturnedState.NoError);
                if (returnVal.HasError)
                {
                    return returnVal;
                }

                // Writes the saved sanad's number back onto the operation record, looked up by
                // one.Guid.
                returnVal.AddReturnedValue(
                    await ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation.SetSanadNoAsync(one.Guid,
                        (await newSanad.GetSanadNoAsync(token, tranName)), token, tranName), ReturnedState.NoError);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // Recording the exception makes HasError true, which the finally block passes on
                // so an owned transaction is settled as failed.
                returnVal.AddReturnedValue(e, "");
            }
            finally
            {
                // A caller-supplied transaction is left for the caller to settle; only a
                // transaction begun here is settled, with HasError deciding its outcome.
                if (HasTranGen && HasStartTran)
                {
                    returnVal.AddReturnedValue(
                        await ClsCache.TransactionDestiny(contextGuid, tranName, returnVal.HasError, true),
                        ReturnedState.NoError);
                }
            }

            return returnVal;
        }

        #endregion
        
    }
}
