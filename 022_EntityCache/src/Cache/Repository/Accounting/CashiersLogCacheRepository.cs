/*
 * Wraps an ICashiersLogRepository in the sync cache base. The constructor hands the database
 * repository to the base and builds a Guid-keyed TimingCache from the context Guid, the mapper and
 * the caching time. The filtered GetAllAsync skips that cache and goes straight to the stored
 * database repository. Dispose is guarded by IsDisposed, so only the first call clears the
 * reference and disposes the base.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.Caching;
using PacketParser.Filters;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting
{
  public class CashiersLogCacheRepository : SyncCacheRepository<CashiersLogBusiness>, ICashiersLogRepository
  {
    #region Prop

    #region Property 
    public override bool HasStatus => true;
    public override bool HasModified => true;
    #endregion

    #region sync
    protected override TimingCache<Guid, CashiersLogBusiness> TimingCache { get; set; }
    #endregion

    #region IOC
    private ICashiersLogRepository dbRepository;
    #endregion

    #region ctor
    public CashiersLogCacheRepository(ICashiersLogRepository _dbRepository, int CachingTime) : base(_dbRepository, CachingTime)
    {
      dbRepository = _dbRepository;
      // ContextGuid and Mapper are read here, after the base constructor has already run with the
      // same caching time.
      TimingCache = new TimingCache<Guid, CashiersLogBusiness>(ContextGuid, Mapper, CachingTime);
    }
    #endregion

    #region Mapping
    public override IItemAsyncMapper<CashiersLogBusiness, CashiersLogBusiness> Mapper => CashierLogMapper.Instance;
    #endregion

    #endregion

    #region Dispose
    /// <summary>
    /// Dispose sets this before it calls base.Dispose, so a repeated or re-entrant call returns at
    /// once.
    /// </summary>
    public bool IsDisposed { get; private set; }

    public override void Dispose()
    {
      try
      {
        if (IsDisposed)
          return;
        IsDisposed = true;
        dbRepository = null;
        base.Dispose();
      }
      catch (Exception e)
      {
        // The error is logged with an empty message and then rethrown, so the caller still sees
        // the disposal failure.
        Log.Error(e, "");
        throw;
      }
    }

    #endregion

    #region Methods


    #region GetAll
    /// <summary>
    /// This is not served from the TimingCache: every call sends the filter and transaction name to
    /// the database repository.
    /// </summary>
    public Task<List<CashiersLogBusiness>> GetAllAsync(CashierLogFilter filter, CancellationToken token, string tranName)
    {
      return dbRepository.GetAllAsync(filter, token, tranName);
    }
    #endregion
    #endregion
  }
}
