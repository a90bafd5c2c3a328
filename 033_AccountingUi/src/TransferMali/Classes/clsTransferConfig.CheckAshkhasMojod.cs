/*
 * Copies the cheques that are in Mojod status into the transfer-year context as transferred
 * first-period records. It waits for the Tafsil and Cashier transfer tasks, maps the cheques, then
 * rewrites and saves each one. Progress goes to TransferWaiter.ChequeMMojod. The finally block
 * stores the outcome there and completes its TaskStatus, true only when no error was recorded, so
 * anything awaiting that task is released even after a failure.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Mapping;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.TransferMali.Classes
{
    public partial class clsTransferConfig
    {
        #region Cheque

        /// <summary>
        /// انتقال اشخاص متفرقه چک های موجود در کارتابل چک
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> TransferCheckAshkhasMojodAsync()
        {
            var result = new ReturnedSaveFuncInfo();

            var tokenSource = new CancellationTokenSource();
            try
            {
                // When cheque transfer is not enabled, the method returns an empty result, and the
                // finally block still marks the task as successful.
                if (EntitiesConfig?.Cheque?.ChequeM != true)
                    return result;
                var cashierGuid = CashierBusiness.GetCurrentCashierGuid(ContextGuid);

                // انتقال اشخاص متفرقه چک های موجود در کارتابل چک
                var list = await ReceptionCheckBusiness.GetAllAsync(ContextGuid,
                    filter: new ReceptionChequeFilter()
                    {
                        Status = ENUMCheck.Mojod
                    });

                var taskWaiter = TransferWaiter;
                // Mapping waits until both the Tafsil and the Cashier transfer tasks have
                // completed.
                await Task.WhenAll(taskWaiter.Tafsil.TaskStatus.Task, taskWaiter.Cashier.TaskStatus.Task);
                var receptionCheckList = await ReceptionCheckMapper.Instance.MapListAsync(ContextGuidTransferMaliYear, list);
                int index = 0;
                foreach (var item in receptionCheckList ?? new List<ReceptionCheckBusiness>())
                {
                    ReceptionBusiness reception = null;
                    index++;
                    if (item.MasterGuid != null)
                        reception = await ReceptionBusiness.GetAsync(ContextGuid, item.MasterGuid.Value);
                    item.IsEnteghali = true;
                    item.Aval2re = true;
                    // When the master reception is found, its payer accounts and date replace the
                    // cheque's own values; otherwise the existing values are kept.
                    item.A2re_PardazandeMoeinGuid = reception?.MoeinGuid ?? item.A2re_PardazandeMoeinGuid;
                    item.A2re_PardazandeTafsilGuid = reception?.TafsilGuid ?? item.A2re_PardazandeTafsilGuid;
                    item.A2re_ReceptionDate = reception?.Date ?? item.A2re_ReceptionDate;
                    // The credit side of the first-period record takes the cheque's debit
                    // accounts.
                    item.CreditA2reMoeinGuid = item.DebitMoeinGuid;
                    item.CreditA2reTafsilGuid = item.DebitTafsilGuid;
                    // The cheque is detached from its reception and loses its voucher number
                    // before it is saved.
                    item.MasterGuid = null;
                    item.SanadNo = null;
                    // A missing or empty user falls back to the cashier guid read before the loop.
                    if ((item?.UserGuid ?? Guid.Empty) == Guid.Empty)
                        item.UserGuid = cashierGuid;

                    var res = await item.SaveAsync(EnSystem.Accounting, 10);
                    result.AddReturnedValue(res);
                    if (TransferWaiter?.ChequeMMojod?.PercentageAction != null)
                    {
                        // Each report cancels the previous token and issues a new one that expires
                        // after 60000 ms. For example, the third of 5 cheques reports total 5,
                        // index 3.
                        tokenSource?.Cancel();
                        tokenSource = new CancellationTokenSource(60000);
                        var tokenCancel = tokenSource.Token;
                        TransferWaiter.ChequeMMojod.PercentageAction(new PercenteCompletedEventArgs(list?.Count() ?? 0, index, item.Number, tokenCancel));
                    }
                }

                if (TransferWaiter?.ChequeMMojod?.PercentageAction != null)
                {
                    tokenSource?.Cancel();
                    tokenSource = new CancellationTokenSource(60000);

                    var invokeTkn = tokenSource.Token;
                    // The final report sets the index equal to the total and runs in the
                    // background without being awaited.
                    _ = Task.Run(() => TransferWaiter.ChequeMMojod.PercentageAction(new PercenteCompletedEventArgs(list?.Count() ?? 0, list?.Count() ?? 0, "", invokeTkn)));
                }

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                result.AddReturnedValue(ex);
            }
            finally
            {
                TransferWaiter.ChequeMMojod.Result.AddReturnedValue(result);
                // TrySetResult does not throw if the task was already completed elsewhere.
                TransferWaiter.ChequeMMojod.TaskStatus.TrySetResult(!result.HasError);
                TransferWaiter.ReturnedResult.AddReturnedValue(result);
            }

            return result;
        }

        #endregion
    }
}
