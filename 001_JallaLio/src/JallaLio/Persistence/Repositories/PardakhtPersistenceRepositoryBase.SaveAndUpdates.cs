/*
 * Saves, looks up and loads payment documents with their child rows: bank lines, CheckM and
 * CheckSh cheques, cash lines and transfer ledger lines. SaveAsync writes the header with
 * add-or-update and clears the bank, CheckM, transfer and cash rows for the payment. It then
 * writes the item's current children, so a save replaces that child data instead of adding to it.
 * Every method gets its context from dbContext by transaction name. The read methods dispose that
 * context themselves when no transaction name is given. All three methods rethrow cancellations,
 * turn cancel or closed-connection messages into OperationCanceledException, and log then rethrow
 * other errors.
 */
using System.Linq;
using JallaLio.Entities;
using JallaLio.Entities.Details;
using JallaLio.Model;
using JallaLio.Persistence.Repository;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers.Sanad;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;

namespace JallaLio.Persistence.Repositories
{
    public abstract partial class PardakhtPersistenceRepositoryBase :
        IPardakhtRepository,
        IEditableDelivery
    {
        // Written by the repository that derives from this base.
        public abstract System.Threading.Tasks.Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> UpdateCustomerFullNameAsync(System.Guid tafsilGuid, string name, System.Threading.CancellationToken token, string tranName = "");
        /// <summary>
        /// The derived repository implements these two updates, as it does
        /// UpdateCustomerFullNameAsync above.
        /// </summary>
        public abstract System.Threading.Tasks.Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> UpdateDateMoaserAsync(System.Guid? guid, System.Threading.CancellationToken token, string tranName);
        /// <summary>
        /// This overload ignores tryCount and forwards to the four-argument SaveAsync, so it makes
        /// one attempt and has no retry loop.
        /// </summary>
        public System.Threading.Tasks.Task<ReturnedSaveFuncInfo> SaveAsync(PardakhtBusiness item, EnSystem system, short tryCount, System.Threading.CancellationToken token, string tranName) => SaveAsync(item, system, token, tranName);
        public async System.Threading.Tasks.Task<ReturnedSaveFuncInfo> SaveAsync(
          PardakhtBusiness item,
          EnSystem system,
          System.Threading.CancellationToken token,
          string tranName)
        {
            // A save must run inside a named transaction. The context comes from that transaction,
            // and this method never disposes it.
            if (string.IsNullOrEmpty(tranName))
                throw new System.ArgumentNullException(nameof(tranName));
            using (new JaegerMonitor(nameof(SaveAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Khazane\\Pardakht\\PardakhtPersistenceRepositoryBase.cs", 60000))
            {
                ReturnedSaveFuncInfo saveReturn = new ReturnedSaveFuncInfo();
                try
                {
                    BaseModelContext x = await dbContext.GetContextAsync(tranName, 60000, nameof(SaveAsync)).ConfigureAwait(false);
                    Acc_ModelContext dbcontext = (Acc_ModelContext)x;
                    // The duplicate check applies only to new items when the cached source for
                    // this context is a bank statement. Updates and other sources always go on to
                    // be written.
                    if (ClsCache.GetCache(ContextGuid).Source == ENSource.BankStatment && item.ChangeStatus == EntityChangeSt.New)
                    {
                        string tmp = item?.MetaData?.Message;
                        if (!string.IsNullOrEmpty(tmp))
                        {
                            // The message is serialized to JSON and matched by substring against
                            // the stored MetaData. If any stored payment matches, the method
                            // returns an empty result and writes nothing.
                            string jsonMessage = Json.ToStringJson(item.MetaData.Message);
                            if (System.Linq.Queryable.FirstOrDefault(dbcontext.Pardakht, q => !string.IsNullOrEmpty(q.MetaData) && q.MetaData.Contains(jsonMessage)) != null)
                            {
                                return saveReturn;
                            }
                        }
                    }
                    // The Guid is set before mapping because the header and every child row below
                    // are keyed by it.
                    if (item.Guid == System.Guid.Empty)
                        item.Guid = System.Guid.NewGuid();
                    JallaLio.Entities.Pardakht dbPardakht = await MapToDatabase.MapAsync(ContextGuid, item, (Pardakht)null, tranName, token).ConfigureAwait(false);
                    // Add-or-update by Guid lets one method handle both new and edited payments.
                    saveReturn.AddReturnedValue(await dbcontext.AddOrUpdateAsync(dbPardakht, dbPardakht.Guid).ConfigureAwait(false), ReturnedState.None);
                    // The old child rows are removed first, so the saves that follow replace them
                    // and do not duplicate them. Each result is merged into saveReturn.
                    saveReturn.AddReturnedValue(await pardakhtBankRepo.RemoveAsync(item.Guid, token, tranName).ConfigureAwait(false), ReturnedState.None);
                    saveReturn.AddReturnedValue(await pardakhtCheckMRepo.RemoveAsync(item.Guid, token, tranName).ConfigureAwait(false), ReturnedState.None);
                    saveReturn.AddReturnedValue(await pardakhtEnteghalShRepo.RemoveRangeAsync(item.Guid, Document.Pardakht, token, tranName).ConfigureAwait(false), ReturnedState.None);
                    saveReturn.AddReturnedValue(await pardakhtNaghdRepo.RemoveAsync(item.Guid, token, tranName).ConfigureAwait(false), ReturnedState.None);
                    // ToList takes a snapshot of each child collection. A null collection is
                    // passed on as null.
                    saveReturn.AddReturnedValue(await pardakhtBankRepo.SaveAsync(item.Bank?.ToList(), item.Guid, token, tranName).ConfigureAwait(false), ReturnedState.None);
                    saveReturn.AddReturnedValue(await pardakhtCheckMRepo.SaveAsync(item.CheckM?.ToList(), item, system, token, tranName).ConfigureAwait(false), ReturnedState.None);
                    saveReturn.AddReturnedValue(await pardakhtCheckShRepo.SaveAsync(item.CheckSh?.ToList(), item.Guid, token, tranName).ConfigureAwait(false), ReturnedState.None);
                    // Each supplied transfer line is kept, and a mirrored reverse line is added
                    // for it, so both sides are saved together.
                    if (item.Enteghal != null && System.Linq.Enumerable.Any(item.Enteghal))
                    {
                        System.Collections.Generic.List<Sanad_DetBusiness> lstEnteghatNew = new System.Collections.Generic.List<Sanad_DetBusiness>();
                        foreach (Sanad_DetBusiness sanadDetBusiness in item.Enteghal)
                        {
                            // A transfer line must belong to this payment, in both document type
                            // and Guid. Otherwise the whole save fails with an exception.
                            if (sanadDetBusiness.AsType != Document.Pardakht)
                            {
                                throw new System.Exception("asType is nul equal Pardakht");
                            }
                            if (sanadDetBusiness.AsGuid != item.Guid)
                            {
                                throw new System.Exception(string.Format("asGuid({0}) is nul equal Pardakht({1})", sanadDetBusiness.AsGuid, item.Guid));
                            }
                            lstEnteghatNew.Add(sanadDetBusiness);
                            // add reverse
                            Sanad_DetBusiness temp = new Sanad_DetBusiness(ContextGuid, EnSystem.Accounting, item.Guid, Document.Pardakht, item.NextOrdinal(token));
                            await SanadDetMapper.Instance.MapAsync(ContextGuid, sanadDetBusiness, temp, tranName, token).ConfigureAwait(false);
                            // The copy gets a fresh Guid and swapped amounts. For example, an
                            // original with Debit 0 and Credit 500 becomes Debit 0 → 500 and
                            // Credit 500 → 0. It is then posted to the payment's own Moein and
                            // Tafsil accounts.
                            temp.Guid = System.Guid.NewGuid();
                            temp.Debit = sanadDetBusiness.Credit;
                            temp.Credit = sanadDetBusiness.Debit;
                            await temp.SetMoeinGuidAsync(item.MoeinGuid, token, tranName).ConfigureAwait(false);
                            await temp.SetTafsilGuidAsync(item.TafsilGuid, tranName, token).ConfigureAwait(false);
                            // Tafsil values are compared with null taken as Guid.Empty. If the
                            // reverse line would land on the same accounts as the original, the
                            // transfer has no effect, so it is rejected.
                            if (temp.MoeinGuid == sanadDetBusiness.MoeinGuid &&
                               (temp.TafsilGuid ?? System.Guid.Empty) == (sanadDetBusiness.TafsilGuid ?? System.Guid.Empty))
                            {
                                throw new System.ArgumentException(Utilities.GetTranslate("طرف حساب انتقال با طرف حساب برگه پرداخت یکسان است."));
                            }
                            lstEnteghatNew.Add(temp);
                        }
                        // This fetches the transfer lines currently stored for the payment.
                        System.Collections.Generic.List<Sanad_DetBusiness> old = await pardakhtEnteghalShRepo.GetAllAsync(item.Guid, Document.Pardakht, null, null, token, tranName).ConfigureAwait(false);
                        if (old != null && System.Linq.Enumerable.Any(old))
                        {
                            // Only stored lines whose Guid is not in the new list are kept here.
                            // These stale lines are then removed one by one before the new list is
                            // saved.
                            old = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(old, p => !System.Linq.Enumerable.Contains(System.Linq.Enumerable.Select(lstEnteghatNew, a => a.Guid), p.Guid)));
                        }
                        if (old != null && System.Linq.Enumerable.Any(old))
                        {
                            foreach (Sanad_DetBusiness dr in old)
                            {
                                saveReturn.AddReturnedValue(await pardakhtEnteghalShRepo.RemoveRangeAsync(dr.Guid, Document.Pardakht, token, tranName).ConfigureAwait(false), ReturnedState.None);
                            }
                        }
                        // Originals and reverse lines are saved in a single range call.
                        saveReturn.AddReturnedValue(await pardakhtEnteghalShRepo.SaveRangeAsync(lstEnteghatNew, token, tranName).ConfigureAwait(false), ReturnedState.None);
                    }
                    // Cash lines are saved only when the item has at least one.
                    if (item.Naghd != null && item.Naghd.Any())
                    {
                        saveReturn.AddReturnedValue(await pardakhtNaghdRepo.SaveAsync(item.Naghd, item.Guid, token, tranName).ConfigureAwait(false), ReturnedState.None);
                    }
                    return saveReturn;
                }
                catch (System.Threading.ThreadAbortException ex)
                {
                    throw;
                }
                catch (System.OperationCanceledException ex)
                {
                    throw;
                }
                catch (System.Exception ex)
                {
                    // Driver errors whose message says the operation was cancelled or the
                    // connection was closed are rethrown as OperationCanceledException. Callers
                    // then see one cancellation type.
                    if (ex.Message.Contains("Operation cancelled by user.")
                        || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new System.OperationCanceledException();
                    }
                    // Any other error is logged under the method name, and the original exception
                    // is rethrown.
                    WebErrorLog.Instance.StartLog(ex, "", "SaveAsync");
                    throw;
                }
            }
        }

        /// <summary>
        /// Resolves the Guid of the payment whose Id2 matches. Returns Guid.Empty when there is
        /// none.
        /// </summary>
        public async System.Threading.Tasks.Task<System.Guid> Id2ToGuidAsync(
          int id2,
          System.Threading.CancellationToken token,
          string tranName)
        {
            // The context is obtained before the try block so the finally block can dispose it.
            BaseModelContext x = await dbContext.GetContextAsync(tranName, 60000, nameof(Id2ToGuidAsync)).ConfigureAwait(false);
            Acc_ModelContext dbcontext = (Acc_ModelContext)x;
            using (new JaegerMonitor(nameof(Id2ToGuidAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Khazane\\Pardakht\\PardakhtPersistenceRepositoryBase.cs", 60000))
            {
                try
                {
                    Pardakht byID2 = await dbcontext.Pardakht.FirstOrDefaultAsync(q => q.Id2 == id2, token).ConfigureAwait(false);
                    // With no match, byID2 is null and the null-coalescing operator yields
                    // Guid.Empty.
                    return byID2?.Guid ?? System.Guid.Empty;
                }
                catch (System.Threading.ThreadAbortException ex)
                {
                    throw;
                }
                catch (System.OperationCanceledException ex)
                {
                    throw;
                }
                catch (System.Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.")
                        || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new System.OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex, "", "Id2ToGuidAsync");
                    throw;
                }
                finally
                {
                    // Without a transaction name the context belongs to this call alone and is
                    // disposed here. A named transaction keeps its context open for its owner.
                    if (string.IsNullOrEmpty(tranName))
                        await dbcontext.DisposeAsync(nameof(Id2ToGuidAsync)).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Loads a payment and fills in its child lists in the shape SaveAsync writes. Returns null
        /// when no payment has the Guid.
        /// </summary>
        public async System.Threading.Tasks.Task<PardakhtBusiness> GetAsync(
          System.Guid guid,
          System.Threading.CancellationToken token,
          string tranName)
        {
            BaseModelContext x = await dbContext.GetContextAsync(tranName, 60000, nameof(GetAsync)).ConfigureAwait(false);
            Acc_ModelContext dbcontext = (Acc_ModelContext)x;
            using (new JaegerMonitor(nameof(GetAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Khazane\\Pardakht\\PardakhtPersistenceRepositoryBase.cs", 60000))
            {
                try
                {
                    Pardakht o = await dbcontext.Pardakht.FirstOrDefaultAsync(q => q.Guid == guid, token).ConfigureAwait(false);
                    Pardakht res = o;
                    if (res == null)
                        return null;
                    PardakhtBusiness businessPardakht = await MapFromDatabase.MapAsync(ContextGuid, res, (PardakhtBusiness)null, tranName, token).ConfigureAwait(false);
                    // The loaded object is marked unchanged, so a later save of it does not count
                    // as New and skips the bank-statement duplicate check.
                    businessPardakht.ChangeStatus = EntityChangeSt.None;
                    // Each child list is added with the same flag and EnSystem.Allways, token.
                    businessPardakht.AddRangeToBankList(await pardakhtBankRepo.GetAllAsync(businessPardakht.Guid, token, tranName).ConfigureAwait(false), true, EnSystem.Allways, token);
                    businessPardakht.AddRangeToChequeMList(await pardakhtCheckMRepo.GetAllAsync(businessPardakht.Guid, token, tranName).ConfigureAwait(false), true, EnSystem.Allways, token);
                    System.Collections.Generic.List<PardakhtCheckShBusiness> o1 = await pardakhtCheckShRepo.GetAllAsync(businessPardakht.Guid, token, tranName).ConfigureAwait(false);
                    // CheckSh rows with status SabteOarpha are left out. The CheckSh list is added
                    // only when some rows remain after this filter.
                    System.Collections.Generic.List<PardakhtCheckShBusiness> res1 = o1 == null ? (System.Collections.Generic.List<PardakhtCheckShBusiness>)null : System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(o1, q => q.Status != ENCheckSHStatus.SabteOarpha));
                    if (res1 != null && System.Linq.Enumerable.Any(res1))
                        businessPardakht.AddRangeToChequeShList(res1, true, EnSystem.Allways, token);
                    businessPardakht.AddRangeToNaghdList(await pardakhtNaghdRepo.GetAllAsync(businessPardakht.Guid, token, tranName).ConfigureAwait(false), true, EnSystem.Allways, token);
                    System.Collections.Generic.List<Sanad_DetBusiness> o2 = await pardakhtEnteghalShRepo.GetAllAsync(businessPardakht.Guid, Document.Pardakht, new System.Guid?(), new System.Guid?(), token, tranName).ConfigureAwait(false);
                    // Lines posted to the payment's own Moein and Tafsil are dropped, with a null
                    // Tafsil compared as Guid.Empty. These are the reverse lines SaveAsync adds.
                    // What remains are the originals, ready to be mirrored again on the next save.
                    System.Collections.Generic.List<Sanad_DetBusiness> res2 = o2 == null ? (System.Collections.Generic.List<Sanad_DetBusiness>)null : System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(o2, p => (p.TafsilGuid ?? System.Guid.Empty) != res.TafsilGuid || p.MoeinGuid != res.MoeinGuid));
                    businessPardakht.AddRangeToEnteghalList(res2, true, EnSystem.Allways, token);
                    // Ordinals are computed only after every child list has been added.
                    // NextOrdinal in SaveAsync builds on these values.
                    businessPardakht.ComputeOrdinal(EnSystem.Allways, token);
                    return businessPardakht;
                }
                catch (System.Threading.ThreadAbortException ex)
                {
                    throw;
                }
                catch (System.OperationCanceledException ex)
                {
                    throw;
                }
                catch (System.Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.")
                        || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new System.OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex, "", "GetAsync");
                    throw;
                }
                finally
                {
                    // The disposal rule is the same as in Id2ToGuidAsync. A context tied to a
                    // named transaction is left open.
                    if (string.IsNullOrEmpty(tranName))
                        await dbcontext.DisposeAsync(nameof(GetAsync)).ConfigureAwait(false);
                }
            }
        }
    }
}
