/*
 * Stores backup settings records by turning business objects into database entities with a private
 * nested mapper and writing them through the model context as an add-or-update keyed on Id.
 * SaveRangeAsync walks the items and calls SaveAsync for each one, gathering their results.
 * SaveAsync logs and rethrows errors, while SaveRangeAsync logs them and returns them inside its
 * result. One mapper instance handles both directions, and Dispose clears it, so the mapping
 * properties return null once the repository is disposed.
 */
using JallaLio.Entities.Uploader;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using System.Runtime.CompilerServices;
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
  internal class BackupSettingPersistenceRepository(ContextHolder context) : PersistenceNoGuidRepository<BackupSettingsBusiness, BackupSettings>(context), IBackupSettingRepository
  {

    /// <summary>
    /// A single instance implements both mapping interfaces and backs MapFromDatabase and
    /// MapToDatabase.
    /// </summary>
    private mapper Mapper { get; set; } = new mapper();
    public bool IsDisposed { get; private set; }

    public override void Dispose()
    {
      try
      {
        // A second Dispose call returns here, so base.Dispose runs only once.
        if (IsDisposed)
          return;
        IsDisposed = true;
        Mapper = null;
        base.Dispose();
      }
      catch (Exception ex)
      {
        // Exceptions raised while disposing are logged but not rethrown.
        Log.Error(ex, "");
      }
    }

    // The token-only forms hand on to the forms with a retry budget, given none.
    public override Task<ReturnedSaveFuncInfo> SaveAsync(BackupSettingsBusiness item, CancellationToken token, string tranName) => SaveAsync(item, (short)0, token, tranName);
    public override Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<BackupSettingsBusiness> items, CancellationToken token, string tranName) => SaveRangeAsync(items, (short)0, token, tranName);
    public async override Task<ReturnedSaveFuncInfo> SaveAsync(BackupSettingsBusiness item, short TryCount, CancellationToken token, string tranName)
    {
      // A null or empty transaction name throws before any context is fetched or any mapping is
      // done.
      if (string.IsNullOrEmpty(tranName))
        throw new ArgumentNullException(nameof(tranName));
      using (var Monitor = new JaegerMonitor())
      {
        ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
        try
        {
          var conect = await dbContext.GetContextAsync(tranName, 60000);
          // The cast expects the context to be a Global_ModelContext; if it is not, the
          // InvalidCastException is logged and rethrown below.
          var dbcontext = (Global_ModelContext)conect;
          // Passing null as the destination makes the mapper build a new entity rather than fill
          // an existing one.
          BackupSettings OnlineStaticIPS = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);

          // The key is the entity's Id, which the mapper copied from item.Id.
          ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(OnlineStaticIPS, OnlineStaticIPS.Id));
        }
        catch (Exception ex)
        {
          Log.Error(ex, "");
          // Rethrowing means a single save reports failure by throwing; SaveRangeAsync catches
          // this and keeps it in its result.
          throw;
        }
        return ret;
      }
    }

    public async override Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<BackupSettingsBusiness> items, short tryCount, CancellationToken token, string tranName)
    {
      if (string.IsNullOrEmpty(tranName))
        throw new ArgumentNullException(nameof(tranName));
      ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
      try
      {
        // Items are saved one at a time in enumeration order, and each one waits for the previous
        // save to finish. An empty sequence returns an empty result.
        foreach (BackupSettingsBusiness Business in items)
        {
          ret.AddReturnedValue(await SaveAsync(Business, tryCount, token, tranName));
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex, "");
        // A failure ends the loop, so later items are not attempted. The exception, including one
        // from a null items sequence, is added to the result rather than thrown, so callers must
        // check the result.
        ret.AddReturnedValue(ex);
      }
      return ret;
    }


    public override IItemAsyncMapper<BackupSettings, BackupSettingsBusiness> MapFromDatabase => Mapper;
    public override IItemAsyncMapper<BackupSettingsBusiness, BackupSettings> MapToDatabase => Mapper;

    private class mapper : IItemAsyncMapper<BackupSettingsBusiness, BackupSettings>, IItemAsyncMapper<BackupSettings, BackupSettingsBusiness>
    {
      public Task<BackupSettings> MapAsync(string contextGuid, BackupSettingsBusiness source, BackupSettings? destination = default, string tranName = "", CancellationToken token = default)
      {
        using (var Monitor = new JaegerMonitor())
        {
          try
          {
            // A null source gives a completed task holding null, not an exception.
            if (source == null)
            {
              destination = null!;
              return Task.FromResult(destination);
            }
            // If the caller supplies a destination, only the fields listed below are overwritten
            // and its other members keep their values.
            destination ??= new();
            destination.Id = source.Id;
            destination.Username = source.Username;
            destination.Password = source.Password;
            destination.Startup = source.Startup;
            destination.Zip = source.Zip;
            destination.RememberMe = source.RememberMe;
          }
          catch (Exception ex)
          {
            Log.Error(ex, "");
            throw;
          }
          return Task.FromResult(destination);
        }
      }

      public Task<BackupSettingsBusiness> MapAsync(string contextGuid, BackupSettings source, BackupSettingsBusiness? destination = default, string tranName = "", CancellationToken token = default)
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
            destination ??= new BackupSettingsBusiness(contextGuid);

            // ContextGuid is assigned even when an existing destination was passed in, so the
            // object is tied to the current context.
            destination.ContextGuid = contextGuid;
            destination.Id = source.Id;
            destination.Username = source.Username;
            destination.Password = source.Password;
            destination.Startup = source.Startup;
            destination.Zip = source.Zip;
            destination.RememberMe = source.RememberMe;
          }
          catch (Exception ex)
          {
            Log.Error(ex, "");
            throw;
          }
          return Task.FromResult(destination);
        }
      }

      public Task<List<BackupSettings>> MapListAsync(string contextGuid, IEnumerable<BackupSettingsBusiness> source, List<BackupSettings>? destination = default, string tranName = "", CancellationToken token = default)
      {
        // Both list forms hand each element to this mapper through MapperUtilities.
        return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
      }

      public Task<List<BackupSettingsBusiness>> MapListAsync(string contextGuid, IEnumerable<BackupSettings> source, List<BackupSettingsBusiness>? destination = default, string tranName = "", CancellationToken token = default)
      {
        return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
      }
    }

  }

}
