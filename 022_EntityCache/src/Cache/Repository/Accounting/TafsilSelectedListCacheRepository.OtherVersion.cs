/*
 * Cache repository for TafsilSelectedBusiness that adds a title and description search on top of
 * the base list. GetAllAsync(title, description) loads every item through base.GetAllAsync and
 * then filters them in memory. The constructor takes a general IRepository and keeps no reference
 * of its own, so all data access goes through the base.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.Caching;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting
{
  public class TafsilSelectedListCacheRepository : CacheRepository<TafsilSelectedBusiness>, ITafsilSelectedListRepository
  {
    public override IItemAsyncMapper<TafsilSelectedBusiness, TafsilSelectedBusiness> Mapper => TafsilSelectedMapper.Instance;
    public override bool HasStatus => true;
    public override bool HasModified => true;

    public TafsilSelectedListCacheRepository(IRepository<TafsilSelectedBusiness> dbRepository, int CachingTime) : base(dbRepository, CachingTime)
    {
      TimingCache = new TimingCache<Guid, TafsilSelectedBusiness>(ContextGuid, Mapper, CachingTime);
    }
    protected override TimingCache<Guid, TafsilSelectedBusiness> TimingCache { get; set; }

    /// <summary>
    /// Both filters are substring matches using string.Contains, which is ordinal and
    /// case-sensitive, and a null or empty argument turns that filter off. Example: title "ab" with
    /// description null keeps every item whose Title contains "ab", whatever its Description.
    /// </summary>
    public async Task<List<TafsilSelectedBusiness>> GetAllAsync(string title, string description, CancellationToken token, string tranName)
    {
      try
      {
        if (IsDisposed)
          throw new ObjectDisposedException(GetType().Name);

        IEnumerable<TafsilSelectedBusiness> pair = await base.GetAllAsync(token, tranName);
        // Returns null when the base returns null, otherwise a new list. The == true test makes an
        // item with a null Title or Description fail any filter that is switched on.
        return pair?.Where(w => (string.IsNullOrEmpty(title) || w.Title?.Contains(title) == true) && (string.IsNullOrEmpty(description) || w.Description?.Contains(description) == true)).ToList();
      }
      catch (Exception e)
      {
        Log.Error(e, "");
        throw;
      }
    }

    #region Dispose

    /// <summary>
    /// This only defers to the base, because the class holds no repository field to clear.
    /// </summary>
    public override void Dispose()
    {
      try
      {
        if (IsDisposed)
          return;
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
