/*
 * Caches evaluation records in a Guid-keyed timing cache over the plain CacheRepository base.
 * Evaluation queries go to the wrapped database repository without touching the cache: filtered
 * lists, details for a date, the next Id2 value, and lookups by number or by anbargardani Guid.
 * Dispose clears the database reference, so none of the forwarding methods work afterwards.
 */
using EntityCache.Core.Repository.Accounting;
using PacketParser.BusinessLayer.Models.Evaluation;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Evaluation;

namespace EntityCache.Cache.Repository.Accounting
{
    public class EvaluationCacheRepository : CacheRepository<EvaluationBusiness>, IEvaluationRepository
    {
        private IEvaluationRepository _dbRepository;

        public override PacketParser.Mapping.IItemAsyncMapper<EvaluationBusiness, EvaluationBusiness> Mapper =>
                            EntityCache.Mapping.BusinessMappers.Accounting.EvaluationMapper.Instance;

        public override bool HasStatus => true;
        public override bool HasModified => true;
        /// <summary>
        /// Only Dispose in this class sets this flag; it keeps the disposal steps from running
        /// twice.
        /// </summary>
        public bool IsDisposed { get; private set; }

        protected override TimingCache<Guid, EvaluationBusiness> TimingCache { get; set; }

        public EvaluationCacheRepository(IEvaluationRepository dbRepository, int CachingTime, bool cachingEnable = true)
                : base(dbRepository, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, EvaluationBusiness>(ContextGuid, Mapper, CachingTime);
        }

        /// <summary>
        /// Marks itself disposed before clearing _dbRepository and calling base.Dispose, so a
        /// second call returns early even if the first failed partway; exceptions go to WebErrorLog
        /// and are swallowed.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                _dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }
        public Task<IEnumerable<EvaluationModel>> GetAllAsync(EvaluationFilter filter, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllAsync(filter, token, tranName);
        }
        /// <summary>
        /// guid may be null; both it and dateM reach the database repository unchanged.
        /// </summary>
        public Task<List<EvaluationDetailModel>> GetAllDetailsAsync(Guid? guid, DateTime dateM, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllDetailsAsync(guid, dateM, token, tranName);
        }
        /// <summary>
        /// The next value comes from the database repository, not from cached items.
        /// </summary>
        public Task<int> GetNextId2Async(CancellationToken token, string tranName)
        {
            return _dbRepository.GetNextId2Async(token, tranName);
        }

        /// <summary>
        /// Looks up by the numeric number rather than the Guid key the cache uses, so the result
        /// always comes from the database.
        /// </summary>
        public Task<EvaluationBusiness> GetAsync(int number, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAsync(number, token, tranName);
        }

        public Task<EvaluationBusiness> GetByAnbargardaniAsync(Guid anbarGardaniGuid, CancellationToken token, string tranName)
        {
            return _dbRepository.GetByAnbargardaniAsync(anbarGardaniGuid, token, tranName);
        }
    }
}
