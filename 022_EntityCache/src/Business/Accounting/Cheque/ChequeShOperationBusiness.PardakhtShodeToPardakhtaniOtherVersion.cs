/*
 * Records a status change on a personal cheque as a new ChequeShOperationBusiness row and returns
 * the SanadBusiness that saving it produces. Each of the three methods runs the same sequence:
 * open a transaction unless the caller passed one, read the cheque's last operation to get the
 * next ordinal, normalise the config, load the cheque data, choose the debit and credit accounts,
 * save, force the cheque's status in the view repository, and copy the resulting sanad number back
 * onto the operation row. Failures are gathered in the returned result rather than thrown, and
 * that result decides how the transaction ends in the finally block.
 */
using EntityCache.Core.Repository.Accounting.Cheque;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.Filters.Configs;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeShOperationBusiness:
        IChequeShOperation,
        IHasGuid,
        IHasModified,
        IHasStatus,
        IHasJustGuid,
        IHasContext,
        ISyncFromClient2Server<ChequeShOperationBusiness>,
        IDeliverableEntity,
        IEditableDelivery
    {
        /// <summary> 
        /// تبدیل چک پرداخت شده شخصی به پرداختنی
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> PardakhtShodeToPardakhtaniAsync(string contextGuid,
            ChequeShOperationConfig config,
            CancellationToken token = default,
            string tranName = "")
        {
            var res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            // An empty tranName means this method owns the transaction, so it makes a fresh GUID
            // name, begins the transaction itself and finishes it in finally. A non-empty name
            // joins the caller's transaction, which the caller must end.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var transactionHasBeenCreated = false;
            try
            {
                // These defaults hold only for a cheque with no earlier operation. Otherwise the
                // ordinal continues the sequence and the old state is the previous operation's new
                // state.
                var ordinal = 1;
                var oldState = ENCheckSHStatus.PardakhtShodeShakhsi;

                if (autoTran)
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.Add);
                // The flag is set only after BeginTransactionAsync returns, so if that call
                // throws, finally does not try to end a transaction that was never opened.
                transactionHasBeenCreated = true;

                var lastOpr = await GetLastOperationAsync(contextGuid, config.ChequeGuid, token: token, tranName: tranName);
                if (lastOpr != null)
                {
                    // Example: if the last operation has Ordinal 3, this operation gets 4, which
                    // is later cast to short.
                    ordinal = lastOpr.Ordinal + 1;
                    oldState = lastOpr.NewState;
                }

                // Only AccDoc fills in the current cashier. For any other system the caller must
                // supply CashierGuid, or the .Value read below throws and the catch turns that
                // into an error result.
                if (!config.CashierGuid.HasValue
                    && config.System == EnSystem.AccDoc)
                    config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);

                // Example: SanadNo -5 becomes 0, and under EnSystem.Check any number becomes 0.
                if (config.SanadNo < 0 || config.System == EnSystem.Check)
                    config.SanadNo = 0;

                var pardakhtChk = await PardakhtCheckShBusiness.GetAsync(contextGuid, config.ChequeGuid, token: token, tranName: tranName);

                var op = new ChequeShOperationBusiness(contextGuid)
                {
                    CashierGuid = config.CashierGuid.Value,
                    ChequeGuid = config.ChequeGuid,
                    SanadNo = config.SanadNo,
                    Guid = Guid.NewGuid(),
                    ContextGuid = contextGuid,
                    DateM = config.DateM,
                    Modified = DateTime.Now,
                    NewState = ENCheckSHStatus.PardakhtaniNashode,
                    OldState = oldState,
                    Ordinal = (short)ordinal,
                    SanadSt = SanadSt.MovafagheyatAmiz,
                    Status = true,
                    CreditMoeinGuid = pardakhtChk.CreditMoeinGuid,
                    CreditTafsilGuid = pardakhtChk.CreditTafsilGuid,
                    DebitMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein4,
                    DebitTafsilGuid = pardakhtChk.BankTafsilGuid,
                    SanadDescription = config.SanadDesc,
                    StatusId = config.SanadStatusId,
                    Price = pardakhtChk.Price,
                };

                // A caller-supplied description wins. The generated one is built from the cheque's
                // number, bank name and due date.
                if (string.IsNullOrEmpty(op.SanadDescription))
                    op.SanadDescription = $"تبدیل چک شخصی پرداخت شده به پرداختنی ({pardakhtChk.Number}) {pardakhtChk.BankName} سررسید {pardakhtChk.DateSarresidSh}";
                // An empty credit account falls back to CLSMoein9, so the saved operation always
                // has a non-empty credit moein.
                if (op.CreditMoeinGuid == Guid.Empty)
                    op.CreditMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein9;
                // An empty GUID in the debit tafsil is stored as null, meaning no tafsil, rather
                // than as an all-zero reference.
                if (op.DebitTafsilGuid.HasValue && op.DebitTafsilGuid == Guid.Empty)
                    op.DebitTafsilGuid = null;
                // SaveAsync writes the operation and returns the SanadBusiness in value. An error
                // here stops the method before the cheque status changes.
                var funcRes = await op.SaveAsync(config.System, true, token, tranName: tranName);
                res.AddReturnedValue(funcRes);
                if (res.HasError)
                    return res;
                var sanad = funcRes.value;
                res.value = sanad;
                //Set new record fo exting record for cheque in cheque table
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckShRepository.ForceUpdateChecqueStatusAsync(config.ChequeGuid, ENCheckSHStatus.PardakhtaniNashode, token, tranName));
                if (res.HasError)
                    return res;

                // The sanad number is known only after the save, so it is read from the sanad and
                // written onto the operation row as a final step.
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeShOperation.SetSanadNoAsync(op.Guid, await sanad.GetSanadNoAsync(token, tranName), token, tranName));
            }
            catch (Exception ex)
            {
                // The exception is logged with an empty message and added to res, which sets
                // HasError for the finally block.
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                // res.HasError is passed along, so any error recorded in any step shapes how the
                // owned transaction is closed.
                if (autoTran && transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true));
            }

            return res;
        }

        /// <summary> 
        /// تبدیل چک برگشتی به پرداختنی
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> BargashtiToPardakhtaniAsync(string contextGuid,
            ChequeShOperationConfig config,
            CancellationToken token = default,
            string tranName = "")
        {
            var res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var transactionHasBeenCreated = false;
            try
            {
                var ordinal = 1;
                // Without an earlier operation, the old state defaults to the personal-bounced
                // state.
                var oldState = ENCheckSHStatus.BargashtShodeShakhsi;

                if (autoTran)
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.Add);
                transactionHasBeenCreated = true;

                var lastOpr = await GetLastOperationAsync(contextGuid, config.ChequeGuid, token: token, tranName: tranName);
                if (lastOpr != null)
                {
                    ordinal = lastOpr.Ordinal + 1;
                    oldState = lastOpr.NewState;
                }

                if (!config.CashierGuid.HasValue
                    && config.System == EnSystem.AccDoc)
                    config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);

                if (config.SanadNo < 0 || config.System == EnSystem.Check)
                    config.SanadNo = 0;

                // The same payment-cheque record supplies the credit accounts, description fields
                // and price, as in the paid-cheque conversion.
                var pardakhtChk = await PardakhtCheckShBusiness.GetAsync(contextGuid, config.ChequeGuid, token: token, tranName: tranName);

                var op = new ChequeShOperationBusiness(contextGuid)
                {
                    CashierGuid = config.CashierGuid.Value,
                    ChequeGuid = config.ChequeGuid,
                    SanadNo = config.SanadNo,
                    Guid = Guid.NewGuid(),
                    ContextGuid = contextGuid,
                    DateM = config.DateM,
                    Modified = DateTime.Now,
                    NewState = ENCheckSHStatus.PardakhtaniNashode,
                    OldState = oldState,
                    Ordinal = (short)ordinal,
                    SanadSt = SanadSt.MovafagheyatAmiz,
                    Status = true,
                    CreditMoeinGuid = pardakhtChk.CreditMoeinGuid,
                    CreditTafsilGuid = pardakhtChk.CreditTafsilGuid,
                    SanadDescription = config.SanadDesc,
                    StatusId = config.SanadStatusId,
                    Price = pardakhtChk.Price,
                };

                if (string.IsNullOrEmpty(op.SanadDescription))
                    op.SanadDescription = $"تبدیل چک شخصی برگشت شده به پرداختنی ({pardakhtChk.Number}) {pardakhtChk.BankName} سررسید {pardakhtChk.DateSarresidSh}";

                // With Aval2re the accounts come from the cheque itself. Otherwise the debit side
                // comes from the parent payment record.
                if (pardakhtChk.Aval2re)
                {
                    // These debit values are kept only in the non-IsEnteghali case, because the
                    // IsEnteghali branch overwrites both.
                    op.DebitMoeinGuid = pardakhtChk.CreditMoeinGuid;
                    op.DebitTafsilGuid = pardakhtChk.CreditTafsilGuid;
                    if (pardakhtChk.IsEnteghali)
                    {
                        // In the IsEnteghali case the credit stays on the cheque's own credit
                        // accounts and the debit moves to the A2re accounts. A null A2re_MoeinGuid
                        // makes .Value throw, which is reported through the catch.
                        op.CreditMoeinGuid = pardakhtChk.CreditMoeinGuid;
                        op.CreditTafsilGuid = pardakhtChk.CreditTafsilGuid;

                        op.DebitMoeinGuid = pardakhtChk.A2re_MoeinGuid.Value;
                        op.DebitTafsilGuid = pardakhtChk.A2re_TafsilGuid;
                    }
                    else
                    {
                        // In the other case the cheque's credit accounts become the debit side and
                        // the DebitA2re accounts become the credit side. DebitA2reMoeinGuid must
                        // be set, or .Value throws.
                        op.CreditMoeinGuid = pardakhtChk.DebitA2reMoeinGuid.Value;
                        op.CreditTafsilGuid = pardakhtChk.DebitA2reTafsiGuid;
                    }

                }
                else
                {
                    // MasterGuid must have a value. If no payment record is found, the debit falls
                    // back to CLSMoein9 with no tafsil.
                    var pardakhtSpc = await PardakhtBusiness.GetAsync(contextGuid, pardakhtChk.MasterGuid.Value, true, token: token, tranName: tranName);
                    op.DebitMoeinGuid = pardakhtSpc?.MoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein9;
                    op.DebitTafsilGuid = pardakhtSpc?.TafsilGuid;

                }
                // This check runs after both branches, so an empty credit moein from any source is
                // replaced.
                if (op.CreditMoeinGuid == Guid.Empty)
                    op.CreditMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein9;
                var funcRes = await op.SaveAsync(config.System, true, token, tranName: tranName);
                res.AddReturnedValue(funcRes);
                if (res.HasError)
                    return res;
                var sanad = funcRes.value;
                res.value = sanad;
                //Set new record fo exting record for cheque in cheque table
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckShRepository.ForceUpdateChecqueStatusAsync(config.ChequeGuid, ENCheckSHStatus.PardakhtaniNashode, token, tranName));
                if (res.HasError)
                    return res;

                // Copies the new sanad number onto the operation row after the save and the status
                // update have both succeeded.
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeShOperation.SetSanadNoAsync(op.Guid, await sanad.GetSanadNoAsync(token, tranName), token, tranName));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex,"");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true));
            }

            return res;
        }

        /// <summary> 
        /// برگشت چک ملی از انتظام
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> OdatEntezamiAsync(string contextGuid,
            ChequeShOperationConfig config,
            CancellationToken token = default,
            string tranName = "")
        {
            var res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var transactionHasBeenCreated = false;
            try
            {
                // Only the ordinal is taken from the last operation. The old state is always fixed
                // to EntezamiShakhsi below, whatever the previous operation recorded.
                var ordinal = 1;

                // The source is read once here and decides at the end whether the cheque book is
                // also updated.
                var source = ClsCache.GetCache(contextGuid).Source;

                if (autoTran)
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.Add);
                transactionHasBeenCreated = true;

                var lastOpr = await GetLastOperationAsync(contextGuid, config.ChequeGuid, token: token, tranName: tranName);
                if (lastOpr != null)
                    ordinal = lastOpr.Ordinal + 1;

                if (!config.CashierGuid.HasValue
                    && config.System == EnSystem.AccDoc)
                    config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);

                if (config.SanadNo < 0 || config.System == EnSystem.Check)
                    config.SanadNo = 0;

                // Two records are loaded for the same cheque GUID: the entezami payment record
                // supplies the accounts and the payment-cheque record supplies the price and
                // description.
                var cheque = await Business.Accounting.Khazane.Pardakht.PardakhtChequeEntezamiBusiness.GetAsync(contextGuid, config.ChequeGuid, token: token, tranName: tranName);
                var pardakhtCheque = await PardakhtCheckShBusiness.GetAsync(contextGuid, config.ChequeGuid, token: token, tranName: tranName);

                var op = new ChequeShOperationBusiness(contextGuid)
                {
                    CashierGuid = config.CashierGuid.Value,
                    ChequeGuid = config.ChequeGuid,
                    SanadNo = config.SanadNo,
                    Guid = config.Guid ?? Guid.NewGuid(),
                    ContextGuid = contextGuid,
                    DateM = config.DateM,
                    Modified = DateTime.Now,
                    NewState = ENCheckSHStatus.ChequeEnteghaliBargashti,
                    OldState = ENCheckSHStatus.EntezamiShakhsi,
                    Ordinal = (short)ordinal,
                    SanadSt = SanadSt.MovafagheyatAmiz,
                    Status = true,
                    CreditMoeinGuid = cheque?.DebitMoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein29995,
                    CreditTafsilGuid = cheque?.DebitTafsilGuid,
                    SanadDescription = config.SanadDesc,
                    StatusId = config.SanadStatusId,
                    DebitMoeinGuid = cheque?.CreditMoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein_HesabEntezami_Ma,
                    DebitTafsilGuid = cheque?.CreditTafsilGuid,
                    Price = pardakhtCheque.Price,
                };

                // The null-conditional reads let a missing payment-cheque record or bank info
                // leave blanks in the text instead of throwing.
                if (string.IsNullOrEmpty(op.SanadDescription))
                    op.SanadDescription = $"عودت چک انتظامی ({pardakhtCheque?.Number}) {pardakhtCheque?.BankInfo?.Name} سررسید {pardakhtCheque?.DateSarresidSh}";
                var funcRes = await op.SaveAsync(config.System, true, token, tranName: tranName);
                res.AddReturnedValue(funcRes);
                if (res.HasError)
                    return res;
                var sanad = funcRes.value;
                res.value = sanad;
                //Set new record fo exting record for cheque in cheque table
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckShRepository.ForceUpdateChecqueStatusAsync(config.ChequeGuid, ENCheckSHStatus.ChequeEnteghaliBargashti, token, tranName));
                if (res.HasError)
                    return res;

                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeShOperation.SetSanadNoAsync(op.Guid, await sanad.GetSanadNoAsync(token, tranName), token, tranName));
                // Unlike the other two methods, this method checks the sanad-number result,
                // because more writes follow it.
                if (res.HasError)
                    return res;

                // Only the CheckBook_31054 source continues to the cheque book step. Every other
                // source ends here with the voucher already recorded.
                if (source != ENSource.CheckBook_31054)
                    return res;

                // The cheque book entry is found by the cheque's number and its bank tafsil.
                var doftar = await ChequeBookBusiness.GetAsync(contextGuid,
                   chequeSerial: pardakhtCheque?.Number,
                   chequeOwnerTafsilGuid: pardakhtCheque.BankTafsilGuid, token: token, tranName: tranName);
                if (doftar != null)
                {
                    // The entry is marked as not issued and saved in the same transaction, so an
                    // error from this save also affects how the owned transaction ends.
                    doftar.IsSaderShode = false;
                    res.AddReturnedValue(await doftar.SaveAsync(token: token, getSanadNoByAccDoc: true, tranName: tranName));
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true));
            }

            return res;
        }
    }
}
