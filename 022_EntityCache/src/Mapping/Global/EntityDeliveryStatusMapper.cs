/*
 * Copies EntityGuid, EntityPart and IsTemp from one EntityDeliveryStatusBusiness into another and
 * sets ContextGuid from the argument. MapAsync works synchronously and returns a completed task.
 * MapListAsync sends sequences through MapperUtilities.MapListAsync, with this mapper handling
 * each item.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Global;
using EntityCache.Entities;
using Newtonsoft.Json;
using PacketParser.Entities;
using PacketParser.Mapping;

namespace EntityCache.Mapping.Global
{
  public class EntityDeliveryStatusMapper : IItemAsyncMapper<EntityDeliveryStatusBusiness, EntityDeliveryStatusBusiness>
  {
    /// <summary>
    /// The setter is public, so any caller can put another instance here, and every later read of
    /// Instance returns that one.
    /// </summary>
    public static EntityDeliveryStatusMapper Instance { get; set; } = new EntityDeliveryStatusMapper();

    public Task<EntityDeliveryStatusBusiness> MapAsync(string contextGuid,
      EntityDeliveryStatusBusiness source,
      EntityDeliveryStatusBusiness destination = null,
      string tranName = "", CancellationToken token = default)
    {
      try
      {
        // For a null source the result is null and the passed destination is not touched.
        if (source == null)
        {
          destination = null;
          return Task.FromResult(destination);
        }

        // A caller's destination object is reused and returned. ContextGuid always comes from the
        // argument, not from source.
        if (destination == null)
          destination = new EntityDeliveryStatusBusiness(contextGuid);
        destination.ContextGuid = contextGuid;
        destination.EntityGuid = source.EntityGuid;
        destination.EntityPart = source.EntityPart;
        destination.IsTemp = source.IsTemp;
        return Task.FromResult(destination);
      }
      catch (Exception ex)
      {
        // Logs through WebErrorLog and rethrows the same exception.
        WebErrorLog.Instance.StartLog(ex);
        throw;
      }
    }
    public Task<List<EntityDeliveryStatusBusiness>> MapListAsync(string contextGuid,
      IEnumerable<EntityDeliveryStatusBusiness> source,
      List<EntityDeliveryStatusBusiness> destination = null,
      string tranName = "", CancellationToken token = default)
    {
      return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName,
        20);
    }
  }
}
