using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Business.Accounting.Khazane.Pardakht;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Filters.Configs;
using Serilog;

namespace AccountingUi.TransferMali.Classes
{
    public partial class clsTransferConfig
    {
        /// <summary>
        /// Carries every received cheque in the handed-over state into the new year as an
        /// opening-balance cheque, then re-records its hand-over there. Reads come from
        /// ContextGuid; mapping and saves target ContextGuidTransferMaliYear.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> TransferCheckAshkhasVagozarAsync()
        {
            var ret = new ReturnedSaveFuncInfo();
            CancellationTokenSource tpcts = new CancellationTokenSource();
            try
            {
                // With cheque handling off this returns an empty result, but the finally block
                // still posts it and completes the waiter with success.
                if (EntitiesConfig?.Cheque?.ChequeM != true) return ret;

                var listVagozarResult = await ReceptionCheckBusiness.GetAllAsync(ContextGuid,
                    new ReceptionChequeFilter()
                    {
                        Status = ENUMCheck.vagozarshode
                    }
                );
                int i = 0;
                IEnumerable<ReceptionCheckReportBusiness> listVagozar = listVagozarResult;
                var cashierGuid = CashierBusiness.GetCurrentCashierGuid(ContextGuid);
                var defaultCashierGuid = cashierGuid;
                // Mapping into the new year starts only after both the Tafsil and the Cashier
                // transfers have completed.
                await Task.WhenAll(TransferWaiter.Tafsil.TaskStatus.Task, TransferWaiter.Cashier.TaskStatus.Task);
                var listVagozarBusiness = await
                    EntityCache.Mapping.BusinessMappers.ReceptionCheckMapper.Instance
                        .MapListAsync(ContextGuidTransferMaliYear,
                            listVagozar, new List<ReceptionCheckBusiness>()) ?? new List<ReceptionCheckBusiness>();
                foreach (var crm in listVagozarBusiness)
                {
                    i++;
                    cashierGuid = defaultCashierGuid;
                    var debitTafsilGuid = Guid.Empty;
                    var vagozarDate = crm.Date;
                    var tacikmi = await ChequeMOperationBusiness.GetAllAsync(ContextGuid,
                        new ChequeMOperationFilter()
                            { ChequeGuid = crm.Guid });
                    // The latest hand-over operation by Ordinal supplies the receiving party,
                    // cashier and date; without one, the cheque keeps its own date.
                    var mBusiness =
                        tacikmi?.Where(q => q.NewState == ENUMCheck.vagozarshode)
                            .OrderByDescending(q => q.Ordinal)
                            .FirstOrDefault();
                    if (mBusiness != null)
                    {
                        // A null DebitTafsilGuid leaves debitTafsilGuid empty, so no hand-over is
                        // re-recorded for this cheque.
                        debitTafsilGuid = mBusiness.DebitTafsilGuid ?? Guid.Empty;
                        // Only this cheque takes the operation's cashier; the next one starts
                        // again from the current cashier.
                        cashierGuid = mBusiness.CashierGuid;
                        vagozarDate = mBusiness.DateM;
                    }

                    ReceptionBusiness rnew = null;
                    if (crm.MasterGuid != null)
                        rnew = await ReceptionBusiness.GetAsync(ContextGuid, (Guid)crm.MasterGuid,
                            EnSystem.Khazane);
                    // The payer and reception date come from the original reception when it still
                    // exists. The old debit side becomes the opening credit side.
                    crm.IsEnteghali = true;
                    crm.Aval2re = true;
                    crm.A2re_PardazandeMoeinGuid =
                        rnew != null ? rnew.MoeinGuid : crm.A2re_PardazandeMoeinGuid;
                    crm.A2re_PardazandeTafsilGuid =
                        rnew != null ? rnew.TafsilGuid : crm.A2re_PardazandeTafsilGuid;
                    crm.A2re_ReceptionDate =
                        rnew != null ? rnew.Date : crm.A2re_ReceptionDate;
                    crm.CreditA2reMoeinGuid = crm.DebitMoeinGuid;
                    crm.CreditA2reTafsilGuid = crm.DebitTafsilGuid;
                    // The cheque is detached from its reception and document so it stands alone as
                    // an opening entry.
                    crm.MasterGuid = null;
                    crm.SanadNo = null;
                    crm.Status = ENUMCheck.vagozarshode;
                    if ((crm?.UserGuid ?? Guid.Empty) == Guid.Empty) crm.UserGuid = cashierGuid;
                    ret.AddReturnedValue(await crm.SaveAsync(EnSystem.Transfer));
                    // The hand-over is re-recorded only when a receiving party was found. It
                    // creates no accounting document and is flagged as an opening transfer.
                    if (debitTafsilGuid != Guid.Empty)
                    {
                        var configSanad = new ChequeMOperationConfig()
                        {
                            CashierGuid = cashierGuid,
                            ChequeGuid = crm.Guid,
                            DateM = vagozarDate,
                            System = EnSystem.Accounting,
                            IsSanadAffective = false,
                            IsAvalDoreTransfered = true,
                            DebitTafsilGuid = debitTafsilGuid
                        };
                        ret.AddReturnedValue(await ChequeMOperationBusiness.VagozarKardanAsync(ContextGuidTransferMaliYear, configSanad));
                    }


                    // Each report cancels the previous token and passes a fresh one that expires
                    // after 60 seconds.
                    if (TransferWaiter?.ChequeMVagozar?.PercentageAction != null)
                    {
                        tpcts?.Cancel();
                        tpcts = new CancellationTokenSource(60000);
                        TransferWaiter?.ChequeMVagozar?.PercentageAction(new PacketParser.EventArgs.PercenteCompletedEventArgs(
                            listVagozar?.Count() ?? 0, i, crm.Number, tpcts.Token));
                    }
                }

                // A final 0/0/0 report signals the end. It is not awaited.
                if (TransferWaiter?.ChequeMVagozar?.PercentageAction != null)
                {
                    tpcts?.Cancel();
                    tpcts = new CancellationTokenSource(60000);
                    var invokeTkn = tpcts.Token;
                    Task.Run(() => TransferWaiter?.ChequeMVagozar?.PercentageAction(
                        new PacketParser.EventArgs.PercenteCompletedEventArgs(0, 0, "", invokeTkn)));
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // This always runs, so the coordinator is never left waiting. TrySetResult ignores
                // any later attempt to complete the same task.
                TransferWaiter.ChequeMVagozar.Result.AddReturnedValue(ret);
                TransferWaiter.ChequeMVagozar.TaskStatus.TrySetResult(!ret.HasError);
                TransferWaiter.ReturnedResult.AddReturnedValue(ret);
            }

            return ret;
        }
#if false // another version: reads PardakhtEnteghaliGuid, which no cheque entity of this version holds
        /// <summary>
        /// Resets paid cheques in the transfer state to not handed over.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> TransferCheckShAshkhasPardakhtEnteghaliAsync()
        {
            var ret = new ReturnedSaveFuncInfo();
            CancellationTokenSource tpcts = new CancellationTokenSource();
            try
            {
                if (EntitiesConfig?.Cheque?.ChequeM != true) return ret;
                tpcts = new CancellationTokenSource();
                var listBPardakhtResult =
                    await PardakhtCheckShReportBusiness.GetAllAsync(ContextGuid, new ReceptionChequeFilter()
                    {
                        Status = ENUMCheck.PardakhtiEnteghal
                    });
                int i = 0;
                IEnumerable<PardakhtCheckShReportBusiness> listBPardakht = listBPardakhtResult;
                await Task.WhenAll(TransferWaiter.Tafsil.TaskStatus.Task, TransferWaiter.Cashier.TaskStatus.Task);
                var cashierGuid = CashierBusiness.GetCurrentCashierGuid(ContextGuid);
                if (listBPardakht != null)
                    foreach (var chequeMBusiness in listBPardakht?.Where(q => q.IsEnteghali))
                    {
                        // Cheques without a transfer record are left unchanged.
                        if ((chequeMBusiness?.PardakhtEnteghaliGuid ?? Guid.Empty) == Guid.Empty) continue;
                        PardakhtCheckShBusiness crm = await PardakhtCheckShBusiness.GetAsync(ContextGuid, (Guid)chequeMBusiness.Guid);
                        var pardakhtEnthegaliBusiness =await PardakhtChequeEntezamiBusiness.GetAsync(ContextGuid, (Guid)crm.PardakhtEnteghaliGuid);
                        var pardakhtEnteghaliOld = await PardakhtChequeEntezamiBusiness.GetAsync(ContextGuid, (Guid)crm.PardakhtEnteghaliGuid);
                        // The cheque stays flagged as transferred only when its transfer record is
                        // found in neither the current nor the old context.
                        crm.IsEnteghali = pardakhtEnthegaliBusiness == null && pardakhtEnteghaliOld == null;
                        crm.Status = ENUMCheck.VagozariNashode;
                        ret.AddReturnedValue(await crm.SaveAsync(EnSystem.Transfer));
                    }

                if (TransferWaiter?.ChequeMEnteghali?.PercentageAction != null)
                {
                    tpcts?.Cancel();
                    tpcts = new CancellationTokenSource(60000);
                    TransferWaiter?.ChequeMEnteghali?.PercentageAction(
                        new PacketParser.EventArgs.PercenteCompletedEventArgs(listBPardakht?.Count() ?? 0, i, "",
                            tpcts.Token));
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                TransferWaiter.ChequeMEnteghali.Result.AddReturnedValue(ret);
                TransferWaiter.ChequeMEnteghali.TaskStatus.TrySetResult(!ret.HasError);
                TransferWaiter.ReturnedResult.AddReturnedValue(ret);
                // This end signal goes out even after an error.
                if (TransferWaiter?.ChequeMEnteghali?.PercentageAction != null)
                {
                    tpcts?.Cancel();
                    tpcts = new CancellationTokenSource(60000);
                    Task.Run(() => TransferWaiter?.ChequeMEnteghali?.PercentageAction(
                        new PacketParser.EventArgs.PercenteCompletedEventArgs(0, 0, "", tpcts.Token)));
                }
            }

            return ret;
        }
#endif
    }
}
