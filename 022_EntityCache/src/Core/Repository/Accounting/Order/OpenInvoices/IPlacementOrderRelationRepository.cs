/*
 * Declares the repository contract for PlacementOrderRelationBusiness links. It has no IRepository
 * base, and it adds a report query and a bulk removal.
 */
using EntityCache.Business.OrderDepot.OpenInvoices;
using PacketParser.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Accounting.Order.OpenInvoices
{
    public interface IPlacementOrderRelationRepository:INoGuidRepository<PlacementOrderRelationBusiness>,IDisposable
    {
        /// <summary>
        /// Both Guid parameters are nullable, so a caller may pass either, both or neither.
        /// </summary>
        Task<IEnumerable<PlacementOrderRelationReportBusiness>> GetAllModelAsync(Guid? placementGuid, Guid? orderGuid, CancellationToken token, string tranName = null);
        /// <summary>
        /// Takes the whole List and reports the outcome as one ReturnedSaveFuncInfo.
        /// </summary>
        Task<ReturnedSaveFuncInfo> RemoveRangeAsync(List<PlacementOrderRelationBusiness> list, CancellationToken token, string tranName = null);
    }
}
