/*
 * Caches menus keyed by Guid in a TimingCache on the CacheRepository base and adds no queries
 * beyond those the base provides. The constructor stores the repository, then builds the
 * TimingCache from ContextGuid, the shared MenuMapper and CachingTime. Dispose returns early if
 * already disposed; otherwise it drops the reference and disposes the base, logging and rethrowing
 * any exception.
 */
using System;
using System.Collections.Concurrent;
using EntityCache.Business.Global;
using EntityCache.Core.Repository.Global;
using EntityCache.Mapping.Global;
using PacketParser.Caching;
using PacketParser.BusinessLayer;
using PacketParser.Mapping;

using Serilog;
using PacketParser.Entities;

namespace EntityCache.Cache.Repository.Global
{
    public class MenuCacheRepository : CacheRepository<MenuBusiness>, IMenuRepository
    {
        #region Properties

        public override IItemAsyncMapper<MenuBusiness, MenuBusiness> Mapper
        {
            get
            {
                return MenuMapper.Instance;
            }
        }

        public override bool HasStatus => true;
        public override bool HasModified => true;

        protected override TimingCache<Guid, MenuBusiness> TimingCache { get; set; }
        #endregion Properties
        private IMenuRepository _dbRepository;
        public MenuCacheRepository(IMenuRepository dbRepository, int CachingTime)
            : base(dbRepository, CachingTime)
        {
            _dbRepository = dbRepository;
            #region Initialize
            // Assigned after the base constructor has run, so the base constructor sees this
            // property as null.
            TimingCache = new TimingCache<Guid, MenuBusiness>(ContextGuid, Mapper, CachingTime);
            #endregion
        }
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }

                _dbRepository = null;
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
