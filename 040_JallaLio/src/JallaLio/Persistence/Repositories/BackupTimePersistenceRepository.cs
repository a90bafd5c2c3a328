/*
 * Maps backup time records between business objects and database entities for a repository whose
 * base class does the persisting. The HasStatus and HasModified overrides report true to that
 * base. A single nested mapper instance serves both directions and copies Guid, Modified,
 * ParentId, DayOfWeek and DateTime. The synchronous mapper property throws, so only the async
 * mapping paths can be used. Dispose runs its body once and clears the mapper.
 */
using JallaLio.Entities.Uploader;
using JallaLio.Model;
using Acc.WebService.Core.Repository;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
  internal class BackupTimePersistenceRepository(ContextHolder db) : PersistenceRepository<BackupTimeBusiness, BackupTime>(db), IBackupTimeRepository
  {


    /// <summary>
    /// This one object is returned by both MapFromDatabase and MapToDatabase.
    /// </summary>
    private mapper Mapper { get; set; } = new mapper();
    public override bool HasStatus { get { return true; } }

    public override bool HasModified => true;
    public bool IsDisposed { get; private set; }

    public override void Dispose()
    {
      try
      {
        // A repeated Dispose call returns here, so base.Dispose is not called twice.
        if (IsDisposed)
          return;
        IsDisposed = true;
        Mapper = null;
        base.Dispose();
      }
      catch (Exception ex)
      {
        // Errors raised while disposing are logged and not rethrown.
        Log.Error(ex, "");
      }
    }

    public override IItemAsyncMapper<BackupTime, BackupTimeBusiness> MapFromDatabase => Mapper;
    public override IItemAsyncMapper<BackupTimeBusiness, BackupTime> MapToDatabase => Mapper;
    /// <summary>
    /// Every read of this property throws, so a caller that needs a synchronous mapper fails here.
    /// </summary>
    public override IItemMapper<BackupTime, BackupTimeBusiness> MapFromDatabaseNoneAsync => throw new NotImplementedException();
    private class mapper : IItemAsyncMapper<BackupTimeBusiness, BackupTime>, IItemAsyncMapper<BackupTime, BackupTimeBusiness>
    {
      public Task<BackupTime> MapAsync(string contextGuid, BackupTimeBusiness source, BackupTime? destination = default, string tranName = "", CancellationToken token = default)
      {
        using (var Monitor = new JaegerMonitor())
        {
          try
          {
            // A null source returns a completed task holding null rather than throwing.
            if (source == null)
            {
              destination = null!;
              return Task.FromResult(destination);
            }
            // If a destination is supplied it is updated in place, and only the five fields below
            // change.
            destination ??= new();

            // These records are identified by Guid, while the settings mapper copies an Id.
            destination.Guid = source.Guid;
            // Modified is copied from the business object as it is and is not restamped here.
            destination.Modified = source.Modified;
            destination.ParentId = source.ParentId;
            destination.DayOfWeek = source.DayOfWeek;
            destination.DateTime = source.DateTime;
          }
          catch (Exception ex)
          {
            Log.Error(ex, "");
            throw;
          }
          return Task.FromResult(destination);
        }
      }

      public Task<BackupTimeBusiness> MapAsync(string contextGuid, BackupTime source, BackupTimeBusiness? destination = default, string tranName = "", CancellationToken token = default)
      {
        using (var Monitor = new JaegerMonitor())
        {
          try
          {
            if (source == null)
            {
              destination = null!;
              return Task.FromResult(destination);
            }
            // A new business object takes the context guid in its constructor.
            destination ??= new BackupTimeBusiness(contextGuid);

            // The context guid is also set on a destination supplied by the caller, so a reused
            // object is rebound to this context.
            destination.ContextGuid = contextGuid;
            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.ParentId = source.ParentId;
            destination.DayOfWeek = source.DayOfWeek;
            destination.DateTime = source.DateTime;
          }
          catch (Exception ex)
          {
            Log.Error(ex, "");
            throw;
          }
          return Task.FromResult(destination);
        }
      }

      public Task<List<BackupTime>> MapListAsync(string contextGuid, IEnumerable<BackupTimeBusiness> source, List<BackupTime>? destination = default, string tranName = "", CancellationToken token = default)
      {
        // The list forms pass this mapper to MapperUtilities so each element is mapped by the
        // single-item methods above.
        return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
      }

      public Task<List<BackupTimeBusiness>> MapListAsync(string contextGuid, IEnumerable<BackupTime> source, List<BackupTimeBusiness>? destination = default, string tranName = "", CancellationToken token = default)
      {
        return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
      }
    }

  }

}
