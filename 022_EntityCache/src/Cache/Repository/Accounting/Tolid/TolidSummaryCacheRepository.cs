/*
 * Cache repository for TolidSummaryBusiness on CacheRepository, always constructed with caching
 * enabled. Its own queries are passed directly to the wrapped ITolidSummaryRepository, so they
 * bypass the TimingCache built in the constructor. The class declares no Dispose and does not list
 * IDisposable itself.
 */
using EntityCache.Business.Accounting.Tolid.Summary;
using EntityCache.Core.Repository.Accounting.Tolid;
using EntityCache.Mapping.BusinessMappers.Accounting.Tolid;
using PacketParser.Caching;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting.Tolid
{
    public class TolidSummaryCacheRepository :
        CacheRepository<TolidSummaryBusiness>,
        ITolidSummaryRepository
    {

        #region Privates
        private ITolidSummaryRepository _dbRepository;
        #endregion

        #region Ctor
        public TolidSummaryCacheRepository(
            ITolidSummaryRepository dbRepository,
            int CachingTime
            ) : base(dbRepository, CachingTime, true)
        {
            _dbRepository = dbRepository;
            // Mapper is declared further down, but it is an expression-bodied property over a
            // static instance, so it is already available here.
            TimingCache = new TimingCache<Guid, TolidSummaryBusiness>(ContextGuid, Mapper, CachingTime);

        }



        #endregion

        #region IConverter

        public override IItemAsyncMapper<TolidSummaryBusiness, TolidSummaryBusiness> Mapper => TolidSummaryMapper.Instance;

        #endregion
        #region Properties

        public override bool HasStatus { get { return true; } }
        public override bool HasModified { get { return true; } }

        protected override TimingCache<Guid, TolidSummaryBusiness> TimingCache { get; set; }



        #endregion


        /// <summary>
        /// Returns TolidSummaryReportBusiness items for the filter rather than cached summaries.
        /// </summary>
        public Task<IEnumerable<TolidSummaryReportBusiness>> GetAllAsync(TolidSummaryFilter filter, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllAsync(filter, token, tranName);
        }

        /// <summary>
        /// Loads detail rows for the given master summary and dateM. The master object is passed as
        /// is and is not looked up in the cache.
        /// </summary>
        public Task<List<TolidSummaryDetailBusiness>> GetAllAsync(TolidSummaryBusiness master, DateTime dateM, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllAsync(master, dateM, token, tranName);
        }

        public Task<int> NextNumberAsync(CancellationToken token, string tranName)
        {
            return _dbRepository.NextNumberAsync(token, tranName);
        }
    }
}
