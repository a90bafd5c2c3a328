/*
 * Caches saved temp entries keyed by Guid in a TimingCache on the CacheRepository base, with
 * caching always enabled. A filtered view query and two bulk deletions are forwarded to the
 * wrapped repository. None of these forwarding methods touches TimingCache, so it is not cleared
 * when rows are removed through them.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Global;
using EntityCache.Core.Repository.Global;
using PacketParser.Caching;
using PacketParser.BusinessLayer;
using PacketParser.Mapping;
using PacketParser.Entities;

using Serilog;
using PacketParser.BusinessLayer.Models;
using PacketParser.Filters;
using EntityCache.Mapping.Global;

namespace EntityCache.Cache.Repository.Global
{
    public class SaveTempCacheRepository : CacheRepository<SaveTempBusiness>, ISaveTempRepository
    {
        #region Properties

        #region Mapping
        public override IItemAsyncMapper<SaveTempBusiness, SaveTempBusiness> Mapper
        {
            get
            {
                return SaveTempMapper.Instance;
            }
        }
        #endregion
        #region CacheImplementations
        public override bool HasStatus => true;

        public override bool HasModified => true;
        #endregion
        #region TimingCache
        protected override TimingCache<Guid, SaveTempBusiness> TimingCache { get; set; }
        #endregion
        private ISaveTempRepository _dbRepository;

        #endregion Properties

        public SaveTempCacheRepository(ISaveTempRepository dbRepository, int CachingTime)
            : base(dbRepository, CachingTime, true)
        {
            #region TimingCache
            TimingCache = new TimingCache<Guid, SaveTempBusiness>(ContextGuid, Mapper, CachingTime);
            #endregion
            _dbRepository = dbRepository;
        }
        #region SaveTempExtensions
        public Task<IEnumerable<SaveTempViewModel>> GetAllAsync(SaveTempFilter filter, CancellationToken token, string tranName)
        {
            // Returns SaveTempViewModel objects, not cached business items, so the mapper plays no
            // part.
            return _dbRepository.GetAllAsync(filter, token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid asGuid, Document asType, CancellationToken token, string tranName)
        {
            // Both arguments are passed through unchanged, and the ReturnedSaveFuncInfo is
            // returned as is, with no cache update.
            return _dbRepository.RemoveRangeAsync(asGuid, asType, token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> RemoveRangeByDateAsync(CancellationToken token, string tranName)
        {
            // Takes no criteria of its own; the wrapped repository decides which rows qualify.
            return _dbRepository.RemoveRangeByDateAsync(token, tranName);
        }

        #endregion
    }
}
