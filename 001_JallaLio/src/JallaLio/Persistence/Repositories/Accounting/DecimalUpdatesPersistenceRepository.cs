/*
 * Reads the DecimalUpdates rows that belong to one Decimal and converts between database entities
 * and business objects. A private mapper does the conversion both ways, and the two mapping
 * properties return the same instance. The query gets a context for the named transaction, filters
 * the rows, maps them and sorts them by DateM. A context obtained without a transaction name is
 * disposed once the query ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;
using JallaLio.Entities.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using EntityCache.Business.Accounting;
namespace JallaLio.Persistence.Repositories.Accounting;

internal class DecimalUpdatesPersistenceRepository : PersistenceRepository<DecimalUpdatesBusiness, DecimalUpdates>, IDecimalUpdatesRepository
  {
  
  /// <summary>
  /// One shared instance serves both MapFromDatabase and MapToDatabase, and Dispose sets it to
  /// null.
  /// </summary>
  private mapper Mapper { get; set; } = new();
  public DecimalUpdatesPersistenceRepository(ContextHolder db) : base(db)
  {


  }
  public override bool HasStatus => true;
  public override bool HasModified => true;


  #region "User Define Function"

  /// <summary>
  /// A null status skips the status filter, while true or false keeps only rows with that Status.
  /// If no row matches, the method returns null rather than an empty sequence.
  /// </summary>
  public async Task<IEnumerable<DecimalUpdatesBusiness>> GetAllByDecimalGuidAsync(Guid decimalGuid, bool? status, CancellationToken token, string tranName)
    {
using (new JaegerMonitor())
{


      BaseModelContext context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
      var dbSqlContext = (JallaLio.Model.Acc_ModelContext)context;

      try
      {


        // This only builds the query, so nothing is read until Any and ToListAsync run below.
        IQueryable<DecimalUpdates> result = dbSqlContext.DecimalUpdates.Where(p => p.DecimalGuid == decimalGuid);

        if (status.HasValue)
       result = result.Where(q => q.Status == status);

        // The Where result is never null, so only Any matters here, and Any runs as its own
        // database query before the rows are loaded.
        if (result == null || !result.Any())
        {
          return null;
        }

        // Entities are converted with the repository's ContextGuid, and no destination list is
        // passed, so the mapper creates the list.
        var list = await MapFromDatabase.MapListAsync(ContextGuid, await result.ToListAsync(token).ConfigureAwait(false), null, tranName, token).ConfigureAwait(false);
        // Sorting happens in memory after mapping, so rows with DateM 3, 1 and 2 come back in the
        // order 1, 2, 3.
        return list?.OrderBy(q => q.DateM).ToList();
      }
    catch (OperationCanceledException)
    {
      throw;
    }
    catch (Exception exc)
      {
        // Errors whose message contains either text are rethrown as OperationCanceledException, so
        // callers treat them as cancellation. Any other error is logged and rethrown unchanged.
        if (exc.Message.Contains("Operation cancelled by user.") || exc.Message.Contains("Invalid operation. The connection is closed.")) { throw new OperationCanceledException(); }
        WebErrorLog.Instance.StartLog(exc);
        throw;
      }
      finally
      {
        // A named transaction owns its context, so only a context fetched for this call alone is
        // disposed here.
        if (string.IsNullOrEmpty(tranName)) await dbSqlContext.DisposeAsync().ConfigureAwait(false);
      }
}
  }
  #endregion 
 #region "Dispose"
  public bool IsDisposed { get; private set; }

    public override void Dispose()
  {
    try
    {
      // The flag is set before base.Dispose, so a second call returns at once even if the first
      // one failed, and such a failure is logged rather than thrown.
      if (IsDisposed) return;
      IsDisposed = true;
      Mapper = null;
      base.Dispose();
    }
    catch (Exception exc)
    {
      WebErrorLog.Instance.StartLog(exc);
    }
  }
  #endregion
  #region "Mapping & Reading Data"
  public override IItemAsyncMapper<DecimalUpdates, DecimalUpdatesBusiness> MapFromDatabase
{
      get { return Mapper; }
}

  public override IItemAsyncMapper<DecimalUpdatesBusiness, DecimalUpdates> MapToDatabase
{
      get { return Mapper; }
}
  
/// <summary>
/// A single instance maps in both directions, and both MapFromDatabase and MapToDatabase return it.
/// Status is copied in both directions.
/// </summary>
private class mapper : IItemAsyncMapper<DecimalUpdatesBusiness, DecimalUpdates>,
      IItemAsyncMapper<DecimalUpdates, DecimalUpdatesBusiness>
{
      /// <summary>
      /// Maps a business object to an entity, returning null for a null source. A given destination
      /// is filled in place; otherwise a new entity is created.
      /// </summary>
      public Task<DecimalUpdates> MapAsync(string contextGuid,DecimalUpdatesBusiness source, DecimalUpdates destination = null, string tranName = "", CancellationToken token = new CancellationToken())
    {
    using (new JaegerMonitor())
    {

  
      try
      {
        if (source == null)
        {
          destination = null;
          return Task.FromResult(destination);
        }

        if (destination == null)
        {
          destination = new DecimalUpdates();
        }

        destination.Guid = source.Guid;
        destination.Status = source.Status;
        destination.Modified = source.Modified;
        destination.DecimalGuid = source.DecimalGuid;
        destination.DateM = source.DateM;
        destination.Price = source.Price;

      }
    catch (OperationCanceledException)
    {
      throw;
    }
    catch (Exception exc)
      {
        if (exc.Message.Contains("Operation cancelled by user.") || exc.Message.Contains("Invalid operation. The connection is closed.")) { throw new OperationCanceledException(); }
        WebErrorLog.Instance.StartLog(exc);
        throw;
      }
      return Task.FromResult(destination);
    }
  }


      /// <summary>
      /// This is the reverse mapping, from entity to business object, with the same null and
      /// in-place rules.
      /// </summary>
      public Task<DecimalUpdatesBusiness> MapAsync(string contextGuid,DecimalUpdates source, DecimalUpdatesBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
    {
    using (new JaegerMonitor())
    {

  
      try
      {
        if (source == null)
        {
          destination = null;
          return Task.FromResult(destination);
        }

        if (destination == null)
        {
          // New business objects are bound to the caller's contextGuid.
          destination = new DecimalUpdatesBusiness(contextGuid);
        }

        destination.Guid = source.Guid;
        destination.Status = source.Status;
        destination.Modified = source.Modified;
        destination.DecimalGuid = source.DecimalGuid;
        destination.DateM = source.DateM;
        destination.Price = source.Price;

      }
    catch (OperationCanceledException)
    {
      throw;
    }
    catch (Exception exc)
      {
        if (exc.Message.Contains("Operation cancelled by user.") || exc.Message.Contains("Invalid operation. The connection is closed.")) { throw new OperationCanceledException(); }
        WebErrorLog.Instance.StartLog(exc);
        throw;
      }
      return Task.FromResult(destination);
    }
  }

      public Task<List<DecimalUpdates>> MapListAsync(string contextGuid,IEnumerable<DecimalUpdatesBusiness> source, List<DecimalUpdates> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
  {
        // The list is mapped item by item through MapperUtilities, using this mapper for each
        // element.
        return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
  }

      public Task<List<DecimalUpdatesBusiness>> MapListAsync(string contextGuid,IEnumerable<DecimalUpdates> source, List<DecimalUpdatesBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
  {
        return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
  }


  }
  #endregion
}
