using System;
using System.Collections.Generic;
using PacketParser.Entities;
using System.Threading.Tasks;
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository.Advertise
{
    /// <summary>
    /// Adds name checks and parent-based lookups to IRepository, all without a cancellation token.
    /// </summary>
    public interface IAdvGroupRepository : IRepository<AdvGroupBusiness>
    {
        Task<bool> CheckNameAsync(string name, Guid guid, string tranName);
        /// <summary>
        /// Returns a single group for the parent Guid. GetAllAsync below returns every match as a
        /// List.
        /// </summary>
        Task<AdvGroupBusiness> GetAsyncByParent(Guid parentGuid, string tranName);
        Task<List<AdvGroupBusiness>> GetAllAsync(Guid parentGuid, string tranName);
        /// <summary>
        /// A lookup by name that returns one group.
        /// </summary>
        Task<AdvGroupBusiness> GetAsync(string name, string tranName);
    }
}
