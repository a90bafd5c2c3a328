/*
 * Copies Scale_DateSH_H records field by field between the persistence entity and its business
 * counterpart, in both directions. Both directions copy the same five fields, so factor number,
 * update date, batch and scale links, and Guid survive a round trip unchanged.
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

  internal class Scale_DateSH_HPersistenceRepository : PersistenceRepository<Scale_DateSH_HBusiness, Scale_DateSH_H>, IScale_DateSH_HRepository
  {
    /// <summary>
    /// The two MapAsync overloads mirror each other and return completed tasks.
    /// </summary>
    private class mapper : IItemAsyncMapper<Scale_DateSH_H, Scale_DateSH_HBusiness>, IItemAsyncMapper<Scale_DateSH_HBusiness, Scale_DateSH_H>
    {
      public Task<Scale_DateSH_HBusiness> MapAsync(string contextGuid, Scale_DateSH_H source, Scale_DateSH_HBusiness destination = null, string tranName = "", CancellationToken token = default)
      {
        try
        {
          // If source is null, null is returned and any passed destination is ignored. Otherwise
          // the given business object is reused, or a new one is built with contextGuid.
          if ((destination = source == null
            ? null
            : (destination ??= new Scale_DateSH_HBusiness(contextGuid))) != null)
          {
            destination.FactorNumber = source.FactorNumber;
            destination.UpdateDate = source.UpdateDate;
            // BatchGuid and ScaleGuid are both copied, so the record keeps its links to its batch
            // and to its scale.
            destination.BatchGuid = source.BatchGuid;
            destination.ScaleGuid = source.ScaleGuid;
            destination.Guid = source.Guid;
          }
        }
        catch (OperationCanceledException) { throw; }
        catch (System.Exception ex)
        {
          // Messages that carry the cancellation text are surfaced as OperationCanceledException.
          // Everything else is logged and rethrown as is.
          if (ex.Message.Contains("Operation cancelled by user."))
            throw new OperationCanceledException();
          WebErrorLog.Instance.StartLog(ex);
          throw;
        }
        return Task.FromResult(destination);
      }

      public Task<Scale_DateSH_H> MapAsync(string contextGuid, Scale_DateSH_HBusiness source, Scale_DateSH_H destination = null, string tranName = "", CancellationToken token = default)
      {
        try
        {
          // The entity side needs no context, so a new Scale_DateSH_H is created bare when no
          // destination is supplied.
          if ((destination = source == null
            ? null
            : (destination ??= new Scale_DateSH_H())) != null)
          {
            destination.FactorNumber = source.FactorNumber;
            destination.UpdateDate = source.UpdateDate;
            destination.BatchGuid = source.BatchGuid;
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
        // Returns the filled entity, or null for a null source.
        return Task.FromResult(destination);
      }
    }
  }
}
