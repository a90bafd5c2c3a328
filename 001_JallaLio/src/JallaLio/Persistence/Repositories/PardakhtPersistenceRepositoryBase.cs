/*
 * Stores and removes payment (Pardakht) records together with their bank, received-check,
 * issued-check, transfer and cash parts, each handled by its own child repository. The constructor
 * builds all five child repositories over one shared ContextHolder and passes them to a mapper,
 * and Dispose releases them before the shared context. Each operation gets an Acc_ModelContext by
 * transaction name and reports its outcome through a ReturnedSaveFuncInfo instead of throwing,
 * except for cancellation and thread aborts.
 */
using JallaLio.Entities;
using JallaLio.Entities.Details;
using JallaLio.Model;
using JallaLio.Persistence.Repositories;
using JallaLio.Persistence.Repository;
using EntityCache.Business;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace JallaLio.Persistence.Repositories
{
    public abstract partial class PardakhtPersistenceRepositoryBase : IPardakhtRepository
    {
        /// <summary>
        /// Set on the first Dispose call so that later calls return at once.
        /// </summary>
        bool _isDisposed = false;
        PardakhtBankPersistenceRepository pardakhtBankRepo;
        PardakhtCheckMPersistanceRepository pardakhtCheckMRepo;
        /// <summary>
        /// Declared as the master repository type, but the constructor assigns the accounting
        /// variant.
        /// </summary>
        PardakhtCheckShMasterPersistanceRepository pardakhtCheckShRepo;
        /// <summary>
        /// Holds a SanadDet repository; RemoveAsync clears its rows by payment guid together with
        /// Document.Pardakht.
        /// </summary>
        SanadDetPersistenceRepository pardakhtEnteghalShRepo;
        PardakhtNaghdPersistenceRepository pardakhtNaghdRepo;

        /// <summary>
        /// Shared by every child repository and disposed last in Dispose.
        /// </summary>
        protected ContextHolder dbContext;
        private mapper _mapper { get; set; }
        internal PardakhtPersistenceRepositoryBase(ContextHolder context)
        {
            try
            {
                pardakhtBankRepo = new PardakhtBankPersistenceRepository(context);
                pardakhtCheckMRepo = new PardakhtCheckMPersistanceRepository(context);
                pardakhtCheckShRepo = new PardakhtCheckShAccountingPersistanceRepository(context);
                pardakhtEnteghalShRepo = new SanadDetPersistenceRepository(context);
                pardakhtNaghdRepo = new PardakhtNaghdPersistenceRepository(context);
                dbContext = context;
                // Built after all five child repositories, so it receives them already
                // constructed.
                _mapper = new mapper(pardakhtCheckMRepo, pardakhtCheckShRepo, pardakhtEnteghalShRepo, pardakhtBankRepo, pardakhtNaghdRepo);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // Cancellation and closed connections are recognised only by message text and
                // rethrown as OperationCanceledException, so they are not logged; any other error
                // is logged and rethrown.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                throw;
            }
}
        public void Dispose()
        {
            try
            {
                // The flag is set before anything is disposed, so a second call does nothing even
                // if the first one failed partway.
                if (_isDisposed) return;
                _isDisposed = true;
                pardakhtBankRepo?.Dispose();
                pardakhtBankRepo = null;

                pardakhtCheckMRepo?.Dispose();
                pardakhtCheckMRepo = null;

                pardakhtCheckShRepo?.Dispose();
                pardakhtCheckShRepo = null;

                pardakhtEnteghalShRepo?.Dispose();
                pardakhtEnteghalShRepo = null;

                pardakhtNaghdRepo?.Dispose();
                pardakhtNaghdRepo = null;

                // Disposed after the child repositories, which were all created over this same
                // holder.
                dbContext?.Dispose();
                dbContext = null;
            }
            catch (Exception ex)
            { PacketParser.Entities.WebErrorLog.Instance.StartLog(ex); }
        }
        /// <summary>
        /// Reads through the shared holder, so both properties reflect whichever context that
        /// holder currently exposes.
        /// </summary>
        public WebContextHolder Context => dbContext.Context;
        public string ContextGuid => Context.Guid;
       
        public async Task<ReturnedSaveFuncInfo> SetSanadNoAsync(Guid guid, int sanadNo, CancellationToken token, string tranName)
        {
            // A null or empty transaction name fails here, before any monitoring scope or database
            // work starts.
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
            using (JaegerMonitor jaegerMonitor = new JaegerMonitor("SetSanadNoAsync"))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    Pardakht item;
                    // The context is looked up by transaction name so that the write joins that
                    // transaction.
                    Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                    // If the guid is not found, item is null and the next line throws; that
                    // exception is logged and added to ret instead of reaching the caller.
                    item = await dbcontext.Pardakht.FindAsync(guid);
                    item.SanadNo = sanadNo;
                    ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(item, guid)); 
                    return ret;
                }
                catch (ThreadAbortException) { throw; }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    // Same message-based conversion to cancellation as in the constructor.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex); ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }
        /// <summary>
        /// tryCount is ignored.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, short tryCount, CancellationToken token, string tranName) => RemoveAsync(item, token, tranName);
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
            using (JaegerMonitor jaegerMonitor = new JaegerMonitor("RemoveAsync"))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                    // Only the payment header is loaded; its child rows are removed by guid
                    // through the child repositories.
                    Pardakht pardakht = await dbcontext.Pardakht.FirstOrDefaultAsync(x => x.Guid == item, token);
                    // A missing payment returns an empty result and removes nothing.
                    if (pardakht == null) return ret;
                    // Child parts are removed before the header is updated or removed, and each
                    // result is merged into ret.
                    ret.AddReturnedValue(await pardakhtBankRepo.RemoveAsync(item, token, tranName));
                    ret.AddReturnedValue(await pardakhtCheckMRepo.RemoveAsync(item, token, tranName));
                    ret.AddReturnedValue(await pardakhtEnteghalShRepo.RemoveRangeAsync(item, Document.Pardakht, token, tranName));
                    ret.AddReturnedValue(await pardakhtNaghdRepo.RemoveAsync(item, token, tranName));
                    // When issued checks still point to this payment, the header is kept as an
                    // inactive record: all sums are zeroed and Status is set to false. Otherwise
                    // the header is deleted. Either way, the change is only staged on the context
                    // here.
                    if (dbcontext.PardakhtCheckSh?.Where(p => p.MasterGuid == item)?.Any() == true)
                    {
                        pardakht.Sum = 0;
                        pardakht.SumBank = 0;
                        pardakht.SumCheckM = 0;
                        pardakht.SumCheckSh = 0;
                        pardakht.SumEnteghal = 0;
                        pardakht.SumNaghd = 0;
                        pardakht.Status = false;
                        dbcontext.Update(pardakht);
                    }
                    else dbcontext.Pardakht.Remove(pardakht);
                }
                catch (ThreadAbortException) { throw; }
                catch (Exception ex) { PacketParser.Entities.WebErrorLog.Instance.StartLog(ex); ret.AddReturnedValue(ex); }
                return ret;
            }
        }

        /// <summary>
        /// tryCount is dropped.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveAsync(PardakhtBusiness item, short tryCount, CancellationToken token, string tranName) => SaveAsync(item, token, tranName);
        /// <summary>
        /// Defaults the system to EnSystem.AccDraft for the overload that takes a system value.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveAsync(PardakhtBusiness item, CancellationToken token, string tranName) => SaveAsync(item, EnSystem.AccDraft, token, tranName);
    }
}
