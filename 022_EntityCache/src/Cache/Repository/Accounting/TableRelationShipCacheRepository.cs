/*
 * Cache repository for TableRelationShipBusiness with three extra operations, each keyed by a
 * sanad Guid and a Document type. Each one checks IsDisposed and then forwards to the database
 * repository without consulting the TimingCache. HasStatus and HasModified are both false. There
 * is no Dispose override, so disposal is left to CacheRepository and this reference is never
 * cleared.
 */
using EntityCache.Business;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting
{
  public class TableRelationShipCacheRepository : CacheRepository<TableRelationShipBusiness>, ITableRelationShipRepository
  {
    #region props

    private ITableRelationShipRepository dbRepository;
    public override bool HasStatus => false;

    public override bool HasModified => false;
    public override IItemAsyncMapper<TableRelationShipBusiness, TableRelationShipBusiness> Mapper => TableRelationShipMapper.Instance;

    #endregion

    #region sync
    protected override TimingCache<Guid, TableRelationShipBusiness> TimingCache { get; set; }
    #endregion

    #region ctor

    public TableRelationShipCacheRepository(
      ITableRelationShipRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime)
    {
      if (IsDisposed)
        throw new ObjectDisposedException(GetType().Name);
      this.dbRepository = dbRepository;
      TimingCache = new TimingCache<Guid, TableRelationShipBusiness>(ContextGuid, Mapper, CachingTime);
    }
    #endregion

    #region Method

    /// <summary>
    /// GetAllRelatedSanadAsync and GetAllInRelationSanadAsync take identical arguments. Which rows
    /// each one returns is decided by the database repository.
    /// </summary>
    public Task<IEnumerable<TableRelationShipBusiness>> GetAllRelatedSanadAsync(Guid sanadGuid, Document sanadType, CancellationToken token, string tranName)
    {
      // The exception is thrown synchronously at the call, not returned as a faulted Task.
      if (IsDisposed)
        throw new ObjectDisposedException(GetType().Name);
      return dbRepository.GetAllRelatedSanadAsync(sanadGuid, sanadType, token, tranName);
    }

    public Task<IEnumerable<TableRelationShipBusiness>> GetAllInRelationSanadAsync(Guid sanadGuid, Document sanadType, CancellationToken token, string tranName)
    {
      if (IsDisposed)
        throw new ObjectDisposedException(GetType().Name);

      return dbRepository.GetAllInRelationSanadAsync(sanadGuid, sanadType, token, tranName);
    }

    /// <summary>
    /// Rows are removed directly in the database, and this method does not evict any cached
    /// entries.
    /// </summary>
    public Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid sanadGuid, Document sanadType, CancellationToken token, string tranName)
    {
      if (IsDisposed)
        throw new ObjectDisposedException(GetType().Name);

      return dbRepository.RemoveRangeAsync(sanadGuid, sanadType, token, tranName);
    }

    #endregion
  }
}
