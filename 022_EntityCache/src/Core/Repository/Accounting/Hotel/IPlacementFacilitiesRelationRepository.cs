/*
 * Declares two members beyond INoGuidRepository for PlacementFacilitiesRelationBusiness records,
 * both keyed by a placement Guid. One is a range removal returning ReturnedSaveFuncInfo, the other
 * a list lookup.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Hotel;
using PacketParser.BusinessLayer;

namespace EntityCache.Core.Repository.Accounting.Hotel
{
    public interface IPlacementFacilitiesRelationRepository : INoGuidRepository<PlacementFacilitiesRelationBusiness>
    {
        Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid placementGuid, CancellationToken token, string tranName);
        Task<IEnumerable<PlacementFacilitiesRelationBusiness>> GetAllAsync(Guid placementGuid, CancellationToken token,string tranName);

    }
}
