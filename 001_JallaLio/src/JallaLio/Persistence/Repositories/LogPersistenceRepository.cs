/*
 * Reads log rows of one log part from the database, with an optional status filter, and turns them
 * into business objects. A nested mapper copies the same fields in both directions between
 * LogTable rows and LogBusiness objects. The query gets a context for the given transaction name,
 * filters and loads the rows, then passes them to the shared list mapper with the repository's
 * ContextGuid. Both the query and the mapper turn a cancellation message into
 * OperationCanceledException, and they log every other exception before rethrowing it.
 */
namespace JallaLio.Persistence.Repositories
{
  using JallaLio.Entities;
  using JallaLio.Model;
  using EntityCache.Business;
  using EntityCache.Core.Repository;
  using Microsoft.EntityFrameworkCore;
  using PacketParser.Entities;
  using PacketParser.Mapping;
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Threading;
  using System.Threading.Tasks;

  internal class LogPersistenceRepository : PersistenceRepository<LogBusiness, LogTable>, ILogRepository
  {
    /// <summary>
    /// Returns null rather than an empty sequence when nothing matches. A null status adds no
    /// status filter, so asking for one part with status null returns that part's rows of every
    /// status.
    /// </summary>
    public async Task<IEnumerable<LogBusiness>> GetAllAsync(LogPartEnum part, bool? status, CancellationToken token, string tranName)
    {
      var dbContext = await base.dbContext.GetContextAsync(tranName);
      var ctx = (Global_ModelContext)dbContext;
      // The monitor is disposed when the method exits, after the finally block has run, so it
      // spans the whole query, including mapping and context disposal.
      using var monitor = new JaegerMonitor();
      try
      {
        // If the context exposes no Log set, result stays null and the method returns null instead
        // of throwing.
        var result = ctx.Log?.Where(q => q.LogPart == part);
        if (status != null)
        {
          result = result?.Where(q => q.Status == status);
        }
        // Any() sends its own existence query before ToListAsync loads the rows, so a query that
        // matches costs two round trips.
        return result != null && result.Any()
          ? await MapFromDatabase.MapListAsync(ContextGuid, await result?.ToListAsync(token), tranName: tranName, token: token)
          : null;
      }
      catch (OperationCanceledException) { throw; }
      catch (System.Exception ex)
      {
        // An exception whose message holds the cancellation text becomes a fresh
        // OperationCanceledException, which drops the original exception and its stack. Any other
        // exception is logged and then rethrown unchanged.
        if (ex.Message.Contains("Operation cancelled by user."))
          throw new OperationCanceledException();
        WebErrorLog.Instance.StartLog(ex);
        throw;
      }
      finally
      {
        // When a tranName is given, the context is left open here so later work under that name
        // can keep using it. Without a name, the context is disposed once the query and mapping
        // are done.
        if (string.IsNullOrEmpty(tranName))
          await ctx.DisposeAsync();
      }
    }
    private class mapper : IItemAsyncMapper<LogBusiness, LogTable>, IItemAsyncMapper<LogTable, LogBusiness>
    {
      public Task<LogTable> MapAsync(string contextGuid, LogBusiness source, LogTable destination = null, string tranName = "", CancellationToken token = default)
      {
        using var monitor = new JaegerMonitor();
        try
        {
          // A null source yields null even when a destination was passed in. Otherwise the passed
          // destination is overwritten in place, or a new LogTable is created when none was given.
          if ((destination = source == null
            ? null
            : (destination ??= new LogTable())) != null)
          {
            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.DateM = source.DateM;
            destination.Message = source.Message;
            destination.UserDescription = source.UserDescription;
            destination.LogPart = source.LogPart;
          }
        }
        catch (OperationCanceledException) { throw; }
        catch (System.Exception ex)
        {
          if (ex.Message.Contains("Operation cancelled by user."))
            throw new OperationCanceledException();
          WebErrorLog.Instance.StartLog(ex);
          throw;
        }
        // All work is synchronous, so the filled object is wrapped in an already completed task.
        return Task.FromResult(destination);
      }

      public Task<LogBusiness> MapAsync(string contextGuid, LogTable source, LogBusiness destination = null, string tranName = "", CancellationToken token = default)
      {
        using var monitor = new JaegerMonitor();
        try
        {
          // Same null rule as the other direction. A newly created LogBusiness receives
          // contextGuid through its constructor.
          if ((destination = source == null
            ? null
            : (destination ??= new LogBusiness(contextGuid))) != null)
          {
            // Also set here so that a passed-in destination takes the caller's contextGuid, not
            // whatever it held before.
            destination.ContextGuid = contextGuid;
            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.DateM = source.DateM;
            destination.Message = source.Message;
            destination.UserDescription = source.UserDescription;
            destination.LogPart = source.LogPart;
          }
        }
        catch (OperationCanceledException) { throw; }
        catch (System.Exception ex)
        {
          if (ex.Message.Contains("Operation cancelled by user."))
            throw new OperationCanceledException();
          WebErrorLog.Instance.StartLog(ex);
          throw;
        }
        return Task.FromResult(destination);
      }
    }
  }
}
