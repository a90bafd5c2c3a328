/*
 * Repository contract for RoomBusiness that adds lookup by room number, next-number generation,
 * room-type queries and a filtered list.
 */
using EntityCache.Business.Accounting.Hotel;
using PacketParser.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser.BusinessLayer.Models.Hotel;
using PacketParser.BusinessLayer;
using PacketParser.Filters.Hotel;

namespace EntityCache.Core.Repository.Accounting.Hotel
{
    public interface IRoomRepository : IRepository<RoomBusiness>
    {
        /// <summary>
        /// Looks a room up by its number instead of by the Guid used by the inherited IRepository
        /// members.
        /// </summary>
        Task<RoomBusiness> GetAsync(int number, string tranName);

        Task<int> GetNextNumber(string tranName);

        Task<List<EnRoomType>> GetTypeRoomListAsync(string tranName);

        Task<List<RoomTypeModel>> GetTypeRoomCount(string tranName);


        Task<IEnumerable<RoomBusiness>> GetAllAsync(RoomFilter filter, string tranName);
    }
}
