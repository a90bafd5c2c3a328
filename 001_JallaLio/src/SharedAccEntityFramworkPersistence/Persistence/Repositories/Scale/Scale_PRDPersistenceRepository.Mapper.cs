/*
 * Copies scale product records between the Scale_PRD entity and Scale_PRDBusiness, in both
 * directions. Each direction copies the same eight fields: the memory number, name and price,
 * Vazni, the total quantity and total price, the product link and Guid. A round trip therefore
 * keeps every field this mapper knows about.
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

  internal class Scale_PRDPersistenceRepository : PersistenceRepository<Scale_PRDBusiness, Scale_PRD>, IScale_PRDRepository
  {
    /// <summary>
    /// The two MapAsync overloads mirror each other and return completed tasks.
    /// </summary>
    private class mapper : IItemAsyncMapper<Scale_PRD, Scale_PRDBusiness>, IItemAsyncMapper<Scale_PRDBusiness, Scale_PRD>
    {
      public Task<Scale_PRDBusiness> MapAsync(string contextGuid, Scale_PRD source, Scale_PRDBusiness destination = null, string tranName = "", CancellationToken token = default)
      {
        try
        {
          // If source is null the result is null, whatever destination was passed. Otherwise the
          // given business object is overwritten, or a new one bound to contextGuid is created.
          if ((destination = source == null
            ? null
            : (destination ??= new Scale_PRDBusiness(contextGuid))) != null)
          {
            destination.MemoryNumber = source.MemoryNumber;
            destination.MemoryName = source.MemoryName;
            destination.MemoryPrice = source.MemoryPrice;
            destination.Vazni = source.Vazni;
            // TotalQT and TotalPrice are copied as stored. The mapper does not recompute them from
            // MemoryPrice or any other field.
            destination.TotalQT = source.TotalQT;
            destination.TotalPrice = source.TotalPrice;
            // ProductGuid links the scale record to its product and is carried across unchanged.
            destination.ProductGuid = source.ProductGuid;
            destination.Guid = source.Guid;
          }
        }
        catch (OperationCanceledException) { throw; }
        catch (System.Exception ex)
        {
          // A cancellation text in the message becomes OperationCanceledException. Other
          // exceptions are logged and rethrown.
          if (ex.Message.Contains("Operation cancelled by user."))
            throw new OperationCanceledException();
          WebErrorLog.Instance.StartLog(ex);
          throw;
        }
        return Task.FromResult(destination);
      }

      public Task<Scale_PRD> MapAsync(string contextGuid, Scale_PRDBusiness source, Scale_PRD destination = null, string tranName = "", CancellationToken token = default)
      {
        try
        {
          // No context is attached on the entity side, so a new Scale_PRD is created bare when
          // none is supplied.
          if ((destination = source == null
            ? null
            : (destination ??= new Scale_PRD())) != null)
          {
            destination.MemoryNumber = source.MemoryNumber;
            destination.MemoryName = source.MemoryName;
            destination.MemoryPrice = source.MemoryPrice;
            destination.Vazni = source.Vazni;
            destination.TotalQT = source.TotalQT;
            destination.TotalPrice = source.TotalPrice;
            destination.ProductGuid = source.ProductGuid;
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
        // Yields the filled entity, or null for a null source.
        return Task.FromResult(destination);
      }
    }
  }
}
