/*
 * Brings a cheque's recorded operation history in line with its current status, inside one
 * database transaction. UpdateAsync loads the cheque. When the cheque has been transferred to
 * checks under a parent payment, it marks that cheque as confirmed through the parent's save and
 * then reloads it. It then compares the cheque's status with the NewState of its highest-Ordinal
 * operation, and it stops when they match or when a confirmed or returned cheque has no history.
 * Only a status of Ebtal leads to further work, through EbtalAsync. Every step shares tranName, so
 * callers can nest this work in their own transaction.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Cheque;

namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeShOperationBusiness : IChequeShOperation, IHasGuid, IHasModified, IHasStatus, IHasJustGuid,
        IHasContext, ISyncFromClient2Server<ChequeShOperationBusiness>, IDeliverableEntity, IEditableDelivery
    {

        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> UpdateAsync(EnSystem system, string contextGuid, Guid guidCheque, CancellationToken token,
            string tranName)
        {
            // A null or empty tranName means this call owns the transaction: it names one with a
            // fresh GUID, begins it, and ends it in finally. A name supplied by the caller means
            // the caller begins and ends it.
            bool isTransactionOwner = string.IsNullOrEmpty(tranName);
            if (isTransactionOwner)
                tranName = Guid.NewGuid().ToString();

            var CacheMessage = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            bool newTransactionCreated = false;

            try
            {
                if (isTransactionOwner)
                    CacheMessage.AddReturnedValue( await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync( tranName,60000,nameF:"UpdateAsync"));

                // This is set only after the begin call, so an exception from
                // BeginTransactionAsync leaves it false and finally does not try to end a
                // transaction.
                newTransactionCreated = true;

                    PardakhtCheckShBusiness pardakhtCheque = await PardakhtCheckShBusiness.GetAsync(contextGuid, guidCheque, token, tranName);
                    if (pardakhtCheque != null)
                    {

                        if (pardakhtCheque.Status == ENCheckSHStatus.TransferToChecks && (pardakhtCheque?.MasterGuid ?? Guid.Empty) != Guid.Empty)
                        {
                            PardakhtBusiness pardakhtBusiness = await PardakhtBusiness.GetAsync(contextGuid,
                                pardakhtCheque.MasterGuid.Value, true, token, tranName);

                            if (pardakhtBusiness != null)
                            {
                                // The cheque is edited as a child of its parent payment, so saving
                                // the parent persists the new status. The reload below then picks
                                // up the saved ConfirmedByManu value.
                                PardakhtCheckShBusiness ch = pardakhtBusiness.CheckSh?.SingleOrDefault(q => q.Guid == pardakhtCheque.Guid);
                                if (ch != null)
                                {
                                    ch.Status = ENCheckSHStatus.ConfirmedByManu;
                                    CacheMessage.AddReturnedValue (await pardakhtBusiness.SaveAsync(system, tranName: tranName, token: token));
                                    pardakhtCheque = await PardakhtCheckShBusiness.GetAsync(contextGuid, guidCheque, token, tranName);
                                }
                            }
                            else
                            {
                                // Returning here still runs finally, which ends the owned
                                // transaction.
                                return CacheMessage;
                            }
                        }

                        // A failed parent save stops further work. Finally then passes HasError to
                        // TransactionDestiny.
                        if (CacheMessage.HasError)
                        { return CacheMessage; }

                        // Ordering by Ordinal makes LastOrDefault below return the most recent
                        // operation.
                        var lstOperation = (await GetAllReportAsync(contextGuid, guidCheque, token, tranName))?.OrderBy(q=>q.Ordinal).ToList();

                        if (lstOperation?.Any() != true)
                        {
                            if (pardakhtCheque.Status == ENCheckSHStatus.ConfirmedByManu || pardakhtCheque.Status ==  ENCheckSHStatus.Returned)
                            {
                                return CacheMessage;
                            }
                        }

                        // Example: if the latest operation's NewState is Returned and the cheque
                        // is Returned, nothing has changed and nothing is recorded.
                        if (lstOperation?.LastOrDefault()?.NewState == pardakhtCheque.Status)
                            return CacheMessage;

                        // System is set to Account here whatever the system argument is. That
                        // argument is used only for the parent save.
                        var param = new PacketParser.Filters.Configs.ChequeShOperationConfig
                        {
                            CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid),
                            ChequeGuid = pardakhtCheque.Guid,
                            DateM = DateTime.Now,
                            System = EnSystem.Account
                        };


                        switch (pardakhtCheque.Status)
                        {
                            case ENCheckSHStatus.Ebtal:
                                PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<SanadBusiness> returnEbtal =
                                    await EbtalAsync(contextGuid, param, token, tranName);

                                CacheMessage.AddReturnedValue(returnEbtal);

                                break;
                            case ENCheckSHStatus.ConfirmedByManu:
                            case ENCheckSHStatus.Current:
                            case ENCheckSHStatus.Cefalat:
                            case ENCheckSHStatus.Returned:
                            case ENCheckSHStatus.Rejection:
                                break;
                            default:
                                // Any status not listed above throws here. The catch below logs
                                // the exception and adds it to the result as an error.
                                throw new NotSupportedException();
                        }
                    }


            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                CacheMessage.AddReturnedValue (ex);
            }
            finally
            {
                if (isTransactionOwner && newTransactionCreated)
                    CacheMessage.AddReturnedValue( await ClsCache.TransactionDestiny(contextGuid, tranName,  CacheMessage.HasError,true,nameF:"UpdateAsync"));
            }

            return CacheMessage;
        }

    }
}
