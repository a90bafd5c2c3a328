/*
 * Sync cache repository for ViewSanadDetailBusiness that also declares ISyncRepository and
 * IEditableDelivery. The constructor refuses an already-disposed instance, stores the database
 * repository and builds a Guid-keyed TimingCache. The sanad queries forward directly to that
 * repository, bypassing the TimingCache; they take a date range, a sanad number, a Guid or a last
 * date. Dispose clears the reference and logs any exception from the base without rethrowing it.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting
{
  public class ViewSanadDetailCacheRepository : SyncCacheRepository<ViewSanadDetailBusiness>, IViewSanadDetailRepository, ISyncRepository<ViewSanadDetailBusiness>, IEditableDelivery
  {
    #region Props
    /// <summary>
    /// Set once by the constructor and cleared by Dispose; every query method below reads it.
    /// </summary>
    private IViewSanadDetailRepository _dbRepository;
    public override IItemAsyncMapper<ViewSanadDetailBusiness, ViewSanadDetailBusiness> Mapper => ViewSanadDetailMapper.Instance;

    public override bool HasStatus => true;

    public override bool HasModified => true;
    #endregion

    #region Sync
    protected override TimingCache<Guid, ViewSanadDetailBusiness> TimingCache { get; set; }
    #endregion

    #region Constructor
    public ViewSanadDetailCacheRepository(
         IViewSanadDetailRepository dbRepo,
         int CachingTime) : base(dbRepo, CachingTime)
    {
      if (IsDisposed)
        throw new ObjectDisposedException(GetType().Name);
      _dbRepository = dbRepo;
      // Built after the base constructor, from the ContextGuid it exposes and this class's Mapper.
      TimingCache = new TimingCache<Guid, ViewSanadDetailBusiness>(ContextGuid, Mapper, CachingTime);
    }
    #endregion

    #region Dispose
    public override void Dispose()
    {
      try
      {
        if (IsDisposed)
          return;
        _dbRepository = null;
        base.Dispose();
      }
      catch (Exception e)
      {
        // The error is logged but not rethrown, so a disposal failure never reaches the caller.
        Log.Error(e, "");
      }
    }
    #endregion

    #region Method


    /// <summary>
    /// The conflict rows are found by the database repository; nothing is filtered here.
    /// </summary>
    public Task<IEnumerable<ViewSanadDetailBusiness>> GetAllTafsilConflictAsync(CancellationToken token, string tranName)
    {
      return _dbRepository.GetAllTafsilConflictAsync(token, tranName);
    }

    /// <summary>
    /// startDate and endDate are passed unchanged, and the database repository decides how the
    /// range is applied.
    /// </summary>
    public Task<IEnumerable<ViewSanadDetailBusiness>> GetAllSanadOutOfFinancialPeriodAsync(DateTime startDate, DateTime endDate, CancellationToken token, string tranName)
    {
      return _dbRepository.GetAllSanadOutOfFinancialPeriodAsync(startDate, endDate, token, tranName);
    }

    /// <summary>
    /// This overload is keyed by sanad number and reads the database directly, not the TimingCache.
    /// </summary>
    public Task<IEnumerable<ViewSanadDetailBusiness>> GetAllAsync(int sanadNo, CancellationToken token, string tranName)
    {
      return _dbRepository.GetAllAsync(sanadNo, token, tranName);
    }

    /// <summary>
    /// Looks up the int sanad number for the given Guid through the database repository.
    /// </summary>
    public Task<int> GetSanadNoAsync(Guid guid, CancellationToken token, string tranName)
    {
      return _dbRepository.GetSanadNoAsync(guid, token, tranName);
    }

    /// <summary>
    /// The count for lastDate is produced by the database repository.
    /// </summary>
    public Task<int> GetFutureSanadCountAsync(DateTime lastDate, CancellationToken token, string tranName)
    {
      return _dbRepository.GetFutureSanadCountAsync(lastDate, token, tranName);
    }

    #endregion
  }
}
