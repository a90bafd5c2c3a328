/*
 * Turns an AttPersonBusiness source into a destination AttPersonBusiness. Null in gives null out;
 * otherwise the given destination, or a fresh one created for contextGuid, comes back without any
 * source property being read. Lists go through MapperUtilities with this mapper and an extra
 * argument of 20.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Attendance;
using EntityCache.Entities;
using Newtonsoft.Json;
using PacketParser.Entities;
using PacketParser.Mapping;

namespace EntityCache.Mapping.Attandance
{
  public class AttPersonMapper : IItemAsyncMapper<AttPersonBusiness, AttPersonBusiness>
  {
    public static AttPersonMapper Instance { get; private set; } = new AttPersonMapper();

    public Task<AttPersonBusiness> MapAsync(string contextGuid,
      AttPersonBusiness source,
      AttPersonBusiness destination = null,
      string tranName = "", CancellationToken token = default)
    {
      try
      {
        if (source == null)
        {
          destination = null;
          return Task.FromResult(destination);
        }

        if (destination == null)
          destination = new AttPersonBusiness(contextGuid);
      }
      catch (Exception ex)
      {
        // Failures are recorded through WebErrorLog and then rethrown with the original stack
        // trace, so callers still see the exception.
        WebErrorLog.Instance.StartLog(ex);
        throw;
      }
      return Task.FromResult(destination);
    }
    public Task<List<AttPersonBusiness>> MapListAsync(string contextGuid,
      IEnumerable<AttPersonBusiness> source,
      List<AttPersonBusiness> destination = null,
      string tranName = "", CancellationToken token = default)
    {
      return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName,
        20);
    }
  }
}
