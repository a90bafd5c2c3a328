/*
 * Exposes chat-number lookups through a cached repository. Construction passes the database
 * repository to CacheRepository and builds a Guid-keyed TimingCache. Each entity-specific method
 * checks IsDisposed, awaits the matching call on the stored database repository and returns its
 * result unchanged. None of those methods reads or fills TimingCache. Dispose clears the stored
 * reference, then delegates to base.Dispose, logging and rethrowing any failure.
 */
using EntityCache.Business.Advertise;
using EntityCache.Core;
using EntityCache.Core.Repository.Advertise;
using EntityCache.Mapping.BusinessMappers.Advertise;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Threading;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Advertise
{
    public class ChatNumberCacheRepository : CacheRepository<ChatNumberBusiness>, IChatNumberRepository
    {
        /// <summary>
        /// Kept under IChatNumberRepository so CheckNumber, GetAllCities and GetAllCategories can
        /// be forwarded; it is the same object the base receives.
        /// </summary>
        private IChatNumberRepository dbRepository;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        public override IItemAsyncMapper<ChatNumberBusiness, ChatNumberBusiness> Mapper =>
            ChatNumbersMapper.Instance;

        public ChatNumberCacheRepository(IChatNumberRepository dbRepository, int CachingTime)
            : base(dbRepository, CachingTime: CachingTime)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            this.dbRepository = dbRepository;

            TimingCache = new TimingCache<Guid, ChatNumberBusiness>(ContextGuid,
                Mapper, CachingTime);
        }

        protected override TimingCache<Guid, ChatNumberBusiness> TimingCache { get; set; }

        public async Task<bool> CheckNumber(string number, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            return (await dbRepository.CheckNumber(number, tranName));
        }

        public async Task<IEnumerable<ChatNumberBusiness>> GetAllAsyncBySp(bool? status, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // The cast picks the IRepository<ChatNumberBusiness> GetAllAsync(status, token,
            // tranName) overload on the database repository; if that object did not implement the
            // interface, the cast would throw InvalidCastException.
            return (await ((IRepository<ChatNumberBusiness>)this.dbRepository).GetAllAsync(status, token, tranName));
        }

        public async Task<List<string>> GetAllCities(string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // Awaited and handed back without copying here, so the caller gets whatever list the
            // database repository built.
            return (await this.dbRepository.GetAllCities(tranName));
        }

        public async Task<List<string>> GetAllCategories(string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            return (await this.dbRepository.GetAllCategories(tranName));
        }

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                //dispose unmanaged resources
                dbRepository = null;

                //make sure any derived resources are disposed of first             
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Empty message template; throw; rethrows the same exception with its original
                // stack trace.
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
