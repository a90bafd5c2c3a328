/*
 * Repository for TableRelationShipBusiness links in which each extra call is keyed by a sanad Guid
 * and its Document type.
 */
using EntityCache.Business;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Accounting
{
    public interface ITableRelationShipRepository : IRepository<TableRelationShipBusiness>,INoGuidRepository<TableRelationShipBusiness>
    {
        Task<IEnumerable<TableRelationShipBusiness>> GetAllRelatedSanadAsync(Guid sanadGuid, Document sanadType, CancellationToken token,string tranName);
        Task<IEnumerable<TableRelationShipBusiness>> GetAllInRelationSanadAsync(Guid sanadGuid, Document sanadType, CancellationToken token, string tranName);
        /// <summary>
        /// Removes by the same Guid and Document pair that the two queries use, and returns a
        /// ReturnedSaveFuncInfo.
        /// </summary>
        Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid sanadGuid, Document sanadType, CancellationToken token, string tranName);
    }
}
