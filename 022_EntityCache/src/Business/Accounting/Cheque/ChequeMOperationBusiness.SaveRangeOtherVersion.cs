/*
 * Replays a batch of ChequeMOperationVersion5 operations against one cheque and returns the
 * outcome in a ReturnedSaveFuncInfo. It loads the cheque through ReceptionCheckBusiness. When the
 * cheque is Pass, the only possible step is BargashtBatelShodeAsync. Otherwise the list is
 * corrected by FixWrongData, checked against the cheque's status and by PreValidation, and then
 * each item is sent in Ordinal order to the operation method for its NewState, after the cheque's
 * view status has been forced to NazdSandogh. The method owns the transaction only when no
 * tranName is given, and its finally block finalises that transaction using result.HasError.
 */
#region Namespaces
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.Filters.Configs;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
#endregion


namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeMOperationBusiness : IChequeMOperation
    {
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, IEnumerable<ChequeMOperationVersion5> lst, CancellationToken token, string tranName
            , int system
        )
        {
            ReturnedSaveFuncInfo result = new ReturnedSaveFuncInfo();

            // An empty tranName means this call owns a new transaction named by a fresh Guid.
            // doCommit stays false until a transaction has begun, so the finally block never
            // finalises one that was not started.
            var doTran = string.IsNullOrEmpty(tranName); if (doTran)
                tranName = Guid.NewGuid().ToString(); var doCommit = false;
            #region Body
            try
            {
                try
                {
                    // A null or empty list returns an empty result before any database call or
                    // transaction.
                    if (lst?.Any() != true)
                        return result;

                    // Only the first item's ChequeGuid is used, both to load the cheque and for
                    // the final status check.
                    var chequeGuid = lst.FirstOrDefault().ChequeGuid;

                    SetStatus(lst.OrderBy(p => p.DateM));
                    // The guid is read again after SetStatus has run over the DateM-ordered list,
                    // and SetStatus's return value is discarded here.
                    chequeGuid = lst.FirstOrDefault().ChequeGuid;

                    var cheque = await ReceptionCheckBusiness.GetAsync(contextGuid, chequeGuid, token);
                    // chequeStatus keeps the status from before any operation, so it can be
                    // compared with the status reloaded at the end.
                    var chequeStatus = cheque.Status;

                    if (chequeStatus == ENUMCheck.Pass)
                    {
                        // The two queries pick, by DateM, the earliest kharjshode entry and the
                        // earliest bargashti entry whose OldState is kharjshode.
                        var psOld = lst?.OrderBy(q => q.DateM)?.FirstOrDefault(q => q.NewState == ENUMCheck.kharjshode);
                        var pass = lst?.OrderBy(q => q.DateM)?.FirstOrDefault(q => q.NewState == ENUMCheck.bargashti && q.OldState == ENUMCheck.kharjshode);
                        // Only a kharjshode with no bargashti out of it is acted on, by passing
                        // that kharjshode entry to BargashtBatelShodeAsync. In every other case a
                        // Pass cheque returns with nothing saved.
                        if (psOld != null && pass == null)
                        {
                            if (doTran)
                            {
                                var x = ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 1000 * 60);
                                result.AddReturnedValue(await x, ReturnedState.Success);
                            }
                            doCommit = true;
                            var bRes = BargashtBatelShodeAsync(contextGuid, psOld, token, tranName);
                            result.AddReturnedValue(await bRes, ReturnedState.Success);
                            // The return below leaves the transaction to the finally block, which
                            // finalises it with commit set.
                        }
                        return result;
                    }

                    // FixWrongData receives a materialised list together with the cheque's current
                    // status, and its outcome is merged into the result.
                    var resault = FixWrongData(lst.ToList(), cheque.Status);

                    result.AddReturnedValue(resault, ReturnedState.Success);
                    // Items with an empty Guid are dropped and the rest are ordered by Ordinal, so
                    // the highest Ordinal gives the latest recorded state.
                    lst = resault?.value?.Where(p => p.Guid != Guid.Empty)?.OrderBy(q => q.Ordinal);
                    var Lstatus = lst.OrderByDescending(q => q.Ordinal).FirstOrDefault().NewState;
                    // Example: a cheque in vosolshode whose last row is vagozarshode throws, and
                    // the catch turns that into an error in the result. A mismatch passes only
                    // when the cheque is kharjshode and the last row is bargashti, or when the
                    // last row is kharjshode.
                    if (cheque != null && cheque.Status != Lstatus)
                    {
                        //در بعضی از حالت ها ستاره دار چون تقلبی هستند وضعیت فعلی چک در 
                        //جدول چک ها و آخرین وضعیت ثبت شده در جدول متفاوت هستند
                        if (!(cheque.Status == ENUMCheck.kharjshode && Lstatus == ENUMCheck.bargashti))
                        {
                            if (Lstatus != ENUMCheck.kharjshode)
                                throw new Exception($"خطا در ثبت عملیات چک اشخاص \r\n" +
                                                    $"وضعیت چک در جدول والد :{PacketParser.Utilities.GetDisplay(cheque.Status)} \r\n" +
                                                    $"آخرین وضعیت چک در گردش :{PacketParser.Utilities.GetDisplay(Lstatus)}\r\n" +
                                                    $"ChequeGuid:{cheque.Guid}");
                        }
                    }

                    #region pre validation
                    // PreValidation errors return before any transaction is begun.
                    result.AddReturnedValue(PreValidation(lst), ReturnedState.Success);
                    if (result.HasError)
                        return result;
                    #endregion

                    if (doTran)
                    {
                        var x = ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 1000 * 60);
                        result.AddReturnedValue(await x, ReturnedState.Success);
                    }
                    doCommit = true;

                    // Inside the transaction, the cheque's status is reset to NazdSandogh, so the
                    // replayed operations start from that state rather than from the status loaded
                    // above.
                    var config = new PacketParser.Filters.Configs.ViewChequeMForceUpdateConfig { ChequeGuid = chequeGuid
                        ,  Status= ENUMCheck.NazdSandogh
                    };
                    var xcc = ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(config, token,tranName);
                    result.AddReturnedValue(await xcc, ReturnedState.Success);

                    if (result.HasError)
                        return result;
                    // This time SetStatus runs over the Ordinal-ordered list, and the sequence it
                    // returns is what gets replayed.
                    var jj = SetStatus(lst.OrderBy(q => q.Ordinal));
                    foreach (var item in jj)
                    {
                        #region Cashier Set
                        // An item with no cashier gets the first cashier whose Status is true.
                        if (item.CashierGuid == Guid.Empty)
                        {
                            var cGuilds = await CashierBusiness.GetAllAsync(contextGuid, true, token, tranName);
                            var defaultCash = cGuilds.FirstOrDefault(q => q.Status == true);
                            item.CashierGuid = defaultCash.Guid;
                        }
                        #endregion

                        //Correct DateM If Wrong
                        if (item.DateM < DateTime.Now.AddYears(-50))
                            item.DateM = DateTime.Now.AddYears(-50);

                        #region Config
                        // The item's TafsilGuid is sent as DebitTafsilGuid, and system comes from
                        // the caller, not from the item.
                        ChequeMOperationConfig config2 = new ChequeMOperationConfig
                        {
                            CashierGuid = item.CashierGuid,
                            ChequeGuid = item.ChequeGuid,
                            DateM = item.DateM,
                            DebitTafsilGuid = item.TafsilGuid,
                            Description = item.Description,
                            Guid = item.Guid,
                            IsAvalDoreTransfered = item.AvalDoreTransfer,
                            SanadNo = item.SanadNo,
                            System = system,
                            OldState = item.OldState,
                            Ordinal = item.Ordinal,
                        };
                        #endregion

                        #region MyRegion
                        // NazdSandogh does something only when the item comes from kharjshode. A
                        // NewState not listed here saves nothing.
                        switch (item.NewState)
                        {
                            case ENUMCheck.bargashti:
                                result.AddReturnedValue(await BargashtZadanAsync(contextGuid, config2, null, token, tranName)
                                    , ReturnedState.Success);
                                break;

                            case ENUMCheck.vagozarshode:
                                result.AddReturnedValue(await VagozarKardanAsync(contextGuid, config2, token, tranName), ReturnedState.Success);

                                break;

                            case ENUMCheck.TaskhifShode:
                                result.AddReturnedValue(await NaghdKardanAsync(contextGuid, config2, token, tranName), ReturnedState.Success);
                                break;

                            case ENUMCheck.vosolshode:
                                result.AddReturnedValue(await VosolKardanAsync(contextGuid, config2, null, token, tranName), ReturnedState.Success);
                                break;

                            case ENUMCheck.NazdSandogh:
                                if (item.OldState == ENUMCheck.kharjshode)
                                {
                                    result.AddReturnedValue(await OdatKharjShodeNewAsync(contextGuid, config2, token, tranName), ReturnedState.Success);
                                }
                                break;

                            case ENUMCheck.kharjshode:
                                // To spend a cheque, its payment is needed. The first
                                // PardakhtCheckM row for the cheque gives a MasterGuid, and the
                                // Pardakht loaded from it supplies Guid, MoeinGuid and TafsilGuid,
                                // with tarfTaraz set to 0. If either lookup finds nothing, the
                                // item is skipped without error.
                                var pci = await PardakhtCheckMBusiness.GetAllAsync(contextGuid, chequeGuid: config2.ChequeGuid, token, tranName);
                                PardakhtCheckMBusiness pardakhtcheck = pci?.FirstOrDefault();
                                if (pardakhtcheck != null)
                                {
                                    var pardakht = await PardakhtBusiness.GetAsync(contextGuid, pardakhtcheck.MasterGuid, true, token, tranName);

                                    if (pardakht != null)
                                        result.AddReturnedValue(await KharjKardanAsync(contextGuid, config2, pardakht.Guid, pardakht.MoeinGuid, pardakht.TafsilGuid, tarfTaraz: 0, token, tranName, false), ReturnedState.Success);
                                }

                                break;

                            default:
                                break;
                        }
                        #endregion

                        // An error from the operation is raised as an exception, which stops the
                        // loop and goes to the catch.
                        if (result.HasError)
                            result.throwExceptionIfError();

                        // TransactionDestiny is called after every item with false as its last
                        // argument, while the finally block calls it with true.
                        var y = ClsCache.TransactionDestiny(contextGuid, tranName, result.HasError, false);
                        result.AddReturnedValue(await y, ReturnedState.Success);
                    }

                    // After the replay, the cheque must end in the status it started with. The
                    // only allowed difference is the same kharjshode-to-bargashti case accepted
                    // earlier.
                    var cheque2 = await ReceptionCheckBusiness.GetAsync(contextGuid, chequeGuid: chequeGuid, token, tranName);
                    if (chequeStatus != cheque2.Status)
                    {
                        //در بعضی از حالت ها ستاره دار چون تقلبی هستند وضعیت فعلی چک در 
                        //جدول چک ها و آخرین وضعیت ثبت شده در جدول متفاوت هستند
                        if (!(chequeStatus == ENUMCheck.kharjshode && cheque2.Status == ENUMCheck.bargashti))
                        {
                            throw new InvalidOperationException($"وضعیت نهایی چک قبل از انتقال: {chequeStatus} \r\n" +
                            $"وضعیت نهایی چک پس از انتقال : {cheque2.Status} \r\n" +
                            $"Guid Cheque : {cheque2.Guid}"
                            );
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and stored in the result rather than rethrown, so the
                    // finally block sees HasError and the caller gets the error inside the result.
                    Log.Error(ex, "");

                    result.AddReturnedValue(ex);
                }
            }
            finally
            {
                // Only a transaction this call created and began is finalised here. Passing
                // result.HasError lets any failure above decide how TransactionDestiny ends it.
                if (doTran && doCommit)
                {
                    var y = ClsCache.TransactionDestiny(contextGuid, tranName, result.HasError, true);
                    result.AddReturnedValue(await y, ReturnedState.Success);
                }
            }
            #endregion
            return result;
        }
    }
}
