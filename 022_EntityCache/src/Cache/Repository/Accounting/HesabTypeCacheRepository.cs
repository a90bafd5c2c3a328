/*
 * Cache repository for HesabTypeBusiness that keeps its own reference to the database repository
 * and builds a Guid-keyed TimingCache in the constructor. It declares no query methods of its own,
 * only the mapper, the two flags and Dispose.
 */
using System;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Cache.Repository.Accounting
{
  public class HesabTypeCacheRepository : CacheRepository<HesabTypeBusiness>, IHesabTypeRepository
  {
    #region Props

    private IHesabTypeRepository dbRepository;

    #endregion

    #region ctor

    public HesabTypeCacheRepository(
           IHesabTypeRepository dbRepository,
           int CachingTime) : base(dbRepository, CachingTime)
    {
      // IsDisposed comes from the base, so construction is refused if the base has already flagged
      // this instance as disposed.
      if (IsDisposed)
        throw new ObjectDisposedException(GetType().Name);
      this.dbRepository = dbRepository;
      TimingCache = new TimingCache<Guid, HesabTypeBusiness>(ContextGuid, Mapper, CachingTime);
    }

    #endregion

    #region Sync

    protected override TimingCache<Guid, HesabTypeBusiness> TimingCache { get; set; }
    public override IItemAsyncMapper<HesabTypeBusiness, HesabTypeBusiness> Mapper => HesabTypeMapper.Instance;

    /// <summary>
    /// Both flags are false here, while most sibling repositories return true.
    /// </summary>
    public override bool HasStatus => false;

    public override bool HasModified => false;


    #endregion

    #region Dispose

    /// <summary>
    /// Clears the repository reference first and then disposes the base. Any exception is logged
    /// and rethrown.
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

    #endregion


  }
}
