/*
 * Puts an ITafsilGroupRepository behind SyncCacheRepository, passing the base the repository, the
 * caching time and true. The constructor checks IsDisposed, stores the repository and builds a
 * Guid-keyed TimingCache from ContextGuid, the mapper and the caching time. The lookups, the
 * duplicate-code check and the code generator forward to the wrapped repository. So does
 * SaveRangeAsync, which writes a batch of WebTafsilGroup items. None of these reads or updates
 * TimingCache. Dispose nulls the repository and then calls the base Dispose.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Mapping.BusinessMappers.Accounting;
using Serilog;

namespace EntityCache.Cache.Repository
{
    public class TafsilGroupCacheRepository : SyncCacheRepository<TafsilGroupBusiness>
                                            , ITafsilGroupRepository
                                            , IEditableDelivery
    {
        #region Fields

        /// <summary>
        /// Also given to the base constructor; Dispose sets it to null.
        /// </summary>
        private ITafsilGroupRepository dbRepository;

        #endregion

        #region Properties

        public override bool HasStatus => true;

        public override bool HasModified => true;

        public override IItemAsyncMapper<TafsilGroupBusiness,
                               TafsilGroupBusiness> Mapper => TafsilGroupMapper.Instance;

        protected override TimingCache<Guid, TafsilGroupBusiness> TimingCache { get; set; }

        #endregion

        #region Constructors

        public TafsilGroupCacheRepository(ITafsilGroupRepository dbRepository, int CachingTime)
                                          : base(dbRepository, CachingTime, true) 
        {
            // Runs after the base constructor, so it throws only if that constructor left the
            // instance disposed.
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            
            this.dbRepository = dbRepository;
            // Mapper reads the static TafsilGroupMapper.Instance, so it is available before the
            // constructor body ends.
            TimingCache = new TimingCache<Guid, TafsilGroupBusiness>(ContextGuid, Mapper, CachingTime);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns a List rather than an IEnumerable. Search and status are forwarded unchanged,
        /// null status included.
        /// </summary>
        public Task<List<TafsilGroupBusiness>> GetAllAsync(string search, CancellationToken token, bool? status = null, string tranName = "")
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            
            return dbRepository.GetAllAsync(search, token, status, tranName);
        }

        /// <summary>
        /// Looks up by name through the wrapped repository; the Guid-keyed cache is not consulted.
        /// </summary>
        public Task<TafsilGroupBusiness> GetAsync(string name, CancellationToken token, string tranName = "")
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            
            return dbRepository.GetAsync(name, token, tranName);
        }

        /// <summary>
        /// Passes the codeMin to codeMax range and guid on. The returned wrapper carries both a
        /// status and a list of TafsilGroupBusiness items produced by the wrapped repository.
        /// </summary>
        public Task<ReturnedSaveFuncInfoWithValue<List<TafsilGroupBusiness>>> IsDuplicateCodeAsync(long codeMin, long codeMax, Guid guid, CancellationToken token, string tranName = "")
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            
            return dbRepository.IsDuplicateCodeAsync(codeMin, codeMax, guid, token, tranName);
        }

        /// <summary>
        /// Forwards without an IsDisposed check; the long value comes from the wrapped repository.
        /// </summary>
        public Task<long> NextMinCodeAsync(CancellationToken token, string tranName = "")
        {
            return dbRepository.NextMinCodeAsync(token, tranName);
        }

        /// <summary>
        /// A repeated call returns at once; exceptions are logged and rethrown.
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
                throw;
            }
        }

        /// <summary>
        /// Writes WebTafsilGroup items through the wrapped repository only. This method leaves
        /// TimingCache unchanged and does not check IsDisposed.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<WebTafsilGroup> items, CancellationToken token = default, string tranName = "")
        {
            return dbRepository.SaveRangeAsync(items, token, tranName);
        }

        #endregion
    }
}
