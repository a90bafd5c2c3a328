/*
 * Declares the synced VisitorAreaBusiness store, keyed by long code and parent Guid, with reads by
 * parent and children and a next-code query per level.
 */
using EntityCache.Business;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository
{
    public interface IVistorAreaRepository : ISyncRepository<VisitorAreaBusiness>
    {
        Task<VisitorAreaBusiness> GetAsync(long code, Guid? parentGuid, CancellationToken token, string tranName = "");
        /// <summary>
        /// Here status is a plain bool, so callers can't pass null as they can in the other stores'
        /// reads.
        /// </summary>
        Task<IEnumerable<VisitorAreaBusiness>> GetAllAsync(Guid? parentGuid, bool status, CancellationToken token, string tranName = "");
        /// <summary>
        /// Returns a long, the same type GetAsync takes as code.
        /// </summary>
        Task<long> GetNextCodeAsync(short level, CancellationToken token, string tranName = "");
        Task<IEnumerable<VisitorAreaBusiness>> GetChildrenAsync(Guid parentGuid, CancellationToken token, string tranName = "");
    }
}
