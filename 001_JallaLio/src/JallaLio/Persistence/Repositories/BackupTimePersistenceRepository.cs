/*
 * Converts BackupTime records between the database entity and the business object for the
 * persistence layer. One nested mapper object handles both directions and is handed to the base
 * repository through the MapFromDatabase and MapToDatabase overrides. Each mapping copies Guid,
 * Modified, ParentId, DayOfWeek and DateTime, and the database-to-business direction also stamps
 * the caller's context guid. Dispose can be called more than once, clears the mapper and then
 * disposes the base, logging any exception instead of rethrowing it.
 */
#nullable enable

using EntityCache.Business;
using EntityCache.Core.Repository;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;


namespace JallaLio.Persistence.Repositories
{
  internal partial class BackupTimePersistenceRepository : PersistenceRepository<BackupTimeBusiness, JallaLio.Entities.Uploader.BackupTime>, IBackupTimeRepository
  {
    #region Variables
    /// <summary>
    /// One instance serves both mapping properties; after Dispose it is null, so both properties
    /// then return null.
    /// </summary>
    private mapper Mapper { get; set; } = new mapper();
    #endregion

    #region Constructors
    public BackupTimePersistenceRepository(ContextHolder db) : base(db) { }
    #endregion
    
    #region Properties
    public override bool HasStatus
    {
      get { return true; }
    }

    public override bool HasModified
    {
      get { return true; }
    }

    public bool IsDisposed { get; private set; }
    #endregion

    #region Methods
    public override void Dispose()
    {
      try
      {
        // The flag is set before any cleanup runs, so a later call returns here even if the first
        // call threw partway through.
        if (IsDisposed) return;
        IsDisposed = true;

        Mapper = null;

        base.Dispose();
      }
      catch (Exception exception) { WebErrorLog.Instance.StartLog(exception); }
    }
    #endregion

    #region Mapping
    public override PacketParser.Mapping.IItemAsyncMapper<JallaLio.Entities.Uploader.BackupTime, BackupTimeBusiness> MapFromDatabase
    {
      // This is the same object that MapToDatabase returns. Because the mapper implements both
      // interfaces, the type of the source argument decides which MapAsync overload runs.
      get { return Mapper; }
    }
    public override PacketParser.Mapping.IItemAsyncMapper<BackupTimeBusiness, JallaLio.Entities.Uploader.BackupTime> MapToDatabase
    {
      get { return Mapper; }
    }

    #region BackupTimeMapper
    class mapper : PacketParser.Mapping.IItemAsyncMapper<BackupTimeBusiness, JallaLio.Entities.Uploader.BackupTime>, PacketParser.Mapping.IItemAsyncMapper<JallaLio.Entities.Uploader.BackupTime, BackupTimeBusiness>
    {
      #region BackupTime Mapper
      public Task<JallaLio.Entities.Uploader.BackupTime> MapAsync(string contextGuid, BackupTimeBusiness source, JallaLio.Entities.Uploader.BackupTime destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
      {
        // The monitor is disposed when the using block ends, which includes the early null-source
        // return and any rethrown exception.
        using (new JaegerMonitor())
        {
          try
          {
            // A null source always yields a completed task with a null result, even if a
            // destination was passed in. A non-null destination is updated in place rather than
            // replaced.
            if (source == null) { destination = null; return Task.FromResult(destination); }
            if (destination == null) { destination = new JallaLio.Entities.Uploader.BackupTime(); }

            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.ParentId = source.ParentId;
            destination.DayOfWeek = source.DayOfWeek;
            destination.DateTime = source.DateTime;
          }
          catch (OperationCanceledException) { throw; }
          catch (Exception exception)
          {
            // Only exceptions whose message contains one of these two texts become an
            // OperationCanceledException, and they are not logged. Any other exception is logged
            // and rethrown unchanged.
            if (exception.Message.Contains("Operation cancelled by user.") || exception.Message.Contains("Invalid operation. The connection is closed."))
            {
              throw new OperationCanceledException();
            }
            WebErrorLog.Instance.StartLog(exception);
            throw;
          }
          return Task.FromResult(destination);
        }
      }
      public Task<BackupTimeBusiness> MapAsync(string contextGuid, JallaLio.Entities.Uploader.BackupTime source, BackupTimeBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
      {
        using (new JaegerMonitor())
        {
          try
          {
            if (source == null) { destination = null; return Task.FromResult(destination); }
            // A new business object already gets contextGuid from its constructor.
            if (destination == null) { destination = new BackupTimeBusiness(contextGuid); }

            // Assigning the context guid again means a reused destination is also moved to the
            // current context.
            destination.ContextGuid = contextGuid;
            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.ParentId = source.ParentId;
            destination.DayOfWeek = source.DayOfWeek;
            destination.DateTime = source.DateTime;
          }
          catch (OperationCanceledException) { throw; }
          catch (Exception exception)
          {
            if (exception.Message.Contains("Operation cancelled by user.") || exception.Message.Contains("Invalid operation. The connection is closed."))
            {
              throw new OperationCanceledException();
            }
            WebErrorLog.Instance.StartLog(exception);
            throw;
          }
          return Task.FromResult(destination);
        }
      }
      public Task<System.Collections.Generic.List<JallaLio.Entities.Uploader.BackupTime>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<BackupTimeBusiness> source, System.Collections.Generic.List<JallaLio.Entities.Uploader.BackupTime> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
      {
        // The list form hands each item to this same mapper through MapperUtilities, together with
        // the context guid, the destination list, the transaction name and the value 20.
        return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
      }
      public Task<System.Collections.Generic.List<BackupTimeBusiness>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<JallaLio.Entities.Uploader.BackupTime> source, System.Collections.Generic.List<BackupTimeBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
      {
        // This is the reverse of the list mapping above, producing business objects from database
        // entities with the same arguments.
        return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
      }
      #endregion
    }
    #endregion
    #endregion
  }
}
