/*
 * Copies scale command records field by field between the Scale_Command entity and
 * Scale_CommandBusiness, in both directions. Each direction copies the same six fields, so a round
 * trip keeps date, command, sender, scale link and Guid intact.
 */
namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Scale
{
  using JallaLio.Persistence;
  using EntityCache.Business.Scale;
  using EntityCache.Core.Repository.Scale;
  using PacketParser.Entities;
  using PacketParser.Extentions.String;
  using PacketParser.Mapping;
  using SharedAccEntityFramworkPersistence.Entities.Scale;
  using System;
  using System.Threading;
  using System.Threading.Tasks;

  internal class Scale_CommandPersistenceRepository : PersistenceRepository<Scale_CommandBusiness, Scale_Command>, IScale_CommandRepository
  {
    /// <summary>
    /// Both MapAsync overloads complete synchronously and hand back their result through
    /// Task.FromResult.
    /// </summary>
    private class mapper : IItemAsyncMapper<Scale_Command, Scale_CommandBusiness>, IItemAsyncMapper<Scale_CommandBusiness, Scale_Command>
    {
      public Task<Scale_CommandBusiness> MapAsync(string contextGuid, Scale_Command source, Scale_CommandBusiness destination = null, string tranName = "", CancellationToken token = default)
      {
        try
        {
          // A null source gives null whatever destination was passed. Otherwise the passed
          // business object is overwritten in place, or a new one bound to contextGuid is created.
          if ((destination = source == null
            ? null
            : (destination ??= new Scale_CommandBusiness(contextGuid))) != null)
          {
            destination.DateM = source.DateM;
            destination.DateSH = source.DateSH;
            destination.Command = source.Command;
            destination.Sender = source.Sender;
            // ScaleGuid carries the link to the owning scale record and must be copied for the
            // command to stay attached to it.
            destination.ScaleGuid = source.ScaleGuid;
            destination.Guid = source.Guid;
          }
        }
        catch (OperationCanceledException) { throw; }
        catch (System.Exception ex)
        {
          // A cancellation text in the message is turned into OperationCanceledException. Any
          // other error is written to WebErrorLog and rethrown.
          if (ex.Message.Contains("Operation cancelled by user."))
            throw new OperationCanceledException();
          WebErrorLog.Instance.StartLog(ex);
          throw;
        }
        return Task.FromResult(destination);
      }

      public Task<Scale_Command> MapAsync(string contextGuid, Scale_CommandBusiness source, Scale_Command destination = null, string tranName = "", CancellationToken token = default)
      {
        try
        {
          // The table entity is created without a context, so contextGuid plays no part in this
          // direction. A null source still returns null.
          if ((destination = source == null
            ? null
            : (destination ??= new Scale_Command())) != null)
          {
            destination.DateM = source.DateM;
            destination.DateSH = source.DateSH;
            destination.Command = source.Command;
            destination.Sender = source.Sender;
            destination.ScaleGuid = source.ScaleGuid;
            destination.Guid = source.Guid;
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
