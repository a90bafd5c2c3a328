/*
 * Copies personal cheques from the current context (ContextGuid) into the target context
 * (ContextGuidTransferMaliYear). One method handles cheques with status Pardakht_Shode and the
 * other those with status MojodiEntezami. Each does nothing until EntitiesConfig.Cheque.ChequeSh
 * is true, then waits for the Tafsil and Cashier waiter tasks, loads the filtered cheque list,
 * re-reads each full record, maps it into a new object for the target context, sets its flags and
 * account guids, and saves it. Progress goes to the step's PercentageAction, and results pile up
 * in one ReturnedSaveFuncInfo that the finally block publishes to the step's waiter and to the
 * shared ReturnedResult.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Khazane.Pardakht;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Mapping.BusinessMappers.Accounting.Khazane.Pardakht;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Filters;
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
        private async Task<ReturnedSaveFuncInfo> TransferCheckShakhsiPardakhtaniAsync()
        {
            ReturnedSaveFuncInfo? returnedSaveFunc = new ReturnedSaveFuncInfo();
            var tokenSource = new CancellationTokenSource();
            try
            {
                CashierBusiness.GetCurrentCashierGuid(this.ContextGuid);
                if (EntitiesConfig?.Cheque?.ChequeSh == true)
                {
                    // Only completion of these steps matters; their boolean result is not checked,
                    // so this transfer proceeds even if those steps reported false.
                    await Task.WhenAll(TransferWaiter.Tafsil.TaskStatus.Task, TransferWaiter.Cashier.TaskStatus.Task);

                    // A null list becomes an empty one, so the loop is skipped and only the final
                    // progress call, with (0, 0), is made.
                    IEnumerable<PardakhtCheckShReportBusiness>? items = await PardakhtCheckShBusiness.GetAllAsync(this.ContextGuid, new PardakhtChequeFilter()
                    {
                        Status = ENCheckSHStatus.Pardakht_Shode,
                    }) ?? new List<PardakhtCheckShReportBusiness>();

                    int counter = 0;
                    foreach (var item in items)
                    {
                        counter++;

                        // The list holds report rows, so the full business object is fetched by
                        // Guid before mapping.
                        PardakhtCheckShBusiness? kh_PardakhtCheck = await PardakhtCheckShBusiness.GetAsync(this.ContextGuid, item.Guid);
                        PardakhtReportBusiness? kh_Pardakht = null;
                        // With a null or empty MasterGuid, kh_Pardakht stays null and the account
                        // guids below fall back to the cheque's own values.
                        if ((kh_PardakhtCheck?.MasterGuid ?? Guid.Empty) != Guid.Empty)
                        {
                            kh_Pardakht = await PardakhtReportBusiness.GetAsync(ContextGuid, kh_PardakhtCheck!.MasterGuid!.Value);
                        }

                        // The mapped copy is built on a new object created for the target context,
                        // not on the source record.
                        var temp_Pardakht = await PardakhtCheckShMapper.Instance.MapAsync(this.ContextGuidTransferMaliYear, kh_PardakhtCheck!, new PardakhtCheckShBusiness(this.ContextGuidTransferMaliYear));
                        temp_Pardakht.Aval2re = true;
                        temp_Pardakht.IsEnteghali = true;
                        // The ?? fallback is per field: a found master with a null TafsilGuid
                        // still falls back to the cheque's A2re_TafsilGuid.
                        temp_Pardakht.A2re_TafsilGuid = kh_Pardakht?.TafsilGuid ?? kh_PardakhtCheck?.A2re_TafsilGuid;
                        temp_Pardakht.A2re_MoeinGuid = kh_Pardakht?.MoeinGuid ?? kh_PardakhtCheck?.A2re_MoeinGuid;
                        //2025-11-10 خودش باید ایجاد شود
                        temp_Pardakht.MasterGuid = null;

                        // Each save's returned info is merged in, so a save that returns an error
                        // does not end the loop.
                        returnedSaveFunc.AddReturnedValue(await temp_Pardakht.SaveAsync((EnSystem)3, 10));

                        if (this.TransferWaiter?.ChequeShPardakhtani?.PercentageAction is not null)
                        {
                            // The previous token source is cancelled before a new one is made, so
                            // each progress event carries a fresh token that cancels itself after
                            // 60 seconds.
                            tokenSource?.Cancel();
                            tokenSource = new CancellationTokenSource(60000);
                            var token = tokenSource.Token;

                            // Reports total, position and cheque number; with 3 cheques the calls
                            // are (3, 1), (3, 2), (3, 3), followed by the final call below.
                            this.TransferWaiter.ChequeShPardakhtani.PercentageAction(new PercenteCompletedEventArgs(items?.Count() ?? 0, counter, item.Number, token));
                        }
                    }
                    // A closing call always reports total out of total with an empty number,
                    // marking the step finished even when nothing was copied.
                    if (this.TransferWaiter?.ChequeShPardakhtani?.PercentageAction is not null)
                    {
                        tokenSource?.Cancel();
                        tokenSource = new CancellationTokenSource(60000);
                        var token = tokenSource.Token;
                        this.TransferWaiter.ChequeShPardakhtani.PercentageAction(new PercenteCompletedEventArgs(items?.Count() ?? 0, items?.Count() ?? 0, "", token));
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and added to the same result, so callers see it through
                // the result rather than as a throw.
                Log.Error(ex, "");
                returnedSaveFunc.AddReturnedValue(ex);
            }
            finally
            {
                // Runs on success and on failure, so anything awaiting this step's TaskStatus is
                // always released; TrySetResult does not throw if the task is already completed.
                this.TransferWaiter.ChequeShPardakhtani.Result.AddReturnedValue(returnedSaveFunc);
                this.TransferWaiter.ChequeShPardakhtani.TaskStatus.TrySetResult(!returnedSaveFunc.HasError);
                this.TransferWaiter.ReturnedResult.AddReturnedValue(returnedSaveFunc);
            }
            return returnedSaveFunc;
        }
        /// <summary>
        /// Same flow as the Pardakhtani transfer, but for MojodiEntezami cheques, each needing a
        /// matching entezami record, and saved through the entezami copy.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> TransferCheckShakhsiEntezamiAsync()
        {
            ReturnedSaveFuncInfo? returnedSaveFunc = new ReturnedSaveFuncInfo();
            var tokenSource = new CancellationTokenSource();
            try
            {
                CashierBusiness.GetCurrentCashierGuid(this.ContextGuid);
                if (EntitiesConfig?.Cheque?.ChequeSh == true)
                {
                    await Task.WhenAll(TransferWaiter.Tafsil.TaskStatus.Task, TransferWaiter.Cashier.TaskStatus.Task);

                    IEnumerable<PardakhtCheckShReportBusiness>? items = await PardakhtCheckShBusiness.GetAllAsync(this.ContextGuid, new PardakhtChequeFilter()
                    {
                        Status = ENCheckSHStatus.MojodiEntezami,
                    }) ?? new List<PardakhtCheckShReportBusiness>();
                    // The counter advances even for skipped cheques, so reported positions can
                    // jump; with items 1 and 3 valid, progress shows 1, then 3.
                    int counter = 0;
                    foreach (var item in items)
                    {
                        counter++;

                        PardakhtCheckShBusiness? kh_PardakhtCheck = await PardakhtCheckShBusiness.GetAsync(this.ContextGuid, item.Guid);
                        if (kh_PardakhtCheck != null)
                        {
                            // The entezami record is looked up with the same item.Guid used for
                            // the cheque.
                            PardakhtChequeEntezamiBusiness? kh_PardakhtEntezami = await PardakhtChequeEntezamiBusiness.GetAsync(this.ContextGuid, item.Guid);

                            // A cheque without an entezami record is skipped entirely: it is not
                            // saved and no progress is reported for it.
                            if (kh_PardakhtEntezami != null)
                            {
                                var temp_Entezami = await PardakhtChequeEntezamiMapper.Instance.MapAsync(this.ContextGuidTransferMaliYear, kh_PardakhtEntezami);
                                var temp_Pardakht = await PardakhtCheckShMapper.Instance.MapAsync(this.ContextGuidTransferMaliYear, kh_PardakhtCheck!, new PardakhtCheckShBusiness(this.ContextGuidTransferMaliYear));
                                temp_Pardakht.Aval2re = true;
                                temp_Pardakht.IsEnteghali = true;
                                // Account guids come only from the entezami credit side, with no
                                // fallback to the cheque's own values.
                                temp_Pardakht.A2re_TafsilGuid = kh_PardakhtEntezami!.CreditTafsilGuid;
                                temp_Pardakht.A2re_MoeinGuid = kh_PardakhtEntezami!.CreditMoeinGuid;
                                //2025-11-10 خودش باید ایجاد شود
                                temp_Pardakht.MasterGuid = null;
                                // The status is set explicitly on the copy so the copied cheque
                                // keeps MojodiEntezami.
                                temp_Pardakht.Status = ENCheckSHStatus.MojodiEntezami;

                                // The cheque copy is attached to the entezami copy, and only the
                                // entezami copy's SaveAsync is called below.
                                temp_Entezami.SetPardakht(temp_Pardakht);
                                returnedSaveFunc.AddReturnedValue(await temp_Entezami.SaveAsync((EnSystem)5));

                                if (this.TransferWaiter?.ChequeShEntezami?.PercentageAction is not null)
                                {
                                    tokenSource?.Cancel();
                                    tokenSource = new CancellationTokenSource(60000);
                                    var token = tokenSource.Token;
                                    this.TransferWaiter.ChequeShEntezami.PercentageAction(new PercenteCompletedEventArgs(items?.Count() ?? 0, counter, item.Number, token));
                                }
                            }


                        }
                    }
                    // Final progress call reports total out of total, as in the Pardakhtani
                    // transfer.
                    if (this.TransferWaiter?.ChequeShEntezami?.PercentageAction is not null)
                    {
                        tokenSource?.Cancel();
                        tokenSource = new CancellationTokenSource(60000);
                        var token = tokenSource.Token;
                        this.TransferWaiter.ChequeShEntezami.PercentageAction(new PercenteCompletedEventArgs(items?.Count() ?? 0, items?.Count() ?? 0, "", token));
                    }
                }




            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                returnedSaveFunc.AddReturnedValue(ex);
            }
            finally
            {
                // Always publishes the result and completes the ChequeShEntezami TaskStatus, true
                // only when no error was recorded.
                this.TransferWaiter.ChequeShEntezami.Result.AddReturnedValue(returnedSaveFunc);
                this.TransferWaiter.ChequeShEntezami.TaskStatus.TrySetResult(!returnedSaveFunc.HasError);
                this.TransferWaiter.ReturnedResult.AddReturnedValue(returnedSaveFunc);
            }
            return returnedSaveFunc;
        }
    }
}
