/*
 * Declares the repository contract for PostBusiness records, adding a query by EnPostKind and a
 * bulk removal by Guid list.
 */
using EntityCache.Business.Global;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Global
{
    public interface IPostRepository:IRepository<PostBusiness>,INoGuidRepository<PostBusiness>,IDisposable
    {
        /// <summary>
        /// Returns a List and requires tranName, which has no default here.
        /// </summary>
        Task<List<PostBusiness>> GetAllAsync(EnPostKind kind, CancellationToken token, string tranName);
        /// <summary>
        /// Returns a bare Task, so no ReturnedSaveFuncInfo comes back.
        /// </summary>
        Task RemoveRangeAsync(List<Guid> guids, CancellationToken token, string tranName);
    }
}
