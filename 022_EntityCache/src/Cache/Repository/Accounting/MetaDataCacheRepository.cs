/*
 * Cache repository for MetaDataBusiness keyed by string rather than Guid, built on
 * CacheRepositoryNoGuiId. The constructor receives the general INoGuidRepository and casts it to
 * IMetaDataRepository. That cast lets the extra operations reach the database repository directly
 * and skip the TimingCache: the filtered list, the range removal by entity and part, and the Guid
 * list.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting
{
  public class MetaDataCacheRepository : CacheRepositoryNoGuiId<MetaDataBusiness, string>, IMetaDataRepository
  {
    #region Props
    private IMetaDataRepository dbRepository;
    public override bool HasStatus => true;
    public override bool HasModified => true;
    public override IItemAsyncMapper<MetaDataBusiness, MetaDataBusiness> Mapper => MetaDataMapper.Instance;
    #endregion

    #region Sync
    protected override TimingCache<string, MetaDataBusiness> TimingCache { get; set; }
    #endregion

    #region Constructor
    public MetaDataCacheRepository(
           INoGuidRepository<MetaDataBusiness> dbRepository,
           int CachingTime) : base(dbRepository, CachingTime)
    {
      if (IsDisposed)
        throw new ObjectDisposedException(GetType().Name);
      // This is an explicit cast. An INoGuidRepository that does not implement IMetaDataRepository
      // throws InvalidCastException here, after the base constructor has already run.
      this.dbRepository = (IMetaDataRepository)dbRepository;
      // The cache key is string, which matches the second generic argument of the base.
      TimingCache = new TimingCache<string, MetaDataBusiness>(ContextGuid, Mapper, CachingTime);
    }
    #endregion

    #region method
    public Task<IEnumerable<MetaDataBusiness>> GetAllAsync(MetaDataFilter filter, CancellationToken token, string tranName)
    {
      return dbRepository.GetAllAsync(filter, token, tranName);
    }

    /// <summary>
    /// Removes rows by entity Guid and part directly in the database, without touching the
    /// TimingCache.
    /// </summary>
    public Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid entityGuid, EntityPart part, CancellationToken token, string tranName)
    {
      return dbRepository.RemoveRangeAsync(entityGuid, part, token, tranName);
    }

    /// <summary>
    /// The Guid list comes straight from the database repository, not from cached items.
    /// </summary>
    public Task<List<Guid>> GetGuidListForFixAsync(CancellationToken token, string tranName)
    {
      return dbRepository.GetGuidListForFixAsync(token, tranName);
    }
    #endregion
  }
}
