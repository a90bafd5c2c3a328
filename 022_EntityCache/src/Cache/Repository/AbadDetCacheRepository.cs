/*
 * Wraps an IAbadDetRepository in the shared master cache repository by handing it and the caching
 * time to MasterCacheRepository. It adds no lookups of its own. Its only extra work is to drop its
 * own typed reference to the database repository on Dispose, before the base class releases its
 * resources.
 */
using EntityCache.Business.OrderDepot;
using EntityCache.Core;
using EntityCache.Core.Repository;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Filters;
using PacketParser.Mapping;
using Serilog;
using System;

namespace EntityCache.Cache.Repository
{
    public class AbadDetCacheRepository : MasterCacheRepository<AbadDetBusiness>, IAbadDetRepository
    {
        /// <summary>
        /// Typed reference to the same repository given to the base constructor. Dispose sets it to
        /// null.
        /// </summary>
        IAbadDetRepository dbRepository;

        public AbadDetCacheRepository(IAbadDetRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            this.dbRepository = dbRepository;
        }


        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Returns at once when IsDisposed is true, so a second call does nothing. Any exception is
        /// logged through Serilog and rethrown with `throw;`, which keeps the original stack trace.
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
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
