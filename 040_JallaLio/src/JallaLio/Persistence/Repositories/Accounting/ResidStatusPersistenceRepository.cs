/*
 * Stores and loads ResidStatus records for the PersistenceRepository base by mapping them to and
 * from ResidStatusBusiness. The base reaches the nested mapper through MapFromDatabase and
 * MapToDatabase. The class adds no queries of its own. It supplies the mapper, reports HasStatus
 * and HasModified as true, and clears the mapper on Dispose, after which both mapping properties
 * return null.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Core.Repository.Report;
using PacketParser.Entities;
using PacketParser.Exceptions;
using PacketParser.Mapping;
using Serilog;

namespace JallaLio.Persistence.Repositories.Accounting
{
  internal class ResidStatusPersistenceRepository : PersistenceRepository<ResidStatusBusiness, Entities.Accounting.ResidStatus>, IResidStatusRepository
  {
    private mapper Mapper { get; set; } = new();
    public ResidStatusPersistenceRepository(ContextHolder db) : base(db) { }
    public override bool HasStatus => true;
    public override bool HasModified => true;
    public bool IsDisposed { get; private set; }
    #region Dispose
    /// <summary>
    /// Guarded by IsDisposed, so only the first call clears the mapper and disposes the base.
    /// Errors raised there are logged, not rethrown.
    /// </summary>
    public override void Dispose()
    {
      try
      {
        if (IsDisposed)
        {
          return;
        }

        IsDisposed = true;
        Mapper = null;
        base.Dispose();
      }
      catch (Exception ex)
      {
        Log.Error(ex, "");
      }
    }
    #endregion
    public override IItemAsyncMapper<Entities.Accounting.ResidStatus, ResidStatusBusiness> MapFromDatabase => Mapper;
    public override IItemAsyncMapper<ResidStatusBusiness, Entities.Accounting.ResidStatus> MapToDatabase => Mapper;
    public override IItemMapper<Entities.Accounting.ResidStatus, ResidStatusBusiness> MapFromDatabaseNoneAsync => throw new NotImplementedException();

    #region Mapper
    /// <summary>
    /// Copies the five shared fields Guid, Modified, Name, Status and Description in both
    /// directions; the business side also gets ContextGuid.
    /// </summary>
    private class mapper : IItemAsyncMapper<ResidStatusBusiness, Entities.Accounting.ResidStatus>, IItemAsyncMapper<Entities.Accounting.ResidStatus, ResidStatusBusiness>
    {
      public Task<Entities.Accounting.ResidStatus> MapAsync(string contextGuid, ResidStatusBusiness source, Entities.Accounting.ResidStatus destination = null, string tranName = "", CancellationToken token = default)
      {
        // The monitor is created per call and disposed when the method returns, including on the
        // early null return and the rethrow path.
        using var monitor = new JaegerMonitor();

        try
        {
          // A null source yields null even if a destination object was supplied, and that object
          // is left unchanged.
          if (source == null)
          {
            destination = null;
            return Task.FromResult(destination);
          }

          // A supplied destination is updated in place, so callers holding it see the new values;
          // otherwise a new entity is created.
          destination ??= new Entities.Accounting.ResidStatus();
          destination.Guid = source.Guid;
          destination.Modified = source.Modified;
          destination.Name = source.Name;
          destination.Status = source.Status;
          destination.Description = source.Description;
        }
        catch (Exception ex)
        {
          Log.Error(ex, "");
          throw;
        }

        return Task.FromResult(destination);
      }

      public Task<ResidStatusBusiness> MapAsync(string contextGuid, Entities.Accounting.ResidStatus source, ResidStatusBusiness destination = null, string tranName = "", CancellationToken token = default)
      {

        try
        {
          if (source == null)
          {
            destination = null;
            return Task.FromResult(destination);
          }

          // A new business object is built with contextGuid. ContextGuid is set again below, so a
          // reused destination also takes the caller's context.
          if (destination == null)
          {
            destination = new ResidStatusBusiness(contextGuid);
          }

          destination.ContextGuid = contextGuid;
          destination.Guid = source.Guid;
          destination.Modified = source.Modified;
          destination.Name = source.Name;
          destination.Status = source.Status;
          destination.Description = source.Description;
        }
        catch (Exception ex)
        {
          Log.Error(ex, "");
          throw;
        }

        return Task.FromResult(destination);
      }

      /// <summary>
      /// Both list overloads pass each element through this mapper via the MapListAsync extension,
      /// forwarding destination and tranName.
      /// </summary>
      public Task<List<Entities.Accounting.ResidStatus>> MapListAsync(string contextGuid, IEnumerable<ResidStatusBusiness> source, List<Entities.Accounting.ResidStatus> destination = null, string tranName = "", CancellationToken token = default) => source.MapListAsync(contextGuid, this, destination, tranName);

      public Task<List<ResidStatusBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Accounting.ResidStatus> source, List<ResidStatusBusiness> destination = null, string tranName = "", CancellationToken token = default) => source.MapListAsync(contextGuid, this, destination, tranName);
    }
    #endregion
  }
}
