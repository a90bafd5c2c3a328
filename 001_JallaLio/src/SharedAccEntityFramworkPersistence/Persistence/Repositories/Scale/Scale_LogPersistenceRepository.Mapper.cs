/*
 * Copies scale log entries between the Scale_Log entity and Scale_LogBusiness, in both directions.
 * Only three fields exist on each side, the date, the Guid and the description, and both overloads
 * copy all three.
 */
namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Scale
{
  using JallaLio.Persistence;
  using EntityCache.Business.Scale;
  using EntityCache.Core.Repository.Scale;
  using PacketParser.Entities;
  using PacketParser.Mapping;
  using SharedAccEntityFramworkPersistence.Entities.Scale;
  using System;
  using System.Threading;
  using System.Threading.Tasks;

  internal class Scale_LogPersistenceRepository : PersistenceRepository<Scale_LogBusiness, Scale_Log>, IScale_LogRepository
  {
    /// <summary>
    /// Both MapAsync overloads finish synchronously and wrap their result in a completed task.
    /// </summary>
    private class mapper : IItemAsyncMapper<Scale_Log, Scale_LogBusiness>, IItemAsyncMapper<Scale_LogBusiness, Scale_Log>
    {
      public Task<Scale_LogBusiness> MapAsync(string contextGuid, Scale_Log source, Scale_LogBusiness destination = null, string tranName = "", CancellationToken token = default)
      {
        try
        {
          // A null source returns null, discarding any passed destination. Otherwise the
          // destination is reused, or a new business object tied to contextGuid is created.
          if ((destination = source == null
            ? null
            : (destination ??= new Scale_LogBusiness(contextGuid))) != null)
          {
            destination.DateM = source.DateM;
            destination.Guid = source.Guid;
            destination.Description = source.Description;
          }
        }
        catch (OperationCanceledException) { throw; }
        catch (System.Exception ex)
        {
          // The cancellation text in a message is reported as OperationCanceledException. Any
          // other failure is logged to WebErrorLog and rethrown.
          if (ex.Message.Contains("Operation cancelled by user."))
            throw new OperationCanceledException();
          WebErrorLog.Instance.StartLog(ex);
          throw;
        }
        return Task.FromResult(destination);
      }

      public Task<Scale_Log> MapAsync(string contextGuid, Scale_LogBusiness source, Scale_Log destination = null, string tranName = "", CancellationToken token = default)
      {
        try
        {
          // The entity direction builds a plain Scale_Log, so contextGuid is not needed here.
          if ((destination = source == null
            ? null
            : (destination ??= new Scale_Log())) != null)
          {
            destination.DateM = source.DateM;
            destination.Guid = source.Guid;
            // Description is copied as is, with no trimming or length check.
            destination.Description = source.Description;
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
        // Returns the filled entity, or null when source was null.
        return Task.FromResult(destination);
      }
    }
  }
}
