/*
 * Puts an IEn2FaRepositpry behind the generic CacheRepository, passing the base the repository and
 * caching time and building a Guid-keyed TimingCache from ContextGuid, the En2FaMapper instance
 * and that time. ConvertFa forwards its text to the database repository, and Dispose drops that
 * repository before disposing the base.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Cache.Repository.Accounting
{
  public class En2FaCacheRepository : CacheRepository<En2FaBusiness>, IEn2FaRepositpry
  {

    #region Props
    private IEn2FaRepositpry dbRepository;
    #endregion

    #region Properties
    public override bool HasStatus => true;

    public override bool HasModified => true;

    #endregion

    #region Constructor
    public En2FaCacheRepository(
           IEn2FaRepositpry dbRepository,
           int CachingTime) : base(dbRepository, CachingTime)
    {
      if (IsDisposed)
        throw new ObjectDisposedException(GetType().Name);
      this.dbRepository = dbRepository;
      // ContextGuid is available here because the base constructor has already run.
      TimingCache = new TimingCache<Guid, En2FaBusiness>(ContextGuid, Mapper, CachingTime);
    }
    #endregion

    #region Sync
    protected override TimingCache<Guid, En2FaBusiness> TimingCache { get; set; }
    #endregion

    #region Mapping
    public override IItemAsyncMapper<En2FaBusiness, En2FaBusiness> Mapper => En2FaMapper.Instance;
    #endregion

    #region Dispose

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
        // Rethrown after logging, so failures still reach the caller.
        throw;
      }
    }

    #endregion

    #region Method

    /// <summary>
    /// Has no IsDisposed guard; call it before Dispose, which sets dbRepository to null. Nothing is
    /// cached.
    /// </summary>
    public Task<string> ConvertFa(string en, CancellationToken token, string tranName)
    {
      return dbRepository.ConvertFa(en, token, tranName);
    }

    #endregion
  }
}
