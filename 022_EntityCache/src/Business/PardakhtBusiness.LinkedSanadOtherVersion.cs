/*
 * Copies payment records from the entity cache into stored tables, offers a customer-name update,
 * and answers link, delete and print questions for a single payment. FixDataAsync holds two static
 * semaphores for the whole run. For each cached record it looks for a stored row with the same G1
 * and G2 and the same SeriNo or SanadNo. It then fills status, dates, workstation and DocType on
 * the header and saves it, followed by its detail, cash, cheque and bank rows. All saves share one
 * command object that finally deletes by the matched or cached TableBusinessGuid. The instance
 * methods work on one payment and read its access rights from the current cashier's user.
 */
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Access;
using PacketParser.Access.SanadStatusAccess;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using static PacketParser.Utilities;
using EntityCache.Business.Core;
using EntityCache.Business.Report;
using EntityCache.Entities;
using EntityCache.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Business.Accounting;
using Serilog;

namespace EntityCache.Business
{
    public partial class PardakhtBusiness : BaseSanadBusiness<PardakhtBusiness>, IPardakht, IEntityCache, IEditableDelivery, IDeliverableEntity, IHasSanadNo,IHasGuid, IHasStatus, IHasModified, ISyncFromClient2Server<PardakhtBusiness>, IChangeIntegrity, IBaseKhazane, IHasContext, IHasSanadStatusReport
    {
        /// <summary>
        /// Shared by every call to FixDataAsync, with an initial and maximum count of one, so only
        /// one data-fix run can hold it at a time.
        /// </summary>
        static SemaphoreSlim _databaseSemaphore = new(1,1);
        /// <summary>
        /// Starts with one free slot, so a second FixDataAsync caller waits here as well. The
        /// maximum of ten is reached only if Release is called more often than waits succeed.
        /// </summary>
        static SemaphoreSlim _connectionPoolSemaphore = new(1,10);
        /// <summary>
        /// Runs through every cached payment record for contextGuid and writes it to storage.
        /// Records whose StatusId is not 2 or 7 are skipped, and so are unmatched records with no
        /// SeqId. It returns an unsuccessful result, naming the entity, when a header save fails,
        /// but throws ExceptionFromBaseEntity when any child row fails to save. It returns success
        /// after the loop, which includes the case where the cache holds no records. The token
        /// parameter is not read inside the method.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> FixDataAsync(string contextGuid, EnSystem system, CancellationToken token = default)
        {
                // The outer semaphore is awaited first and the inner one second. Both handles are
                // disposed at the end of their using blocks, in reverse order.
                using (await _databaseSemaphore.LockAsync())
                {
                using (await _connectionPoolSemaphore.LockAsync())
                {
                    // This single command object is passed to every Save below and is used for the
                    // Delete at the end of each iteration. It therefore lives for the whole run
                    // and is disposed only when the loop ends.
                    using (var cmd4DeleteOldItems = new clsSanad_PardakhtCommands())
                    {
                        // The context must be set before any Save or Delete that uses this
                        // command.
                        cmd4DeleteOldItems.ContextGuid = contextGuid;
                        // Reads stored payment rows for the same context. The list is fetched
                        // again on every iteration of the loop below.
                        var query = new clsSanad_PardakhtQuery
                        {
                            ContextGuid = contextGuid,
                        };
                        // Declared outside the loop but reassigned to the current cached item each
                        // time, so every setting made on newSanad changes that same item object.
                        PardakhtBusiness newSanad;
                        EntityCache.Business.Accounting.CashierBusiness cashier;
                        using (var queryMetaData = new clsCheque_MetaQuery
                        {
                            ContextGuid = contextGuid,
                        })
                        {
                            // Builds an SQL-style list filter from the accessible table guids. For
                            // example, the guids a and b give "TableGuid in ('a','b')".
                            queryMetaData.Filter = nameof(TableMetaDataBusiness.TableGuid) + " in ('" +
                                                   string.Join("','",
                                                       queryMetaData.GetAccessBusinesTableGuid()) + "')";
                            // Turns off the accessible-row filter so the explicit TableGuid filter
                            // above alone decides which metadata rows load.
                            queryMetaData.ApplyAccessibleFilter = false;
                            // Loaded once before the loop; each record later picks its "Tref" row
                            // out of this list.
                            var allMetaData = queryMetaData.GetDataListClass<TableMetaDataBusiness>();
                            // Walks the cached payment records for this context; the true flag is
                            // passed through to clsEntityCache.GetQuery unchanged.
                            foreach (var item in clsEntityCache.GetQuery<clsSanad_PardakhtQuery, PardakhtBusiness>(true, contextGuid))
                            {
                                // Forces the caller's context onto the cached record, so later
                                // ContextGuid checks such as the DocType choice see it.
                                item.ContextGuid = contextGuid;
                                newSanad = item;
                                // A stored row matches when G1 and G2 are both equal and either
                                // SeriNo or SanadNo is equal. For example, cached SeriNo 5 and
                                // SanadNo 12 match a stored row with SeriNo 9 and SanadNo 12 on
                                // the same G1 and G2.
                                var exist = query.GetDataListClass<PardakhtBusiness>()
                                    .FirstOrDefault(p => (p.SeriNo == newSanad.SeriNo || p.SanadNo == newSanad
                                                             .SanadNo) &&
                                                         (p.G1 == newSanad.G1 &&
                                                          p.G2 == newSanad.G2));
                                // The no-match path writes the cached record as a new header. The
                                // else path handles a record that already has a stored
                                // counterpart.
                                if (exist == null)
                                {
                                    // A record with no SeqId is left alone. The continue also
                                    // skips the Delete at the end of the loop body.
                                    if (item.SeqId == null)
                                        continue;

                                    // Finds the metadata row for this record's table with MetaKey
                                    // "Tref"; the result is null when there is none.
                                    var data =
                                        allMetaData.FirstOrDefault(p =>
                                            p.TableGuid == item.TableBusinessGuid && p.MetaKey == "Tref");

                                    // Office records, judged either by the item's guid check or by
                                    // Source Office, use the current cashier. Web records use the
                                    // cached web cashier, and any other source gets null.
                                    cashier = item.IsEqualGuid(EnSystem.Office_Client) ||
                                              item.Source == ENSource.Office
                                        ? CashierBusiness.GetCurrentCashierTask(item.ContextGuid)
                                        : item.Source == ENSource.Web
                                            ? ClsCache.WEBCashierBusiness
                                            : default;

                                    // Without a "Tref" row the null-conditional chain yields null,
                                    // so SerCounter becomes null. Otherwise the int value is cast
                                    // down to a byte.
                                    newSanad.SerCounter = (byte?)data?.ToType<int?>();
                                    // TrackId is taken from SeqId, which the check above has
                                    // already proven non-null on this path.
                                    newSanad.TrackId = item.SeqId?.ToLong();
                                    newSanad.Guid = item.Guid;

                                    // Only cached StatusId 2, mapped to Edit, and 7, mapped to
                                    // Complete, are carried over. Any other status skips the
                                    // record, its children and the Delete.
                                    if (item.StatusId == 2)
                                        newSanad.StatusId = SanadHelper.Value.GetStatusId((int)ENSanadStatus.Edit);
                                    else if (item.StatusId == 7)
                                        newSanad.StatusId = SanadHelper.Value.GetStatusId((int)ENSanadStatus.Complete);
                                    else
                                        continue;

                                    // Ownership and timestamps are copied from the cached fields
                                    // onto the record about to be saved.
                                    newSanad.UserGuid = item.UserGuid;
                                    newSanad.UpdatedAt = item.ModifiedOn;
                                    newSanad.CreatedAt = item.CreateOn;
                                    // An unset G1 (DateTime.MinValue) is replaced with the current
                                    // local time. G2 is always recomputed as the UTC value of G1's
                                    // date at midnight, so the two stay in step.
                                    if (newSanad.G1 == DateTime.MinValue)
                                    {
                                        newSanad.G1 = DateTime.Now;
                                        newSanad.G2 = newSanad.G1.Date.ToUniversalTime();
                                    }
                                    else
                                    {
                                        newSanad.G2 = newSanad.G1.Date.ToUniversalTime();
                                    }

                                    // WorkStationCode is left unchanged when no cashier was
                                    // resolved, for example for a Mobile-source record.
                                    if (cashier != null)
                                    {
                                        newSanad.WorkStationCode = cashier.WorkstationGuid;
                                    }
                                    // Only new headers get MsgSentType reset to NONE; the matched
                                    // path leaves it as it is.
                                    newSanad.MsgSentType = (int?)MsgSentType.NONE;
                                    // DocType is filled only when unset. Office context with
                                    // Source Office gives the Office_Client value. Otherwise Web
                                    // source gives Web_Client and Mobile gives Mobile. Anything
                                    // else gives Office_Client when the context is the office
                                    // client, and None when it is not. For example, an
                                    // office-context record with Source Mobile gets Mobile,
                                    // because the first test needs Source Office.
                                    if (newSanad.DocType == default)
                                    {
                                        if (newSanad.ContextGuid.IsEqualGuid(EnSystem.Office_Client) &&
                                            newSanad.Source == ENSource.Office)
                                            newSanad.DocType = (ENUMDocType)(int)EnSystem.Office_Client;
                                        else if (newSanad.Source == ENSource.Web)
                                            newSanad.DocType = (ENUMDocType)(int)EnSystem.Web_Client;
                                        else if (newSanad.Source == ENSource.Mobile)
                                            newSanad.DocType = ENUMDocType.Mobile;
                                        else
                                        {
                                            newSanad.DocType = newSanad.ContextGuid.IsEqualGuid(EnSystem.Office_Client)
                                                ? (ENUMDocType)(int)EnSystem.Office_Client
                                                : ENUMDocType.None;
                                        }
                                    }

                                    // The header is saved before its children. A failed header
                                    // save returns at once with FaildEntity set, so no child rows
                                    // and no Delete run for it.
                                    if (!newSanad.Save<clsSanad_PardakhtCommands>(CmdLockType.None, cmd4DeleteOldItems)
                                            .IsSuccessful)
                                        return new ReturnedSaveFuncInfo
                                        {
                                            IsSuccessful = false,
                                            Error = "Couldn't Save Sanad Pardakht main ",
                                            FuncType = CAction.Add,
                                            FaildEntity = newSanad
                                        };

                                    // Detail rows are saved as loaded. Unlike the matched path,
                                    // Modified is not cleared on them first.
                                    var details = item.GetDetailsSanad<clsSanad_DetQuery, Sanad_DetBusiness>();
                                    foreach (var det in details)
                                    {
                                        if (!det.Save<clsSanad_DetCommands>(CmdLockType.None, cmd4DeleteOldItems)
                                                .IsSuccessful)
                                        {

                                            var metaDataIsNotSuccessful = new ReturnedSaveFuncInfo
                                            {
                                                IsSuccessful = false,
                                                Error = "Couldn't Save Sanad_Det ",
                                                FuncType = CAction.Add
                                            }.AddRetInfo("Saving newSanad Pardakht det Data Fix Error", FuncReturnType.Pardakht);
                                            throw new ExceptionFromBaseEntity($"{metaDataIsNotSuccessful.Error}", metaDataIsNotSuccessful);
                                        }
                                    }

                                    // Cash rows are tied to the context and given their MoeinGuid
                                    // before saving.
                                    var nagds = item.GetNagds<clsSanad_NagdQuery, PardakhtNaghdBusiness>();
                                    foreach (var nagd in nagds)
                                    {
                                        nagd.ContextGuid = contextGuid;
                                        // The MoeinGuid is always overwritten from CBuy here: 1
                                        // gives CLSMoein1, 0 gives CLSMoein2, 100 gives CLSMoein7,
                                        // and any other value, such as 5, gives null.
                                        nagd.MoeinGuid = item.CBuy == 1
                                            ? MoeinCoding.CLSMoein1
                                            : item.CBuy == 0
                                                ? MoeinCoding.CLSMoein2
                                                : item.CBuy == 100
                                                    ? MoeinCoding.CLSMoein7
                                                    : null;

                                        // Links the cash row to its header through its own
                                        // SanadGuid.
                                        nagd.PardakhtGuid = nagd.SanadGuid;

                                        nagd.Modified = false;
                                        if (!nagd.Save<clsSanad_NagdCommands>(CmdLockType.None, cmd4DeleteOldItems)
                                                .IsSuccessful)
                                        {
                                            var metaDataIsNotSuccessful = new ReturnedSaveFuncInfo
                                            {
                                                IsSuccessful = false,
                                                Error = "Couldn't Save Nagde ",
                                                FuncType = CAction.Add
                                            }.AddRetInfo("Saving newSanad Pardakht Nagd Data Fix Error", FuncReturnType.Pardakht);
                                            throw new ExceptionFromBaseEntity($"{metaDataIsNotSuccessful.Error}", metaDataIsNotSuccessful);
                                        }
                                    }

                                    // Cheque M rows of type Pardakht_Bank_Rasidak have their
                                    // cheque detail rows saved before the cheque row itself.
                                    var checkms = item.GetCheckMs<clsSanad_CheckMQuery, PardakhtCheckMBusiness>();
                                    foreach (var checkm in checkms)
                                    {
                                        checkm.ContextGuid = contextGuid;

                                        // Only the Rasidak type loads detail rows, selected by
                                        // this cheque's Guid.
                                        if (checkm.ChkType == ENUMCheckSanadType.Pardakht_Bank_Rasidak)
                                        {
                                            var detsOfChkm =
                                                item.GetCheckDetsM<clsSanad_CheckMQuery, Cheque_DetBusiness>(checkm
                                                    .Guid);
                                            foreach (var detOfChkm in detsOfChkm)
                                            {
                                                detOfChkm.ContextGuid = contextGuid;
                                                detOfChkm.Modified = false;
                                                if (!detOfChkm.Save<clsSanad_CheckMCommands>(CmdLockType.None,
                                                        cmd4DeleteOldItems).IsSuccessful)
                                                {
                                                    var metaDataIsNotSuccessful = new ReturnedSaveFuncInfo
                                                    {
                                                        IsSuccessful = false,
                                                        Error = "Couldn't Save CheckSh Det ",
                                                        FuncType = CAction.Add
                                                    }.AddRetInfo("Saving newSanad Pardakht Rasidak Check Det Data Fix Error",
                                                        FuncReturnType.Sanad);
                                                    throw new ExceptionFromBaseEntity($"{metaDataIsNotSuccessful.Error}",
                                                        metaDataIsNotSuccessful);
                                                }
                                            }
                                        }

                                        // Links the cheque row to its header. Any failed save of
                                        // this row throws.
                                        checkm.PardakhtGuid = checkm.SanadGuid;
                                        if (!checkm.Save<clsSanad_CheckMCommands>(CmdLockType.None, cmd4DeleteOldItems)
                                                .IsSuccessful)
                                        {
                                            var metaDataIsNotSuccessful = new ReturnedSaveFuncInfo
                                            {
                                                IsSuccessful = false,
                                                Error = "Couldn't Save CheckSh ",
                                                FuncType = CAction.Add
                                            }.AddRetInfo("Saving newSanad Pardakht Check Data Fix Error", FuncReturnType.Sanad);
                                            throw new ExceptionFromBaseEntity($"{metaDataIsNotSuccessful.Error}", metaDataIsNotSuccessful);
                                        }
                                    }

                                    // Cheque Sh rows follow the same order: Rasidak detail rows
                                    // first, then the cheque row.
                                    var checks = item.GetCheckSh<clsSanad_CheckShQuery, PardakhtCheckShBusiness>();
                                    foreach (var check in checks)
                                    {
                                        check.ContextGuid = contextGuid;

                                        // A Rasidak cheque is processed only when the payment can
                                        // be read back and has at least one bank row.
                                        if (check.ChkType == ENUMCheckSanadType.Pardakht_Bank_Rasidak)
                                        {
                                            var payCheck = item.ValueOf<clsSanad_PardakhtQuery, PardakhtBusiness>();
                                            // The continue moves on to the next cheque, so this
                                            // cheque and its detail rows are not saved at all.
                                            if (payCheck == null)
                                                continue;
                                            var bank = payCheck.GetBanks<clsSanad_BankQuery, PardakhtBankBusiness>()
                                                .FirstOrDefault();
                                            // The bank row itself is not used beyond this
                                            // existence test.
                                            if (bank == null)
                                                continue;

                                            var detsOfChks =
                                                item.GetCheckDetsSh<clsSanad_CheckShQuery, Cheque_DetBusiness>(check
                                                    .Guid);
                                            foreach (var detOfChks in detsOfChks)
                                            {
                                                detOfChks.ContextGuid = contextGuid;
                                                detOfChks.Modified = false;
                                                if (!detOfChks.Save<clsSanad_CheckShCommands>(CmdLockType.None,
                                                        cmd4DeleteOldItems).IsSuccessful)
                                                {
                                                    var metaDataIsNotSuccessful = new ReturnedSaveFuncInfo
                                                    {
                                                        IsSuccessful = false,
                                                        Error = "Couldn't Save CheckSh Det ",
                                                        FuncType = CAction.Add
                                                    }.AddRetInfo("Saving newSanad Pardakht Rasidak Check Det Data Fix Error",
                                                        FuncReturnType.Sanad);
                                                    throw new ExceptionFromBaseEntity($"{metaDataIsNotSuccessful.Error}",
                                                        metaDataIsNotSuccessful);
                                                }
                                            }
                                        }

                                        // A failed save throws only when the cheque type is not a
                                        // bank cheque per IsChkBank. For bank cheque types a
                                        // failed save is passed over and the loop goes on.
                                        check.PardakhtGuid = check.SanadGuid;
                                        if (!check.Save<clsSanad_CheckShCommands>(CmdLockType.None,
                                                cmd4DeleteOldItems).IsSuccessful &&
                                            !check.ChkType.IsChkBank())
                                        {
                                            var metaDataIsNotSuccessful = new ReturnedSaveFuncInfo
                                            {
                                                IsSuccessful = false,
                                                Error = "Couldn't Save CheckSh ",
                                                FuncType = CAction.Add
                                            }.AddRetInfo("Saving newSanad Pardakht Check Data Fix Error", FuncReturnType.Sanad);
                                            throw new ExceptionFromBaseEntity($"{metaDataIsNotSuccessful.Error}", metaDataIsNotSuccessful);
                                        }
                                    }

                                    // Bank rows are saved last, each linked to its header through
                                    // SanadGuid with Modified cleared first.
                                    var banks = item.GetBanks<clsSanad_BankQuery, PardakhtBankBusiness>();
                                    foreach (var bank in banks)
                                    {
                                        bank.ContextGuid = contextGuid;
                                        bank.PardakhtGuid = bank.SanadGuid;

                                        bank.Modified = false;
                                        if (!bank.Save<clsSanad_BankCommands>(CmdLockType.None, cmd4DeleteOldItems)
                                                .IsSuccessful)
                                        {
                                            var metaDataIsNotSuccessful = new ReturnedSaveFuncInfo
                                            {
                                                IsSuccessful = false,
                                                Error = "Couldn't Save Bank ",
                                                FuncType = CAction.Add
                                            }.AddRetInfo("Saving newSanad Pardakht Bank Data Fix Error", FuncReturnType.Sanad);
                                            throw new ExceptionFromBaseEntity($"{metaDataIsNotSuccessful.Error}", metaDataIsNotSuccessful);
                                        }
                                    }
                                }
                                else
                                {
                                    // The matched path repeats the same "Tref" lookup, cashier
                                    // choice and status mapping as above. It keeps the Guid the
                                    // record already carries, and an unmapped status still skips
                                    // the Delete.
                                    var data =
                                        allMetaData.FirstOrDefault(p =>
                                            p.TableGuid == item.TableBusinessGuid && p.MetaKey == "Tref");

                                    cashier = item.IsEqualGuid(EnSystem.Office_Client) ||
                                              item.Source == ENSource.Office
                                        ? CashierBusiness.GetCurrentCashierTask(item.ContextGuid)
                                        : item.Source == ENSource.Web
                                            ? ClsCache.WEBCashierBusiness
                                            : default;

                                    // As above, a missing "Tref" row leaves SerCounter null.
                                    // TrackId may also be null here, because this path does not
                                    // require SeqId.
                                    newSanad.SerCounter = (byte?)data?.ToType<int?>();
                                    newSanad.TrackId = item.SeqId?.ToLong();

                                    if (item.StatusId == 2)
                                        newSanad.StatusId = SanadHelper.Value.GetStatusId((int)ENSanadStatus.Edit);
                                    else if (item.StatusId == 7)
                                        newSanad.StatusId = SanadHelper.Value.GetStatusId((int)ENSanadStatus.Complete);
                                    else
                                        continue;

                                    newSanad.UserGuid = item.UserGuid;
                                    newSanad.UpdatedAt = item.ModifiedOn;
                                    newSanad.CreatedAt = item.CreateOn;
                                    if (newSanad.G1 == DateTime.MinValue)
                                    {
                                        newSanad.G1 = DateTime.Now;
                                        newSanad.G2 = newSanad.G1.Date.ToUniversalTime();
                                    }
                                    else
                                    {
                                        newSanad.G2 = newSanad.G1.Date.ToUniversalTime();
                                    }

                                    if (cashier != null)
                                    {
                                        newSanad.WorkStationCode = cashier.WorkstationGuid;
                                    }

                                    // Only matched records record their cached SanadNo in
                                    // SanadNoRef. MsgSentType is not reset on this path.
                                    newSanad.SanadNoRef = item.SanadNo;
                                    if (newSanad.DocType == default)
                                    {
                                        if (newSanad.ContextGuid.IsEqualGuid(EnSystem.Office_Client) &&
                                            newSanad.Source == ENSource.Office)
                                            newSanad.DocType = (ENUMDocType)(int)EnSystem.Office_Client;
                                        else if (newSanad.Source == ENSource.Web)
                                            newSanad.DocType = (ENUMDocType)(int)EnSystem.Web_Client;
                                        else if (newSanad.Source == ENSource.Mobile)
                                            newSanad.DocType = ENUMDocType.Mobile;
                                        else
                                        {
                                            newSanad.DocType = newSanad.ContextGuid.IsEqualGuid(EnSystem.Office_Client)
                                                ? (ENUMDocType)(int)EnSystem.Office_Client
                                                : ENUMDocType.None;
                                        }
                                    }

                                    // Header failure on this path also returns with FaildEntity
                                    // and skips the children and the Delete.
                                    if (!newSanad.Save<clsSanad_PardakhtCommands>(CmdLockType.None, cmd4DeleteOldItems)
                                            .IsSuccessful)
                                        return new ReturnedSaveFuncInfo
                                        {
                                            IsSuccessful = false,
                                            Error = "Couldn't Save Sanad Pardakht  ",
                                            FuncType = CAction.Add,
                                            FaildEntity = newSanad
                                        };


                                    var details = item.GetDetailsSanad<clsSanad_DetQuery, Sanad_DetBusiness>();
                                    // Here each detail row has Modified cleared before its save,
                                    // and any failed save throws.
                                    foreach (var det in details)
                                    {
                                        det.Modified = false;
                                        if (!det.Save<clsSanad_DetCommands>(CmdLockType.None, cmd4DeleteOldItems)
                                                .IsSuccessful)
                                        {
                                            var metaDataIsNotSuccessful = new ReturnedSaveFuncInfo
                                            {
                                                IsSuccessful = false,
                                                Error = "Couldn't Save Sanad Pardakht  ",
                                                FuncType = CAction.Add
                                            }.AddRetInfo("Saving newSanad Pardakht det Data Data Fix Error", FuncReturnType.Pardakht);
                                            throw new ExceptionFromBaseEntity($"{metaDataIsNotSuccessful.Error}", metaDataIsNotSuccessful);
                                        }
                                    }

                                    var nagds = item.GetNagds<clsSanad_NagdQuery, PardakhtNaghdBusiness>();
                                    foreach (var nagd in nagds)
                                    {
                                        nagd.ContextGuid = contextGuid;
                                        // On this path an existing MoeinGuid is kept, and the CBuy
                                        // mapping applies only when it is null. For example, a row
                                        // with a set MoeinGuid and CBuy 0 keeps its own value.
                                        if (nagd.MoeinGuid == null)
                                        {
                                            nagd.MoeinGuid = item.CBuy == 1
                                                ? MoeinCoding.CLSMoein1
                                                : item.CBuy == 0
                                                    ? MoeinCoding.CLSMoein2
                                                    : item.CBuy == 100
                                                        ? MoeinCoding.CLSMoein7
                                                        : null;
                                        }

                                        nagd.PardakhtGuid = nagd.SanadGuid;

                                        nagd.Modified = false;
                                        if (!nagd.Save<clsSanad_NagdCommands>(CmdLockType.None, cmd4DeleteOldItems)
                                                .IsSuccessful)
                                        {
                                            var metaDataIsNotSuccessful = new ReturnedSaveFuncInfo
                                            {
                                                IsSuccessful = false,
                                                Error = "Couldn't Save Nagde ",
                                                FuncType = CAction.Add
                                            }.AddRetInfo("Saving newSanad Pardakht Nagd Data Fix Error", FuncReturnType.Pardakht);
                                            throw new ExceptionFromBaseEntity($"{metaDataIsNotSuccessful.Error}", metaDataIsNotSuccessful);
                                        }
                                    }

                                    var checkms = item.GetCheckMs<clsSanad_CheckMQuery, PardakhtCheckMBusiness>();
                                    foreach (var checkm in checkms)
                                    {
                                        checkm.ContextGuid = contextGuid;
                                        // Same Rasidak rule as the new-record path: detail rows
                                        // keyed by the cheque's Guid are saved first.
                                        if (checkm.ChkType == ENUMCheckSanadType.Pardakht_Bank_Rasidak)
                                        {
                                            var detsOfChkm =
                                                item.GetCheckDetsM<clsSanad_CheckMQuery, Cheque_DetBusiness>(checkm
                                                    .Guid);
                                            foreach (var detOfChkm in detsOfChkm)
                                            {
                                                detOfChkm.ContextGuid = contextGuid;
                                                detOfChkm.Modified = false;
                                                if (!detOfChkm.Save<clsSanad_CheckMCommands>(CmdLockType.None, cmd4DeleteOldItems)
                                                        .IsSuccessful)
                                                {
                                                    var metaDataIsNotSuccessful = new ReturnedSaveFuncInfo
                                                    {
                                                        IsSuccessful = false,
                                                        Error = "Couldn't Save CheckM Det ",
                                                        FuncType = CAction.Add
                                                    }.AddRetInfo("Saving newSanad Pardakht Rasidak Check Det Data Fix Error",
                                                        FuncReturnType.Sanad);
                                                    throw new ExceptionFromBaseEntity($"{metaDataIsNotSuccessful.Error}",
                                                        metaDataIsNotSuccessful);
                                                }
                                            }
                                        }

                                        checkm.PardakhtGuid = checkm.SanadGuid;

                                        checkm.Modified = false;
                                        if (!checkm.Save<clsSanad_CheckMCommands>(CmdLockType.None, cmd4DeleteOldItems)
                                                .IsSuccessful)
                                        {
                                            var metaDataIsNotSuccessful = new ReturnedSaveFuncInfo
                                            {
                                                IsSuccessful = false,
                                                Error = "Couldn't Save CheckSh ",
                                                FuncType = CAction.Add
                                            }.AddRetInfo("Saving newSanad Pardakht Check Data Fix Error", FuncReturnType.Sanad);
                                            throw new ExceptionFromBaseEntity($"{metaDataIsNotSuccessful.Error}", metaDataIsNotSuccessful);
                                        }
                                    }

                                    var checks = item.GetCheckSh<clsSanad_CheckShQuery, PardakhtCheckShBusiness>();
                                    foreach (var check in checks)
                                    {
                                        check.ContextGuid = contextGuid;
                                        // A Rasidak cheque with no readable payment or no bank row
                                        // is skipped whole, as on the new-record path.
                                        if (check.ChkType == ENUMCheckSanadType.Pardakht_Bank_Rasidak)
                                        {
                                            var payCheck = item.ValueOf<clsSanad_PardakhtQuery, PardakhtBusiness>();
                                            if (payCheck == null)
                                                continue;
                                            var bank = payCheck.GetBanks<clsSanad_BankQuery, PardakhtBankBusiness>()
                                                .FirstOrDefault();
                                            if (bank == null)
                                                continue;

                                            var detsOfChks =
                                                item.GetCheckDetsSh<clsSanad_CheckShQuery, Cheque_DetBusiness>(check
                                                    .Guid);
                                            foreach (var detOfChks in detsOfChks)
                                            {
                                                detOfChks.ContextGuid = contextGuid;
                                                detOfChks.Modified = false;
                                                if (!detOfChks.Save<clsSanad_CheckShCommands>(CmdLockType.None, cmd4DeleteOldItems)
                                                        .IsSuccessful)
                                                {
                                                    var metaDataIsNotSuccessful = new ReturnedSaveFuncInfo
                                                    {
                                                        IsSuccessful = false,
                                                        Error = "Couldn't Save CheckSh Det ",
                                                        FuncType = CAction.Add
                                                    }.AddRetInfo("Saving newSanad Pardakht Rasidak Check Det Data Fix Error",
                                                        FuncReturnType.Sanad);
                                                    throw new ExceptionFromBaseEntity($"{metaDataIsNotSuccessful.Error}",
                                                        metaDataIsNotSuccessful);
                                                }
                                            }
                                        }

                                        check.PardakhtGuid = check.SanadGuid;

                                        check.Modified = false;
                                        // As above, a failed save throws only for cheque types
                                        // that IsChkBank rejects.
                                        if (!check.Save<clsSanad_CheckShCommands>(CmdLockType.None, cmd4DeleteOldItems)
                                                .IsSuccessful &&
                                            !check.ChkType.IsChkBank())
                                        {
                                            var metaDataIsNotSuccessful = new ReturnedSaveFuncInfo
                                            {
                                                IsSuccessful = false,
                                                Error = "Couldn't Save CheckSh ",
                                                FuncType = CAction.Add
                                            }.AddRetInfo("Saving newSanad Pardakht Check Data Fix Error", FuncReturnType.Sanad);
                                            throw new ExceptionFromBaseEntity($"{metaDataIsNotSuccessful.Error}", metaDataIsNotSuccessful);
                                        }
                                    }

                                    // Bank rows close the matched path, with the same link and
                                    // Modified handling as the new-record path.
                                    var banks = item.GetBanks<clsSanad_BankQuery, PardakhtBankBusiness>();
                                    foreach (var bank in banks)
                                    {
                                        bank.ContextGuid = contextGuid;
                                        bank.PardakhtGuid = bank.SanadGuid;
                                        bank.Modified = false;
                                        if (!bank.Save<clsSanad_BankCommands>(CmdLockType.None, cmd4DeleteOldItems)
                                                .IsSuccessful)
                                        {
                                            var metaDataIsNotSuccessful = new ReturnedSaveFuncInfo
                                            {
                                                IsSuccessful = false,
                                                Error = "Couldn't Save CheckSh ",
                                                FuncType = CAction.Add
                                            }.AddRetInfo("Saving newSanad Pardakht Bank Data Fix Error", FuncReturnType.Sanad);
                                            throw new ExceptionFromBaseEntity($"{metaDataIsNotSuccessful.Error}", metaDataIsNotSuccessful);
                                        }
                                    }
                                }
                                // Reached only by records that passed every skip and save. Deletes
                                // by the stored match's TableBusinessGuid when one was found, and
                                // by the cached item's otherwise.
                                cmd4DeleteOldItems.Delete(true, (exist ?? item).TableBusinessGuid);
                            }
                        }

                        // Success is reported only after the whole cache has been walked without
                        // an early return or exception.
                        return new ReturnedSaveFuncInfo
                        {
                            IsSuccessful = true,
                        };
                    }
                }
                }
        }

        /// <summary>
        /// Hands the name change for tafsilGuid to the payment repository of the cache for
        /// contextGuid, passing token and tranName through.
        /// </summary>
        public static Task<ReturnedSaveFuncInfo> UpdateCustomerFullNameAsync(string contextGuid, Guid tafsilGuid,
            string name, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IPardakht.UpdateCustomerFullNameAsync(tafsilGuid, name,
                token, tranName);

        #region Add to linkedSanad
        /// <summary>
        /// Raises OnSumChanged with this payment as sender when a detail price changes. Nothing is
        /// raised when there are no subscribers. Errors are logged and rethrown, so the returned
        /// task is completed only on success.
        /// </summary>
        Task Det_OnPriceChange(object sender, EventArgs e)
        {
            try
            {
                OnSumChanged?.RaiseEvent(this, new EventArgs());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// Adds one relation row for relatedSanadGuid and relatedSanadType to this payment's linked
        /// list. A pair that is already present is left untouched, even when price or isClear
        /// differ. Errors other than ThreadAbortException are logged and dropped, so callers are
        /// not told of a failure.
        /// </summary>
        private async Task AddToLinkedSanadsAsync(Guid relatedSanadGuid, Document relatedSanadType, decimal price, bool isClear)
        {
            using var monitoring = new JaegerMonitor();
            try
            {
                // A null _linkedSanad or ChildList counts as "not present", so the first link for
                // a fresh payment is still added.
                if (_linkedSanad?.ChildList?.FirstOrDefault(q => q.SanadGuid == relatedSanadGuid && q.SanadType == relatedSanadType) is null)
                {
                    var newTableRelationBusiness = new TableRelationShipBusiness(ContextGuid)
                    {
                        ContextGuid =ContextGuid, 
                        Guid = Guid.NewGuid(),
                        IsInRelationSanad = false,
                        Price = price,
                        SanadGuid = relatedSanadGuid,
                        SanadType = relatedSanadType,
                        Status = true
                    };
                    // Created lazily so the new child always has a parent list to join.
                    if(_linkedSanad == null)
                        _linkedSanad = new TableRelationShipBusiness(ContextGuid);
                    // With isClear set, earlier detail rows are cleared before the new one is
                    // added, so the list ends up holding only this link. The clear happens only
                    // when the pair was not already present.
                    if (isClear)
                        _linkedSanad?.ClearDets();
                    // The new row starts with Status true and IsInRelationSanad false and carries
                    // its own new Guid.
                    await _linkedSanad.AddChildListAsync(new List<TableRelationShipBusiness>() { newTableRelationBusiness });
                }
            }
            catch (ThreadAbortException) { throw; }
            catch (Exception ex)
            { Log.Error(ex, ""); return; }

        }

        #endregion Add to linkedSanad

        /// <summary>
        /// On a Web-source cache, deletion needs the Pardakht_Delete right, or Pardakht_Delete_Self
        /// when the payment's UserGuid equals the current cashier's Guid. On other sources the
        /// answer is simply IsTemp.
        /// </summary>
        public async Task<bool> CanDeleteAsync(CancellationToken token)
        {
            using var monitoring = new JaegerMonitor();
            try
            {
                // The source check uses the cache for this payment's ContextGuid.
                if (ClsCache.GetCache(ContextGuid).Source == ENSource.Web)
                {
                    // A missing cashier or user raises NullReferenceException. It is logged in the
                    // catch below and rethrown, not turned into false.
                    var currentCashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token)
                                            ?? throw new NullReferenceException("cashier is Null!!");

                    var user = await currentCashier.GetUserAsync(token)
                               ?? throw new NullReferenceException("user is Null");

                    // Null access settings read as false. For example, a user with only
                    // Delete_Self asking about another user's payment gets false.
                    return ((user.UserAccess?.Pardakht?.Pardakht_Delete ?? false)
                            || ((user.UserAccess?.Pardakht?.Pardakht_Delete_Self ?? false)
                                && UserGuid == currentCashier.Guid));
                }
                else
                {
                    // Outside the web source, user rights are not consulted at all.
                    return IsTemp;
                }
            }
            catch (Exception ex)
            {
                // Logs and rethrows, so the caller still sees the original exception.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Applies the print rights of the current cashier's user on every source. tranName is
        /// passed through to GetUserAsync.
        /// </summary>
        public async Task<bool> CanPrintAsync(CancellationToken token, string tranName = "")
        {
            using var monitoring = new JaegerMonitor();
            try
            {
                // As in CanDeleteAsync, a missing cashier or user throws after being logged rather
                // than returning false.
                var currentCashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token)
               ?? throw new NullReferenceException("cashier is Null!!");
                var user = await currentCashier.GetUserAsync(token, tranName)
                           ?? throw new NullReferenceException("user is Null");

                // True with Pardakht_Print, or with Pardakht_Print_Self when the payment's
                // UserGuid matches the cashier's Guid. Null rights count as false.
                return ((user.UserAccess?.Pardakht?.Pardakht_Print ?? false)
                            || ((user.UserAccess?.Pardakht?.Pardakht_Print_Self ?? false)
                                && UserGuid == currentCashier.Guid));
            }
            catch (Exception ex)
            {
                // The exception is logged and then rethrown unchanged.
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
