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
    /// <summary>
    /// Holds the database context for the concrete person-group repositories and leaves every data
    /// operation to them.
    /// </summary>
    public abstract class PersonGroupPersistenceRepositoryBase : IPersonGroupRepository
    {
        protected PersonGroupPersistenceRepositoryBase(ContextHolder context)
        {
            DatabaseContext = context;
        }

        /// <summary>
        /// This reads through DatabaseContext on every access, so it always reflects the holder
        /// passed to the constructor.
        /// </summary>
        public WebContextHolder Context => DatabaseContext.Context;
        public ContextHolder DatabaseContext { get; private set; }


        /// <summary>
        /// The parameter order differs between overloads. Here and in GetAsync(short), tranName
        /// comes before the token, while the Guid-based methods put the token first.
        /// </summary>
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

        /// <summary>
        /// Disposing the repository disposes the shared ContextHolder it was given. Any other
        /// object using the same holder loses it too, so only the owner should dispose.
        /// </summary>
        public void Dispose()
        {
            this.DatabaseContext.Dispose();
        }
    }
}
