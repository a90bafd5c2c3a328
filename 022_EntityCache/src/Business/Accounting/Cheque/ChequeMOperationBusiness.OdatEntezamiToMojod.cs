/*
 * Records the step that takes a returned cheque held as security back to the held state. It opens
 * its own transaction unless the caller names one, reads the cheque's last operation to number the
 * new one, and builds an operation row from the security cheque's accounts. It then saves the row
 * with its voucher, forces the cheque view's status and writes the voucher number back onto the
 * row. Exceptions are logged and added to the result rather than thrown, and the finally block
 * commits or rolls back only a transaction this method opened.
 */
using EntityCache.Business.Accounting.Khazane.Reception;
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Filters.Configs;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeMOperationBusiness
    {
        /// <summary>
        /// Takes back the return of a cheque held as security: the reverse of OdatEntezamiAsync. The
        /// cheque moves from emOdatKharjShode back to emEntezamiAz2Da, with the voucher's debit and
        /// credit the other way round from the return's.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> OdatEntezamiToMojodAsync(string contextGuid, ChequeMOperationConfig config, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            var res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            // An empty or null tranName means the method owns the transaction and names it with a
            // fresh Guid; otherwise it joins the caller's transaction and leaves commit or
            // rollback to the caller.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            bool transactionHasBeenCreated = false;
            try
            {
                int ordinal = 1;

                // چون ایجاد سند سبب دسترسی به گاشیری جاری می شود باید گاشیر جاری مشخص شود
                if (!config.CashierGuid.HasValue && config.System == EnSystem.emNoavaary)
                {
                    config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);
                }

                if (autoTran)
                {
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }

                // Set even when autoTran is false, but the finally block also checks autoTran, so
                // only a transaction opened here is ever closed here.
                transactionHasBeenCreated = true;

                // The last operation is read inside the same transaction, so the ordinal follows
                // rows already written. With no earlier operation the ordinal stays 1; a last
                // ordinal of 5 gives 6.
                var oldOperation = await GetLastOperationAsync(contextGuid, config.ChequeGuid, config.Guid, null, token, tranName);

                if (oldOperation != null)
                {
                    ordinal = oldOperation.Ordinal + 1;
                }

                ReceptionCheckBusiness receptionCheque = null;
                var receptionChequeEntezami = await ReceptionChequeEntezamiBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName);
                if (receptionChequeEntezami != null)
                {
                    // The cheque number, bank and due date in the default description come only
                    // from this reception cheque. If no security cheque is found, it stays null
                    // and those parts of the description become empty text.
                    receptionCheque = await receptionChequeEntezami.GetReceptionChequeAsync(ENUMCheck.emEntezamiAz2Da, token, tranName);
                }
                // Both states are fixed whatever the last operation's state was, and the voucher
                // is always affective with Movaghat status. Missing security-cheque accounts fall
                // back to default ledger accounts. CashierGuid.Value throws when no cashier was
                // given outside emNoavaary, and the catch turns that into an error.
                var op = new ChequeMOperationBusiness(contextGuid)
                {
                    Avale2re_Transfer = null,
                    CashierGuid = config.CashierGuid.Value,
                    DateM = config.DateM,
                    ContextGuid = contextGuid,
                    CreditMoeinGuid = receptionChequeEntezami?.CreditMoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein29994,
                    CreditTafsilGuid = receptionChequeEntezami?.CreditTafsilGuid,
                    DateSabt = config.DateM,
                    Guid = config.Guid ?? Guid.NewGuid(),
                    GuidCheque = config.ChequeGuid,
                    IsCreditTafsilAffective = true,
                    IsDebitTafsilAffective = true,
                    Modified = DateTime.Now,
                    NewState = ENUMCheck.emEntezamiAz2Da,
                    OldState = ENUMCheck.emOdatKharjShode,
                    Ordinal = (short)ordinal,
                    SanadNO = config.SanadNo,
                    SanadSt = SanadSt.Movaghat,
                    Status = true,
                    Description = config.Description,
                    DebitMoeinGuid = receptionChequeEntezami?.DebitMoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein_HesabEntezami_Digaran,
                    DebitTafsilGuid = receptionChequeEntezami?.DebitTafsilGuid,
                    SanadDesc = config.SanadDesc,
                    IsSanadAffective = true,
                    StatusId = config.SanadStatusId
                };
                if (string.IsNullOrEmpty(op.SanadDesc))
                {
                    op.SanadDesc = "خروج از عودت چک انتظامی (" + receptionCheque?.Number + ") " + receptionCheque?.BankName + " سررسید " + receptionCheque?.DateSh;
                }

                var saveResult = await op.SaveAsync(config.System, true, token, true, 10, tranName);
                res.AddReturnedValue(saveResult);
                // Any save error stops here before the status or voucher number is touched, and
                // the finally block then rolls back an owned transaction.
                if (res.HasError)
                {
                    return res;
                }

                var sanad = saveResult.value;
                res.value = sanad;

                var e = new ViewChequeMForceUpdateConfig()
                {
                    ChequeGuid = config.ChequeGuid,
                    Status = ENUMCheck.emEntezamiAz2Da
                };
                // The cheque view's status is forced to emEntezamiAz2Da; no place or date is set
                // on it.
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(e, token, tranName));
                if (res.HasError)
                {
                    return res;
                }

                // The voucher number is written back onto the operation row so the operation
                // points to its voucher.
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation.SetSanadNoAsync(op.Guid, await sanad.GetSanadNoAsync(token, tranName), token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, "", "OdatEntezamiToMojodAsync");
            }
            finally
            {
                // Runs after success, early return or exception alike, and res.HasError decides
                // between commit and rollback. The non-short-circuit & gives the same result as &&
                // for these two bools.
                if (autoTran & transactionHasBeenCreated)
                {
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true));
                }
            }
            return res;
        }
    }
}
