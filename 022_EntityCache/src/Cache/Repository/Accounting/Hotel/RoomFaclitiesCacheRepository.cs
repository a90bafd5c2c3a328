/*
 * Puts a string-keyed timing cache in front of an IRoomFacilitiesRepository through
 * CacheRepositoryNoGuiId. The constructor passes the database repository and caching time to the
 * base, keeps its own reference, and builds TimingCache from ContextGuid, RoomFacilitiesMapper and
 * that time. The per-room read and the per-room delete are forwarded to the database repository.
 */
using PacketParser.BusinessLayer;
using EntityCache.Business.Accounting.Hotel;
using EntityCache.Core.Repository.Accounting.Hotel;
using EntityCache.Mapping.BusinessMappers.Accounting.Hotel;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser.Caching;
using PacketParser.Mapping;

namespace EntityCache.Cache.Repository.Accounting.Hotel
{
    public class RoomFaclitiesCacheRepository: CacheRepositoryNoGuiId<RoomFacilitiesBusiness,string>, IRoomFacilitiesRepository
    {


        IRoomFacilitiesRepository _dbRepository;
        public override IItemAsyncMapper<RoomFacilitiesBusiness, RoomFacilitiesBusiness> Mapper => RoomFacilitiesMapper.Instance;
        public override bool HasStatus => false;
        public override bool HasModified => false;
        protected override TimingCache<string, RoomFacilitiesBusiness> TimingCache { get; set; }

        public RoomFaclitiesCacheRepository(IRoomFacilitiesRepository dbRepository, int cachingTime) : base(dbRepository, cachingTime)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<string, RoomFacilitiesBusiness>(ContextGuid, Mapper, cachingTime);
        }


        public Task<IEnumerable<RoomFacilitiesBusiness>> GetAllAsync(Guid roomGuid, string tranName) => _dbRepository.GetAllAsync(roomGuid, tranName);

        /// <summary>
        /// The delete goes straight to the database repository. This method does not touch
        /// TimingCache.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid roomGuid, string tranName) => _dbRepository.RemoveRangeAsync(roomGuid, tranName);

    }
}
