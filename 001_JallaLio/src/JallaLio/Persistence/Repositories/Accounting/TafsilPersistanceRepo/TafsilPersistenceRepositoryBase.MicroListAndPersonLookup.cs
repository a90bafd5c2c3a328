using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Business.Core;
using PacketParser.Entities;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;

namespace JallaLio.Persistence.Repositories.Accounting.TafsilPersistanceRepo
{
    public abstract partial class TafsilPersistenceRepositoryBase : PersistenceSyncRepository<EntityCache.Business.Accounting.TafsilBusiness, Tafsil>
                                                          , ITafsilRepository
    {
        public async Task<IEnumerable<TafsilMicroBusiness>> GetAllMicroAsync(bool? status, string tranName, CancellationToken token)
        {
            // A non-empty tranName gets the context of that open transaction, which its owner
            // disposes; an empty or null name gets a fresh context that this method disposes in
            // finally.
            var ctx = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            {
                try
                {
                    IQueryable<Tafsil> query = ctx.Tafsil;
                    if (status.HasValue)
                    {
                        // Filters only when status has a value; null returns accounts of every
                        // status.
                        query = query?.Where(q => q.Status == status.Value);
                    }

                    // Returns null rather than an empty list when no row matches, so callers must
                    // check for null. Any() is a separate round trip before the projection query.
                    var item = query != null && query.Any()
                    ? await (query.Select(q => new TafsilMicroBusinessWithEmptyConstructor()
                    {
                        Guid = q.Guid,
                        HType = q.HType,
                        IsSpecial = q.IsSpecial,
                        TafsilGroupGuid = q.TafsilGroupGuid,
                        ContextGuid = ContextGuid
                    }
                    )).ToListAsync(token)
                    : null;

                    return item;
                }
                catch (OperationCanceledException)
                {
                    // Real cancellations pass through unlogged so callers can tell them apart from
                    // failures.
                    throw;
                }
                catch (Exception e)
                {
                    // SQL Server cancellation and a closed connection arrive as general
                    // exceptions, so their message text is matched and rethrown as cancellation;
                    // these are not logged.
                    if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    // Only contexts created for this call are disposed, so a shared transaction
                    // context stays usable for later calls in the same transaction.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await ctx.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }


#if false // another version: reads Tafsil.SourceId/Comment/NikeName/Location and RemoveReadonlyStatus, which exist nowhere; nothing calls it
        public async Task<EntityCache.Business.Accounting.TafsilBusiness> GetByHesabTypeAndPersonGuidAsync(Guid hesabGuid, HesabType hesabtype, string tranName, CancellationToken token)
        {
            var ctx = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            {
                try
                {
                    // Matches on account type and source record together; if several rows match,
                    // FirstOrDefault takes an unspecified one because no ordering is applied.
                    // RemoveReadonlyStatus is called on the result even when no row is found.
                    return (await ctx.Tafsil
                        .Where(q => q.HType == hesabtype && q.SourceId == hesabGuid)
                        .Select(q => new TafsilBusinessWithEmptyConstructor()
                        {
                            Comment = q.Comment,
                            Guid = q.Guid,
                            HType = q.HType,
                            EditDate = q.EditDate,
                            EditUserGuid = q.EditUserGuid,
                            EditUserInfo = q.EditUserInfo,
                            Location = q.Location,
                            NikeName = q.NikeName,
                            Status = q.Status,
                            Version = q.Version,
                            IsReadonly = q.IsReadonly,
                            ContextGuid = ContextGuid,
                            IsSpecial = q.IsSpecial,
                            SourceId = q.SourceId,
                            TafsilGroupGuid = q.TafsilGroupGuid,
                        }).FirstOrDefaultAsync(token).ConfigureAwait(false)).RemoveReadonlyStatus();
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    // Same message matching as the list query, so both methods report cancellation
                    // the same way.
                    if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }
                finally
                {
                    // Disposes only a context opened by this call, never one owned by a named
                    // transaction.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await ctx.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }
#endif
    }
}
