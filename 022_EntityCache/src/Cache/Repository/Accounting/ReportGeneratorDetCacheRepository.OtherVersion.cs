/*
 * Master-cache repository for ReportGeneratorDetBusiness that only stores the database repository
 * and adds disposal. Every cache and query member comes from MasterCacheRepository, and unlike its
 * siblings it builds no TimingCache itself.
 */
using System;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.Interfaces;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Cache.Repository.Accounting
{
  public class ReportGeneratorDetCacheRepository : MasterCacheRepository<ReportGeneratorDetBusiness>, IReportGeneratorDetRepository
  {
    #region Props
    private IReportGeneratorDetRepository dbRepository;
    #endregion

    #region Constructor
    public ReportGeneratorDetCacheRepository(
           IReportGeneratorDetRepository dbRepository,
           int cachingTime) : base(dbRepository, cachingTime)
    {
      // Refuses construction if the base already reports the instance as disposed.
      if (IsDisposed)
        throw new ObjectDisposedException(GetType().Name);
      this.dbRepository = dbRepository;
    }
    #endregion

    /// <summary>
    /// Clears the repository reference and then defers to the base. Any exception is logged and
    /// rethrown.
    /// </summary>
    public override void Dispose()
    {
      try
      {
        if (IsDisposed)
          return;
        dbRepository = null;
        base.Dispose();
      }
      catch (Exception e)
      {
        Log.Error(e, "");
        throw;
      }
    }
  }
}
