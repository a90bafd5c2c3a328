/*
 * Extends MasterCacheRepository for ReportGeneratorDetBusiness items and keeps the
 * IReportGeneratorDetRepository it is given; it sets no mapper or TimingCache of its own. Dispose
 * drops the repository and disposes the base, logging and rethrowing errors.
 */
using System;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.Caching;
using PacketParser.Mapping;
using Serilog;


namespace EntityCache.Cache.Repository.Accounting
{
    //تابع تولید گزارش
    public class ReportGeneratorDetCacheRepository : MasterCacheRepository<ReportGeneratorDetBusiness>,  IReportGeneratorDetRepository
    {
        private IReportGeneratorDetRepository dbRepository;

       

        public ReportGeneratorDetCacheRepository(IReportGeneratorDetRepository dbRepository, int cachingTime) : base(dbRepository, cachingTime)
        {
            if (IsDisposed)
            {
                throw new System.ObjectDisposedException(GetType().Name);
            }

            this.dbRepository = dbRepository;
           
        }

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                dbRepository = null;
                // dbRepository is set to null before the base is disposed.
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Logs with an empty message and rethrows.
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
