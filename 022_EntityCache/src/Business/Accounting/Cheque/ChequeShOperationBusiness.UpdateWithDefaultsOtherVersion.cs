/*
 * Brings a cheque's operation history in line with its current status inside one database
 * transaction. UpdateAsync loads the cheque. If the cheque has no status yet but belongs to a
 * payment, the method marks it as changed by saving that payment, then reloads it. It then
 * compares the cheque's status with the newest operation report and records a pending or deposit
 * operation only when the two differ. A transaction is opened and finished here only when the
 * caller passes no transaction name; otherwise every read and write joins the caller's
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Ninject;
using Newtonsoft.Json;
using Serilog;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.Exceptions;
using PacketParser.Filters.Configs;

namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeShOperationBusiness : IChequeShOperation, IHasGuid, IHasModified, IHasStatus,
        IHasJustGuid, IHasContext, ISyncFromClient2Server<ChequeShOperationBusiness>, IDeliverableEntity,
        IEditableDelivery
    {
        public async Task<ReturnedSaveFuncInfo> UpdateAsync(EnSystem system, Guid guidCheque, string tranName = null, string contextGuid = null, CancellationToken token = default)
        {
            // True means this call owns the transaction: with no name passed it creates its own
            // and must finish it in the finally block.
            bool hasTransaction = string.IsNullOrEmpty(tranName);
            if (hasTransaction)
                tranName = Guid.NewGuid().ToString();

            ReturnedSaveFuncInfo returnedData = new ReturnedSaveFuncInfo();
            bool isTransactionDestinyCalled = false;
            try
            {
                try
                {
                    if (hasTransaction)
                        returnedData.AddReturnedValue(
                            await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                    // Set only after BeginTransactionAsync returns, so if beginning throws, the
                    // finally block does not try to finish a transaction that never started.
                    isTransactionDestinyCalled = true;

                    PardakhtCheckShBusiness pardakhtCheque =
                        await PardakhtCheckShBusiness.GetAsync(contextGuid, guidCheque, token, tranName);

                    if (pardakhtCheque == null)
                        return returnedData;

                    // A cheque still in None that belongs to a payment is moved to Change through
                    // the payment's own save, which keeps parent and child consistent; the cheque
                    // is then reloaded so the checks below see the saved state.
                    if (pardakhtCheque.Status == ENCheckSHStatus.None &&
                        (pardakhtCheque.MasterGuid ?? Guid.Empty) != Guid.Empty)
                    {
                        PardakhtBusiness pardakhtBusiness =
                            await PardakhtBusiness.GetAsync(contextGuid, pardakhtCheque.MasterGuid.Value, true, token,
                                tranName);
                        if (pardakhtBusiness == null)
                            return returnedData;

                        PardakhtCheckShBusiness pardakhtCheckShBusiness =
                            pardakhtBusiness.CheckSh?.SingleOrDefault(a => a.Guid == guidCheque);
                        if (pardakhtCheckShBusiness != null)
                        {
                            pardakhtCheckShBusiness.Status = ENCheckSHStatus.Change;
                            returnedData.AddReturnedValue(await pardakhtBusiness.SaveAsync(system, tranName: tranName, token: token));
                            pardakhtCheque = await PardakhtCheckShBusiness.GetAsync(contextGuid, guidCheque, token, tranName);
                        }
                    }

                    // Stops if the payment save reported an error; the finally block still runs
                    // and receives HasError as true.
                    if (returnedData.HasError)
                        return returnedData;

                    IEnumerable<ChequeShOperationReportBusiness> allReport =
                        await GetAllReportAsync(contextGuid, guidCheque, token, tranName);
                    List<ChequeShOperationReportBusiness> lst = allReport?.OrderBy(q => q.Ordinal)
                        .ToList();

                    // With no history at all, a cheque in Change or BackToCash needs no first
                    // operation.
                    if (!(lst != null && lst.Any()))
                    {
                        if (pardakhtCheque.Status == ENCheckSHStatus.Change ||
                            pardakhtCheque.Status == ENCheckSHStatus.BackToCash)
                            return returnedData;
                    }

                    ChequeShOperationReportBusiness chequeShOperationReport = lst?.LastOrDefault();
                    // If the newest report already ends in the current status, the operation was
                    // recorded before, so repeated calls add nothing. For example, a last NewState
                    // of Deposit with status Deposit returns at once.
                    if (chequeShOperationReport != null &&
                        chequeShOperationReport.NewState == pardakhtCheque.Status)
                        return returnedData;

                    // The config always uses EnSystem.Accounting, whatever system was passed in;
                    // the system argument is only used for the payment save.
                    ChequeShOperationConfig config = new ChequeShOperationConfig()
                    {
                        CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid),
                        ChequeGuid = pardakhtCheque.Guid,
                        DateM = DateTime.Now,
                        System = EnSystem.Accounting
                    };
                    switch (pardakhtCheque.Status)
                    {
                        // Pending records an ElamPardakht operation and Deposit an Ebtal
                        // operation, both built from the same config.
                        case ENCheckSHStatus.Pending:
                            returnedData.AddReturnedValue(
                                await ElamPardakhtAsync(contextGuid, config, token, tranName));
                            break;

                        case ENCheckSHStatus.Deposit:
                            returnedData.AddReturnedValue(
                                await EbtalAsync(contextGuid, config, token, tranName));
                            break;

                        case ENCheckSHStatus.Change:
                        case ENCheckSHStatus.Passed:
                        case ENCheckSHStatus.BackToCash:
                        case ENCheckSHStatus.Returned:
                            break;

                        // Any other status, including a cheque still in None, throws; the catch
                        // logs it and adds it to the result, so an owned transaction is finished
                        // with the error flag set.
                        default:
                            throw new NotSupportedException();
                    }
                }
                catch (Exception en)
                {
                    Log.Error(en, "");
                    returnedData.AddReturnedValue(en);
                }
            }
            finally
            {
                // Passes HasError so TransactionDestiny can decide the transaction's outcome; this
                // also runs on every early return above.
                if (hasTransaction && isTransactionDestinyCalled)
                    returnedData.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName,
                        returnedData.HasError, true));
            }

            return returnedData;
        }
    }
}
