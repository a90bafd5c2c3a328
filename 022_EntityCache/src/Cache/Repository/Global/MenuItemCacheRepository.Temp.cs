/*
 * Wraps an IMenuItemRepository in the MasterCacheRepository base, which supplies the mapping and
 * cache setup because neither is overridden here. The class only keeps the repository reference
 * and releases it on Dispose.
 */
using System;
using System.Collections.Concurrent;
using EntityCache.Business.Global;
using EntityCache.Core.Repository.Global;
using PacketParser.Caching;
using Serilog;

namespace EntityCache.Cache.Repository.Global
{
    public class MenuItemCacheRepository : MasterCacheRepository<MenuItemBusiness>, IMenuItemRepository
    {
        private IMenuItemRepository _dbRepository;

        public MenuItemCacheRepository(IMenuItemRepository dbRepository, int CachingTime)
            : base(dbRepository, CachingTime)
        {
            // Throws ObjectDisposedException, named after the runtime type, if the base already
            // reports disposal.
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            _dbRepository = dbRepository;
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
