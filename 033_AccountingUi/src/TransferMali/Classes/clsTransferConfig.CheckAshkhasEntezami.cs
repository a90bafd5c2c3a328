/*
 * Copies reception cheques in Entezami status into the transfer year's context. Each one is
 * rebuilt from its cheque record and its entezami record, then saved. The work waits for the
 * Tafsil and Cashier steps, reports progress per cheque, and publishes its result into the
 * ChequeMEntezami slot of TransferWaiter. That slot's TaskStatus is set so that steps awaiting it
 * can continue.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Business.Accounting.Khazane.Reception;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Mapping.BusinessMappers.Accounting.Cheque;
using FormCustom.Forms;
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

        public async Task<ReturnedSaveFuncInfo> TransferCheckAshkhasEntezamiAsync()
        {
            ReturnedSaveFuncInfo retVal= new ReturnedSaveFuncInfo();

            try
            {
                // When the option is off or the config is null, an empty result is returned; the
                // finally block still runs, so TaskStatus gets true.
                if (EntitiesConfig?.Cheque?.ChequeM != true)
                    return retVal;

                #region update reception guid
                IEnumerable<ReceptionCheckReportBusiness> listEntezami = await EntityCache.Business.ReceptionCheckBusiness.GetAllAsync(
                    ContextGuid, new ReceptionChequeFilter { Status = ENUMCheck.Entezami }).ConfigureAwait(false);

                int rowcount =0;
                EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierGuid(ContextGuid);
                // Blocks until the task sources of both the Tafsil and Cashier steps complete.
                await Task.WhenAll(TransferWaiter.Tafsil.TaskStatus.Task, TransferWaiter.Cashier.TaskStatus.Task).ConfigureAwait(false);
                #endregion

                CancellationTokenSource cancellationToken=new CancellationTokenSource();

                // A null list is treated as empty, so the loop simply does nothing.
                foreach (var item in listEntezami ?? new List<ReceptionCheckReportBusiness>())
                {
                    rowcount++;
                    // Reloads the full cheque by Guid. Cheques lacking either this record or an
                    // entezami record are skipped without adding an error.
                    var check = await EntityCache.Business.ReceptionCheckBusiness.GetAsync(ContextGuid, item.Guid).ConfigureAwait(false);

                    if (check == null)
                        continue;
                    var entezami = await EntityCache.Business.Accounting.Khazane.Reception.
                        ReceptionChequeEntezamiBusiness.GetAsync(ContextGuid, item.Guid).ConfigureAwait(false);
                    if (entezami == null)
                        continue;

                    // Maps the entezami record into the target year context; the resulting object
                    // is the one saved below.
                    var debit = await EntityCache.Mapping.BusinessMappers.Accounting.
                        Khazane.Reception.ReceptionChequeEntezamiMapper.Instance
                        .MapAsync(ContextGuidTransferMaliYear, entezami).ConfigureAwait(false);

                    // Maps the cheque onto a new ReceptionCheckBusiness bound to the target year
                    // context.
                    var reception = await  EntityCache.Mapping.BusinessMappers.ReceptionCheckMapper.Instance
                        .MapAsync(ContextGuidTransferMaliYear, check, new ReceptionCheckBusiness(ContextGuidTransferMaliYear)).ConfigureAwait(false);

                    // Marks it as a transferred opening cheque: the payer comes from the entezami
                    // debit side and the receiver from its credit side.
                    reception.IsEnteghali = true;
                    reception.Aval2re = true;
                    reception.A2re_PardazandeMoeinGuid = entezami.DebitMoeinGuid;//moein pardakht
                    reception.A2re_PardazandeTafsilGuid = entezami.DebitTafsilGuid;//tafsil pardakht
                    reception.A2re_ReceptionDate = entezami.ReceptionDateM;
                    reception.CreditA2reMoeinGuid = entezami.CreditMoeinGuid;//moein dryaft
                    reception.CreditA2reTafsilGuid = entezami.CreditTafsilGuid; //tafsil dryaft
                    // Clears MasterGuid and keeps the Entezami status in the new year.
                    reception.MasterGuid = null;
                    reception.Status = ENUMCheck.Entezami;
                    reception.UserGuid = entezami.CashierGuid; 
                    // Attaches the reception before SaveAsync, so that the save call carries it.
                    debit.SetReception(reception);//reception

                    // Each save result is accumulated, and the loop continues after a failed save.
                    var retValTmp = await debit.SaveAsync(EnSystem.Transfer).ConfigureAwait(false);
                    retVal.AddReturnedValue(retValTmp);

                    if (TransferWaiter?.ChequeMEntezami?.PercentageAction != null)
                    {
                        // Each report cancels the previous token and creates one that expires
                        // after 60000 ms. For example, with 5 cheques, the third reports total 5
                        // and done 3.
                        cancellationToken?.Cancel();
                        cancellationToken = new CancellationTokenSource(60000);
                        CancellationToken _invokeTkn = cancellationToken.Token;
                        TransferWaiter.ChequeMEntezami.PercentageAction(new PercenteCompletedEventArgs(listEntezami != null ? listEntezami.Count() : 0,
                           rowcount, item.Number, _invokeTkn));
                    }
                }


                if (TransferWaiter?.ChequeMEntezami?.PercentageAction != null)
                {
                    cancellationToken?.Cancel();
                    cancellationToken = new CancellationTokenSource(60000);
                    CancellationToken _invokeTkn = cancellationToken.Token;

                    // A final report with zero counts and an empty number is queued on the thread
                    // pool and not awaited.
                    Task.Run(() => TransferWaiter.ChequeMEntezami.PercentageAction(new PercenteCompletedEventArgs(0,
                       0, "", _invokeTkn)));
                }


            }
            catch (Exception es)
            {
                // The exception is added to retVal, so HasError becomes true and TaskStatus gets
                // false.
                Log.Error(es, "");
                retVal.AddReturnedValue(es);
            }
            finally
            {
                TransferWaiter.ChequeMEntezami.Result.AddReturnedValue(retVal);
                // TrySetResult does not throw if the task was already completed elsewhere.
                TransferWaiter.ChequeMEntezami.TaskStatus.TrySetResult(!retVal.HasError);
                TransferWaiter.ReturnedResult.AddReturnedValue(retVal);
            }
            return retVal;
        }

    }
}
