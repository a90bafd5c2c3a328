/*
 * Sync cache repository for VisitorAreaBusiness items linked into a tree through ParentGuid. The
 * lookups by parent and status, by code and parent, and the next code for a level are forwarded to
 * the database repository. GetChildrenAsync instead takes the inherited list of items with status
 * true and filters it in memory by ParentGuid. HasStatus is false while HasModified is true.
 */
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting
{
  public class VisitAreaCacheRepository : SyncCacheRepository<VisitorAreaBusiness>, IVistorAreaRepository
  {
    #region Props
    private IVistorAreaRepository _dbRepository;
    #endregion

    #region Sync
    public VisitAreaCacheRepository(
           IVistorAreaRepository dbRepository,
           int CachingTime) : base(dbRepository, CachingTime)
    {
      // Built from ContextGuid, Mapper and CachingTime only, so it does not depend on
      // _dbRepository being assigned first.
      TimingCache = new TimingCache<Guid, VisitorAreaBusiness>(ContextGuid, Mapper, CachingTime);
      _dbRepository = dbRepository;
    }
    #endregion

    #region Props

    public override IItemAsyncMapper<VisitorAreaBusiness, VisitorAreaBusiness> Mapper => VisitorAreaMapper.Instance;

    public override bool HasStatus => false;

    public override bool HasModified => true;

    #endregion

    #region Sync
    protected override TimingCache<Guid, VisitorAreaBusiness> TimingCache { get; set; }
    #endregion

    #region Methods

    /// <summary>
    /// Forwards parentGuid, which may be null, and status unchanged.
    /// </summary>
    public Task<IEnumerable<VisitorAreaBusiness>> GetAllAsync(Guid? parentGuid, bool status, CancellationToken token, string tranName)
    {
      return _dbRepository.GetAllAsync(parentGuid, status, token, tranName);
    }

    /// <summary>
    /// Lookup by code within a parent, done by the database repository.
    /// </summary>
    public Task<VisitorAreaBusiness> GetAsync(long code, Guid? parentGuid, CancellationToken token, string tranName)
    {
      return _dbRepository.GetAsync(code, parentGuid, token, tranName);
    }

    public async Task<IEnumerable<VisitorAreaBusiness>> GetChildrenAsync(Guid parentGuid, CancellationToken token, string tranName)
    {
      // The monitor is disposed when the method exits, including when it throws.
      using var monitor = new JaegerMonitor();
      try
      {
        // Guid.Empty returns default, which is null for this return type, not an empty sequence.
        if (parentGuid == Guid.Empty)
          return default;
        // With three arguments this resolves to the inherited GetAllAsync overload that takes a
        // status first, not the parentGuid overload above.
        var pair = await GetAllAsync(true, token, tranName);
        // Where is deferred, so the filter runs when the caller enumerates. Only direct children
        // match, not deeper descendants; for example, a grandchild's ParentGuid is its own
        // parent's Guid.
        return pair?.Where(w => w.ParentGuid == parentGuid);
      }
      catch (ThreadAbortException)
      {
        // ThreadAbortException is rethrown before the general catch, so it is not logged.
        throw;
      }
      catch (Exception e)
      {
        Log.Error(e, "");
        throw;
      }
    }

    /// <summary>
    /// The next code for the level is computed by the database repository.
    /// </summary>
    public Task<long> GetNextCodeAsync(short level, CancellationToken token, string tranName)
    {
      return _dbRepository.GetNextCodeAsync(level, token, tranName);
    }

    #endregion
  }
}
