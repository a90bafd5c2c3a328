using JallaLio.Entities;
using EntityCache.Business;
using PacketParser.BusinessLayer;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// The members of EntityCache's receipt repository interface in the form its business class
    /// calls them.
    /// </summary>
    public abstract partial class ReceptionPersistenceRepositoryBase
    {
        public Task<List<ReceptionReportBusiness>> GetAllAsync(KhazaneFilter filter, CancellationToken token, string tranName)
            => GetAllAsync(filter, tranName, null, token);

        // The database store keeps no cache of its own; the cache repository in front of it does.
        public Task Add2CacheAsync(ReceptionBusiness item, CancellationToken token, string tranName) => Task.CompletedTask;
        public Task ClearCachedItemAsync(Guid guid, CancellationToken token, string tranName) => Task.CompletedTask;
        public Task ClearCachedAsync(CancellationToken token, string tranName) => Task.CompletedTask;

        /// <summary>
        /// Another version's member: nothing in the suite calls ReceptionBusiness.SetReceptionTypeBySellAsync.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SetReceptionTypeBySellAsync(List<Guid> lst1, List<Guid> lst2, CancellationToken token, string tranName) => throw new NotSupportedException();

        private partial class mapper
        {
            public Task<ReceptionBusiness> MapAsync(string contextGuid, Reception source, ReceptionBusiness destination = null, string tranName = "", CancellationToken token = default)
                => MapAsync(contextGuid, source, destination, token, tranName);
        }
    }
}
