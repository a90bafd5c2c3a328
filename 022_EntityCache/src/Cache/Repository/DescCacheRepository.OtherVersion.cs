/*
 * Puts a SyncCacheRepository over an IDescRepository for DescBusiness records keyed by Guid, and
 * keeps a typed reference to the same store for the section-based queries. Both GetAllAsync
 * overloads check for disposal and then forward to that store. This class neither reads nor fills
 * TimingCache for those queries.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.Caching;
using PacketParser.Mapping;
using Serilog;
using PacketParser.Entities;

namespace EntityCache.Cache.Repository
{
    //دسترسی داده
    public class DescCacheRepository : SyncCacheRepository<DescBusiness>, IDescRepository
    {
        /// <summary>
        /// The same object passed to the base constructor, held with its IDescRepository type;
        /// Dispose sets it to null.
        /// </summary>
        private IDescRepository dbRepository;
        public override bool HasStatus => true;
        public override bool HasModified => true;

        public DescCacheRepository(IDescRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            this.dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, DescBusiness>(ContextGuid, Mapper, CachingTime);
        }

        protected override TimingCache<Guid, DescBusiness> TimingCache { get; set; }

        public Task<IEnumerable<DescBusiness>> GetAllAsync(DescSection _section, bool? status, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);

            return dbRepository.GetAllAsync(_section, status, token, tranName);
        }

        /// <summary>
        /// Takes the token before status and forwards the arguments in that same order.
        /// </summary>
        public Task<IEnumerable<DescBusiness>> GetAllAsync(string search, DescSection Section, CancellationToken token, bool? status, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);

            return dbRepository.GetAllAsync(search, Section, token, status, tranName);
        }

        public override IItemAsyncMapper<DescBusiness, DescBusiness> Mapper => DescMapper.Instance;

        /// <summary>
        /// Has no IsDisposed guard, so every call clears the field and runs base.Dispose again.
        /// Exceptions are logged and rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
