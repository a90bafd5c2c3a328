/*
 * Detail repository for TozieListDetailBusiness built on MasterCacheRepository, which receives the
 * database repository and the caching time. This class only keeps its own reference to the
 * database repository and releases it on Dispose.
 */
using EntityCache.Business.Accounting.TozieList;
using EntityCache.Core.Repository.Accounting.TozieList;
using PacketParser.Caching;
using PacketParser.Mapping;
using Serilog;
using System;

namespace EntityCache.Cache.Repository.Accounting.TozieList
{
    public class TozieListDetailCacheRepository :
        MasterCacheRepository<TozieListDetailBusiness>,
        ITozieListDetailRepository
        ,IDisposable
    {
        #region Privates
        private ITozieListDetailRepository _dbRepository;
        #endregion

        #region Ctor
        public TozieListDetailCacheRepository(
            ITozieListDetailRepository dbRepository,
            int CachingTime) : base(dbRepository, CachingTime)
        {
            _dbRepository = dbRepository;
        }
        #endregion

        #region IDisposable Support

        public override void Dispose()
        {
            try
            {
                // Relies on the inherited IsDisposed flag. _dbRepository is cleared before
                // base.Dispose runs, and failures are logged and rethrown.
                if (IsDisposed) return;
                _dbRepository = null;
                base.Dispose();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
        }
        #endregion
    }
}
