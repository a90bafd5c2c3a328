/*
 * Cache repository for product attributes. Both GetAllAsync overloads, SaveAsync and
 * SaveRangeAsync are overridden to forward to the database repository, and the TimingCache is
 * built with a caching time of 0 instead of the CachingTime argument. The report model list, the
 * value list and the next ordinal are also direct pass-throughs. Dispose uses this class's own
 * IsDisposed flag, clears the repository and disposes the base, logging any failure without
 * rethrowing it.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.ProductAttrebutes;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting
{
  public class ProductAttributeCacheRepository : CacheRepository<ProductAttributeBusiness>, IProductAttributeRepository
  {
    #region prop

    public override bool HasStatus => true;

    public override bool HasModified => true;
    protected override TimingCache<Guid, ProductAttributeBusiness> TimingCache { get; set; }
    private IProductAttributeRepository dbRepository;
    public override IItemAsyncMapper<ProductAttributeBusiness, ProductAttributeBusiness> Mapper => ProductAttributeMapper.Instance;
    /// <summary>
    /// Declared here, so it hides the IsDisposed of the base; only this class's Dispose sets it.
    /// </summary>
    public bool IsDisposed { get; private set; }
    #endregion

    #region Ctor

    public ProductAttributeCacheRepository
    (IProductAttributeRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime)
    {
      this.dbRepository = dbRepository;
      //اجازه ندادیم در زمان استفاده کش شود
      //چون فیلد سطر برطرف برای حل مشکل جابجایی سطر بود
      //در کش تاخیر است
      TimingCache = new TimingCache<Guid, ProductAttributeBusiness>(ContextGuid, Mapper, 0);
    }

    #endregion

    #region Overrides

    /// <summary>
    /// Overridden so the full list comes from the database repository instead of the base
    /// implementation.
    /// </summary>
    public override Task<IEnumerable<ProductAttributeBusiness>> GetAllAsync(CancellationToken token, string tranName)
        => dbRepository.GetAllAsync(token, tranName);

    /// <summary>
    /// A null status is passed through unchanged to the database repository.
    /// </summary>
    public override Task<IEnumerable<ProductAttributeBusiness>> GetAllAsync(bool? status, CancellationToken token, string tranName = null)
        => dbRepository.GetAllAsync(status, token, tranName);

    /// <summary>
    /// Saving goes directly to the database repository, and tryCount is passed as given; this
    /// method does not update the TimingCache.
    /// </summary>
    public override Task<ReturnedSaveFuncInfo> SaveAsync(ProductAttributeBusiness item, short tryCount, CancellationToken token, string tranName)
        => dbRepository.SaveAsync(item, tryCount, token, tranName);

    /// <summary>
    /// The range save is also forwarded whole, with no per-item handling here.
    /// </summary>
    public override Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<ProductAttributeBusiness> items, short tryCount, CancellationToken token, string tranName)
        => dbRepository.SaveRangeAsync(items, tryCount, token, tranName);
    #endregion

    #region Dispose
    public override void Dispose()
    {
      try
      {
        if (IsDisposed)
          return;
        // The flag is set before base.Dispose, so even if the base throws, a second call returns
        // at once.
        IsDisposed = true;
        dbRepository = null;
        base.Dispose();
      }
      catch (Exception e)
      {
        // The error is logged but not rethrown, so a failing base disposal does not reach the
        // caller.
        Log.Error(e, "");
      }
    }
    #endregion

    #region Method
    /// <summary>
    /// The report models and attribute values are read from the database repository; the
    /// TimingCache is not involved.
    /// </summary>
    public Task<IEnumerable<ProductAttributeReportBusiness>> GetAllModelAsync(bool? status, CancellationToken token, string tranName = null) => dbRepository.GetAllModelAsync(status, token, tranName);
    public Task<IEnumerable<ProductAttributeValueReportBusiness>> GetAllValueAsync(CancellationToken token, string tranName = null) => dbRepository.GetAllValueAsync(token, tranName);

    /// <summary>
    /// The next ordinal is computed by the database repository, not from cached items.
    /// </summary>
    public Task<short> GetNextOrdinalAsync(CancellationToken token, string tranName)
    {
      return dbRepository.GetNextOrdinalAsync(token, tranName);
    }

    #endregion
  }
}
