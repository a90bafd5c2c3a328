/*
 * Wraps a serial-detail database repository in the master cache base and keeps its own reference
 * to it. The constructor refuses to run on an instance already marked disposed. Disposal clears
 * that reference before the base teardown, logging and rethrowing any failure.
 */
using System;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Caching;
using PacketParser.Entities;
using Serilog;

namespace EntityCache.Cache.Repository.Accounting
{
    internal class PrdSerialDetailCacheRepository : MasterCacheRepository<PrdSerialDetailBusiness>, IPrdSerialDetailRepository
    {
        private IPrdSerialDetailRepository dbRepository;
        public PrdSerialDetailCacheRepository(IPrdSerialDetailRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            this.dbRepository = dbRepository;

        }
        public override void Dispose()
        {
            try
            {
                // Returns early once IsDisposed is set, so a repeated Dispose skips the teardown.
                if (IsDisposed)
                    return;
                dbRepository = null;
                base.Dispose();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
        }
    }
}
