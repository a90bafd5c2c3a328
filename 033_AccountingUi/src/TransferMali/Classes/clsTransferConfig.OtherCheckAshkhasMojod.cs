/*
 * Carries persons' cheques that are still in excerpted status into the target financial year as
 * opening items. The step runs only when the cheque module is enabled, and waits for the tafsil
 * and cashier transfers to finish. Each cheque is mapped into the new year's context, its
 * opening-entry fields are repointed, and it is saved, with progress reported per cheque. A
 * transfer voucher is then built from the original list. Whatever happens, the result goes to the
 * ChequeMMojod waiter and the shared transfer result, and that waiter's task completes true only
 * when no error was recorded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Tafsil;
using EntityCache.Business.Accounting.Tarfand;
using EntityCache.Business.Accounting.Transfer;
using EntityCache.Business.Cheque;
using EntityCache.Business.Common;
using EntityCache.Business.Kalas;
using EntityCache.Business.Persons;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Mapping.EntityMappers;
using EntityCache.Mapping.TarfandMap;
using FormCustom;
using PacketParser.AccountingEntities;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EntityLayer;
using EntityCache.Entity;
using EntityCache.TableSecond;
using PacketParser.EventArgs;
using PacketParser.Filters;
using PacketParser.Helper;
using PacketParser.Payamak.AccountingEntities;
using ReturnedBool = PacketParser.BusinessLayer.ReturnedBool;

namespace AccountingUi.TransferMali.Classes
{
    public partial class clsTransferConfig
    {
        /// <summary>
        /// بررسی های لازم قبل از انتقال مانده های چک های اشخاص 
        /// </summary>
        public async System.Threading.Tasks.Task<ReturnedSaveFuncInfo> TransferCheckAshkhasMojodAsync()
        {
            var retVal = new ReturnedSaveFuncInfo();
            IEnumerable<ReceptionCheckReportBusiness> list = null;
            var cl_ProgressBar = new CancellationTokenSource();
            try
            {
                // A missing config or disabled module returns an empty result, but the finally
                // block still completes the ChequeMMojod task with true.
                if (EntitiesConfig?.Cheque?.ChequeM != true)
                    return retVal;

                var userGuid = EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierGuid(ContextGuid);
                int counter = 0;
                list = await EntityCache.Business.ReceptionCheckBusiness.GetAllAsync(ContextGuid, new ReceptionChequeFilter()
                {
                    Status = ENUMCheck.Excerpted
                });

                // Mapping starts only after both the tafsil and cashier waiter task sources have
                // completed.
                await System.Threading.Tasks.Task.WhenAll(TransferWaiter.Tafsil.TaskStatus.Task,
                    TransferWaiter.Cashier.TaskStatus.Task);

                // Cheques read from the current context are mapped into the transfer-year context;
                // a null mapping result is treated as empty in the loop.
                var ashkhasList = await BusinessMappers.ReceptionCheckMapper.Instance.MapListAsync(ContextGuidTransferMaliYear, list, new List<ReceptionCheckBusiness>());

                foreach (ReceptionCheckBusiness ashkh in ashkhasList ?? new List<ReceptionCheckBusiness>())
                {
                    counter++;
                    ReceptionBusiness reception = null;
                    if (ashkh.MasterGuid != null)
                        reception = await EntityCache.Business.ReceptionBusiness.GetAsync(ContextGuid, ashkh.MasterGuid.Value,
                            EnSystem.SabtVaEdareAsnad);
                    ashkh.IsEnteghali = true;
                    ashkh.Aval2re = true;
                    // Payer fields come from the original reception when one is found, otherwise
                    // the cheque keeps its own; with a null MasterGuid, reception stays null and
                    // all three fields are unchanged.
                    ashkh.A2re_PardazandeMoeinGuid = reception?.MoeinGuid ?? ashkh.A2re_PardazandeMoeinGuid;
                    ashkh.A2re_PardazandeTafsilGuid = reception?.TafsilGuid ?? ashkh.A2re_PardazandeTafsilGuid;
                    ashkh.A2re_ReceptionDate = reception?.Date ?? ashkh.A2re_ReceptionDate;

                    // The opening credit side reuses the cheque's debit moein and tafsil.
                    ashkh.CreditA2reMoeinGuid = ashkh.DebitMoeinGuid;
                    ashkh.CreditA2reTafsilGuid = ashkh.DebitTafsilGuid;
                    // Master and voucher number are cleared so the saved cheque no longer points
                    // at the previous year's reception or voucher.
                    ashkh.MasterGuid = null;
                    ashkh.SanadNo = null;
                    // A user already set on the cheque is kept; only an empty one gets the current
                    // cashier.
                    if ((ashkh?.UserGuid ?? Guid.Empty) == Guid.Empty)
                        ashkh.UserGuid = userGuid;
                    retVal.AddReturnedValue(await ashkh.SaveAsync(EnSystem.AccountDari, 10));
                    reception = null;
                    // The previous progress token is cancelled and each report gets a fresh
                    // 60-second token; the total is the original list's count, so the 3rd of 10
                    // cheques reports 10 and 3.
                    cl_ProgressBar.Cancel();

                    cl_ProgressBar = new CancellationTokenSource(60000);
                    var cl_ProgressBartkn = cl_ProgressBar;
                    var token = cl_ProgressBartkn.Token;
                    TransferWaiter.ChequeMMojod.PercentageAction.Invoke(new PercenteCompletedEventArgs(list?.Count() ?? 0, counter, ashkh.Number, token));
                }
                cl_ProgressBar.Cancel();

                cl_ProgressBar = new CancellationTokenSource(60000);
                var invokeTkn = cl_ProgressBar.Token;
                // The voucher build is awaited, so its exceptions reach the catch below and this
                // method reports its result only after the voucher exists.
                async System.Threading.Tasks.Task StartChequeMMojodTransferAsync()
                {
                    // The voucher is built from the original list, not the mapped one, in the
                    // transfer year's context, with a token that times out after 60 seconds.
                    var sanadList = await EntityCache.Business.ReceptionCheckBusiness.BuildTransferMSanad(ContextGuidTransferMaliYear, EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierGuid(ContextGuid), EnSystem.SabtVaEdareAsnad, false, list, true, false, null, invokeTkn);
                }

                await System.Threading.Tasks.Task.Run(StartChequeMMojodTransferAsync);


                userGuid = Guid.Empty;
            }
            catch (Exception ex)
            {
                // Logging and recording the exception sets HasError, so the finally block
                // completes the waiter's task with false.
                Serilog.Log.Error(ex, "");
                retVal.AddReturnedValue(ex, "");
            }
            finally
            {
                TransferWaiter.ChequeMMojod.Result.AddReturnedValue(retVal);
                TransferWaiter.ChequeMMojod.TaskStatus.TrySetResult(!retVal.HasError);
                TransferWaiter.ReturnedResult.AddReturnedValue(retVal);
            }

            return retVal;
        }
    }
}
