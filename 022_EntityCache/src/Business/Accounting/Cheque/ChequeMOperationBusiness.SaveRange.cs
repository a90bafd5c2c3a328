/*
 * Rebuilds the movement history of one received cheque from a batch of operation records and
 * checks that the cheque's stored status stays consistent. SaveRangeAsync reads the parent
 * cheque's current status and picks one of two paths. If that status is None, it only cancels a
 * pending bounce. Otherwise it cleans and validates the batch, forces the cheque back to Mojod,
 * and replays each operation in Ordinal order through the matching business method. All writes
 * share one named transaction. It is opened here only when the caller passed no tranName, and it
 * is finished in the finally block.
 */
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters.Configs;
using static PacketParser.Packet;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;
using PacketParser.BusinessLayer.Models;
using PacketParser.BusinessLayer;

namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeMOperationBusiness : IChequeMOperation, ISyncFromClient2Server<ChequeMOperationBusiness>, IEditableDelivery
    {
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, IEnumerable<ChequeMOperationVersion5> lst, EnSystem system, CancellationToken token, string tranName = "")
        {

            ReturnedSaveFuncInfo returnedMessage = new ReturnedSaveFuncInfo();
            // An empty tranName marks this call as the owner of the transaction: it creates the
            // name, opens the transaction and later finishes it. When a name is passed in, the
            // caller's transaction is joined and left open.
            bool IsFirstTransaction = string.IsNullOrEmpty(tranName);
            if (IsFirstTransaction)
                tranName = Guid.NewGuid().ToString();
            // Set to true once the transaction is opened or joined. The finally block uses it so
            // that early returns before that point, such as after a PreValidation failure, do not
            // try to end a transaction that was never begun.
            bool TransactionSuccessfully = false;
            try
            {
                try
                {
                    if (lst is not null && lst.Any())
                    {

                        // The cheque guid comes from the first record, so every record in the
                        // batch is expected to belong to that same cheque.
                        var cheqguid = lst.FirstOrDefault().ChequeGuid;
                        SetStatus(lst.OrderBy(p => p.DateM));
                        cheqguid = lst.FirstOrDefault().ChequeGuid;
                        //کنترل وضعیت چک
                        var rc = await ReceptionCheckBusiness.GetAsync(contextGuid, cheqguid, token);
                        // Despite its name, this holds the parent status read before any change.
                        // After the replay it is compared with the status stored then.
                        var newStateAfter = rc.Status;
                        if (newStateAfter == ENUMCheck.None)
                        {
                            // Both lookups take the earliest match by DateM. f is the first move
                            // to Pas_Haz_Vasool, and o is a later bounce out of that state.
                            var f = lst.OrderBy(q => q.DateM).FirstOrDefault(q => q.NewState == ENUMCheck.Pas_Haz_Vasool);
                            var o = lst.OrderBy(q => q.DateM).FirstOrDefault(q => q.NewState == ENUMCheck.Barg_Bl_Vasool && q.OldState == ENUMCheck.Pas_Haz_Vasool);
                            // A cheque with status None is handled only when it was moved to
                            // Pas_Haz_Vasool and never bounced back. In that case
                            // BargashtBatelShodeAsync runs on f. Every other batch is returned
                            // unchanged.
                            if (f != null && o == null)
                            {
                                if (IsFirstTransaction)
                                {
                                    returnedMessage.AddReturnedValue((await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60000)));
                                }
                                TransactionSuccessfully = true;
                                returnedMessage.AddReturnedValue((await BargashtBatelShodeAsync(contextGuid, f, token, tranName)));
                            }
                            // Returning from inside the try still runs the finally block, which
                            // commits or rolls back the transaction opened above.
                            return returnedMessage;
                        }
                        else
                        {
                            var it = FixWrongData(lst.ToList(), newStateAfter, 10);
                            returnedMessage.AddReturnedValue(it);
                            // Records with an empty Guid are dropped, and the rest are ordered by
                            // Ordinal. From here on, the record with the highest Ordinal stands
                            // for the cheque's last state.
                            lst = it?.value?.Where(p => p.Guid != Guid.Empty)?.OrderBy(q => q.Ordinal);
                            // The last replayed state should match the parent status. There are
                            // two accepted exceptions: the parent is Pas_Haz_Vasool while the
                            // history ends in Barg_Bl_Vasool, or the history ends in
                            // Pas_Haz_Vasool. Any other mismatch throws, and the catch below
                            // records it before any write has happened.
                            if (lst.OrderByDescending(q => q.Ordinal).FirstOrDefault().NewState != rc.Status)
                            {
                                bool acceptThisIssue = false;
                                if (rc.Status == ENUMCheck.Pas_Haz_Vasool && lst.OrderByDescending(q => q.Ordinal).FirstOrDefault().NewState == ENUMCheck.Barg_Bl_Vasool)
                                    acceptThisIssue = true;
                                if (lst.OrderByDescending(q => q.Ordinal).FirstOrDefault().NewState == ENUMCheck.Pas_Haz_Vasool)
                                    acceptThisIssue = true;
                                if (!acceptThisIssue)
                                    throw new Exception($"خطا در ثبت عملیات چک اشخاص \r\nوضعیت چک در جدول والد :{rc.Status.GetDisplay()} \r\nآخرین وضعیت چک در گردش :{lst.OrderByDescending(q => q.Ordinal).FirstOrDefault().NewState.GetDisplay()}\r\n" +
                                         $"ChequeGuid:{rc.Guid}");
                            }
                            returnedMessage.AddReturnedValue(PreValidation(lst));
                            if (returnedMessage.HasError)
                                return returnedMessage;
                            if (IsFirstTransaction)
                            {
                                returnedMessage.AddReturnedValue((await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60000)));
                            }
                            // This flag is set even when the caller's transaction was joined. It
                            // has effect only together with IsFirstTransaction in the finally
                            // block.
                            TransactionSuccessfully = true;
                            // The cheque is reset to Mojod first, so the operations below are
                            // applied starting from the in-hand state.
                            var f = new ViewChequeMForceUpdateConfig()
                            {
                                ChequeGuid = cheqguid,
                                Status = ENUMCheck.Mojod
                            };
                            returnedMessage.AddReturnedValue((await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(f, token, tranName)));
                            if (returnedMessage.HasError)
                                return returnedMessage;
                            var res = SetStatus(lst.OrderBy(q => q.Ordinal));
                            foreach (var v in res)
                            {

                                // A record without a cashier gets the first cashier whose Status
                                // is true, fetched inside the same transaction.
                                if (v.CashierGuid == Guid.Empty)
                                {
                                    var cl = await CashierBusiness.GetAllAsync(contextGuid, true, token, tranName);
                                    v.CashierGuid = cl.FirstOrDefault(q => q.Status).Guid;
                                }

                                // Dates older than fifty years are clamped. For example, a DateM
                                // of 0001-01-01 becomes today's date and time minus fifty years.
                                // More recent dates pass unchanged.
                                if (v.DateM < DateTime.Now.AddYears(-50))
                                {
                                    v.DateM = DateTime.Now.AddYears(-50);
                                }
                                // The record's TafsilGuid is passed as DebitTafsilGuid, and system
                                // tags every operation saved from this batch.
                                var config = new ChequeMOperationConfig()
                                {
                                    CashierGuid = v.CashierGuid,
                                    ChequeGuid = v.ChequeGuid,
                                    DateM = v.DateM,
                                    DebitTafsilGuid = v.TafsilGuid,
                                    Description = v.Description,
                                    Guid = v.Guid,
                                    IsAvalDoreTransfered = v.AvalDoreTransfer,
                                    SanadNo = v.SanadNo,
                                    System = system,
                                    OldState = v.OldState,
                                    Ordinal = v.Ordinal,
                                };
                                switch (v.NewState)
                                {
                                    case ENUMCheck.Barg_Bl_Vasool:
                                        returnedMessage.AddReturnedValue((await BargashtZadanAsync(contextGuid, config, token: token, tranName: tranName)));
                                        break;
                                    case ENUMCheck.vagozarshode:
                                        returnedMessage.AddReturnedValue((await VagozarKardanAsync(contextGuid, config, token, tranName)));
                                        break;
                                    case ENUMCheck.naghdshode:
                                        returnedMessage.AddReturnedValue((await NaghdKardanAsync(contextGuid, config, token, tranName)));
                                        break;
                                    case ENUMCheck.vosolshode:
                                        returnedMessage.AddReturnedValue((await VosolKardanAsync(contextGuid, config, null, token, tranName)));
                                        break;
                                    case ENUMCheck.Mojod:
                                        // A move back to Mojod is written only when it comes out
                                        // of Pas_Haz_Vasool, as OdatKharjShodeAsync. Other moves
                                        // to Mojod add nothing, because the cheque was already
                                        // reset to that state above.
                                        if (v.OldState == ENUMCheck.Pas_Haz_Vasool)
                                        {
                                            returnedMessage.AddReturnedValue((await OdatKharjShodeAsync(contextGuid, config, null, token, tranName)));
                                            break;
                                        }
                                        break;
                                    case ENUMCheck.Pas_Haz_Vasool:
                                        // Spending the cheque needs the payment it was used in.
                                        // The first payment link for the cheque leads to the
                                        // payment master, whose Guid, MoeinGuid and TafsilGuid go
                                        // to KharjKardanAsync. If either lookup finds nothing, the
                                        // record is skipped without an error.
                                        var i = await PardakhtCheckMBusiness.GetAllAsync(contextGuid, config.ChequeGuid, token, tranName);
                                        var checkPardakht = i?.FirstOrDefault();
                                        if (checkPardakht != null)
                                        {
                                            var masterEx = await PardakhtBusiness.GetAsync(contextGuid, checkPardakht.MasterGuid, true, token, tranName);
                                            if (masterEx != null)
                                            {
                                                returnedMessage.AddReturnedValue((await KharjKardanAsync(contextGuid, config, masterEx.Guid, masterEx.MoeinGuid, masterEx.TafsilGuid, 0, token, tranName)));
                                            }
                                        }
                                        break;
                                    // States without a case, such as None, are not replayed.
                                    default:
                                        break;
                                }
                                // This is checked after every record rather than once at the end.
                                // An exception thrown here is caught below, so HasError is already
                                // set when the finally block ends the transaction.
                                if (returnedMessage.HasError)
                                    returnedMessage.throwExceptionIfError();
                            }

                            // The parent is read again inside the transaction, so the status
                            // written by the replay is seen before commit.
                            var newSt = await ReceptionCheckBusiness.GetAsync(contextGuid, cheqguid, token, tranName);
                            if (newStateAfter != newSt.Status)
                            {
                                bool acceptThisIssue = false;
                                // The only accepted change of final status is from Pas_Haz_Vasool
                                // to Barg_Bl_Vasool. Any other difference throws, and through the
                                // catch and HasError the whole replay is rolled back.
                                if (newStateAfter == ENUMCheck.Pas_Haz_Vasool && newSt.Status == ENUMCheck.Barg_Bl_Vasool)
                                {
                                    acceptThisIssue = true;
                                }
                                if (!acceptThisIssue)
                                    throw new InvalidOperationException($"وضعیت نهایی چک قبل از انتقال: {newStateAfter} \r\n" +
                                                                $"وضعیت نهایی چک پس از انتقال : {newSt.Status} \r\n" +
                                                                $"Guid Cheque : {newSt.Guid}");
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged and added to returnedMessage instead of being rethrown, so
                    // callers receive them only through the returned object.
                    Serilog.Log.Error(ex, "");
                    returnedMessage.AddReturnedValue(ex);
                }
            }
            finally
            {
                // Only the call that opened the transaction ends it. It passes HasError so
                // TransactionDestiny can decide between commit and rollback, while callers that
                // joined a transaction leave that decision to its owner.
                if (IsFirstTransaction && TransactionSuccessfully)
                    returnedMessage.AddReturnedValue((await ClsCache.TransactionDestiny(contextGuid, tranName, returnedMessage.HasError, true)));
            }
            return returnedMessage;
        }
    }
}
