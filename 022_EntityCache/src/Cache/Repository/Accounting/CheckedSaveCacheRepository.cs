/*
 * Wraps an ICheckedSaveRepository in the generic CacheRepository, giving the base the repository
 * and the caching time. A Guid-keyed TimingCache is built in the constructor from ContextGuid, the
 * CheckedSaveMapper instance and the same caching time, and is returned by the overridden
 * TimingCache property. The report read and the three DeleteAsync overloads skip that cache and
 * await the database repository directly once the IsDisposed guard passes. Dispose sets
 * IsDisposed, drops the repository and disposes the base, logging and rethrowing any failure.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Cache.Repository.Accounting
{
  public class CheckedSaveCacheRepository : CacheRepository<CheckedSaveBusiness>, ICheckedSaveRepository
  {
    #region Props
    /// <summary>
    /// Set to null by Dispose; the guard in each method stops callers from reaching it after that.
    /// </summary>
    private ICheckedSaveRepository dbRepository;
    public override IItemAsyncMapper<CheckedSaveBusiness, CheckedSaveBusiness> Mapper => CheckedSaveMapper.Instance;
    public override bool HasStatus => true;

    public override bool HasModified => true;
    #endregion

    #region Constructor
    public CheckedSaveCacheRepository(
           ICheckedSaveRepository dbRepository,
           int CachingTime) : base(dbRepository, CachingTime)
    {
      if (IsDisposed)
        throw new ObjectDisposedException(GetType().Name);
      this.dbRepository = dbRepository;
      // Needs ContextGuid from the base constructor, which has already run; the mapper here is the
      // same one Mapper returns.
      TimingCache = new TimingCache<Guid, CheckedSaveBusiness>(ContextGuid, Mapper, CachingTime);
    }
    #endregion

    #region Sync
    protected override TimingCache<Guid, CheckedSaveBusiness> TimingCache { get; set; }
    #endregion

    #region WebService

    #region Read

    /// <summary>
    /// The result comes from the database on each call and is not stored in TimingCache.
    /// </summary>
    public async Task<IEnumerable<CheckedSaveBusiness>> GetAllAsync(checkedTablReportType reportType, Guid hesabGuid, bool? status, CancellationToken token, string tranName)
    {
      if (IsDisposed)
        throw new ObjectDisposedException(GetType().Name);

      return await dbRepository.GetAllAsync(reportType, hesabGuid, status, token, tranName);
    }

    #endregion

    #region delete
    public async Task<ReturnedSaveFuncInfo> DeleteAsync(checkedTablReportType reportType, Guid TafsilGuid, DateTime d1, DateTime d2, CancellationToken token, string tranName)
    {
      if (IsDisposed)
        throw new ObjectDisposedException(GetType().Name);

      return await dbRepository.DeleteAsync(reportType, TafsilGuid, d1, d2, token, tranName);
    }

    /// <summary>
    /// tranName defaults to null, so callers may omit it; the null is passed on as is.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> DeleteAsync(checkedTablReportType reportType, Guid hesabGuid, CancellationToken token, string tranName = null)
    {
      if (IsDisposed)
        throw new ObjectDisposedException(GetType().Name);

      return await dbRepository.DeleteAsync(reportType, hesabGuid, token, tranName);
    }

    public async Task<ReturnedSaveFuncInfo> DeleteAsync(checkedTablReportType reportType, Guid hesabGuid, Guid detailGuid, short tryCount, CancellationToken token, string tranName)
    {
      if (IsDisposed)
        throw new ObjectDisposedException(GetType().Name);

      return await dbRepository.DeleteAsync(reportType, hesabGuid, detailGuid, tryCount, token, tranName);
    }
    #endregion

    #endregion

    #region Dispose

    public bool IsDisposed { get; private set; }
    public override void Dispose()
    {
      try
      {
        if (IsDisposed)
          return;
        // Set before the base is disposed so a second Dispose call returns early, even when the
        // first one threw.
        IsDisposed = true;
        dbRepository = null;
        base.Dispose();
      }
      catch (Exception e)
      {
        Log.Error(e, "");
        throw;
      }
    }
    #endregion
  }
}
