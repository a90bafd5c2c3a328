using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Business.Core;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using System;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting.TafsilPersistanceRepo
{
    public abstract partial class TafsilPersistenceRepositoryBase :
        PersistenceSyncRepository<TafsilBusiness, Tafsil>, ITafsilRepository
    {
        /// <summary>
        /// Returns the detail account whose id is hesabGuid and whose type is hesabtype, or null if
        /// none matches; Account is the sum of its Accounts rows.
        /// </summary>
        public async Task<TafsilBusiness> GetAsync(Guid hesabGuid, HesabType hesabtype, string tranName = "", CancellationToken token = default)
        {
            // With an empty tranName the context is owned by this call and disposed in finally;
            // otherwise it belongs to the named transaction and is left open for the caller.
            var _dbContext = await this.dbContext.GetContextAsync(tranName) as Acc_ModelContext;
            using var jm = new JaegerMonitor("GetAsync");
            try
            {
                try
                {
                    // The projection runs in SQL, so Account is summed on the server rather than
                    // by loading the Accounts rows; the entity is built with ChangeStatus
                    // Persisted and tagged with this repository's ContextGuid.
                    TafsilBusinessWithEmptyConstructor result = (TafsilBusinessWithEmptyConstructor)await _dbContext.Tafsil.Where(p => p.Guid == hesabGuid &&
                    p.HType == hesabtype).
                        Select(u => new TafsilBusinessWithEmptyConstructor
                        {
                            ChangeStatus = EntityChangeSt.NotChanged,
                            ContextGuid = this.ContextGuid,
                            Status = u.Status,
                            Guid = u.Guid,
                            DeliveryMessage = u.DeliveryMessage,
                            DeliveryShortMessage = u.DeliveryShortMessage,
                            Code = u.Code,
                            DateM = u.DateM,
                            DeliveryDate = u.DeliveryDate,
                            DeliveryId = u.DeliveryId,
                            Description = u.Description,
                            HType = u.HType,
                            HostRefrenced = u.HostRefrenced,
                            Modified = u.Modified,
                            Name = u.Name,
                            SerializedData = u.SerializedData,
                            ServerStatus = u.ServerStatus,
                            System = u.System,
                            TafsilGroupGuid = u.TafsilGroupGuid,
                            Account = u.Accounts.Sum(q => q.Account),
                            IsSpecial = u.IsSpecial,
                            Version = u.Version,
                        }).FirstOrDefaultAsync(token).ConfigureAwait(false);
                    return result;
                }
                catch (OperationCanceledException)
                {
                    // A cancellation already typed as such passes through unchanged and is not
                    // logged.
                    throw;
                }
                catch (Exception e)
                {
                    // These two provider messages are raised when the query is cancelled or its
                    // connection is closed, so they are reported as cancellation instead of being
                    // logged as errors.
                    if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
            }
            finally
            {
                // Disposal runs whether the query succeeded, was cancelled or failed, but only for
                // a context this call created.
                if (string.IsNullOrEmpty(tranName))
                    await _dbContext.DisposeAsync().ConfigureAwait(false);
            }
        }
#if false // another version: joins a ledger-account set (Accs, with a Details column) that no context here holds; nothing calls it
        /// <summary>
        /// Here hesabGuid is the id of a ledger account, not a detail account: the detail account
        /// is the one that ledger account's Details column points to. Returns null if no ledger
        /// account matches or its Details refers to no detail account.
        /// </summary>
        public async Task<TafsilBusiness> GetByHesabDetailGuidAsync(Guid hesabGuid, string tranName = "", CancellationToken token = default)
        {
            var _dbContext = await this.dbContext.GetContextAsync(tranName) as Acc_ModelContext;
            using var jm = new JaegerMonitor("GetAsync");
            try
            {
                try
                {
                    // The inner join drops ledger accounts with no matching detail account;
                    // FirstOrDefaultAsync keeps just the first row if more than one matches.
                    TafsilBusinessWithEmptyConstructor result =
                        await (from hesabdetails in _dbContext.Tafsil
                               join hesabs in _dbContext.Accs on hesabdetails.Guid equals hesabs.Details
                               where hesabs.Guid == hesabGuid
                               select new TafsilBusinessWithEmptyConstructor
                               {
                                   ChangeStatus = EntityChangeSt.NotChanged,
                                   ContextGuid = this.ContextGuid,
                                   Status = hesabdetails.Status,
                                   Guid = hesabdetails.Guid,
                                   DeliveryMessage = hesabdetails.DeliveryMessage,
                                   DeliveryShortMessage = hesabdetails.DeliveryShortMessage,
                                   Code = hesabdetails.Code,
                                   DateM = hesabdetails.DateM,
                                   DeliveryDate = hesabdetails.DeliveryDate,
                                   DeliveryId = hesabdetails.DeliveryId,
                                   Description = hesabdetails.Description,
                                   HType = hesabdetails.HType,
                                   HostRefrenced = hesabdetails.HostRefrenced,
                                   Modified = hesabdetails.Modified,
                                   Name = hesabdetails.Name,
                                   SerializedData = hesabdetails.SerializedData,
                                   ServerStatus = hesabdetails.ServerStatus,
                                   System = hesabdetails.System,
                                   TafsilGroupGuid = hesabdetails.TafsilGroupGuid,
                                   Account = hesabdetails.Accounts.Sum(q => q.Account),
                                   IsSpecial = hesabdetails.IsSpecial,
                                   Version = hesabdetails.Version,
                               }).FirstOrDefaultAsync(token).ConfigureAwait(false);
                    return result;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    // Same mapping as in GetAsync: these connection messages become
                    // OperationCanceledException and skip the error log.
                    if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
            }
            finally
            {
                // As in GetAsync, a context passed in through tranName is left for the transaction
                // owner to dispose.
                if (string.IsNullOrEmpty(tranName))
                    await _dbContext.DisposeAsync().ConfigureAwait(false);
            }
        }
#endif
    }
}
