/*
 * Wraps an IPrdAnbarGardaniRepository in CacheEntityRepository, typed over both a business type
 * and a report type. Unlike the other repositories in this namespace, it passes the base only the
 * repository and the caching time. The constructor builds its own Guid-keyed TimingCache.
 * HasStatus, HasModified and TimingCache are declared here as plain members, not overrides. Even
 * the Guid GetAsync override goes to GetFromDbAsync on the wrapped repository, so no lookup in
 * this class reads TimingCache. Dispose logs failures without rethrowing them.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using PacketParser.Records.AnbarGardani;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Mapping.BusinessMappers.Accounting;
using Serilog;

namespace EntityCache.Cache.Repository
{
    public class PrdAnbarGardaniCacheRepository : CacheEntityRepository<PrdAnbarGardaniBusiness,
                                                                        PrdAnbarGardaniReportBusiness>
                                                                    , IPrdAnbarGardaniRepository
                                                                    , IEditableDelivery
    {
        #region Fields

        /// <summary>
        /// Received from the constructor and also passed to the base; Dispose sets it to null.
        /// </summary>
        private IPrdAnbarGardaniRepository dbRepository;

        #endregion

        #region Properties

        /// <summary>
        /// Both return true; they are declared without override, unlike in the other cache
        /// repositories here.
        /// </summary>
        public bool HasStatus => true;

        public bool HasModified => true;

        public override PacketParser.Mapping.IItemAsyncMapper<PrdAnbarGardaniBusiness, PrdAnbarGardaniBusiness> Mapper => PrdAnbarGardaniMapper.Instance;

        /// <summary>
        /// Plain protected property, not an override; assigned once in the constructor.
        /// </summary>
        protected TimingCache<Guid,PrdAnbarGardaniBusiness> TimingCache { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Calls the two-argument base constructor, with no third flag, then checks IsDisposed
        /// before storing the repository.
        /// </summary>
        public PrdAnbarGardaniCacheRepository(IPrdAnbarGardaniRepository dbRepository, int CachingTime)
                                             : base(dbRepository, CachingTime) 
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            
            this.dbRepository = dbRepository;
            // PrdAnbarGardaniMapper.Instance is read through Mapper, so the mapper is set before
            // TimingCache exists.
            TimingCache = new TimingCache<Guid, PrdAnbarGardaniBusiness>(ContextGuid, Mapper, CachingTime);
        }

        #endregion

        #region Methods
        
        /// <summary>
        /// Takes an int and forwards to GetByNumberAsync, a different repository call from the int
        /// GetAsync below.
        /// </summary>
        public Task<PrdAnbarGardaniBusiness> GetByNumberAsync(int number, CancellationToken token = default, string tranName = "")
        {            
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            return dbRepository.GetByNumberAsync(number, token, tranName);
        }

        /// <summary>
        /// Forwards sanadNumber to the repository's int GetAsync; the result is not cached here.
        /// </summary>
        public Task<PrdAnbarGardaniBusiness> GetAsync(int sanadNumber, CancellationToken token = default, string tranName = "")
        {            
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            return dbRepository.GetAsync(sanadNumber, token, tranName);
        }

        /// <summary>
        /// statusId defaults to null and is forwarded unchanged.
        /// </summary>
        public Task<int> NextNumberAsync(int? statusId = null, CancellationToken token = default, string tranName = "")
        {            
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            return dbRepository.NextNumberAsync(statusId, token, tranName);
        }

        /// <summary>
        /// Returns the detail rows for the given master and filter, straight from the wrapped
        /// repository.
        /// </summary>
        public Task<List<PrdAnbarGardaniDetBusiness>> GetAllAsync(PrdAnbarGardaniBusiness master, AnbarGardaniFilter filter, CancellationToken token = default, string tranName = "")
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            return dbRepository.GetAllAsync(master, filter, token, tranName);
        }

        public Task<PrdAnbarGardaniBusiness> GetFromDbAsync(Guid guid, CancellationToken token = default, string tranName = "")
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            return dbRepository.GetFromDbAsync(guid, token, tranName);
        }

        /// <summary>
        /// Overrides the base Guid lookup and sends it to GetFromDbAsync, so the result comes from
        /// the wrapped repository and not from TimingCache.
        /// </summary>
        public override Task<PrdAnbarGardaniBusiness> GetAsync(Guid guid, CancellationToken token = default, string tranName = "")
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            return dbRepository.GetFromDbAsync(guid, token, tranName);
        }

        /// <summary>
        /// Same name as the detail overload above, but without a master argument; it returns report
        /// items.
        /// </summary>
        public Task<List<PrdAnbarGardaniReportBusiness>> GetAllAsync(AnbarGardaniFilter filter, CancellationToken token = default, string tranName = "")
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            return dbRepository.GetAllAsync(filter, token, tranName);
        }

        /// <summary>
        /// Forwards directly, with no IsDisposed check.
        /// </summary>
        public Task<Guid> GetDepotGuidAsync(Guid detailGuid, CancellationToken token = default, string tranName = "")
        {
            return dbRepository.GetDepotGuidAsync(detailGuid, token, tranName);
        }

        /// <summary>
        /// A repeated call returns early. An exception is logged and not rethrown, so Dispose
        /// completes normally for the caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                
                dbRepository = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// tryCount defaults to 5 and is forwarded as given; the result object comes back from the
        /// wrapped repository.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> UpdateTypeAsync(Guid guid, SanadType type, CancellationToken token = default, short tryCount = 5, string tranName = "")
        {
            return dbRepository.UpdateTypeAsync(guid, type, token, tryCount, tranName);
        }

        /// <summary>
        /// Forwards the new date for the Guid; TimingCache is not touched here.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> UpdateDateAsync(Guid guid, DateTime date, CancellationToken token = default, string tranName = "")
        {
            return dbRepository.UpdateDateAsync(guid, date, token, tranName);
        }

        /// <summary>
        /// Forwards to the wrapped repository and returns its records list unchanged.
        /// </summary>
        public Task<List<AnbarGardaniEkhtetamRecord>> GetAllEkhtetamRecordsAsync(CancellationToken token = default, string tranName = "")
        {
            return dbRepository.GetAllEkhtetamRecordsAsync(token, tranName);
        }

        #endregion

    }
}
