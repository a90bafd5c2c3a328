/*
 * Defines the abstract base for person-group repositories built on a shared ContextHolder, which
 * the constructor stores and Dispose releases. Derived classes implement the abstract data
 * operations. The interface overloads that take tryCount, the blocking Get and KeepRangeAsync are
 * implemented here once, all by calling those abstract members.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JallaLio;
using EntityCache.Business.Attendance;
using EntityCache.Core.Repository.Attendance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace AccEntityFramworkPersistence.Persistence.Repositories.Attendance
{
    public abstract class PersonGroupPersistenceRepositoryBase : IPersonGroupRepository
    {
        /// <summary>
        /// No null check is made; a null context only fails later, when Context or Dispose
        /// dereferences DatabaseContext.
        /// </summary>
        protected PersonGroupPersistenceRepositoryBase(ContextHolder context)
        {
            DatabaseContext = context;
        }

        /// <summary>
        /// Read through DatabaseContext on every access rather than cached, so it always returns
        /// the holder's current web context.
        /// </summary>
        public WebContextHolder Context => DatabaseContext.Context;
        /// <summary>
        /// The setter is private to this class, so derived repositories cannot swap the holder
        /// after construction.
        /// </summary>
        public ContextHolder DatabaseContext { get; private set; }


        public abstract Task<int> CountGroupIDAsync(short ID, string tranName, CancellationToken token);

        public abstract Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName);

        public abstract Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, CancellationToken token,
            string tranName);

        public abstract Task<IEnumerable<PersonGroupBusiness>> GetAllAsync(bool? status, CancellationToken token,
            string tranName);

        public abstract Task<IEnumerable<PersonGroupBusiness>> GetAllAsync(CancellationToken token,
            string tranName);

        public abstract Task<PersonGroupBusiness> GetAsync(Guid guid, CancellationToken token, string tranName);

        public abstract Task<PersonGroupBusiness> GetAsync(short pId, string tranName,
            CancellationToken token);

        public abstract Task<PersonGroupBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token,
            string tranName);

        public abstract Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, CancellationToken token,
            string tranName);

        public abstract Task<ReturnedSaveFuncInfo> SaveAsync(PersonGroupBusiness item, CancellationToken token,
            string tranName);

        public abstract Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<PersonGroupBusiness> items,
            CancellationToken token,
            string tranName);

        // The interface's forms: tryCount is taken and not used, as this layer does not retry.
        public Task<ReturnedSaveFuncInfo> SaveAsync(PersonGroupBusiness item, short tryCount, CancellationToken token, string tranName = null) => SaveAsync(item, token, tranName);
        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<PersonGroupBusiness> items, short tryCount, CancellationToken token, string tranName = null) => SaveRangeAsync(items, token, tranName);
        public Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName = null) => DeleteRangeAsync(items, token, tranName);
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount, CancellationToken token, string tranName = null) => RemoveAsync(guid, token, tranName);
        /// <summary>
        /// Blocks the calling thread until GetAsync completes; GetResult rethrows the task's own
        /// exception rather than an AggregateException.
        /// </summary>
        public PersonGroupBusiness Get(Guid guid, CancellationToken token, string tranName = null) => GetAsync(guid, token, tranName).GetAwaiter().GetResult();

        /// <summary>
        /// Keeps only the groups whose Guid is in items: every other group is deleted.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName = null)
        {
            // Results of the single delete call are merged into this object; if nothing needs
            // deleting it is returned with nothing added.
            var ret = new ReturnedSaveFuncInfo();
            // A null items list becomes an empty set, so every stored group is then deleted;
            // duplicate Guids collapse in the set.
            var keep = new HashSet<Guid>(items ?? new List<Guid>());
            var all = await GetAllAsync(token, tranName).ConfigureAwait(false);
            var remove = new List<Guid>();
            // Example: stored groups A, B, C with items {B} gives remove = [A, C], deleted in one
            // DeleteRangeAsync call. Null entries in the stored list are skipped.
            foreach (var item in all ?? new List<PersonGroupBusiness>())
                if (item != null && !keep.Contains(item.Guid))
                    remove.Add(item.Guid);
            if (remove.Count > 0)
                ret.AddReturnedValue(await DeleteRangeAsync(remove, token, tranName).ConfigureAwait(false));
            return ret;
        }

        /// <summary>
        /// Disposes the held ContextHolder, which also backs Context, so neither should be used
        /// afterwards.
        /// </summary>
        public void Dispose()
        {
            this.DatabaseContext.Dispose();
        }
    }
}
