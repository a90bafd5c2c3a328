/*
 * Serves DescBusiness records from a Guid-keyed timed cache provided by SyncCacheRepository, and
 * also stores the backing IDescRepository in a field of its own type. The constructor hands the
 * store and caching time to the base, then builds TimingCache from ContextGuid, the DescMapper
 * singleton and that caching time. The two section queries, with or without a search string, go to
 * the store after a disposal check and do not pass through TimingCache here.
 */
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityModel = EntityCache.Business.DescBusiness;

namespace EntityCache.Cache.Repository
{
    public class DescCacheRepository : SyncCacheRepository<EntityModel>, IDescRepository
    {
        private IDescRepository dbRepository;
        public override bool HasStatus
        {
            get { return true; }
        }
        public override bool HasModified
        {
            get { return true; }
        }
        public DescCacheRepository(IDescRepository dbRepository, int CachingTime)
            : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);

            this.dbRepository = (IDescRepository)dbRepository;
            TimingCache = new TimingCache<Guid, EntityModel
                >(ContextGuid, Mapper, CachingTime);
        }
        protected override TimingCache<Guid, EntityModel> TimingCache { get; set; }

        /// <summary>
        /// The nullable status is forwarded exactly as given, null included.
        /// </summary>
        public Task<IEnumerable<EntityModel>> GetAllAsync(DescSection _section, bool? status, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            return dbRepository.GetAllAsync(_section, status, token, tranName);
        }
        public Task<IEnumerable<EntityModel>> GetAllAsync(string search, DescSection Section, CancellationToken token, bool? status, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            return dbRepository.GetAllAsync(search, Section, token, status, tranName);
        }
        public override PacketParser.Mapping.IItemAsyncMapper<EntityModel, EntityModel> Mapper => DescMapper.Instance;
        /// <summary>
        /// Runs its body on every call because nothing checks IsDisposed first. If base.Dispose
        /// throws, the exception is logged and rethrown after the field is already null.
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
