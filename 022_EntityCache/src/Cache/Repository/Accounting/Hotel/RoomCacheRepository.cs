/*
 * Extends CacheRepository with a Guid-keyed timing cache for RoomBusiness and implements
 * IRoomRepository. The constructor forwards the database repository, the caching time and
 * cachingEnable to the base. It then creates TimingCache from ContextGuid, RoomMapper and the same
 * caching time. Every room-specific query below is a one-line pass-through to the stored database
 * repository, so those results never come from TimingCache or go into it.
 */
using PacketParser.BusinessLayer;
using EntityCache.Business.Accounting.Hotel;
using EntityCache.Business.Accounting.Hotel.ReportsT;
using EntityCache.Core.Repository.Accounting.Hotel;
using EntityCache.Mapping.BusinessMappers.Accounting.Hotel;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser.Caching;
using PacketParser.Mapping;
using PacketParser.Entities;
using PacketParser.BusinessLayer.Models.Hotel;
using PacketParser.Filters.Hotel;

namespace EntityCache.Cache.Repository.Accounting.Hotel
{
    public class RoomCacheRepository : CacheRepository<RoomBusiness>, IRoomRepository
    {
        IRoomRepository _dbRepository;
        public override IItemAsyncMapper<RoomBusiness, RoomBusiness> Mapper => RoomMapper.Instance;
        public override bool HasStatus => true;
        public override bool HasModified => true;
        protected override TimingCache<Guid, RoomBusiness> TimingCache { get; set; }

        public RoomCacheRepository(IRoomRepository dbRepository, int CachingTime, bool cachingEnable = true):base(dbRepository, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, RoomBusiness>(ContextGuid, Mapper, CachingTime);
        }

        /// <summary>
        /// TimingCache is keyed by Guid, so a lookup by room number cannot be answered from it and
        /// always reaches the database.
        /// </summary>
        public Task<RoomBusiness> GetAsync(int number, string tranName) => _dbRepository.GetAsync(number, tranName);

        public Task<int> GetNextNumber(string tranName) => _dbRepository.GetNextNumber(tranName);



        public Task<List<EnRoomType>> GetTypeRoomListAsync(string tranName) => _dbRepository.GetTypeRoomListAsync(tranName);

        /// <summary>
        /// Returns RoomTypeModel entries, while GetTypeRoomListAsync above returns only EnRoomType
        /// values.
        /// </summary>
        public Task<List<RoomTypeModel>> GetTypeRoomCount(string tranName) => _dbRepository.GetTypeRoomCount(tranName);

        public Task<IEnumerable<RoomBusiness>> GetAllAsync(RoomFilter filter, string tranName) => _dbRepository.GetAllAsync(filter, tranName);

    }
}
