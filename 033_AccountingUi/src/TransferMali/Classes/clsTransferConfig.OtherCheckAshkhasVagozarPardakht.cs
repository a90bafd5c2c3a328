/*
 * Copies cheques whose status is PardakhteShode, both received (ChequeM) and paid-out (ChequeSh),
 * into opening-period records for the transfer. Each method runs only when its EntitiesConfig
 * cheque flag is true. Each waits for the Tafsil and Cashier steps' TaskStatus tasks, rewrites and
 * saves every cheque, and reports progress through its own TransferWaiter slot. In finally, each
 * publishes its accumulated result into that slot and the shared ReturnedResult, then completes
 * its TaskStatus with !HasError so later steps waiting on it can proceed.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Filters;
using PacketParser.Filters.Configs;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.TransferMali.Classes
{
    public partial class clsTransferConfig
    {
        /// <summary>
        /// Received cheques are read from ContextGuid and mapped with ContextGuidTransferMaliYear.
        /// Each is flagged IsEnteghali and Aval2re, takes its payer accounts and date from its
        /// reception header when it has one, and is saved. A Vagozar operation is also recorded
        /// when a past PardakhteShode operation named a debit tafsil.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> TransferCheckAshkhasVagozarAsync()
        {
            ReturnedSaveFuncInfo res = new();
            // Replaced after every cheque, so each progress event carries a fresh token and the
            // previous one is cancelled.
            CancellationTokenSource tknCheqMVagozar = new();
            try
            {
                if (EntitiesConfig?.Cheque?.ChequeM == true)
                {
                    int kol = 0;
                    IEnumerable<ReceptionCheckReportBusiness> listVagozar = await ReceptionCheckBusiness.GetAllAsync(ContextGuid, new ReceptionChequeFilter() { Status = PacketParser.Entities.ENUMCheck.PardakhteShode });
                    Guid cashierGuid = CashierBusiness.GetCurrentCashierGuid(ContextGuid);
                    // Kept so every cheque starts from the current cashier, whatever the previous
                    // cheque used.
                    Guid defaultCashierGuid = cashierGuid;
                    // The cheque list is already fetched, but mapping and saving wait until the
                    // Tafsil and Cashier steps have completed.
                    await Task.WhenAll(
                        TransferWaiter.Tafsil.TaskStatus.Task,
                        TransferWaiter.Cashier.TaskStatus.Task);

                    List<ReceptionCheckBusiness> lstAshkhasVagozar = await EntityCache.Mapping.BusinessMappers.ReceptionCheckMapper.Instance.MapListAsync(ContextGuidTransferMaliYear, listVagozar);
                    foreach (ReceptionCheckBusiness item in lstAshkhasVagozar ?? new())
                    {
                        // Counts processed cheques for progress; the 3rd of 10 reports total 10,
                        // current 3.
                        kol++;
                        // Stays Empty unless a pass operation supplies a debit tafsil; Empty skips
                        // the Vagozar operation below.
                        Guid uGuid = Guid.Empty;
                        cashierGuid = defaultCashierGuid;
                        ////آخرین چکی که پاس شده بوده که به دست همین چک رسیده
                        IEnumerable<ChequeMOperationBusiness> lst = await ChequeMOperationBusiness.GetAllAsync(ContextGuid, new ChequeMOperationFilter() { ChequeGuid = item.Guid });
                        if (lst != null && lst.Any())
                        {
                            // Picks the PardakhteShode operation with the highest Ordinal; with
                            // ordinals 1 (PardakhteShode), 2 (other), 3 (PardakhteShode) it takes
                            // 3.
                            ChequeMOperationBusiness lastPass = lst.OrderByDescending(q => q.Ordinal).FirstOrDefault(q => q.NewState == PacketParser.Entities.ENUMCheck.PardakhteShode);
                            if (lastPass != null)
                            {
                                uGuid = lastPass.DebitTafsilGuid ?? Guid.Empty;
                                // Only this cheque takes the operation's cashier; the next one
                                // starts again from the current cashier.
                                cashierGuid = lastPass.CashierGuid;
                            }
                        }
                        // The header is looked up only when MasterGuid is set; otherwise the ??
                        // fallbacks keep the cheque's existing A2re values.
                        ReceptionBusiness? resiv = null;
                        if (item.MasterGuid != null)
                            resiv = await ReceptionBusiness.GetAsync(ContextGuid, item.MasterGuid.Value,
                                PacketParser.Entities.EnSystem.FormSazan);
                        item.IsEnteghali = true;
                        item.Aval2re = true;
                        item.A2re_PardazandeMoeinGuid = resiv?.MoeinGuid ?? item.A2re_PardazandeMoeinGuid;
                        item.A2re_PardazandeTafsilGuid = resiv?.TafsilGuid ?? item.A2re_PardazandeTafsilGuid;
                        item.A2re_ReceptionDate = resiv?.Date ?? item.A2re_ReceptionDate;
                        // The opening credit side mirrors the cheque's current debit accounts.
                        item.CreditA2reMoeinGuid = item.DebitMoeinGuid;
                        item.CreditA2reTafsilGuid = item.DebitTafsilGuid;
                        // Cleared only after the header lookup, which needs MasterGuid; clearing
                        // earlier would skip it.
                        item.MasterGuid = null;
                        item.SanadNo = null;
                        item.Status = PacketParser.Entities.ENUMCheck.PardakhteShode;
                        // Fills UserGuid only when empty, using this cheque's cashier, either from
                        // the operation or the default.
                        if ((item?.UserGuid ?? Guid.Empty) == Guid.Empty)
                            item.UserGuid = cashierGuid;
                        // The cheque is saved before its operation is recorded, and each result is
                        // collected rather than thrown.
                        res.AddReturnedValue(await item.SaveAsync());
                        if (uGuid != Guid.Empty)
                        {
                            // The operation is marked as an opening transfer
                            // (IsAvalDoreTransfered) that does not affect the accounting document
                            // (IsSanadAffective false).
                            ChequeMOperationConfig cfg = new()
                            {
                                CashierGuid = cashierGuid,
                                ChequeGuid = item.Guid,
                                DateM = item.Date,
                                System = PacketParser.Entities.EnSystem.Customer,
                                IsSanadAffective = false,
                                IsAvalDoreTransfered = true,
                                DebitTafsilGuid = uGuid
                            };
                            res.AddReturnedValue(await ChequeMOperationBusiness.VagozarKardanAsync(ContextGuidTransferMaliYear, cfg));
                        }
                        tknCheqMVagozar?.Cancel();
                        tknCheqMVagozar = new CancellationTokenSource(60000);
                        var tkn = tknCheqMVagozar.Token;
                        // The total is listVagozar.Count(), so the source enumerable is counted
                        // again on every iteration.
                        TransferWaiter.ChequeMVagozar.PercentageAction.Invoke(new PercenteCompletedEventArgs(listVagozar?.Count() ?? 0, kol, item.Number, tkn));
                    }
                    tknCheqMVagozar?.Cancel();
                    tknCheqMVagozar = new CancellationTokenSource(60000);
                    CancellationToken invokeTkn = tknCheqMVagozar.Token;
                    // Not awaited: re-sends zero-count progress every 5 seconds until the 60000 ms
                    // token expires, then Task.Delay ends the loop by throwing.
                    Task.Run(async () =>
                    {
                        while (!invokeTkn.IsCancellationRequested)
                        {
                            TransferWaiter.ChequeMVagozar.PercentageAction?.Invoke(new PercenteCompletedEventArgs(0, 0, 0, invokeTkn));
                            await Task.Delay(5000, invokeTkn);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The first exception stops the loop, so the remaining cheques are not processed.
                res.AddReturnedValue(ex, "", nameof(TransferCheckAshkhasVagozarAsync));
            }
            finally
            {
                // Runs on both paths; TrySetResult ignores a second completion of the same
                // TaskStatus.
                TransferWaiter.ChequeMVagozar.Result.AddReturnedValue(res);
                TransferWaiter.ChequeMVagozar.TaskStatus.TrySetResult(!res.HasError);
                TransferWaiter.ReturnedResult.AddReturnedValue(res);
            }
            return res;
        }
        /// <summary>
        /// Paid-out cheques with status PardakhteShode and Not_IsPardakhtKharidMadeMoshkel = 1 are
        /// each reloaded, flagged IsTransferedAshkhasExpense, and given credit accounts copied from
        /// their debit side. Each is then detached from its master and document and saved.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> TransferCheckAshkhasPardakhtAsync()
        {
            ReturnedSaveFuncInfo res = new();
            CancellationTokenSource tknCheqMPardakht = new();
            try
            {
                if (EntitiesConfig?.Cheque?.ChequeSh == true)
                {
                    // Unlike the received-cheque method, this one waits before querying the
                    // cheques.
                    _ = await Task.WhenAll(TransferWaiter.Tafsil.TaskStatus.Task,
                        TransferWaiter.Cashier.TaskStatus.Task);
                    IEnumerable<PardakhtCheckShReportBusiness> listPardakht = await PardakhtCheckShBusiness.GetAllAsync(ContextGuid, new PardakhtChequeFilter() { Status = PacketParser.Entities.ENUMCheck.PardakhteShode, Not_IsPardakhtKharidMadeMoshkel = 1 });
                    int kol = 0;
                    foreach (PardakhtCheckShReportBusiness item in listPardakht ?? Enumerable.Empty<PardakhtCheckShReportBusiness>())
                    {
                        kol++;
                        // Each report row is reloaded as a full PardakhtCheckShBusiness, which is
                        // what gets modified and saved.
                        PardakhtCheckShBusiness _bProMelli = await PardakhtCheckShBusiness.GetAsync(ContextGuid, item.Guid);
                        _bProMelli.IsTransferedAshkhasExpense = true;
                        _bProMelli.CreditPardakhtMoeinGuid = _bProMelli.DebitMoeinGuid;
                        _bProMelli.CreditPardakhtTafsilGuid = _bProMelli.DebitTafsilGuid;
                        _bProMelli.Status = PacketParser.Entities.ENUMCheck.PardakhteShode;
                        _bProMelli.MasterGuid = null;
                        _bProMelli.SanadNo = null;
                        // This call is awaited, so it has finished before SaveAsync starts.
                        await _bProMelli.UpdateKhazeneTypeGuidThreadAsync(default);
                        res.AddReturnedValue(await _bProMelli.SaveAsync());
                        tknCheqMPardakht?.Cancel();
                        // Progress tokens here expire after 20 ms, while the trailing loop uses
                        // 60000 ms.
                        tknCheqMPardakht = new CancellationTokenSource(20);
                        var tkn = tknCheqMPardakht.Token;
                        TransferWaiter.ChequeMPardakht.PercentageAction?.Invoke(new PercenteCompletedEventArgs(listPardakht?.Count() ?? 0, kol, _bProMelli.Number, tkn));
                    }
                    tknCheqMPardakht?.Cancel();
                    tknCheqMPardakht = new CancellationTokenSource(60000);
                    CancellationToken invokeTkn = tknCheqMPardakht.Token;
                    Task.Run(async () =>
                    {
                        while (!invokeTkn.IsCancellationRequested)
                        {
                            TransferWaiter.ChequeMPardakht.PercentageAction?.Invoke(new PercenteCompletedEventArgs(0, 0, 0, invokeTkn));
                            await Task.Delay(5000, invokeTkn);
                        }
                    });
                }
                // Set only on the normal path; the catch path returns res without touching
                // IsSuccess.
                res.IsSuccess = !res.HasError;
                return res;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, "", nameof(TransferCheckAshkhasPardakhtAsync));
                return res;
            }
            finally
            {
                // Null-conditional access keeps this finally block from throwing when parts of
                // TransferWaiter are null.
                TransferWaiter?.ChequeMPardakht?.Result?.AddReturnedValue(res);
                TransferWaiter?.ChequeMPardakht?.TaskStatus?.TrySetResult(!res.HasError);
                TransferWaiter?.ReturnedResult?.AddReturnedValue(res);
            }
        }
    }
}
