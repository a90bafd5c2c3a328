/*
 * Moves spent received cheques into the new fiscal year as opening-period cheques, but only when
 * the ChequeMKharjShode flag in EntitiesConfig is set. It reads the cheques from the current
 * context dated from ChequeMDate and maps them into the transfer-year context. It waits for the
 * Tafsil and Cashier transfers, then re-saves each cheque and records its spend operation in the
 * new year. It reports progress for each cheque and at the end publishes the outcome to
 * TransferWaiter.ChequeMKharjShode. Finally it starts SaveSalExpiredThread in the background.
 */
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Engines;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.BusinessLayer;
using static PacketParser.DefaultsCoding.ParentDefaults;
using PacketParser.EventArgs;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Filters.Configs;
using PacketParser.Filters;

namespace AccountingUi.TransferMali.Classes
{
public partial class clsTransferConfig
    {
        public async Task<ReturnedSaveFuncInfo> TransferCheckAshkhasKharjAsync()
        {
            ReturnedSaveFuncInfo returned = new ReturnedSaveFuncInfo();
            // The progress loop replaces this source for every cheque, cancelling the previous one
            // before creating a new 60-second one.
            CancellationTokenSource cts = new CancellationTokenSource(); 

            try
            {
                // A null EntitiesConfig or Cheque also returns the empty result, and the finally
                // block still publishes it and completes the task status.
                if (EntitiesConfig?.Cheque?.ChequeMKharjShode != true)
                {
                    return returned;
                }

                int index = 0;
                ReceptionChequeFilter filter = new ReceptionChequeFilter() { Status = ENUMCheck.prsKharj , DateFrom = this.ChequeMDate};
                // Cheques are read from ContextGuid, the source context, and then mapped into
                // ContextGuidTransferMaliYear.
                var listKharj =await ReceptionCheckBusiness.GetAllAsync(ContextGuid, filter,default ,"");
                Guid cashierGuid = CashierBusiness.GetCurrentCashierGuid(ContextGuid);
                Guid defaultCashierGuid = cashierGuid;
                List<ReceptionCheckBusiness> list = await ReceptionCheckMapper.Instance.MapListAsync(ContextGuidTransferMaliYear, listKharj, new List<ReceptionCheckBusiness>());
                // Blocks until both the Tafsil and Cashier transfer tasks complete, before any
                // cheque is saved.
                await Task.WhenAll(TransferWaiter.Tafsil.TaskStatus.Task, TransferWaiter.Cashier.TaskStatus.Task);
                // A null mapped list is treated as empty.
                foreach (var item in list ?? new())
                {
                    index++;
                    cashierGuid = defaultCashierGuid;
                    Guid user = Guid.Empty;
                    Guid? tafsil = null;
                    var chequeMList = await ChequeMOperationBusiness.GetAllAsync(ContextGuid, new ChequeMOperationFilter() { ChequeGuid = item.Guid });
                    if (chequeMList != null && chequeMList.Any())
                    {
                        // Takes the spend operation with the highest Ordinal, so with spend
                        // operations at ordinals 1 and 2 and another kind at 3, ordinal 2 is used.
                        // If operations exist but none is a spend, the payment fallback is not
                        // tried.
                        var chequeM = chequeMList.OrderByDescending(q => q.Ordinal).FirstOrDefault(q => q.NewState == ENUMCheck.prsKharj);
                        if (chequeM != null)
                        {
                            // cashierGuid is reset per cheque, so a cheque with no match in
                            // either source keeps the current cashier.
                            cashierGuid = chequeM.CashierGuid;
                            user = chequeM.DebitMoeinGuid;
                            tafsil = chequeM.DebitTafsilGuid;
                        }
                    }
                    else
                    {
                        // The payment lookup is used only when the cheque has no operations at
                        // all.
                        var pcmList = await PardakhtCheckMBusiness.GetAllAsync(ContextGuid, item.Guid);                        
                        if (pcmList != null && pcmList.Any())
                        {
                            var pcm = pcmList.FirstOrDefault(q => q.MasterGuid != Guid.Empty);
                            if (pcm != null)
                            {
                                var pardakht = await PardakhtBusiness.GetAsync(ContextGuid, pcm.MasterGuid);
                                if (pardakht != null)
                                {
                                    // The cashier comes from the payment's UserGuid.
                                    cashierGuid = pardakht.UserGuid;
                                    user = pardakht.MoeinGuid;
                                    tafsil = pardakht.TafsilGuid;
                                }
                            }
                        }
                    }
                    // Without a MasterGuid no receipt is loaded, and the payer fields below keep
                    // their mapped values.
                    ReceptionBusiness reception = item.MasterGuid.HasValue ? await ReceptionBusiness.GetAsync(ContextGuid, item.MasterGuid.Value, EnSystem.saKala, null) : null;
                    item.IsEnteghali = true;
                    item.Aval2re = true;
                    item.A2re_PardazandeMoeinGuid = reception?.MoeinGuid ?? item.A2re_PardazandeMoeinGuid;
                    item.A2re_PardazandeTafsilGuid = reception?.TafsilGuid ?? item.A2re_PardazandeTafsilGuid;
                    item.A2re_ReceptionDate =reception?.Date ?? item.A2re_ReceptionDate;
                    // The credit side is fixed to MoeinCoding.CLSMoein15 with no tafsil. Clearing
                    // MasterGuid detaches the cheque from its source receipt.
                    item.CreditA2reMoeinGuid = MoeinCoding.CLSMoein15;
                    item.CreditA2reTafsilGuid = null;
                    item.MasterGuid = null;
                    item.Status = ENUMCheck.prsKharj;
                    // The save result is only recorded, and the spend operation runs whatever it
                    // returned.
                    returned.AddReturnedValue(await item.SaveAsync(EnSystem.saHesabdari), ReturnedState.Sucsess);
                    var inf = new ChequeMOperationConfig() { CashierGuid = cashierGuid, ChequeGuid = item.Guid, DateM = item.Date, System = EnSystem.saHesabdari, IsSanadAffective = false ,IsAvalDoreTransfered=true};
                    // When neither source matched, user is Guid.Empty and tafsil is null.
                    returned.AddReturnedValue(await ChequeMOperationBusiness.KharjKardanAsync(ContextGuidTransferMaliYear, inf, null, user, tafsil), ReturnedState.Sucsess);
                    cts?.Cancel();
                    cts = new CancellationTokenSource(60000);
                    var token = cts.Token;
                    // The total is the unmapped count, or 0 when listKharj is null.
                    TransferWaiter.ChequeMKharjShode.PercentageAction.Invoke(new PercenteCompletedEventArgs(listKharj?.Count() ?? 0, index, item.Number, token));
                }
                cts?.Cancel();
                cts = new CancellationTokenSource(60000);
                var invokeTkn = cts.Token;
                // Not awaited, so exceptions from this thread are not caught by this method.
                _ = Task.Run(() => clsSaveSalExpireds.SaveSalExpiredThread(this,invokeTkn));

            }
            catch (Exception e)
            {
                // An exception stops the remaining cheques, and cheques already saved stay saved.
                Log.Error(e, "");
                returned.AddReturnedValue(e);
            }
            finally
            {
                TransferWaiter.ChequeMKharjShode.Result.AddReturnedValue(returned);
                // The status is completed with true only when no error was collected.
                TransferWaiter.ChequeMKharjShode.TaskStatus.TrySetResult(!returned.HasError);
                TransferWaiter.ReturnedResult.AddReturnedValue(returned);
            }
            return returned;
        }
    }
}
