/*
 * Contract for MetaDataBusiness rows, with a filtered list, removal by entity Guid together with
 * an EntityPart, and a list of Guids for fixing.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;

namespace EntityCache.Core.Repository.Accounting
{
    public interface IMetaDataRepository : INoGuidRepository<MetaDataBusiness>
    {
        Task<IEnumerable<MetaDataBusiness>> GetAllAsync(MetaDataFilter filter, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid entityGuid, EntityPart part, CancellationToken token, string tranName);
        /// <summary>
        /// Returns plain Guids rather than MetaDataBusiness records.
        /// </summary>
        Task<List<Guid>> GetGuidListForFixAsync(CancellationToken token, string tranName);
    }
}
