/*
 * Puts an ICheckedSaveRepository behind the generic CacheRepository base, handing the base the
 * same repository, the caching time and a true flag. The constructor builds a Guid-keyed
 * TimingCache from the base's ContextGuid, the CheckedSaveMapper instance and that caching time,
 * and exposes it through the overridden TimingCache property. The report read and the three delete
 * overloads do not use that cache: each checks IsDisposed and then awaits the stored database
 * repository with its arguments unchanged. Dispose marks the object disposed before dropping the
 * repository and disposing the base, so later calls to the guarded methods throw
 * ObjectDisposedException.
 */
using EntityCache.Business;
using EntityCache.Caching;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting
{
    public class CheckedSaveCacheRepository : CacheRepository<CheckedSaveBusiness>, ICheckedSaveRepository
    {
        /// <summary>
        /// Typed as ICheckedSaveRepository so the report-specific members can be called on it;
        /// Dispose sets it to null.
        /// </summary>
        private ICheckedSaveRepository dbRepository;

        public override IItemAsyncMapper<CheckedSaveBusiness, CheckedSaveBusiness> Mapper => CheckedSaveMapper.Instance;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        public CheckedSaveCacheRepository(ICheckedSaveRepository dbRepository, int CachingTime) : base(dbRepository: dbRepository, CachingTime, true)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            this.dbRepository = dbRepository;
            // Runs after the base constructor, so ContextGuid is already available; the cache uses
            // the same mapper that the Mapper property returns.
            TimingCache = new PacketParser.Caching.TimingCache<Guid, CheckedSaveBusiness>(ContextGuid, Mapper, CachingTime);
        }

        protected override PacketParser.Caching.TimingCache<Guid, CheckedSaveBusiness> TimingCache { get; set; }

        /// <summary>
        /// Goes straight to the database; rows read here are not added to TimingCache.
        /// </summary>
        public async Task<IEnumerable<CheckedSaveBusiness>> GetAllAsync(checkedTablReportType reportType, Guid hesabGuid, bool? status, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            return await dbRepository.GetAllAsync(reportType, hesabGuid, status, token, tranName);
        }

        /// <summary>
        /// Deletes by report type, Tafsil Guid and the d1 to d2 range; how the range bounds are
        /// treated is up to the database repository.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DeleteAsync(checkedTablReportType reportType, Guid TafsilGuid, DateTime d1, DateTime d2, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            return await dbRepository.DeleteAsync(reportType, TafsilGuid, d1, d2, token, tranName);
        }

        public async Task<ReturnedSaveFuncInfo> DeleteAsync(checkedTablReportType reportType, Guid hesabGuid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            return await dbRepository.DeleteAsync(reportType, hesabGuid, token, tranName);
        }

        public async Task<ReturnedSaveFuncInfo> DeleteAsync(checkedTablReportType reportType, Guid hesabGuid, Guid detailGuid, short tryCount, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            return await dbRepository.DeleteAsync(reportType, hesabGuid, detailGuid, tryCount, token, tranName);
        }

        /// <summary>
        /// Declared on this class with a private setter; only Dispose sets it, and every guard in
        /// this class reads it.
        /// </summary>
        public bool IsDisposed { get; private set; }
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                // Set first so a repeated Dispose returns at the check above; it stays true even
                // if base.Dispose throws.
                IsDisposed = true;
                dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Logs with an empty message template and rethrows, so the caller still sees the
                // failure.
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
