/*
 * Declares the data-access contract for PlacementBusiness records beyond IRepository. It adds a
 * lookup by int number, the next number, a list of Guids, room-type counts and a filtered report
 * list. Every member takes a CancellationToken and a tranName string.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Bill;
using EntityCache.Business.Accounting.Bill.Reports;
using PacketParser.BusinessLayer.Models.Hotel;
using PacketParser.Filters.Hotel;

namespace EntityCache.Core.Repository.Accounting.Bill
{
    public interface IPlacementRepository : IRepository<PlacementBusiness>
    {
        Task<PlacementBusiness> GetAsync(int number,CancellationToken token, string tranName);
        Task<int> GetNextNumber(CancellationToken token,string tranName);
        Task<List<Guid>> GetTypePlacementListAsync( CancellationToken token,string tranName);
        Task<List<RoomTypeModel>> GetTypeRoomCount(CancellationToken token,string tranName);
        /// <summary>
        /// The filter is a RoomFilter, and the items are PlacementReportsBusiness rather than
        /// PlacementBusiness.
        /// </summary>
        Task<IEnumerable<PlacementReportsBusiness>> GetAllAsync(RoomFilter filter,CancellationToken token, string tranName);
    }
}
