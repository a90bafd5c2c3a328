/*
 * Gives DepEnteghalBusiness items a CacheRepository front with a Guid-keyed TimingCache, while
 * every query specific to IDepEnteghalRepository goes straight to the wrapped database repository.
 * The constructor stores the typed repository and builds the TimingCache. It can do this because
 * Mapper is a property returning a singleton, so it is already usable inside the constructor. Each
 * pass-through method first throws ObjectDisposedException if the instance is disposed and then
 * returns the database task unchanged. None of them reads or fills the cache. Dispose nulls the
 * typed reference, so every method depends on the disposal check running first.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Filters;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository
{
    public class DepEnteghalCacheRepository : CacheRepository<DepEnteghalBusiness>, IDepEnteghalRepository
    {
        IDepEnteghalRepository dbRepository;

        /// <summary>
        /// Both flags are fixed at true. The base class can read them to decide whether status and
        /// modified values apply to this entity.
        /// </summary>
        public override bool HasStatus
        {
            get { return true; }
        }
        public override bool HasModified
        {
            get { return true; }
        }
        public override IItemAsyncMapper<DepEnteghalBusiness, DepEnteghalBusiness> Mapper { get { return DepEnteghalMapper.Instance; } }
        protected override TimingCache<Guid, DepEnteghalBusiness> TimingCache
        {
            get;
            set;
        }
        /// <summary>
        /// The third argument, true, goes to the CacheRepository base constructor. The same
        /// CachingTime value also sets the lifetime of the TimingCache built below.
        /// </summary>
        public DepEnteghalCacheRepository(IDepEnteghalRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            this.dbRepository = dbRepository;

            // The cache is keyed by entity Guid. It uses the base class ContextGuid and the
            // DepEnteghalMapper singleton returned by Mapper.
            TimingCache = new TimingCache<Guid, DepEnteghalBusiness>(this.ContextGuid, this.Mapper, CachingTime);

        }
        /// <summary>
        /// Looks up by an integer number rather than a Guid, so the lookup is served by the
        /// database repository and not by the Guid-keyed TimingCache.
        /// </summary>
        public Task<DepEnteghalBusiness> GetAsync(int no, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            return dbRepository.GetAsync(no, token, tranName);
        }

        public Task<int> SelectLastIdGAsync(CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            return dbRepository.SelectLastIdGAsync(token, tranName);
        }

        public Task<int> CountQtByMasterGuidAsync(Guid masterGuid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            return dbRepository.CountQtByMasterGuidAsync(masterGuid, token, tranName);
        }

        public Task<IEnumerable<DepEnteghalReportBusiness>> GetAllAsync(DepEnteghalFilter filter, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            return dbRepository.GetAllAsync(filter, token, tranName);
        }

        /// <summary>
        /// Named for reading straight from the database repository. The returned task is passed
        /// through unawaited, so a fault surfaces to whoever awaits it.
        /// </summary>
        public Task<DepEnteghalBusiness> GetFromDbAsync(Guid guid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            return dbRepository.GetFromDbAsync(guid, token, tranName);
        }

        /// <summary>
        /// A repeated call returns early. Otherwise the typed reference is cleared before
        /// base.Dispose runs. Exceptions are logged and rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

    }
}
